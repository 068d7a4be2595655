// Stand-in for the QuickLZ compression library: block headers and stored (uncompressed) blocks.
using System;
using System.IO;

/// <summary>
/// Reads block headers (a flags byte, then the compressed and unpacked sizes as bytes, or as
/// int32s when flag 2 is set) and unpacks stored blocks (flag 1 clear); a compressed block is
/// refused.
/// </summary>
public static class QuickLZ
{
    public static int sizeDecompressed(byte[] source, int offset)
    {
        return (source[offset] & 2) != 0 ? BitConverter.ToInt32(source, offset + 5) : source[offset + 2];
    }

    public static int sizeCompressed(byte[] source, int offset)
    {
        return (source[offset] & 2) != 0 ? BitConverter.ToInt32(source, offset + 1) : source[offset + 1];
    }

    /// <summary>
    /// Unpacks the block at offset into destination and returns the unpacked size.
    /// </summary>
    public static int decompress(byte[] source, int offset, byte[] destination)
    {
        if ((source[offset] & 1) != 0)
        {
            throw new InvalidDataException("QuickLZ stand-in: compressed blocks are not supported");
        }
        int header = (source[offset] & 2) != 0 ? 9 : 3;
        int size = sizeCompressed(source, offset) - header;
        Buffer.BlockCopy(source, offset + header, destination, 0, size);
        return size;
    }
}
