/*
 * Shows the accounts of one capital development, equity or liabilities, in a read-only grid and
 * lets the user ask for accounts to be added or removed. Display must run first: it stores the
 * development and rebuilds every grid row from it, and until then the toolbar handlers return
 * without doing anything. The add and remove buttons change no data themselves. They raise
 * AddKonten or RemoveKonten, and only when the event args report Added or Removed does the form
 * redisplay the same development and raise KontenChanged. The mandant supplies the fiscal year's
 * chart of accounts, which is used for sorting and for account numbers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Vallalia.Common;
using Vallalia.Rechnungswesen;

namespace Vallalia.Rechnungswesen.KKE {
    
    
    class KKEKontenForm : PositionedForm {
        
        private KKEMandant mandant;
        
        /// <summary>
        /// The development currently shown; it stays null until Display runs, and the button
        /// handlers check for that.
        /// </summary>
        private KKEWertKapitalBase kapital;
        
        private IContainer components = null;
        
        private Common.Controls.ProfessionalFlexGrid grid;
        
        private Button beendenBn;
        
        private Common.Controls.ToolStripEx toolStripEx;
        
        private ToolStripButton addKtoStripBn;
        
        private ToolStripButton removeKtoStripBn;
        
        [Description("Das Ereignis wird ausgelöst wenn die Kontenzuordnung der angezeigten Entwicklung " +
            "geändert wurde")]
        public event EventHandler KontenChanged;
        
        [Description("Das Ereignis wird ausgelöst wenn der Button zum hinzufügen neuer Konten geklickt" +
            " wurde")]
        public event EventHandler<AddKontenEventArgs> AddKonten;
        
        [Description("Das Ereignis wird ausgelöst wenn der Button zum entfernen von Konten geklickt wu" +
            "rde")]
        public event EventHandler<RemoveKontenEventArgs> RemoveKonten;
        
        /// <summary>
        /// Setting CancelButton to the close button lets Escape close the dialog.
        /// </summary>
        public KKEKontenForm(KKEMandant mandant) {
            this.InitializeComponent();
            this.Font = SystemFonts.MessageBoxFont;
            this.CancelButton = this.beendenBn;
            this.mandant = mandant;
        }
        
        /// <summary>
        /// Yields the Sachkonto stored in each selected row's UserData; rows built from a null key
        /// are skipped, so they can never be passed on for removal.
        /// </summary>
        private IEnumerable<Sachkonto> SelectedKonten {
            get {
                foreach (C1.Win.C1FlexGrid.Row row in this.grid.Rows.Selected) {
                    Sachkonto sk = (row.UserData as Sachkonto);
                    if ((sk != null)) {
                        yield return sk;
                    }
                }
            }
        }

        /// <summary>
        /// The public overloads accept only equity or liability developments, check their arguments
        /// and forward to the shared private Display.
        /// </summary>
        public void Display(string bezeichnung, KKEWertEigenkapital entw) {
            if (string.IsNullOrEmpty(bezeichnung)) {
                throw new ArgumentException("Keine Bezeichnung angegeben.", "bezeichnung");
            }
            if ((entw == null)) {
                throw new ArgumentNullException("entw");
            }
            this.Display(bezeichnung, (KKEWertKapitalBase)entw);
        }
        
        public void Display(string bezeichnung, KKEWertFremdkapital entw) {
            if (string.IsNullOrEmpty(bezeichnung)) {
                throw new ArgumentException("Keine Bezeichnung angegeben.", "bezeichnung");
            }
            if ((entw == null)) {
                throw new ArgumentNullException("entw");
            }
            this.Display(bezeichnung, (KKEWertKapitalBase)entw);
        }
        
        private void Display(string bezeichnung, KKEWertKapitalBase kapital) {
            this.Text = bezeichnung;
            this.kapital = kapital;
            // Orders accounts by the chart of accounts when the fiscal year has one.
            SachkontoComparer skc = ((this.mandant.Wirtschaftsjahr.Kontenplan != null) 
                        ? new SachkontoComparer(this.mandant.Wirtschaftsjahr.Kontenplan, false) : new SachkontoComparer(false));
            List<KeyValuePair<Sachkonto, Kontowert>> tmp = new List<KeyValuePair<Sachkonto, Kontowert>>(this.kapital.Konten);
            // Entries with a Kontowert come before those without, and entries in the same group
            // are ordered by account. Example: x.Value null and y.Value set makes the first test
            // true and the second false, so the result is 1 and x goes after y.
            tmp.Sort(delegate(KeyValuePair<Sachkonto, Kontowert> x, KeyValuePair<Sachkonto, Kontowert> y) { return ((x.Value == null) || (y.Value != null)) ? (((x.Value != null) || (y.Value == null)) ? skc.Compare(x.Key, y.Key) : 1) : (-1); });
            this.grid.Redraw = false;
            // Drops all data rows and keeps the fixed header rows; Redraw is off so the grid does
            // not repaint for each added row.
            this.grid.Rows.Count = this.grid.Rows.Fixed;
            foreach (KeyValuePair<Sachkonto, Kontowert> kvp in tmp) {
                C1.Win.C1FlexGrid.Row row = this.grid.Rows.Add();
                row.UserData = kvp.Key;
                if ((kvp.Key == null)) {
                    // An entry without an account shows its KontoId between "!!!" markers and
                    // leaves the name column empty.
                    row["KtoNr"] = ("!!!" + ((kvp.Value != null) ? kvp.Value.KontoId.ToString() : string.Empty) + "!!!");
                }
                else {
                    string ktoNr = ((this.mandant.Wirtschaftsjahr.Kontenplan != null) 
                                    ? kvp.Key.GetKontonummer(this.mandant.Wirtschaftsjahr.Kontenplan.Nummer) : string.Empty);
                    // If there is no chart or it has no number for the account, the internal
                    // Nummer is shown in parentheses.
                    row["KtoNr"] = (string.IsNullOrEmpty(ktoNr) ? ("(" + kvp.Key.Nummer + ")") : ktoNr);
                    row["KtoBez"] = (!string.IsNullOrEmpty(kvp.Key.BezeichnungJAB) 
                                    ? kvp.Key.BezeichnungJAB : kvp.Key.BezeichnungFibu);
                }
                if ((kvp.Value != null)) {
                    row["EB"] = kvp.Value.EB;
                    row["JvzSoll"] = kvp.Value.JvzSoll;
                    row["JvzHaben"] = kvp.Value.JvzHaben;
                    // Net adjustment: UmbSoll 500 and UmbHaben 200 display as 300.
                    row["UMB"] = (kvp.Value.UmbSoll - kvp.Value.UmbHaben);
                    row["Saldo"] = kvp.Value.Saldo;
                }
            }
            this.grid.Redraw = true;
            // Resets the selection so that a selection from the previous content does not carry
            // over.
            this.grid.Select(-1, this.grid.Col);
            // The buttons are set again on every Display, because the same form can show
            // developments that differ in CanAddRemoveKonten.
            if (!this.kapital.CanAddRemoveKonten) {
                this.addKtoStripBn.Enabled = false;
                this.removeKtoStripBn.Enabled = false;
            }
            else {
                this.addKtoStripBn.Enabled = true;
                this.removeKtoStripBn.Enabled = true;
            }
        }
        
        private void beendenBn_Click(object sender, EventArgs e) {
            this.Close();
        }
        
        private void addKtoStripBn_Click(object sender, EventArgs e) {
            if (((this.kapital == null) 
                        || !this.kapital.CanAddRemoveKonten)) {
                return;
            }
            // Added starts false; the form only refreshes if a handler sets it.
            AddKontenEventArgs ea = new AddKontenEventArgs(this.mandant, this.kapital, false);
            this.OnAddKonten(ea);
            if (ea.Added) {
                // Redisplays with the current caption so that new accounts appear in sorted order.
                this.Display(this.Text, this.kapital);
                this.OnKontenChanged(EventArgs.Empty);
            }
        }
        
        private void removeKtoStripBn_Click(object sender, EventArgs e) {
            if (((this.kapital == null) 
                        || !this.kapital.CanAddRemoveKonten)) {
                return;
            }
            // Materializes the selection so an empty selection can return silently and the handler
            // gets a fixed list.
            List<Sachkonto> selKonten = new List<Sachkonto>(this.SelectedKonten);
            if ((selKonten.Count == 0)) {
                return;
            }
            if ((MessageBox.Show(this, "Möchten Sie die ausgewählten Konten entfernen?", "Konten entfernen?", MessageBoxButtons.YesNo, MessageBoxIcon.Question) 
                        != DialogResult.Yes)) {
                return;
            }
            RemoveKontenEventArgs ea = new RemoveKontenEventArgs(this.mandant, this.kapital, selKonten, false);
            this.OnRemoveKonten(ea);
            if (ea.Removed) {
                this.Display(this.Text, this.kapital);
                this.OnKontenChanged(EventArgs.Empty);
            }
        }
        
        /// <summary>
        /// Copying the delegate to a local means a handler that unsubscribes between the null check
        /// and the call cannot cause a null invocation.
        /// </summary>
        protected virtual void OnKontenChanged(EventArgs e) {
            EventHandler eh = this.KontenChanged;
            if ((eh != null)) {
                eh(this, e);
            }
        }
        
        protected virtual void OnAddKonten(AddKontenEventArgs e) {
            EventHandler<AddKontenEventArgs> eh = this.AddKonten;
            if ((eh != null)) {
                eh(this, e);
            }
        }
        
        protected virtual void OnRemoveKonten(RemoveKontenEventArgs e) {
            EventHandler<RemoveKontenEventArgs> eh = this.RemoveKonten;
            if ((eh != null)) {
                eh(this, e);
            }
        }
        
        protected override void Dispose(bool disposing) {
            if (disposing) {
                // Releases the references to mandant and development when the form is disposed.
                this.mandant = null;
                this.kapital = null;
            }
            if ((disposing && (this.components != null))) {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }
        
        /// <summary>
        /// The grid's columns and styles come from resources, and ListBox selection mode allows the
        /// several selected rows that SelectedKonten reads.
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(KKEKontenForm));
            this.grid = new Vallalia.Common.Controls.ProfessionalFlexGrid();
            this.beendenBn = new System.Windows.Forms.Button();
            this.toolStripEx = new Vallalia.Common.Controls.ToolStripEx();
            this.addKtoStripBn = new System.Windows.Forms.ToolStripButton();
            this.removeKtoStripBn = new System.Windows.Forms.ToolStripButton();
            ((System.ComponentModel.ISupportInitialize)(this.grid)).BeginInit();
            this.toolStripEx.SuspendLayout();
            this.SuspendLayout();
            // 
            // grid
            // 
            this.grid.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.grid.AllowEditing = false;
            this.grid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
                        | System.Windows.Forms.AnchorStyles.Left) 
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.grid.AutoGenerateColumns = false;
            this.grid.AutoResize = false;
            this.grid.ColumnInfo = resources.GetString("grid.ColumnInfo");
            this.grid.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
            this.grid.Location = new System.Drawing.Point(12, 28);
            this.grid.Name = "grid";
            this.grid.Rows.Count = 1;
            this.grid.Rows.DefaultSize = 17;
            this.grid.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.ListBox;
            this.grid.Size = new System.Drawing.Size(610, 173);
            this.grid.StyleInfo = resources.GetString("grid.StyleInfo");
            this.grid.TabIndex = 0;
            // 
            // beendenBn
            // 
            this.beendenBn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.beendenBn.Location = new System.Drawing.Point(547, 207);
            this.beendenBn.Name = "beendenBn";
            this.beendenBn.Size = new System.Drawing.Size(75, 23);
            this.beendenBn.TabIndex = 1;
            this.beendenBn.Text = "Beenden";
            this.beendenBn.UseVisualStyleBackColor = true;
            this.beendenBn.Click += new System.EventHandler(this.beendenBn_Click);
            // 
            // toolStripEx
            // 
            this.toolStripEx.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStripEx.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.addKtoStripBn,
            this.removeKtoStripBn});
            this.toolStripEx.Location = new System.Drawing.Point(0, 0);
            this.toolStripEx.Name = "toolStripEx";
            this.toolStripEx.Size = new System.Drawing.Size(634, 25);
            this.toolStripEx.TabIndex = 2;
            this.toolStripEx.Text = "toolStripEx1";
            // 
            // addKtoStripBn
            // 
            this.addKtoStripBn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.addKtoStripBn.Image = global::Vallalia.Rechnungswesen.Images.NewDocumentHS;
            this.addKtoStripBn.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.addKtoStripBn.Name = "addKtoStripBn";
            this.addKtoStripBn.Size = new System.Drawing.Size(23, 22);
            this.addKtoStripBn.Text = "Konto hinzufügen";
            this.addKtoStripBn.Click += new System.EventHandler(this.addKtoStripBn_Click);
            // 
            // removeKtoStripBn
            // 
            this.removeKtoStripBn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.removeKtoStripBn.Image = global::Vallalia.Rechnungswesen.Images.DeleteHS;
            this.removeKtoStripBn.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.removeKtoStripBn.Name = "removeKtoStripBn";
            this.removeKtoStripBn.Size = new System.Drawing.Size(23, 22);
            this.removeKtoStripBn.Text = "Konto entfernen";
            this.removeKtoStripBn.Click += new System.EventHandler(this.removeKtoStripBn_Click);
            // 
            // KKEKontenForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(634, 242);
            this.Controls.Add(this.toolStripEx);
            this.Controls.Add(this.beendenBn);
            this.Controls.Add(this.grid);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(650, 280);
            this.Name = "KKEKontenForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Wertentwicklung";
            ((System.ComponentModel.ISupportInitialize)(this.grid)).EndInit();
            this.toolStripEx.ResumeLayout(false);
            this.toolStripEx.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
