using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Vallalia.Import.Csv;
using Vallalia.Import.Csv.Gesellschafter;

namespace Vallalia.Import
{
    /// <summary>
    /// The CSV import of a client's partners (<see cref="CsvImporter"/>): the formula of each partner property over the file's
    /// columns (kept beside the file by <see cref="ImportSettings"/>), a check of all rows through
    /// <see cref="ImportGesellschafterManager.CreateImportGesellschafter"/> and, when no row has an error, the import through
    /// <see cref="ImportGesellschafterManager.SaveImportGesellschafter"/>.
    /// </summary>
    public class CsvImportGesellschafterForm : Form
    {
        private readonly string laufwerk;
        private readonly long mandantId;
        private readonly ImportSettings settings;
        private readonly DataGridView settingsGrid;
        private readonly ListBox resultList;
        private readonly Button importButton;
        private List<ImportGesellschafter> geprueft;
        private DrariRia.Mandant mandant;

        public CsvImportGesellschafterForm(string laufwerk, long mandantId, CsvFile csvFile)
        {
            this.laufwerk = laufwerk;
            this.mandantId = mandantId;
            settings = new ImportSettings(csvFile);
            Text = "Gesellschafter importieren - " + csvFile.FileName;
            StartPosition = FormStartPosition.CenterParent;
            Width = 760;
            Height = 560;

            settingsGrid = new DataGridView { Dock = DockStyle.Fill, AutoGenerateColumns = false, AllowUserToAddRows = false, AllowUserToDeleteRows = false };
            settingsGrid.Columns.Add(new DataGridViewTextBoxColumn { HeaderText = "Eigenschaft", ReadOnly = true, Width = 220 });
            settingsGrid.Columns.Add(new DataGridViewCheckBoxColumn { HeaderText = "Pflicht", ReadOnly = true, Width = 50 });
            settingsGrid.Columns.Add(new DataGridViewTextBoxColumn { HeaderText = "Formel", AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill });
            foreach (ImportSettings.PropertySettings item in settings.GetPropertiesSettings(PropertyBase.PropertyKind.Gesellschafter).OrderBy(p => p.Property.SortIndex))
            {
                int row = settingsGrid.Rows.Add(item.Property.Bezeichnung, item.Property.Required, item.FormulaSettings);
                settingsGrid.Rows[row].Tag = item;
            }
            settingsGrid.CellValueChanged += SettingsGrid_CellValueChanged;

            var spalten = new Label { Dock = DockStyle.Top, Height = 36, AutoEllipsis = true,
                Text = "Spalten: " + string.Join("; ", csvFile.Columns.Select(c => c.DisplayText)) };
            resultList = new ListBox { Dock = DockStyle.Bottom, Height = 160, HorizontalScrollbar = true };
            var pruefenButton = new Button { Text = "Prüfen", Width = 100 };
            pruefenButton.Click += PruefenButton_Click;
            importButton = new Button { Text = "Importieren", Width = 100, Enabled = false };
            importButton.Click += ImportButton_Click;
            var cancelButton = new Button { Text = "Abbrechen", DialogResult = DialogResult.Cancel, Width = 100 };
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 36, FlowDirection = FlowDirection.RightToLeft };
            buttons.Controls.Add(cancelButton);
            buttons.Controls.Add(importButton);
            buttons.Controls.Add(pruefenButton);
            Controls.Add(settingsGrid);
            Controls.Add(spalten);
            Controls.Add(resultList);
            Controls.Add(buttons);
            CancelButton = cancelButton;
        }

        private void SettingsGrid_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0 || e.ColumnIndex != 2)
                return;
            var item = (ImportSettings.PropertySettings)settingsGrid.Rows[e.RowIndex].Tag;
            item.FormulaSettings = Convert.ToString(settingsGrid.Rows[e.RowIndex].Cells[2].Value);
            // A changed formula needs a new check before the import.
            geprueft = null;
            importButton.Enabled = false;
        }

        private void PruefenButton_Click(object sender, EventArgs e)
        {
            try
            {
                settingsGrid.EndEdit();
                settings.WriteSettings();
                geprueft = ImportGesellschafterManager.CreateImportGesellschafter(laufwerk, settings, mandantId, out mandant);
                resultList.Items.Clear();
                bool fehler = false;
                for (int i = 0; i < geprueft.Count; i++)
                {
                    ImportGesellschafter zeile = geprueft[i];
                    fehler |= zeile.HighestResult == ImportResult.Results.Error;
                    foreach (ImportResult result in zeile.ImportResultsFlat)
                        resultList.Items.Add("Zeile " + (i + 1) + ": " + result);
                }
                resultList.Items.Add(geprueft.Count + " Gesellschafter geprüft" + (fehler ? ", Fehler verhindern den Import." : "."));
                importButton.Enabled = !fehler && geprueft.Count > 0;
            }
            catch (Exception ex)
            {
                Vallalia.Common.ExceptionHandler.Show(this, ex);
            }
        }

        private void ImportButton_Click(object sender, EventArgs e)
        {
            try
            {
                ImportGesellschafterManager.SaveImportGesellschafter(laufwerk, mandant, geprueft);
                DialogResult = DialogResult.OK;
            }
            catch (Exception ex)
            {
                Vallalia.Common.ExceptionHandler.Show(this, ex);
            }
        }
    }
}
