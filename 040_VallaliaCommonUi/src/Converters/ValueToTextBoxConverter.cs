/*
 * Converts nullable int and TimeSpan values to text for a text box and parses typed text back.
 * Convert formats ints as plain numbers and TimeSpans as hours and minutes, adding a day prefix
 * only when days are present; any other value becomes empty text. ConvertBack chooses the parse
 * from the target type and returns null for blank or unparsable input.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Vallalia.Common.Ui.Converters
{
    public sealed class ValueToTextBoxConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is int)
                return ((int?)value).ToString();

            var timeSpan = value as TimeSpan?;
            // For example, 1 day 2 hours 5 minutes gives "1.02:05", while 2 hours 5 minutes gives
            // "02:05".
            return timeSpan?.ToString(timeSpan.Value.Days > 0 ? @"d\.hh\:mm" : @"hh\:mm") ?? string.Empty;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is string))
                return null;

            if (targetType == typeof(int?))
            {
                if (string.IsNullOrWhiteSpace((string)value))
                    return null;

                if (int.TryParse((string)value, out var intValue))
                    return intValue;

                return null;
            }

            if (targetType == typeof(TimeSpan?))
            {
                if (string.IsNullOrWhiteSpace((string)value))
                    return null;

                // For example, "0930" matches the hhmm format and yields 9 hours 30 minutes.
                if (TimeSpan.TryParseExact((string)value, new string[] { @"hh", @"d\.hh\:mm", @"d\.hh", @"hh\:mm", @"hhmm" }, CultureInfo.CurrentCulture, out var iValue))
                    return iValue;

                return null;
            }

            // Any other target type gets the string unchanged.
            return value;
        }
    }
}
