using System;
using System.Collections.Generic;
using System.Windows.Forms;
using TXTextControl;

namespace Vallalia.Kanzlei.Text.Tx20
{
    /// <summary>
    /// Asks the values of the stops of a letter, one row per stop, and on OK writes each value into
    /// the text fields that still show the stop's key.
    /// </summary>
    internal class StopFiller : Form
    {
        private readonly Dictionary<string, IBausteintext> stops;
        private readonly Dictionary<string, string> stopValues;
        private readonly ITextControlBase textControl;
        private readonly DataGridView dataGrid;

        public StopFiller(IBaustein baustein, Dictionary<string, IBausteintext> stops, Dictionary<string, string> stopValues, ITextControlBase textControl)
        {
            this.stops = stops;
            this.stopValues = stopValues;
            this.textControl = textControl;

            Text = "Stops";
            Font = System.Drawing.SystemFonts.MessageBoxFont;
            StartPosition = FormStartPosition.CenterParent;
            dataGrid = new DataGridView
            {
                Dock = DockStyle.Fill,
                AllowUserToAddRows = false,
                AllowUserToDeleteRows = false,
                AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill,
                RowHeadersVisible = false,
            };
            dataGrid.Columns.Add(new DataGridViewTextBoxColumn { HeaderText = "Stop", ReadOnly = true });
            dataGrid.Columns.Add(new DataGridViewTextBoxColumn { HeaderText = "Wert" });
            var ok = new Button { Text = "OK", Dock = DockStyle.Bottom };
            ok.Click += (s, e) => Apply();
            Controls.Add(dataGrid);
            Controls.Add(ok);
            AcceptButton = ok;
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            foreach (var pair in stops)
            {
                var row = dataGrid.Rows[dataGrid.Rows.Add()];
                row.Tag = pair.Key;
                row.Cells[0].Value = string.IsNullOrEmpty(pair.Value.StopTitle) ? "Stop" : pair.Value.StopTitle;
                stopValues.TryGetValue(pair.Key, out string value);
                if (pair.Value.IsStopBoolean)
                {
                    var cell = new DataGridViewComboBoxCell();
                    cell.Items.Add(string.Empty);
                    cell.Items.Add("Ja");
                    cell.Items.Add("Nein");
                    row.Cells[1] = cell;
                    if (!cell.Items.Contains(value ?? string.Empty)) value = string.Empty;
                }
                else if (pair.Value.IsStopDateTime && string.IsNullOrEmpty(value))
                {
                    value = DateTime.Today.ToString("dd.MM.yyyy");
                }
                row.Cells[1].Value = value ?? string.Empty;
            }
        }

        /// <summary>Takes the values of the rows and writes them into the stop fields.</summary>
        internal void Apply()
        {
            foreach (DataGridViewRow row in dataGrid.Rows)
            {
                stopValues[(string)row.Tag] = row.Cells[1].Value == null ? string.Empty : row.Cells[1].Value.ToString();
            }
            foreach (TextField field in textControl.ExtendedTextFields)
            {
                if (field.Text != null && stopValues.TryGetValue(field.Text, out string value))
                {
                    field.Text = value;
                }
            }
            DialogResult = DialogResult.OK;
        }
    }
}
