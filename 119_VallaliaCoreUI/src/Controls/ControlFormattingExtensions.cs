/*
 * Turns text typed into WPF TextBox and DatePicker controls into typed values and display strings,
 * steered by the FormatType and settings of the attached behaviors on each control.
 * GetValueFromTextBox is the core. It completes short date and time input, checks it with
 * ValueIsValid and parses it to decimal, ulong, DateTime or TimeSpan, returning the original text
 * when that fails. GetValueWithFormattedString then renders the value with either the display
 * format from GetFormat or the editing format from GetUnFormat. The TryParse overloads define
 * which date, time and signed amount patterns are accepted.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using Vallalia.Core.UI.Controls.AttachedBehaviors;
using Vallalia.Core.Wpf;

namespace Vallalia.Core.UI.Controls
{
	public static class ControlFormattingExtensions
	{
		public static FormatType GetFormatType(this Control control)
		{
			return NumericDateTimeAttachedBehaviorBase.GetFormatType(control);
		}

		/// <summary>
		/// Gibt den Formatstring des angehaengten Verhaltens zurück.
		/// </summary>
		public static string GetFormattedString(this Control control)
		{
			return GetFormat(control);
		}

		/// <summary>
		/// Gibt den Wert einer TextBox zurück (Ggf. als string.Empty)
		/// </summary>
		public static string GetFormattedValueString(this Control control, string originalValueText)
		{
			return GetValueWithFormattedString(control, originalValueText, control.GetFormattedString());
		}

		public static dynamic GetValue(this Control control, string originalValueText)
		{
			return GetValueFromTextBox(control, originalValueText);
		}

		/// <summary>
		/// Gibt den Wert einer TextBox zurück (Ggf. als string.Empty)
		/// </summary>
		public static string GetFormattedValueStringAndSetBindingToStringFormat(this Control control, string originalValueText)
		{
			// The binding's format is set before formatting, so the binding and the returned text
			// use the same format string.
			control.SetFormatStringOnTextBox(control.GetFormattedString());
			return GetValueWithFormattedString(control, originalValueText, control.GetFormattedString());
		}

		/// <summary>
		/// Gibt den Formatstring für das unformatierte Bearbeiten des angehaengten Verhaltens zurück.
		/// </summary>
		public static string GetUnFormattedString(this Control control)
		{
			return GetUnFormat(control);
		}

		/// <summary>
		/// Gibt den Wert einer TextBox für das unformatierte Bearbeiten zurück.
		/// </summary>
		public static string GetUnFormattedValueString(this Control control, string originalValueText)
		{
			return GetValueWithFormattedString(control, originalValueText, control.GetUnFormattedString());
		}

		public static void SetFormatStringOnTextBox(this Control control, string stringFormat)
		{
			// Only TextBox and DatePicker have a binding to adjust; any other control throws
			// ArgumentException.
			if (control is TextBox textBox)
			{
				textBox.SetTextBoxBindingToStringFormat(stringFormat);
			}
			else if (control is DatePicker datePicker)
			{
				datePicker.SetDatePickerBindingToStringFormat(stringFormat);
			}
			else
			{
				throw new ArgumentException("Argument 'control' is invalid, it must be a TextBox/DatePicker.");
			}
		}

		/// <summary>
		///Prüft, ob der angegebene String Wert in dem Control gültig ist.
		/// </summary>
		public static bool ValueIsValid(this Control control, string originalValueText)
		{
			var value = control.GetFormatType();
			if (value == FormatType.Betrag)
			{
				// The first letter of the sign's enum name, e.g. "H" for
				// SollHabenKennzeichen.Haben, is passed to TryParse so that letter can trail or
				// lead the number.
				var akn = BetragTextBoxAttachedBehavior.GetSollHaben(control);
				// Blank or whitespace-only text counts as 0 and is valid.
				if (string.IsNullOrEmpty(originalValueText) || string.IsNullOrEmpty(originalValueText.Trim())) originalValueText = "0";
				// A lone negative sign, "-" or the currency decimal separator are accepted as
				// incomplete input while typing.
				if (originalValueText == NumberFormatInfo.CurrentInfo.NegativeSign) return true;
				if (!TryParse(originalValueText, akn.ToString().Substring(0, 1), NumberStyles.Number, NumberFormatInfo.CurrentInfo, out _) &&
					originalValueText != "-" &&
					originalValueText != NumberFormatInfo.CurrentInfo.CurrencyDecimalSeparator)
				{
					return false;
				}
				return true;
			}

			if (value == FormatType.Menge)
			{
				if (string.IsNullOrEmpty(originalValueText) || string.IsNullOrEmpty(originalValueText.Trim())) originalValueText = "0";
				return decimal.TryParse(originalValueText, NumberStyles.Number, NumberFormatInfo.CurrentInfo, out _);
			}

			if (value == FormatType.Konto)
			{
				// There is no blank-to-zero step here, so empty or null text is invalid;
				// NumberStyles.Number still allows group separators.
				return ulong.TryParse(originalValueText, NumberStyles.Number, NumberFormatInfo.CurrentInfo, out _);
			}

			if (value == FormatType.Date)
			{
				return originalValueText.TryParse(out DateTime _);
			}

			if (value == FormatType.Time)
			{
				return originalValueText.TryParse(out TimeSpan _);
			}

			// None accepts any text; any FormatType not handled above is rejected.
			if (value == FormatType.None) return true;

			return false;
		}

		#region Formatstring

		private static string GetFormat(Control control)
		{
			var value = control.GetFormatType();
			if (value == FormatType.Betrag) return GetFormatByBetrag(control);
			if (value == FormatType.Menge) return GetFormatByMenge(control);
			if (value == FormatType.Date) return GetFormatByDate();
			if (value == FormatType.Time) return GetFormatByTime();
			if (value == FormatType.Konto) return GetFormatByKonto();
			return string.Empty;
		}

		private static string GetUnFormat(Control control)
		{
			var value = control.GetFormatType();
			if (value == FormatType.Betrag) return GetUnFormatByBetrag(control);
			if (value == FormatType.Menge) return GetUnFormatByMenge(control);
			if (value == FormatType.Date) return GetUnFormatByDate();
			if (value == FormatType.Time) return GetUnFormatByTime();
			if (value == FormatType.Konto) return GetUnFormatByKonto();
			return string.Empty;
		}

		private static string GetFormatByMenge(Control control)
		{
			var aktiv = MengeTextBoxAttachedBehavior.GetIsActive(control);
			var trennzeichen = MengeTextBoxAttachedBehavior.GetShowThousandsDelimiter(control);
			var numDigits = MengeTextBoxAttachedBehavior.GetNumDigits(control);
			if (aktiv)
			{
				// E.g. NumDigits 2 gives "N2" with the delimiter (1234.5 shows as 1,234.50 in
				// en-US) and "F2" without it (1234.50).
				return (trennzeichen ? "N" : "F") + numDigits;
			}

			return string.Empty;
		}

		private static string GetUnFormatByMenge(Control control)
		{
			var aktiv = MengeTextBoxAttachedBehavior.GetIsActive(control);
			if (aktiv)
			{
				// Up to ten decimals, no trailing zeros and no group separators, e.g. 12.5000
				// shows as 12.5.
				return "0." + new string('#', 10);
			}

			return string.Empty;
		}

		private static string GetFormatByBetrag(Control control)
		{
			var activ = BetragTextBoxAttachedBehavior.GetIsActive(control);
			var sollHaben = BetragTextBoxAttachedBehavior.GetIncludeSollHaben(control);
			var sollHabenKennzeichen = BetragTextBoxAttachedBehavior.GetSollHaben(control);
			if (activ)
			{
				// Group separators and at most two decimals; the letter appended below is copied
				// literally, e.g. 1234.5 with Haben gives 1,234.5 H in en-US.
				var format = "0,0.##";
				if (sollHaben)
				{
					if (sollHabenKennzeichen == SollHabenKennzeichen.Haben)
					{
						format += " H";
					}
					else if (sollHabenKennzeichen == SollHabenKennzeichen.Soll)
					{
						format += " S";
					}
				}
				return format;
			}
			return string.Empty;
		}

		private static string GetUnFormatByBetrag(Control control)
		{
			var aktiv = BetragTextBoxAttachedBehavior.GetIsActive(control);
			var bilanzz = BetragTextBoxAttachedBehavior.GetAccountingDecimals(control);
			var show = BetragTextBoxAttachedBehavior.GetShowBuchhalterischeDezimalstellen(control);
			if (aktiv)
			{
				// Read as (AccountingDecimals ?? ShowBuchhalterischeDezimalstellen) ? ...; the
				// nullable setting decides when set, otherwise the other flag does, and true
				// yields "F0" with no decimals.
				return bilanzz ?? show ? "F0" : "0." + new string('#', 10);
			}
			return string.Empty;
		}

		private static string GetFormatByKonto()
		{
			return string.Empty;
		}

		private static string GetUnFormatByKonto()
		{
			return string.Empty;
		}

		private static string GetFormatByDate()
		{
			return "dd.MM.yyyy";
		}

		private static string GetUnFormatByDate()
		{
			// Editing formats drop the separators, matching the ddMMyyyy and hhmm patterns the
			// TryParse overloads accept.
			return "ddMMyyyy";
		}

		private static string GetFormatByTime()
		{
			return @"hh\:mm";
		}

		private static string GetUnFormatByTime()
		{
			return "hhmm";
		}

		#endregion

		private static object GetValueFromTextBox(Control control, string originalValueText)
		{
			var value = control.GetFormatType();
			if (value == FormatType.Menge)
			{
				if (string.IsNullOrEmpty(originalValueText) || string.IsNullOrEmpty(originalValueText.Trim())) originalValueText = "0";
				// Convert.ToDecimal uses the current culture like the validation, so text that
				// passed ValueIsValid converts.
				if (ValueIsValid(control, originalValueText)) return Convert.ToDecimal(originalValueText);

				return originalValueText;
			}

			if (value == FormatType.Betrag)
			{
				if (string.IsNullOrEmpty(originalValueText) || string.IsNullOrEmpty(originalValueText.Trim())) originalValueText = "0";
				if (ValueIsValid(control, originalValueText))
				{
					var sollHaben = BetragTextBoxAttachedBehavior.GetSollHaben(control);
					// A lone negative sign yields int 0, not decimal, so
					// GetValueWithFormattedString returns the original text for it.
					if (originalValueText == NumberFormatInfo.CurrentInfo.NegativeSign) return 0;
					if (!TryParse(originalValueText, sollHaben.ToString().Substring(0, 1), NumberStyles.Number, NumberFormatInfo.CurrentInfo, out var betragOut) &&
						originalValueText != "-" &&
						originalValueText != NumberFormatInfo.CurrentInfo.CurrencyDecimalSeparator)
					{
						return 0;
					}
					// For "-" or a lone decimal separator the failed parse leaves betragOut at 0,
					// so 0m comes back; the stripped sign letter does not negate the value.
					return betragOut;
				}
				return originalValueText;
			}

			if (value == FormatType.Konto)
			{
				if (ValueIsValid(control, originalValueText)) return ulong.Parse(originalValueText, NumberStyles.Number, NumberFormatInfo.CurrentInfo);
				return originalValueText;
			}

			if (value == FormatType.Date)
			{
				// Short input is expanded first so partial dates can still parse, e.g. four digits
				// get the current year.
				originalValueText = CompleteDateInput(originalValueText);
				if (originalValueText.TryParse(out DateTime dateTime)) return dateTime;

				return originalValueText;
			}

			if (value == FormatType.Time)
			{
				originalValueText = CompleteTimeInput(control, originalValueText);
				if (originalValueText.TryParse(out TimeSpan timeSpan)) return timeSpan;

				return originalValueText;
			}

			return originalValueText;
		}

		/// <summary>
		/// Parses the input to format it into a valid value.
		/// </summary>
		private static string CompleteTimeInput(Control control, string timeString)
		{
			// E.g. "7" becomes 07:00, "14" becomes 14:00 and "143" becomes 14:03; four or more
			// characters go back unchanged for TryParse to handle.
			if (string.IsNullOrEmpty(timeString)) return string.Empty;

			TimeSpan ts;
			switch (timeString?.Length)
			{
				case 1:
					TimeSpan.TryParse("0" + timeString + ":00", out ts);
					break;
				case 2:
					TimeSpan.TryParse(timeString.Substring(0, 2) + ":00", out ts);
					break;
				case 3:
					TimeSpan.TryParse(timeString.Substring(0, 2) + ":0" + timeString.Substring(2, 1), out ts);
					break;
				default:
					return timeString;
			}

			// A failed TryParse leaves ts at zero, which renders as 00:00 with the Time display
			// format.
			return ts.ToString(control.GetFormattedString());
		}

		/// <summary>
		/// Parses the input to format it into a valid date value.
		/// </summary>
		private static string CompleteDateInput(string dateString)
		{
			if (string.IsNullOrEmpty(dateString)) return string.Empty;

			DateTime d;
			switch (dateString?.Length)
			{
				// Two characters are taken as the day; the current month, zero-padded, and the
				// current year are added.
				case 2:
					DateTime.TryParse(string.Format("{0}.{1:D2}.{2}", dateString, DateTime.Today.Month, DateTime.Today.Year), out d);
					break;
				case 4:
					DateTime.TryParse(string.Format("{0}.{1}.{2}", dateString.Substring(0, 2), dateString.Substring(2, 2), DateTime.Today.Year), out d);
					break;
				// Five characters are read as day, any separator, month; the separator at index 2
				// is skipped.
				case 5:
					DateTime.TryParse(string.Format("{0}.{1}.{2}", dateString.Substring(0, 2), dateString.Substring(3, 2), DateTime.Today.Year), out d);
					break;
				// Six digits are read as ddMMyy with the century fixed to 20.
				case 6:
					DateTime.TryParse(dateString.Substring(0, 2) + "." + dateString.Substring(2, 2) + ".20" + dateString.Substring(4, 2), out d);
					break;
				case 8:
					// Eight characters are either dd.MM.yy, again with century 20, or ddMMyyyy.
					if (dateString.Contains("."))
					{
						DateTime.TryParse(dateString.Substring(0, 2) + "." + dateString.Substring(3, 2) + ".20" + dateString.Substring(6, 2), out d);
					}
					else
					{
						DateTime.TryParse(dateString.Substring(0, 2) + "." + dateString.Substring(2, 2) + "." + dateString.Substring(4, 4), out d);
					}
					break;
				default:
					return dateString;
			}

			// The current culture's short date pattern is what TryParse tries first; a failed
			// parse yields the default DateTime here.
			return d.ToShortDateString();
		}

		private static string GetValueWithFormattedString(Control control, string originalValueText, string formatString)
		{
			var value = GetValueFromTextBox(control, originalValueText);
			// Only decimals get the Menge/Betrag post-processing; ulong, DateTime and TimeSpan are
			// formatted directly, and unparsed text returns unchanged.
			if (value is decimal decValue)
			{
				var formattedValueText = decValue.ToString(formatString);
				var isBetragEditingActive = BetragTextBoxAttachedBehavior.GetIsActive(control);
				var isMengeEditingActive = MengeTextBoxAttachedBehavior.GetIsActive(control);
				// Menge wins when both behaviors are active; with TrimNulls off the plain
				// formatted text is returned.
				if (isMengeEditingActive)
				{
					var trimNulls = MengeTextBoxAttachedBehavior.GetTrimNulls(control);
					if (trimNulls)
					{
						// remove trailing zeros
						if (formattedValueText.Contains(NumberFormatInfo.CurrentInfo.NumberDecimalSeparator)) formattedValueText = formattedValueText.TrimEnd(new[] { '0' });

						if (formattedValueText.EndsWith(NumberFormatInfo.CurrentInfo.NumberDecimalSeparator, StringComparison.Ordinal)) formattedValueText = formattedValueText.Remove(formattedValueText.Length - NumberFormatInfo.CurrentInfo.NumberDecimalSeparator.Length);

						return formattedValueText;
					}
				}
				else if (isBetragEditingActive)
				{
					control.GetUnFormattedString();
					formattedValueText = decValue.ToString(formatString);
					// Only a dangling decimal separator is removed; trailing zeros stay.
					if (formattedValueText.EndsWith(NumberFormatInfo.CurrentInfo.NumberDecimalSeparator, StringComparison.Ordinal)) formattedValueText = formattedValueText.Remove(formattedValueText.Length - NumberFormatInfo.CurrentInfo.NumberDecimalSeparator.Length);

					return formattedValueText;
				}

				return formattedValueText;
			}

			if (value is ulong ulongValue)
			{
				return ulongValue.ToString(formatString);
			}

			if (value is DateTime dateValue)
			{
				return dateValue.ToString(formatString);
			}

			if (value is TimeSpan timeValue)
			{
				return timeValue.ToString(formatString);
			}

			return originalValueText;
		}

		public static bool TryParse(this string text, out DateTime dateTime)
		{
			// Patterns are tried in order, first match wins: the culture's short date, dd.MM.yyyy,
			// dd.MM.yy, ddMMyyyy, ddMMyy, with leading, trailing and inner whitespace allowed.
			if (!DateTime.TryParseExact(text, CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern, CultureInfo.CurrentCulture.DateTimeFormat, DateTimeStyles.AllowLeadingWhite | DateTimeStyles.AllowTrailingWhite | DateTimeStyles.AllowInnerWhite | DateTimeStyles.AssumeLocal, out dateTime) &&
				!DateTime.TryParseExact(text, "dd.MM.yyyy", CultureInfo.CurrentCulture.DateTimeFormat, DateTimeStyles.AllowLeadingWhite | DateTimeStyles.AllowTrailingWhite | DateTimeStyles.AllowInnerWhite | DateTimeStyles.AssumeLocal, out dateTime) &&
				!DateTime.TryParseExact(text, "dd.MM.yy", CultureInfo.CurrentCulture.DateTimeFormat, DateTimeStyles.AllowLeadingWhite | DateTimeStyles.AllowTrailingWhite | DateTimeStyles.AllowInnerWhite | DateTimeStyles.AssumeLocal, out dateTime) &&
				!DateTime.TryParseExact(text, "ddMMyyyy", CultureInfo.CurrentCulture.DateTimeFormat, DateTimeStyles.AllowLeadingWhite | DateTimeStyles.AllowTrailingWhite | DateTimeStyles.AllowInnerWhite | DateTimeStyles.AssumeLocal, out dateTime))
			{
				return DateTime.TryParseExact(text, "ddMMyy", CultureInfo.CurrentCulture.DateTimeFormat, DateTimeStyles.AllowLeadingWhite | DateTimeStyles.AllowTrailingWhite | DateTimeStyles.AllowInnerWhite | DateTimeStyles.AssumeLocal, out dateTime);
			}

			return true;
		}

		public static bool TryParse(this string text, out TimeSpan timeSpan)
		{
			// Tries hh:mm, hh:mm:ss, hhmm and hhmmss in that order; the first match wins.
			if (!TimeSpan.TryParseExact(text, @"hh\:mm", CultureInfo.CurrentCulture.DateTimeFormat, out timeSpan) &&
				!TimeSpan.TryParseExact(text, @"hh\:mm\:ss", CultureInfo.CurrentCulture.DateTimeFormat, out timeSpan) &&
				!TimeSpan.TryParseExact(text, @"hhmm", CultureInfo.CurrentCulture.DateTimeFormat, out timeSpan))
			{
				return TimeSpan.TryParseExact(text, @"hhmmss", CultureInfo.CurrentCulture.DateTimeFormat, out timeSpan);
			}
			return true;
		}

		public static bool TryParse(this string text, string extractSign, NumberStyles style, IFormatProvider provider, out decimal result)
		{
			if (!string.IsNullOrEmpty(extractSign))
			{
				// The sign is stripped only when it leads or trails, but then every occurrence
				// goes and the rest is trimmed, e.g. with "H", "12.50 H" parses as 12.50.
				if (text.StartsWith(extractSign) || text.EndsWith(extractSign))
				{
					text = text.Replace(extractSign, string.Empty).Trim();
				}
			}
			return decimal.TryParse(text, style, provider, out result);
		}
	}
}
