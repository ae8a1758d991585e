/*
 * Turns byte counts into display text with a Bytes, KB or MB unit. ConvertTo formats only int and
 * long values as strings and passes every other value or target type to the base TypeConverter.
 */
using System;
using System.Globalization;

namespace Vallalia.ComponentModel
{
	public class FileSizeConverter : System.ComponentModel.TypeConverter
	{
		public FileSizeConverter()
		{
		}

		public override bool CanConvertTo(System.ComponentModel.ITypeDescriptorContext context, Type destinationType)
		{
			if (destinationType == typeof(string)) {
				return true;
			}
			return base.CanConvertTo(context, destinationType);
		}

		public override object ConvertTo(System.ComponentModel.ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType != typeof(string)) {
				return base.ConvertTo(context, culture, value, destinationType);
			}
			
			long size;
			if (value is int) {
				size = (int) value;
			} else if (value is long) {
				size = (long) value;
			} else {
				return base.ConvertTo(context, culture, value, destinationType);
			}
			
			return ConvertToString(size);
		}
		
		public static string ConvertToString(long size)
		{
			// Units step by 1024: values below 1024 (negative ones too) stay in bytes, values
			// below 1024*1024 become KB with one decimal, and larger ones become MB with two
			// decimals. For example, 1536 gives 1.5 KB.
			if (size < 1024) {
				return size.ToString("#,##0") + " Bytes";
			} else if (size < 1024 * 1024) {
				return ((decimal) size/1024).ToString("#,##0.0") + " KB";
			} else {
				return ((decimal) size /(1024 * 1024)).ToString("#,##0.00") + " MB";
			}
		}
	}
}
