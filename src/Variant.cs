/// <summary>
/// One value of a property, a record cell or a message argument. The getters convert between
/// number types and text, so an int property read with GetString gives "12" and None reads as 0
/// or "".
/// </summary>
public class Variant
{
    public static readonly Variant None = new Variant(null);

    object m_value;

    Variant(object value)
    {
        m_value = value;
    }

    /// <summary>
    /// The boxed value (byte, short, int, long, float, double, string or bool), null for None.
    /// </summary>
    public object Value { get { return m_value; } }

    public static Variant MakeForByte(byte value) { return new Variant(value); }
    public static Variant MakeForInt16(short value) { return new Variant(value); }
    public static Variant MakeForInt32(int value) { return new Variant(value); }
    public static Variant MakeForInt(int value) { return new Variant(value); }
    public static Variant MakeForInt64(long value) { return new Variant(value); }
    public static Variant MakeForLong(long value) { return new Variant(value); }
    public static Variant MakeForFloat(float value) { return new Variant(value); }
    public static Variant MakeForDouble(double value) { return new Variant(value); }
    public static Variant MakeForString(string value) { return new Variant(value); }
    public static Variant MakeForBool(bool value) { return new Variant(value); }

    public byte GetByte() { return (byte)GameConvert.IntConvert(m_value); }
    public int GetInt() { return GameConvert.IntConvert(m_value); }
    public int GetInt32() { return GameConvert.IntConvert(m_value); }
    public long GetInt64() { return GameConvert.LongConvert(m_value); }
    public long GetLong() { return GameConvert.LongConvert(m_value); }
    public float GetFloat() { return GameConvert.FloatConvert(m_value); }
    public double GetDouble() { return GameConvert.DoubleConvert(m_value); }
    public string GetString() { return GameConvert.StringConvert(m_value); }
}
