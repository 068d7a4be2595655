/*
 * Decodes a tagged binary stream from a NetReceiver into typed values. Each value starts with a
 * tag byte whose top two bits pick the family: 0 for numbers, points and bool, 64 for object ids,
 * 128 for strings, 192 for user-data blocks; the low bits then give a width, a length or a
 * subtype. Init must come before any read, and each Read method consumes its tag plus payload,
 * throwing on a tag it does not accept. ReadVarlist walks whole sequences into a QuickVarList,
 * recursing through ReadMsgInfo for nested lists, each closed by a null entry.
 */
using System;

//数据类型的反序列化转化
public class RuleReader
{
	/// <summary>
	/// Null before Init and after Clear; IsEmpty tolerates that, every other method dereferences
	/// it.
	/// </summary>
	private NetReceiver m_reader;
	public RuleReader()
	{
	}
	
	/// <summary>
	/// Must precede every read except IsEmpty.
	/// </summary>
	public void Init(NetReceiver reader)
	{
		m_reader = reader;
	}
	
	public void Clear()
	{
		m_reader = null;
	}
	
	public bool IsEmpty()
	{
		if (m_reader == null)
		{
			return true;
		}
		
		return m_reader.IsEnd();
	}
	
	/// <summary>
	/// Peeks without consuming. Tags up to 31 are matched against MSG_NUMBER_TYPE ranges, which
	/// relies on that enum's order; a tag from 32 to 63 has top bits 0, matches no family and is
	/// reported unknown.
	/// </summary>
	public VARIANT_TYPE GetNextType()
	{
		MSG_NUMBER_TYPE type = (MSG_NUMBER_TYPE)m_reader.PeekByte();
		if ((int)type <= 31)
		{
			if (type >= MSG_NUMBER_TYPE.MSG_NUMBER_INT_0 && type <= MSG_NUMBER_TYPE.MSG_NUMBER_UINT32)
			{
				return VARIANT_TYPE.VTYPE_INT;
			}
			else if (type == MSG_NUMBER_TYPE.MSG_NUMBER_INT64 || type == MSG_NUMBER_TYPE.MSG_NUMBER_UINT64)
			{
				return VARIANT_TYPE.VTYPE_INT64;
			}
			else if (type >= MSG_NUMBER_TYPE.MSG_NUMBER_FLOAT_0 && type <= MSG_NUMBER_TYPE.MSG_NUMBER_FLOAT)
			{
				return VARIANT_TYPE.VTYPE_FLOAT;
			}
			else if (type >= MSG_NUMBER_TYPE.MSG_NUMBER_DOUBLE_0 && type <= MSG_NUMBER_TYPE.MSG_NUMBER_DOUBLE)
			{
				return VARIANT_TYPE.VTYPE_DOUBLE;
			}
			else
			{
				return VARIANT_TYPE.VTYPE_UNKNOWN;
			}
		}
		else
		{
			// E.g. 0x85 & 192 = 128, the string family.
			int type_byte = (int)type&MSG_BASE_USE_VALUE;
			if (MSG_BASE_OBJ_VALUE == type_byte)
			{
				return VARIANT_TYPE.VTYPE_OBJECT;
			}
			else if (MSG_BASE_STR_VALUE == type_byte)
			{
				return VARIANT_TYPE.VTYPE_STRING;
			}
			else if (MSG_BASE_USE_VALUE == type_byte)
			{
				return VARIANT_TYPE.VTYPE_USERDATA;
			}
			else
			{
				return VARIANT_TYPE.VTYPE_UNKNOWN;
			}
		}
	}
	
	/// <summary>
	/// Any tag other than the true tag throws, so this only ever returns true.
	/// </summary>
	public bool ReadBool()
	{
		MSG_NUMBER_TYPE b_type = (MSG_NUMBER_TYPE)m_reader.ReadByte();
		if (b_type == MSG_NUMBER_TYPE.MSG_NUMBER_TRUE)
		{
			return true;
		}
		else
		{
			throw new System.Exception("read not bool value: "+b_type);
		}
	}
	
	/// <summary>
	/// Consumes the tag, then the payload it names: the -1, 0 and 1 tags carry none, the others a
	/// value of their width, e.g. INT16 takes 3 bytes in all. Unsigned 32 and 64-bit tags throw
	/// here.
	/// </summary>
	public int ReadInt()
	{
		MSG_NUMBER_TYPE _t = (MSG_NUMBER_TYPE)m_reader.ReadByte();
		if (_t == MSG_NUMBER_TYPE.MSG_NUMBER_INT_0)
		{
			return 0;
		}
		else if (_t == MSG_NUMBER_TYPE.MSG_NUMBER_INT_1)
		{
			return 1;
		}
		else if (_t == MSG_NUMBER_TYPE.MSG_NUMBER_INT__1)
		{
			return -1;
		}
		else if (_t == MSG_NUMBER_TYPE.MSG_NUMBER_INT8)
		{
			return (int)m_reader.ReadInt8();
		}
		else if (_t == MSG_NUMBER_TYPE.MSG_NUMBER_INT16)
		{
			return (int)m_reader.ReadInt16();
		}
		else if (_t == MSG_NUMBER_TYPE.MSG_NUMBER_INT32)
		{
			return m_reader.ReadInt32();
		}
		else if (_t == MSG_NUMBER_TYPE.MSG_NUMBER_UINT8)
		{
			return (int)m_reader.ReadByte();
		}
		else if (_t == MSG_NUMBER_TYPE.MSG_NUMBER_UINT16)
		{
			return (int)m_reader.ReadUInt16();
		}
		else
		{
			throw new System.Exception("read not int value: "+_t);
		}
	}
	
	/// <summary>
	/// Adds INT64 and UINT32 to the ReadInt set; UINT32 is widened to long so values above int
	/// range stay positive.
	/// </summary>
	public long ReadInt64()
	{
		MSG_NUMBER_TYPE _t = (MSG_NUMBER_TYPE)m_reader.ReadByte();
		if (_t == MSG_NUMBER_TYPE.MSG_NUMBER_INT_0)
		{
			return 0;
		}
		else if (_t == MSG_NUMBER_TYPE.MSG_NUMBER_INT_1)
		{
			return 1;
		}
		else if (_t == MSG_NUMBER_TYPE.MSG_NUMBER_INT__1)
		{
			return -1;
		}
		else if (_t == MSG_NUMBER_TYPE.MSG_NUMBER_INT8)
		{
			return (long)m_reader.ReadInt8();
		}
		else if (_t == MSG_NUMBER_TYPE.MSG_NUMBER_INT16)
		{
			return (long)m_reader.ReadInt16();
		}
		else if (_t == MSG_NUMBER_TYPE.MSG_NUMBER_INT32)
		{
			return (long)m_reader.ReadInt32();
		}
		else if (_t == MSG_NUMBER_TYPE.MSG_NUMBER_INT64)
		{
			return m_reader.ReadInt64();
		}
		else if (_t == MSG_NUMBER_TYPE.MSG_NUMBER_UINT8)
		{
			return (long)m_reader.ReadByte();
		}
		else if (_t == MSG_NUMBER_TYPE.MSG_NUMBER_UINT16)
		{
			return (long)m_reader.ReadUInt16();
		}
		else if (_t == MSG_NUMBER_TYPE.MSG_NUMBER_UINT32)
		{
			return (long)m_reader.ReadUInt32();
		}
		else
		{
			throw new System.Exception("read not int64 value: "+_t);
		}
	}
	
	/// <summary>
	/// Only float tags are accepted; an int or double tag throws instead of being converted.
	/// ReadDouble below keeps the same rule for doubles.
	/// </summary>
	public float ReadFloat()
	{
		MSG_NUMBER_TYPE f_type = (MSG_NUMBER_TYPE)m_reader.ReadByte();
		if (f_type == MSG_NUMBER_TYPE.MSG_NUMBER_FLOAT_0)
		{
			return 0.0f;
		}
		else if (f_type == MSG_NUMBER_TYPE.MSG_NUMBER_FLOAT_1)
		{
			return 1.0f;
		}
		else if (f_type == MSG_NUMBER_TYPE.MSG_NUMBER_FLOAT__1)
		{
			return -1.0f;
		}
		else if (f_type == MSG_NUMBER_TYPE.MSG_NUMBER_FLOAT)
		{
			return m_reader.ReadFloat();
		}
		else
		{
			throw new System.Exception("read not float value: "+f_type);
		}
	}
	
	public double ReadDouble()
	{
		MSG_NUMBER_TYPE f_type = (MSG_NUMBER_TYPE)m_reader.ReadByte();
		if (f_type == MSG_NUMBER_TYPE.MSG_NUMBER_DOUBLE_0)
		{
			return 0.0;
		}
		else if (f_type == MSG_NUMBER_TYPE.MSG_NUMBER_DOUBLE_1)
		{
			return 1.0;
		}
		else if (f_type == MSG_NUMBER_TYPE.MSG_NUMBER_DOUBLE__1)
		{
			return -1.0;
		}
		else if (f_type == MSG_NUMBER_TYPE.MSG_NUMBER_DOUBLE)
		{
			return m_reader.ReadDouble();
		}
		else
		{
			throw new System.Exception("read not double value: "+f_type);
		}
	}
	
	//读取坐标类型的反序列化
	public DranenorPoint ReadPoint()
	{
		// The tag is read here so ReadVarlist, which has already consumed it, can call
		// ReadPointInner directly.
		MSG_NUMBER_TYPE value = (MSG_NUMBER_TYPE)m_reader.ReadByte();
		return ReadPointInner(value);
	}
	
	/// <summary>
	/// One tag selects which parts follow, always in the order orientation byte, then x and z, then
	/// y. Parts that are not sent stay at the DranenorPoint defaults.
	/// </summary>
	private DranenorPoint ReadPointInner(MSG_NUMBER_TYPE tag)
	{
		DranenorPoint out_p = new DranenorPoint();
	
		bool isread = false;
	
		// E.g. XYZO reads 1 + 2 + 2 + 2 = 7 payload bytes, XZ reads 4 and ORIENT reads 1.
		if (tag == MSG_NUMBER_TYPE.MSG_NUMBER_ORIENT ||
				tag == MSG_NUMBER_TYPE.MSG_NUMBER_XZO ||
				tag == MSG_NUMBER_TYPE.MSG_NUMBER_XYZO)
		{
			byte o = m_reader.ReadByte();
			out_p.o = TypeConvert.BYTE_TO_FLOAT(o);
			isread = true;
		}
	
		if (tag == MSG_NUMBER_TYPE.MSG_NUMBER_XZ ||
				tag == MSG_NUMBER_TYPE.MSG_NUMBER_XZO ||
				tag == MSG_NUMBER_TYPE.MSG_NUMBER_XYZ ||
				tag == MSG_NUMBER_TYPE.MSG_NUMBER_XYZO)
		{
			ushort x = m_reader.ReadUInt16();
			out_p.x = TypeConvert.WORD_TO_FLOAT(x);
			ushort z = m_reader.ReadUInt16();
			out_p.z = TypeConvert.WORD_TO_FLOAT(z);
			isread = true;
		}
	
		if (tag == MSG_NUMBER_TYPE.MSG_NUMBER_XYZ ||
				tag == MSG_NUMBER_TYPE.MSG_NUMBER_XYZO)
		{
			ushort y = m_reader.ReadUInt16();
			out_p.y = TypeConvert.WORD_TO_FLOAT(y);
			isread = true;
		}
	
		// isread stays false only for a tag that is none of the five point tags.
		if (!isread)
		{
			throw new System.Exception("ReadPoint error:"+tag);
		}
	
		return out_p;
	}
	
	//read object's serial
	public long ReadObject()
	{
		// Bits 2-3 give the ident width and bits 0-1 the serial width: 1 is one byte, 2 two bytes,
		// 3 four bytes, and 0 reads nothing and leaves that part 0.
		int b = (int)m_reader.ReadByte();
		//check type & 0b11000000 == 0b01000000
		int type = b&MSG_BASE_USE_VALUE;
		if (MSG_BASE_OBJ_VALUE != type)
		{
			throw new System.Exception("read not object value: "+b);
		}
		
		int i_type = b&0x0c;
		long ident = 0;
		if (4 == i_type)
		{
			ident = (long)m_reader.ReadByte();
		}
		else if (8 == i_type)
		{
			ident = (long)m_reader.ReadUInt16();
		}
		else if (12 == i_type)
		{
			ident = (long)m_reader.ReadUInt32();
		}
		
		i_type = b&0x03;
		long serial = 0;
		if (1 == i_type)
		{
			serial = (long)m_reader.ReadByte();
		}
		else if (2 == i_type)
		{
			serial = (long)m_reader.ReadUInt16();
		}
		else if (3 == i_type)
		{
			serial = (long)m_reader.ReadUInt32();
		}
	
		// Serial goes in the high 32 bits and ident in the low; e.g. serial 2 and ident 5 give
		// (2<<32)+5 = 8589934597.
		return (serial<<32)+ident;
	}
	
	public string ReadString()
	{
		int b= (int)(m_reader.ReadByte());
		
		int type = b&MSG_BASE_USE_VALUE;
		if (MSG_BASE_STR_VALUE != type)
		{
			throw new System.Exception("read not string value: "+b);
		}
		
		// The low five bits are the length: 0 returns empty without reading, 1 to 30 read that
		// many bytes as UTF-8, 31 defers to ReadStringNoLen. E.g. tag 0x85 is a 5-byte string.
		int str_type = b&31;//0b00011111
		if (str_type==0)
		{
			return string.Empty;
		}
		else if (str_type<31)
		{
			return m_reader.ReadUtf8String(str_type);
		}
		else
		{
			return m_reader.ReadStringNoLen();
		}
	}
	
	//自定义整数读取，用于路径数组的读取
	public int ReadVarlistInt()
	{
		// Unlike ReadInt, this checks for the end of data first and matches only the low five
		// bits, so a number tag carrying the 0x20 sequence bit still reads; the accepted tags are
		// otherwise the same.
		if (m_reader.Position >= m_reader.Length)
		{
			throw new System.Exception("read varlist int position end");
		}
	
		byte type = m_reader.ReadByte();
		int type_byte = type&MSG_BASE_USE_VALUE;
		int value_type = type&31;
		
		if (0 != type_byte)
		{
			throw new System.Exception("read varlist int type error");
		}
		
		MSG_NUMBER_TYPE v_type = (MSG_NUMBER_TYPE)value_type;
		switch(v_type)
		{
		case MSG_NUMBER_TYPE.MSG_NUMBER_INT_0:
		{
			return 0;
		}
		case MSG_NUMBER_TYPE.MSG_NUMBER_INT_1:
		{
			return 1;
		}
		case MSG_NUMBER_TYPE.MSG_NUMBER_INT__1:
		{
			return -1;
		}
		
		case MSG_NUMBER_TYPE.MSG_NUMBER_INT8:
		{
			return (int)m_reader.ReadInt8();
		}
		case MSG_NUMBER_TYPE.MSG_NUMBER_INT16:
		{
			return (int)m_reader.ReadInt16();
		}
		case MSG_NUMBER_TYPE.MSG_NUMBER_INT32:
		{
			return m_reader.ReadInt32();
		}
		
		case MSG_NUMBER_TYPE.MSG_NUMBER_UINT8:
		{
			return (int)m_reader.ReadByte();
		}
		case MSG_NUMBER_TYPE.MSG_NUMBER_UINT16:
		{
			return (int)m_reader.ReadUInt16();
		}
		
		default:
		{
			throw new System.Exception("read unkown type: "+v_type);
		}
		}
	}
	
	/// <summary>
	/// Appends values to varlist until the data ends or a value whose tag lacks bit 0x20 has been
	/// added, so that bit means another value follows. Nested lists are read the same way and
	/// closed with a null entry by the caller. Always returns true; bad tags throw.
	/// </summary>
	public bool ReadVarlist(QuickVarList varlist)
	{
		while (m_reader.Position < m_reader.Length)
		{
			byte type = m_reader.ReadByte();
			int type_byte = type&MSG_BASE_USE_VALUE;
			bool isSeq = ((type&0x20) > 0);
			int value_type = type&31;
			
			if (0 == type_byte)
			{
				MSG_NUMBER_TYPE v_type = (MSG_NUMBER_TYPE)value_type;
				switch (v_type)
				{
				case MSG_NUMBER_TYPE.MSG_NUMBER_TRUE:
				{
					varlist.AddBool(true);
					break;
				}
				case MSG_NUMBER_TYPE.MSG_NUMBER_INT_0:
				{
					varlist.AddInt32(0);
					break;
				}
				case MSG_NUMBER_TYPE.MSG_NUMBER_INT_1:
				{
					varlist.AddInt32(1);
					break;
				}
				case MSG_NUMBER_TYPE.MSG_NUMBER_INT__1:
				{
					varlist.AddInt32(-1);
					break;
				}
				
				case MSG_NUMBER_TYPE.MSG_NUMBER_INT8:
				{
					varlist.AddInt32((int)m_reader.ReadInt8());
					break;
				}
				case MSG_NUMBER_TYPE.MSG_NUMBER_INT16:
				{
					varlist.AddInt32((int)m_reader.ReadInt16());
					break;
				}
				case MSG_NUMBER_TYPE.MSG_NUMBER_INT32:
				{
					varlist.AddInt32(m_reader.ReadInt32());
					break;
				}
				
				case MSG_NUMBER_TYPE.MSG_NUMBER_UINT8:
				{
					varlist.AddInt32((int)m_reader.ReadByte());
					break;
				}
				case MSG_NUMBER_TYPE.MSG_NUMBER_UINT16:
				{
					varlist.AddInt32((int)m_reader.ReadUInt16());
					break;
				}
				case MSG_NUMBER_TYPE.MSG_NUMBER_UINT32:
				{
					varlist.AddInt64((long)m_reader.ReadUInt32());
					break;
				}
				
				case MSG_NUMBER_TYPE.MSG_NUMBER_INT64:
				{
					varlist.AddInt64(m_reader.ReadInt64());
					break;
				}
				
				case MSG_NUMBER_TYPE.MSG_NUMBER_FLOAT_0:
				{
					varlist.AddFloat(0.0f);
					break;
				}
				case MSG_NUMBER_TYPE.MSG_NUMBER_FLOAT_1:
				{
					varlist.AddFloat(1.0f);
					break;
				}
				case MSG_NUMBER_TYPE.MSG_NUMBER_FLOAT__1:
				{
					varlist.AddFloat(-1.0f);
					break;
				}
				case MSG_NUMBER_TYPE.MSG_NUMBER_FLOAT:
				{
					varlist.AddFloat(m_reader.ReadFloat());
					break;
				}
					
				case MSG_NUMBER_TYPE.MSG_NUMBER_DOUBLE_0:
				{
					varlist.AddDouble(0.0);
					break;
				}
				case MSG_NUMBER_TYPE.MSG_NUMBER_DOUBLE_1:
				{
					varlist.AddDouble(1.0);
					break;
				}
				case MSG_NUMBER_TYPE.MSG_NUMBER_DOUBLE__1:
				{
					varlist.AddDouble(-1.0);
					break;
				}
				case MSG_NUMBER_TYPE.MSG_NUMBER_DOUBLE:
				{
					varlist.AddDouble(m_reader.ReadDouble());
					break;
				}
	
				
				case MSG_NUMBER_TYPE.MSG_NUMBER_ORIENT:
				case MSG_NUMBER_TYPE.MSG_NUMBER_XZ:
				case MSG_NUMBER_TYPE.MSG_NUMBER_XYZ:
				case MSG_NUMBER_TYPE.MSG_NUMBER_XZO:
				case MSG_NUMBER_TYPE.MSG_NUMBER_XYZO:
				{
					DranenorPoint p = ReadPointInner(v_type);
					varlist.AddPoint(p);
					break;
				}
				default:
				{
					throw new System.Exception("read unkown type: "+v_type);
				}
				}
			}
			else if (MSG_BASE_OBJ_VALUE == type_byte)
			{
				// Unlike ReadObject, a width code of 0 throws here; the key is packed the same
				// way.
				int ident_type = type&0x0c;
				long ident = 0;
				if (4 == ident_type)
				{
					ident = (long)m_reader.ReadByte();
				}
				else if (8 == ident_type)
				{
					ident = (long)m_reader.ReadUInt16();
				}
				else if (12 == ident_type)
				{
					ident = (long)m_reader.ReadUInt32();
				}
				else
				{
					throw new System.Exception("read object ident type error");
				}
				
				int serial_type = type&0x03;
				long serial = 0;
				if (1 == serial_type)
				{
					serial = (long)m_reader.ReadByte();
				}
				else if (2 == serial_type)
				{
					serial = (long)m_reader.ReadUInt16();
				}
				else if (3 == serial_type)
				{
					serial = (long)m_reader.ReadUInt32();
				}
				else
				{
					throw new System.Exception("read object serial type error");
				}
	
				long key = (serial<<32)+ident;
				varlist.AddInt64(key);
			}
			else if (MSG_BASE_STR_VALUE == type_byte)
			{
				if (value_type==0)
				{
					varlist.AddString(string.Empty);
				}
				else if (value_type<31)
				{
					string str = m_reader.ReadUtf8String(value_type);
					varlist.AddString(str);
				}
				else
				{
					string str = m_reader.ReadStringNoLen();
					varlist.AddString(str);
				}
			}
			else if (MSG_BASE_USE_VALUE == type_byte)
			{			
				// User-data block: a low value of 0 is empty, 31 means a 16-bit length follows,
				// and 1 to 30 are the length itself.
				if (0 == value_type)
				{
					goto check_seq;
				}
				
				int cmd_len = value_type;
				if (31 == value_type)
				{
					cmd_len = (int)(ReadUInt16Direct());
				}
				
				//skip tips
				int end_pos = m_reader.Position + cmd_len;
				
				//base info
				long id = ReadObject();
				int cmd = ReadInt();
				varlist.AddInt64(id);
				varlist.AddInt32(cmd);
				
				// Flag byte: 128 proto, 64 object sizes present, 32 nested varlist, and the low
				// four bits the number of message entries passed to ReadMsgInfo.
				var idx_type = ReadUInt8Direct();
				bool isProto = ((idx_type&MSG_BASE_STR_VALUE) > 0);
				bool hasObjs = ((idx_type&MSG_BASE_OBJ_VALUE) > 0);

				bool hasVar = ((idx_type&32) > 0);
				int msg_idx = (idx_type&0x0F);

				// These go in before the sections they describe, in this order; a consumer must
				// read them back the same way.
				varlist.AddBool(isProto);
				varlist.AddBool(hasObjs);
				varlist.AddBool(hasVar);
				varlist.AddInt32(msg_idx);

				// The null after the nested list marks where it ended within the flat list.
				if (hasVar)
				{
					ReadVarlist(varlist);
					varlist.AddNull();
				}
				
				if (msg_idx > 0)
				{
					ReadMsgInfo(varlist, msg_idx);
				}
				
				//objects
				if (m_reader.Position >= end_pos)
				{
					goto check_seq;
				}
				
				if (hasObjs)
				{
					// A one-byte count, then that many 16-bit sizes, each copied as an int.
					int ref_size = ReadUInt8Direct();
					varlist.AddInt32(ref_size);
					for (int i = 0; i < ref_size; ++i)
					{
						int ref_v_size = ReadUInt16Direct();
						varlist.AddInt32(ref_v_size);
					}
				}
	
				// Non-proto blocks end with packed object ids up to end_pos; proto blocks hold
				// call records instead.
				if (!isProto)
				{
					while (m_reader.Position < end_pos)
					{
						long obj_id = ReadObject();
						varlist.AddInt64(obj_id);
					}
					goto check_seq;
				}
				
				//callstr
				while (m_reader.Position < end_pos)
				{
					// Call record: an object id, a flag byte (128, 64, 32, 16 and 8 as single
					// flags, the low three bits a value code), an optional value, then an optional
					// message list.
					long call_name = ReadObject();
					varlist.AddInt64(call_name);
					var call_type = ReadUInt8Direct();
					bool call_str_have = ((call_type&MSG_BASE_STR_VALUE) > 0);
					bool call_obj_have = ((call_type&MSG_BASE_OBJ_VALUE) > 0);
					bool call_args_have = ((call_type&32) > 0);
					bool call_value_have = ((call_type&16) > 0);
					bool call_rank_have = ((call_type&8) > 0);
					
					bool call_read = true;
					int call_value_type = (call_type&0x07);
					int call_value = 0;
					// The value width comes from the code; e.g. UINT16 reads two more bytes.
					// Unlisted codes read nothing and leave call_read false.
					switch((MSG_DAMAGE_TYPE)call_value_type)
					{
					case MSG_DAMAGE_TYPE.MSG_DAMAGE_0:
					{
						call_value = 0;
						break;
					}
					case MSG_DAMAGE_TYPE.MSG_DAMAGE_1:
					{
						call_value = 1;
						break;
					}
					
					case MSG_DAMAGE_TYPE.MSG_DAMAGE_INT8:
					{
						call_value = ReadInt8Direct();
						break;
					}
					case MSG_DAMAGE_TYPE.MSG_DAMAGE_INT16:
					{
						call_value = ReadInt16Direct();
						break;
					}
					case MSG_DAMAGE_TYPE.MSG_DAMAGE_INT32:
					{
						call_value = ReadInt32Direct();
						break;
					}
					
					case MSG_DAMAGE_TYPE.MSG_DAMAGE_UINT8:
					{
						call_value = ReadUInt8Direct();
						break;
					}
					case MSG_DAMAGE_TYPE.MSG_DAMAGE_UINT16:
					{
						call_value = ReadUInt16Direct();
						break;
					}
					
					default:
					{
						call_read = false;
						break;
					}
					}
					// The first three flags are always appended; the next four only when the code
					// was known, so consumers must check call_read before reading further.
					varlist.AddBool(call_rank_have);
					varlist.AddBool(call_read);
					varlist.AddBool(call_value_have);
					
		
					if (call_read)
					{
						varlist.AddBool(call_str_have);
						varlist.AddBool(call_obj_have);
						varlist.AddBool(call_args_have);
						varlist.AddInt32(call_value);
					}
		
					// The entry count here comes from its own byte, not from the flag bits.
					if (call_value_have)
					{
						int message_size = (int)ReadUInt8Direct();
						varlist.AddInt32(message_size);
		
						ReadMsgInfo(varlist, message_size);
					}
				}
			}

			// Every branch lands here; a value without the sequence bit makes the method return.
			check_seq:
			if (!isSeq)
			{
				return true;
			}
		}
		// Reached when the data runs out while the sequence bit was still set.
		return true;
	}

	/// <summary>
	/// One head byte holds a presence bit per entry, bit i for entry i. Each entry appends that bit
	/// and a 16-bit index, then a nested varlist plus null when the bit is set. E.g. count 3 and
	/// head 0b101 nest lists for entries 0 and 2. Entries from 8 on never nest, as the head has
	/// only eight bits.
	/// </summary>
	public void ReadMsgInfo(QuickVarList varlist, int count)
	{
		//对应着C++的反序列化
		var head = ReadUInt8Direct();
		for (int i = 0; i < count; i ++)
		{
			var var_true = ((head&(1L<<i)) != 0 );
			varlist.AddBool(var_true);
			int index = ReadUInt16Direct();
			varlist.AddInt32(index);
			//cond
			if (var_true)
			{
				ReadVarlist(varlist);
				varlist.AddNull();
			}
		}
	}

	/// <summary>
	/// The Direct readers take raw values with no tag byte, for fields whose type is fixed by the
	/// layout around them.
	/// </summary>
	public sbyte ReadInt8Direct()
	{
		return m_reader.ReadInt8();
	}

	public byte ReadUInt8Direct()
	{
		return m_reader.ReadByte();
	}

	public short ReadInt16Direct()
	{
		return m_reader.ReadInt16();
	}

	public ushort ReadUInt16Direct()
	{
		return m_reader.ReadUInt16();
	}

	public int ReadInt32Direct()
	{
		return m_reader.ReadInt32();
	}

	public uint ReadUInt32Direct()
	{
		return m_reader.ReadUInt32();
	}

	public long ReadInt64Direct()
	{
		return m_reader.ReadInt64();
	}

	public ulong ReadUInt64Direct()
	{
		return m_reader.ReadUInt64();
	}

	public float ReadFloatDirect()
	{
		return m_reader.ReadFloat();
	}

	public double ReadDoubleDirect()
	{
		return m_reader.ReadDouble();
	}

	/// <summary>
	/// Family values for a tag's top two bits; 192 is also the mask, as it has both bits set.
	/// </summary>
	const int MSG_BASE_OBJ_VALUE = (64);
	const int MSG_BASE_STR_VALUE = (128);
	const int MSG_BASE_USE_VALUE = (192);
}
