/*
 * Converts an eight-digit Gemeindeschlüssel, held as an int, to and from text for the
 * TypeConverter framework. Text is parsed and checked by SplitSchluessel, which enforces the
 * length range and a leading two-digit Bundesland number from 1 to 16. The number 0 means no key
 * and maps to and from the empty string. ConvertToString pads valid keys back to eight digits.
 */
using System;
using System.ComponentModel;
using System.Globalization;

namespace Vallalia.ComponentModel
{
    public class GemeindeNummerConverter : TypeConverter
    {
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            // Only string targets are offered, and ConvertTo returns null for any other target or
            // for a value that is not a boxed int.
            return (destinationType == typeof(string));
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string) && value is int)
            {
                return ConvertToString((int)value);
            }

            return null;
        }

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return (sourceType == typeof(string));
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            string s = value as string;
            // Null, non-string or empty input yields 0, which ConvertToString turns back into an
            // empty string.
            if (String.IsNullOrEmpty(s))
                return 0;

            // Non-numeric or negative text is rejected here with the generic message, before the
            // range checks run.
            if (!Int32.TryParse(s, out int result) || result < 0)
            {
                throw new FormatException(String.Format("Die angegebene Zeichenfolge {0} ist kein gültiger Gemeindeschlüssel.", value));
            }

            // Validation runs with throwing enabled, so an out-of-range key raises a
            // FormatException with the specific reason; for example "123" parses to 123, which is
            // below 1000000 and fails the length check.
            if (IsValid(result, true))
                return result;

            return 0;
        }

        /// <summary>
        /// Convert a Gemeindeschlüssel to its string representation.
        /// </summary>
        /// <param name="nummer">The raw value of a Gemeindeschlüssel.</param>
        /// <returns>An empty string for 0, the eight-digit key with leading zeros if valid (1234567: "01234567"), otherwise <paramref name="nummer"/>.ToString();</returns>
        public static string ConvertToString(int nummer)
        {
            if (nummer == 0) return String.Empty;
            // The non-throwing split lets an invalid number still print as its plain digits.
            if (SplitSchluessel(nummer, out int bundesland, out int kreis, out int gemeindeNr, false))
            {
                // For 9162000 the parts are 9, 162 and 0, giving "09" + "162" + "000" =
                // "09162000".
                return bundesland.ToString("00") + kreis.ToString("000") + gemeindeNr.ToString("000");
            }
            return nummer.ToString();
        }

        public static bool IsValid(int schluessel, bool throwFormatException)
        {
            return SplitSchluessel(schluessel, out _, out _, out _, throwFormatException);
        }

        public static bool SplitSchluessel(int schluessel, out int bundesland, out int kreis, out int gemeindeNr, bool throwFormatException)
        {
            // The outputs are cleared first, so a range failure leaves them at 0; a Bundesland
            // failure leaves the split values in place.
            bundesland = 0;
            kreis = 0;
            gemeindeNr = 0;
            // Values from 1000000 up to 99999998 pass, which are seven or eight digits; a
            // seven-digit value has an implied leading zero.
            if (schluessel < 1000000 || schluessel >= 99999999)
            {
                if (throwFormatException)
                    throw new FormatException(String.Format("{0} ist kein gültiger Gemeindeschlüssel. Ein amtlicher Gemeindeschlüssel besteht aus 8 Ziffern.", schluessel));
                return false;
            }
            // For 12345678 this gives bundesland 12, kreis 345 and gemeindeNr 678.
            bundesland = schluessel / 1000000;
            kreis = (schluessel % 1000000) / 1000;
            gemeindeNr = schluessel % 1000;
            // A leading part outside 1 to 16 fails, for example 17000000, which gives 17.
            if (bundesland < 1 || bundesland > 16)
            {
                if (throwFormatException)
                    throw new FormatException(String.Format("{0} ist kein gültiger Gemeindeschlüssel. Die Bundesland-Nummer (die ersten zwei Ziffern) muss zwischen 1 und 16 liegen.", schluessel));
                return false;
            }
            return true;
        }
    }
}
