/*
 * Builds one tab per depreciation-posting control, initialises those controls on a thread-pool
 * thread and then returns to the UI thread to add the tabs and follow each posting's processing
 * status. OnShown creates the AfaBuchungBilanz, takes the control dictionary from
 * AfaWebBuchungControlCreator, sets isWorking and queues InitializeControls. InitControlsFinished
 * clears isWorking and calls AddTabPages. Status-change events from the controls update the tab
 * icons and set DialogResult. Closing is blocked while isWorking is true or DialogResult is Abort,
 * and the cancel button asks for confirmation while any posting is still None or Discarded.
 */
using Vallalia.BusinessObjects;
using Vallalia.Common;
using Vallalia.Rechnungswesen.Properties;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using String = System.String;

namespace Vallalia.Rechnungswesen.Anlag {
	internal class AfaBuchungMainForm : Form {
		#region Fields

		#region Private

		private AfaBuchungBilanz afaBilanzBuchung;
		private BuchungMaskeManagement buchungsManagement;
		private Dictionary<AfaBuchungBilanz, AfaWebBuchungControl> dictControls = null;
		/// <summary>
		/// Holds the controls that AddTabPages skips or treats as already booked; they are taken
		/// out of dictControls after that loop, so later status checks ignore them.
		/// </summary>
		private readonly Dictionary<AfaBuchungBilanz, AfaWebBuchungControl> controlsToRemove;
		/// <summary>
		/// True from queuing the background initialisation until InitControlsFinished runs;
		/// OnClosing cancels any close while it is set.
		/// </summary>
		private bool isWorking;

		#endregion Private

		#region Designer

		private IContainer components;
		private Button abbrechenButton;
		private StatusStrip statusStrip;
		private ToolStripStatusLabel statusStripStatusLlb;
		private TabControl buchungWizardTabControl;
		private ImageList statusImageList;
		private Panel dlgButtonPanel;

		#endregion

		#endregion Fields

		#region Constructors

		public AfaBuchungMainForm(BuchungMaskeManagement buchungsmanagement) {
			InitializeComponent();

			if (buchungsmanagement == null) {
				throw new ArgumentNullException("buchungsmanagement");
			}

			controlsToRemove = new Dictionary<AfaBuchungBilanz, AfaWebBuchungControl>();

			Font = SystemFonts.MessageBoxFont;
			Icon = Resources.vallalia_fibuclient;
			CancelButton = abbrechenButton;
			Text = String.Format("vallalia.onlineanlag: {0} - {1}",
			                     buchungsmanagement.Mandant.Nummer,
			                     buchungsmanagement.Mandant.Bezeichnung);
			buchungsManagement = buchungsmanagement;
		}

		#endregion Constructors

		#region Overrides

		protected override void OnShown(EventArgs e) {
			base.OnShown(e);

			try {
				Cursor = Cursors.WaitCursor;
				Refresh();

				SetStatus("Maske wird initialisiert...");

				// Returning here leaves dictControls null, so CheckBuchungsStati later returns
				// true and the cancel button closes the form directly.
				if (buchungsManagement.Wirtschaftsjahr == null) {
					MessageBox.Show(this, "Beim angegebenem Mandanten sind keine Wirtschaftsjahre vorhanden.",
					                "Keine Wirtschaftsjahre vorhanden", MessageBoxButtons.OK, MessageBoxIcon.Information);
					return;
				}

				afaBilanzBuchung = new AfaBuchungBilanz(buchungsManagement.Buchung, buchungsManagement.Wirtschaftsjahr.Kontenplan);

				isWorking = true;

				AfaWebBuchungControlCreator creator = new AfaWebBuchungControlCreator(buchungsManagement, afaBilanzBuchung);

				dictControls = creator.DictControls;

				// Initialisation runs off the UI thread; InitializeControls reports back through
				// Invoke.
				ThreadPool.QueueUserWorkItem(InitializeControls);
			}
			catch (Exception ex) {
				ClientExceptionHelper.ShowError(this, ex);
			}
		}

		protected override void OnClosing(CancelEventArgs e) {
			if (isWorking || DialogResult == DialogResult.Abort) {
				e.Cancel = true;
			}

			base.OnClosing(e);
		}

		#endregion Overrides

		#region Private Methods

		/// <summary>
		/// Initialises every control in dictionary order, and the first exception stops the loop
		/// and is passed on. If the form is disposed or has no handle by then, no completion call
		/// is made.
		/// </summary>
		private void InitializeControls(object state) {
			Exception error = null;

			try {
				foreach (KeyValuePair<AfaBuchungBilanz, AfaWebBuchungControl> keyValuePair in dictControls) {
					keyValuePair.Value.Initialize(buchungsManagement, keyValuePair.Key);
				}
			}
			catch (Exception ex) {
				error = ex;
			}

			if (!IsDisposed && !Disposing && IsHandleCreated) {
				Invoke(new MethodInvoker(
					       delegate {
						       InitControlsFinished(error);
					       }));
			}
		}

		/// <summary>
		/// Runs on the UI thread. isWorking is cleared before Close so that OnClosing does not
		/// cancel this close.
		/// </summary>
		private void InitControlsFinished(Exception error) {
			if (error != null) {
				isWorking = false;
				Common.ExceptionHandler.Show(this, error);
				Close();
			}
			else {
				isWorking = false;
				AddTabPages();
				Refresh();
				SetStatus(string.Empty);
			}

			Cursor = Cursors.Default;
		}

		/// <summary>
		/// A posting that is not a correction and has both an existing Afa and an EStG posting is
		/// skipped, unless it is the last one and every posting was skipped. Example with three
		/// such postings: the counter reaches 3 on the third, the message appears, DialogResult
		/// becomes OK and that third control still gets a tab.
		/// </summary>
		private void AddTabPages() {
			//Hack - damit Buchungsdetails aufgerufen werden kann, da bestehende Afa und Nichtanlagenbuchungen insertet werden.
			TabPage newTabPage = null;
			int exInterfaceCounter = 0;

			foreach (KeyValuePair<AfaBuchungBilanz, AfaWebBuchungControl> keyValuePair in dictControls) {
				if (!keyValuePair.Value.AfaContainer.AfaBuchungBilanz.IsKorrektur &&
				    keyValuePair.Value.AfaContainer.AfaBuchungBilanz.ExistingAfabuchung != null &&
				    keyValuePair.Value.AfaContainer.AfaBuchungBilanz.ExistingAfabuchungEstG != null) {
					exInterfaceCounter++;
					controlsToRemove.Add(keyValuePair.Key, keyValuePair.Value);
					// Example with two controls where only the first is already booked: the
					// counter is 1 < 2, so the first is skipped; for the second the counter stays
					// 1 ≠ 2 and it gets a tab.
					if (exInterfaceCounter < dictControls.Count) {
						continue;
					}
				}
				if (exInterfaceCounter == dictControls.Count) {
					MessageBox.Show(this,
					                "Es existieren keine Buchungen zur Verarbeitung", "Buchungen zur Verarbeitung",
					                MessageBoxButtons.OK, MessageBoxIcon.Information);
					DialogResult = DialogResult.OK;
				}
				newTabPage = new TabPage("Erf. Nr. " + keyValuePair.Key.ErfNrDisplay);
				// The numeric status value is used directly as an index into statusImageList.
				newTabPage.ImageIndex = (int)keyValuePair.Key.BearbeitungsStatus;
				buchungWizardTabControl.TabPages.Add(newTabPage);
				keyValuePair.Value.Display();
				keyValuePair.Value.Parent = newTabPage;
				keyValuePair.Value.AfaBuchungBilanzStatusChanged += Value_AfaBuchungBilanzStatusChanged;
			}

			// Removal happens after the loop because changing a Dictionary inside its foreach
			// would throw.
			foreach (KeyValuePair<AfaBuchungBilanz, AfaWebBuchungControl> keyValuePair in controlsToRemove) {
				dictControls.Remove(keyValuePair.Key);
			}
		}

		/// <summary>
		/// Sets the tab icon from the new status. PostingCancelled sets Abort, which also blocks
		/// closing through OnClosing. Finished sets OK only when every remaining posting is
		/// Finished.
		/// </summary>
		private void Value_AfaBuchungBilanzStatusChanged(object sender, EventArgs e) {
			AfaBuchungBilanzStatusChangedEventArgs event_args = e as AfaBuchungBilanzStatusChangedEventArgs;
			if (e == null)
				return;

			bool result = true;

			AfaWebBuchungControl ctrl = sender as AfaWebBuchungControl;
			if (ctrl == null)
				return;

			TabPage tp = ctrl.Parent as TabPage;
			if (tp == null)
				return;

			tp.ImageIndex = (int)event_args.Buchung.BearbeitungsStatus;

			if (event_args.Buchung.BearbeitungsStatus == AfaBuchungBilanzStatusEnum.PostingCancelled) {
				DialogResult = DialogResult.Abort;
				return;
			}

			if (event_args.Buchung.BearbeitungsStatus == AfaBuchungBilanzStatusEnum.Finished) {
				if (dictControls.Count == 1) {
					DialogResult = DialogResult.OK;
					return;
				}

				DialogResult dialogResult = DialogResult.Cancel;
				// result stays true only if all statuses are Finished; with Finished, Finished,
				// None it ends false and DialogResult is left unchanged.
				foreach (KeyValuePair<AfaBuchungBilanz, AfaWebBuchungControl> keyValuePair in dictControls) {
					dialogResult = keyValuePair.Key.BearbeitungsStatus == AfaBuchungBilanzStatusEnum.Finished
						               ? DialogResult.OK
						               : DialogResult.Cancel;
					if (result) {
						result = dialogResult == DialogResult.OK;
					}
				}

				if (result) {
					DialogResult = DialogResult.OK;
				}
			}
		}

		/// <summary>
		/// Repaints the strip at once, and only on a real change, so the text appears while the UI
		/// thread is still busy in OnShown.
		/// </summary>
		private void SetStatus(String text) {
			if (statusStripStatusLlb.Text != text) {
				statusStripStatusLlb.Text = text;
				statusStrip.Refresh();
			}
		}

		/// <summary>
		/// The button carries DialogResult.Cancel. Setting Abort when the user declines makes
		/// OnClosing cancel the close that this result would otherwise cause.
		/// </summary>
		private void abbrechenButton_Click(object sender, EventArgs e) {
			if (CheckBuchungsStati()) {
				Close();
				return;
			}

			if (MessageBox.Show(this,
			                    "Es wurden noch nicht alle Buchungen verarbeitet. Diese Buchungen werden nicht verknüpt und können im Buchungspool von vallalia.anlag nachbearbeitet werden.",
			                    "Buchungen ohne Verknüpfung",
			                    MessageBoxButtons.OKCancel, MessageBoxIcon.Information) == DialogResult.OK) {
				Close();
			}
			else {
				DialogResult = DialogResult.Abort;
				return;
			}
		}

		/// <summary>
		/// Returns true when initialisation never filled dictControls, or when no remaining posting
		/// is None or Discarded.
		/// </summary>
		private bool CheckBuchungsStati() {
			if (dictControls == null) {
				return true;
			}

			foreach (KeyValuePair<AfaBuchungBilanz, AfaWebBuchungControl> keyValuePair in dictControls) {
				if (keyValuePair.Key.BearbeitungsStatus == AfaBuchungBilanzStatusEnum.None ||
				    keyValuePair.Key.BearbeitungsStatus == AfaBuchungBilanzStatusEnum.Discarded) {
					return false;
				}
			}
			return true;
		}

		#endregion Private Methods

		#region Designer

		protected override void Dispose(Boolean disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AfaBuchungMainForm));
			this.abbrechenButton = new System.Windows.Forms.Button();
			this.statusStrip = new System.Windows.Forms.StatusStrip();
			this.statusStripStatusLlb = new System.Windows.Forms.ToolStripStatusLabel();
			this.buchungWizardTabControl = new System.Windows.Forms.TabControl();
			this.statusImageList = new System.Windows.Forms.ImageList(this.components);
			this.dlgButtonPanel = new System.Windows.Forms.Panel();
			this.statusStrip.SuspendLayout();
			this.dlgButtonPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// abbrechenButton
			// 
			this.abbrechenButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.abbrechenButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.abbrechenButton.Location = new System.Drawing.Point(716, 6);
			this.abbrechenButton.Name = "abbrechenButton";
			this.abbrechenButton.Size = new System.Drawing.Size(75, 23);
			this.abbrechenButton.TabIndex = 4;
			this.abbrechenButton.Text = "Abbrechen";
			this.abbrechenButton.UseVisualStyleBackColor = true;
			this.abbrechenButton.Click += new System.EventHandler(this.abbrechenButton_Click);
			// 
			// statusStrip
			// 
			this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.statusStripStatusLlb});
			this.statusStrip.Location = new System.Drawing.Point(0, 629);
			this.statusStrip.Name = "statusStrip";
			this.statusStrip.Size = new System.Drawing.Size(803, 22);
			this.statusStrip.TabIndex = 48;
			this.statusStrip.Text = "statusStrip1";
			// 
			// statusStripStatusLlb
			// 
			this.statusStripStatusLlb.Name = "statusStripStatusLlb";
			this.statusStripStatusLlb.Size = new System.Drawing.Size(37, 17);
			this.statusStripStatusLlb.Text = "Fertig";
			// 
			// buchungWizardTabControl
			// 
			this.buchungWizardTabControl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.buchungWizardTabControl.ImageList = this.statusImageList;
			this.buchungWizardTabControl.Location = new System.Drawing.Point(0, 0);
			this.buchungWizardTabControl.Name = "buchungWizardTabControl";
			this.buchungWizardTabControl.SelectedIndex = 0;
			this.buchungWizardTabControl.Size = new System.Drawing.Size(803, 592);
			this.buchungWizardTabControl.TabIndex = 49;
			// 
			// statusImageList
			// 
			this.statusImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("statusImageList.ImageStream")));
			this.statusImageList.TransparentColor = System.Drawing.Color.Transparent;
			this.statusImageList.Images.SetKeyName(0, "In Arbeit.png");
			this.statusImageList.Images.SetKeyName(1, "ok.png");
			this.statusImageList.Images.SetKeyName(2, "doc_delete.png");
			this.statusImageList.Images.SetKeyName(3, "109_AllAnnotations_Warning_16x16_72.png");
			// 
			// dlgButtonPanel
			// 
			this.dlgButtonPanel.Controls.Add(this.abbrechenButton);
			this.dlgButtonPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.dlgButtonPanel.Location = new System.Drawing.Point(0, 592);
			this.dlgButtonPanel.Name = "dlgButtonPanel";
			this.dlgButtonPanel.Size = new System.Drawing.Size(803, 37);
			this.dlgButtonPanel.TabIndex = 50;
			// 
			// AfaBuchungMainForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(803, 651);
			this.Controls.Add(this.buchungWizardTabControl);
			this.Controls.Add(this.dlgButtonPanel);
			this.Controls.Add(this.statusStrip);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimumSize = new System.Drawing.Size(810, 690);
			this.Name = "AfaBuchungMainForm";
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.Text = "AfaBuchungMainForm";
			this.statusStrip.ResumeLayout(false);
			this.statusStrip.PerformLayout();
			this.dlgButtonPanel.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion
	}
}
