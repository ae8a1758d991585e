using System;
using System.Windows.Forms;

namespace Vallalia.FakturaLib.Component
{
    /// <summary>Date picker that reports the Add key as an event.</summary>
    public class ExtendedDatetimePicker : DateTimePicker
    {
        public ExtendedDatetimePicker()
        {
        }

        public ExtendedDatetimePicker(System.ComponentModel.IContainer container) : this()
        {
            container?.Add(this);
        }

        public event EventHandler KeyAddKeyDown;

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == Keys.Add) { KeyAddKeyDown?.Invoke(this, System.EventArgs.Empty); return true; }
            return base.ProcessCmdKey(ref msg, keyData);
        }
    }
}
