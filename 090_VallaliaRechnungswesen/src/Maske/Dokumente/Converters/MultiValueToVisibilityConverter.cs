/*
 * Shows an element only when the multi-binding passes at least two values and all of them are
 * equal under their Equals: [true, true] gives Visible, while [5] or [1, 2] gives Collapsed.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;

namespace Vallalia.Rechnungswesen.Maske.Dokumente.Converters
{
    internal class MultiValueToVisibilityConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values.Count() <= 1)
                return Visibility.Collapsed;

            return values.Distinct().Count() == 1 ? Visibility.Visible : Visibility.Collapsed;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
