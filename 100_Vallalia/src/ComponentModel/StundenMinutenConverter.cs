using System;
using System.Globalization;

namespace Vallalia.ComponentModel
{
	public class StundenMinutenConverter : System.ComponentModel.TimeSpanConverter
	{
		public StundenMinutenConverter()
		{
		}

		#region TypeConverter Overrides
		public override bool CanConvertFrom(System.ComponentModel.ITypeDescriptorContext context, Type sourceType)
		{
			// Der Stundentyp kann von einem String gewandelt werden.
			if (sourceType == typeof(string)) {
				return true;
			}
			return base.CanConvertFrom(context, sourceType);
		}
		
		public override bool CanConvertTo(System.ComponentModel.ITypeDescriptorContext context, Type destinationType)
		{
			// Der Stundentyp kann zu einem String gewandelt werden.
			if (destinationType == typeof(string)) {
				return true;
			}
			return base.CanConvertTo(context, destinationType);
		}
		
		public override object ConvertFrom(System.ComponentModel.ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			string text = value as string;
			if (!string.IsNullOrEmpty(text))
				return ConvertFromString(text);
			
			return base.ConvertFrom(context, culture, value);
		}

		public override object ConvertTo(System.ComponentModel.ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == typeof(string) && value is TimeSpan) {
				return ConvertToString((TimeSpan) value);
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}
		#endregion
		
		public static bool TryParse(string text, out TimeSpan value)
		{
			return TryParse(text, true, out value);
		}
		
		public static bool TryParse(string text, bool allowNegative, out TimeSpan value)
		{
			// empty or null is zero-span
			if (text == null || (text = text.Trim()).Length == 0) {
				value = TimeSpan.Zero;
				return true;
			}
			// no negative values allowed
			if (!allowNegative && text.StartsWith("-")) {
				value = new TimeSpan();
				return false;
			}
			// handle formats like <hours>:<minutes>{:<seconds>}
			string separator = CultureInfo.CurrentUICulture.DateTimeFormat.TimeSeparator;
			if (text.Contains(separator)) {
				// let TimeSpan do the conversion
				if (TimeSpan.TryParse(text, out value))
					return true;
				else
					return false;
			}
			
			// handle decimal format, e.g. 1,5
			double decimalHours;
			// Only a comma counts as a decimal mark here. "1,5" gives 1 hour 30 minutes if the
			// current culture uses a comma as its decimal separator.
			if (text.Contains(",") && text.Split(',').Length == 2) {
				if (double.TryParse(text, out decimalHours)) {
					try {
						// FromHours throws an OverflowException for values that are too large.
						// That exception is turned into a failed parse.
						value = TimeSpan.FromHours(decimalHours);
						return true;
					} catch {
						value = TimeSpan.Zero;
						return false;
					}
				} else {
					value = TimeSpan.Zero;
					return false;
				}
			}
			
			// handle compact format, e.g. 0130
			int hourMinute;
			// The last two digits are the minutes, and everything before them is the hours. "0130"
			// gives 1:30. Minutes are not capped, so "199" gives 1:99, which is 2:39. If the hours
			// part is zero, the minutes still count, so "030" gives 0:30 and "-030" gives -0:30.
			if (text.Length > 2) {
				int hours, minutes;
				if (int.TryParse(text.Substring(0, text.Length - 2), out hours)
				    && int.TryParse(text.Substring(text.Length - 2), out minutes)) {
					value = new TimeSpan(hours, (text.StartsWith("-") ? -1 : 1) * minutes, 0);
					return true;
				} else {
					value = TimeSpan.Zero;
					return false;
				}
			}
			// handle decimal format, e.g. 90
			if (int.TryParse(text, out hourMinute)) {
				try {
					// Three characters or fewer are read as minutes, for example "90" gives 1:30.
					value = new TimeSpan(0, hourMinute, 0);
					return true;
				} catch {
					value = TimeSpan.Zero;
					return false;
				}
			} else {
				value = TimeSpan.Zero;
				return false;
			}
		}
		
		public static TimeSpan ConvertFromString(string text)
		{
			return ConvertFromString(text, true);
		}
		
		public static TimeSpan ConvertFromString(string text, bool allowNegative)
		{
			TimeSpan result;
			if (TryParse(text, allowNegative, out result))
				return result;
			else
				throw new FormatException("Die Zeichenfolge '"+text+"' kann nicht als Zeitangabe interpretiert werden.");
		}
		
		public static string ConvertToString(TimeSpan value)
		{
			if (value < TimeSpan.Zero) {
				value = value.Duration();
				// Hours are not wrapped at 24, so 26 hours gives "26:00:00". Seconds are
				// truncated, never rounded.
				return "-" + Math.Floor(value.TotalHours).ToString("00") + ":" + value.Minutes.ToString("00") + ":" + value.Seconds.ToString("00");
			} else {
				return Math.Floor(value.TotalHours).ToString("00") + ":" + value.Minutes.ToString("00") + ":" + value.Seconds.ToString("00");
			}
		}
	}
}
