/*
 * Builds two static lookup tables between WPF colors and their names when the type is first used.
 * A company red and four common colors go in first, then each System.Windows.Media.Colors property
 * whose name ColorConverter parses to a Color, sorted with HsbComparer. GetColors wraps the
 * name-to-color table into a cached list of NamedColor objects, which convert implicitly back to
 * Color.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Media;
using Vallalia.Common.Ui.Colors;

namespace Vallalia.Common.Ui.Models
{
    using Colors = System.Windows.Media.Colors;

    public static class ColorPool
    {
        public static readonly Dictionary<Color, string> ColorNames;
        public static readonly Dictionary<string, Color> NamedColors;

        static ColorPool()
        {
            ColorNames = new Dictionary<Color, string>();
            NamedColors = new Dictionary<string, Color>();

            {
                // corporate color
                ColorNames[Color.FromRgb(226,0,38)] = "VallaliaRed";
                NamedColors["VallaliaRed"] = Color.FromRgb(226, 0, 38);
            }

            {
                // green, darkorange, navy, gray from Colors (because of its wide distribution)
                ColorNames[Colors.Green] = "Green";
                NamedColors["Green"] = Colors.Green;
                ColorNames[Colors.DarkOrange] = "DarkOrange";
                NamedColors["DarkOrange"] = Colors.DarkOrange;
                ColorNames[Colors.Navy] = "Navy";
                NamedColors["Navy"] = Colors.Navy;
                ColorNames[Colors.Gray] = "Gray";
                NamedColors["Gray"] = Colors.Gray;
            }

            // Each parsed color is converted to HsbColor for sorting and back to Color for
            // storage. Later writes replace earlier ones, so the four common colors are rewritten
            // here, and where two names share one color value, ColorNames keeps the name that
            // sorts last.
            foreach (var c in typeof(Colors).GetProperties().Select(prop => new {prop, col =ColorConverter.ConvertFromString(prop.Name) }).Where(a => a.col is Color).Select(a => new ValueTuple<string, Color>(a.prop.Name, (Color) a.col))
                .Select(dummy => new ValueTuple<string, HsbColor>(dummy.Item1, (HsbColor) dummy.Item2)).ToList().OrderBy(t => t.Item2,new HsbComparer()))
            {
                ColorNames[(Color) c.Item2] = c.Item1;
                NamedColors[c.Item1] = (Color) c.Item2;
            }
        }

        private static List<NamedColor> _colors;

        public static IEnumerable<NamedColor> GetColors()
        {
            // The list is built on the first call and reused afterwards, so it reflects
            // NamedColors as it was at that moment; later edits to the public dictionary do not
            // appear.
            return _colors ?? (_colors = NamedColors.Select(kv => new NamedColor(kv.Key, kv.Value)).ToList());
        }
    }

    public sealed class NamedColor
    {
        public string Name { get; }

        public Color Color { get; }

        public NamedColor(string name, Color color)
        {
            Name = name;
            Color = color;
        }
        
        public static implicit operator Color(NamedColor c)
        {
            // A null NamedColor converts to Transparent instead of throwing.
            return c?.Color ?? Colors.Transparent;
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
