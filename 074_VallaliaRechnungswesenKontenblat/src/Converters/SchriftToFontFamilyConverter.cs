/*
 * Extracts the family name from a font description string and returns a FontFamily for it.
 * Non-string values pass through unchanged.
 */
using System;
using System.Collections.Generic;
using System.Windows.Data;
using System.Windows.Media;
using System.Text.RegularExpressions;
using System.Globalization;

namespace Vallalia.Rechnungswesen.Kontenblatt.Lib.Converters
{
	public sealed class SchriftToFontFamilyConverter: IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			if (value is not string str)
				return value;

			var match=FontHelper.SchriftRegex.Match(str);
			// A non-matching string falls back to Arial.
			string family=!match.Success||string.IsNullOrEmpty(match.Groups["family"].Value)?"Arial":match.Groups["family"].Value;
			// Each family name creates a FontFamily once and reuses it on later calls through the
			// static cache.
			return FontCache.TryGetValue(family, out FontFamily? font)?font:FontCache[family]=new FontFamily(family);
		}
		/// <summary>
		/// Static, so every instance of the converter shares it.
		/// </summary>
		private static readonly Dictionary<string, FontFamily?> FontCache=new Dictionary<string, FontFamily?>();

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
			=>null!;
	}
}
