using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;

namespace Vallalia.Common.Ui.Converters
{
/// <summary>
/// Turns a single icon-font character into a centered, square TextBlock sized by the converter
/// parameter.
/// </summary>
public sealed class AwesomeFontToIconConverter : IValueConverter
    {
    /// <summary>The FontFamily</summary>
    private static FontFamily _fontFamily;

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
        // Only a boxed char is accepted; a string or int code point yields null, so the binding
        // shows nothing.
        if (!(value is char))
            {
            return null;
            }

        // The parameter is the icon size as text, parsed with the invariant culture; a missing or
        // unparsable value falls back to 16.1.
        if (!(parameter is string parameterAsString)
         || !double.TryParse(parameterAsString,
                             NumberStyles.Float,
                             CultureInfo.InvariantCulture,
                             out double size))
            {
            size = 16.1;
            }

        // The font family is created once and reused by every instance; Width and Height equal the
        // font size so the glyph fills a square box.
        TextBlock bg = new TextBlock
                       {
                           FontFamily = _fontFamily ?? (_fontFamily
                                                       = new FontFamily(
                                                           new Uri(
                                                               "pack://application:,,,/vallalia.common.ui;component/Resources/Fonts/"),
                                                           "./#FontAwesome")),
                           FontSize = size,
                           Width = size,
                           Height = size,
                           TextAlignment = TextAlignment.Center,
                           VerticalAlignment = VerticalAlignment.Center,
                           HorizontalAlignment = HorizontalAlignment.Center,
                           Text = new string((char)value, 1)
                       };

        return bg;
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
        // One-way only; the icon cannot be mapped back to a character.
        return null;
        }
    }
}
