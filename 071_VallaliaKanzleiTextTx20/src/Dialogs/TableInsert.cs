using System;
using System.Drawing;
using System.Windows.Forms;

namespace Vallalia.Kanzlei.Text.Tx20.Dialogs
{
    /// <summary>
    /// Asks for the number of rows and columns and inserts a table of that size at the input position
    /// (InternalTextControl.TableInsertDialog).
    /// </summary>
    internal class TableInsert : Form
    {
        private readonly InternalTextControl textControl;
        private readonly NumericUpDown nudZeilen = new NumericUpDown { Minimum = 1, Maximum = 99, Value = 2, Location = new Point(100, 12), Width = 60 };
        private readonly NumericUpDown nudSpalten = new NumericUpDown { Minimum = 1, Maximum = 63, Value = 2, Location = new Point(100, 40), Width = 60 };

        public TableInsert(InternalTextControl textControl)
        {
            if (textControl == null)
                throw new ArgumentNullException(nameof(textControl));
            this.textControl = textControl;

            Font = SystemFonts.MessageBoxFont;
            Text = "Tabelle einfügen";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = MaximizeBox = ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(260, 110);

            var btnOk = new Button { Text = "OK", Location = new Point(92, 74), Width = 75 };
            var btnCancel = new Button { Text = "Abbrechen", DialogResult = DialogResult.Cancel, Location = new Point(173, 74), Width = 75 };
            btnOk.Click += btnOk_Click;
            AcceptButton = btnOk;
            CancelButton = btnCancel;
            Controls.AddRange(new Control[]
            {
                new Label { Text = "Zeilen:", Location = new Point(12, 14), AutoSize = true }, nudZeilen,
                new Label { Text = "Spalten:", Location = new Point(12, 42), AutoSize = true }, nudSpalten,
                btnOk, btnCancel
            });
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            if (textControl.BlockedArea)
            {
                MessageBox.Show(this, "Sie befinden sich gerade in einem gesperrten Bausteinbereich, Tabelle kann nicht eingefügt werden.", "Gesperrter Bereich", MessageBoxButtons.OK, MessageBoxIcon.Information);
                Close();
            }
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            textControl.Tables.Add((int)nudZeilen.Value, (int)nudSpalten.Value);
            DialogResult = DialogResult.OK;
        }

        public static void ShowDialog(IWin32Window owner, InternalTextControl textControl)
        {
            using (var dlg = new TableInsert(textControl))
                dlg.ShowDialog(owner);
        }
    }
}
