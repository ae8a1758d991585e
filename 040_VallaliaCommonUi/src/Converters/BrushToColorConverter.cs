using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;
using Vallalia.Common.Ui.Utils;

namespace Vallalia.Common.Ui.Converters
{
/// <summary>
/// Extracts the Color of a SolidColorBrush for bindings that need a Color instead of a Brush.
/// </summary>
public sealed class BrushToColorConverter : IValueConverter
    {
    /// <summary>
    /// Convert a value.
    /// </summary>
    /// <param name="value">     The value produced by the binding source. </param>
    /// <param name="targetType">
    /// The type of the binding target property.
    /// </param>
    /// <param name="parameter"> The converter parameter to use. </param>
    /// <param name="culture">   The culture to use in the converter. </param>
    /// <returns>
    /// A converted value. If the method returns null, the valid null value is used.
    /// </returns>
    public object Convert(object value,
                          Type targetType,
                          object parameter,
                          CultureInfo culture)
        {
        // Gradient, image or null brushes have no single color and all become Transparent.
        return (value as SolidColorBrush)?.Color ?? System.Windows.Media.Colors.Transparent;
        }

    /// <summary>Convert back.</summary>
    /// <param name="value">     The value that is produced by the binding target. </param>
    /// <param name="targetType">
    /// The type to convert to.
    /// </param>
    /// <param name="parameter"> The converter parameter to use. </param>
    /// <param name="culture">   The culture to use in the converter. </param>
    /// <returns>
    /// A converted value. If the method returns null, the valid null value is used.
    /// </returns>
    public object ConvertBack(object value,
                              Type targetType,
                              object parameter,
                              CultureInfo culture)
        {
        // The reverse direction goes through BrushCache, so the brush comes from the shared cache
        // helper.
        return BrushCache.SolidColorBrush(value);
        }
    }
}
