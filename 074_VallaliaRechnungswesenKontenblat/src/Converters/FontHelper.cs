/*
 * Holds the shared pattern for font description strings and a conversion from size text to WPF
 * units.
 */
using System.Windows;
using System.Text.RegularExpressions;

namespace Vallalia.Rechnungswesen.Kontenblatt.Lib.Converters
{
	internal static class FontHelper
	{
		/// <summary>
		/// Matches text like "Arial, 10pt, style=Bold" as family "Arial", size "10pt" and style
		/// "Bold". The style part is optional.
		/// </summary>
		public static readonly Regex SchriftRegex=new Regex(@"^(?<family>.+?),\s(?<size>[\d\.]+\w+)(?:,\sstyle=(?<style>.+)){0,1}", RegexOptions.Compiled);

		private static readonly FontSizeConverter FontSizeConverter = new FontSizeConverter();

		public static double ConvertSize(string size)
			=>(double)FontSizeConverter.ConvertFrom(null, System.Globalization.CultureInfo.InvariantCulture, size)!;
	}
}
