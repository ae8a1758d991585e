/*
 * Holds an optional unsigned whole number in a text box whose typed input must start with a digit.
 * ParseValue and TestClipboard read text with the current culture's number rules. Formatted writes
 * plain digits with no separators. F5 runs KontoCommand with the current Value and then sends a
 * simulated Return. Return runs ExecuteCommand, and both commands run deferred on the dispatcher.
 */
using Vallalia.Common.Ui.Utils;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;

namespace Vallalia.Common.Ui.Controls
{
	public sealed class KontoTextBox : ValueTextBox<ulong?>
	{
		public ICommand KontoCommand
		{
			get { return (ICommand)GetValue(KontoCommandProperty); }
			set { SetValue(KontoCommandProperty, value); }
		}
		static public readonly DependencyProperty KontoCommandProperty =
			DependencyProperty.Register("KontoCommand", typeof(ICommand), typeof(KontoTextBox), new PropertyMetadata(null));

		public ICommand ExecuteCommand
		{
			get { return (ICommand)GetValue(ExecuteCommandProperty); }
			set { SetValue(ExecuteCommandProperty, value); }
		}
		static public readonly DependencyProperty ExecuteCommandProperty =
			DependencyProperty.Register("ExecuteCommand", typeof(ICommand), typeof(KontoTextBox), new PropertyMetadata(null));

		protected override void ParseValue(string text)
		{
			if (string.IsNullOrEmpty(text))
			{
				IsValueValid = true;
				Value = null;
				return;
			}

			// NumberStyles.Number also accepts the culture's group separators, so in an en-US
			// culture 1,234 parses to 1234.
			if (ulong.TryParse(text, NumberStyles.Number, CultureInfo.CurrentCulture.NumberFormat, out ulong value))
			{
				IsValueValid = true;
				Value = value;
				return;
			}

			IsValueValid = false;
		}

		protected override ulong? CoerceValue(ulong? baseValue)
		{
			return baseValue;
		}

		protected override void ValueChanged(DependencyPropertyChangedEventArgs eventArgs, ulong? oldValue, ulong? newValue)
		{
			// Rewrites the text on every value change, with edit form while focused and display
			// form otherwise.
			Text = HasFocus ? UnFormatted() : Formatted();
		}

		protected override ulong? TestClipboard(string text)
		{
			if (string.IsNullOrEmpty(text))
				return null;
			if (!ulong.TryParse(text, NumberStyles.Number, CultureInfo.CurrentCulture.NumberFormat, out ulong value))
				return null;
			return value;
		}

		protected override bool TestKey(Key key, string text, int selectionStart, int selectionLength)
		{
			if (key == Key.F5 && KontoCommand != null)
			{
				// Deferred to ContextIdle so the command runs after the current key handling has
				// finished. The text is then refreshed with the value the command may have set,
				// and a Return press and release are passed to Utils.Utilities.Send.
				Dispatcher.BeginInvoke(DispatcherPriority.ContextIdle, new Action(() =>
				{
					KontoCommand.Execute(Value);
					Text = UnFormatted();
					Utils.Utilities.Send(Key.Return, Keyboard.PreviewKeyDownEvent);
					Utils.Utilities.Send(Key.Return, Keyboard.PreviewKeyUpEvent);
				}));
				// False marks the key as handled; keys with no bound command fall through and
				// return true.
				return false;
			}
			if (key == Key.Return || key == Key.Return)
			{
				if (ExecuteCommand != null)
				{
					Dispatcher.BeginInvoke(DispatcherPriority.ContextIdle, new Action(() =>
					{
						ExecuteCommand.Execute(Value);
					}));
					return false;
				}
			}
			return true;
		}

		protected override bool TestText(string text, string newText, int start, int length)
		{
			if (string.IsNullOrEmpty(newText))
				return true;
			// Only the first inserted character is checked, so pasted or inserted text just has to
			// begin with a digit.
			return newText[0] >= '0' && newText[0] <= '9';
		}

		protected override string Formatted()
		{
			return Value?.ToString("0") ?? string.Empty;
		}

		protected override string UnFormatted()
		{
			if (!IsReadOnly)
				return Value?.ToString("0") ?? string.Empty;
			return Formatted();
		}
	}
}
