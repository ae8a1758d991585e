/*
 * Offers the most recent booking texts used on an account, up to 30, so one can be copied into a
 * booking. OnShown loads date and text pairs up to the end date of the fiscal year, filtered by
 * the booking's Typ and BetragTyp, and adds one grid row per pair. The Übernehmen button and a
 * double-click on the grid both run ueberBn_Click, which writes the chosen text straight into the
 * booking passed in. The caller sees the change on its own object after DialogResult.OK.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Vallalia.BusinessObjects;
using Vallalia.Common;

namespace Vallalia.Rechnungswesen.Maske
{
    /// <summary>
    /// Zeigt eine Liste der zuletzt verwendeten Buchungstexte im Zeitraum des Wirtschaftsjahres.
    /// </summary>
    internal class ListeBuchungstexteForm : Form
    {
        #region Class-Level-Felder

        private IBuchungBaseManagement management;
        /// <summary>
        /// The caller's booking, which ueberBn_Click changes directly; it is not a copy.
        /// </summary>
        private BuchungBilanzBase buchung;
        private long kontoId;

        #endregion

        #region Konstruktion und Destrucktion

        /// <summary>
        /// Initialisiert ein neues Objekt der ListeBuchungstexteForm-Klasse.
        /// </summary>
        /// <param name="management">Managementklasse für Buchungen.</param>
        /// <param name="buchung">Buchung für die Buchungstexte zu bearbeiten sind.</param>
        /// <param name="kontoId">Die Id des Kontos.</param>
        public ListeBuchungstexteForm(IBuchungBaseManagement management, BuchungBilanzBase buchung, long kontoId)
        {
            InitializeComponent();

            this.Font = SystemFonts.MessageBoxFont;

            this.AcceptButton = this.ueberBn;
            this.CancelButton = this.abbrBn;

            this.management = management;
            this.buchung = buchung;
            this.kontoId = kontoId;
        }

        /// <summary>
        /// Disposed das Objekt von der ListeBuchungstexteForm-Klasse.
        /// </summary>
        /// <param name="disposing">True wenn das Objekt disposed werden soll.</param>
        protected override void Dispose(Boolean disposing)
        {
            if (disposing)
            {
                this.management = null;
                this.buchung = null;
            }

            if (disposing && components != null)
                components.Dispose();

            base.Dispose(disposing);
        }

        #endregion

        #region Windows Form Designer generated code

        private IContainer components;
        private Common.Controls.ProfessionalFlexGrid grid;
		private Button abbrBn;
        private Button ueberBn;

        private void InitializeComponent()
        {
            global::System.ComponentModel.ComponentResourceManager springResources = new global::System.ComponentModel.ComponentResourceManager(typeof(ListeBuchungstexteForm));
            this.grid = new Common.Controls.ProfessionalFlexGrid();
            this.abbrBn = new System.Windows.Forms.Button();
            this.ueberBn = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.grid)).BeginInit();
            this.SuspendLayout();
            // 
            // grid
            // 
            this.grid.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.grid.AllowEditing = false;
            this.grid.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
            this.grid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grid.AutoGenerateColumns = false;
            this.grid.ColumnInfo = springResources.GetString("grid.ColumnInfo");
            this.grid.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
            this.grid.ExtendLastCol = true;
            this.grid.KeyActionEnter = C1.Win.C1FlexGrid.KeyActionEnum.None;
            this.grid.Location = new System.Drawing.Point(12, 12);
            this.grid.Name = "grid";
            this.grid.Rows.Count = 1;
            this.grid.Rows.DefaultSize = 17;
            this.grid.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.Row;
            this.grid.Size = new System.Drawing.Size(380, 209);
            this.grid.StyleInfo = springResources.GetString("grid.StyleInfo");
            this.grid.TabIndex = 0;
            this.grid.DoubleClick += new System.EventHandler(this.ueberBn_Click);
            // 
            // abbrBn
            // 
            this.abbrBn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.abbrBn.Location = new System.Drawing.Point(317, 227);
            this.abbrBn.Name = "abbrBn";
            this.abbrBn.Size = new System.Drawing.Size(75, 23);
            this.abbrBn.TabIndex = 2;
            this.abbrBn.Text = "Abbrechen";
            this.abbrBn.UseVisualStyleBackColor = true;
            this.abbrBn.Click += new System.EventHandler(this.abbrBn_Click);
            // 
            // ueberBn
            // 
            this.ueberBn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.ueberBn.Location = new System.Drawing.Point(216, 227);
            this.ueberBn.Name = "ueberBn";
            this.ueberBn.Size = new System.Drawing.Size(95, 23);
            this.ueberBn.TabIndex = 1;
            this.ueberBn.Text = "Übernehmen";
            this.ueberBn.UseVisualStyleBackColor = true;
            this.ueberBn.Click += new System.EventHandler(this.ueberBn_Click);
            // 
            // ListeBuchungstexteForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(404, 262);
            this.Controls.Add(this.ueberBn);
            this.Controls.Add(this.abbrBn);
            this.Controls.Add(this.grid);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(420, 300);
            this.Name = "ListeBuchungstexteForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Auswahl Buchungstexte zu Konto";
            ((System.ComponentModel.ISupportInitialize)(this.grid)).EndInit();
            this.ResumeLayout(false);

		}

        #endregion

        #region Overrides

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);

            this.Refresh();

            // Cursor auf Warten stellen
            this.Cursor = Cursors.WaitCursor;
            // Turning off redraw stops the grid repainting after each added row; the finally block
            // turns it back on, even on error.
            this.grid.Redraw = false;

            try
            {
                this.Text = "Auswahl Buchungstexte zu Konto " + this.management.GetDisplayKonto(this.kontoId, false);

                // The search runs up to the fiscal year end date and returns at most 30 entries.
                List<KeyValuePair<DateTime, String>> texte = this.management.LoadLastBuchungstexte(this.management.Wirtschaftsjahr.Endedatum, this.buchung.Typ, this.buchung.BetragTyp, this.kontoId, 30);

                foreach (KeyValuePair<DateTime, string> text in texte)
                {
                    // Row hinzufügen
                    C1.Win.C1FlexGrid.Row addedRow = this.grid.Rows.Add();
                    // The pair is kept in UserData so that ueberBn_Click reads the text back from
                    // the row itself, not from the cell values.
                    addedRow.UserData = text;

                    addedRow[0] = text.Key;
                    addedRow[1] = text.Value;
                }

                // With no texts, the button is disabled. Otherwise the first row after the fixed
                // rows is selected, so Enter accepts it at once.
                this.ueberBn.Enabled = texte.Count > 0;
                if (texte.Count > 0)
                    this.grid.Row = this.grid.Rows.Fixed;
            }
            catch (Exception ex)
            {
                ExceptionHandler.Show(this, ex);
                this.Close();
            }
            finally
            {
                this.grid.Redraw = true;
                this.Cursor = Cursors.Default;
            }
        }

        #endregion

        #region Ereignisbehandler

		private void abbrBn_Click(Object sender,EventArgs e)
        {
            this.Close();
        }

        private void ueberBn_Click(Object sender,EventArgs e)
        {
            // Double-click also lands here, even with the button disabled; a row without a pair in
            // UserData, such as a fixed row, fails the type check and brings up the message
            // instead.
            if (this.grid.Row > -1 && this.grid.Rows[this.grid.Row].UserData is KeyValuePair<DateTime, String>)
            {
                KeyValuePair<DateTime, String> kv = (KeyValuePair<DateTime, String>)this.grid.Rows[this.grid.Row].UserData;
                this.buchung.Zusatztext = kv.Value;
                // The id is reset to 0 whenever a text from the list is applied.
                this.buchung.TextbausteinId = 0;

                this.DialogResult = DialogResult.OK;
                this.Close();
            }
            else
                MessageBox.Show(this, "Keinen Buchungstext für die Übernahme ausgewählt.", "Keinen Buchungstext ausgewählt", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }
        #endregion
    }
}
