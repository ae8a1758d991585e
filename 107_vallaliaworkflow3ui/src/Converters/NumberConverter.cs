/*
 * Turns bound values into text for display and parses edited text back into int, long, uint or
 * ulong, nullable or not. Parsing uses TryParse, so bad input never throws. It becomes null for
 * nullable targets and zero for the others.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace vallalia.workflow3.ui.Converters
{
    /// <summary>
    /// Die Zahlenformat-Konvertierung beihaltet das Setzen von z.B. 
    /// DataGridTextColumn Binding="{Binding Path=Webstock, Converter={StaticResource NumberConverter}}",
    /// sowie der habituellen Rückgabe bei exotischen Zahlen!
    /// </summary>
    internal sealed class NumberConverter : IValueConverter
    {
        #region Public Methods

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only string targets are formatted; any other target type receives the value
            // unchanged.
            if (typeof (string) != targetType)
            {
                return value;
            }
            if (value == null)
            {
                return "";
            }
            // The culture argument is not passed on, so Convert.ToString applies the thread's
            // current culture.
            return global::System.Convert.ToString(value);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A non-string value yields null here and is then handled like empty text.
            var str = value as string;
            // For nullable targets, empty, unparseable or out-of-range text gives null: "300" to
            // int? gives 300, and "abc" gives null.
            if (typeof (int?) == targetType)
            {
                if (string.IsNullOrEmpty(str))
                {
                    return null;
                }
                int result;
                return int.TryParse(str, out result) ? (int?)result : null;
            }
            if (typeof (long?) == targetType)
            {
                if (string.IsNullOrEmpty(str))
                {
                    return null;
                }
                long result;
                return long.TryParse(str, out result) ? (long?)result : null;
            }
            if (typeof (uint?) == targetType)
            {
                if (string.IsNullOrEmpty(str))
                {
                    return null;
                }
                uint result;
                return uint.TryParse(str, out result) ? (uint?)result : null;
            }
            if (typeof (ulong?) == targetType)
            {
                if (string.IsNullOrEmpty(str))
                {
                    return null;
                }
                ulong result;
                return ulong.TryParse(str, out result) ? (ulong?)result : null;
            }
            // Non-nullable targets fall back to zero of the exact target type, so an int never
            // reaches a long property; "3000000000" overflows int and becomes 0.
            if (typeof (int) == targetType)
            {
                if (string.IsNullOrEmpty(str))
                {
                    return 0;
                }
                if (int.TryParse(str, out var result))
                {
                    return result;
                }

                return 0;
            }
            if (typeof (long) == targetType)
            {
                if (string.IsNullOrEmpty(str))
                {
                    return 0L;
                }
                return long.TryParse(str, out var result) ? result : 0;
            }
            if (typeof (uint) == targetType)
            {
                if (string.IsNullOrEmpty(str))
                {
                    return 0U;
                }
                // Negative text such as "-5" does not parse as uint and becomes 0, which the
                // conditional converts to uint.
                return uint.TryParse(str, out var result) ? result : 0;
            }
            if (typeof (ulong) == targetType)
            {
                if (string.IsNullOrEmpty(str))
                {
                    return 0UL;
                }
                return ulong.TryParse(str, out var result) ? result : 0;
            }
            // Unlisted target types get the input back as it came.
            return value;
        }

        #endregion
    }
}
