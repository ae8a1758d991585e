/*
 * Passes values to the view unchanged and parses edited text back into the bound numeric type.
 * Parse failures never throw. Non-nullable targets fall back to zero and nullable targets to null,
 * so "abc" becomes 0 for int but null for int?.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Vallalia.Core.Wpf.Converters {
	internal sealed class NumericConverter : IValueConverter {
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => value;

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
			// Non-string input returns UnsetValue, which tells the binding there is no value to
			// write back.
			if (!(value is string @string)) return DependencyProperty.UnsetValue;
			if (string.IsNullOrWhiteSpace(@string)) return targetType.GetDefaultValue();
			// TryParse is called without a culture, so it uses the current thread culture.
			// Out-of-range text such as "300" for byte fails and gives 0.
			if (targetType == typeof(byte))
				return byte.TryParse(@string, out byte i) ? i : (byte)0;
			if (targetType == typeof(short))
				return short.TryParse(@string, out short i) ? i : (short)0;
			if (targetType == typeof(int))
				return int.TryParse(@string, out int i) ? i : 0;
			if (targetType == typeof(long))
				return long.TryParse(@string, out long i) ? i : (long)0;


			if (targetType == typeof(byte?))
				return byte.TryParse(@string, out byte i) ? (byte?)i : null;
			if (targetType == typeof(short?))
				return short.TryParse(@string, out short i) ? (short?)i : null;
			if (targetType == typeof(int?))
				return int.TryParse(@string, out int i) ? (int?)i : null;
			if (targetType == typeof(long?))
				return long.TryParse(@string, out long i) ? (long?)i : null;


			if (targetType == typeof(float))
				return float.TryParse(@string, out float i) ? i : (float)0;
			if (targetType == typeof(double))
				return double.TryParse(@string, out double i) ? i : (double)0;
			if (targetType == typeof(decimal))
				return decimal.TryParse(@string, out decimal i) ? i : (decimal)0;


			if (targetType == typeof(float?))
				return float.TryParse(@string, out float i) ? (float?)i : null;
			if (targetType == typeof(double?))
				return double.TryParse(@string, out double i) ? (double?)i : null;
			if (targetType == typeof(decimal?))
				return decimal.TryParse(@string, out decimal i) ? (decimal?)i : null;

			// Target types not listed above give null.
			return null;
		}
	}
}
