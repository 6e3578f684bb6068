/// <summary>
/// The TCP messages' field encoding: each field is a 4-byte big-endian length, then its bytes.
/// </summary>
public static class ByteTool
{
    /// <summary>
    /// Reads the field at start into field; returns the index after it.
    /// </summary>
    public static int PullBytesFromByteArr(byte[] src, int start, out byte[] field)
    {
        throw new System.NotImplementedException();
    }
}
