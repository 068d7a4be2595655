// Stand-in for UpArpuAds.ThirdParty.MiniJSON (small JSON library bundled with the ad SDK): the writer only.
using System;
using System.Collections;
using System.Globalization;
using System.Text;

namespace UpArpuAds.ThirdParty.MiniJSON
{
    /// <summary>
    /// Serialize builds one StringBuilder through recursive Write calls that test types in order.
    /// Strings and chars are caught before IEnumerable, and dictionaries before lists. Floats and
    /// doubles use round-trip invariant formatting, and enums, dates and any other object become
    /// quoted ToString text.
    /// </summary>
    public static class Json
    {
        /// <summary>Writes dictionaries, lists, strings, numbers, bools and null as JSON text.</summary>
        public static string Serialize(object obj)
        {
            var sb = new StringBuilder();
            Write(sb, obj);
            return sb.ToString();
        }

        static void Write(StringBuilder sb, object o)
        {
            if (o == null) sb.Append("null");
            else if (o is bool) sb.Append((bool)o ? "true" : "false");
            else if (o is string || o is char) WriteString(sb, o.ToString());
            else if (o is IDictionary)
            {
                var d = (IDictionary)o;
                sb.Append('{');
                bool first = true;
                foreach (DictionaryEntry e in d)
                {
                    if (!first) sb.Append(',');
                    first = false;
                    WriteString(sb, e.Key.ToString());
                    sb.Append(':');
                    Write(sb, e.Value);
                }
                sb.Append('}');
            }
            else if (o is IEnumerable)
            {
                sb.Append('[');
                bool first = true;
                foreach (var v in (IEnumerable)o)
                {
                    if (!first) sb.Append(',');
                    first = false;
                    Write(sb, v);
                }
                sb.Append(']');
            }
            else if (o is float) sb.Append(((float)o).ToString("R", CultureInfo.InvariantCulture));
            else if (o is double) sb.Append(((double)o).ToString("R", CultureInfo.InvariantCulture));
            else if (o is IConvertible && !(o is Enum) && !(o is DateTime))
                sb.Append(Convert.ToString(o, CultureInfo.InvariantCulture));
            else WriteString(sb, o.ToString());
        }

        static void WriteString(StringBuilder sb, string s)
        {
            sb.Append('"');
            foreach (char c in s)
            {
                switch (c)
                {
                    case '"': sb.Append("\\\""); break;
                    case '\\': sb.Append("\\\\"); break;
                    case '\b': sb.Append("\\b"); break;
                    case '\f': sb.Append("\\f"); break;
                    case '\n': sb.Append("\\n"); break;
                    case '\r': sb.Append("\\r"); break;
                    case '\t': sb.Append("\\t"); break;
                    default:
                        if (c < ' ') sb.Append("\\u").Append(((int)c).ToString("x4"));
                        else sb.Append(c);
                        break;
                }
            }
            sb.Append('"');
        }
    }
}
