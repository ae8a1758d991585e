/*
 * Negates booleans in both binding directions. Any non-bool value, including null, passes through
 * unchanged.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Vallalia.Core.Wpf.Converters {
	public sealed class InvertBooleanConverter : IValueConverter {
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
			return value is bool b ? !b : value;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
			return value is bool b ? !b : value;
		}
	}
}
