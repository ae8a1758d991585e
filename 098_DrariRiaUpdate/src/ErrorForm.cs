using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace DrariRia.Update
{
    /// <summary>
    /// Lists the errors of an update run.
    /// </summary>
    internal class ErrorForm : Form
    {
        internal ErrorForm(IEnumerable<String> errors)
        {
            Text = "Fehler bei der Aktualisierung";
            Font = SystemFonts.MessageBoxFont;
            StartPosition = FormStartPosition.CenterParent;
            Size = new Size(600, 400);
            Button okBn = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
            ListBox list = new ListBox { Dock = DockStyle.Fill, HorizontalScrollbar = true };
            foreach (String error in errors)
            {
                list.Items.Add(error);
            }
            Controls.Add(list);
            Controls.Add(okBn);
            AcceptButton = okBn;
            CancelButton = okBn;
        }
    }
}
