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
    /// <see cref="string"/> oder <see cref="IEnumerable"/> basierter Entwurf von <see cref="Binding.Converter"/>.
    /// </summary>
    public sealed class NonEmptynessToBooleanConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var negate = parameter is bool ? (bool)parameter : parameter is string p && p.ToLowerInvariant() == "true";
            switch (value)
            {
                case string v:
                    return string.IsNullOrEmpty(v) ? negate : !negate;
                case ICollection v:
                    return v.Count == 0 ? negate : !negate;
                case int v:
                    return v == 0 ? negate : !negate;
                case decimal v:
                    return v == decimal.Zero ? negate : !negate;
                case DateTime v:
                    return v == DateTime.MinValue ? negate : !negate;
                case null:
                    return negate;
                default:
#if INCLUDES_DIAGNOSTICS
                    Debug.WriteLine($"{nameof(NonEmptynessToBooleanConverter)} Convert {value}");
#endif
                    return !negate;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => null;
    }
}
