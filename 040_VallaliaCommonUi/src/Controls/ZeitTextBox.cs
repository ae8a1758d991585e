/*
 * A text box for an optional time of day. While editing it takes up to four digits as hhmm and
 * checks each prefix as it is typed; without focus it shows the value as hh:mm. The overrides
 * supply parsing, key and text filtering and formatting to the ValueTextBox base.
 */
using System;
using System.Windows;
using System.Windows.Input;

using Vallalia.Common.OsTools.Text;
using Vallalia.Core.UI.Controls;

namespace Vallalia.Common.Ui.Controls
{
	public sealed class ZeitTextBox : ValueTextBox<TimeSpan?>
	{
		/// <summary>
		/// Empty text is a valid null. Text that fails to parse marks the box invalid but leaves
		/// the previous Value in place.
		/// </summary>
		protected override void ParseValue(string text)
		{
			if (string.IsNullOrEmpty(text))
			{
				IsValueValid = true;
				Value = null;
				return;
			}

			if (text.TryParse(out TimeSpan timeSpan))
			{
				Value = timeSpan;
				IsValueValid = true;
				return;
			}

			IsValueValid = false;
		}

		protected override TimeSpan? CoerceValue(TimeSpan? baseValue) { return baseValue; }

		protected override void ValueChanged(DependencyPropertyChangedEventArgs eventArgs, TimeSpan? oldValue, TimeSpan? newValue)
		{
			// Reformats only when the box lacks focus, so typing is not rewritten mid-edit; the
			// caret position is kept either way.
			var selectionStart = SelectionStart;

			if (!HasFocus)
			{
				Text = Formatted();
			}

			SelectionStart = selectionStart;
		}

		protected override TimeSpan? TestClipboard(string text)
		{
			if (string.IsNullOrEmpty(text))
			{
				return null;
			}

			if (!text.TryParse(out TimeSpan result))
			{
				return null;
			}

			return result;
		}

		/// <summary>
		/// J or T sets the current time. Plus and minus step the value, or the current time if
		/// there is none, by one minute, and minus stops at zero. A handled key rewrites the text
		/// in edit form and returns false; any other key returns true.
		/// </summary>
		protected override bool TestKey(Key key, string text, int selectionStart, int selectionLength)
		{
			var date = Value ?? DateTime.Now.TimeOfDay;

			switch (key)
			{
				case Key.J:
				case Key.T:
					{
						Value = DateTime.Now.TimeOfDay;
						break;
					}
				case Key.Add:
				case Key.OemPlus:
					{
						Value = date.Add(TimeSpan.FromMinutes(1.0d));
						break;
					}
				case Key.Subtract:
				case Key.OemMinus:
					{
						Value = date >= TimeSpan.FromMinutes(1.0d) ? date.Add(TimeSpan.FromMinutes(-1.0d)) : TimeSpan.Zero;
						break;
					}
				default: return true;
			}

			Text = UnFormatted();
			return false;
		}

		/// <summary>
		/// Checks the text as it would be after the replacement, at most four characters long. The
		/// first digit must be 0 to 2, the first two 00 to 23 and the third 0 to 5, and four
		/// characters must parse, so 195 is accepted while 24 or 196 is refused.
		/// </summary>
		protected override bool TestText(string text, string newText, int start, int length)
		{
			if (string.IsNullOrEmpty(newText))
			{
				return true;
			}

			if ((newText[0] < '0') || (newText[0] > '9'))
			{
				return false;
			}

			var result = text;

			if (length > 0)
			{
				result = result.Remove(start, length);
			}

			result = result.Insert(start, newText);

			if (result.Length > 4)
			{
				return false;
			}

			if (result.Length == 4)
			{
				return result.TryParse(out TimeSpan _);
			}

			var ok = true;

			if (result.Length > 0)
			{
				ok = Test(result, 0, 1, 0, 2);
			}

			if (result.Length > 1)
			{
				ok = ok && Test(result, 0, 2, 0, 23);
			}

			if (result.Length > 2)
			{
				ok = ok && Test(result, 2, 1, 0, 5);
			}

			if (result.Length > 3)
			{
				ok = ok && Test(result, 2, 2, 0, 59);
			}

			return ok;
		}

		private static bool Test(string test, int start, int length, int min, int max)
		{
			if (!int.TryParse(test.Substring(start, length), out int result))
			{
				return false;
			}

			if ((result < min) || (result > max))
			{
				return false;
			}

			return true;
		}

		protected override string Formatted() { return Value?.ToString("hh\\:mm") ?? string.Empty; }

		/// <summary>
		/// Read-only boxes keep the hh:mm form even in edit mode.
		/// </summary>
		protected override string UnFormatted() { return IsReadOnly ? Formatted() : Value?.ToString("hhmm") ?? string.Empty; }
	}
}
