#if DEBUG || CODE_ANALYSIS
#define INCLUDES_DIAGNOSTICS
using System.Diagnostics;
#endif

using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Vallalia.Common.Ui.Converters
{
    /// <summary>
    /// Entwurf eines <see cref="IValueConverter"/> auf Typ <see cref="Visibility"/>.
    /// </summary>
    public sealed class NullableBooleanToVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            switch (value)
            {
                case true:
                    return parameter is bool && (bool)parameter || parameter is string && string.Equals((string)parameter, true.ToString(), StringComparison.OrdinalIgnoreCase) ? Visibility.Visible : Visibility.Collapsed;
                case false:
                    return parameter is bool && !(bool)parameter || parameter is string && string.Equals((string)parameter, false.ToString(), StringComparison.OrdinalIgnoreCase) ? Visibility.Visible : Visibility.Collapsed;
                case null:
                    return parameter == null || parameter is string && string.Equals((string)parameter, "null", StringComparison.OrdinalIgnoreCase)  ? Visibility.Visible : Visibility.Collapsed;
                default:
#if INCLUDES_DIAGNOSTICS
                    Debug.WriteLine($"{nameof(NullableBooleanToVisibilityConverter)} {value}");
#endif
                    return Visibility.Collapsed;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }
}
