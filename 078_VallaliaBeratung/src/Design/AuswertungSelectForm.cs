/*
 * Shows a modal dialog in which the user picks one report (Auswertung) from a list loaded for the
 * given drive, optionally with one report preselected by its Guid. The constructor only stores
 * these arguments; OnShown fills the list and applies the preselection. The button handlers set
 * SelectedReport and close the form. "Keine" and cancel both leave SelectedReport null, so callers
 * must check DialogResult to tell them apart.
 */
#region Using Directives
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using Vallalia.Common;
using Vallalia.Beratung.Wrapper.Auswertungen;
#endregion

namespace Vallalia.Beratung.Design {
	/// <summary>
	/// Zusammenfassung für AuswertungSelectForm.
	/// </summary>
	internal class AuswertungSelectForm : PositionedForm {
		private readonly string laufwerk;

		// Parameter beim Start
		private Guid onStartSelectedAusw;

		// Ergebnis
		private ReportBaseEx selectedReport;

		#region Designer-Felder
		private Button abbrBn;
		private Button okBn;
		private Button keineBn;
		private ReportListControl reportListControl;

		private System.ComponentModel.IContainer components = null;
		#endregion

		#region Konstruktor
		/// <summary>
		/// Nothing is loaded here, so the form can open before the possibly slow load in OnShown.
		/// </summary>
		public AuswertungSelectForm(string laufwerk, Guid onStartSelectedAusw) {
			InitializeComponent();
			
			Font = System.Drawing.SystemFonts.MessageBoxFont;

			CancelButton = abbrBn;

			this.laufwerk							= laufwerk;
			this.onStartSelectedAusw = onStartSelectedAusw;
		}
		#endregion


		#region Selected ReportBase
		public ReportBaseEx SelectedReport {
			get { return selectedReport; }
		}
		#endregion


		#region OnShown
		protected override void OnShown(EventArgs e) {
			base.OnShown (e);
			
			// Paints the form before the blocking load, so it is not left blank while the wait
			// cursor shows.
			Refresh();

			try {
				Cursor = Cursors.WaitCursor;

				ReportBaseEx selectedAuswertung = null;

				reportListControl.Init(laufwerk, new ReportArgumentsAfaESt());
				using (ManagerPool mp = new ManagerPool(laufwerk)) {

					reportListControl.LoadAndDisplay(mp, new ArchivKennzeichnen[] { ArchivKennzeichnen.Vallalia, ArchivKennzeichnen.Kanzlei }, new ReportTypes[] {});
					
					// Guid.Empty means no preselection, so the extra load is skipped.
					if (onStartSelectedAusw != Guid.Empty) {

						using (ReportManager rm = new ReportManager(mp)) {
							selectedAuswertung = rm.LoadReport(onStartSelectedAusw);
						}
					}
				}

				// Applied after the pool is disposed; if no report was loaded, no entry is
				// preselected.
				if (selectedAuswertung != null)
					reportListControl.SelectedReportId = selectedAuswertung.Id;
			} catch (Exception ex) {
				ExceptionHandler.Show(this, ex);
				// On any load failure, the error is shown and the dialog closes without a selected
				// report.
				Close();
			} finally {
				Cursor = Cursors.Default;
			}
		}
		#endregion


		#region Button Klicks
		private void abbrBn_Click(object sender, EventArgs e) {
			selectedReport = null;
			Close();
		}


		/// <summary>
		/// Returns OK with a null report, which differs from cancel, where DialogResult is not set.
		/// </summary>
		private void keineBn_Click(object sender, EventArgs e) {
			selectedReport = null;

			DialogResult = DialogResult.OK;
			Close();
		}


		/// <summary>
		/// Also wired to the list's DoubleClick; with nothing selected, the dialog stays open and
		/// shows a hint.
		/// </summary>
		private void okBn_Click(object sender, EventArgs e) {
			selectedReport = reportListControl.SelectedReport;
   
			if (selectedReport == null) {
				MessageBox.Show(this, "Bitte eine Auswertung auswählen.", "Auswertungauswahl", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
			} else {
				DialogResult = DialogResult.OK;
				Close();
			}
		}
		#endregion


		#region Dispose
		protected override void Dispose( bool disposing ) {
			if( disposing && (components != null) )	{
				components.Dispose();
			}

			base.Dispose( disposing );
		}
		#endregion
		
		#region Designer generated code
		/// <summary>
		/// Erforderliche Methode für die Designerunterstützung. Der Inhalt der
		/// Methode darf nicht mit dem Code-Editor geändert werden.
		/// </summary>
		private void InitializeComponent() {
			this.abbrBn = new System.Windows.Forms.Button();
			this.okBn = new System.Windows.Forms.Button();
			this.keineBn = new System.Windows.Forms.Button();
			this.reportListControl = new Vallalia.Beratung.Wrapper.Auswertungen.ReportListControl();
			this.SuspendLayout();
			// 
			// abbrBn
			// 
			this.abbrBn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.abbrBn.Location = new System.Drawing.Point(447, 327);
			this.abbrBn.Name = "abbrBn";
			this.abbrBn.Size = new System.Drawing.Size(75, 23);
			this.abbrBn.TabIndex = 2;
			this.abbrBn.Text = "Abbrechen";
			this.abbrBn.UseVisualStyleBackColor = true;
			this.abbrBn.Click += new System.EventHandler(this.abbrBn_Click);
			// 
			// okBn
			// 
			this.okBn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.okBn.Location = new System.Drawing.Point(366, 327);
			this.okBn.Name = "okBn";
			this.okBn.Size = new System.Drawing.Size(75, 23);
			this.okBn.TabIndex = 1;
			this.okBn.Text = "OK";
			this.okBn.UseVisualStyleBackColor = true;
			this.okBn.Click += new System.EventHandler(this.okBn_Click);
			// 
			// keineBn
			// 
			this.keineBn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.keineBn.Location = new System.Drawing.Point(255, 327);
			this.keineBn.Name = "keineBn";
			this.keineBn.Size = new System.Drawing.Size(75, 23);
			this.keineBn.TabIndex = 5;
			this.keineBn.Text = "Keine";
			this.keineBn.UseVisualStyleBackColor = true;
			this.keineBn.Click += new System.EventHandler(this.keineBn_Click);
			// 
			// reportListControl
			// 
			this.reportListControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.reportListControl.Location = new System.Drawing.Point(12, 12);
			this.reportListControl.Name = "reportListControl";
			this.reportListControl.Size = new System.Drawing.Size(510, 309);
			this.reportListControl.TabIndex = 6;
			this.reportListControl.Text = "reportListControl1";
			this.reportListControl.DoubleClick += new System.EventHandler(this.okBn_Click);
			// 
			// AuswertungSelectForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(534, 362);
			this.Controls.Add(this.reportListControl);
			this.Controls.Add(this.keineBn);
			this.Controls.Add(this.okBn);
			this.Controls.Add(this.abbrBn);
			this.MinimumSize = new System.Drawing.Size(550, 400);
			this.Name = "AuswertungSelectForm";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Auswertungsauswahl";
			this.ResumeLayout(false);

		}
		#endregion

	}
}
