using System;
using System.IO;
using System.Text;

/// <summary>
/// Writes one message: the ProtocolCode byte, then little-endian values; strings are an int16 byte
/// count and UTF-8. Transfer escapes each 0xEE as 0xEE 0x00 and appends the 0xEE 0xEE end marker,
/// giving the bytes GetBuffer/GetBufferLength hand to the socket.
/// </summary>
public class NetSender
{
    MemoryStream m_body = new MemoryStream(256);
    BinaryWriter m_writer;
    byte[] m_frame = new byte[512];
    int m_frameLength;

    public NetSender()
    {
        m_writer = new BinaryWriter(m_body);
    }

    public void Reset()
    {
        m_body.SetLength(0);
        m_frameLength = 0;
    }

    public void WriteByte(byte value) { m_writer.Write(value); }
    public void WriteInt16(short value) { m_writer.Write(value); }
    public void WriteInt32(int value) { m_writer.Write(value); }
    public void WriteInt64(long value) { m_writer.Write(value); }
    public void WriteFloat(float value) { m_writer.Write(value); }
    public void WriteDouble(double value) { m_writer.Write(value); }

    public void WriteString(string value)
    {
        byte[] bytes = Encoding.UTF8.GetBytes(value ?? string.Empty);
        m_writer.Write((short)bytes.Length);
        m_writer.Write(bytes);
    }

    /// <summary>
    /// Writes a value as the given type, the counterpart of LSNetDefine.ReadData.
    /// </summary>
    public void WriteData(SC_DATA_TYPE_ENUM type, object value)
    {
        switch (type)
        {
            case SC_DATA_TYPE_ENUM.SC_TYPE_BYTE: WriteByte((byte)GameConvert.IntConvert(value)); break;
            case SC_DATA_TYPE_ENUM.SC_TYPE_WORD: WriteInt16((short)GameConvert.IntConvert(value)); break;
            case SC_DATA_TYPE_ENUM.SC_TYPE_DWORD: WriteInt32(GameConvert.IntConvert(value)); break;
            case SC_DATA_TYPE_ENUM.SC_TYPE_FLOAT: WriteFloat(GameConvert.FloatConvert(value)); break;
            case SC_DATA_TYPE_ENUM.SC_TYPE_DOUBLE: WriteDouble(GameConvert.DoubleConvert(value)); break;
            case SC_DATA_TYPE_ENUM.SC_TYPE_STRING: WriteString(GameConvert.StringConvert(value)); break;
            default: WriteInt64(GameConvert.LongConvert(value)); break;
        }
    }

    /// <summary>
    /// Writes a type byte, then the value: bool and byte as BYTE, short as WORD, int and enums as
    /// DWORD, long as QWORD, float, double, and anything else as its text.
    /// </summary>
    public void WriteVar(object value)
    {
        SC_DATA_TYPE_ENUM type = value is bool || value is byte ? SC_DATA_TYPE_ENUM.SC_TYPE_BYTE
            : value is short ? SC_DATA_TYPE_ENUM.SC_TYPE_WORD
            : value is int || value is Enum ? SC_DATA_TYPE_ENUM.SC_TYPE_DWORD
            : value is long ? SC_DATA_TYPE_ENUM.SC_TYPE_QWORD
            : value is float ? SC_DATA_TYPE_ENUM.SC_TYPE_FLOAT
            : value is double ? SC_DATA_TYPE_ENUM.SC_TYPE_DOUBLE
            : SC_DATA_TYPE_ENUM.SC_TYPE_STRING;
        WriteByte((byte)type);
        WriteData(type, value);
    }

    public void Transfer()
    {
        m_writer.Flush();
        byte[] body = m_body.GetBuffer();
        int length = (int)m_body.Length;
        if (m_frame.Length < length * 2 + 2)
        {
            m_frame = new byte[length * 2 + 2];
        }
        m_frameLength = 0;
        for (int i = 0; i < length; i++)
        {
            m_frame[m_frameLength++] = body[i];
            if (body[i] == LSNetDefine.MESSAGE_ESCAPE)
            {
                m_frame[m_frameLength++] = LSNetDefine.MESSAGE_ESCAPE_ESCAPE;
            }
        }
        m_frame[m_frameLength++] = LSNetDefine.MESSAGE_END;
        m_frame[m_frameLength++] = LSNetDefine.MESSAGE_END;
    }

    public byte[] GetBuffer()
    {
        return m_frame;
    }

    public int GetBufferLength()
    {
        return m_frameLength;
    }
}
