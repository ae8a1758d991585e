/*
 * Computes a thumb length from three bound values: a viewport fraction, given as a double or a
 * string, the extent and the viewport. The result t satisfies t = fraction × (t + extent −
 * viewport), so the thumb takes that fraction of the whole track.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Vallalia.Common.Ui.Converters
{
    /// <summary>
    /// Entwurf eines <see cref="IMultiValueConverter"/>.
    /// </summary>
    public sealed class ThumbSizeConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Any count other than three yields null.
            if (values.Length != 3)
                return null;
            double viewportSize;
            switch (values[0])
            {
                case double dbl:
                    viewportSize = dbl;
                    break;
                default:
                    // UnsetValue is passed on so that the binding falls back to its own fallback
                    // value.
                    if (values[0] == DependencyProperty.UnsetValue)
                        return DependencyProperty.UnsetValue;
                    if (string.IsNullOrEmpty(values[0] as string))
                        return null;
                    // With only AllowDecimalPoint allowed, strings such as "-0.5", "1e-1" or "
                    // 0.5" fail to parse and yield null.
                    if (!double.TryParse((string)values[0], NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out viewportSize))
                        return null;
                    break;
            }
            if (!(values[1] is double) || !(values[2] is double))
                return null;
            double extent = (double)values[1], viewport = (double)values[2];
            // A fraction of 1 would divide by zero and larger ones would give a negative length,
            // so both give double.MaxValue.
            if (viewportSize >= 1)
                return double.MaxValue;
            // A fraction of 0.25 with extent 1000 and viewport 200 gives 800 × 0.25 / 0.75 ≈
            // 266.67.
            return (extent - viewport) * viewportSize / (1 - viewportSize);
        }

        object[] IMultiValueConverter.ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture) => null;
    }
}
