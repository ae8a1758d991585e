/*
 * Converts nullable dates to short date text and back for two-way text bindings. DateValidation
 * checks the entered text with the same parsing that ConvertBack uses.
 */
using System;
using System.Windows.Controls;
using System.Windows.Data;
using System.Globalization;

namespace Vallalia.Rechnungswesen.Kontenblatt.Lib.Converters
{
	internal sealed class DateTimeConverter: IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// The cast throws InvalidCastException for anything other than a DateTime or null.
			DateTime? dt=(DateTime?)value;
			if (dt==null)
				return null;

			// ToShortDateString formats with the current thread culture, not the culture
			// parameter.
			return dt.Value.ToShortDateString();
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// Empty text becomes null. Non-empty text is parsed with the current culture and
			// throws FormatException if it does not parse.
			DateTime? dt=!string.IsNullOrEmpty(value as string)?DateTime.Parse(value.ToString()):(DateTime?)null;

			return dt;
		}
	}

	internal sealed class DateValidation: ValidationRule
	{
		public override ValidationResult Validate(object value, CultureInfo cultureInfo)
		{
			if (string.IsNullOrEmpty(value as string))
				return new ValidationResult(true, null);

			if (!DateTime.TryParse(value.ToString(), out _))
				return new ValidationResult(false, "Invalid Date");

			return new ValidationResult(true, null);
		}
	}
}
