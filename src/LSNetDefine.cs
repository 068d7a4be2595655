/*
 * Holds protocol byte constants and ReadData, which reads one value of a given column type from a
 * NetReceiver and wraps it in a Variant.
 */
using UnityEngine;
/*
 * 协议中使用的常量
 */
public class LSNetDefine
{
	public const byte MESSAGE_ESCAPE = 0xEE;//!< 转义
	public const byte MESSAGE_END = 0xEE;//!< 结束标志
	public const byte MESSAGE_ESCAPE_ESCAPE = 0x00;//!< 转义标志

	/// <summary>
	/// 提供默认buff大小
	/// </summary>
	public const int SMALL_RECV_BUFFER_SIZE = 256;

	/// <summary>
	/// 读取一个普通类型的数据
	/// </summary>
	/// <param name="colType">读取数据的原始类型</param>
	/// <param name="message">读取数据</param>
	/// <returns>如果找到对应类型 则返回该类型的值</returns>
	public static Variant ReadData( SC_DATA_TYPE_ENUM colType , NetReceiver message)
	{
		// Each case reads with the matching NetReceiver method; an unknown type reads nothing and
		// returns Variant.None, which the caller must handle.
		switch (colType)
		{
		case SC_DATA_TYPE_ENUM.SC_TYPE_BYTE:
			return Variant.MakeForByte(message.ReadByte());
		case SC_DATA_TYPE_ENUM.SC_TYPE_WORD:
			return Variant.MakeForInt16(message.ReadInt16());
		case SC_DATA_TYPE_ENUM.SC_TYPE_DWORD:
			return Variant.MakeForInt32(message.ReadInt32());
		case SC_DATA_TYPE_ENUM.SC_TYPE_QWORD:
			return Variant.MakeForInt64(message.ReadInt64());
		case SC_DATA_TYPE_ENUM.SC_TYPE_FLOAT:
			return Variant.MakeForFloat(message.ReadFloat());
		case SC_DATA_TYPE_ENUM.SC_TYPE_DOUBLE:
			return Variant.MakeForDouble(message.ReadDouble());
		case SC_DATA_TYPE_ENUM.SC_TYPE_STRING:
			return Variant.MakeForString(message.ReadString());
		// Object ids are read with ReadObject and stored as a long Variant.
		case SC_DATA_TYPE_ENUM.SC_TYPE_OBJECT:
			return Variant.MakeForLong(message.ReadObject());
		default:
			return Variant.None;
		}

	}
}
