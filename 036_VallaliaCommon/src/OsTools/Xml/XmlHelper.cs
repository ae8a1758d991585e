using System;
using System.Globalization;
using System.Text;
using System.Xml.Linq;
using Vallalia.Common.OsTools.Annotations;

namespace Vallalia.Common.OsTools.Xml
{
    /// <summary>
    /// Null-safe reading of LINQ-to-XML trees: a missing child gives null, and the value readers
    /// turn null or unreadable text into the default. Numbers and dates are read as XML writes
    /// them (invariant culture).
    /// </summary>
    [PublicAPI]
    public static class XmlHelper
    {
        /// <summary>The first child element of that name, or null (also when element is null).</summary>
        public static XElement ToChild(this XElement element, XName name) => element?.Element(name);

        public static string ToValue(this XElement element) => element?.Value;

        public static string ToValue(this XAttribute attribute) => attribute?.Value;

        /// <summary>"true" or "1" (any case) give true, "false" or "0" false, anything else defaultValue.</summary>
        public static bool ToBool(this XElement element, bool defaultValue = false)
        {
            var value = element?.Value.Trim();
            if (value == "1" || string.Equals(value, "true", StringComparison.OrdinalIgnoreCase))
                return true;
            if (value == "0" || string.Equals(value, "false", StringComparison.OrdinalIgnoreCase))
                return false;
            return defaultValue;
        }

        public static int ToInteger(this XElement element, int defaultValue)
            => int.TryParse(element?.Value.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out var result) ? result : defaultValue;

        public static long ToLong(this XElement element, long defaultValue) => element.ToLong() ?? defaultValue;

        /// <summary>The number, or null when the element is missing or holds none.</summary>
        public static long? ToLong(this XElement element)
            => long.TryParse(element?.Value.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out var result) ? result : (long?)null;

        public static decimal ToDecimal(this XElement element, decimal defaultValue) => element.ToDecimal() ?? defaultValue;

        /// <summary>The number, or null when the element is missing or holds none.</summary>
        public static decimal? ToDecimal(this XElement element)
            => decimal.TryParse(element?.Value.Trim(), NumberStyles.Number, CultureInfo.InvariantCulture, out var result) ? result : (decimal?)null;

        /// <summary>The date in exactly that format, else defaultValue.</summary>
        public static DateTime ToDateTime(this XElement element, string format, DateTime defaultValue)
            => DateTime.TryParseExact(element?.Value.Trim(), format, CultureInfo.InvariantCulture, DateTimeStyles.None, out var result) ? result : defaultValue;

        /// <summary>
        /// Escapes text for XML: &amp;, &lt; and &gt; always, the quotes too when the text goes into
        /// an attribute (or a template whose attributes it may end up in).
        /// </summary>
        public static string XmlEncode(string value, bool quotes)
        {
            if (string.IsNullOrEmpty(value))
                return value;
            var sb = new StringBuilder(value.Length);
            foreach (var c in value)
            {
                switch (c)
                {
                    case '&': sb.Append("&amp;"); break;
                    case '<': sb.Append("&lt;"); break;
                    case '>': sb.Append("&gt;"); break;
                    case '"': sb.Append(quotes ? "&quot;" : "\""); break;
                    case '\'': sb.Append(quotes ? "&apos;" : "'"); break;
                    default: sb.Append(c); break;
                }
            }
            return sb.ToString();
        }
    }
}
