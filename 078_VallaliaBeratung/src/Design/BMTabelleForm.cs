/*
 * Shows one table of a Baustein in a TabellenViewerControl, calculates it when the form is shown,
 * and reports through DialogResult whether the table should be loaded into the report again.
 * OnShown sets up the viewer with the Baustein's drive and client values and then calculates the
 * table. The CalcTabelle handler loads the tables the viewer asks for through the Baustein's BM
 * manager. On closing, the Tabelle property is replaced by the viewer's table with the same
 * TabelleNr, and then the viewer is emptied. Callers should therefore read Tabelle after the
 * dialog has closed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Vallalia.Beratung.Wrapper;
using Vallalia.Common;

namespace Vallalia.Beratung.Design
{
    internal class BMTabelleForm : PositionedForm
    {
        private Baustein baustein;
        private Tabelle tabelle;
        private bool mitAusw;
        /// <summary>
        /// Set by both buttons so that OnFormClosing skips the reload question. Closing through the
        /// window frame leaves it false.
        /// </summary>
        private bool isButtonClose;


        public BMTabelleForm(Baustein baustein, Tabelle tabelle, bool mitAusw)
        {
            InitializeComponent();
            this.baustein = baustein;
            this.tabelle = tabelle;
            this.mitAusw = mitAusw;
        }

        internal Tabelle Tabelle 
        {
            get { return tabelle; }
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            this.Cursor = Cursors.WaitCursor;
            // Any failure during setup or calculation is shown to the user and closes the form.
            // The cursor is reset in every case.
            try
            {
                this.tabellenViewerControl.Init(baustein.VallaliaLw, baustein.GetBMManager().ClsWerteMandant, true);
                this.tabellenViewerControl.ShowTabelleAndCalc(tabelle, baustein.GetBMManager().GetBMCalcSettings(tabelle.TabelleNr, mitAusw));
            }
            catch (Exception ex)
            {
                ExceptionHandler.Show(this, ex);
                this.Close();
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            base.OnFormClosing(e);
            // Only closes not started by a button ask the question. Yes sets DialogResult to OK;
            // No leaves the current result as it is.
            if (!e.Cancel && !isButtonClose )
            {
                DialogResult res = MessageBox.Show(this,
                    "Möchten Sie die Tabelle neu in den Bericht reinladen?",
                    "Tabelle neu reinladen?", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (res == DialogResult.Yes)
                    this.DialogResult = DialogResult.OK;
            }
            // die Tabelle holen die in dem TabellenKontrole ist
            // gescrollt und die ist immer die newst hier
            if (!e.Cancel)
            {
                // The viewer's table list is read before RemoveTabellen empties it. The first
                // table with a matching number ends the search. It replaces the field only when
                // its RefObject is a different reference. If no table matches, the original table
                // is kept.
                List<Tabelle> tabellen =  this.tabellenViewerControl.GetTabellenAll();
                foreach (Tabelle tab in tabellen)
                {
                    if (tab.TabelleNr == tabelle.TabelleNr)
                    {
                        if (tab.RefObject != tabelle.RefObject)
                            tabelle = tab;
                        break;
                    }
                }
                tabellenViewerControl.RemoveTabellen();
            }
        }

        private void tabellenViewerControl_CalcTabelle(object sender, CalcTabelleEventArgs e)
        {
            // If the manager returns null, the event arguments are left untouched.
            Tabelle tab = baustein.GetBMManager().LoadBMTabelle(e.Tabelle, e.Herkunft);
            if (tab != null)
                e.SetTabelleToCalc(tab);
        }

        private void beendenBn_Click(object sender, EventArgs e)
        {
            this.isButtonClose = true;
            // Beenden closes without setting DialogResult.
            this.Close();
        }

        private void ueberBn_Click(object sender, EventArgs e)
        {
            this.isButtonClose = true;
            // Übernehmen sets OK, which tells the caller to take the table over.
            this.DialogResult = DialogResult.OK;
            this.Close();
        }


        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                tabellenViewerControl.RemoveTabellen();
                // Clearing the references after removing the viewer's tables lets a disposed form
                // hold no Baustein or Tabelle.
                baustein = null;
                tabelle = null;
            }
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


        private System.ComponentModel.IContainer components = null;

		private void InitializeComponent() {
			this.tabellenViewerControl = new Vallalia.Beratung.Wrapper.TabellenViewerControl();
			this.tabellenViewerToolStrip = new Vallalia.Beratung.Wrapper.TabellenViewerToolStrip();
			this.panel1 = new System.Windows.Forms.Panel();
			this.ueberBn = new System.Windows.Forms.Button();
			this.beendenBn = new System.Windows.Forms.Button();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// tabellenViewerControl
			// 
			this.tabellenViewerControl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tabellenViewerControl.Location = new System.Drawing.Point(0, 23);
			this.tabellenViewerControl.Name = "tabellenViewerControl";
			this.tabellenViewerControl.Size = new System.Drawing.Size(805, 453);
			this.tabellenViewerControl.TabIndex = 0;
			this.tabellenViewerControl.Text = "tabellenViewerControl1";
			this.tabellenViewerControl.CalcTabelle += new System.EventHandler<Vallalia.Beratung.Wrapper.CalcTabelleEventArgs>(this.tabellenViewerControl_CalcTabelle);
			// 
			// tabellenViewerToolStrip
			// 
			this.tabellenViewerToolStrip.Dock = System.Windows.Forms.DockStyle.Top;
			this.tabellenViewerToolStrip.Location = new System.Drawing.Point(0, 0);
			this.tabellenViewerToolStrip.Name = "tabellenViewerToolStrip";
			this.tabellenViewerToolStrip.Size = new System.Drawing.Size(805, 23);
			this.tabellenViewerToolStrip.TabellenViewer = this.tabellenViewerControl;
			this.tabellenViewerToolStrip.TabIndex = 1;
			this.tabellenViewerToolStrip.Text = "tabellenViewerToolStrip1";
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.ueberBn);
			this.panel1.Controls.Add(this.beendenBn);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panel1.Location = new System.Drawing.Point(0, 476);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(805, 37);
			this.panel1.TabIndex = 2;
			// 
			// ueberBn
			// 
			this.ueberBn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.ueberBn.Location = new System.Drawing.Point(614, 6);
			this.ueberBn.Name = "ueberBn";
			this.ueberBn.Size = new System.Drawing.Size(98, 23);
			this.ueberBn.TabIndex = 1;
			this.ueberBn.Text = "Übernehmen";
			this.ueberBn.UseVisualStyleBackColor = true;
			this.ueberBn.Click += new System.EventHandler(this.ueberBn_Click);
			// 
			// beendenBn
			// 
			this.beendenBn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.beendenBn.Location = new System.Drawing.Point(718, 6);
			this.beendenBn.Name = "beendenBn";
			this.beendenBn.Size = new System.Drawing.Size(75, 23);
			this.beendenBn.TabIndex = 0;
			this.beendenBn.Text = "Beenden";
			this.beendenBn.UseVisualStyleBackColor = true;
			this.beendenBn.Click += new System.EventHandler(this.beendenBn_Click);
			// 
			// BMTabelleForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(805, 513);
			this.Controls.Add(this.tabellenViewerControl);
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.tabellenViewerToolStrip);
			this.MinimumSize = new System.Drawing.Size(500, 360);
			this.Name = "BMTabelleForm";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Beratungsmanager Tabelle";
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);

        }
		private TabellenViewerControl tabellenViewerControl;
		private TabellenViewerToolStrip tabellenViewerToolStrip;
		private Panel panel1;
		private Button ueberBn;
		private Button beendenBn;
    }
}
