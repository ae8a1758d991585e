/*
 * Turns a TextBox into an account-number field: IsActive sets the format type kept by
 * NumericDateTimeAttachedBehaviorBase to Konto and left-aligns the text, or resets it to None. Two
 * attached ICommand properties sit alongside it and are only stored here.
 */
using System.Windows;
using System.Windows.Input;

namespace Vallalia.Core.UI.Controls.AttachedBehaviors
{
	public class KontoTextBoxAttachedBehavior : NumericDateTimeAttachedBehaviorBase
	{
		public static readonly DependencyProperty IsActiveProperty = DependencyProperty.RegisterAttached("IsActive", typeof(bool), typeof(KontoTextBoxAttachedBehavior)
			, new FrameworkPropertyMetadata(defaultValue: false
				, flags: FrameworkPropertyMetadataOptions.BindsTwoWayByDefault
				, propertyChangedCallback: IsActiveChanged));
		public static bool GetIsActive(DependencyObject dependencyObject) { return (bool)dependencyObject.GetValue(IsActiveProperty); }
		public static void SetIsActive(DependencyObject dependencyObject, bool value) { dependencyObject.SetValue(IsActiveProperty, value); }
		/// <summary>
		/// Turning off restores the None format but keeps whatever alignment was last set.
		/// </summary>
		private static void IsActiveChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
		{
			var textBox = dependencyObject as System.Windows.Controls.TextBox;

			if ((bool)e.NewValue == false)
			{
				SetFormatType(textBox, FormatType.None);
			}
			else if ((bool)e.NewValue)
			{
				SetFormatType(textBox, FormatType.Konto);
				textBox.TextAlignment = System.Windows.TextAlignment.Left;
			}
		}

		/// <summary>
		/// Neither command property has a change callback, so nothing in this class runs them.
		/// Because they bind two-way by default, a value set on the TextBox flows back to a bound
		/// source.
		/// </summary>
		public static readonly DependencyProperty KontoCommandProperty = DependencyProperty.RegisterAttached("KontoCommand", typeof(ICommand), typeof(KontoTextBoxAttachedBehavior), new FrameworkPropertyMetadata(defaultValue: null, flags: FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
		public static ICommand GetKontoCommand(DependencyObject dependencyObject) { return (ICommand)dependencyObject.GetValue(KontoCommandProperty); }
		public static void SetKontoCommand(DependencyObject dependencyObject, ICommand value) { dependencyObject.SetValue(KontoCommandProperty, value); }

		public static readonly DependencyProperty ExecuteCommandProperty = DependencyProperty.RegisterAttached("ExecuteCommand", typeof(ICommand), typeof(KontoTextBoxAttachedBehavior), new FrameworkPropertyMetadata(defaultValue: null, flags: FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
		public static ICommand GetExecuteCommand(DependencyObject dependencyObject) { return (ICommand)dependencyObject.GetValue(ExecuteCommandProperty); }
		public static void SetExecuteCommand(DependencyObject dependencyObject, ICommand value) { dependencyObject.SetValue(ExecuteCommandProperty, value); }
	}
}
