using System;

/// <summary>
/// Byte copying for building the binary records.
/// </summary>
public class BufferTool {

    /// <summary>
    /// Copies len bytes from src at srcOffset into dst at dstOffset.
    /// </summary>
    public static void CopyMemory(byte[] dst, int dstOffset, byte[] src, int srcOffset, int len)
    {
        Buffer.BlockCopy(src, srcOffset, dst, dstOffset, len);
    }
}
