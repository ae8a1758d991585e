/*
 * Turns enum values into the text of their DescriptionAttribute. It looks up the enum field named
 * by the value and falls back to the value's name. The binding path returns the value itself when
 * there is no description, while the static helpers always return a string.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows.Data;

namespace Vallalia.Core.Wpf.Converters {
	public sealed class EnumDescriptionConverter : IValueConverter {
		private static string GetEnumDescription(Enum enumObj) {
			// A combined flags value or an undefined number has no field of that name, so it falls
			// back to ToString.
			FieldInfo field = enumObj.GetType().GetField(enumObj.ToString());
			if(field == null) return enumObj.ToString();
			object[] objs = field.GetCustomAttributes(false);
			if(objs.Length == 0) return enumObj.ToString();
			// If the field has attributes but no DescriptionAttribute, this yields null, and each
			// caller then picks its own fallback.
			return objs.OfType<System.ComponentModel.DescriptionAttribute>().FirstOrDefault()?.Description;
		}

		#region IValueConverter Members
		object IValueConverter.Convert(object value, Type targetType, object parameter, CultureInfo culture) {
			if(!(value is Enum)) return value;
			string description = GetEnumDescription((Enum)value);
			return description ?? value;
		}

		object IValueConverter.ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
			return string.Empty;
		}
		#endregion

		public static string Convert(object value) {
			// Non-enum input, including null, gives an empty string rather than the input.
			if(!(value is Enum)) return string.Empty;
			string description = GetEnumDescription((Enum)value);
			return string.IsNullOrEmpty(description) ? value.ToString() : description;
		}

		public static string Convert(Enum value) => Convert((object)value);
	}
}
