/*
 * Lets the user enter a value for each stop in a dictionary and writes those values into the
 * matching text fields of a text control. OnShown builds one grid row per dictionary key, stores
 * the key in the row's Tag, and picks the value cell by the stop's format: a prefilled date, a
 * Ja/Nein combo box or plain text. CellEndEdit rewrites typed dates to dd.MM.yyyy as they are
 * entered. btnOk_Click gathers the values by Tag, replaces the text of each qualifying field and
 * ends the dialog with OK.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using Vallalia.Beratung;
using Vallalia.Beratung.Editable;

namespace Vallalia.Kanzlei.Text
{
    internal class StopFiller : Form
    {
        private System.ComponentModel.IContainer components = null;

        private Button btnOk;
        private DataGridView dataGrid;
        private DataGridViewTextBoxColumn Stop;
        private DataGridViewTextBoxColumn Wert;

        private readonly string laufwerk;
        /// <summary>
        /// Keyed by stop identifier; the same keys become row tags and are looked up again in
        /// CellEndEdit, so rows and entries must stay in step.
        /// </summary>
        private Dictionary<string, Bausteintext> stops;
        private VallaliaTextControl textControl;

        public StopFiller(string laufwerk, Dictionary<string, Bausteintext> stops, VallaliaTextControl textControl)
        {
            InitializeComponent();
            this.Font = System.Drawing.SystemFonts.MessageBoxFont;
            this.laufwerk = laufwerk;
            this.stops = stops;
            this.textControl = textControl;
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            foreach (var s in stops.Keys)
            {
                // Rows are added only here, since AllowUserToAddRows is false, so every row
                // carries a key in its Tag.
                var rowIndex = dataGrid.Rows.Add();
                var row = dataGrid.Rows[rowIndex];
                var esb = new BausteinEditableStop(stops[s], laufwerk);
                // Falls back to the literal "Stop" when the stop has no paragraph title.
                row.Cells[0].Value = string.IsNullOrEmpty(esb.ParaTitel) ? "Stop": esb.ParaTitel;
                row.Tag = s;
                switch (esb.StopFormat)
                {
                    // Date stops start out holding today's date in the same dd.MM.yyyy form that
                    // CellEndEdit produces.
                    case StopFormatTypes.DateTime:
                        if (row.Cells[1].Value == null)
                            row.Cells[1].Value = DateTime.Today.ToString("dd.MM.yyyy");
                        break;

                    // Yes/no stops swap the text cell for a combo box whose empty first item
                    // leaves the value unset.
                    case StopFormatTypes.Boolean:
                        var value = new DataGridViewComboBoxCell();
                        value.Items.Add(string.Empty);
                        value.Items.Add("Ja");
                        value.Items.Add("Nein");
                        row.Cells[1] = value;
                        break;
                }
            }
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            var values = new Dictionary<string, string>();
            foreach (DataGridViewRow row in dataGrid.Rows)
            {
                // Tag holds the key set in OnShown; values stored under these keys are matched
                // against field text below.
                var key = row.Tag.ToString();
                var value = row.Cells[1].Value == null? "": row.Cells[1].Value.ToString();
                if (!values.ContainsKey(key))
                {
                    values.Add(key, value);
                }
                else
                {
                    values[key] = value;
                }
            }
            // If the Stop shortcut cannot be found, no field is changed, but the dialog still
            // closes with OK.
            var stopKuerzelCollection = new BausteinKuerzelCollection(laufwerk, false);
            BausteinKuerzelBase stopKuerzel;
            if (stopKuerzelCollection.TryGetKuerzel(BausteinKuerzelTyp.Stop.Nummer, out stopKuerzel))
            {
                // Rebuilt with the true flag and given the Stop shortcut found above, then used to
                // resolve field names.
                stopKuerzelCollection = new BausteinKuerzelCollection(laufwerk, true);
                stopKuerzelCollection.Add(stopKuerzel);
                foreach (TXTextControl.TextField field in textControl.ExtendedTextFields)
                {
                    Bausteintext baustein;
                    // A field is filled only when its name resolves to a Stop-type text block and
                    // its current text equals a stop key, so a field whose text was already
                    // replaced no longer matches.
                    if (Baustein.TryGetBaustein(field.Name, stopKuerzelCollection, TextTyp.Unknown, out baustein) &&
                        baustein.Objekt.Typ == BausteinKuerzelTyp.Stop && values.ContainsKey(field.Text))
                    {
                        field.Text = values[field.Text];
                    }
                }

            }
            // Setting DialogResult on a modal form also closes it.
            DialogResult = System.Windows.Forms.DialogResult.OK;
        }

        private void dataGrid_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            // Only the value column matters; the title column is read-only.
            if (e.ColumnIndex != 1)
                return;
            var stop = dataGrid.Rows[e.RowIndex].Tag as string;
            if (string.IsNullOrEmpty(stop))
                return;
            Bausteintext stopText;
            if (!stops.TryGetValue(stop, out stopText))
                return;
            var cell = dataGrid[e.ColumnIndex, e.RowIndex];
            var esb = new Beratung.Editable.BausteinEditableStop(stopText, laufwerk);
            // Concatenation turns a null value into an empty string, which leaves the cell
            // untouched.
            var s = "" + cell.Value;
            if (string.IsNullOrEmpty(s))
                return;

            DateTime datum;
            // Accepts compact and dotted input with two- or four-digit years, e.g. six digits in
            // ddMMyy come back with dots and a four-digit year; a null provider means the current
            // culture, and text matching no pattern stays as typed.
            if (esb.StopFormat == StopFormatTypes.DateTime &&
                DateTime.TryParseExact(s,
                    new string[] { "ddMMyy", "ddMMyyyy", "dd.MM.yy", "dd.MM.yyyy" }, null,
                    System.Globalization.DateTimeStyles.None, out datum))
                cell.Value = datum.ToString("dd.MM.yyyy");
        }

        #region Vom Designer generierter Code

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.btnOk = new System.Windows.Forms.Button();
            this.dataGrid = new System.Windows.Forms.DataGridView();
            this.Stop = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Wert = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.dataGrid)).BeginInit();
            this.SuspendLayout();
            // 
            // btnOk
            // 
            this.btnOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOk.Location = new System.Drawing.Point(521, 369);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(75, 23);
            this.btnOk.TabIndex = 1;
            this.btnOk.Text = "Ok";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // dataGrid
            // 
            this.dataGrid.AllowUserToAddRows = false;
            this.dataGrid.AllowUserToDeleteRows = false;
            this.dataGrid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dataGrid.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dataGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Stop,
            this.Wert});
            this.dataGrid.Location = new System.Drawing.Point(12, 12);
            this.dataGrid.Name = "dataGrid";
            this.dataGrid.RowHeadersVisible = false;
            this.dataGrid.Size = new System.Drawing.Size(584, 351);
            this.dataGrid.TabIndex = 2;
            this.dataGrid.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGrid_CellEndEdit);
            // 
            // Stop
            // 
            this.Stop.HeaderText = "Stop";
            this.Stop.Name = "Stop";
            this.Stop.ReadOnly = true;
            // 
            // Wert
            // 
            this.Wert.HeaderText = "Wert";
            this.Wert.Name = "Wert";
            // 
            // StopFiller
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(608, 404);
            this.Controls.Add(this.dataGrid);
            this.Controls.Add(this.btnOk);
            this.Name = "StopFiller";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Stop";
            ((System.ComponentModel.ISupportInitialize)(this.dataGrid)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
