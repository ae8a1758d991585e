using System;
using System.Globalization;

namespace Vallalia.ComponentModel
{
	/// <summary>
	/// Konvertiert Fließkommazahlen vom Typ <see cref="System.Decimal"/> in einen Stunden/Minuten-String.
	/// </summary>
	public class StundenConverter : System.ComponentModel.TypeConverter
	{
		#region TypeConverter Overrides
		public override bool CanConvertTo(System.ComponentModel.ITypeDescriptorContext context, Type destinationType)
		{
			// Der Stundentyp kann zu einem String gewandelt werden.
			if (destinationType == typeof(string)) {
				return true;
			}
			return base.CanConvertTo(context, destinationType);
		}

		public override object ConvertTo(System.ComponentModel.ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == typeof(string)) {
				if (value is decimal?) {
					return ConvertToString((decimal?) value);
				} else if (value is decimal) {
					return ConvertToString((decimal) value);
				} else if (value is TimeSpan) {
					return ConvertToString((TimeSpan) value);
				} else if (value is double?) {
					double? d = (double?) value;
					// new decimal(double) throws OverflowException for NaN, infinity, or values
					// outside the decimal range.
					return ConvertToString(d.HasValue ? new decimal(d.Value) : (decimal?) null);
				} else if (value is double) {
					return ConvertToString(new decimal((double) value));
				}
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}
		#endregion
		
		/// <summary>
		/// Wandelt Dezimalzahlen zu Stunden, Minuten.
		/// </summary>
		/// <param name="stunden">zu wandelnder Wert</param>
		/// <returns>String mit Stundenzeit (S:mm)</returns>
		public static string ConvertToString(decimal stunden)
		{
			string prefix;
			if (stunden < 0) {
				stunden = -stunden;
				prefix = "-";
			} else
				prefix = string.Empty;
			
			decimal flooredStunden = Math.Floor(stunden);
			// The minutes part is rounded to 2 decimals but formatted with "00". For example, 1.5
			// gives "01:30", and -0.25 gives "-00:15". A value like 1.999 gives 59.94 minutes,
			// which carries over into the next hour and is formatted as "02:00".
			decimal minuten = Math.Round(Math.Round(60 * (stunden - flooredStunden), 2, MidpointRounding.AwayFromZero), 0, MidpointRounding.AwayFromZero);
			if (minuten >= 60) {
				flooredStunden += 1;
				minuten -= 60;
			}
			return string.Format("{2}{0:00}:{1:00}", flooredStunden,
			                     minuten, prefix);
		}
		
		/// <summary>
		/// Wandelt eine nullable <see cref="Decimal"/> zu Stunden und Minuten.
		/// </summary>
		/// <param name="stunden">zu wandelnder Wert</param>
		/// <returns>String mit Stundenzeit (S:mm). Im Fall des nicht vorhandenen Wertes, ein leerer String.</returns>
		public static string ConvertToString(decimal? stunden)
		{
			if (stunden != null)
				return ConvertToString(stunden.Value);
			else
				return string.Empty;
		}
		
		public static string ConvertToString(TimeSpan span)
		{
			string prefix;
			if (span < TimeSpan.Zero) {
				// Duration() makes the value positive, so the sign is written only once, through
				// the prefix.
				span = span.Duration();
				prefix = "-";
			} else
				prefix = string.Empty;
			
			double flooredHours = Math.Floor(span.TotalHours);
			double minutes = Math.Round(Math.Round(60 * (span.TotalHours - flooredHours), 2, MidpointRounding.AwayFromZero), 0, MidpointRounding.AwayFromZero);
			if (minutes >= 60) {
				flooredHours += 1;
				minutes -= 60;
			}
			return string.Format("{2}{0:00}:{1:00}", flooredHours,
			                     minutes, prefix);
		}
	}
}
