/*
 * Resolves a brush for a brush attribute according to whether the current theme has a dark
 * background. Light mode uses NormalColor, mapped through the theme's registered color names when
 * it matches one. Dark mode prefers an explicit InverseColor, then the second color of a
 * registered pair, then a brightness-inverted NormalColor. Both modes cache results per
 * NormalColor in separate static dictionaries.
 */
using System.Collections.Generic;
using System.Windows.Media;
using Vallalia.Common.Ui.Colors;
using Vallalia.Common.Ui.Models;
using Vallalia.Common.Ui.Utils;
using BA = Vallalia.Common.OsTools.Attributes.BrushAttribute;

namespace Vallalia.Common.Ui.Converters
    {
        using Themes = Vallalia.Common.Ui.Models.Themes;

    /// <summary>Extensions that get a (theme dependent) Brush for a brush attribute. </summary>
    internal static class BrushAttributeExtensions
        {
        /// <summary>
        /// Light-mode brushes, keyed by NormalColor.
        /// </summary>
        private static readonly Dictionary<string, Brush> NormalBrushes
                = new Dictionary<string, Brush>();

        /// <summary>
        /// Dark-mode brushes, also keyed by NormalColor, so an entry here never clashes with the
        /// light cache for the same key.
        /// </summary>
        private static readonly Dictionary<string, Brush> InvertedBrushes
                = new Dictionary<string, Brush>();

        /// <summary>Gets a Brush.</summary>
        /// <param name="attribute"> A <see cref="BA" />. </param>
        /// <returns> The Brush. </returns>
        public static Brush Brush(this BA attribute)
            {
            // A null theme or a false flag both count as light, since only true selects the dark
            // path.
            if (Themes.Current?.IsDarkBackgrounded != true)
                {
                if (NormalBrushes.TryGetValue(attribute.NormalColor, out Brush result))
                    {
                    return result;
                    }

                // A registered name maps to a pair; Item1 is the light-mode color.
                if (Themes.RegisteredColorsByName.ContainsKey(attribute.NormalColor))
                    {
                    return NormalBrushes[attribute.NormalColor] =
                    BrushCache.SolidColorBrush(Themes.RegisteredColorsByName[attribute.NormalColor].Item1);
                    }

                return NormalBrushes[attribute.NormalColor] = BrushCache.SolidColorBrush(attribute.NormalColor);
                }

            // InverseColor brushes are returned without being stored in either cache.
            if (!string.IsNullOrEmpty(attribute.InverseColor))
                {
                return BrushCache.SolidColorBrush(attribute.InverseColor);
                }

            // The dark cache is keyed by NormalColor and holds only brushes derived from it.
            if (InvertedBrushes.TryGetValue(attribute.NormalColor, out Brush inverted))
                {
                return inverted;
                }

            if (Themes.RegisteredColorsByName.ContainsKey(attribute.NormalColor))
                {
                // Item2 of the registered pair is the dark-mode color.
                return InvertedBrushes[attribute.NormalColor] =
                BrushCache.SolidColorBrush(Themes.RegisteredColorsByName[attribute.NormalColor].Item2);
                }

            HsbColor backColor = new HsbColor(BrushCache.ToColor(attribute.NormalColor));

            // Keeps opacity, hue and saturation and flips brightness, so a brightness of 0.2
            // becomes 0.8.
            return InvertedBrushes[attribute.NormalColor]
                    = BrushCache.SolidColorBrush(
                        HsbColor.FromAhsb(
                            backColor.Opacity,
                            backColor.Hue,
                            backColor.Saturation,
                            1 - backColor.Brightness));
            }
        }
    }
