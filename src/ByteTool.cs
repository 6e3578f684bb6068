using System;

/// <summary>
/// The TCP messages' field encoding: each field is a 4-byte big-endian length, then its bytes.
/// </summary>
public static class ByteTool
{
    public static int PullBytesFromByteArr(byte[] src, int start, out byte[] field)
    {
        int len = src[start] << 24 | src[start + 1] << 16 | src[start + 2] << 8 | src[start + 3];
        field = new byte[len];
        Array.Copy(src, start + 4, field, 0, len);
        return start + 4 + len;
    }
}
