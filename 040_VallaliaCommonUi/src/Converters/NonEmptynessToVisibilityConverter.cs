#if DEBUG || CODE_ANALYSIS
#define INCLUDES_DIAGNOSTICS
using System.Diagnostics;
#endif

using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Vallalia.Common.Ui.Converters
{
    /// <summary>
    /// <see cref="string"/> oder <see cref="IEnumerable"/> basierter Entwurf von <see cref="UIElement.Visibility"/>.
    /// </summary>
    public sealed class NonEmptynessToVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var negate = parameter is bool ? (bool)parameter : parameter is string p && p.ToLowerInvariant() == "true";
            switch (value)
            {
                case string v:
                    return string.IsNullOrEmpty(v) ? (negate ? Visibility.Visible : Visibility.Collapsed) : (negate ? Visibility.Collapsed : Visibility.Visible);
                case ICollection v:
                    return v.Count == 0 ? (negate ? Visibility.Visible : Visibility.Collapsed) : (negate ? Visibility.Collapsed : Visibility.Visible);
                case int v:
                    return v == 0 ? (negate ? Visibility.Visible : Visibility.Collapsed) : (negate ? Visibility.Collapsed : Visibility.Visible);
                case decimal v:
                    return v == decimal.Zero ? (negate ? Visibility.Visible : Visibility.Collapsed) : (negate ? Visibility.Collapsed : Visibility.Visible);
                case DateTime v:
                    return v == DateTime.MinValue ? (negate ? Visibility.Visible : Visibility.Collapsed) : (negate ? Visibility.Collapsed : Visibility.Visible);
                case null:
                    return negate ? Visibility.Visible : Visibility.Collapsed;
                default:
#if INCLUDES_DIAGNOSTICS
                    Debug.WriteLine($"{nameof(NonEmptynessToVisibilityConverter)} Convert {value}");
#endif
                    return negate ? Visibility.Collapsed : Visibility.Visible;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }
}
