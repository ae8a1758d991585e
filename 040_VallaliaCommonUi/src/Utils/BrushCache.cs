/*
 * Turns loose color values (WPF colors, System.Drawing colors, color names or hex strings) into
 * WPF colors, and hands out one shared brush per color or per gradient key. Each brush is built on
 * first request and stored in a static dictionary. The object overload of SolidColorBrush sends
 * anything that is not already a Color through ToColor, then uses the Color-keyed cache. Color
 * names are read once from the Colors class by reflection and then matched case-insensitively.
 * Brushes are shared, so changing a returned brush changes it for every caller that asked for the
 * same key.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Media;

namespace Vallalia.Common.Ui.Utils
{
    using Colors = System.Windows.Media.Colors;

    /// <summary>
    ///  画刷缓存。
    /// </summary>
    public static class BrushCache
    {
        /// <summary>
        /// 渐变类型
        /// </summary>
        public enum Gradients
        {
            /// <summary>
            /// 左上至右下。
            /// </summary>
            TopLeftToBottomRight
        }

        /// <summary>
        /// Keyed by the exact color value, including alpha. Entries are never removed, so the cache
        /// holds one brush for each distinct color ever requested.
        /// </summary>
        private static readonly Dictionary<Color, SolidColorBrush> SolidColorBrushes = new Dictionary<Color, SolidColorBrush>();
        /// <summary>
        /// The key includes the gradient kind, so the same color pair under a different kind gets
        /// its own entry.
        /// </summary>
        private static readonly Dictionary<(Gradients direction, Color gradientfirst, Color gradientsecond), LinearGradientBrush> LinearGradientBrushCache = new Dictionary<(Gradients, Color, Color), LinearGradientBrush>();

        /// <summary>
        /// 创建新的线性渐变画刷。
        /// </summary>
        /// <param name="gradient">渐变类型。</param>
        /// <param name="firstColor">第一种颜色。</param>
        /// <param name="secondColor">第二种颜色。</param>
        public static LinearGradientBrush LinearGradientBrush(Gradients gradient, Color firstColor, Color secondColor)
        {
            if (LinearGradientBrushCache.TryGetValue((gradient, firstColor, secondColor), out var brush))
            {
                return brush;
            }
            //新建画刷
            brush = new LinearGradientBrush(firstColor, secondColor, new Point(0, 0), new Point(1, 1));
            //写入缓存
            LinearGradientBrushCache.Add((gradient, firstColor, secondColor), brush);
            return brush;
        }

        /// <summary>
        /// 创建新的实色画刷。
        /// </summary>
        /// <param name="color">颜色。</param>
        public static SolidColorBrush SolidColorBrush(Color color)
        {
            if (SolidColorBrushes.TryGetValue(color, out var brush))
            {
                return brush;
            }
            brush = new SolidColorBrush(color);
            SolidColorBrushes.Add(color, brush);
            return brush;
        }

        /// <summary>
        /// 创建新的实色画刷。
        /// </summary>
        /// <param name="color"> <see cref="Color"/> 颜色或者颜色码。</param>
        public static SolidColorBrush SolidColorBrush(object color)
        {
            Color c;
            switch (color)
            {
                case Color value:
                    c = value;
                    break;

                default:
                    // Strings, System.Drawing colors, null and every other input are converted
                    // first. Input that cannot be converted ends up as the cached Transparent
                    // brush.
                    return SolidColorBrush(ToColor(color));
            }

            return SolidColorBrush(c);
        }

        public static Color ToColor(this object color)
        {
            // With no fallback, a string that is neither a known name nor valid hex yields
            // Transparent.
            return ToColor(color, null);
        }
        public static Color ToColor(this object color, object defaultValue)
        {
            // The loop runs at most three times. A failed string parse retries with defaultValue,
            // and that retry's own fallback is Transparent, so a second failure ends on the
            // Transparent pass.
            while (true)
            {
                switch (color)
                {
                    case Color value:
                        return value;

                    case System.Drawing.Color value:
                        // Color.Empty maps to Transparent; any other value keeps its alpha and all
                        // three channels.
                        return value != System.Drawing.Color.Empty ? Color.FromArgb(value.A, value.R, value.G, value.B) : Colors.Transparent;

                    case string value when string.IsNullOrEmpty(value):
                        return Colors.Transparent;

                    case string value:
                        {
                            // Trim removes '#' from both ends, so "#Red" reaches the name lookup
                            // as "Red" and "#FF8000" becomes "FF8000".
                            value = value.Trim('#');
                            var colorFromName = FromName(value);
                            if (colorFromName.HasValue)
                            {
                                return colorFromName.Value;
                            }
                            switch (value.Length)
                            {
                                // Six digits are RRGGBB at full opacity: "FF8000" parses to
                                // 0xFF8000, giving R 255, G 128, B 0.
                                case 6:
                                    if (int.TryParse(value, NumberStyles.AllowHexSpecifier, null, out var der))
                                    {
                                        return Color.FromRgb((byte)((der >> 16) & 255), (byte)((der >> 8) & 255), (byte)(der & 255));
                                    }
                                    break;

                                // Eight digits are AARRGGBB: "80FF0000" gives A 128, R 255, G 0, B
                                // 0. Hex above 7FFFFFFF parses as a negative int, and the mask
                                // after each shift still extracts the right byte.
                                case 8:
                                    if (int.TryParse(value, NumberStyles.AllowHexSpecifier, null, out var der2))
                                    {
                                        return Color.FromArgb((byte)((der2 >> 24) & 255), (byte)((der2 >> 16) & 255), (byte)((der2 >> 8) & 255), (byte)(der2 & 255));
                                    }
                                    break;
                            }
                            // Unknown names, other lengths and bad hex digits all arrive here.
                            if (defaultValue == null) return Colors.Transparent;
                            color = defaultValue;
                            defaultValue = Colors.Transparent;
                            break;
                        }

                    default:
                        // Null and any unsupported type, such as a number, become Transparent.
                        return Colors.Transparent;
                }
            }
        }

        /// <summary>
        /// Filled by FromName on first use. The keys are the lower-cased property names of Colors.
        /// </summary>
        private static Dictionary<string, Color> _knownColors;

        private static Color? FromName(string name)
        {
            if (_knownColors == null)
            {
                _knownColors = FetchColors();
            }
            // Lower-casing the name to match the keys makes the lookup case-insensitive.
            if (_knownColors.TryGetValue(name.ToLowerInvariant(), out var value))
            {
                return value;
            }
            return null;
        }

        private static Dictionary<string, Color> FetchColors()
        {
            // Reads every public static property of Colors by reflection and calls each getter
            // with no instance.
            return (from p in typeof(Colors).GetProperties()
                    select new
                    {
                        Name = p.Name.ToLowerInvariant(),
                        Property = p
                    }).ToDictionary(item => item.Name, item => (Color)item.Property.GetValue(null, null));
        }
    }
}
