/*
 * Supports the Windows Forms designer and property grids. AbstractFormDesignerProvider wraps the
 * TypeDescriptionProvider for Form, and for abstract Form subclasses it reports and creates the
 * concrete type named by DesignerClassAttribute, or Form itself. DisplayFormatConverter takes the
 * DisplayFormatAttribute of the edited property from the descriptor context and uses its Format to
 * write values as text and to read text back as DateTime, int or decimal.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using System.Globalization;
using System.Collections.Generic;

namespace Vallalia.ComponentModel
{
	[EditorBrowsable(EditorBrowsableState.Advanced)]
	public class AbstractFormDesignerProvider : System.ComponentModel.TypeDescriptionProvider
	{
		public AbstractFormDesignerProvider() : base(System.ComponentModel.TypeDescriptor.GetProvider(typeof(Form)))
		{
		}

		/// <summary>
		/// An abstract type cannot be instantiated, so the designer type is reported in its place;
		/// every other type goes to the wrapped Form provider.
		/// </summary>
		public override Type GetReflectionType(Type objectType, object instance)
		{
			if (typeof(System.Windows.Forms.Form).IsAssignableFrom(objectType) && objectType.IsAbstract) {
				Type designerType = GetDesignerType(objectType);
				if (designerType != null) {
					return designerType;
				}
			}
			return base.GetReflectionType(objectType, instance);
		}
		
		public override object CreateInstance(IServiceProvider provider, Type objectType, Type[] argTypes, object[] args)
		{
			if (typeof(System.Windows.Forms.Form).IsAssignableFrom(objectType) && objectType.IsAbstract) {
				Type designerType = GetDesignerType(objectType);
				if (designerType != null) {
					objectType = designerType;
				}
			}
			return base.CreateInstance(provider, objectType, argTypes, args);
		}
		
		/// <summary>
		/// Uses the first DesignerClassAttribute found, inherited ones included, and falls back to
		/// Form when there is none. It returns null only if that attribute holds a null type.
		/// </summary>
		static Type GetDesignerType(Type abstractType)
		{
			object[] attrs = abstractType.GetCustomAttributes(typeof(DesignerClassAttribute), true);
			foreach (DesignerClassAttribute a in attrs) {
				return a.DesignerType;
			}
			return typeof(Form);
		}
	}
	
	/// <summary>
	/// Inherited, so an abstract subclass of a marked form resolves to the same designer type.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
	public class DesignerClassAttribute : Attribute
	{
		private Type designerType;
		
		public DesignerClassAttribute(Type designerType)
		{
			this.designerType = designerType;
		}
		
		public Type DesignerType
		{
			get {
				return designerType;
			}
		}
	}

	public class DisplayFormatConverter : TypeConverter
	{
		private readonly Type type;
		
		public DisplayFormatConverter(Type type)
		{
			this.type = type;
		}

		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
		}
		
		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
		{
			return destinationType == typeof(string) || base.CanConvertTo(context, destinationType);
		}
		
		/// <summary>
		/// Empty text gives null, and so does any non-string value, which never reaches the base
		/// converter. Text that the special parsing rejects still goes to Convert.ChangeType with
		/// the current culture, which throws on bad input.
		/// </summary>
		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			if (value is string) {
				string s = (string) value;
				if (string.IsNullOrEmpty(s))
					return null;
				DisplayFormatAttribute displayFormat = GetDisplayFormat(context);
				if (displayFormat != null && type == typeof(DateTime)) {
					List<string> formats = new List<string>();
					if (!displayFormat.Format.Contains(".")) {
						// formats without dots also get a variant with dots as date separators
						string[] elements = Regex.Split(displayFormat.Format, @"((\d*)|(M*)|(y*))*", RegexOptions.Singleline);
						string separatorFormat = string.Empty;
						string lastElement = string.Empty;
						foreach (string element in elements) {
							if (!string.IsNullOrEmpty(element)) {
								if (string.IsNullOrEmpty(lastElement))
									lastElement = element;
								if (element != lastElement) {
									separatorFormat += ".";
								}
								separatorFormat += element;
								lastElement = element;
							}
						}
						formats.Add(displayFormat.Format);
						formats.Add(separatorFormat);
					} else {
						formats.Add(displayFormat.Format);
						// For example, dd.MM.yyyy also gets ddMMyyyy.
						formats.Add(displayFormat.Format.Replace(".", string.Empty));
					}
					// ParseExact does not allow month and year lengths other than 2 and 4, so add additional formats to make parser happy...
					for (int i = 0; i < formats.Count; i++) {
						if (formats[i].Contains("MMMM")) {
							formats.Add(formats[i].Replace("MMMM", "MM"));
						}
						string yearFormat = null;
						if (formats[i].Contains("yyyy")) {
							yearFormat = formats[i].Replace("yyyy", "yy");
						} else if (formats[i].Contains("yy")) {
							yearFormat = formats[i].Replace("yy", "yyyy");
						}
						if (yearFormat != null && !formats.Contains(yearFormat)) {
							formats.Add(yearFormat);
						}
					}
					DateTime result;
					if (DateTime.TryParseExact(s, formats.ToArray(), null, DateTimeStyles.None, out result))
						return result;
				} else if (type == typeof(int)) {
					int number;
					// AllowThousands on its own admits only digits and group separators, so signed
					// text or text with spaces fails here and falls through to Convert.ChangeType.
					if (int.TryParse(s, NumberStyles.AllowThousands, null, out number))
						return number;
				} else if (type == typeof(decimal)) {
					decimal number;
					if (decimal.TryParse(s, NumberStyles.Any, CultureInfo.CurrentUICulture, out number))
						return number;
				}
				return Convert.ChangeType(s, this.type);
			}
			
			return null;
		}
		
		/// <summary>
		/// With a DisplayFormatAttribute present, an IFormattable value uses its Format with the
		/// current culture instead of the culture argument. A null value is replaced by
		/// NullDisplayText when that is set, and is then formatted by the base converter.
		/// </summary>
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == null)
				throw new ArgumentNullException("destinationType");
			if (destinationType == typeof(string)) {
				DisplayFormatAttribute displayFormat = GetDisplayFormat(context);
				if (displayFormat != null) {
					if (value == null) {
						if (displayFormat.NullDisplayText != null)
							value = displayFormat.NullDisplayText;
					} else if (value is IFormattable) {
						return ((IFormattable) value).ToString(displayFormat.Format, CultureInfo.CurrentCulture);
					}
				}
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}
		
		public override bool IsValid(ITypeDescriptorContext context, object value)
		{
			return base.IsValid(context, value);
		}
		
		/// <summary>
		/// Takes the first DisplayFormatAttribute on the edited property. With no context or no
		/// property descriptor, no format applies.
		/// </summary>
		static DisplayFormatAttribute GetDisplayFormat(ITypeDescriptorContext context)
		{
			if (context != null && context.PropertyDescriptor != null) {
				foreach (Attribute attr in context.PropertyDescriptor.Attributes) {
					DisplayFormatAttribute result = attr as DisplayFormatAttribute;
					if (result != null)
						return result;
				}
			}
			return null;
		}
	}
}
