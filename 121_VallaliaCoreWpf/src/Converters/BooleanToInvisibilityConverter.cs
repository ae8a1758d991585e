using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Vallalia.Core.Wpf.Converters {
	public sealed class BooleanToInvisibilityConverter : IValueConverter {
		/// <summary>
		/// Converts a boolean (blur) to a value for the Visibility Property
		/// </summary>
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
			// Only a true bool collapses; null and non-bool values leave the element visible.
			if (value is bool && (bool)value)
				return Visibility.Collapsed;
			else
				return Visibility.Visible;
		}

		/// <summary>
		/// Converts back the value of a Visibility into a boolean (blur).
		/// </summary>
		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
			// Both Hidden and Collapsed map back to true; non-Visibility values give false.
			return (value is Visibility && ((Visibility)value) != Visibility.Visible);
		}
	}
}
