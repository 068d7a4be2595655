/*
 * Converts between floats and sign-magnitude fixed-point values with one decimal place, 16-bit or
 * 8-bit, whose top bit is the sign and whose other bits hold ten times the magnitude; also rounds
 * seconds to server milliseconds and formats a 64-bit ident.
 */
using System;
/// <summary>
/// 换算类型
/// </summary>
public class TypeConvert
{
    /// <summary>
    /// 判断是否为负数
    /// </summary>
    private static bool IS_WORD_NEGATIVE(UInt16 word_num)
    {
        return (word_num & 0x8000) == 0x8000;
    }
    /// <summary>
    /// 获取真实数据
    /// </summary>
    private static float SIGN_WORD_TO_FLOAT(UInt16 word_num)
    {
        return word_num & 0x7FFF;
    }
    /// <summary>
    /// 判断是否为负数
    /// </summary>
    private static bool IS_BYTE_NEGATIVE(byte byte_num)
    {
        return (byte_num & 0x80) == 0x80;
    }
    /// <summary>
    /// 真的data
    /// </summary>
    private static float SIGN_BYTE_TO_FLOAT(byte sbyte_num)
    {
        return sbyte_num & 0x7F;
    }
    /// <summary>
    /// UINT16 转成 float
    /// </summary>
    public static float WORD_TO_FLOAT(UInt16 word_num)
    {
        // Example: 0x8019 has the sign bit set and magnitude 25, giving -2.5.
        if (!IS_WORD_NEGATIVE(word_num))
        {
            return 0.1f * SIGN_WORD_TO_FLOAT(word_num);
        }
        else
        {
            return -0.1f * SIGN_WORD_TO_FLOAT(word_num);
        }
    }
    /// <summary>
    /// float 转成 UINT16
    /// </summary>
    public static UInt16 FLOAT_TO_WORD(float float_num)
    {
        // Multiplying by ten truncates toward zero, so 2.57 encodes as 25; zero takes the negative
        // branch and encodes as 0x8000.
        return (UInt16)(float_num > 0 ? (int)(float_num * 10) : (int)(float_num * -10) | 0x8000);
    }
    public static float BYTE_TO_FLOAT(byte byte_num)
    {
        if (!IS_BYTE_NEGATIVE(byte_num))
        {
            return 0.1f * SIGN_BYTE_TO_FLOAT(byte_num);
        }
        else
        {
            return -0.1f * SIGN_BYTE_TO_FLOAT(byte_num);
        }
    }
    public static byte FLOAT_TO_BYTE(float float_num)
    {
        return (byte)(float_num > 0 ? (int)(float_num * 10) : (int)(float_num * -10) | 0x80);
    }
    /// <summary>
    /// 秒转成服务器时间（毫秒，按100取整）
    /// </summary>
    public static int getServerTimeFormSecond(float sec)
    {
        int msec = (int)(sec * 1000);
        if (msec < 100)
        {
            return 100;
        }
        // Integer division floors to a multiple of 100: 1.25 seconds gives 1250, then 1200.
        return msec / 100 * 100;
    }
    public static string IdentToString(Int64 ident)
    {
        // The low 32 bits become id and the high 32 bits become type.
        int id   = (int)ident;
        int type = (int)(ident >> 32);        
        return string.Format("[{0}-{1}]",id,type);
    }
}
