/*
 * Marks a Control, such as a DatePicker, for date formatting by setting the base class's format
 * type to Date while IsActive is true and back to None when it turns false.
 */
using System.Windows;
using System.Windows.Controls;

namespace Vallalia.Core.UI.Controls.AttachedBehaviors
{
	public class DatePickerAttachedBehavior : NumericDateTimeAttachedBehaviorBase
	{
		public static readonly DependencyProperty IsActiveProperty = DependencyProperty.RegisterAttached("IsActive", typeof(bool), typeof(DatePickerAttachedBehavior)
			, new FrameworkPropertyMetadata(defaultValue: false
				, flags: FrameworkPropertyMetadataOptions.BindsTwoWayByDefault
				, propertyChangedCallback: IsActiveChanged));
		public static bool GetIsActive(DependencyObject dependencyObject) { return (bool)dependencyObject.GetValue(IsActiveProperty); }
		public static void SetIsActive(DependencyObject dependencyObject, bool value) { dependencyObject.SetValue(IsActiveProperty, value); }
		/// <summary>
		/// Any Control is accepted because the object is cast to Control rather than DatePicker,
		/// and the alignment is left unchanged.
		/// </summary>
		private static void IsActiveChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
		{
			if ((bool)e.NewValue == false)
			{
				SetFormatType(dependencyObject as Control, FormatType.None);
			}
			else if ((bool)e.NewValue)
			{
				SetFormatType(dependencyObject as Control, FormatType.Date);
			}
		}
	}
}
