/*
 * Runs a dialog that lists Fachbereiche and, when editing is allowed, shows an edit panel beside
 * the list; in pick mode it hands the chosen entry back through the Fachbereich property with
 * DialogResult.OK. Init loads both controls for the Stichtag typed in the text box and skips
 * reloading while that date is unchanged. Editing flows through FachbereichStartEdit,
 * FachbereichSaveCheck and FachbereichEndEdit, and the edit control's ReadOnly flag marks whether
 * an entry is in edit. A hotline menu, unlocked with Ctrl+Alt+H and a password, exports and
 * imports selected Fachbereiche as a binary file.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using Vallalia.ComponentModel;
using Vallalia.ComponentModel.Design;
using DrariRia.Controls;
using DrariRia.Controls.Edit;
using Vallalia;
using Vallalia.Common;
using System.Collections.Generic;
using System.Globalization;

namespace DrariRia.Design
{
	using Security = Vallalia.Security;
	/// <summary>
	/// Fachbereiche anzeigen und bearbeiten
	/// </summary>
	internal partial class FachbereichListForm : PositionedForm, IStammChildForm
	{
		
		#region Konstruktoren

		/// <summary>
		/// Ctor
		/// </summary>
		/// <exception cref="T:System.ArgumentNullException">laufwerk ist Null</exception>
		/// <param name="laufwerk">Laufwerk des Netzwerkpartners</param>
		/// <param name="allowEdit">edit kann er an und bearbeiten</param>
		/// <param name="onlyEdit">nur Edit Oberflaeche zeigen</param>
		/// <param name="fachbereichId">Id des aktiven Fachbereichs</param>
		public FachbereichListForm(string laufwerk, bool allowEdit, bool onlyEdit, long fachbereichId)
		{
			// Must run first, because the following lines set properties on the controls it
			// creates.
			InitializeComponent();

            this.Font = SystemFonts.MessageBoxFont;

			// Escape and Enter map to Abbrechen and Übernehmen only in pick mode; with editing
			// allowed the form has no cancel or accept button.
			if (!allowEdit)
			{
				this.CancelButton = abbrBn;
				this.AcceptButton = uebernehmenBn;
			}

			// An empty string is rejected like null, and both throw ArgumentNullException before
			// any field is set.
			if (string.IsNullOrEmpty(laufwerk))
			{
				throw new ArgumentNullException("laufwerk");
			}

			this.laufwerk = laufwerk;

			this.selectedFachbereich = fachbereichId;
			this.allowEdit = allowEdit;
			// True if either licence check passes; FachbereichRemove reads it to allow deleting
			// archive entries.
			this.vallaliaLizenz = VallaliaLizenz.IstVallaliaKanzleiLizenz(laufwerk);
			if (! vallaliaLizenz)
				vallaliaLizenz = VallaliaLizenz.IsSolbelorKanzleiLizenz(laufwerk);

			// Without edit rights the edit panel and the toolbar are hidden, leaving the list and
			// the selection buttons.
			this.splitContainer.Panel2Collapsed = !allowEdit;
			this.toolStrip.Visible = allowEdit;
			// The hotline menu starts hidden; only OnKeyDown makes it visible.
			this.hotlineStripBn.Visible = false;
            
			// With both flags set, the selection buttons are hidden, so the dialog cannot hand
			// back a selection through them.
			if (allowEdit & onlyEdit)
			{
				auswButtonPanel.Visible = false;
			}			

			// Starts in view mode; FachbereichInEdit returns null while ReadOnly is true.
			editFachbereichControl.ReadOnly = true;
			// Color des Dialogs 
			this.BackColor = VallaliaColorTable.StammBackColor;
			this.ForeColor = VallaliaColorTable.StammForeColor;

			// Used for every EditFachbereiche permission check in this class.
			this._userAgent = Security.UserAgent.GetAgent(laufwerk);
		}
		#endregion

		#region Properties

		/// <summary>
		/// Der ausgewaehlt Fachbereich
		/// </summary>
		public Fachbereich? Fachbereich
		{
            // Set only by Übernehmen, by a double-click in pick mode, or to null by Keine; it
            // stays null until one of these runs.
            get => fachbereich;
        }

        /// <summary>
		/// FB kann hier nicht gelesen werden = Stichtag eingegeben -> hole Versionen FB
		/// </summary>
        private bool ReadOnly
        {
            // Any non-empty Stichtag text counts as a historic view, so FachbereichStartEdit keeps
            // the edit panel read-only.
            get => !string.IsNullOrEmpty(stichtagTxt.Text);
        }

        #endregion

        #region Form Events

        /// <summary>
        /// Events
        /// </summary>
        protected override void OnShown(EventArgs e)
		{
			base.OnShown(e);

			try
			{                
                // A usage statistic is recorded only in ClassicSachbearbeiter mode; if no
                // authenticated user comes back there, the method returns before Init and the list
                // stays empty.
                if (Security.AuthContext.Mode == Security.AuthenticationMode.ClassicSachbearbeiter)
				{
                    Security.IAccount? user = Security.AuthContext.GetAuthenticatedUser(this.laufwerk, true);
                    if (user == null)
                    {
                        return;
                    }
					AppStatWriter.Collect(this.laufwerk, AppStatFunction.FachbereichBearbeiten, user.SBNummer, 1);
				}
                
				// An exception from loading is shown to the user and then closes the dialog.
				this.Init();

				// Only a positive id is preselected; 0 means no preselection.
				if (this.selectedFachbereich > 0)
				{
					this.fachbereicheControl.SelectedFachbereichId = this.selectedFachbereich;
				}
			}
			catch (Exception ex)
			{
				ExceptionHandler.Show(this, ex);
				this.Close();
			}
		}

		/// <summary>
		/// Close event
		/// </summary>
		protected override void OnClosing(CancelEventArgs e)
		{
			base.OnClosing(e);

			// Closing is cancelled when the save check returns false, e.g. after Cancel in the
			// save prompt, a failed validation or a denied permission.
			if (!e.Cancel && !this.FachbereichSaveCheck(true))
			{
				e.Cancel = true;
			}
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);

			if (e.Control && e.Alt && e.KeyCode == Keys.H)
			{
				// Ctrl+Alt+H toggles: a visible hotline menu is hidden and multi-select is turned
				// off; otherwise a password is asked for first.
				if (this.hotlineStripBn.Visible)
				{
					this.hotlineStripBn.Visible = false;
					this.fachbereicheControl.MultiSelect = false;
				}
				else
				{
					// The validator compares the input with the stored bytes as a case-sensitive
					// string; a non-empty result is taken as unlocked and enables multi-select for
					// the export.
					var pwd = PasswortDialog.GetPasswort(this, "Hotline Modus", string.Empty, delegate (string? item)
					{
						return string.Equals(item, Encoding.UTF8.GetString(bsEinstelle));
					});
					if (!string.IsNullOrEmpty(pwd))
					{
						this.hotlineStripBn.Visible = true;
						this.fachbereicheControl.MultiSelect = true;
					}
				}
			}
		}

		/// <summary>
		/// Kept as UTF-8 bytes and turned back into a string for each comparison.
		/// </summary>
		readonly byte[] bsEinstelle = Encoding.UTF8.GetBytes("HOTLINE_PASSWORD_PLACEHOLDER");
		#endregion

		#region internal Methods

		/// <summary>
		/// Init des dialogs
		/// </summary>
		private void Init()
		{
			System.DateTime? stichtag = null;

			if (!string.IsNullOrEmpty(this.stichtagTxt.Text))
			{
				// Only dd.MM.yyyy is parsed here; StichtagTxt_Validated rewrites valid input into
				// this form or clears it.
				stichtag = System.DateTime.ParseExact(this.stichtagTxt.Text, "dd.MM.yyyy", CultureInfo.InvariantCulture);
			}

			// Loads only on the first run or when the date changed; validating "01.01.2020" twice
			// loads once. Reload clears secondRun to force a load.
			if (!this.secondRun
				|| stichtag != this.lastStichtag)
			{
				using (ManagerPool pool = new ManagerPool(this.laufwerk))
				{
					// Both controls share one pool; the list is shown as of the Stichtag, or as of
					// now when none is given.
					this.editFachbereichControl.Init(this.laufwerk, stichtag, pool.Connection);
					this.fachbereicheControl.Display(this.laufwerk, pool, stichtag ?? DateTime.Now);
				}
			}

			// Set only after loading succeeded, so a throw leaves secondRun false and the next
			// call loads again.
			this.secondRun = true;
			this.lastStichtag = stichtag;
		}
		#endregion

		#region Events

		/// <summary>
		/// Abbrechen Button Click 
		/// </summary>
		private void AbbrBn_Click(object sender, EventArgs e)
		{
			this.Close();
		}

		/// <summary>
		/// Übernehmen Button Click 
		/// </summary>
		private void UebernehmenBn_Click(object sender, EventArgs e)
		{
            // The selection is read at click time; with none, the dialog stays open.
            this.fachbereich = this.fachbereicheControl.SelectedFachbereich;

			if (this.fachbereich == null)
			{
				MessageBox.Show(this, "Bitte wählen Sie einen Fachbereich aus.", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
				return;
			}
			
			this.DialogResult = DialogResult.OK;
			this.Close();
		}

		/// <summary>
		/// Keine Button Click 
		/// </summary>
		private void Keine_Click(object sender, System.EventArgs e)
		{
			// Returns OK with null, so a caller can tell "no Fachbereich" apart from Abbrechen,
			// which closes without OK.
			this.fachbereich = null;

			this.DialogResult = DialogResult.OK;
			this.Close();
		}
		#endregion

		#region Control-Events

		/// <summary>
		/// Returns the Editable-Fachbereich or null if not in Edit-Mode
		/// </summary>
		private Fachbereich? FachbereichInEdit
		{
            // Non-null means an entry is being edited.
            get => this.editFachbereichControl.ReadOnly ? null : this.editFachbereichControl.Fachbereich;
        }

        /// <summary>
        /// Returns true when the caller may go on. Unchanged data ends the edit; no permission
        /// gives false; no entry in edit gives true; Cancel gives false, No discards; Yes, or
        /// asktForSave false as from the Save button, validates and saves.
        /// </summary>
        private bool FachbereichSaveCheck(bool asktForSave)
		{
			if (!this.editFachbereichControl.Changed)
			{
				this.FachbereichEndEdit();
				return true;
			}

			// On false the changes stay in the panel and the caller stops.
			if (!this._userAgent.CheckPermission(Security.CentralPrivilege.EditFachbereiche, true, this))
			{
				return false;
			}

			Fachbereich? fachbereich = this.FachbereichInEdit;
			
			if (fachbereich == null)
			{
				return true;
			}

			if (asktForSave)
			{
				switch (MessageBox.Show(this, "Möchten Sie die Änderungen speichern?", "Änderungen speichern?", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question))
				{
					case DialogResult.Cancel:
						return false;

					case DialogResult.No:
						this.FachbereichEndEdit();
						return true;
				}
			}
			
			try
			{
				using (ManagerPool pool = new ManagerPool(this.laufwerk))
				{
					if (!this.editFachbereichControl.ValidSettings(pool))
					{
						MessageBox.Show(this, "Bitte überprüfen Sie die Angaben.", "Fehlerhafte Angaben", MessageBoxButtons.OK, MessageBoxIcon.Information);
						return false;
					}

					// Read before Save, because new and existing entries update the list
					// differently.
					bool neu = fachbereich.Id == 0;

					if (this.editFachbereichControl.Save(pool))
					{
						if (neu)
						{
							// A new entry is appended and the list re-sorted.
							this.fachbereicheControl.BindList.Add(new FachbereicheControl.SelectableFachbereich(fachbereich));
							this.fachbereicheControl.BindList.Sort();
						}
						else
						{
							// An existing entry is found by Id (the last match wins) and replaced
							// at the same index by a fresh wrapper, so the list shows the saved
							// data without a reload.
							FachbereicheControl.SelectableFachbereich? fb = null;

							foreach (FachbereicheControl.SelectableFachbereich item in this.fachbereicheControl.BindList)
							{
								if (item.Fachbreich.Id == fachbereich.Id)
								{
									fb = item;
								}
							}

							int index = this.fachbereicheControl.BindList.IndexOf(fb!);
							this.fachbereicheControl.BindList.Insert(index, new FachbereicheControl.SelectableFachbereich(fachbereich));
							this.fachbereicheControl.BindList.Remove(fb!);
						}

                        // Reselects the saved entry; FachbereichEndEdit then shows it read-only.
                        this.fachbereicheControl.SelectedFachbereichId = fachbereich.Id;
                        this.FachbereichEndEdit();
						return true;
					}
				}
			}
			catch (Exception ex)
			{
				ExceptionHandler.Show(this, ex);
				return false;
			}
			// Reached when Save returns false; the edit stays open.
			return false;
		}

		/// <summary>
		/// Pending changes are settled first, then permission is checked; the empty Fachbereich has
		/// Id 0 and is treated as new on save.
		/// </summary>
		private void FachbereichAdd()
		{
			if (!this.FachbereichSaveCheck(true))
			{
				return;
			}

			if (!this._userAgent.CheckPermission(Security.CentralPrivilege.EditFachbereiche, true, this))
			{
				return;
			}

			try
			{
                this.FachbereichStartEdit(new Fachbereich());
			}
			catch (Exception ex)
			{
				ExceptionHandler.Show(this, ex);
			}
		}

		/// <summary>
		/// Needs a selection; the entry is loaded fresh, as its version at StichtagInit when one is
		/// set, else in full.
		/// </summary>
		private void FachbereichStartEdit()
		{
			if (this.fachbereicheControl.SelectedFachbereich == null
				|| !this.FachbereichSaveCheck(true))
			{
				return;
			}

			if (!this._userAgent.CheckPermission(Security.CentralPrivilege.EditFachbereiche, true, this))
			{
				return;
			}

			try
			{
                long fachbereichId = this.fachbereicheControl.SelectedFachbereich.Id;

                Fachbereich? fb = null;

				using (ManagerPool pool = new ManagerPool(this.laufwerk))
				{
                    FachbereichManager manager = pool.GetManager<FachbereichManager>();
                    if (this.editFachbereichControl.StichtagInit.HasValue)
					{
                        fb = manager.LoadFull<Fachbereich>(fachbereichId, this.editFachbereichControl.StichtagInit.Value);
					}
					else
					{
                        fb = manager.LoadFachbereich(fachbereichId, true, true);
					}

                    this.FachbereichStartEdit(fb);
				}
			}
			catch (Exception ex)
			{
				ExceptionHandler.Show(this, ex);
			}
		}

		/// <summary>
		/// With a Stichtag set, ReadOnly is true and the version opens view-only; the Stichtag box
		/// is disabled exactly while a real edit is open.
		/// </summary>
		private void FachbereichStartEdit(Fachbereich fachbereich)
		{
            this.editFachbereichControl.SetFachbereich(fachbereich);
			this.editFachbereichControl.ReadOnly = this.ReadOnly;
			stichtagTxt.Enabled = ReadOnly;
		}

		/// <summary>
		/// Discards unsaved changes by showing the list selection read-only again; does nothing
		/// when no entry is in edit.
		/// </summary>
		private void FachbereichEndEdit()
		{
			if (this.FachbereichInEdit != null)
			{
				try
				{
                    this.editFachbereichControl.SetFachbereich(this.fachbereicheControl.SelectedFachbereich);
					this.editFachbereichControl.ReadOnly = true;
					stichtagTxt.Enabled = true;
				}
				catch (Exception ex)
				{
					ExceptionHandler.Show(this, ex);
				}
			}
		}

		/// <summary>
		/// Refused while an entry is in edit; needs a selection and permission, then confirmation.
		/// </summary>
		private void FachbereichRemove()
		{
			if (this.FachbereichInEdit != null)
			{
				MessageBox.Show(this, "Es befindet sich zur Zeit ein Fachbereich in Bearbeitung.\r\nBitte beenden Sie zuerst die Bearbeitung", "Fachbereich in Bearbeitung", MessageBoxButtons.OK, MessageBoxIcon.Information);
				return;
			}

            Fachbereich? fb = this.fachbereicheControl.SelectedFachbereich;

			if (fb == null)
			{
				return;
			}

			if (!this._userAgent.CheckPermission(Security.CentralPrivilege.EditFachbereiche, true, this))
			{
				return;
			}

			// Archive entries can be deleted only with one of the two licences checked in the
			// constructor.
			if (!vallaliaLizenz && fb.Archiv)
			{
				MessageBox.Show(this, "Der Fachbereich stammt aus dem Archiv und kann nicht gelöscht werden.", "Löschen nicht möglich", MessageBoxButtons.OK, MessageBoxIcon.Information);
				return;
			}

			try
			{
				if (MessageBox.Show(this, string.Format("Möchten Sie '{0}' löschen?", fb.Bezeichnung), "Fachbereich löschen?", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
				{
					using (FachbereichManager manager = new FachbereichManager(laufwerk))
					{
						manager.RemoveExisting(fb);
					}
                    // The list is reset after deleting, instead of removing the single item.
                    this.fachbereicheControl.ResetList();
				}
			}
			catch (Exception ex)
			{
				ExceptionHandler.Show(this, ex);
			}
		}

		#endregion

		#region ToolStrip

        /// <summary>
        /// Permission is checked before the template dialog opens modally.
        /// </summary>
        private void DokumentVorlagenStripBn_Click(object sender, EventArgs e)
        {
            if (!this._userAgent.CheckPermission(Security.CentralPrivilege.EditFachbereiche, true, this))
            {
                return;
            }
            using (VorlagenDokumentForm form = new VorlagenDokumentForm(this.laufwerk))
            {
                form.ShowDialog();
            }
        }

		#endregion

		#region Events in ToolStrip and Context-Menu

		private void AddFachbereichStripBn_Click(object? sender, EventArgs e)
		{
			this.FachbereichAdd();
		}

		private void EditFachbereichStripBn_Click(object? sender, EventArgs e)
		{
			this.FachbereichStartEdit();
		}

		private void EditCancelFachbereichStripBn_Click(object? sender, EventArgs e)
		{
			this.FachbereichEndEdit();
		}

		private void SaveFachbereichStripBn_Click(object? sender, EventArgs e)
		{
			this.FachbereichSaveCheck(false);
		}

		private void RemoveFachbereichStripBn_Click(object? sender, EventArgs e)
		{
			this.FachbereichRemove();
		}

        /// <summary>
        /// Acts only while the hotline menu is unlocked and no entry is in edit. The numbers of the
        /// selected entries filter a full load; with 3 and 7 selected and 7 deleted, only 3 is
        /// exported, and an empty result shows a message.
        /// </summary>
        private void HotlineExportStripMenu_Click(object? sender, EventArgs e)
        {
            if (!this.hotlineStripBn.Visible) return;

            if (this.FachbereichInEdit != null)
            {
                MessageBox.Show(this, "Bitte zuerst die Bearbeitung des Fachbereiches beenden.", "Fachbereich noch in Bearbeitung", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            try
            {
                var selFbs = this.fachbereicheControl.SelectedFachbereiche;

                List<short> lsNrs = new List<short>();
                foreach (var fb in selFbs)
                {
                    lsNrs.Add(fb.Nummer);
                }

                FachbereicheExportData? exp = null;

                using (FachbereichManager manager = new FachbereichManager(laufwerk))
                {
                    var list = new List<Fachbereich>(manager.LoadFachbereiche(false, false));
                    list.RemoveAll(item => item.Geloescht || !lsNrs.Contains(item.Nummer));

                    if (list.Count > 0)
                    {
                        // The empty list means no document template assignments go into the
                        // export.
                        exp = manager.CreateExportData(list, new List<FBVorlagenGruppeDokument>());
                    }
                }

                if (exp == null)
                {
                    MessageBox.Show(this, "Keine Fachbereiche für den Export ausgewählt.", "Fachbereiche auswählen", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }

                using (SaveFileDialog dlg = new SaveFileDialog())
	    		{
		    		dlg.Title = "Ausgewählte Fachbereiche exportieren";
		    		dlg.Filter = "vallalia-Binärdatei (*.hbf)|*.hbf";
		    		dlg.FileName = "fachbereicheExport.hbf";
			    	if (dlg.ShowDialog(this) == DialogResult.OK)
			    	{
                        FachbereicheExportFile.SaveFile(dlg.FileName, exp);
                        MessageBox.Show(this, "Exportdatei wurde erstellt.", "Exportdatei wurde erstellt", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
			    }
            }
            catch (Exception ex)
            {
                ExceptionHandler.Show(this, ex);
            }
        }

        /// <summary>
        /// After the import, Reload forces a fresh load even though the Stichtag is unchanged.
        /// </summary>
        private void HotlineImportStripMenu_Click(object? sender, EventArgs e)
        {
            if (!this.hotlineStripBn.Visible)
			{
				return;
			}

			if (this.FachbereichInEdit != null)
			{
				MessageBox.Show(this, "Bitte zuerst die Bearbeitung des Fachbereiches beenden.", "Fachbereich noch in Bearbeitung", MessageBoxButtons.OK, MessageBoxIcon.Information);
				return;
			}

			try
			{
				using (OpenFileDialog dlg = new OpenFileDialog())
	    		{
	    			dlg.Title = "Fachbereiche importieren";
		    		dlg.Filter = "vallalia-Binärdatei (*.hbf)|*.hbf";
					if (dlg.ShowDialog(this) == DialogResult.OK)
					{
						FachbereicheExportData exp = FachbereicheExportFile.LoadFile(dlg.FileName);
		                
						using (FachbereichManager manager = new FachbereichManager(this.laufwerk))
						{
							manager.ImportData(exp);
						}
						this.Reload();
						MessageBox.Show(this, "Fachbereiche wurden importiert.",
							"Fachbereiche wurden importiert", MessageBoxButtons.OK, MessageBoxIcon.Information);
					}
			    }
			}
			catch (Exception ex)
			{
				ExceptionHandler.Show(this, ex);
			}
		}

		#endregion

		#region Stichtag

		private void StichtagTxt_Validated(object sender, EventArgs e)
		{
			if (!string.IsNullOrEmpty(this.stichtagTxt.Text))
			{
				// Accepts three forms, e.g. "05032021" becomes "05.03.2021"; ddMMyy uses the
				// current culture for the two-digit year. Invalid text is cleared, which means no
				// Stichtag.
				if (DateTime.TryParseExact(this.stichtagTxt.Text, new string[] { "dd.MM.yyyy", "ddMMyyyy", "ddMMyy" }, null, DateTimeStyles.None, out DateTime stichtag))
				{
					this.stichtagTxt.Text = stichtag.ToString("dd.MM.yyyy");
				}
				else
				{
					this.stichtagTxt.Text = string.Empty;
				}
			}

			try
			{
				// Init reloads only if the normalized date differs from the last load.
				this.Init();
			}
			catch (Exception ex)
			{
				ExceptionHandler.Show(this, ex);
			}
		}

		private void StichtagTxt_KeyUp(object? sender, KeyEventArgs e)
		{
			// Enter moves focus to the next control, which makes the box validate and trigger
			// StichtagTxt_Validated.
			if (e.KeyCode == Keys.Return)
			{
				this.SelectNextControl(stichtagTxt, true, true, true, true);
			}
		}
		#endregion

		#region Auswahl der FB

		private void FachbereicheControl_MouseDoubleClick(object sender, MouseEventArgs e)
		{
			// In edit mode a left double-click starts editing the selection; in pick mode the
			// entry under the mouse is returned, and empty space does nothing.
			if (e.Button == MouseButtons.Left)
			{
				if (this.allowEdit)
				{
					this.FachbereichStartEdit();
				}
				else
				{
					this.fachbereich = this.fachbereicheControl.MouseFachbereich;

					if (this.fachbereich != null)
					{
						this.DialogResult = DialogResult.OK;
						this.Close();
					}
				}
			}
		}

		private void FachbereicheControl_SelectionChanged(object? sender, System.EventArgs e)
		{
			try
			{
				// While nothing is in edit, the panel follows the list selection read-only; during
				// an edit it keeps the entry being edited.
				if (this.allowEdit && this.FachbereichInEdit == null)
				{
					this.editFachbereichControl.SetFachbereich(this.fachbereicheControl.SelectedFachbereich);
					this.editFachbereichControl.ReadOnly = true;
				}
			}
			catch (Exception ex)
			{
				ExceptionHandler.Show(this, ex);
			}
		}
		#endregion

		#region IStammChildForm

		/// <summary>
		/// Flag ob der ToolStrip eigendarigt oder vom MdiParent verwendet werden soll
		/// </summary>
		public bool HasToolStrip
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// Das eigene ToolStrip auf das zurückgegriffen werden kann wenn HasToolStrip = true ist
		/// </summary>
		public ToolStrip ToolStrip
		{
			get
			{
				return this.toolStrip;
			}
		}

		/// <summary>
		/// Neuinizilisierung wenn ein Fachbereich neu angelegt bzw. geändert wurde
		/// </summary>
		public void Reload()
		{
			// Clearing secondRun makes Init reload even when the Stichtag is unchanged.
			this.secondRun = false;
			this.Init();
		}

		#endregion

		#region Variables
		private readonly string laufwerk;
		/// <summary>
		/// Id preselected in OnShown when positive.
		/// </summary>
		private readonly long selectedFachbereich;
		private readonly bool allowEdit;
		private readonly bool vallaliaLizenz;
		private Fachbereich? fachbereich;
		/// <summary>
		/// False until the first successful Init; with lastStichtag it decides whether Init
		/// reloads.
		/// </summary>
		private bool secondRun;
		private DateTime? lastStichtag = null;
		private readonly Security.UserAgent _userAgent;
		#endregion


	}
}
