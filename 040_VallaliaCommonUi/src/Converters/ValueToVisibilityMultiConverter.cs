/*
 * Shows an element only when each consecutive pair of bound values matches: values 0 and 1, then 2
 * and 3, and so on. A pair matches if both are null or unset, or if both are present with the same
 * runtime type and equal by Equals. Any mismatched pair collapses the element. An empty or
 * odd-length list yields Visible.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Vallalia.Common.Ui.Converters
{
    public sealed class ValueToVisibilityMultiConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values.Length == 0 || values.Length % 2 == 1)
                return Visibility.Visible;


            for (var i = 0; i < values.Length; i += 2)
            {
                // compare values pairwise
                if ((values[i] == null || values[i] == DependencyProperty.UnsetValue) && (values[i + 1] == null || values[i + 1] == DependencyProperty.UnsetValue))
                    continue;

                if (values[i] == null || values[i] == DependencyProperty.UnsetValue || values[i + 1] == null || values[i + 1] == DependencyProperty.UnsetValue)
                    return Visibility.Collapsed;

                // For example, a boxed int 1 and a long 1 collapse the element because their types
                // differ.
                if (values[i].GetType() != values[i+1].GetType())
                    return Visibility.Collapsed;

                if (!values[i].Equals(values[i + 1]))
                    return Visibility.Collapsed;
            }

            return Visibility.Visible;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
