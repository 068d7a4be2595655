using System;
using System.Globalization;

/// <summary>
/// Lenient conversions of config text and boxed values (numbers, bools, strings); a value that
/// cannot be read gives the default. Fractions are cut towards zero: IntConvert(1.9) is 1.
/// </summary>
public static class GameConvert
{
    public static int IntConvert(object value, int def = 0)
    {
        double d;
        return TryDouble(value, out d) ? (int)d : def;
    }

    /// <summary>
    /// Longs and integer text are read exactly, so object ids keep every digit.
    /// </summary>
    public static long LongConvert(object value, long def = 0)
    {
        long l;
        if (value is long)
            return (long)value;
        if (value is string && long.TryParse((string)value, NumberStyles.Integer, CultureInfo.InvariantCulture, out l))
            return l;
        double d;
        return TryDouble(value, out d) ? (long)d : def;
    }

    public static float FloatConvert(object value, float def = 0f)
    {
        double d;
        return TryDouble(value, out d) ? (float)d : def;
    }

    public static double DoubleConvert(object value, double def = 0)
    {
        double d;
        return TryDouble(value, out d) ? d : def;
    }

    /// <summary>
    /// "true"/"false" in any case, or a number: nonzero is true.
    /// </summary>
    public static bool BoolConvert(object value, bool def = false)
    {
        bool b;
        if (value is bool)
            return (bool)value;
        if (value is string && bool.TryParse((string)value, out b))
            return b;
        double d;
        return TryDouble(value, out d) ? d != 0 : def;
    }

    /// <summary>
    /// Null gives an empty string; numbers are written with the invariant culture.
    /// </summary>
    public static string StringConvert(object value)
    {
        return value == null ? string.Empty : Convert.ToString(value, CultureInfo.InvariantCulture);
    }

    static bool TryDouble(object value, out double d)
    {
        d = 0;
        string s = value as string;
        if (s != null)
            return double.TryParse(s.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out d);
        if (!(value is IConvertible) || value is char || value is DateTime)
            return false;
        d = Convert.ToDouble(value, CultureInfo.InvariantCulture);
        return true;
    }
}
