/*
 * Extension methods that read HSL-style hue, saturation and brightness from WPF colors, pick a
 * black or white brush that contrasts with a solid brush, and map color names or RGB hex strings
 * to German display names. The three HSL readers share one static cache from WPF color to
 * System.Drawing.Color, filled on first use of a color, so later calls for that color skip the
 * conversion. HsbColor's conversion from Color calls these readers, so every HsbColor built from
 * RGB goes through this cache. The German name lookups share one dictionary that also gains a
 * fallback entry for each unknown key it is asked for.
 */
using System.Collections.Generic;
using System.Windows.Media;

namespace Vallalia.Common.Ui.Colors
{
	public static class ColorExtensions
	{
		/// <summary>
		/// Keyed by the full WPF color including alpha, so two colors with equal RGB but different
		/// alpha get separate entries, although hue, saturation and brightness ignore alpha.
		/// Entries are only added here, never removed.
		/// </summary>
		private static readonly Dictionary<Color, System.Drawing.Color> Cache = new Dictionary<Color, System.Drawing.Color>();

		/// <summary>
		/// Returns the hue in degrees from GetHue, from 0 up to but not including 360: red 255,0,0
		/// gives 0 and blue 0,0,255 gives 240. HsbColor divides this by 360 to get a fraction.
		/// </summary>
		public static double Hue(this Color color)
		{
			if (Cache.TryGetValue(color, out var value))
			{
				return value.GetHue();
			}

			// On a miss the drawing color is built and stored before use, so the next call for the
			// same color from any of the three readers hits the cache.
			value = System.Drawing.Color.FromArgb(color.A, color.R, color.G, color.B);
			Cache[color] = value;

			return value.GetHue();
		}

		/// <summary>
		/// GetBrightness is HSL lightness, the mean of the largest and smallest channel as a
		/// fraction: red 255,0,0 gives (1 + 0) / 2 = 0.5, white gives 1 and black 0.
		/// </summary>
		public static double Brightness(this Color color)
		{
			if (Cache.TryGetValue(color, out var drawingColor))
			{
				return drawingColor.GetBrightness();
			}

			drawingColor = System.Drawing.Color.FromArgb(color.A, color.R, color.G, color.B);
			Cache[color] = drawingColor;

			return drawingColor.GetBrightness();
		}

		/// <summary>
		/// HSL saturation in 0..1; any gray, where all three channels are equal, gives 0.
		/// </summary>
		public static double Saturation(this Color color)
		{
			if (Cache.TryGetValue(color, out var value))
			{
				return value.GetSaturation();
			}

			value = System.Drawing.Color.FromArgb(color.A, color.R, color.G, color.B);
			Cache[color] = value;

			return value.GetSaturation();
		}

		/// <summary>
		/// A = 128 gives 128 / 255 ≈ 0.502.
		/// </summary>
		public static double Opacity(this Color color) { return color.A / 255d; }

		/// <summary>
		/// Builds a new drawing color on each call and does not use the shared cache.
		/// </summary>
		public static System.Drawing.Color ToDrawingColor(this Color color) { return System.Drawing.Color.FromArgb(color.A, color.R, color.G, color.B); }

		/// <summary>
		/// A non-solid brush is returned unchanged. For a solid brush the color is read at full
		/// opacity so its alpha cannot change the choice, and perceived brightness above 0.7 picks
		/// black, otherwise white. White scores 1.0 and gets black, yellow 255,255,0 scores about
		/// sqrt(0.241 + 0.691) ≈ 0.97 and gets black, and blue scores about sqrt(0.068) ≈ 0.26 and
		/// gets white.
		/// </summary>
		public static Brush ContrastingBrush(this Brush brush, double opacity = 1)
		{
			if (!(brush is SolidColorBrush colorBrush))
			{
				return brush;
			}

			var hsb = new HsbColor(colorBrush.Color) { Opacity = 1 };
			// Wrapping the chosen color in an HsbColor clamps the requested opacity into 0..1
			// through its setter, and the implicit operator turns it back into a WPF Color for the
			// brush.
			return new SolidColorBrush(new HsbColor(hsb.PerceivedBrightness > 0.7 ? System.Windows.Media.Colors.Black : System.Windows.Media.Colors.White) { Opacity = opacity });
		}

		/// <summary>
		/// Keys are lowercase color names and lowercase six-digit RGB hex strings without a leading
		/// hash, both mapping to a German name. Lookup uses the default case-sensitive comparison,
		/// so "Red" or "FF0000" does not match.
		/// </summary>
		private static readonly Dictionary<string, string> GermanColorNames = new Dictionary<string, string>
		{
			{ "e20026", "vallalia Rot" },
			{ "aliceblue", "Eisfarben" },
			{ "f0f8ff", "Eisfarben" },
			{ "antiquewhite", "Antikweiß" },
			{ "faebd7", "Antikweiß" },
			{ "aqua", "Wasser " },
			{ "00ffff", "Cyan" },
			{ "aquamarine", "Aquamarinblau" },
			{ "7fffd4", "Aquamarinblau" },
			{ "azure", "Himmelblau" },
			{ "f0ffff", "Himmelblau" },
			{ "beige", "Beige" },
			{ "f5f5dc", "Beige" },
			{ "bisque", "Biskuit" },
			{ "ffe4c4", "Biskuit" },
			{ "black", "Schwarz" },
			{ "000000", "Schwarz" },
			{ "blanchedalmond", "Mandelweiß" },
			{ "ffebcd", "Mandelweiß" },
			{ "blue", "Blau" },
			{ "0000ff", "Blau" },
			{ "blueviolet", "Blauviolett" },
			{ "8a2be2", "Blauviolett" },
			{ "brown", "Braun" },
			{ "a52a2a", "Braun" },
			{ "burlywood", "Gelbbraun" },
			{ "deb887", "Gelbbraun" },
			{ "cadetblue", "Kadettenblau" },
			{ "5f9ea0", "Kadettenblau" },
			{ "chartreuse", "Hellgrün" },
			{ "7fff00", "Hellgrün" },
			{ "chocolate", "Schokolade" },
			{ "d2691e", "Schokolade" },
			{ "coral", "Koralle" },
			{ "ff7f50", "Koralle" },
			{ "cornflowerblue", "Kornblumenblau" },
			{ "6495ed", "Kornblumenblau" },
			{ "cornsilk", "Mais" },
			{ "fff8dc", "Mais" },
			{ "crimson", "Karmesinrot" },
			{ "dc143c", "Karmesinrot" },
			{ "cyan", "Cyan" },
			{ "darkblue", "Dunkelblau" },
			{ "00008b", "Dunkelblau" },
			{ "darkcyan", "Dunkeltürkis" },
			{ "008b8b", "Dunkeltürkis" },
			{ "darkgoldenrod", "Dunkle Goldrutenfarbe" },
			{ "b8860b", "Dunkle Goldrutenfarbe" },
			{ "darkgreen", "Dunkelgrün" },
			{ "006400", "Dunkelgrün" },
			{ "darkgrey", "Dunkelgrau" },
			{ "a9a9a9", "Dunkelgrau" },
			{ "darkkhaki", "Dunkelkhaki" },
			{ "bdb76b", "Dunkelkhaki" },
			{ "darkmagenta", "Dunkelmagenta" },
			{ "8b008b", "Dunkelmagenta" },
			{ "darkolivegreen", "Dunkles Olivgrün" },
			{ "556b2f", "Dunkles Olivgrün" },
			{ "darkorange", "Dunkles Orange" },
			{ "ff8c00", "Dunkles Orange" },
			{ "darkorchid", "Dunkle Orchidee" },
			{ "9932cc", "Dunkle Orchidee" },
			{ "darkred", "Dunkelrot" },
			{ "8b0000", "Dunkelrot" },
			{ "darksalmon", "Dunkle Lachsfarbe" },
			{ "e9967a", "Dunkle Lachsfarbe" },
			{ "darkseagreen", "Dunkles Seegrün" },
			{ "8fbc8f", "Dunkles Seegrün" },
			{ "darkslateblue", "Dunkles Schieferblau" },
			{ "483d8b", "Dunkles Schieferblau" },
			{ "darkslategrey", "Dunkles Schiefergrau" },
			{ "2f4f4f", "Dunkles Schiefergrau" },
			{ "darkturquoise", "Dunkeltürkis" },
			{ "00ced1", "Dunkeltürkis" },
			{ "darkviolet", "Dunkelvilolett" },
			{ "9400d3", "Dunkelvilolett" },
			{ "deeppink", "Tiefrosa" },
			{ "ff1493", "Tiefrosa" },
			{ "deepskyblue", "Tiefes Himmelblau" },
			{ "00bfff", "Tiefes Himmelblau" },
			{ "dimgrey", "Dunkelgrau" },
			{ "696969", "Dunkelgrau" },
			{ "dodgerblue", "Persenningblau" },
			{ "1e90ff", "Persenningblau" },
			{ "firebrick", "Backstein" },
			{ "b22222", "Backstein" },
			{ "floralwhite", "Blütenweiß" },
			{ "fffaf0", "Blütenweiß" },
			{ "forestgreen", "Waldgrün" },
			{ "228b22", "Waldgrün" },
			{ "fuchsia", "Magenta" },
			{ "ff00ff", "Magenta " },
			{ "gainsboro", "Gainsboro" },
			{ "dcdcdc", "Gainsboro" },
			{ "ghostwhite", "Geisterweiß" },
			{ "f8f8ff", "Geisterweiß" },
			{ "gold", "Gold" },
			{ "ffd700", "Gold" },
			{ "goldenrod", "Goldrute" },
			{ "daa520", "Goldrute" },
			{ "gray", "Grau" },
			{ "808080", "Grau" },
			{ "green", "Grün" },
			{ "008000", "Grün" },
			{ "greenyellow", "Grüngelb" },
			{ "adff2f", "Grüngelb" },
			{ "grey", "Grau" },
			{ "honeydew", "Honigmelone" },
			{ "f0fff0", "Honigmelone" },
			{ "hotpink", "Leuchtendes Rosa" },
			{ "ff69b4", "Leuchtendes Rosa" },
			{ "indianred", "Indischrot" },
			{ "cd5c5c", "Indischrot" },
			{ "indigo", "Indigo" },
			{ "4b0082", "Indigo" },
			{ "ivory", "Elfenbein" },
			{ "fffff0", "Elfenbein" },
			{ "khaki", "Khaki" },
			{ "f0e68c", "Khaki" },
			{ "lavender", "Lavendel" },
			{ "e6e6fa", "Lavendel" },
			{ "lavenderblush", "Lavendelrosa" },
			{ "fff0f5", "Lavendelrosa" },
			{ "lawngreen", "Rasengrün" },
			{ "7cfc00", "Rasengrün" },
			{ "lemonchiffon", "Chiffongelb" },
			{ "fffacd", "Chiffongelb" },
			{ "lightblue", "Hellblau" },
			{ "add8e6", "Hellblau" },
			{ "lightcoral", "Helles Korallenrot" },
			{ "f08080", "Helles Korallenrot" },
			{ "lightcyan", "Helles Cyan" },
			{ "e0ffff", "Helles Cyan" },
			{ "lightgoldenrodyellow", "Helles Goldrutengelb" },
			{ "fafad2", "Helles Goldrutengelb" },
			{ "lightgray", "Hellgrau" },
			{ "d3d3d3", "Hellgrau" },
			{ "lightgreen", "Hellgrün" },
			{ "90ee90", "Hellgrün" },
			{ "lightpink", "Hellrosa" },
			{ "ffb6c1", "Hellrosa" },
			{ "lightsalmon", "Helle Lachsfarbe" },
			{ "ffa07a", "Helle Lachsfarbe" },
			{ "lightseagreen", "Helles Seegrün" },
			{ "20b2aa", "Helles Seegrün" },
			{ "lightskyblue", "Helles Himmelblau" },
			{ "87cefa", "Helles Himmelblau" },
			{ "lightslategrey", "Helles Schiefergrau" },
			{ "778899", "Helles Schiefergrau" },
			{ "lightsteelblue", "Helles Stahlblau" },
			{ "b0c4de", "Helles Stahlblau" },
			{ "lightyellow", "Hellgelb" },
			{ "ffffe0", "Hellgelb" },
			{ "lime", "Limone" },
			{ "00ff00", "Limone" },
			{ "limegreen", "Limonengrün" },
			{ "32cd32", "Limonengrün" },
			{ "linen", "Leinen" },
			{ "faf0e6", "Leinen" },
			{ "magenta", "Magenta " },
			{ "maroon", "Kastanie" },
			{ "800000", "Kastanie" },
			{ "mediumaquamarine", "Mittleres Aquamarin" },
			{ "66cdaa", "Mittleres Aquamarin" },
			{ "mediumblue", "Mittleres Blau" },
			{ "0000cd", "Mittleres Blau" },
			{ "mediumorchid", "Mittlere Orchedee" },
			{ "ba55d3", "Mittlere Orchedee" },
			{ "mediumpurple", "Mittleres Violett" },
			{ "9370db", "Mittleres Violett" },
			{ "mediumseagreen", "Mittleres Seegrün" },
			{ "3cb371", "Mittleres Seegrün" },
			{ "mediumslateblue", "Mittleres Schieferblau" },
			{ "7b68ee", "Mittleres Schieferblau" },
			{ "mediumspringgreen", "Mittleres Frühlingsgrün" },
			{ "00fa9a", "Mittleres Frühlingsgrün" },
			{ "mediumturquoise", "Mittlere Türkis" },
			{ "48d1cc", "Mittlere Türkis" },
			{ "mediumvioletred", "Mittleres Violettrot" },
			{ "c71585", "Mittleres Violettrot" },
			{ "midnightblue", "Mitternachtsblau" },
			{ "191970", "Mitternachtsblau" },
			{ "mintcream", "Cremige Minze" },
			{ "f5fffa", "Cremige Minze" },
			{ "mistyrose", "Altrosa" },
			{ "ffe4e1", "Altrosa" },
			{ "moccasin", "Mokassin" },
			{ "ffe4b5", "Mokassin" },
			{ "navajowhite", "Navajoweiß" },
			{ "ffdead", "Navajoweiß" },
			{ "navy", "Marinenblau" },
			{ "000080", "Marinenblau" },
			{ "oldlace", "Alte Spitze" },
			{ "fdf5e6", "Alte Spitze" },
			{ "olive", "Olivgrün" },
			{ "808000", "Olivgrün" },
			{ "olivedrab", "Olivgraubraun" },
			{ "6b8e23", "Olivgraubraun" },
			{ "orange", "Orange" },
			{ "ffa500", "Orange" },
			{ "orangered", "Orangerot" },
			{ "ff4500", "Orangerot" },
			{ "orchid", "Orchidee" },
			{ "da70d6", "Orchidee" },
			{ "palegoldenrod", "Blasse Goldrutenfarbe" },
			{ "eee8aa", "Blasse Goldrutenfarbe" },
			{ "palegreen", "Blassgrün" },
			{ "98fb98", "Blassgrün" },
			{ "paleturquoise", "Blasstürkis" },
			{ "afeeee", "Blasstürkis" },
			{ "palevioletred", "Blasses Violettrot" },
			{ "db7093", "Blasses Violettrot" },
			{ "papayawhip", "Papayacreme" },
			{ "ffefd5", "Papayacreme" },
			{ "peachpuff", "Pfirsich" },
			{ "ffdab9", "Pfirsich" },
			{ "peru", "Peru" },
			{ "cd853f", "Peru" },
			{ "pink", "Rosa" },
			{ "ffc0cb", "Rosa" },
			{ "plum", "Pflaume" },
			{ "dda0dd", "Pflaume" },
			{ "powderblue", "Taubenblau" },
			{ "b0e0e6", "Taubenblau" },
			{ "purple", "Violett" },
			{ "800080", "Violett" },
			{ "red", "Rot" },
			{ "ff0000", "Rot" },
			{ "rosybrown", "Rosiges Braun" },
			{ "bc8f8f", "Rosiges Braun" },
			{ "royalblue", "Königsblau" },
			{ "4169e1", "Königsblau" },
			{ "saddlebrown", "Sattelbraun" },
			{ "8b4513", "Sattelbraun" },
			{ "salmon", "Lachsfarben" },
			{ "fa8072", "Lachsfarben" },
			{ "sandybrown", "Sandbraun" },
			{ "f4a460", "Sandbraun" },
			{ "seagreen", "Seegrün" },
			{ "2e8b57", "Seegrün" },
			{ "seashell", "Muschel" },
			{ "fff5ee", "Muschel" },
			{ "sienna", "Siennaerde" },
			{ "a0522d", "Siennaerde" },
			{ "silver", "SIlber" },
			{ "c0c0c0", "SIlber" },
			{ "skyblue", "Himmelblau" },
			{ "87ceeb", "Himmelblau" },
			{ "slateblue", "Schieferblau" },
			{ "6a5acd", "Schieferblau" },
			{ "slategrey", "Schiefergrau" },
			{ "708090", "Schiefergrau" },
			{ "snow", "Schneeweiß" },
			{ "fffafa", "Schneeweiß" },
			{ "springgreen", "Frühlingsgrün" },
			{ "00ff7f", "Frühlingsgrün" },
			{ "steelblue", "Stahlblau" },
			{ "4682b4", "Stahlblau" },
			{ "tan", "Hautfarben" },
			{ "d2b48c", "Hautfarben" },
			{ "teal", "Krickentengrün" },
			{ "008080", "Krickentengrün" },
			{ "thistle", "Distel" },
			{ "d8bfd8", "Distel" },
			{ "tomato", "Tomate" },
			{ "ff6347", "Tomate" },
			{ "turquoise", "Türkis" },
			{ "40e0d0", "Türkis" },
			{ "violet", "Veilchen" },
			{ "ee82ee", "Veilchen" },
			{ "wheat", "Weizen" },
			{ "f5deb3", "Weizen" },
			{ "white", "Weiß" },
			{ "ffffff", "Weiß" },
			{ "whitesmoke", "Rauchfarben" },
			{ "f5f5f5", "Rauchfarben" },
			{ "yellow", "Gelb" },
			{ "ffff00", "Gelb" },
			{ "yellowgreen", "Gelbgrün" },
			{ "9acd32", "Gelbgrün" },
		};

		/// <summary>
		/// On a miss, "Unbenannt" is written into the shared dictionary under the requested key and
		/// returned, so the dictionary grows by one entry per distinct unknown key. A null key
		/// makes the dictionary throw ArgumentNullException.
		/// </summary>
		public static string GermanColorName(this string colorName)
		{
			if (GermanColorNames.TryGetValue(colorName, out var name))
			{
				return name;
			}

			return GermanColorNames[colorName] = "Unbenannt";
		}

		/// <summary>
		/// Formats R, G and B as two lowercase hex digits each and ignores alpha, so 255,165,0
		/// becomes "ffa500", which maps to "Orange".
		/// </summary>
		public static string GermanColorName(this Color color) { return GermanColorName($"{color.R:x2}{color.G:x2}{color.B:x2}"); }

		/// <summary>
		/// Non-solid brushes get the fallback name directly, without adding an entry to the
		/// dictionary.
		/// </summary>
		public static string GermanColorName(this Brush brush)
		{
			if (!(brush is SolidColorBrush colorBrush))
			{
				return "Unbenannt";
			}

			return GermanColorName(colorBrush.Color);
		}

		private static readonly Dictionary<Color, string> NamedColorCacheEx = new Dictionary<Color, string>();
	}
}
