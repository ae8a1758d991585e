using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace DrariRia.Import
{
    /// <summary>
    /// Lists the errors that <see cref="PersonImporter.CheckAdressen(IEnumerable{MandantenAdresse})"/> reports for the addresses
    /// of an import; on request with the error handling per address.
    /// </summary>
    public class FehlerControl : UserControl
    {
        private readonly DataGridView fehlerGrid;
        private readonly DataGridViewTextBoxColumn adresseColumn;
        private readonly DataGridViewTextBoxColumn fehlerColumn;
        private readonly DataGridViewComboBoxColumn handlingColumn;

        public FehlerControl()
        {
            adresseColumn = new DataGridViewTextBoxColumn { HeaderText = "Adresse", ReadOnly = true, Width = 150 };
            fehlerColumn = new DataGridViewTextBoxColumn { HeaderText = "Fehler", ReadOnly = true, AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill };
            handlingColumn = new DataGridViewComboBoxColumn { HeaderText = "Behandlung", Width = 110, ValueType = typeof(FehlerAuswahl), Visible = false };
            handlingColumn.Items.AddRange(FehlerAuswahl.Ignorieren, FehlerAuswahl.Ueberspringen);

            fehlerGrid = new DataGridView
            {
                Dock = DockStyle.Fill,
                AllowUserToAddRows = false,
                AllowUserToDeleteRows = false,
                RowHeadersVisible = false,
                SelectionMode = DataGridViewSelectionMode.FullRowSelect
            };
            fehlerGrid.Columns.AddRange(adresseColumn, fehlerColumn, handlingColumn);
            fehlerGrid.CellValueChanged += fehlerGrid_CellValueChanged;
            Controls.Add(fehlerGrid);
        }

        /// <summary>
        /// Whether the error handling column (<see cref="MandantenAdresse.FehlerHandling"/>) is shown.
        /// </summary>
        public bool VisibleFehlerHandling
        {
            get { return handlingColumn.Visible; }
            set { handlingColumn.Visible = value; }
        }

        /// <summary>
        /// Shows one row per error of an address; addresses without errors are left out.
        /// </summary>
        public void ShowFehler(IEnumerable<MandantenAdresse> adressen)
        {
            if (adressen == null)
                throw new ArgumentNullException(nameof(adressen));

            fehlerGrid.Rows.Clear();
            foreach (MandantenAdresse adresse in adressen)
            {
                foreach (string fehler in adresse.Fehler)
                {
                    int index = fehlerGrid.Rows.Add(adresse.Adresscode + " " + adresse.Name, fehler, adresse.FehlerHandling);
                    fehlerGrid.Rows[index].Tag = adresse;
                }
            }
        }

        private void fehlerGrid_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0 || e.ColumnIndex != handlingColumn.Index)
                return;

            if (fehlerGrid.Rows[e.RowIndex].Tag is MandantenAdresse adresse && fehlerGrid.Rows[e.RowIndex].Cells[e.ColumnIndex].Value is FehlerAuswahl auswahl)
                adresse.FehlerHandling = auswahl;
        }
    }
}
