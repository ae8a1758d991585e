/*
 * Lists countries (Land) in a grid bound to a BindingListView and shows the selected one in an
 * edit control. Toolbar, context menu and double-click switch that control to edit mode, and a
 * country counts as being edited exactly while the control is not ReadOnly. LandSaveCheck runs
 * before a new edit starts, before closing and on save: it validates, saves, updates the list and
 * returns the control to read-only. When built with a landId, the toolbar and grid are hidden and
 * Reload loads only that country and opens it for editing, or starts a new one for id 0. OnShown
 * calls editLandControl.Init before Reload.
 */
using Vallalia;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Vallalia.BusinessObjects;
using Vallalia.ComponentModel;
using Vallalia.Data;
using Vallalia.Security;
using Vallalia.ComponentModel.Design;

namespace DrariRia.Design
{
	internal partial class LaenderForm: Vallalia.Common.PositionedForm, IStammChildForm
	{
		#region Fields

		private readonly String laufwerk;
		/// <summary>
		/// Data source of the grid; adding, replacing, removing and sorting all go through this
		/// list so the grid follows.
		/// </summary>
		private readonly BindingListView<Land> bindList;
		/// <summary>
		/// True while Reload refills the list, so laenderGrid_AfterSelChange ignores the selection
		/// changes this causes.
		/// </summary>
		private Boolean displayList;
		private readonly UserAgent _userAgent;
		/// <summary>
		/// Null in list mode, because only the second constructor sets it; 0 means create a new
		/// country and a positive value means load and edit just that one.
		/// </summary>
		private readonly Int64? _landId;

		#endregion

		#region Constructors

		/// <summary>
		/// The edit control starts read-only, so nothing can be edited until LandAdd or
		/// LandStartEdit switches it.
		/// </summary>
		public LaenderForm(String laufwerk)
		{
			InitializeComponent();

			this.laufwerk = laufwerk;

			this.bindList = new BindingListView<Land>();
			((C1.Win.C1FlexGrid.C1FlexGridBase) laenderGrid).DataSource = this.bindList;

            this.editLandControl.ReadOnly = true;

            this._userAgent = UserAgent.GetAgent(laufwerk);
		}

		/// <summary>
		/// Dialog mode: the grid panel is collapsed and the Speichern/Abbrechen panel replaces the
		/// toolbar.
		/// </summary>
		public LaenderForm(String laufwerk, Int64 landId)
			: this(laufwerk)
		{
			this._landId = landId;

			this.toolStrip.Visible = false;
			this.buttonPanel.Visible = true;

			this.splitContainer.Panel1Collapsed = true;
		}

		#endregion

		#region Properties

		/// <summary>
		/// Row -1 means no row is selected; a row whose DataSource is not a Land also yields null.
		/// </summary>
		private Land SelectedLand
		{
			get
			{
				if (((C1.Win.C1FlexGrid.C1FlexGridBase) laenderGrid).Row > -1)
				{
					return ((C1.Win.C1FlexGrid.C1FlexGridBase) laenderGrid).Rows[((C1.Win.C1FlexGrid.C1FlexGridBase) laenderGrid).Row].DataSource as Land;
				}
				else
				{
					return null;
				}
			}
		}

		/// <summary>
		/// Returns 0 when nothing is selected; the setter scans the rows for a Land with that Id
		/// and clears the selection when the value is not positive or no row matches.
		/// </summary>
		private Int64 SelectedLandId
		{
			get
			{
				if (this.SelectedLand == null)
				{
					return 0;
				}
				else
				{
					return this.SelectedLand.Id;
				}
			}
			set
            {
                Boolean found = false;
				if (value > 0)
				{
					foreach (C1.Win.C1FlexGrid.Row row in ((C1.Win.C1FlexGrid.C1FlexGridBase) laenderGrid).Rows)
					{
						Land langLand = row.DataSource as Land;
						if (langLand != null && langLand.Id == value)
						{
							((C1.Win.C1FlexGrid.C1FlexGridBase) laenderGrid).Select(row.Index, ((C1.Win.C1FlexGrid.C1FlexGridBase) laenderGrid).Col, true);
	                        found = true;
							break;
						}
					}
				}
                if (!found)
                {
                    ((C1.Win.C1FlexGrid.C1FlexGridBase) laenderGrid).Select(-1, ((C1.Win.C1FlexGrid.C1FlexGridBase) laenderGrid).Col);
                }
			}
        }

		#endregion

		/// <summary>
		/// In ClassicSachbearbeiter mode, a missing account returns before Init and Reload, so the
		/// form stays empty; any exception while loading closes the form.
		/// </summary>
		protected override void OnShown(EventArgs e)
		{
			base.OnShown(e);

			Refresh();

			try
			{
				if (AuthContext.Mode == AuthenticationMode.ClassicSachbearbeiter)
				{
					IAccount account = AuthContext.GetAuthenticatedUser(laufwerk, true);
					if (account == null)
					{
						return;
					}
					Vallalia.Common.AppStatWriter.Collect(laufwerk, 2300516, account.SBNummer, 1);
				}

				this.editLandControl.Init(this.laufwerk);
				this.Reload();
			}
			catch (Exception ex)
			{
				Vallalia.Common.ExceptionHandler.Show(this, ex);
				this.Close();
			}
		}

		/// <summary>
		/// Runs only if the base handler did not cancel; pending changes prompt Yes/No/Cancel, and
		/// a false result from LandSaveCheck keeps the form open.
		/// </summary>
		protected override void OnClosing(CancelEventArgs e)
		{
			base.OnClosing(e);
			if (! e.Cancel)
			{
				if (! this.LandSaveCheck(true))
				{
					e.Cancel = true;
				}
			}
		}

		/// <summary>
		/// KeyPreview is set in the designer, so the form sees Ctrl+Alt+H before the focused child
		/// control does.
		/// </summary>
		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);
			// Aktiviere den HotlineModus, wenn die entsprechende Tastenkombination gedrückt wurde
			if (e.Control && e.Alt && e.KeyCode == Keys.H)
			{
				if (HotlineMode.ShowPasswordInput(this))
				{
					this.editLandControl.Hotlinemode = true;
				}
			}
		}

		/// <summary>
		/// Setting DialogResult closes the modal dialog, which happens only when the save check
		/// succeeds.
		/// </summary>
		private void saveButton_Click(Object sender, EventArgs e)
		{
			if (this.LandSaveCheck(false))
			{
				this.DialogResult = DialogResult.OK;
			}
		}

		#region Länder-Methoden
		/// <summary>
		/// Returns null while the control is read-only, which the other methods use as the test for
		/// "not editing".
		/// </summary>
		private Land LandInEdit()
		{
			if (! this.editLandControl.ReadOnly)
			{
				return this.editLandControl.Land;
			}
			else
			{
				return null;
			}
		}

		/// <summary>
		/// The new Land has Id 0, which LandSaveCheck later uses to add it to the list instead of
		/// replacing an entry; no connection is passed for it.
		/// </summary>
		private void LandAdd()
		{
			if (! this._userAgent.CheckPermission(CentralPrivilege.EditBankFinaGemLnd, true, this))
			{
				return;
			}
			// Die vorherige Bearbeitung beenden
			if (this.LandSaveCheck(true))
			{
				try
				{
					this.LandStartEdit(new Land(), null);
				}
				catch (Exception exc)
				{
					Vallalia.Common.ExceptionHandler.Show(this, exc);
				}
			}
		}

		/// <summary>
		/// Loads a fresh, fully loaded copy by Id instead of using the grid's instance, and calls
		/// SetLand inside the using so the connection is still open while the control receives it.
		/// </summary>
		private void LandStartEdit()
		{
			if (! this._userAgent.CheckPermission(CentralPrivilege.EditBankFinaGemLnd, true, this))
			{
				return;
			}
			// Die vorherige Bearbeitung beenden
			if (this.SelectedLand != null && this.LandSaveCheck(true))
			{
				try
				{
					Int64 id = this.SelectedLand.Id;
					Land land = null;
					using (ManagerPool mp = new ManagerPool(this.laufwerk))
					{
						land = mp.GetManager<LandManager>().LoadFull<Land>(id);

						this.LandStartEdit(land, mp.Connection);
					}
				}
				catch (Exception exc)
				{
					Vallalia.Common.ExceptionHandler.Show(this, exc);
				}
			}
		}

		private void LandStartEdit(Land land, VallaliaDbConnection connection)
		{
			this.editLandControl.SetLand(land, connection);
			this.editLandControl.ReadOnly = false;
		}

		/// <summary>
		/// Returns true when the caller may go on. No changes ends the edit; Cancel returns false;
		/// No discards and returns true; Yes, or askForSave false, validates and saves. Failed
		/// permission, validation, Save or an exception each return false.
		/// </summary>
		private Boolean LandSaveCheck(Boolean askForSave)
		{
			if (! this.editLandControl.Changed)
			{
				this.LandEndEdit();
				return true;
			}

			if (! this._userAgent.CheckPermission(CentralPrivilege.EditBankFinaGemLnd, true, this))
			{
				return false;
			}

			// Falls das Steuerelement so konfiguriert wurde, dass es gerade
			// keine Daten anzeigt, gibt es hier nichts zu prüfen
			Land land = this.LandInEdit();
			if (land == null)
			{
				return true;
			}

			if (askForSave)
			{
				DialogResult dlgResult = MessageBox.Show(this, "Möchten Sie die Änderungen an dem Land speichern?", "Änderungen speichern?", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
				if (dlgResult == DialogResult.Cancel)
				{
					return false;
				}
				else if (dlgResult == DialogResult.No)
				{
					this.LandEndEdit();
					return true;
				}
			}
			// else - Speichern ohne nachzufragen

			try
			{
				if (!this.editLandControl.ValidSettings())
				{
					MessageBox.Show(this, "Bitte Überprüfen Sie die Angaben.", "Fehlerhafte Angaben",
						MessageBoxButtons.OK, MessageBoxIcon.Information);
					return false;
				}

				// Wenn die ID 0 ist, ist es ein neues Land, das in die Liste eingefügt werden muss
				Boolean isNewLand = land.Id == 0;

				// isNewLand is read before Save is called.
				if (this.editLandControl.Save())
				{
					if (isNewLand)
					{
						this.bindList.Add(land);
						this.SortLaender();
					}
					else
					{
						// Die Liste muss für BindingList neu zugewiesen werden, so dass ein ListChanged ausgelöst wird.
						Land alt = null;
						// Matched by Id because the edited object is a separately loaded copy, not
						// the instance held in the list.
						foreach (Land l in this.bindList)
						{
							if (l.Id == land.Id)
							{
								alt = l;
								break;
							}
						}
						// Inserting before removing keeps the position: the old entry at index 3
						// moves to 4 and is removed, so the saved copy ends up at 3.
						Int32 index = this.bindList.IndexOf(alt);
						this.bindList.Insert(index, land);
						this.bindList.Remove(alt);
					}

					// Die Auswahl neu setzen, um den geänderten Wert anzuzeigen
					this.SelectedLandId = land.Id;
					// Die Bearbeitung beenden
					this.LandEndEdit();
					return true;
				}
			}
			catch (Exception exc)
			{
				Vallalia.Common.ExceptionHandler.Show(this, exc);
				return false;
			}
			// Das Setzen von Speichern ist gescheitert.
			return false;
		}

		/// <summary>
		/// Reloads the control from the current grid selection and makes it read-only, which drops
		/// unsaved edits; nothing happens when no edit is running.
		/// </summary>
		private void LandEndEdit()
		{
			if (this.LandInEdit() != null)
			{
				try
				{
					this.editLandControl.SetLand(this.SelectedLand, null);
					this.editLandControl.ReadOnly = true;
				}
				catch (Exception exc)
				{
					Vallalia.Common.ExceptionHandler.Show(this, exc);
				}
			}
		}

		/// <summary>
		/// Refused while an edit is open; the entry leaves the list only after RemoveExisting
		/// returns without an exception.
		/// </summary>
		private void LandRemove()
		{
			if (! this._userAgent.CheckPermission(CentralPrivilege.EditBankFinaGemLnd, true, this))
			{
				return;
			}

			if (this.LandInEdit() != null)
			{
				MessageBox.Show(this, "Es befindet sich zur Zeit ein Land in Bearbeitung.\r\nBitte beenden Sie zuerst die Bearbeitung",
					"Land in Bearbeitung", MessageBoxButtons.OK, MessageBoxIcon.Information);
			}
			else
			{
				Land lang = this.SelectedLand;
				if (lang != null)
				{
					try
					{
						if (MessageBox.Show(this, String.Format("Möchten Sie '{0}' löschen?", lang), "Land löschen?",
							MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
						{
							using (LandManager LandMgr = new LandManager(this.laufwerk))
							{
								LandMgr.RemoveExisting(lang);
							}

							this.bindList.Remove(lang);
						}
					}
					catch (Exception exc)
					{
						Vallalia.Common.ExceptionHandler.Show(this, exc);
					}
				}
			}
		}

		/// <summary>
		/// Ordinal comparison sorts by character code, so "Österreich" (Ö is U+00D6) comes after
		/// "Zypern" (Z is U+005A).
		/// </summary>
		private void SortLaender()
		{
			this.bindList.Sort((Land x, Land y) =>
				{
					// This handles cases where one or both are null.
					return String.CompareOrdinal(x.Name, y.Name);
				});
		}
		#endregion

		#region Event-Handler (Toolbar)
		private void addLandStripBn_Click(Object sender, EventArgs e)
		{
			this.LandAdd();
		}

		private void editLandStripBn_Click(Object sender, EventArgs e)
		{
			this.LandStartEdit();
		}

		private void editCancelLandStripBn_Click(Object sender, EventArgs e)
		{
			this.LandEndEdit();
		}

		private void saveLandStripBn_Click(Object sender, EventArgs e)
		{
			this.LandSaveCheck(false);
		}

		private void removeLandStripBn_Click(Object sender, EventArgs e)
		{
			this.LandRemove();
		}
		#endregion

		private void editLandControl_ReadOnlyChanged(Object sender, EventArgs e)
		{
		}

		/// <summary>
		/// While a country is being edited, changing the selection leaves the control's content
		/// untouched.
		/// </summary>
		private void laenderGrid_AfterSelChange(Object sender, C1.Win.C1FlexGrid.RangeEventArgs e)
		{
			if (this.displayList)
				return;
			try
			{
				// Die Änderung ignorieren, falls sich das Land noch in der
				// Bearbeitung befindet, da bei Abbruch der Bearbeitung die
				// letzte Änderungen angezeigt werden, so wie sie in der
				// Datenbank stehen
				if (this.LandInEdit() == null)
				{
					this.editLandControl.SetLand(this.SelectedLand, null);
					this.editLandControl.ReadOnly = true;
				}
			}
			catch (Exception exc)
			{
				Vallalia.Common.ExceptionHandler.Show(this, exc);
			}
		}
		#region Event-Handler (Grid)
		private void laenderGrid_MouseDoubleClick(object sender, MouseEventArgs e)
		{
			this.LandStartEdit();
		}
		#endregion

		#region IStammChildForm

		public Boolean HasToolStrip
		{
			get
			{
				return true;
			}
		}

		public ToolStrip ToolStrip
		{
			get
			{
				return this.toolStrip;
			}
		}

		/// <summary>
		/// Guards AfterSelChange with displayList while refilling. An Id of 0 starts a new country
		/// without loading anything; otherwise LoadList gets either one Id or an empty array in
		/// list mode. In list mode the selection is cleared afterwards.
		/// </summary>
		public void Reload()
		{
			this.displayList = true;

			this.bindList.Clear();

			List<Land> laender = new List<Land>();
		
			//form command was from app. details with a specific id to show
			if (this._landId == 0)
			{
				this.LandAdd();
			}
			else
			{
				using (LandManager LandMgr = new LandManager(this.laufwerk))
				{
					Int64[] ids = new Int64[0];
					if (this._landId > 0)
					{
						ids = new Int64[] { this._landId.Value }; 
					}

					foreach (Land land in LandMgr.LoadList(ids).Values)
					{
						// Countries flagged Geloescht are kept out of the list.
						if (! land.Geloescht)
						{
							laender.Add(land);
						}
					}

					this.bindList.AddRange(laender);
				}
			}
			this.SortLaender();

			// Cleared before the Select calls below so that they update the edit control through
			// AfterSelChange as usual.
			this.displayList = false;

			//form command was from app. details with a specific id to show
			if (this._landId > 0)
			{
				((C1.Win.C1FlexGrid.C1FlexGridBase)this.laenderGrid).Select(1, 0);
				// Select(1, 0) picks the row after row 0, which holds the single loaded country,
				// and LandStartEdit reloads it and opens it for editing.
				this.LandStartEdit();
			}
			else
			{
				((C1.Win.C1FlexGrid.C1FlexGridBase)this.laenderGrid).Select(-1, -1);
			}
		}
		#endregion
	}
}
