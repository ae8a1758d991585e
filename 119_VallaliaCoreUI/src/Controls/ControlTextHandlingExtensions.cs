/*
 * Filters typed text for a control by its format type. Each handler first builds the text the box
 * would hold after the keystroke: the current selection is cut out and the new text is inserted at
 * the caret. It then rejects the input by setting e.Handled to true. Menge and Betrag parse the
 * whole candidate as a number and leave e untouched when it passes, while Konto and Time set
 * e.Handled to false. Konto judges only the first typed character, and Time checks HHmm digits
 * against hour and minute ranges through Test.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

using Vallalia.Core.Wpf;
using Vallalia.Core.UI.Controls.AttachedBehaviors;

namespace Vallalia.Core.UI.Controls
{
	internal static class ControlTextHandlingExtensions
	{
		/// <summary>
		/// Entry point for the handlers below. A format with no handler here leaves e untouched.
		/// Menge, Betrag and Time need a TextBox and throw ArgumentException for any other control,
		/// while Konto accepts any control.
		/// </summary>
		internal static void TextHandlingControl(this Control control, TextCompositionEventArgs e, string newText)
		{
			var formatType = control.GetFormatType();

			if (formatType == FormatType.Menge)
			{
				TextHandlingMenge(control, e, newText);
			}
			else if (formatType == FormatType.Betrag)
			{
				TextHandlingBetrag(control, e, newText);
			}
			else if (formatType == FormatType.Konto)
			{
				TextHandlingKonto(control, e, newText);
			}
			else if (formatType == FormatType.Date)
			{
                return;
			}
			else if (formatType == FormatType.Time)
			{
				TextHandlingTime(control, e, newText);
			}
		}

		private static void TextHandlingMenge(this Control control, TextCompositionEventArgs e, string newText)
		{
			if (control is TextBox textBox)
			{
                // An empty box may take a lone negative sign. A "-" on its own does not parse as a
                // decimal, so without this early return a negative quantity could never be
                // started.
                if (string.IsNullOrWhiteSpace(textBox.Text) && newText == CultureInfo.CurrentCulture.NumberFormat.NegativeSign)return;
                
				int slectionStart = textBox.SelectionStart;
				int selectionLength = textBox.SelectionLength;

				string text = textBox.Text ?? string.Empty;

				// Rebuilds the candidate text: with "12" in the box, the caret at 1 and "x" typed,
				// text becomes "1x2", which fails decimal.TryParse and is rejected. Remove comes
				// first because SelectionStart is both the start of the removed range and the
				// insert point.
				if(selectionLength > 0) text = text.Remove(slectionStart, selectionLength);

				// insert Text in the Middle of Text-String
				text = text.Insert(slectionStart, newText);

				decimal test;
				if (!decimal.TryParse(text, NumberStyles.Number, CultureInfo.CurrentCulture.NumberFormat, out test))
				{
					e.Handled = true;
				}
			}
			else
			{
				throw new ArgumentException("Argument 'control' is invalid, it must be a TextBox.");
			}
		}

		private static void TextHandlingBetrag(this Control control, TextCompositionEventArgs e, string newText)
		{
			if (control is TextBox textBox)
			{
                if (string.IsNullOrWhiteSpace(textBox.Text) && newText == CultureInfo.CurrentCulture.NumberFormat.NegativeSign)return;

                // The Soll/Haben marker attached to the box is passed to
                // ControlFormattingExtensions.TryParse below as the first character of its enum
                // member name.
                SollHabenKennzeichen sollHaben = BetragTextBoxAttachedBehavior.GetSollHaben(textBox);
				int slectionStart = textBox.SelectionStart;
				int selectionLength = textBox.SelectionLength;

				string text = textBox.Text ?? string.Empty;

				if (selectionLength > 0) text = text.Remove(slectionStart, selectionLength);

				text = text.Insert(slectionStart, newText);

				decimal test;
                // Besides a parsable amount, a candidate that is exactly "-" or exactly the
                // currency decimal separator is let through, so an amount can be started with a
                // sign or with the separator before any digit.
                if (!ControlFormattingExtensions.TryParse(text, sollHaben.ToString().Substring(0, 1), NumberStyles.Number, CultureInfo.CurrentCulture.NumberFormat, out test) && text != "-" && text != CultureInfo.CurrentCulture.NumberFormat.CurrencyDecimalSeparator)
				{
					e.Handled = true;
				}
			}
			else
			{
				throw new ArgumentException("Argument 'control' is invalid, it must be a TextBox.");
			}
		}

		private static void TextHandlingKonto(this Control control, TextCompositionEventArgs e, string newText)
		{
			// Empty or whitespace input returns without touching e. Otherwise only the first
			// character of newText decides: a digit lets the input through and anything else
			// rejects it.
			if (string.IsNullOrWhiteSpace(newText)) return;

            if (newText[0] >= '0' && newText[0] <= '9')
            {
                e.Handled = false;
                return;
            }
            e.Handled = true;
        }

		private static void TextHandlingDate(this Control control, TextCompositionEventArgs e, string newText)
		{
			int maxLength = 8;

			if (string.IsNullOrWhiteSpace(newText)) return;

			if ((newText[0] < '0' || newText[0] > '9') && (newText[0] != '.'))
			{
				e.Handled = true;
				return;
			}

			TextBox textBox;
            string text = string.Empty;

            if (control is TextBox)
			{
				textBox = control as TextBox;
			}
			else if (control is DatePicker datePicker)
			{
				textBox = datePicker?.GetTemplateByName<TextBox>("PART_TextBox");
			}
			else
			{
				throw new ArgumentException("Argument 'control' is invalid, it must be a TextBox.");
			}

			if (textBox != null)
			{
				text = textBox.Text;

				int slectionStart = textBox.SelectionStart;
				int selectionLength = textBox.SelectionLength;

				if (selectionLength > 0) text = text.Remove(slectionStart, selectionLength);

				text = text.Insert(slectionStart, newText);
			}

			if (text.Contains("."))
			{
				maxLength = 10;
			}

			if (text.Length > maxLength)
			{
				e.Handled = true;
			}
			else
			{
				if (text.Length == maxLength)
				{
					e.Handled = !ControlFormattingExtensions.TryParse(text, out DateTime test);
				}

				bool isValid = true;

				if (text.Length > 0) isValid = Test(text, 0, 1, 0, 3);
				if (text.Length > 1) isValid = isValid && Test(text, 0, 2, 1, 31);

				if (maxLength == 8)
				{
					if (text.Length > 2) isValid = isValid && Test(text, 2, 1, 0, 1);
					if (text.Length > 3) isValid = isValid && Test(text, 2, 2, 1, 12);
				}
				else
				{
					if (text.Length > 3) isValid = isValid && Test(text, 3, 1, 0, 1);
					if (text.Length > 4) isValid = isValid && Test(text, 3, 2, 1, 12);
					if (text.Length > 5) isValid = isValid && text.Substring(0, 6).EndsWith(".");
					if (text.Length > 6) isValid = isValid && newText[0] >= '0' && newText[0] <= '9';
				}

				if (!e.Handled) e.Handled = !isValid;
			}
		}

		private static void TextHandlingTime(this Control control, TextCompositionEventArgs e, string newText)
		{
			if (control is TextBox textBox)
			{

				if (string.IsNullOrWhiteSpace(newText))
				{
					return;
				}
				// A non-digit is rejected at once, because no separator is expected: a time is
				// typed as four digits, hours then minutes.
				if (newText[0] < '0' || newText[0] > '9')
				{
					e.Handled = true;
				}
				else
				{
					string text = textBox.Text;

					int slectionStart = textBox.SelectionStart;
					int selectionLength = textBox.SelectionLength;

					if (selectionLength > 0)
					{
						text = text.Remove(slectionStart, selectionLength);
					}

					text = text.Insert(slectionStart, newText);

					// More than four characters can never form HHmm, so the input is rejected
					// without further checks.
					if (text.Length > 4)
					{
						e.Handled = true;
					}
					else
					{
						if (text.Length == 4)
						{
							e.Handled = !ControlFormattingExtensions.TryParse(text, out TimeSpan result);
						}

						bool isValid = true;

						// Each position is checked as soon as it exists. "2" passes 0–2 and "25"
						// fails 0–23. "136" fails because 6 exceeds 5 for the first minute digit,
						// and "1345" passes all four checks.
						if (text.Length > 0) isValid = Test(text, 0, 1, 0, 2);
						if (text.Length > 1) isValid = isValid && Test(text, 0, 2, 0, 23);

						if (text.Length > 2) isValid = isValid && Test(text, 2, 1, 0, 5);
						if (text.Length > 3) isValid = isValid && Test(text, 2, 2, 0, 59);


						e.Handled = !isValid;
					}
				}
			}
			else
			{
				throw new ArgumentException("Argument 'control' is invalid, it must be a TextBox.");
			}
		}

		/// <summary>
		/// Parses the substring that starts at start and has the given length, and checks that it
		/// lies in min..max inclusive. Callers check text.Length first, since Substring throws when
		/// the range runs past the end.
		/// </summary>
		private static bool Test(string test, int start, int length, int min, int max)
		{
			return int.TryParse(test.Substring(start, length), out var value) && value >= min && value <= max;
		}
	}
}
