/*
 * Removes characters that XML 1.0 forbids from a string. A first scan looks for an illegal
 * character, and a valid string comes back unchanged without building a copy.
 */
using System;
using System.Linq;
using System.Text;

namespace Vallalia.Common.Reporting.Helpers
{
    internal static class XmlHelper
    {
        public static string ToValidXmlText(this string s, int startIndex = 0)
        {
            if (String.IsNullOrEmpty(s))
                return s;

            // Characters before startIndex are not checked and are kept as they are, and a
            // startIndex past the end returns the string unchanged.
            var indexFrom = IndexOfFirstInvalidXmlChar(s, startIndex);

            if (indexFrom < 0)
                return s;

            startIndex = indexFrom;

            var length = s.Length;
            var stringBuilder = new StringBuilder(length);

            if (startIndex > 0)
                stringBuilder.Append(s, 0, startIndex);

            for (var i = startIndex; i < length; i++)
            {
                if (IsLegalXmlCharAt(s, i))
                    stringBuilder.Append(s[i]);
            }

            return stringBuilder.ToString();
        }

        private static Int32 IndexOfFirstInvalidXmlChar(string s, int startIndex = 0)
        {
            if (String.IsNullOrEmpty(s) || startIndex >= s.Length)
                return -1;

            if (startIndex < 0)
                startIndex = 0;

            var length = s.Length;

            for (var i = startIndex; i < length; i++)
            {
                if (!IsLegalXmlCharAt(s, i))
                    return i;
            }

            return -1;
        }

        private static bool IsLegalXmlCharAt(string s, int i)
        {
            // A surrogate half is legal only inside a well-formed pair, so a lone high or low
            // surrogate is dropped while both halves of a valid pair are kept.
            if (Char.IsHighSurrogate(s[i]))
                return i + 1 < s.Length && Char.IsLowSurrogate(s[i + 1]);

            if (Char.IsLowSurrogate(s[i]))
                return i > 0 && Char.IsHighSurrogate(s[i - 1]);

            return IsLegalXmlChar(s[i]);
        }

        private static bool IsLegalXmlChar(char c)
        {
            if (c > 0x1F && c <= 0xD7FF) // Sprung beachten...
                return true;

            if (c < 0x20)
                return c == 0x9 || c == 0xA || c == 0xD;

            return (c >= 0xE000 && c <= 0xFFFD) || c > 0xFFFF;
        }
    }
}
