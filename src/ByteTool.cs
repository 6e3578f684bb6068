using System;
using System.Collections.Generic;

/// <summary>
/// The TCP messages' field encoding: each field is a 4-byte big-endian length, then its bytes.
/// A request or a reply is its type's UTF-8 bytes, then its payload, each as one field.
/// </summary>
public static class ByteTool
{
    /// <summary>
    /// Reads the field at start into field; returns the index after it.
    /// Throws ArgumentException when the bytes do not hold a whole field there.
    /// </summary>
    public static int PullBytesFromByteArr(byte[] src, int start, out byte[] field)
    {
        if (start < 0 || start + 4 > src.Length)
        {
            throw new ArgumentException("No field length at " + start);
        }
        int len = src[start] << 24 | src[start + 1] << 16 | src[start + 2] << 8 | src[start + 3];
        if (len < 0 || len > src.Length - start - 4)
        {
            throw new ArgumentException("Field at " + start + " runs past the end");
        }
        field = new byte[len];
        Array.Copy(src, start + 4, field, 0, len);
        return start + 4 + len;
    }

    /// <summary>
    /// Packs the fields one after another (a null field is empty).
    /// </summary>
    public static byte[] PushBytesToByteArr(params byte[][] fields)
    {
        List<byte> dst = new List<byte>();
        foreach (byte[] field in fields)
        {
            int len = field == null ? 0 : field.Length;
            dst.Add((byte)(len >> 24));
            dst.Add((byte)(len >> 16));
            dst.Add((byte)(len >> 8));
            dst.Add((byte)len);
            if (field != null)
            {
                dst.AddRange(field);
            }
        }
        return dst.ToArray();
    }
}
