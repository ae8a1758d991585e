using System;
using System.Globalization;
using System.Windows.Forms;

namespace Vallalia.FakturaLib.Component
{
    /// <summary>Text box that takes only the characters of its input type and reports the keys Add, Esc and F5
    /// as events where it is told to catch them.</summary>
    public class ExtendedTextBox : TextBox
    {
        public ExtendedTextBox()
        {
        }

        public ExtendedTextBox(System.ComponentModel.IContainer container) : this()
        {
            container?.Add(this);
        }

        public enum InputType { String, Decimal, Time }

        public InputType Input { get; set; }

        /// <summary>Puts the cursor behind the text when the box gets the focus.</summary>
        public bool CursorsEndOfText { get; set; }

        public bool CatchAddKey { get; set; }
        public bool CatchEscKey { get; set; }
        public bool CatchF5Key { get; set; }

        public event EventHandler KeyAddKeyDown;
        public event EventHandler KeyEscKeyDown;
        public event EventHandler KeyF5KeyDown;

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == Keys.Add && CatchAddKey) { KeyAddKeyDown?.Invoke(this, System.EventArgs.Empty); return true; }
            if (keyData == Keys.Escape && CatchEscKey) { KeyEscKeyDown?.Invoke(this, System.EventArgs.Empty); return true; }
            if (keyData == Keys.F5 && CatchF5Key) { KeyF5KeyDown?.Invoke(this, System.EventArgs.Empty); return true; }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        protected override void OnEnter(System.EventArgs e)
        {
            base.OnEnter(e);
            if (CursorsEndOfText) { SelectionStart = TextLength; SelectionLength = 0; }
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            if (!char.IsControl(e.KeyChar))
            {
                if (Input == InputType.Decimal)
                    e.Handled = !char.IsDigit(e.KeyChar) && e.KeyChar != '-' && e.KeyChar.ToString() != CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
                else if (Input == InputType.Time)
                    e.Handled = !char.IsDigit(e.KeyChar) && e.KeyChar != ':';
            }
            base.OnKeyPress(e);
        }
    }
}
