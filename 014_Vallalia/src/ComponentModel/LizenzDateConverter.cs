/*
 * Shows DateTime.MinValue as "neu" and DateTime.MaxValue as "nie" and reads both words back. An
 * empty string becomes MaxValue only for a property named EndetAm. Every other value goes to
 * DateConverter.
 */
using System;
using System.ComponentModel;
using System.Globalization;

namespace Vallalia.ComponentModel
{
	internal sealed class LizenzDateConverter : DateConverter
	{
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (object.Equals(value, DateTime.MinValue)) return "neu";
			if (object.Equals(value, DateTime.MaxValue)) return "nie";
			return base.ConvertTo(context, culture, value, destinationType);
		}

		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			// This check runs before the base call, because the base would turn empty text into
			// DateTime.MinValue, which displays as "neu".
			if (object.Equals(value, string.Empty) && context != null && context.PropertyDescriptor != null && context.PropertyDescriptor.Name == "EndetAm")
				return DateTime.MaxValue;
			if (object.Equals(value, "neu")) return DateTime.MinValue;
			if (object.Equals(value, "nie")) return DateTime.MaxValue;
			return base.ConvertFrom(context, culture, value);
		}
	}
}
