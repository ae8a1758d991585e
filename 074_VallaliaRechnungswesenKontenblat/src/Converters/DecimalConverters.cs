/*
 * Converts nullable decimals to grouped number text and back for text bindings. Two validation
 * rules check entered text before ConvertBack sees it, one for any unsigned decimal and one for a
 * percentage. Neither parsing nor validation allows a sign, so negative input fails both.
 */
using System;
using System.Windows.Controls;
using System.Windows.Data;
using System.Globalization;

namespace Vallalia.Rechnungswesen.Kontenblatt.Lib.Converters
{
	internal sealed class DecimalConverter: IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			decimal? dec=(decimal?)value;
			// "N" uses two decimals and group separators in the current culture, for example
			// 1234.5 becomes "1,234.50" under en-US.
			return dec==null?null:dec.Value.ToString("N");
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// Parses with the current culture, not the culture parameter. Text such as "-5" throws
			// because no sign style is allowed.
			decimal? dec=!string.IsNullOrEmpty(value as string)
				?decimal.Parse(value.ToString(), System.Globalization.NumberStyles.AllowDecimalPoint|System.Globalization.NumberStyles.AllowThousands)
				:(decimal?)null;

			return dec;
		}
	}

	internal sealed class DecimalValidation: ValidationRule
	{
		public override ValidationResult Validate(object value, CultureInfo cultureInfo)
		{
			if (string.IsNullOrEmpty(value as string))
				return new ValidationResult(true, null);

			// Validation uses the binding's culture, which can differ from the current culture
			// used by ConvertBack.
			if (!decimal.TryParse(value.ToString(), System.Globalization.NumberStyles.AllowDecimalPoint|System.Globalization.NumberStyles.AllowThousands, cultureInfo, out _))
				return new ValidationResult(false, "Invalid decimal");

			return new ValidationResult(true, null);
		}
	}

	internal sealed class DecimalPercentageValidation: ValidationRule
	{
		public override ValidationResult Validate(object value, CultureInfo cultureInfo)
		{
			if (string.IsNullOrEmpty(value as string))
				return new ValidationResult(true, null);

			// The accepted range is 0 up to but excluding 100, so "100" fails. Thousands
			// separators are not allowed here.
			if (!decimal.TryParse(value.ToString(), System.Globalization.NumberStyles.AllowDecimalPoint, cultureInfo, out decimal dec)
				|| dec<0.0m || dec>=100.0m)
				return new ValidationResult(false, "Invalid percentage");

			return new ValidationResult(true, null);
		}
	}
}
