using System.Windows;

namespace Vallalia.Core.UI.Controls.AttachedBehaviors
{
	/// <summary>
	/// Base of the formatting behaviours: each one marks its control with the <see cref="FormatType"/> it
	/// formats for; the formatting extensions read it back from the control.
	/// </summary>
	public abstract class NumericDateTimeAttachedBehaviorBase
	{
		public static readonly DependencyProperty FormatTypeProperty = DependencyProperty.RegisterAttached("FormatType", typeof(FormatType), typeof(NumericDateTimeAttachedBehaviorBase)
			, new FrameworkPropertyMetadata(FormatType.None));
		public static FormatType GetFormatType(DependencyObject dependencyObject) { return (FormatType)dependencyObject.GetValue(FormatTypeProperty); }
		public static void SetFormatType(DependencyObject dependencyObject, FormatType value) { dependencyObject.SetValue(FormatTypeProperty, value); }
	}
}
