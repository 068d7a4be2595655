using System.Globalization;
using UnityEngine;

/// <summary>
/// Parses the text columns of config sheets.
/// </summary>
public static class ConfigParseUtil
{
    /// <summary>
    /// "x,y,z" to a Vector3; empty text gives Vector3.zero.
    /// </summary>
    public static Vector3 ParseVec3(string text)
    {
        if (string.IsNullOrEmpty(text))
            return Vector3.zero;
        string[] values = text.Split(',');
        return new Vector3(float.Parse(values[0], CultureInfo.InvariantCulture), float.Parse(values[1], CultureInfo.InvariantCulture),
            float.Parse(values[2], CultureInfo.InvariantCulture));
    }
}
