/*
 * WPF value converter that shows a DateTime as a short date string and turns typed text back into
 * a DateTime.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Vallalia.Rechnungswesen.Kostenstellen.Converter
{
    internal class MaskeDatumConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is DateTime)
            {
                var date = (DateTime)value;
                // DateTime.MinValue is the no-date value and is shown as an empty field.
                if (date > DateTime.MinValue)
                {
                    // The "d" format with no provider uses the current thread culture, not the
                    // culture argument.
                    return date.ToString("d");
                }
                return string.Empty;
            }
            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var str = value as string;
            if (str != null)
            {
                str = str.Trim();
                if (string.IsNullOrEmpty(str))
                {
                    // Blank or whitespace-only input clears the bound value to null.
                    return null;
                }
                DateTime date;
                // Accepts input such as 010324 or 01.03.2024, parsed with the current culture
                // because the provider is null; text matching none of these formats is returned
                // unchanged.
                if (DateTime.TryParseExact(str, new[]{"ddMMyy", "dd.MM.yy", "ddMMyyyy", "dd.MM.yyyy"}, null, DateTimeStyles.None, out date))
                {
                    return date;
                }
            }
            return value;
        }
    }
}
