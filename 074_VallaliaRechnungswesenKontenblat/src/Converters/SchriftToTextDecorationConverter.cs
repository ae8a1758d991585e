/*
 * Turns the style part of a font description string into an underline or strikethrough decoration.
 * It returns null when the value is not a string, does not match, or has neither style.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Text.RegularExpressions;
using System.Globalization;

namespace Vallalia.Rechnungswesen.Kontenblatt.Lib.Converters
{
	public sealed class SchriftToTextDecorationConverter: IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			if (value is not string str)
				return null!;

			var match=FontHelper.SchriftRegex.Match(str);
			if (!match.Success)
				return null!;

			// The style group is empty when absent, giving null. Underline takes precedence when
			// both appear.
			string style=match.Groups["style"].Value.ToLower();
			return style.Contains("underline")?TextDecorations.Underline:style.Contains("strikeout")?TextDecorations.Strikethrough:null!;
		}
		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
			=>null!;
	}
}
