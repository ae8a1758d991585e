using System.Windows;
using System.Windows.Controls;

namespace Vallalia.Core.UI.Controls.AttachedBehaviors
{
	/// <summary>
	/// Quantity behaviour: it switches the format type to Menge; NumDigits decimals are shown, with thousands
	/// separators when ShowThousandsDelimiter is set.
	/// </summary>
	public class MengeTextBoxAttachedBehavior : NumericDateTimeAttachedBehaviorBase
	{
		public static readonly DependencyProperty IsActiveProperty = DependencyProperty.RegisterAttached("IsActive", typeof(bool), typeof(MengeTextBoxAttachedBehavior)
			, new FrameworkPropertyMetadata(defaultValue: false
				, flags: FrameworkPropertyMetadataOptions.BindsTwoWayByDefault
				, propertyChangedCallback: IsActiveChanged));
		public static bool GetIsActive(DependencyObject dependencyObject) { return (bool)dependencyObject.GetValue(IsActiveProperty); }
		public static void SetIsActive(DependencyObject dependencyObject, bool value) { dependencyObject.SetValue(IsActiveProperty, value); }
		private static void IsActiveChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
		{
			SetFormatType(dependencyObject as Control, (bool)e.NewValue ? FormatType.Menge : FormatType.None);
		}

		public static readonly DependencyProperty ShowThousandsDelimiterProperty = DependencyProperty.RegisterAttached("ShowThousandsDelimiter", typeof(bool), typeof(MengeTextBoxAttachedBehavior), new FrameworkPropertyMetadata(defaultValue: true));
		public static bool GetShowThousandsDelimiter(DependencyObject dependencyObject) { return (bool)dependencyObject.GetValue(ShowThousandsDelimiterProperty); }
		public static void SetShowThousandsDelimiter(DependencyObject dependencyObject, bool value) { dependencyObject.SetValue(ShowThousandsDelimiterProperty, value); }

		public static readonly DependencyProperty NumDigitsProperty = DependencyProperty.RegisterAttached("NumDigits", typeof(int), typeof(MengeTextBoxAttachedBehavior), new FrameworkPropertyMetadata(defaultValue: 2));
		public static int GetNumDigits(DependencyObject dependencyObject) { return (int)dependencyObject.GetValue(NumDigitsProperty); }
		public static void SetNumDigits(DependencyObject dependencyObject, int value) { dependencyObject.SetValue(NumDigitsProperty, value); }

		/// <summary>
		/// Drops trailing zeros of the decimals (and a separator left over) from the formatted value.
		/// </summary>
		public static readonly DependencyProperty TrimNullsProperty = DependencyProperty.RegisterAttached("TrimNulls", typeof(bool), typeof(MengeTextBoxAttachedBehavior), new FrameworkPropertyMetadata(defaultValue: false));
		public static bool GetTrimNulls(DependencyObject dependencyObject) { return (bool)dependencyObject.GetValue(TrimNullsProperty); }
		public static void SetTrimNulls(DependencyObject dependencyObject, bool value) { dependencyObject.SetValue(TrimNullsProperty, value); }
	}
}
