/*
 * A WPF text box for an optional decimal quantity, built on a generic value text box. Typed text
 * is parsed in the current culture and checked against optional Minimum and Maximum; a value out
 * of range gets a German error message and is not stored. Key and text hooks turn plus and minus
 * into sign changes and refuse edits that would not parse. When not focused, the value is shown
 * with NumDigits decimals, an optional thousands separator and, optionally, trailing zeros cut.
 * While focused and editable, a plain form without group separators is shown instead.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Input;

namespace Vallalia.Common.Ui.Controls
{
	/// <inheritdoc />
	/// <summary>
	/// Textbox für Mengeneingabe
	/// </summary>
	public sealed class MengeTextBox : ValueTextBox<decimal?>
	{
		public static readonly DependencyProperty MinimumProperty = DependencyProperty.Register(nameof(Minimum), typeof(decimal?), typeof(MengeTextBox), new PropertyMetadata());
		public static readonly DependencyProperty MaximumProperty = DependencyProperty.Register(nameof(Maximum), typeof(decimal?), typeof(MengeTextBox), new PropertyMetadata());
		public static readonly DependencyProperty CanBeNullProperty = DependencyProperty.Register(nameof(CanBeNull), typeof(bool), typeof(MengeTextBox), new PropertyMetadata(true));
		/// <summary>
		/// The default is read from the current culture's NumberDecimalDigits once, when the static
		/// field is set up, not each time a box is created.
		/// </summary>
		public static readonly DependencyProperty NumDigitsProperty = DependencyProperty.Register(nameof(NumDigits), typeof(int), typeof(MengeTextBox), new PropertyMetadata(NumberFormatInfo.CurrentInfo.NumberDecimalDigits));
		public static readonly DependencyProperty TrimNullsProperty = DependencyProperty.Register(nameof(TrimNulls), typeof(bool), typeof(MengeTextBox), new PropertyMetadata(true));
		public static readonly DependencyProperty ShowThousandsDelimiterProperty = DependencyProperty.Register(nameof(ShowThousandsDelimiter), typeof(bool), typeof(MengeTextBox), new PropertyMetadata(true));

		/// <inheritdoc />
		public MengeTextBox()
		{
			TextAlignment = TextAlignment.Right;
		}

		/// <summary>
		/// Anzahl Nachkommastellen
		/// </summary>
		public int NumDigits
		{
			get => (int)GetValue(NumDigitsProperty);
			set => SetValue(NumDigitsProperty, value);
		}

		/// <summary>
		/// Nullen abschneiden
		/// </summary>
		public bool TrimNulls
		{
			get => (bool)GetValue(TrimNullsProperty);
			set => SetValue(TrimNullsProperty, value);
		}

		/// <summary>
		/// Kleinstmöglicher Wert
		/// </summary>
		public decimal? Minimum
		{
			get => (decimal?)GetValue(MinimumProperty);
			set => SetValue(MinimumProperty, value);
		}

		/// <summary>
		/// Größtmöglicher Wert
		/// </summary>
		public decimal? Maximum
		{
			get => (decimal?)GetValue(MaximumProperty);
			set => SetValue(MaximumProperty, value);
		}

		/// <summary>
		/// Darf null sein
		/// </summary>
		public bool CanBeNull
		{
			get => (bool)GetValue(CanBeNullProperty);
			set => SetValue(CanBeNullProperty, value);
		}

		/// <summary>
		/// Zeigt den Tausender Trenner an
		/// </summary>
		public bool ShowThousandsDelimiter
		{
			set => SetValue(ShowThousandsDelimiterProperty, value);
			get => (bool)GetValue(ShowThousandsDelimiterProperty);
		}

		/// <inheritdoc />
		protected override void ParseValue(string text)
		{
			// Exceptions thrown while clearing Value are swallowed, so the empty text still counts
			// as valid.
			if (CanBeNull && string.IsNullOrEmpty(text))
			{
				IsValueValid = true;
				try
				{
					Value = null;
				}
				catch
				{
					// ignored
				}

				return;
			}

			// Empty text where null is not allowed is only marked invalid: AlternateParseError is
			// not set and Value keeps its old content.
			if (string.IsNullOrEmpty(text))
			{
				IsValueValid = false;
				return;
			}

			// NumberStyles.Number allows a leading or trailing sign, group separators and a
			// decimal point. For out-of-range input the limit uses the display pattern: Minimum 5
			// with NumDigits 2 and separators on gives "N2", so the message ends in "5.00" under
			// en-US.
			if (decimal.TryParse(text, NumberStyles.Number, NumberFormatInfo.CurrentInfo, out var result))
			{
				if (Minimum.HasValue && Minimum.Value > result)
				{
					AlternateParseError = "Kleinster erlaubter Wert ist " + Minimum.Value.ToString((ShowThousandsDelimiter ? "N" : "F") + NumDigits.ToString());
					IsValueValid = false;
					return;
				}

				if (Maximum.HasValue && Maximum.Value < result)
				{
					AlternateParseError = "Größter erlaubter Wert ist " + Maximum.Value.ToString((ShowThousandsDelimiter ? "N" : "F") + NumDigits.ToString());
					IsValueValid = false;
					return;
				}

				AlternateParseError = null;
				IsValueValid = true;
				Value = result;
				return;
			}

			// Unparsable text leaves AlternateParseError as it was.
			IsValueValid = false;
		}


		/// <inheritdoc />
		protected override decimal? CoerceValue(decimal? baseValue) => baseValue;

		/// <inheritdoc />
		protected override void ValueChanged(DependencyPropertyChangedEventArgs eventArgs, decimal? oldValue, decimal? newValue)
		{
			// While focused, the text is rewritten unformatted and the caret moves by one when the
			// length changed: "1,234" with the caret at 5 becomes "1234", diff 1, caret 4. The
			// result is clamped to 0..Text.Length.
			if (!HasFocus)
			{
				Text = Formatted();
			}
			else
			{
				_ignoreChange = true;
				var oldCaretPos = SelectionStart;
				var oldValLength = Text.Length;
				Text = UnFormatted();
				var diff = oldValLength - Text.Length;
				var newCaretPos = diff == 0 ? oldCaretPos :
								  diff < 0 ? oldCaretPos + 1 :
								  oldCaretPos - 1;
				newCaretPos = System.Math.Max(System.Math.Min(newCaretPos, Text.Length), 0);
				SelectionStart = newCaretPos;
				_ignoreChange = false;
			}
		}

		/// <inheritdoc />
		protected override decimal? TestClipboard(string text)
		{
			if (string.IsNullOrEmpty(text))
			{
				return null;
			}

			bool result;
			decimal decTemp;
			// Text with a dot but no comma is read with invariant rules, so "1.5" stays 1.5 even
			// where the dot is a group separator; anything else uses the current culture.
			if (text.Contains(".") && !text.Contains(","))
			{
				result = decimal.TryParse(text, NumberStyles.Number, NumberFormatInfo.InvariantInfo, out decTemp);
			}
			else
			{
				result = decimal.TryParse(text, NumberStyles.Number, NumberFormatInfo.CurrentInfo, out decTemp);
			}

			if (!result)
			{
				return null;
			}

			return decTemp;
		}

		/// <inheritdoc />
		protected override bool TestKey(Key key, string text, int selectionStart, int selectionLength)
		{
			// Without a value every key passes. Plus and minus set the sign of the current value
			// and return false, unlike all other keys.
			if (!Value.HasValue)
			{
				return true;
			}

			switch (key)
			{
				case Key.Add:
				case Key.OemPlus:
					Value = System.Math.Abs(Value.Value);
					return false;
				case Key.Subtract:
				case Key.OemMinus:
					Value = System.Math.Abs(Value.Value) * -1;
					return false;
			}

			return true;
		}

		/// <inheritdoc />
		protected override bool TestText(string text, string newText, int start, int length)
		{
			// A lone negative sign typed into blank text is accepted even though it does not parse
			// on its own.
			if (string.IsNullOrWhiteSpace(text) && newText == CultureInfo.CurrentCulture.NumberFormat.NegativeSign)
			{
				return true;
			}

			// The candidate text is built by removing the selection and inserting the new text,
			// e.g. "12" with start 1, length 0 and "5" gives "152"; only text that parses passes.
			text = text ?? "";
			if (length > 0)
			{
				text = text.Remove(start, length);

			}

			text = text.Insert(start, newText);

			return decimal.TryParse(text, NumberStyles.Number, CultureInfo.CurrentCulture.NumberFormat, out _);
		}

		/// <inheritdoc />
		protected override string Formatted()
		{
			string text;
			if (!Value.HasValue)
			{
				return string.Empty;
			}
			// Without trimming, 3 with NumDigits 2 shows as "3.00" under en-US.
			if (!TrimNulls)
			{
				return Value.Value.ToString((ShowThousandsDelimiter ? "N" : "F") + NumDigits.ToString());

			}

			// Trimming example: 1.50 formatted "N2" is "1.50" and becomes "1.5".
			text = Value.Value.ToString((ShowThousandsDelimiter ? "N" : "F") + NumDigits.ToString());
			if (text.Contains(NumberFormatInfo.CurrentInfo.NumberDecimalSeparator))
			{
				// TrimEnd('0') cuts trailing zeros. Example: "100.00" becomes "100.", and the
				// separator is dropped below.
				text = text.TrimEnd('0');

			}

			if (text.EndsWith(NumberFormatInfo.CurrentInfo.NumberDecimalSeparator, StringComparison.Ordinal))
			{
				text = text.Remove(text.Length - NumberFormatInfo.CurrentInfo.NumberDecimalSeparator.Length);

			}

			// An empty string is shown as "0".
			if (string.IsNullOrEmpty(text))
			{
				text = "0";

			}

			return text;
		}

		/// <inheritdoc />
		protected override string UnFormatted()
		{
			// A read-only box keeps the formatted text even with focus; otherwise up to ten
			// decimals are shown with no group separator, so 1234.5 gives "1234.5".
			if (IsReadOnly)
			{
				return Formatted();
			}
			else
			{
				return Value?.ToString("0.##########") ?? string.Empty;
			}
		}
	}
}
