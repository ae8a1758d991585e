using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Media;
using Vallalia.Common.Ui.Colors;
using Vallalia.Common.Ui.Utils;

namespace Vallalia.Common.Ui.Models
{
    /// <summary>
    /// The themes a user can choose from and the colours registered for light and dark themes. The
    /// options keep <see cref="Theme.Default"/> as the current theme, so it is the one theme offered.
    /// </summary>
    public static class Themes
    {
        public static ObservableCollection<Theme> ThemeColors { get; } = new ObservableCollection<Theme> { Theme.Default };

        /// <summary>
        /// The theme in use.
        /// </summary>
        public static Theme Current => CommonOptionsModel.Instance.CurrentTheme;

        /// <summary>
        /// For a colour, the colour that stands for it on a dark theme.
        /// </summary>
        public static Dictionary<Color, Color> RegisteredColors { get; } = new Dictionary<Color, Color>();

        /// <summary>
        /// Named colours: Item1 for light themes, Item2 for dark themes.
        /// </summary>
        public static Dictionary<string, (Color, Color)> RegisteredColorsByName { get; } = new Dictionary<string, (Color, Color)>();

        /// <summary>
        /// The brush for a colour on the current theme: on a light theme the colour itself, on a dark
        /// theme its registered counterpart or, without one, the colour with mirrored brightness.
        /// </summary>
        public static SolidColorBrush Lookup(Color color)
        {
            if (Current?.IsDarkBackgrounded != true)
            {
                return BrushCache.SolidColorBrush(color);
            }

            if (RegisteredColors.TryGetValue(color, out var registered))
            {
                return BrushCache.SolidColorBrush(registered);
            }

            var hsb = new HsbColor(color) { Brightness = 1D - new HsbColor(color).Brightness };
            return BrushCache.SolidColorBrush((Color)hsb);
        }

        /// <summary>
        /// <see cref="Lookup(Color)"/> for the colour of a solid brush; other brushes stay as they are.
        /// </summary>
        public static Brush Lookup(Brush brush)
        {
            return brush is SolidColorBrush solid ? Lookup(solid.Color) : brush;
        }
    }
}
