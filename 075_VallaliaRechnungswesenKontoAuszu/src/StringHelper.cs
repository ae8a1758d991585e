/*
 * Provides string extension checks for bank data: an IBAN plausibility test using the mod-97
 * check, length and digit tests for account numbers and bank codes, and comparisons that ignore
 * spaces and case. It also offers Left and Right slicing that tolerates null.
 */
using System;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using Vallalia.Common.OsTools.Annotations;

namespace Vallalia.Rechnungswesen.KontoAuszugManager.Data
{
    [PublicAPI]
  public static class StringHelper
    {
        public static bool MaybeIban(this string iban)
        {
            if (string.IsNullOrEmpty(iban))
                return false;

            // Spaces are removed and letters upper-cased, so grouped or lower-case input can still
            // pass the pattern test.
            iban = iban.Replace(" ", "").ToUpper();

            if (iban.Length < 4 || 34 < iban.Length)
                return false;

            if (!Regex.IsMatch(iban, "^[A-Z]{2}[A-Z0-9]+$"))
                return false;

            // Moves the country code and check digits to the end before the numeric conversion, as
            // the IBAN check requires.
            var temp = iban.Substring(4, iban.Length - 4) + iban.Substring(0, 4);
            var builder = new StringBuilder();

            foreach (var c1 in temp)
            {
                var c = c1;
                int number;

                if (char.IsLetter(c))
                {
                    // Letters become two-digit numbers: 'A' is 65, so 65 - 55 = 10, up to 'Z' =
                    // 35.
                    number = c - 55;
                }
                else
                {
                    number = int.Parse(c.ToString());
                }

                builder.Append(number);
            }

            var str2 = builder.ToString();
            // Reduces the long digit string mod 97 one digit at a time, so the running value stays
            // below 970 and cannot overflow int; a valid IBAN leaves remainder 1.
            var num = int.Parse(str2.Substring(0, 1));

            for (var index = 1; index < str2.Length; ++index)
            {
                num *= 10;
                num += int.Parse(str2.Substring(index, 1));
                num %= 97;
            }

            return num == 1;
        }

        public static bool MaybeKontonummer(this string str)
        {
            if (string.IsNullOrEmpty(str))
                return false;

            str = str.Replace(" ", "");
            // Accepts at most 12 characters, and NumberStyles.Integer also lets a leading sign
            // through.
            return str.Length <= 12 && long.TryParse(str, NumberStyles.Integer, null, out _);
        }

        public static bool MaybeBankleitzahl(this string str)
        {
            str = str?.Replace(" ", "");
            // Requires exactly eight characters, and NumberStyles.None allows only digits.
            return !string.IsNullOrEmpty(str) && str.Length == 8 &&
                   long.TryParse(str, NumberStyles.None, null, out _);
        }

        public static bool EqualsIban(this string iban, string other)
        {
            if (string.IsNullOrEmpty(iban) || string.IsNullOrEmpty(other))
                return false;

            iban = iban.Replace(" ", "");
            other = other.Replace(" ", "");

            return string.Equals(iban, other, StringComparison.OrdinalIgnoreCase);
        }

        public static bool EqualsKontonummer(this string kto, string other)
        {
            if (string.IsNullOrEmpty(kto) || string.IsNullOrEmpty(other))
                return false;

            // Drops leading zeros, so "0012345" equals "12345".
            kto = kto.Replace(" ", "").TrimStart('0');
            other = other.Replace(" ", "").TrimStart('0');

            return string.Equals(kto, other, StringComparison.OrdinalIgnoreCase);
        }

        public static string Left(this string str, int len)
        {
            // Returns the input unchanged, including null, when it is shorter than len; Right
            // behaves the same way.
            return (str?.Length ?? 0) >= len ? str?.Substring(0, len) : str;
        }

        public static string Right(this string str, int len)
        {
            return (str?.Length ?? 0) >= len ? str?.Substring(str.Length - len, len) : str;
        }
    }
}
