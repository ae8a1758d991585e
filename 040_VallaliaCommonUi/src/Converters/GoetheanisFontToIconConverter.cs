/*
 * Turns a bound char into a square TextBlock that draws that single character in a font embedded
 * as a pack resource of the assembly, with the converter parameter giving the size.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;

namespace Vallalia.Common.Ui.Converters
{
    /// <summary>
    /// Binding Converter <see cref="IValueConverter"/> von <see cref="char"/> auf <see cref="TextBlock"/>.
    /// </summary>
    public sealed class GoetheanisFontToIconConverter : IValueConverter
    {
        /// <summary>
        /// Created on the first conversion of a char and then reused by every instance of the
        /// converter.
        /// </summary>
        static FontFamily _fontFamily = null;

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Anything that is not a char, including null and one-character strings, yields null.
            if (!(value is char))
                return null;
            // A missing or unparsable parameter falls back to 14, and the parse uses the invariant
            // culture.
            if (!(parameter is string) || !double.TryParse((string)parameter, NumberStyles.Float, CultureInfo.InvariantCulture, out var fontSize))
                fontSize = 14D;
            // Width and Height equal the font size, so a parameter "20" gives a 20×20 box with the
            // glyph centered in it.
            return new TextBlock
            {
                FontFamily = _fontFamily ?? (_fontFamily = new FontFamily(new System.Uri("pack://application:,,,/vallalia.common.ui;component/Resources/Fonts/"), "./#Baar Goetheanis")),
                FontSize = fontSize,
                Width = fontSize,
                Height = fontSize,
                TextAlignment = TextAlignment.Center,
                VerticalAlignment = VerticalAlignment.Center,
                HorizontalAlignment = HorizontalAlignment.Center,
                Text = new string(new [] { (char)value })
            };
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => null;
    }
}
