/*
 * Handles key presses for masked form fields by format type: amounts, quantities, account numbers,
 * dates and times. Each handler casts the control to a TextBox (the date handler also accepts a
 * DatePicker), reads the current text through the control's validation and value helpers, and then
 * rewrites the text, runs a command taken from an attached behavior, or injects a Return key
 * stroke through Send. Setting e.Handled to true swallows the key so it is not typed into the
 * field; leaving it false lets normal input go through.
 */
namespace Vallalia.Core.UI.Controls
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;



    /// <summary>Diese Klasse enthält u. a. Routinen zur Tastatursteuerung für das Ausfüllen von Formularfeldern
    ///   ,die mit einer Eingabemaske mittels "Formatted String" vom Typ "Betrag", "Menge", "Date", "Time" oder "Konto" ausgestattet sind.
    /// </summary>
    internal static partial class ControlShortCutHandlingExtensions
    {



        /// <summary>
        /// For an editable TextBox, Soll/Haben fields treat plus as Haben and Return as Soll and
        /// swallow both. For any other key on a field with empty text, or any non-plus key, the key
        /// passes through. Plus on non-empty text runs the calc command with the raw text. Without
        /// a command, and only on fields without Soll/Haben, plus makes the value positive instead.
        /// </summary>
        private static void KeyHandlingBetrag(this Control control, KeyEventArgs e)
        {
            var tb = control as TextBox;
            if (tb != null)
            {
                if (tb.IsReadOnly == false && tb.IsEnabled == true)
                {
                    var isSollHaben = AttachedBehaviors.BetragTextBoxAttachedBehavior.GetIncludeSollHaben(control);
                    var command = AttachedBehaviors.BetragTextBoxAttachedBehavior.GetCalcCommand(control);

                    if (isSollHaben == true)
                    {
                        if (e.Key == Key.Add || e.Key == Key.OemPlus)
                        {
                            AttachedBehaviors.BetragTextBoxAttachedBehavior.SetSollHaben(control, SollHabenKennzeichen.Haben);

                            if (tb.ValueIsValid(tb.Text))
                            {
                                // Down and up are injected as a pair, the way a real key stroke
                                // arrives, so the field sees a complete Return after Haben is set.
                                Send(Key.Return, Keyboard.PreviewKeyDownEvent);
                                Send(Key.Return, Keyboard.PreviewKeyUpEvent);

                            }
                            e.Handled = true;
                            return;
                        }

                        if (e.Key == Key.Return || e.Key == Key.Return)
                        {
                            AttachedBehaviors.BetragTextBoxAttachedBehavior.SetSollHaben(control, SollHabenKennzeichen.Soll);
                            e.Handled = true;
                            return;
                        }
                    }

                    // With an empty field even plus is left unhandled, so it reaches the TextBox
                    // as an ordinary character.
                    if (string.IsNullOrEmpty(tb.Text) == true)
                    {
                        e.Handled = false;
                    }
                    else if (e.Key != Key.Add && e.Key != Key.OemPlus)
                    {
                        e.Handled = false;
                    }
                    else
                    {
                        if (command != null)
                        {
                            command.Execute(tb.Text);
                        }
                        else if (isSollHaben == false && tb.ValueIsValid(tb.Text))
                        {
                            // Math.Abs is bound at run time to whatever numeric type GetValue
                            // yields, so -12.5 becomes 12.5. The result is written with that
                            // type's plain ToString, not with the field's mask.
                            tb.Text = Math.Abs((dynamic)tb.GetValue(tb.Text)).ToString();
                        }

                        e.Handled = true;
                    }
                }
            }
        }



        /// <summary>
        /// Acts only on a focused, editable TextBox. Plus forces the value positive and minus
        /// forces it negative. Both keys are swallowed even when the text is invalid, so a sign
        /// character is never typed. A control that is not a TextBox throws.
        /// </summary>
        private static void KeyHandlingMenge(this Control control, KeyEventArgs e)
        {
            var tb = control as TextBox;
            if (tb != null)
            {
                if (tb.IsReadOnly == false && tb.IsEnabled == true)
                {
                    if (tb.IsFocused == true)
                    {
                        if (e.Key == Key.Add || e.Key == Key.OemPlus)
                        {
                            if (tb.ValueIsValid(tb.Text))
                            {
                                decimal newValue = tb.GetValue(tb.Text);

                                newValue = Math.Abs(newValue);
                                tb.Text = newValue.ToString();
                            }
                            e.Handled = true;
                        }


                        if (e.Key == Key.Subtract || e.Key == Key.OemMinus)
                        {
                            if (tb.ValueIsValid(tb.Text))
                            {
                                decimal newValue = tb.GetValue(tb.Text);
                                // Taking the absolute value before negating makes minus
                                // idempotent: 3 becomes -3, and -3 stays -3.
                                newValue = Math.Abs(newValue) * decimal.MinusOne;
                                tb.Text = newValue.ToString();
                            }
                            e.Handled = true;
                        }
                    }
                }
            }
            else
            {
                throw new ArgumentException("Argument 'control' is invalid, it must be a TextBox.");
            }
        }



        /// <summary>
        /// F5 with a Konto command passes the parsed account number as ulong? to that command, then
        /// strips the formatting and injects Return. Return with an execute command passes the
        /// number to that command instead. Either key is swallowed even if the text is invalid. No
        /// read-only or enabled check is made here.
        /// </summary>
        private static void KeyHandlingKonto(this Control control, KeyEventArgs e)
        {
            var tb = control as TextBox;
            if (tb != null)
            {
                var kontoCommand = AttachedBehaviors.KontoTextBoxAttachedBehavior.GetKontoCommand(tb);
                var executeCommand = AttachedBehaviors.KontoTextBoxAttachedBehavior.GetExecuteCommand(tb);

                if (e.Key == Key.F5 && kontoCommand != null)
                {
                    if (tb.ValueIsValid(tb.Text))
                    {
                        kontoCommand.Execute((ulong?)tb.GetValue(tb.Text));
                        // The text is replaced by its unformatted form before the synthetic Return
                        // is sent, so the field holds the plain number at that point.
                        tb.Text = tb.GetUnFormattedValueString(tb.Text);

                        Send(Key.Return, Keyboard.PreviewKeyDownEvent);
                        Send(Key.Return, Keyboard.PreviewKeyUpEvent);
                    }

                    e.Handled = true;
                }
                else if ((e.Key == Key.Return || e.Key == Key.Return) && executeCommand != null)
                {
                    if (tb.ValueIsValid(tb.Text))
                    {
                        executeCommand.Execute((ulong?)tb.GetValue(tb.Text));
                    }

                    e.Handled = true;
                }
            }
            else
            {
                throw new ArgumentException("Argument 'control' is invalid, it must be a TextBox.");
            }
        }



        /// <summary>
        /// The starting date is the parsed field value, or today when the text is invalid. A
        /// read-only or disabled TextBox returns after that read, while a DatePicker gets no such
        /// check. Return normalises the text. Letter keys jump relative to today, plus and minus
        /// step from the field's own date, and E and L move to the month or year boundary. The
        /// result is written back only when some branch set e.Handled.
        /// </summary>
        private static void KeyHandlingDate(this Control control, KeyEventArgs e)
        {
            DateTime date;
            TextBox tb = control as TextBox;
            DatePicker dp = control as DatePicker;

            if (tb != null)
            {
                date = tb.ValueIsValid(tb.Text)
                       ? tb.GetValue(tb.Text)
                       : DateTime.Now.Date;

                if (tb.IsReadOnly == true || tb.IsEnabled == false)
                {
                    return;
                }
            }
            else if (dp != null)
            {
                date = dp.ValueIsValid(dp.Text)
                       ? dp.GetValue(dp.Text)
                       : DateTime.Now.Date;
            }
            else
            {
                throw new ArgumentException("Argument 'control' is invalid, it must be a DatePicker-Control.");
            }

            // After Return matches none of the keys below, the re-parsed date is still written
            // back at the end, because e.Handled is already true.
            if (e.Key == Key.Return)
            {
                if (tb != null)
                {
                    tb.Text = tb.GetFormattedValueStringAndSetBindingToStringFormat(tb.Text);
                    date = tb.ValueIsValid(tb.Text) ? tb.GetValue(tb.Text) : DateTime.Now.Date;
                }
                else if (dp != null)
                {
                    dp.Text = dp.GetFormattedValueStringAndSetBindingToStringFormat(dp.Text);
                    date = dp.ValueIsValid(dp.Text) ? dp.GetValue(dp.Text) : DateTime.Now.Date;
                }

                e.Handled = true;
            }

            // Offsets from today: U +2 days, M +1, H or D today, G -1, V -2, W +7. If today is the
            // 10th, U gives the 12th, whatever the field held.
            if (e.Key == Key.U)
            {
                date = DateTime.Now.Date.AddDays(2);
                e.Handled = true;
            }
            else if (e.Key == Key.M)
            {
                date = DateTime.Now.Date.AddDays(1);
                e.Handled = true;
            }
            else if (e.Key == Key.H || e.Key == Key.D)
            {
                date = DateTime.Now.Date;
                e.Handled = true;
            }
            else if (e.Key == Key.G)
            {
                date = DateTime.Now.Date.AddDays(-1);
                e.Handled = true;
            }
            else if (e.Key == Key.V)
            {
                // With Ctrl held, V stays unhandled and reaches the control, for example as the
                // paste shortcut.
                if ((Keyboard.IsKeyDown(Key.LeftCtrl) == false) && (Keyboard.IsKeyDown(Key.RightCtrl) == false))
                {
                    date = DateTime.Now.Date.AddDays(-2);
                    e.Handled = true;
                }
            }
            else if (e.Key == Key.W)
            {
                date = DateTime.Now.Date.AddDays(7);
                e.Handled = true;
            }
            else if (e.Key == Key.Add || e.Key == Key.OemPlus)
            {
                // Plus and minus step from the field's date, so the last day of January plus one
                // day gives the 1st of February, including month and year rollover.
                date = date.Date.AddDays(1);
                e.Handled = true;
            }
            else if (e.Key == Key.Subtract || e.Key == Key.OemMinus)
            {
                date = date.Date.AddDays(-1);
                e.Handled = true;
            }
            else if (e.Key == Key.E)
            {
                if ((Keyboard.IsKeyDown(Key.LeftCtrl) == true) || (Keyboard.IsKeyDown(Key.RightCtrl) == true))
                {
                    // Ctrl+E gives the 1st of January of the date's year, and E alone gives the
                    // 1st of its month.
                    date = new DateTime(date.Year, 1, 1);
                }
                else
                {
                    date = new DateTime(date.Year, date.Month, 1);
                }
                e.Handled = true;
            }
            else if (e.Key == Key.L)
            {
                if ((Keyboard.IsKeyDown(Key.LeftCtrl) == true) || (Keyboard.IsKeyDown(Key.RightCtrl) == true))
                {
                    // The last day is found as the first of the month, plus one month, minus one
                    // day. For a February in a leap year that goes 1 Feb, 1 Mar, then 29 Feb. The
                    // Ctrl variant always ends on 31 December.
                    date = new DateTime(date.Year, 12, 1);
                    date = date.AddMonths(1);
                    date = date.AddDays(-1);
                }
                else
                {
                    date = new DateTime(date.Year, date.Month, 1);
                    date = date.AddMonths(1);
                    date = date.AddDays(-1);
                }
                e.Handled = true;
            }

            if (tb is TextBox && e.Handled)
            {
                // The date is formatted with the field's format string and then passed through the
                // unformatting helper before it is stored. The DatePicker branch sets SelectedDate
                // directly instead.
                string s = date.ToString(tb.GetFormattedString());
                tb.Text = tb.GetUnFormattedValueString(s);
            }
            else if (dp is DatePicker && e.Handled)
            {
                dp.SelectedDate = date;
            }
        }



        /// <summary>
        /// Acts only on a focused, editable TextBox. J or T inserts the current time of day, and
        /// plus or minus steps the value by one minute. Minus clamps at zero, so 00:00:30 becomes
        /// 00:00:00 rather than a negative span. Plus, minus and J/T are swallowed even when the
        /// text is invalid.
        /// </summary>
        private static void KeyHandlingTime(this Control control, KeyEventArgs e)
        {
            TextBox tb = control as TextBox;
            if (tb != null)
            {
                if (tb.IsReadOnly == false && tb.IsEnabled == true)
                {
                    if (tb.IsFocused)
                    {
                        if (e.Key == Key.J || e.Key == Key.T)
                        {
                            // TimeOfDay carries seconds and fractions, and the field's format
                            // string decides how much of it is shown.
                            TimeSpan ts = DateTime.Now.TimeOfDay;
                            string s = ts.ToString(tb.GetFormattedString());
                            tb.Text = tb.GetUnFormattedValueString(s);
                            e.Handled = true;
                        }
                        else if (e.Key == Key.Add || e.Key == Key.OemPlus)
                        {
                            if (tb.ValueIsValid(tb.Text))
                            {
                                TimeSpan ts = tb.GetValue(tb.Text);
                                ts = ts.Add(TimeSpan.FromMinutes(1));
                                string s = ts.ToString(tb.GetFormattedString());
                                tb.Text = tb.GetUnFormattedValueString(s);
                            }
                            e.Handled = true;
                        }
                        else if (e.Key == Key.Subtract || e.Key == Key.OemMinus)
                        {
                            if (tb.ValueIsValid(tb.Text))
                            {
                                TimeSpan ts = tb.GetValue(tb.Text);
                                ts = ts >= TimeSpan.FromMinutes(1) ? ts.Add(TimeSpan.FromMinutes(-1)) : TimeSpan.Zero;
                                string s = ts.ToString(tb.GetFormattedString());
                                tb.Text = tb.GetUnFormattedValueString(s);
                            }
                            e.Handled = true;
                        }
                    }
                }
            }
            else
            {
                throw new ArgumentException("Argument 'control' is invalid, it must be a TextBox.");
            }
        }



        /// <summary>
        /// Builds a KeyEventArgs for the primary keyboard and its active source, with timestamp 0,
        /// and routes it through InputManager.ProcessInput. The event is therefore handled like
        /// real keyboard input of the given routed event. If there is no keyboard device or no
        /// active source, nothing is sent.
        /// </summary>
        private static void Send(this Key key, RoutedEvent keyEvent)
        {
            if (Keyboard.PrimaryDevice != null)
            {
                if (Keyboard.PrimaryDevice.ActiveSource != null)
                {
                    KeyEventArgs e = new KeyEventArgs(Keyboard.PrimaryDevice, Keyboard.PrimaryDevice.ActiveSource, 0, key) { RoutedEvent = keyEvent };
                    InputManager.Current.ProcessInput(e);
                }
            }
        }

    }
}
