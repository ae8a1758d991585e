using System;
using System.Globalization;
using System.Windows.Controls;
using System.Windows.Data;

namespace Vallalia.Rechnungswesen.Wpf.Converters
{
    /// <seealso cref="System.Windows.Data.IValueConverter" />
    class DateToStringConverter : IValueConverter
    {
        /// <summary>
        /// An empty or null parameter keeps the default day.month.year format.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // default date format
            string dateFormat = "dd.MM.yyyy"; 

            // if the parameter would state a new date format, use the new format
            if (parameter is string dateFormatString && !string.IsNullOrEmpty(dateFormatString))
            {
                dateFormat = dateFormatString;
            }

            // if no value is set, show an empty string
            // format the passed value as a string
            // otherwise, show an empty string
            if (value is DateTime date && date > DateTime.MinValue)
            {
                // Uses the current thread culture for separators, not the culture passed in.
                return date.ToString(dateFormat);
            }
            else
            {
                return string.Empty;
            }

        }

        /// <summary>
        /// Accepts day-first input with or without dots, e.g. "050324" or "05.03.2024"; anything
        /// else, including empty text, becomes DateTime.MinValue, which Convert shows as empty
        /// again.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // if a string value is set
            // cast it into a DateTime
            // use common date formats
            // otherwise, set mimimum date
            if (value is string date && DateTime.TryParseExact(date, new string[]{"ddMMyy", "dd.MM.yy", "ddMMyyyy", "dd.MM.yyyy"}, 
                null, DateTimeStyles.None, out var result))
            {
                return result;
            }
            else
            {
                return DateTime.MinValue;
            }

        }

    }
}
