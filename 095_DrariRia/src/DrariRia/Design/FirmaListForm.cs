/*
 * Shows the list of companies and, when editing is allowed, a read-only editor panel beside it. In
 * selection mode the user picks a company and the form closes with OK; the Firma property then
 * holds the pick, or null after "Keine". The editor's ReadOnly flag marks whether a company is
 * being edited. FirmaSaveCheck resolves a pending edit before closing, accepting, adding or
 * starting another edit: it saves, discards or keeps it. A successful save patches
 * firmenControl.BindList in place instead of reloading it. Data is loaded in OnShown, after the
 * form is visible.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Vallalia;
using Vallalia.Common;
using Vallalia.Data;
using Vallalia.VallaliaBasis;
using DrariRia.Controls;
using Vallalia.Security;
using Vallalia.ComponentModel.Design;

namespace DrariRia.Design
{
	internal partial class FirmaListForm : PositionedForm, IStammChildForm
	{
		/// <summary>
		/// Must be non-empty; the constructor throws otherwise. Every connection, manager pool and
		/// authentication call uses it.
		/// </summary>
		private readonly string laufwerk;
		/// <summary>
		/// Id to preselect; OnShown applies it only when it is greater than 0.
		/// </summary>
		private readonly long selectedFirma;
		private readonly bool allowEdit;
		/// <summary>
		/// Result of the selection. Übernehmen and a double click set it; Keine sets it to null.
		/// </summary>
		private Firma firma;
        private readonly UserAgent _userAgent;

		public FirmaListForm(string laufwerk, bool allowEdit, bool onlyEdit, long firmaId)
		{
			InitializeComponent();
			Font = SystemFonts.MessageBoxFont;

			// Escape and Enter are bound to the buttons only in pure selection mode.
			if (!allowEdit)
			{
				CancelButton = abbrBn;
				AcceptButton = uebernehmenBn;
			}

			if (string.IsNullOrEmpty(laufwerk))
				throw new ArgumentNullException("laufwerk");
			this.laufwerk = laufwerk;
			this.selectedFirma = firmaId;

			this.allowEdit = allowEdit;
			// With editing, the editor and toolstrip are shown; onlyEdit also hides the selection
			// buttons.
			splitContainer.Panel2Collapsed = !allowEdit;
			toolStrip.Visible = allowEdit;

			if (allowEdit && onlyEdit)
			{
				auswButtonPanel.Visible = false;
			}
			else
			{
				firmenControl.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.XpThemes;
			}
			// ReadOnly == false is what FirmaInEdit treats as "a company is being edited", so the
			// form starts with no edit open.
			this.editFirmaControl.ReadOnly = true;

			BackColor = VallaliaColorTable.StammBackColor;
			ForeColor = VallaliaColorTable.StammForeColor;

            _userAgent = UserAgent.GetAgent(laufwerk);
        }

		public Firma Firma
		{
			get { return this.firma; }
		}

		protected override void OnShown(EventArgs e)
		{
			base.OnShown(e);
			try
			{
				// If no authenticated user is returned here, the method exits before Init, and the
				// list stays empty.
				if (AuthContext.Mode == AuthenticationMode.ClassicSachbearbeiter)
				{
					IAccount account = AuthContext.GetAuthenticatedUser(this.laufwerk, true);
					if (account == null)
						return;
					AppStatWriter.Collect(laufwerk,
						2300510,
						account.SBNummer, 1);
				}

				// Runs after the form is shown, so a load error is reported against the visible
				// form, which then closes.
				this.Init();
				if (selectedFirma > 0)
				{
					firmenControl.SelectedFirmaId = selectedFirma;
				}
			}
			catch (Exception ex)
			{
				ExceptionHandler.Show(this, ex);
				Close();
			}
		}

		/// <summary>
		/// Closing is cancelled whenever FirmaSaveCheck declines, for example when the user chooses
		/// Cancel, the input is invalid or admin rights are missing.
		/// </summary>
		protected override void OnClosing(CancelEventArgs e)
		{
			base.OnClosing(e);
			if (!e.Cancel)
			{
				if (!FirmaSaveCheck(true))
				{
					e.Cancel = true;
				}
			}
		}

        protected override bool ProcessDialogKey(Keys keyData)
        {
            // Ctrl+S saves only while the save button is enabled; returning true consumes the key.
            if (((keyData == (Keys.Control | Keys.S))) && saveFirmaStripBn.Enabled)
            {
                saveFirmaStripBn.PerformClick();
                return true;
            }
            return base.ProcessDialogKey(keyData);
        }

		private void Init()
		{
			// One connection serves both the editor setup and the list load and is disposed
			// afterwards; Reload goes through here too.
			using (VallaliaDbConnection conn = MainManager.GetConnection(this.laufwerk))
			{
				this.editFirmaControl.Init(this.laufwerk, null, conn);
				this.firmenControl.Display(this.laufwerk, conn);
            }
		}

		private void abbrBn_Click(object sender, EventArgs e)
		{
			this.Close();
		}

		private void uebernehmenBn_Click(object sender, EventArgs e)
		{
			// Pending changes are settled first; if that is declined, the dialog stays open.
			if (this.allowEdit)
			{
				if (!this.FirmaSaveCheck(true))
					return;
			}

			// A missing selection only shows a hint and keeps the form open.
			this.firma = this.firmenControl.SelectedFirma;
			if (this.firma == null)
			{
				MessageBox.Show(this, "Bitte wählen Sie eine Firma aus.", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
				return;
			}
			this.DialogResult = DialogResult.OK;
			this.Close();
		}

		/// <summary>
		/// OK with a null Firma lets the caller tell "no company" apart from Abbrechen.
		/// </summary>
		private void Keine_Click(object sender, EventArgs e)
		{
			this.firma = null;
			this.DialogResult = DialogResult.OK;
			this.Close();

		}

		/// <summary>
		/// Null whenever the editor is read-only, even though it still displays the selected
		/// company.
		/// </summary>
		private Firma FirmaInEdit
		{
			get
			{
				if (this.editFirmaControl.ReadOnly)
					return null;
				return this.editFirmaControl.Firma;
			}
		}

		/// <summary>
		/// Returns true when the caller may move on: nothing changed, nothing is in edit, the user
		/// chose No, or the save succeeded. False keeps the edit open. With askForSave false, as
		/// for the save button, it saves without asking.
		/// </summary>
		private bool FirmaSaveCheck(bool askForSave)
		{
			// Validation pushes pending input into the Firma before Changed is read.
			if (!this.editFirmaControl.ReadOnly)
				this.editFirmaControl.ValidateChildren();
			if (!this.editFirmaControl.Changed)
			{
				FirmaEndEdit();
				return true;
			}

			Firma editFirma = this.FirmaInEdit;
			if (editFirma == null)
				return true;

			IAccount account = AuthContext.GetAuthenticatedUser(this.laufwerk, true);
			// A new company has Id 0, so the rights check is made against 0.
			if (account == null || !account.IsAdminOfFirma(editFirma.Id))
			{
			  AccessDeniedDialog.ShowDialog(this,
			                                "Nur Administratoren dürfen die Firmenstammdaten ändern.");
				return false;
			}

			if (askForSave)
			{
				// This can be reached from OnClosing, so the form is brought forward before the
				// prompt appears.
				Activate();
				DialogResult dr = MessageBox.Show(this,
					"Möchten Sie die Änderungen an der Firma speichern?",
					"Änderungen speichern?", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
				if (dr == DialogResult.Cancel)
				{
					return false;
				}
				else if (dr == DialogResult.No)
				{
					FirmaEndEdit();
					return true;
				}
			}

			try
			{
				string errorMsg = this.editFirmaControl.GetErrors();
				if (!string.IsNullOrEmpty(errorMsg))
				{
					MessageBox.Show(
						this, errorMsg, "Fehlerhafte Angaben", MessageBoxButtons.OK, MessageBoxIcon.Information);
					return false;
				}

				// Id 0 marks a company not yet stored; it is read before Save, so the list update
				// below does not depend on what Save does to the Id.
				bool isNewFirm = editFirma.Id == 0;
				if (this.editFirmaControl.Save())
				{
					if (isNewFirm)
					{
						this.firmenControl.BindList.Add(editFirma);
						this.firmenControl.BindList.Sort();
					}
					else
					{
						// The edited instance takes the old entry's position. With [A(1), B(2),
						// C(3)] and B edited: index 1, insert gives [A, B', B, C], remove gives
						// [A, B', C].
						Firma toReplace = null;
						foreach (Firma firm in this.firmenControl.BindList)
							if (firm.Id == editFirma.Id)
								toReplace = firm;
						int index = this.firmenControl.BindList.IndexOf(toReplace);
						this.firmenControl.BindList.Insert(index, editFirma);
						this.firmenControl.BindList.Remove(toReplace);
					}
					// The saved company is reselected, and FirmaEndEdit then reloads it into the
					// editor as read-only.
					this.firmenControl.SelectedFirmaId = editFirma.Id;
					FirmaEndEdit();
					return true;
				}
				else
				{
					return false;
				}
			}
			catch (Exception ex)
			{
				ExceptionHandler.Show(this, ex);
				return false;
			}
		}


		private void FirmaAdd()
		{
			// Any open edit is resolved before the rights check. Only cross-company admins may
			// add, and they start from an empty Firma.
			if (!FirmaSaveCheck(true))
				return;

			IAccount account = AuthContext.GetAuthenticatedUser(this.laufwerk, true);
			if (account == null || !account.IsSuperAdmin)
			{
			  AccessDeniedDialog.ShowDialog(this,
			                                "Nur firmenübergreifende Administratoren dürfen neue Firmen anlegen.");
			  return;
			}
			try
			{
				using (ManagerPool pool = new ManagerPool(this.laufwerk))
				{
					FirmaStartEdit(new Firma(), pool);
				}
			}
			catch (Exception ex)
			{
				ExceptionHandler.Show(this, ex);
			}
		}

		/// <summary>
		/// Needs a selected company. After resolving any open edit, it loads the company in full
		/// from the database, using the editor's Stichtag when one is set.
		/// </summary>
		private void FirmaStartEdit()
		{
			if (this.firmenControl.SelectedFirma == null)
				return;
			if (!FirmaSaveCheck(true))
				return;
			try
			{
				long editFirmaId = this.firmenControl.SelectedFirma.Id;
				IAccount account = AuthContext.GetAuthenticatedUser(this.laufwerk, true);
				if (account == null || !account.IsAdminOfFirma(editFirmaId))
				{
				  AccessDeniedDialog.ShowDialog(this,
				                                "Nur Administratoren dürfen eine Firma bearbeiten.");
				  return;
				}

				Firma firm = null;
				using (ManagerPool pool = new ManagerPool(this.laufwerk))
				{
					FirmaManager manager = pool.GetManager<FirmaManager>();
					// Stichtag-Wert der Edit-Einstellungen übernehmen
					if (editFirmaControl.StichtagInit.HasValue)
						firm = manager.LoadFull<Firma>(editFirmaId, editFirmaControl.StichtagInit.Value);
					else
						firm = manager.LoadFull<Firma>(editFirmaId);
					FirmaStartEdit(firm, pool);
				}
			}
			catch (Exception ex)
			{
				ExceptionHandler.Show(this, ex);
			}
		}

		private void FirmaStartEdit(Firma firm, ManagerPool pool)
		{
			this.editFirmaControl.SetFirma(firm, pool);
			// A null company leaves the editor read-only, so no edit is opened.
			this.editFirmaControl.ReadOnly = (firm == null);
		}

		/// <summary>
		/// Clearing Changed on the edited instance drops its changes. The editor then shows the
		/// selected company as read-only. The cancel button calls this directly, without a prompt;
		/// when nothing is in edit, it does nothing.
		/// </summary>
		private void FirmaEndEdit()
		{
			if (this.FirmaInEdit != null)
			{
				this.FirmaInEdit.Changed = false;
				try
				{
					using (ManagerPool pool = new ManagerPool(this.laufwerk))
					{
						this.editFirmaControl.SetFirma(this.firmenControl.SelectedFirma, pool);
					}
					this.editFirmaControl.ReadOnly = true;
				}
				catch (Exception ex)
				{
					ExceptionHandler.Show(this, ex);
				}
			}
		}

		/// <summary>
		/// Refuses while an edit is open. It requires admin rights for the company and blocks
		/// deleting the standard company. It asks once, and a second time for imported companies,
		/// then reloads the list.
		/// </summary>
		private void FirmaRemove()
		{
			if (this.FirmaInEdit != null)
			{
				MessageBox.Show(this, "Es befindet sich zur Zeit eine Firma in Bearbeitung.\r\nBitte beenden Sie zuerst die Bearbeitung", "Firma in Bearbeitung", MessageBoxButtons.OK, MessageBoxIcon.Information);
				return;
			}

			Firma delFirma = this.firmenControl.SelectedFirma;
			if (delFirma == null)
				return;

			IAccount account = AuthContext.GetAuthenticatedUser(this.laufwerk, true);
			if (account == null || !account.IsAdminOfFirma(delFirma.Id))
			{
        AccessDeniedDialog.ShowDialog(this,
                                      "Nur Administratoren dürfen die Firmenstammdaten ändern.");
				return;
			}

			if (delFirma.Id == AuthContext.GetStandardFirmaId(this.laufwerk))
			{
				MessageBox.Show(this, "Die aktive Firma kann nicht gelöscht werden.", "Löschen nicht möglich", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}

			try
			{
				// Button2 makes No the default, so pressing Enter does not delete.
				if (DialogResult.Yes != MessageBox.Show(this,
					string.Format("Sind Sie sicher, dass Sie die Firma '{0}' löschen wollen?", delFirma),
					"Firma löschen?",
					MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2))
				{
					return;	// NO
				}

				// A non-empty ImportKennung triggers the second confirmation.
				if (delFirma.ImportKennung != Guid.Empty)
				{
					if (DialogResult.Yes != MessageBox.Show(this,
					          "Diese Firma wurde über die Basiseinrichtung angelegt. Wenn Sie nur die Nummer oder Bezeichnung der Firma ändern möchten, können Sie das über die normale Bearbeitung tun, anstatt die Firma zu löschen. \r\nSind Sie absolut sicher, dass Sie die Firma löschen wollen?",
					          "W A R N U N G",
					          MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2))
						return;	// NO
				}

				using (ManagerPool pool = new ManagerPool(this.laufwerk))
				{
					pool.GetManager<FirmaManager>().RemoveExisting(delFirma);
				}
				this.firmenControl.ResetList();
			}
			catch (Exception ex)
			{
				ExceptionHandler.Show(this, ex);
			}
		}

		#region ToolStrip-Aktionen
		private void addFirmaStripBn_Click(object sender, EventArgs e)
		{
			this.FirmaAdd();
		}

		private void editFirmaStripBn_Click(object sender, EventArgs e)
		{
			this.FirmaStartEdit();
		}

		private void editCancelFirmaStripBn_Click(object sender, EventArgs e)
		{
			this.FirmaEndEdit();
		}

		private void saveFirmaStripBn_Click(object sender, EventArgs e)
		{
			this.FirmaSaveCheck(false);
		}

		private void removeFirmaStripBn_Click(object sender, EventArgs e)
		{
			this.FirmaRemove();
		}

		void showDeletedToolStripButton_CheckedChanged(object sender, EventArgs e)
		{
			// The list control decides what the toggle shows.
			firmenControl.IncludeDeleted = showDeletedToolStripButton.Checked;
		}
		#endregion

		#region FirmaListe

		/// <summary>
		/// In edit mode a left double click starts editing the selection. In selection mode it
		/// takes the company under the mouse and closes only if one was hit.
		/// </summary>
		private void firmenControl_MouseDoubleClick(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left)
			{
				if (this.allowEdit)
				{
					this.FirmaStartEdit();
				}
				else
				{
					this.firma = this.firmenControl.MouseFirma;
					if (this.firma != null)
					{
						this.DialogResult = DialogResult.OK;
						this.Close();
					}
				}
			}
		}

		/// <summary>
		/// While an edit is open, selection changes do not replace the company in the editor.
		/// </summary>
		private void firmenControl_SelectionChanged(object sender, EventArgs e)
		{
			try
			{
				if (allowEdit)
				{
					if (this.FirmaInEdit == null)
					{
						using (ManagerPool pool = new ManagerPool(this.laufwerk))
						{
							this.editFirmaControl.SetFirma(this.firmenControl.SelectedFirma, pool);
						}
						this.editFirmaControl.ReadOnly = true;
					}
				}
			}
			catch (Exception ex)
			{
				ExceptionHandler.Show(this, ex);
			}
		}

		#endregion

		#region IStammChildForm-Implementation

		public bool HasToolStrip
		{
			get { return true; }
		}

		public ToolStrip ToolStrip
		{
			get { return this.toolStrip; }
		}

		/// <summary>
		/// Reloads editor and list through Init on a fresh connection.
		/// </summary>
		public void Reload()
		{
			this.Init();
		} 
		#endregion
	}
}
