using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Vallalia.Common;
using Vallalia.Stamm;

namespace DrariRia.Design
{
    /// <summary>
    /// Edits the row names of one of the two character selections of the address database (Selektion 1 or 2; row n names
    /// the n-th character of the address's selection string), written from its caller EditPersonControl. The rows of the
    /// other selection stay; OK saves the whole list (SelektionbezeichnungManager) and hands it back in
    /// <see cref="Selektionsauswahl"/>. // guess: the layout
    /// </summary>
    internal class EditSelektionsDialog : Form
    {
        private readonly string _laufwerk;
        private readonly short _selektion;
        private readonly List<Selektionbezeichnung> _andere;
        private readonly DataGridView grid;

        public EditSelektionsDialog(string laufwerk, IEnumerable<Selektionbezeichnung> selektionen, short selektion)
        {
            _laufwerk = laufwerk ?? throw new ArgumentNullException(nameof(laufwerk));
            _selektion = selektion;
            var alle = (selektionen ?? Enumerable.Empty<Selektionbezeichnung>()).ToList();
            _andere = alle.Where(s => s.Selektion != selektion).ToList();

            Text = "Selektion " + selektion + " bearbeiten";
            Font = System.Drawing.SystemFonts.MessageBoxFont;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            ShowInTaskbar = false;
            Size = new System.Drawing.Size(420, 420);

            grid = new DataGridView { Dock = DockStyle.Fill, AllowUserToAddRows = true, AllowUserToDeleteRows = true, AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill };
            grid.Columns.Add(new DataGridViewTextBoxColumn { Name = "Bezeichnung", HeaderText = "Bezeichnung (je Stelle)", MaxInputLength = 50 });
            foreach (Selektionbezeichnung sel in alle.Where(s => s.Selektion == selektion).OrderBy(s => s.RowIndex))
                grid.Rows.Add(sel.Bezeichnung);

            var okButton = new Button { Text = "OK", AutoSize = true };
            okButton.Click += OkButton_Click;
            var cancelButton = new Button { Text = "Abbrechen", AutoSize = true, DialogResult = DialogResult.Cancel };
            var buttons = new FlowLayoutPanel { FlowDirection = FlowDirection.RightToLeft, AutoSize = true, Dock = DockStyle.Bottom };
            buttons.Controls.Add(cancelButton);
            buttons.Controls.Add(okButton);
            Controls.Add(grid);
            Controls.Add(buttons);
            CancelButton = cancelButton;
        }

        /// <summary>The whole list as saved (both selections; after OK).</summary>
        public List<Selektionbezeichnung> Selektionsauswahl { get; private set; } = new List<Selektionbezeichnung>();

        private void OkButton_Click(object sender, EventArgs e)
        {
            var liste = new List<Selektionbezeichnung>(_andere);
            short rowIndex = 0;
            foreach (DataGridViewRow row in grid.Rows)
            {
                if (row.IsNewRow)
                    continue;
                // RowIndex is 1-based: row n names the n-th character of the selection string.
                liste.Add(new Selektionbezeichnung(Convert.ToString(row.Cells[0].Value) ?? string.Empty, ++rowIndex, _selektion));
            }
            try
            {
                Cursor = Cursors.WaitCursor;
                SelektionbezeichnungManager.SaveSelektionen(_laufwerk, liste);
                Selektionsauswahl = liste.OrderBy(s => s.Selektion).ThenBy(s => s.RowIndex).ToList();
                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception ex)
            {
                ExceptionHandler.Show(this, ex);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }
    }
}
