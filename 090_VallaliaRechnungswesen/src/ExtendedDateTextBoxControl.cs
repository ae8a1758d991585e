/*
 * Text box for date input that types in overwrite mode and checks the date when focus leaves the
 * field. OnKeyPress replaces the character at the caret instead of inserting a new one.
 * IsTextValidDate tries a fixed set of exact date formats. OnValidating calls it with empty text
 * allowed and keeps focus in the box until the input parses.
 */
using System.Windows.Forms;
using System;
using System.Windows.Input;
using System.Globalization;
using System.Windows.Controls;
using System.ComponentModel;
namespace Vallalia.Rechnungswesen
{
    /// <summary>
    /// Erweites Textbox Steuerelement zum Handling des Mausklicks und überschreiben des Wertes (für Maske Belegdatum)
    /// </summary>
    [DesignerCategory("Code") ]
    [Description("Erweites Textbox Steuerelement zum Handling des Mausklicks und überschreiben des Wertes (für Maske Belegdatum)")]
    public class ExtendedDateTextBoxControl : ExtendedTextBoxControl
    {

        /// <summary>
        /// Zeichen eingeben, Text überschreiben und Cursor positionieren
        /// </summary>
        /// <param name="e"></param>
        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            // The base class runs first; if it has already handled the key, nothing is
            // overwritten.
            base.OnKeyPress(e);

            if (!e.Handled)
            {
                // Backspace, Return, '+' and other control characters are left to default
                // handling; only printable keys in an editable box are overwritten.
                if (!this.ReadOnly && e.KeyChar != (char)Keys.Back && e.KeyChar != (char)Keys.Return && e.KeyChar != '+' && !char.IsControl(e.KeyChar))
                {
                    int s = this.SelectionStart;

                    // At or past the end the character is appended; otherwise it replaces the one
                    // at the caret. For Text 010124 with the caret at 2, typing 5 gives 015124 and
                    // moves the caret to 3. Any selection length is ignored.
                    if (s >= this.Text.Length)
                        this.Text += e.KeyChar.ToString();
                    else
                    {
                        char[] xy = this.Text.ToCharArray();
                        xy[s] = e.KeyChar;
                        this.Text = new string(xy);
                    }

                    this.SelectionStart = s + 1;
                    // Marking the key as handled stops the control from also inserting it.
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Datum validierung
        /// </summary>
        /// <param name="emptyTextIsValidDate">Leere eingabe ist zulässig?</param>
        /// <returns>Text ist valides datum</returns>
        public bool IsTextValidDate(bool emptyTextIsValidDate)
        {
            if (emptyTextIsValidDate && string.IsNullOrEmpty(this.Text))
                return true;
            else if (string.IsNullOrEmpty(this.Text))
                return false;

            DateTime dt;

            // Accepts day, month and year with or without dots and with a two- or four-digit year,
            // e.g. 010124 or 01.01.2024. A null provider means the current culture is used.
            if (System.DateTime.TryParseExact(this.Text, new[] { "ddMMyy", "dd.MM.yy", "ddMMyyyy", "dd.MM.yyyy" }, null, System.Globalization.DateTimeStyles.None, out dt))
                return true;
            // For 5 or 7 characters starting with 1 to 9, the first character becomes a literal in
            // the format, so only the month and year are parsed. For example, 50124 is tested
            // against 5MMyy.
            if ((this.Text.Length == 5 || this.Text.Length == 7)
                && (this.Text[0] >= '1' && this.Text[0] <= '9')
                && System.DateTime.TryParseExact(this.Text, new[] { this.Text[0] + "MMyy", this.Text[0] + "MMyyyy" }, null, System.Globalization.DateTimeStyles.None, out dt))
                return true;

            return false;
        }

        protected override void OnValidating(CancelEventArgs e)
        {
            base.OnValidating(e);

            // Empty or read-only text is not checked; invalid text cancels validation, so focus
            // stays in the box.
            if (!e.Cancel && !this.ReadOnly && !string.IsNullOrEmpty(this.Text))
                e.Cancel = !this.IsTextValidDate(true);
        }
    }
}
