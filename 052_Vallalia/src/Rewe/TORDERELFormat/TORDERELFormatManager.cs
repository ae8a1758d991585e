using System;
using System.Globalization;

namespace Vallalia.Rewe.TORDERELFormat
{
    /// <summary>
    /// Converts the columns of a TORDEREL exchange row: texts in double quotes (a doubled quote stands for one),
    /// numbers with a decimal comma, dates as TTMM or TTMMJJJJ without separators. An empty column gives the type's
    /// default.
    /// </summary>
    public static class TORDERELFormatManager
    {
        private static readonly CultureInfo Format = CultureInfo.GetCultureInfo("de-DE");

        public static string GetValueAsString(string wert)
        {
            if (wert == null)
                return null;

            string text = wert.Trim();
            if (text.Length >= 2 && text[0] == '"' && text[text.Length - 1] == '"')
            {
                text = text.Substring(1, text.Length - 2).Replace("\"\"", "\"");
            }

            return text;
        }

        public static decimal GetValueAsDecimal(string wert)
        {
            string text = GetValueAsString(wert);
            return string.IsNullOrEmpty(text) ? 0m : decimal.Parse(text, NumberStyles.Number, Format);
        }

        public static float GetValueAsFloat(string wert)
        {
            string text = GetValueAsString(wert);
            return string.IsNullOrEmpty(text) ? 0f : float.Parse(text, NumberStyles.Float | NumberStyles.AllowThousands, Format);
        }

        public static uint GetValueAsUint(string wert)
        {
            string text = GetValueAsString(wert);
            return string.IsNullOrEmpty(text) ? 0u : uint.Parse(text, NumberStyles.None, Format);
        }

        public static int GetValueAsInt(string wert)
        {
            string text = GetValueAsString(wert);
            return string.IsNullOrEmpty(text) ? 0 : int.Parse(text, NumberStyles.AllowLeadingSign, Format);
        }

        public static short GetValueAsShort(string wert)
        {
            string text = GetValueAsString(wert);
            return string.IsNullOrEmpty(text) ? (short)0 : short.Parse(text, NumberStyles.AllowLeadingSign, Format);
        }

        public static byte GetValueAsByte(string wert)
        {
            string text = GetValueAsString(wert);
            return string.IsNullOrEmpty(text) ? (byte)0 : byte.Parse(text, NumberStyles.None, Format);
        }

        /// <summary>
        /// A date of day and month (TTMM, a leading zero of the day may be missing) in the given year, or a value
        /// that carries its own year (TTMMJJJJ); null for an empty column.
        /// </summary>
        public static TORDERELDateTimeTTMM GetValueAsDatevdatetimettmm(string wert, int jahr)
        {
            string text = GetValueAsString(wert);
            if (string.IsNullOrEmpty(text))
                return null;

            if (text.Length > 4)
                return new TORDERELDateTimeTTMM(ParseDate(text.PadLeft(8, '0')));

            return new TORDERELDateTimeTTMM(ParseDate(text.PadLeft(4, '0') + jahr.ToString("0000", Format)));
        }

        /// <summary>
        /// A full date (TTMMJJJJ, a leading zero of the day may be missing); null for an empty column.
        /// </summary>
        public static TORDERELDateTimeTTMMJJJJ GetValueAsDatevdatetimettmmjjjj(string wert)
        {
            string text = GetValueAsString(wert);
            if (string.IsNullOrEmpty(text))
                return null;

            return new TORDERELDateTimeTTMMJJJJ(ParseDate(text.PadLeft(8, '0')));
        }

        private static DateTime ParseDate(string ttmmjjjj)
        {
            return DateTime.ParseExact(ttmmjjjj, "ddMMyyyy", Format);
        }
    }
}
