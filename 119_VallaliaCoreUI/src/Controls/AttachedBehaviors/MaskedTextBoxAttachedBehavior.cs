/*
 * Enforces an input mask on a TextBox by routing typed text, Space, Backspace, Delete and pastes
 * through a System.ComponentModel.MaskedTextProvider. While IsActive is true, each handler builds
 * a fresh provider from InputMask and the current Text and applies the edit at the next editable
 * position. It then writes the display string back and marks the event handled. A Text change
 * listener normalises the result, applies LetterDisplay casing and publishes RawValue. No provider
 * survives between calls; the TextBox Text is the only state, so each handler starts from it.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Vallalia.Core.UI.Controls.AttachedBehaviors
{
	public static class MaskedTextBoxAttachedBehavior
	{
		public static readonly DependencyProperty IsActiveProperty = DependencyProperty.RegisterAttached("IsActive", typeof(bool), typeof(MaskedTextBoxAttachedBehavior),
			new FrameworkPropertyMetadata(defaultValue: false
				, flags: FrameworkPropertyMetadataOptions.BindsTwoWayByDefault
				, propertyChangedCallback: IsActiveChanged));
		public static bool GetIsActive(DependencyObject dependencyObject) { return (bool)dependencyObject.GetValue(IsActiveProperty); }
		public static void SetIsActive(DependencyObject dependencyObject, bool value) { dependencyObject.SetValue(IsActiveProperty, value); }
		private static void IsActiveChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
		{
			var textBox = dependencyObject as TextBox;

			if ((bool)e.NewValue)
			{
				// These handlers are added each time the property turns true and removed again
				// when it turns false.
				textBox.PreviewTextInput += OnTextBoxOnPreviewTextInput;
				textBox.PreviewKeyDown += OnTextBoxPreviewKeyDown;
				textBox.GotFocus += OnTextBoxGotFocus;

				DataObject.AddPastingHandler(textBox, Pasting);

				var dpd = DependencyPropertyDescriptor.FromProperty(TextBox.TextProperty, typeof(TextBox));
				if (dpd != null)
				{
					// The value-changed handler is removed again on deactivation, so mask
					// normalisation stops when IsActive turns false.
					dpd.AddValueChanged(textBox, OnTextBoxTextValueChanged);
				}
			}
			else
			{
				textBox.PreviewTextInput -= OnTextBoxOnPreviewTextInput;
				textBox.PreviewKeyDown -= OnTextBoxPreviewKeyDown;
				textBox.GotFocus -= OnTextBoxGotFocus;
				DataObject.RemovePastingHandler(textBox, Pasting);

				var dpdRemove = DependencyPropertyDescriptor.FromProperty(TextBox.TextProperty, typeof(TextBox));
				if (dpdRemove != null)
					dpdRemove.RemoveValueChanged(textBox, OnTextBoxTextValueChanged);
			}
		}

		/// <summary>
		/// This runs after every Text change while active, including changes made by these handlers
		/// and by bindings.
		/// </summary>
		private static void OnTextBoxTextValueChanged(object sender, EventArgs e)
		{
			var textBox = sender as TextBox;
			if (textBox != null)
				UpdateText(textBox, textBox);
		}

		/// <summary>
		/// Shared callback for InputMask, PromptCharacter and LetterDisplay. It only fills an empty
		/// box with the mask's display string of literals and prompts, and leaves existing text
		/// untouched.
		/// </summary>
		private static void OnInitializeTextBoxChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
		{
			var textBox = dependencyObject as TextBox;

			if (e.NewValue != null)
			{
				if (string.IsNullOrEmpty(textBox.Text))
				{
					var maskedTextProvider = GetMaskedTextProvider(textBox);
					maskedTextProvider.Set(textBox.Text);
					textBox.Text = GetDisplayTextWithLetterDisplay(dependencyObject, maskedTextProvider.ToDisplayString());
				}
			}
		}

		/// <summary>
		/// Defaults to "0", which in MaskedTextProvider syntax is a single required digit.
		/// </summary>
		public static readonly DependencyProperty InputMaskProperty = DependencyProperty.RegisterAttached("InputMask", typeof(string), typeof(MaskedTextBoxAttachedBehavior),
			new FrameworkPropertyMetadata(defaultValue: "0"
				, flags: FrameworkPropertyMetadataOptions.BindsTwoWayByDefault
				, propertyChangedCallback: OnInitializeTextBoxChanged));
		public static string GetInputMask(DependencyObject dependencyObject) { return (string)dependencyObject.GetValue(InputMaskProperty); }
		public static void SetInputMask(DependencyObject dependencyObject, string value) { dependencyObject.SetValue(InputMaskProperty, value); }

		public static readonly DependencyProperty PromptCharacterProperty = DependencyProperty.RegisterAttached("PromptCharacter", typeof(char), typeof(MaskedTextBoxAttachedBehavior),
			new FrameworkPropertyMetadata(defaultValue: ' '
				, flags: FrameworkPropertyMetadataOptions.BindsTwoWayByDefault
				, propertyChangedCallback: OnInitializeTextBoxChanged));
		public static char GetPromptCharacter(DependencyObject dependencyObject) { return (char)dependencyObject.GetValue(PromptCharacterProperty); }
		public static void SetPromptCharacter(DependencyObject dependencyObject, char value) { dependencyObject.SetValue(PromptCharacterProperty, value); }

		public static readonly DependencyProperty LetterDisplayProperty = DependencyProperty.RegisterAttached("LetterDisplay", typeof(LetterDisplay), typeof(MaskedTextBoxAttachedBehavior),
			new FrameworkPropertyMetadata(defaultValue: LetterDisplay.None
				, flags: FrameworkPropertyMetadataOptions.BindsTwoWayByDefault
				, propertyChangedCallback: OnInitializeTextBoxChanged));
		public static LetterDisplay GetLetterDisplay(DependencyObject dependencyObject) { return (LetterDisplay)dependencyObject.GetValue(LetterDisplayProperty); }
		public static void SetLetterDisplay(DependencyObject dependencyObject, LetterDisplay value) { dependencyObject.SetValue(LetterDisplayProperty, value); }

		public static readonly DependencyProperty DelimiterCharacterProperty = DependencyProperty.RegisterAttached("DelimiterCharacter", typeof(char), typeof(MaskedTextBoxAttachedBehavior),
			new FrameworkPropertyMetadata(defaultValue: ' '
				, flags: FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
		public static char GetDelimiterCharacter(DependencyObject dependencyObject) { return (char)dependencyObject.GetValue(DelimiterCharacterProperty); }
		public static void SetDelimiterCharacter(DependencyObject dependencyObject, char value) { dependencyObject.SetValue(DelimiterCharacterProperty, value); }

		/// <summary>
		/// UpdateRawValue writes this on each Text change; setting it from outside does not change
		/// the TextBox text.
		/// </summary>
		public static readonly DependencyProperty RawValueProperty = DependencyProperty.RegisterAttached("RawValue", typeof(string), typeof(MaskedTextBoxAttachedBehavior)
			, new FrameworkPropertyMetadata(defaultValue: string.Empty
				, flags: FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
		public static string GetRawValue(DependencyObject dependencyObject) { return (string)dependencyObject.GetValue(RawValueProperty); }
		public static void SetRawValue(DependencyObject dependencyObject, string value) { dependencyObject.SetValue(RawValueProperty, value); }

		/// <summary>
		/// On focus, prompt and delimiter characters are removed and the caret moves to the end.
		/// Example: with delimiter ' ', "12 34" becomes "1234" and the caret goes to 4. Setting
		/// Text here still passes through UpdateText like any other change.
		/// </summary>
		private static void OnTextBoxGotFocus(object sender, RoutedEventArgs e)
		{
			var textBox = sender as TextBox;
			if (textBox != null)
			{
				string newText = textBox.Text.ToString().Replace(GetPromptCharacter(textBox).ToString(), string.Empty)
					.Replace(GetDelimiterCharacter(textBox).ToString(), string.Empty);
				textBox.Text = newText;

				var maskedTextProvider = GetMaskedTextProvider(textBox);
				maskedTextProvider.Set(textBox.Text);

				textBox.CaretIndex = textBox.Text.Length;
			}
		}

		/// <summary>
		/// Only Space, Backspace and Delete are taken over; other keys reach the TextBox unchanged.
		/// A selection is removed first. Otherwise Backspace deletes the character before the
		/// caret, doing nothing at position 0, and Delete removes the one at the caret. All three
		/// keys are marked handled even when nothing changed, so the TextBox never edits the text
		/// itself.
		/// </summary>
		private static void OnTextBoxPreviewKeyDown(object sender, KeyEventArgs e)
		{
			var textBox = sender as TextBox;
			if (textBox != null)
			{
				var maskedTextProvider = GetMaskedTextProvider(textBox);
				maskedTextProvider.Set(textBox.Text);

				// A space is inserted as a character at the next editable position; if the mask
				// rejects it, the displayed text stays as it was.
				if (e.Key == Key.Space)
				{
					TreatSelectedText(maskedTextProvider, textBox);
					var position = GetNextCharacterPosition(maskedTextProvider, textBox.SelectionStart);
					if (maskedTextProvider.InsertAt(" ", position))
						RefreshText(maskedTextProvider, textBox, position);
					e.Handled = true;
				}

				if (e.Key == Key.Back)
				{
					if (TreatSelectedText(maskedTextProvider, textBox))
					{
						RefreshText(maskedTextProvider, textBox, textBox.SelectionStart);
					}
					else
					{
						if (textBox.SelectionStart != 0)
						{
							if (maskedTextProvider.RemoveAt(textBox.SelectionStart - 1))
								RefreshText(maskedTextProvider, textBox, textBox.SelectionStart - 1);
						}
					}
					e.Handled = true;
				}

				if (e.Key == Key.Delete)
				{
					if (TreatSelectedText(maskedTextProvider, textBox))
					{
						RefreshText(maskedTextProvider, textBox, textBox.SelectionStart);
					}
					else
					{
						if (maskedTextProvider.RemoveAt(textBox.SelectionStart))
							RefreshText(maskedTextProvider, textBox, textBox.SelectionStart);
					}
					e.Handled = true;
				}
			}
		}

		/// <summary>
		/// Typed text overwrites when Insert is toggled on and is inserted otherwise. The caret
		/// advances by one only on success and then skips any literal. Example: with mask "00-00",
		/// text "12" and caret 2, the next edit position is 3; inserting "5" succeeds and the caret
		/// goes to 4. The event is always handled, so rejected characters never appear.
		/// </summary>
		private static void OnTextBoxOnPreviewTextInput(object sender, TextCompositionEventArgs e)
		{
			var textBox = sender as TextBox;
			if (textBox != null)
			{
				var maskedTextProvider = GetMaskedTextProvider(textBox);
				maskedTextProvider.Set(textBox.Text);

				TreatSelectedText(maskedTextProvider, textBox);
				var position = GetNextCharacterPosition(maskedTextProvider, textBox.SelectionStart);

				if (Keyboard.IsKeyToggled(Key.Insert))
				{
					if (maskedTextProvider.Replace(e.Text, position))
						position++;
				}
				else
				{
					if (maskedTextProvider.InsertAt(e.Text, position))
						position++;
				}

				position = GetNextCharacterPosition(maskedTextProvider, position);
				RefreshText(maskedTextProvider, textBox, position);
				e.Handled = true;
			}
		}

		/// <summary>
		/// Nothing is cached, so an edit made through one provider reaches the next one only by way
		/// of textBox.Text.
		/// </summary>
		private static MaskedTextProvider GetMaskedTextProvider(TextBox textBox)
		{
			string inputMask = GetInputMask(textBox);
			char promptCharacter = GetPromptCharacter(textBox);

			MaskedTextProvider provider = new MaskedTextProvider(inputMask, CultureInfo.CurrentCulture);
			provider.Set(textBox.Text);
			provider.PromptChar = promptCharacter;
			return provider;
		}

		/// <summary>
		/// Only string data is pasted: spaces and delimiter characters are stripped, the selection
		/// is removed, and the rest is inserted at the next editable position. The paste command is
		/// cancelled in every case, so the TextBox's own paste never runs and a rejected insert
		/// leaves the text unchanged.
		/// </summary>
		private static void Pasting(object sender, DataObjectPastingEventArgs e)
		{
			var textBox = sender as TextBox;
			if (textBox != null)
			{
				var delimiterCharacter = GetDelimiterCharacter(textBox);
				var maskedTextProvider = GetMaskedTextProvider(textBox);
				maskedTextProvider.Set(textBox.Text);

				if (e.DataObject.GetDataPresent(typeof(string)))
				{
					string input = (string)e.DataObject.GetData(typeof(string));
					input = (string.IsNullOrEmpty(input)) ? string.Empty : input.Replace(" ", string.Empty).Replace(delimiterCharacter.ToString(), string.Empty).Trim();

					TreatSelectedText(maskedTextProvider, textBox);
					int position = GetNextCharacterPosition(maskedTextProvider, textBox.SelectionStart);

					if (maskedTextProvider.InsertAt(input, position))
					{
						RefreshText(maskedTextProvider, textBox, position);
					}
				}
				e.CancelCommand();
			}
		}

		/// <summary>
		/// Normalises Text to the mask. RawValue is refreshed first, then the cased display string
		/// replaces Text unless the two already match. Setting Text raises the value-changed
		/// handler again, so this method runs once more on its own output.
		/// </summary>
		private static void UpdateText(DependencyObject dependencyObject, System.Windows.Controls.TextBox textBox)
		{
			var maskedTextProvider = GetMaskedTextProvider(textBox);
			maskedTextProvider.Set(textBox.Text);

			UpdateRawValue(dependencyObject, maskedTextProvider);

			string newText = GetDisplayTextWithLetterDisplay(dependencyObject, maskedTextProvider.ToDisplayString());
			if (newText.Equals(textBox.Text)) return;
			// An incomplete mask is cut after the last assigned character, so trailing prompts and
			// literals are not shown. Example: mask "00-00" with prompt '_' holding "1" displays
			// "1_-__"; LastAssignedPosition is 0, so the new text is "1".
			if (!maskedTextProvider.MaskCompleted)
				newText = newText.Substring(0, maskedTextProvider.LastAssignedPosition + 1);

			// If the current Text does not fit the mask, it is kept as typed instead of the
			// rebuilt string; SetText then turns whitespace-only text into empty.
			bool valid = maskedTextProvider.Set(textBox.Text);
			SetText(textBox, valid ? newText : textBox.Text);
		}

		/// <summary>
		/// RawValue is the provider's string with prompt and delimiter characters removed, cased
		/// the same way as the display text.
		/// </summary>
		private static void UpdateRawValue(DependencyObject dependencyObject, MaskedTextProvider provider)
		{
			string rawValue = provider.ToString().Replace(provider.PromptChar.ToString(), string.Empty).Replace(GetDelimiterCharacter(dependencyObject).ToString(), string.Empty);
			SetRawValue(dependencyObject, GetDisplayTextWithLetterDisplay(dependencyObject, rawValue));
		}

		private static string GetDisplayTextWithLetterDisplay(DependencyObject dependencyObject, string displayText)
		{
			return GetLetterDisplay(dependencyObject) switch
			{
				LetterDisplay.UpperCase => displayText.ToUpper(),
				LetterDisplay.LowerCase => displayText.ToLower(),
				_ => displayText
			};
		}

		/// <summary>
		/// Removes the selected range inclusive of both ends; for example, start 1 and length 3
		/// removes positions 1 to 3. Returns false when nothing is selected or the provider refuses
		/// the removal.
		/// </summary>
		private static bool TreatSelectedText(MaskedTextProvider provider, TextBox textBox)
		{
			if (textBox.SelectionLength > 0)
			{
				return provider.RemoveAt(textBox.SelectionStart, textBox.SelectionStart + textBox.SelectionLength - 1);
			}
			return false;
		}

		/// <summary>
		/// Setting Text here also triggers UpdateText, which may shorten the display string before
		/// the caret is placed.
		/// </summary>
		private static void RefreshText(MaskedTextProvider provider, TextBox textBox, int position)
		{
			textBox.Text = provider.ToDisplayString();
			textBox.SelectionStart = position;
		}

		private static void SetText(TextBox textBox, string text)
		{
			textBox.Text = string.IsNullOrWhiteSpace(text) ? string.Empty : text;
		}

		/// <summary>
		/// Example: with mask "00-00", starting at position 2, the literal '-', yields 3. When no
		/// editable position remains, such as past the end, the start position is returned
		/// unchanged, so callers never receive -1.
		/// </summary>
		private static int GetNextCharacterPosition(MaskedTextProvider provider, int startPosition)
		{
			int position = provider.FindEditPositionFrom(startPosition, true);
			if (position == -1)
				return startPosition;
			return position;
		}
	}
}
