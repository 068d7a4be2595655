using System;
using System.Buffers.Binary;
using System.IO;
using System.Text;

/// <summary>
/// One received message, pooled by LSProtocolAdapter by buffer size. ID is the first byte; reads
/// start after it and are little-endian, strings an int16 byte count and UTF-8 (the NetSender
/// layout). A compressed message (ID 200 and more) is read from its unpacked body.
/// </summary>
public class NetReceiver
{
    byte[] m_buffer;
    byte[] m_lzBuffer;
    byte[] m_data;
    int m_length;
    int m_position;
    int m_id;

    public NetReceiver(int bufferSize, int lzBufferSize)
    {
        m_buffer = new byte[bufferSize];
        m_lzBuffer = new byte[lzBufferSize];
        m_data = m_buffer;
    }

    public int ID { get { return m_id; } }
    public int BufferSize { get { return m_buffer.Length; } }
    public int Position { get { return m_position; } }
    public int Length { get { return m_length; } }

    /// <summary>
    /// Copies the frame in; false when it does not fit the buffer.
    /// </summary>
    public bool Init(MemoryStream stream)
    {
        int length = (int)stream.Length;
        if (length > m_buffer.Length)
        {
            return false;
        }
        Buffer.BlockCopy(stream.GetBuffer(), 0, m_buffer, 0, length);
        m_data = m_buffer;
        m_length = length;
        m_id = length > 0 ? m_buffer[0] : 0;
        m_position = 1;
        return true;
    }

    /// <summary>
    /// Unpacks the QuickLZ block after the ID byte; later reads come from the unpacked body.
    /// </summary>
    public void CheckDecompress(int decompressedSize)
    {
        if (decompressedSize > m_lzBuffer.Length)
        {
            throw new InvalidDataException("message is too long:" + decompressedSize);
        }
        m_length = QuickLZ.decompress(m_buffer, 1, m_lzBuffer);
        m_data = m_lzBuffer;
        m_position = 0;
    }

    public void Reset()
    {
        m_data = m_buffer;
        m_length = 0;
        m_position = 0;
        m_id = 0;
    }

    public bool IsEnd()
    {
        return m_position >= m_length;
    }

    ReadOnlySpan<byte> Take(int count)
    {
        if (m_position + count > m_length)
        {
            throw new EndOfStreamException("read past the end of message " + m_id);
        }
        m_position += count;
        return new ReadOnlySpan<byte>(m_data, m_position - count, count);
    }

    public byte PeekByte()
    {
        byte value = ReadByte();
        m_position--;
        return value;
    }

    public byte ReadByte() { return Take(1)[0]; }
    public sbyte ReadInt8() { return (sbyte)Take(1)[0]; }
    public short ReadInt16() { return BinaryPrimitives.ReadInt16LittleEndian(Take(2)); }
    public ushort ReadUInt16() { return BinaryPrimitives.ReadUInt16LittleEndian(Take(2)); }
    public int ReadInt32() { return BinaryPrimitives.ReadInt32LittleEndian(Take(4)); }
    public uint ReadUInt32() { return BinaryPrimitives.ReadUInt32LittleEndian(Take(4)); }
    public long ReadInt64() { return BinaryPrimitives.ReadInt64LittleEndian(Take(8)); }
    public ulong ReadUInt64() { return BinaryPrimitives.ReadUInt64LittleEndian(Take(8)); }
    public float ReadFloat() { return BinaryPrimitives.ReadSingleLittleEndian(Take(4)); }
    public double ReadDouble() { return BinaryPrimitives.ReadDoubleLittleEndian(Take(8)); }

    /// <summary>
    /// An object id, written as an int64.
    /// </summary>
    public long ReadObject() { return ReadInt64(); }

    public string ReadString()
    {
        return ReadUtf8String(ReadInt16());
    }

    public string ReadUtf8String(int byteCount)
    {
        return Encoding.UTF8.GetString(Take(byteCount));
    }

    /// <summary>
    /// A string without a count: UTF-8 up to a 0 byte (consumed) or the end of the message.
    /// </summary>
    public string ReadStringNoLen()
    {
        int end = Array.IndexOf(m_data, (byte)0, m_position, m_length - m_position);
        string value = ReadUtf8String((end < 0 ? m_length : end) - m_position);
        if (end >= 0)
        {
            m_position++;
        }
        return value;
    }
}
