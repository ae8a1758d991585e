/*
 * Maps a bound value to a theme-dependent color or brush through the registries in Themes. A
 * registered name resolves to a pair whose first entry serves light and whose second serves dark
 * backgrounds. A name ending in "color" or "brush" resolves to the second entry of its base name.
 * On dark themes, colors and solid brushes are replaced by a registered counterpart or have their
 * brightness inverted. With no current theme the value comes back unchanged.
 */
using Vallalia.Core.Extensions;
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;

using Vallalia.Common.Ui.Colors;
using Vallalia.Common.Ui.Models;
using System.Windows;
using Vallalia.Common.Ui.Utils;

namespace Vallalia.Common.Ui.Converters
{
    using Themes = Vallalia.Common.Ui.Models.Themes;

    /// <summary>
    /// Internen Suchlauf vornehmender <see cref="IValueConverter"/>.
    /// </summary>
    public sealed class RegisteredColorLookupConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (Themes.Current == null)
                return value;
            switch (value)
            {
                // An exact registered name picks the pair entry by the current background: Item1
                // when light, Item2 when dark.
                case string s when !s.IsNullOrEmpty() && Themes.RegisteredColorsByName.ContainsKey(s):
                    var colorsByName = Themes.RegisteredColorsByName[s];
                    var registeredColor = Themes.Current.IsDarkBackgrounded ? colorsByName.Item2 : colorsByName.Item1;
                    // A Color is returned when the target type cannot take a Brush; targets such
                    // as Brush or object get a cached brush.
                    if (!targetType.IsAssignableFrom(typeof(Brush)))
                        return registeredColor;
                    return BrushCache.SolidColorBrush(registeredColor);
                // "AccentColor" drops its last five characters to look up "Accent". It then
                // returns that pair's Item2 as a Color whatever the theme. This branch is only
                // reached when the full string is not itself registered.
                case string s when s.EndsWith("color", StringComparison.OrdinalIgnoreCase) && Themes.RegisteredColorsByName.ContainsKey(s.Substring(0, s.Length - 5)):
                    return Themes.RegisteredColorsByName[s.Substring(0, s.Length - 5)].Item2;
                case string s when s.EndsWith("brush", StringComparison.OrdinalIgnoreCase) && Themes.RegisteredColorsByName.ContainsKey(s.Substring(0, s.Length - 5)):
                    return BrushCache.SolidColorBrush(Themes.RegisteredColorsByName[s.Substring(0, s.Length - 5)].Item2);
                // Unregistered non-empty strings pass through; null and empty strings go to the
                // default branch.
                case string s when !s.IsNullOrEmpty():
                    return value;
                default:
                    // Non-string values, null and empty strings are returned untouched on light
                    // themes.
                    if (!Themes.Current.IsDarkBackgrounded)
                        return value;
                    switch (value)
                    {
                        case SolidColorBrush brush:
                            // A registered mapping for the brush's color wins over the brightness
                            // inversion.
                            if (Themes.RegisteredColors.TryGetValue(brush.Color, out var brushColor))
                                return BrushCache.SolidColorBrush(brushColor);
                            // Keeps hue and saturation and mirrors brightness, so 0.2 becomes 0.8.
                            var brushHsb = new HsbColor(brush.Color)
                            {
                                Brightness = 1D - new HsbColor(brush.Color).Brightness
                            };
                            return BrushCache.SolidColorBrush((Color)brushHsb);
                        // A Color input also comes back as a brush here, not as a Color.
                        case Color color:
                            if (Themes.RegisteredColors.TryGetValue(color, out var registered))
                                return BrushCache.SolidColorBrush(registered);
                            var hsb = new HsbColor(color)
                            {
                                Brightness = 1D - new HsbColor(color).Brightness
                            };
                            return BrushCache.SolidColorBrush((Color)hsb);

                        default:
                            return value;
                    }
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => null;
    }
}
