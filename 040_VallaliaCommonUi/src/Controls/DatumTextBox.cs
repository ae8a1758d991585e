/*
 * Turns typed, pasted, shortcut-key and calendar-picked input into a nullable date for a text box.
 * Keystrokes are screened by TestText against an eight-digit day-month-year layout, and ParseValue
 * turns the finished text into Value. While focused, the text shows the bare ddMMyyyy digits from
 * UnFormatted. Otherwise it shows the culture's short date from Formatted. A CalendarPopupButton
 * added in OnApplyTemplate both sets Value and is kept in step with it through ValueChanged,
 * CalendarClosed and the visibility rules in OnPropertyChanged.
 */
using Vallalia.Common.OsTools.Text;
using Vallalia.Core.UI.Controls;
using Vallalia.Common.Ui.Utils;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Vallalia.Common.Ui.Controls
{
	public sealed class DatumTextBox : ValueTextBox<DateTime?>
	{
		/// <summary>
		/// Stays null until OnApplyTemplate finds a Grid in the template, so every use below checks
		/// for null first.
		/// </summary>
		private CalendarPopupButton _calendarPopupButton;

		protected override void ParseValue(string text)
		{
			// Empty text is a valid entry that clears the date, not a parse failure.
			if (string.IsNullOrEmpty(text))
			{
				IsValueValid = true;
				SetValue(ValueProperty, null);
				return;
			}

			if (text.TryParse(out DateTime value))
			{
				SetValue(ValueProperty, value);
				IsValueValid = true;
				return;
			}

			// Four digits are read as day and month only; appending the current year gives the
			// same eight-character shape that UnFormatted writes, for example 1503 followed by the
			// four-digit year.
			if (text.Length == 4)
			{
				if ((text + DateTime.Today.Year.ToString("F0")).TryParse(out value))
				{
					SetValue(ValueProperty, value);
					IsValueValid = true;
					return;
				}
			}

			// Value is left untouched on failure; only the validity flag reports the bad text.
			IsValueValid = false;
		}

		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();
			// Without a Grid in the template no calendar button is created, and the control works
			// as a plain text box.
			if ((this.GetChild<Grid>() is { } _grid))
			{
				_calendarPopupButton = new CalendarPopupButton
				{
					Width = 18,
					Height = 18,
					VerticalAlignment = VerticalAlignment.Center,
					HorizontalAlignment = HorizontalAlignment.Center,
					Visibility = !IsReadOnly && IsEnabled && Visibility == Visibility.Visible
						? Visibility.Visible
						: Visibility.Collapsed
				};
				_calendarPopupButton.DateChanged += _calendar_SelectedDatesChanged;
				_calendarPopupButton.CalendarClosed += _calendarPopupButton_CalendarClosed;
				// Column 1 of the template grid puts the button beside the text; it starts with
				// the current Value, or with today's month shown when Value is null.
				Grid.SetColumn(_calendarPopupButton, 1);
				_grid.Children.Add(_calendarPopupButton);
				_calendarPopupButton.SelectedDate = Value;
				_calendarPopupButton.DisplayDate = Value ?? DateTime.Now;
			}
		}

		protected override void TextBox_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
		{
			if (!IsReadOnly && IsEnabled)
			{
				// While the calendar popup is open, the base focus handling is skipped so that
				// focus moving during calendar use does not trigger it.
				if (_calendarPopupButton?.IsPopupOpen ?? false)
				{
					return;
				}
			}
			base.TextBox_GotKeyboardFocus(sender, e);
		}

		protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
		{
			base.OnPropertyChanged(e);
			switch (e.Property.Name)
			{
				case nameof(IsReadOnly):
				case nameof(Visibility):
				case nameof(IsEnabled):
					// Uses the same rule as OnApplyTemplate: the button shows only when the box is
					// editable, enabled and itself visible.
					if (_calendarPopupButton != null)
						_calendarPopupButton.Visibility = !IsReadOnly && IsEnabled && Visibility == Visibility.Visible
							? Visibility.Visible
							: Visibility.Collapsed;
					break;
			}
		}

		private void _calendarPopupButton_CalendarClosed(object sender, EventArgs e)
		{
			if (_calendarPopupButton is null)
				return;
			// Resets the calendar to the committed Value and the month view, so browsing done in a
			// closed popup is not kept for the next opening.
			_calendarPopupButton.SelectedDate = Value;
			_calendarPopupButton.DisplayDate = Value ?? DateTime.Now;
			_calendarPopupButton.DisplayMode = CalendarMode.Month;
		}

		private void _calendar_SelectedDatesChanged(object sender, SelectionChangedEventArgs e)
		{
			if (IsReadOnly || !IsEnabled)
				return;
			// The first added item becomes the date; an empty selection clears Value.
			if (e.AddedItems is { } && e.AddedItems.Count > 0)
				SetValue(ValueProperty, e.AddedItems[0] as DateTime?);
			else
				SetValue(ValueProperty, null);
			if (!HasFocus)
				Text = Formatted();
			// After a pick, an open popup is closed and focus is returned to the text box.
			if (!_calendarPopupButton.IsPopupOpen)
				return;
			_calendarPopupButton.ClosePopup();
			Focus();
		}

		protected override DateTime? CoerceValue(DateTime? baseValue)
		{
			return baseValue;
		}

		protected override void ValueChanged(DependencyPropertyChangedEventArgs eventArgs, DateTime? oldValue, DateTime? newValue)
		{
			// The caret position is saved first because rewriting Text and updating the calendar
			// button can move it.
			int selectionStart = SelectionStart;
			if (!HasFocus)
				Text = Formatted();
			if (_calendarPopupButton is null)
				return;
			_calendarPopupButton.SelectedDate = Value;
			_calendarPopupButton.DisplayDate = Value ?? DateTime.Now;
			SelectionStart = selectionStart;
		}

		protected override DateTime? TestClipboard(string text)
		{
			if (string.IsNullOrEmpty(text))
				return null;
			if (!text.TryParse(out DateTime value))
				return null;
			return value;
		}

		protected override bool TestKey(Key key, string text, int selectionStart, int selectionLength)
		{
			// Plus and minus step from the current Value, or from today when Value is null; the
			// letter keys ignore Value and count from today.
			DateTime value = Value ?? DateTime.Now;
			switch (key)
			{
				case Key.U:
					SetValue(ValueProperty, DateTime.Now.Date.AddDays(2));
					break;
				case Key.M:
					SetValue(ValueProperty, DateTime.Now.Date.AddDays(1));
					break;
				case Key.D:
				case Key.H:
					SetValue(ValueProperty, DateTime.Now.Date);
					break;
				case Key.G:
					SetValue(ValueProperty, DateTime.Now.Date.AddDays(-1));
					break;
				case Key.V:
					SetValue(ValueProperty, DateTime.Now.Date.AddDays(-2));
					break;
				case Key.W:
					SetValue(ValueProperty, DateTime.Now.Date.AddDays(7));
					break;
				case Key.Add:
				case Key.OemPlus:
					SetValue(ValueProperty, value.Date.AddDays(1));
					break;
				case Key.Subtract:
				case Key.OemMinus:
					SetValue(ValueProperty, value.Date.AddDays(-1));
					break;
				case Key.E:
					if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
						SetValue(ValueProperty, new DateTime(value.Year, 1, 1));
					else
						SetValue(ValueProperty, new DateTime(value.Year, value.Month, 1));
					break;
				case Key.L:
					// Ctrl+L takes the 1st of December plus one month minus a day, which is the
					// last day of the year; plain L does the same for the month, so a 30-day month
					// lands on its 30th.
					if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
						SetValue(ValueProperty, new DateTime(value.Year, 12, 1).AddMonths(1).AddDays(-1));
					else
						SetValue(ValueProperty, new DateTime(value.Year, value.Month, 1).AddMonths(1).AddDays(-1));
					break;
				// Returns true only for keys with no shortcut; a handled key returns false after
				// the text is rewritten to the new digits.
				default:
					return true;
			}
			Text = UnFormatted();
			return false;
		}

		protected override bool TestText(string text, string newText, int start, int length)
		{
			if (string.IsNullOrEmpty(newText))
				return true;
			// Only the first inserted character is checked for being a digit.
			if (newText[0] < '0' || newText[0] > '9')
				return false; // Allow Only Numbers
			string test = text;
			if (length > 0)
				test = test.Remove(start, length);
			test = test.Insert(start, newText);
			// The candidate text is checked by prefix: the first digit must be 0–3, the first two
			// digits 1–31, the third digit 0–1 and digits three and four 1–12. For example, typing
			// 1, 5, 1, 3 is refused at the last key because 13 is not a month. At eight characters
			// the whole string must parse as a date.
			if (test.Length > 8)
				return false;
			if (test.Length == 8)
				return test.TryParse(out DateTime _);

			bool result = true;
			if (test.Length > 0)
				result = Test(test, 0, 1, 0, 3);
			if (test.Length > 1)
				result = result && Test(test, 0, 2, 1, 31);
			if (test.Length > 2)
				result = result && Test(test, 2, 1, 0, 1);
			if (test.Length > 3)
				result = result && Test(test, 2, 2, 1, 12);
			return result;
		}

		/// <summary>
		/// Both bounds are inclusive, and a substring that is not an integer fails.
		/// </summary>
		private static bool Test(string test, int start, int length, int min, int max)
		{
			if (!int.TryParse(test.Substring(start, length), out int value))
				return false;
			if (value < min)
				return false;
			if (value > max)
				return false;
			return true;
		}

		protected override string Formatted()
		{
			return Value?.ToShortDateString() ?? string.Empty;
		}

		protected override string UnFormatted()
		{
			// Editable boxes are edited as bare ddMMyyyy digits; a read-only box keeps the
			// culture's short date.
			if (!IsReadOnly)
				return Value?.ToString("ddMMyyyy") ?? string.Empty;
			return Formatted();
		}
	}
}
