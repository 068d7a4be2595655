/*
 * Static helpers for combining a NetObject's stat properties into one value, for setting a
 * reflected field from its string form, and for setting, clearing and testing single bits in int
 * and long flags.
 */
using System;
using System.Globalization;
using System.Reflection;
using UnityEngine;


public class GameTools  {
	
	/// <summary>
	/// Non-positive values yield an empty string so that zero units drop out of joined text.
	/// </summary>
	private static string FormatTime(int value, string name)
	{
		if (value <= 0)
		{
			return "";
		}
		return value.ToString() + name;
	}
	
	//fightPropertyType
	//获取对应物体的属性值
	public static int GetFightPropertyInt(NetObject netObject, string prop, string propAdd = "", string propMul = "", string totalAdd = "", string totalAddMul = "")
	{
		// Bonuses apply in order (flat add, multiplier, total add, total multiplier), truncating
		// to int after each multiply: base 100, add 20, mul 0.5, total 10, total mul 0.1 gives
		// 209.
		int retValue = netObject.GetPropertyUnsafe(prop).GetInt();
		if (netObject.HasProperty(propAdd))
		{
			retValue += netObject.GetPropertyUnsafe(propAdd).GetInt();
		}
		if (netObject.HasProperty(propMul))
		{
			retValue = (int)(retValue * (1 + netObject.GetPropertyUnsafe(propMul).GetFloat()));
		}
		if (netObject.HasProperty(totalAdd))
		{
			retValue += netObject.GetPropertyUnsafe(totalAdd).GetInt();
		}
		if (netObject.HasProperty(totalAddMul))
		{
			retValue = (int)(retValue * (1 + netObject.GetPropertyUnsafe(totalAddMul).GetFloat()));
		}
		return retValue;
	}
	
	/// <summary>
	/// Sets the field.
	/// </summary>
	/// <param name="field">Field.</param>
	/// <param name="obj">Object.</param>
	/// <param name="strVal">String value.</param>
	public static void SetField(FieldInfo field, object obj, string strVal)
	{
		// Each supported type is parsed with TryParse, so unparsable text stores 0 or false; float
		// and double use invariant culture so "1.5" reads the same in any locale, and unsupported
		// types are logged and left unchanged.
		Type FT = field.FieldType;
		if (FT == typeof(String)) 
		{
			field.SetValue(obj, strVal);
		} 
		else if (FT == typeof(Int32))
		{
			int i = 0;
			int.TryParse(strVal, out i);
			field.SetValue(obj, i);
		}
		else if (FT == typeof(Int64)) 
		{
			long i = 0;
			Int64.TryParse(strVal, out i);
			field.SetValue(obj, i);
		}
		else if (FT == typeof(float))
		{
			float i = 0;
			float.TryParse(strVal, NumberStyles.Float, CultureInfo.InvariantCulture, out i);
			field.SetValue(obj, i);
		}
		else if (FT == typeof(double))
		{
			double i = 0;
			double.TryParse(strVal, NumberStyles.Float, CultureInfo.InvariantCulture, out i);
			field.SetValue(obj, i);
		}
		else if (FT == typeof(UInt32))
		{
			UInt32 i = 0;
			UInt32.TryParse(strVal, out i);
			field.SetValue(obj, i);
		}
		else if (FT == typeof(UInt64))
		{
			UInt64 i = 0;
			UInt64.TryParse(strVal, out i);
			field.SetValue(obj, i);
		}
		else if (FT == typeof(bool))
		{
			bool i = false;
			bool.TryParse(strVal, out i);
			field.SetValue(obj, i);
		}
		else
		{
			Debug.LogErrorFormat("Unsupported config type {0}", FT.ToString());
		}

	}

	// 位标志操作
	public static int BitSet(int value, int index)
	{
		// BitSet(5, 1) gives 7; C# masks an int shift count to its low five bits, so index 32 acts
		// like index 0.
		return value | (1 << index);
	}
	
	public static int BitClear(int value, int index)
	{
		return value & (~(1 << index));
	}

	public static bool BitTest(int value, int index)
	{
		return (value & (1 << index)) != 0;
	}

	public static long BitSet(long value, int index)
	{
		// The long overloads shift 1L so indexes up to 63 work; counts are masked to six bits.
		return value | (1L << index);
	}
	
	public static long BitClear(long value, int index)
	{
		return value & (~(1L << index));
	}

	public static bool BitTest(long value, int index)
	{
		return (value & (1L << index)) != 0;
	}
}
