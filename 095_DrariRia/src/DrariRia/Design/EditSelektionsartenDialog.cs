using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Vallalia.Common;
using Vallalia.Stamm;

namespace DrariRia.Design
{
    /// <summary>
    /// Edits the names of the address selection kinds of the address database (number and name), written from its caller
    /// EditPersonControl (the button beside the address kinds). OK saves the whole list (AdressenSelektionManager) and
    /// hands it back in <see cref="Selektionsauswahl"/>. // guess: the layout
    /// </summary>
    internal class EditSelektionsartenDialog : Form
    {
        private readonly string _laufwerk;
        private readonly DataGridView grid;

        public EditSelektionsartenDialog(string laufwerk, IEnumerable<AdressenSelektion> selektionen)
        {
            _laufwerk = laufwerk ?? throw new ArgumentNullException(nameof(laufwerk));
            Text = "Adressarten bearbeiten";
            Font = System.Drawing.SystemFonts.MessageBoxFont;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            ShowInTaskbar = false;
            Size = new System.Drawing.Size(420, 420);

            grid = new DataGridView { Dock = DockStyle.Fill, AllowUserToAddRows = true, AllowUserToDeleteRows = true, AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill };
            grid.Columns.Add(new DataGridViewTextBoxColumn { Name = "Nummer", HeaderText = "Nr.", ValueType = typeof(uint), FillWeight = 20 });
            grid.Columns.Add(new DataGridViewTextBoxColumn { Name = "Bezeichnung", HeaderText = "Bezeichnung", MaxInputLength = 50 });
            foreach (AdressenSelektion sel in selektionen ?? Enumerable.Empty<AdressenSelektion>())
                grid.Rows.Add(sel.Nummer, sel.Bezeichnung);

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

        /// <summary>The list as saved, ordered by number (after OK).</summary>
        public List<AdressenSelektion> Selektionsauswahl { get; private set; } = new List<AdressenSelektion>();

        private void OkButton_Click(object sender, EventArgs e)
        {
            var liste = new List<AdressenSelektion>();
            foreach (DataGridViewRow row in grid.Rows)
            {
                if (row.IsNewRow || row.Cells[0].Value == null)
                    continue;
                uint nummer = Convert.ToUInt32(row.Cells[0].Value);
                if (liste.Any(s => s.Nummer == nummer))
                {
                    MessageBox.Show(this, "Die Nummer " + nummer + " ist doppelt vergeben.", Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                liste.Add(new AdressenSelektion(nummer, Convert.ToString(row.Cells[1].Value) ?? string.Empty));
            }
            try
            {
                Cursor = Cursors.WaitCursor;
                AdressenSelektionManager.SaveSelektionen(_laufwerk, liste);
                Selektionsauswahl = liste.OrderBy(s => s.Nummer).ToList();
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
