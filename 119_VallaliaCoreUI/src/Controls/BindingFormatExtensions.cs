using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;

namespace Vallalia.Core.UI.Controls
{
	public static class BindingFormatExtensions
	{
		/// <summary>
		/// Binds the text box's Text again with the given StringFormat; a binding in use cannot be changed, so a
		/// copy is made. Without a Text binding nothing happens.
		/// </summary>
		public static void SetTextBoxBindingToStringFormat(this TextBox textBox, string stringFormat)
		{
			SetStringFormat(textBox, TextBox.TextProperty, stringFormat);
		}

		/// <summary>
		/// As <see cref="SetTextBoxBindingToStringFormat"/>, for the SelectedDate binding of a date picker.
		/// </summary>
		public static void SetDatePickerBindingToStringFormat(this DatePicker datePicker, string stringFormat)
		{
			SetStringFormat(datePicker, DatePicker.SelectedDateProperty, stringFormat);
		}

		/// <summary>
		/// The named part of the control's template, or null when the template has none of that type.
		/// </summary>
		public static T GetTemplateByName<T>(this Control control, string name) where T : DependencyObject
		{
			if (control?.Template == null)
				return null;
			control.ApplyTemplate();
			return control.Template.FindName(name, control) as T;
		}

		private static void SetStringFormat(FrameworkElement element, DependencyProperty property, string stringFormat)
		{
			var binding = BindingOperations.GetBinding(element, property);
			var format = string.IsNullOrEmpty(stringFormat) ? null : "{0:" + stringFormat + "}";
			if (binding == null || binding.StringFormat == format)
				return;
			var copy = new Binding
			{
				Path = binding.Path,
				Mode = binding.Mode,
				UpdateSourceTrigger = binding.UpdateSourceTrigger,
				Converter = binding.Converter,
				ConverterParameter = binding.ConverterParameter,
				ConverterCulture = binding.ConverterCulture,
				ValidatesOnDataErrors = binding.ValidatesOnDataErrors,
				ValidatesOnNotifyDataErrors = binding.ValidatesOnNotifyDataErrors,
				ValidatesOnExceptions = binding.ValidatesOnExceptions,
				NotifyOnValidationError = binding.NotifyOnValidationError,
				TargetNullValue = binding.TargetNullValue,
				FallbackValue = binding.FallbackValue,
				StringFormat = format,
			};
			if (binding.Source != null)
				copy.Source = binding.Source;
			else if (binding.RelativeSource != null)
				copy.RelativeSource = binding.RelativeSource;
			else if (binding.ElementName != null)
				copy.ElementName = binding.ElementName;
			foreach (var rule in binding.ValidationRules)
				copy.ValidationRules.Add(rule);
			element.SetBinding(property, copy);
		}
	}
}
