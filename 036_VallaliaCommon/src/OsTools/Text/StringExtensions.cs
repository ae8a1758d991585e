using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using Vallalia.Common.OsTools.Annotations;

namespace Vallalia.Common.OsTools.Text
{
    /// <summary>
    /// Text helpers: empty to null, spaces and umlauts, IBAN and BIC, numbers, enum descriptions,
    /// arguments of a program link.
    /// </summary>
    [PublicAPI]
    public static class StringExtensions
    {
        private static readonly Regex BicRegex = new Regex(@"^[A-Z]{6}[A-Z2-9][A-NP-Z0-9]([A-Z0-9]{3})?$", RegexOptions.Compiled);
        private static readonly Regex IbanRegex = new Regex(@"^[A-Z]{2}[0-9]{2}[A-Z0-9]{11,30}$", RegexOptions.Compiled);

        /// <summary>
        /// Null, empty and blank text give null, any other text stays as it is.
        /// </summary>
        public static string NullSet(this string value) => string.IsNullOrWhiteSpace(value) ? null : value;

        /// <summary>
        /// Escapes the text for a URI component (null gives an empty text).
        /// </summary>
        public static string UrlEncode(this string value) => Uri.EscapeDataString(value ?? string.Empty);

        /// <summary>
        /// True when the text holds the part, compared as the comparison says (string.Contains of newer frameworks).
        /// </summary>
        public static bool Contains(this string value, string part, StringComparison comparison) => value.IndexOf(part, comparison) >= 0;

        /// <summary>
        /// Replaces every whitespace character by the replacement (default: removes them).
        /// </summary>
        public static string ReplaceSpaces(this string value, string replacement = "")
        {
            if (value == null)
                return null;
            var sb = new StringBuilder(value.Length);
            foreach (var c in value)
            {
                if (char.IsWhiteSpace(c))
                    sb.Append(replacement);
                else
                    sb.Append(c);
            }
            return sb.ToString();
        }

        /// <summary>
        /// Writes the German umlauts and ß in their two-letter forms (ä to ae, ß to ss).
        /// </summary>
        public static string ReplaceUmlaute(this string value)
        {
            if (value == null)
                return null;
            return value.Replace("ä", "ae").Replace("ö", "oe").Replace("ü", "ue")
                .Replace("Ä", "Ae").Replace("Ö", "Oe").Replace("Ü", "Ue").Replace("ß", "ss");
        }

        /// <summary>
        /// Cuts the text to at most maxLength characters.
        /// </summary>
        public static string AsMaxLength(this string value, int maxLength)
        {
            if (value == null || value.Length <= maxLength)
                return value;
            return value.Substring(0, maxLength);
        }

        /// <summary>
        /// The IBAN without spaces, in capitals.
        /// </summary>
        public static string AsIban(this string iban) => iban?.ReplaceSpaces().ToUpperInvariant();

        /// <summary>
        /// The BIC without spaces, in capitals.
        /// </summary>
        public static string AsBic(this string bic) => bic?.ReplaceSpaces().ToUpperInvariant();

        /// <summary>
        /// True for a well-formed IBAN (spaces allowed) whose check digits hold (ISO 13616, mod 97).
        /// Empty text counts only when allowEmpty is set.
        /// </summary>
        public static bool IsIban(this string iban, bool allowEmpty = false)
        {
            if (string.IsNullOrWhiteSpace(iban))
                return allowEmpty;

            var str = iban.AsIban();
            if (!IbanRegex.IsMatch(str))
                return false;

            var rearranged = str.Substring(4) + str.Substring(0, 4);
            int remainder = 0;
            foreach (var c in rearranged)
            {
                var digits = char.IsDigit(c) ? c - '0' : c - 'A' + 10;
                remainder = (remainder * (digits < 10 ? 10 : 100) + digits) % 97;
            }

            return remainder == 1;
        }

        /// <summary>
        /// True for a well-formed BIC of 8 or 11 characters (spaces allowed).
        /// </summary>
        public static bool IsBic(this string bic) => !string.IsNullOrWhiteSpace(bic) && BicRegex.IsMatch(bic.AsBic());

        /// <summary>
        /// The number the text holds, else defaultValue.
        /// </summary>
        public static long ToLong(this string value, long defaultValue = 0)
            => long.TryParse(value?.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out var result) ? result : defaultValue;

        /// <summary>
        /// The number the text holds, else defaultValue.
        /// </summary>
        public static int ToInt(this string value, int defaultValue = 0)
            => int.TryParse(value?.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out var result) ? result : defaultValue;

        /// <summary>
        /// Equal apart from case and whitespace; two empty texts are equal.
        /// </summary>
        public static bool ZiemlichGleich(this string value, string other)
            => string.Equals(value.ReplaceSpaces() ?? string.Empty, other.ReplaceSpaces() ?? string.Empty, StringComparison.CurrentCultureIgnoreCase);

        /// <summary>
        /// The number (1-12) of a German or English month name or its abbreviation ("Mrz", "März",
        /// "Oct"); 0 when the text names no month.
        /// </summary>
        public static int ToMonthNumber(this string value)
        {
            if (string.IsNullOrWhiteSpace(value))
                return 0;
            var name = value.Trim().TrimEnd('.').ToLowerInvariant();
            if (name == "mrz")
                return 3;
            foreach (var culture in new[] { CultureInfo.GetCultureInfo("de-DE"), CultureInfo.InvariantCulture })
            {
                var dtf = culture.DateTimeFormat;
                for (int i = 0; i < 12; i++)
                {
                    if (string.Equals(dtf.MonthNames[i], name, StringComparison.OrdinalIgnoreCase) ||
                        string.Equals(dtf.AbbreviatedMonthNames[i].TrimEnd('.'), name, StringComparison.OrdinalIgnoreCase) ||
                        (name.Length >= 3 && dtf.MonthNames[i].StartsWith(name, StringComparison.OrdinalIgnoreCase)))
                        return i + 1;
                }
            }
            return 0;
        }

        /// <summary>
        /// The guid as base-64 text (22 characters without padding, 24 with).
        /// </summary>
        public static string PackGuid(this Guid guid, bool withPadding)
        {
            var text = Convert.ToBase64String(guid.ToByteArray());
            return withPadding ? text : text.TrimEnd('=');
        }

        /// <summary>
        /// A SHA-256 hash of the content as hex text.
        /// </summary>
        public static string Hash(this byte[] content)
        {
            if (content == null)
                return null;
            using (var sha = SHA256.Create())
                return string.Concat(sha.ComputeHash(content).Select(b => b.ToString("x2", CultureInfo.InvariantCulture)));
        }

        /// <summary>
        /// The text of the DescriptionAttribute of an enum value, else its name.
        /// </summary>
        public static string GetEnumDescription(this Enum value)
        {
            if (value == null)
                return null;
            var name = value.ToString();
            var field = value.GetType().GetField(name);
            var attribute = field?.GetCustomAttributes(typeof(DescriptionAttribute), false).OfType<DescriptionAttribute>().FirstOrDefault();
            return attribute?.Description ?? name;
        }

        /// <summary>
        /// As GetEnumDescription(Enum) for a value typed by a generic enum parameter; other values
        /// give their text.
        /// </summary>
        public static string GetEnumDescription(this IConvertible value)
            => value is Enum e ? e.GetEnumDescription() : value?.ToString();

        /// <summary>
        /// Reads the argument name of a program link or command line
        /// ("scheme://show?mid=1&amp;wj=2", "mid=1;wj=2"). A missing or unreadable argument gives
        /// defaultValue; a bool argument given without a value counts as true. Dates are read with
        /// format when it is given.
        /// </summary>
        public static T GetArg<T>(this string args, string name, T defaultValue = default(T), string format = null)
        {
            if (string.IsNullOrEmpty(args) || string.IsNullOrEmpty(name))
                return defaultValue;

            var query = args;
            var q = query.IndexOf('?');
            if (q >= 0)
                query = query.Substring(q + 1);

            foreach (var part in query.Split(new[] { '&', ';', '?' }, StringSplitOptions.RemoveEmptyEntries))
            {
                var eq = part.IndexOf('=');
                var key = Uri.UnescapeDataString((eq < 0 ? part : part.Substring(0, eq)).Trim());
                if (!string.Equals(key, name, StringComparison.OrdinalIgnoreCase))
                    continue;

                var type = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
                if (eq < 0)
                    return type == typeof(bool) ? (T)(object)true : defaultValue;

                var value = Uri.UnescapeDataString(part.Substring(eq + 1).Replace('+', ' ')).Trim();
                if (value.Length == 0)
                    return defaultValue;
                try
                {
                    object result;
                    if (type == typeof(string))
                        result = value;
                    else if (type == typeof(bool))
                        result = value == "1" || bool.Parse(value);
                    else if (type == typeof(DateTime))
                        result = string.IsNullOrEmpty(format)
                            ? DateTime.Parse(value, CultureInfo.InvariantCulture)
                            : DateTime.ParseExact(value, format, CultureInfo.InvariantCulture);
                    else if (type.IsEnum)
                        result = Enum.Parse(type, value, true);
                    else
                        result = Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
                    return (T)result;
                }
                catch (FormatException)
                {
                    return defaultValue;
                }
                catch (OverflowException)
                {
                    return defaultValue;
                }
            }
            return defaultValue;
        }
    }
}
