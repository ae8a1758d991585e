/*
 * Turns a TextBox into an amount field through attached properties that feed the format type kept
 * by NumericDateTimeAttachedBehaviorBase. IsActive switches that format between Betrag and None,
 * and the decimal settings and CalcCommand are only stored. SollHaben and IncludeSollHaben have
 * callbacks that keep each other consistent and reformat the text. Those two callbacks return
 * early while IsActive is false, and the IsActive callback does not re-run them, so their coupling
 * only happens for changes made while the box is active.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Vallalia.Core.UI.Controls.AttachedBehaviors
{
	public class BetragTextBoxAttachedBehavior : NumericDateTimeAttachedBehaviorBase
	{
		public static readonly DependencyProperty IsActiveProperty = DependencyProperty.RegisterAttached("IsActive", typeof(bool), typeof(BetragTextBoxAttachedBehavior)
			, new FrameworkPropertyMetadata(defaultValue: false
				, flags: FrameworkPropertyMetadataOptions.BindsTwoWayByDefault
				, propertyChangedCallback: IsActiveChanged));
		public static bool GetIsActive(DependencyObject dependencyObject) { return (bool)dependencyObject.GetValue(IsActiveProperty); }
		public static void SetIsActive(DependencyObject dependencyObject, bool value) { dependencyObject.SetValue(IsActiveProperty, value); }
		/// <summary>
		/// Switching off resets the format to None but leaves TextAlignment as it was; switching on
		/// selects the Betrag format and right-aligns the text.
		/// </summary>
		private static void IsActiveChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
		{
			var textBox = dependencyObject as TextBox;

			if ((bool)e.NewValue == false)
			{
				SetFormatType(textBox, FormatType.None);
			}
			else if ((bool)e.NewValue)
			{
				SetFormatType(textBox, FormatType.Betrag);
				textBox.TextAlignment = TextAlignment.Right;
			}
		}


		/// <summary>
		/// No callback reacts to this value in this class; it is only stored for readers of the
		/// getter.
		/// </summary>
		public static readonly DependencyProperty ShowBuchhalterischeDezimalstellenProperty = DependencyProperty.RegisterAttached("ShowBuchhalterischeDezimalstellen", typeof(bool), typeof(MengeTextBoxAttachedBehavior)
			, new FrameworkPropertyMetadata(defaultValue: true
				, flags: FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
		public static bool GetShowBuchhalterischeDezimalstellen(DependencyObject dependencyObject) { return (bool)dependencyObject.GetValue(ShowBuchhalterischeDezimalstellenProperty); }
		public static void SetShowBuchhalterischeDezimalstellen(DependencyObject dependencyObject, bool value) { dependencyObject.SetValue(ShowBuchhalterischeDezimalstellenProperty, value); }


		/// <summary>
		/// Defaults to null, so an unset value stays distinct from an explicit true or false; like
		/// the setting above it is only stored.
		/// </summary>
		public static readonly DependencyProperty AccountingDecimalsProperty = DependencyProperty.RegisterAttached("AccountingDecimals", typeof(bool?), typeof(MengeTextBoxAttachedBehavior)
		, new FrameworkPropertyMetadata(defaultValue: null
			, flags: FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
		public static bool? GetAccountingDecimals(DependencyObject dependencyObject) { return (bool?)dependencyObject.GetValue(AccountingDecimalsProperty); }
		public static void SetAccountingDecimals(DependencyObject dependencyObject, bool? value) { dependencyObject.SetValue(AccountingDecimalsProperty, value); }


		public static readonly DependencyProperty IncludeSollHabenProperty = DependencyProperty.RegisterAttached("IncludeSollHaben", typeof(bool), typeof(MengeTextBoxAttachedBehavior)
			, new FrameworkPropertyMetadata(defaultValue: false
				, flags: FrameworkPropertyMetadataOptions.BindsTwoWayByDefault
				, propertyChangedCallback: IncludeSollHabenCallback));
		public static bool GetIncludeSollHaben(DependencyObject dependencyObject) { return (bool)dependencyObject.GetValue(IncludeSollHabenProperty); }
		public static void SetIncludeSollHaben(DependencyObject dependencyObject, bool value) { dependencyObject.SetValue(IncludeSollHabenProperty, value); }
		/// <summary>
		/// Forces SollHaben to agree with the flag: turning it on picks Soll only while the
		/// indicator is still Unbekannt, and turning it off resets the indicator to Unbekannt.
		/// Example: IncludeSollHaben goes from false to true with SollHaben Unbekannt, so Soll is
		/// set. That runs SollHabenCallback, which sets IncludeSollHaben to true again. The value
		/// is unchanged, so no further callback follows.
		/// </summary>
		private static void IncludeSollHabenCallback(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
		{
			var isActive = GetIsActive(dependencyObject);
			var includeSollHaben = GetIncludeSollHaben(dependencyObject);
			var sollHaben = GetSollHaben(dependencyObject);

			if (!isActive) return;

			if (includeSollHaben)
			{
				if (sollHaben == SollHabenKennzeichen.Unbekannt)
				{
					SetSollHaben(dependencyObject, SollHabenKennzeichen.Soll);
				}
			}
			else
			{
				SetSollHaben(dependencyObject, SollHabenKennzeichen.Unbekannt);
			}

			// The text is reformatted only while the box lacks focus, so the text being typed is
			// not rewritten under the caret.
			var textBox = dependencyObject as TextBox;
			if (textBox != null && !textBox.IsFocused)
			{
				textBox.Text = textBox.GetFormattedValueString(textBox.Text);
			}
		}

		public static readonly DependencyProperty SollHabenProperty = DependencyProperty.RegisterAttached("SollHaben", typeof(SollHabenKennzeichen), typeof(MengeTextBoxAttachedBehavior)
			, new FrameworkPropertyMetadata(defaultValue: SollHabenKennzeichen.Unbekannt
				, flags: FrameworkPropertyMetadataOptions.BindsTwoWayByDefault
				, propertyChangedCallback: SollHabenCallback));
		public static SollHabenKennzeichen GetSollHaben(DependencyObject dependencyObject) { return (SollHabenKennzeichen)dependencyObject.GetValue(SollHabenProperty); }
		public static void SetSollHaben(DependencyObject dependencyObject, SollHabenKennzeichen value) { dependencyObject.SetValue(SollHabenProperty, value); }
		/// <summary>
		/// Any indicator other than Unbekannt turns IncludeSollHaben on, while setting Unbekannt
		/// leaves the flag alone. Example: SollHaben is set to a known value while the flag is
		/// false, so the flag becomes true. Its callback then keeps the indicator, because it is no
		/// longer Unbekannt.
		/// </summary>
		private static void SollHabenCallback(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
		{
			var isActive = GetIsActive(dependencyObject);
			var sollHaben = GetSollHaben(dependencyObject);

			if (!isActive) return;

			if (sollHaben != SollHabenKennzeichen.Unbekannt)
			{
				SetIncludeSollHaben(dependencyObject, true);
			}

			var textBox = dependencyObject as TextBox;
			if (textBox != null && !textBox.IsFocused)
			{
				textBox.Text = textBox.GetFormattedValueString(textBox.Text);
			}
		}

		/// <summary>
		/// This property has no change callback; it only holds a command for code that reads
		/// GetCalcCommand.
		/// </summary>
		public static readonly DependencyProperty CalcCommandProperty = DependencyProperty.RegisterAttached("CalcCommand", typeof(ICommand), typeof(BetragTextBoxAttachedBehavior), new FrameworkPropertyMetadata((PropertyChangedCallback)null));
		public static ICommand GetCalcCommand(DependencyObject dependencyObject) { return (ICommand)dependencyObject.GetValue(CalcCommandProperty); }
		public static void SetCalcCommand(DependencyObject dependencyObject, ICommand value) { dependencyObject.SetValue(CalcCommandProperty, value); }
	}
}
