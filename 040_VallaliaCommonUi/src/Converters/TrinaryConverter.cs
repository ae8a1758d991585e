/*
 * Picks one of the bound values by their count and by whether the first one is a bool. A true bool
 * selects the second value and a false one the third, or null when only two values are bound. With
 * no values the result is null, and a single value is returned as is.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Vallalia.Common.Ui.Converters
{
    /// <summary>
    /// <see cref="string"/> oder <see cref="bool"/> basierter Anwendungsfall des <see cref="Binding.Converter"/> Entwurfes, welcher im Wesentlichen das Literat <see langword="null"/> verarbeitet.
    /// </summary>
    public sealed class TrinaryConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            switch (values.Length)
            {
                case 0:
                    return null;
                case 1:
                    return values[0];
                // With two values, a false bool suppresses the second value. A first value that is
                // not a bool is returned itself.
                case 2:
                    if (values[0] is bool)
                    {
                        if (!(bool)values[0])
                            return null;
                        return values[1];
                    }
                    return values[0];
                // When the first of three values is not a bool, the switch is left and the code
                // below returns that first value.
                case 3:
                    if (values[0] is bool)
                    {
                        if (!(bool)values[0])
                            return values[2];
                        return values[1];
                    }
                    break;
            }
            // With four values, a null first value selects the fourth. Any other first value is
            // handled like the three-value case, and a first value that is not a bool is returned
            // as is.
            if (values.Length == 4 && values[0] == null)
                return values[3];
            if (values[0] is bool)
            {
                if (!(bool)values[0])
                    return values[2];
                return values[1];
            }
            return values[0];
        }

        /// <summary>
        /// Only one-way bindings are supported; converting back throws.
        /// </summary>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }
}
