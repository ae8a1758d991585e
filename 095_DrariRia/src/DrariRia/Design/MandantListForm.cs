/*
 * Shows the Mandant records for the store named by _laufwerk and lets the user return one through
 * the Mandant property and DialogResult.OK, or, when editing is allowed, view and edit records in
 * the right split panel. OnShown calls Init once to load the list and the editor. After that,
 * selection changes push the selected record read-only into editMandantControl, and starting an
 * edit loads the full record and makes the editor writable. MandantSaveCheck runs before closing,
 * picking, adding, editing and type actions, so pending edits are saved, discarded or kept. Edit,
 * add, remove and type actions first pass CheckPermission or CheckPermissionForMandantentypChange,
 * which read the authenticated account and its active Firma.
 */
using Vallalia;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;


using Vallalia.Common;
using Vallalia.Common.Controls;
using Vallalia.Data;
using Vallalia.Security;
using DrariRia.Controls;
using DrariRia.Controls.Edit;

namespace DrariRia.Design
{
    /// <summary>
    /// Hosted either as a dialog or as a child form; the IStammChildForm members hand the host the
    /// tool strip and a reload hook, and ISupportDebug opens a generic editor on the selection.
    /// </summary>
    internal sealed class MandantListForm : PositionedForm, Vallalia.ComponentModel.Design.IStammChildForm, Vallalia.ComponentModel.Design.ISupportDebug
    {
        /// <summary>
        /// Non-empty string, checked in the constructor, that is passed to every ManagerPool,
        /// MandantManager, AuthContext and editor call.
        /// </summary>
        private readonly string _laufwerk;
        /// <summary>
        /// Id to preselect after loading; values of zero or less mean no preselection.
        /// </summary>
        private readonly Int64 _selectedMandant;
        private readonly bool _allowEdit;
        /// <summary>
        /// Result read by the caller; it is set by Übernehmen or a double-click, and set to null by
        /// Keine.
        /// </summary>
        private Mandant _mandant;
        /// <summary>
        /// Becomes true once Init has loaded the list, so later Init calls skip loading; Reload
        /// clears it to force a new load.
        /// </summary>
        private bool _secondRun;
        /// <summary>
        /// Optional list; when not null, its entries are added to the list control's filter before
        /// the first display.
        /// </summary>
        private readonly IEnumerable<Mandant> _filterMandantenList;

        /// <summary>
        /// Items of the type filter combo; Alle clears the filter, and each other value maps to the
        /// MandantTyp member of the same name.
        /// </summary>
        internal enum Mandantentyp
        {
            Alle,
            Person,
            Unternehmen,
            Einzelunternehmen,
        }

        public MandantListForm(string laufwerk, bool allowEdit, bool onlyEdit, Int64 mandantId)
            : this(laufwerk, allowEdit, onlyEdit, mandantId, null)
        {
        }

        /// <summary>
        /// Setting allowEdit to false collapses the editor panel and hides the tool strip, which
        /// gives a pure picker. Setting both allowEdit and onlyEdit hides the pick buttons. The add
        /// and remove commands start hidden in every case.
        /// </summary>
        public MandantListForm(string laufwerk, bool allowEdit, bool onlyEdit, Int64 mandantId, IEnumerable<Mandant> filterList)
        {
            InitializeComponent();
            Font = System.Drawing.SystemFonts.MessageBoxFont;
            // In pick-only mode Escape triggers Abbrechen; with editing on, there is no cancel
            // button, so closing goes through OnClosing's save check.
            if (!allowEdit) 
                CancelButton = abbrBn;
            // Parameter
            if (string.IsNullOrEmpty(laufwerk))
                throw new ArgumentNullException("laufwerk");
            _laufwerk = laufwerk;
            _selectedMandant = mandantId;
            _allowEdit = allowEdit;
            _filterMandantenList = filterList;
            // Edit-Buttons
            splitContainer.Panel2Collapsed = !allowEdit;
            toolStrip.Visible = allowEdit;
            // The non-short-circuit & on two bools gives the same result as &&.
            if (allowEdit & onlyEdit)
            {
                auswButtonPanel.Visible = false;
            }
            // The editor starts read-only; MandantInEdit treats ReadOnly as the marker for "no
            // edit in progress".
            editMandantControl.ReadOnly = true;

            BackColor = VallaliaColorTable.StammBackColor;
            ForeColor = VallaliaColorTable.StammForeColor;
            // Remove and its tool-strip button can be revealed later through the Ctrl+Alt+H
            // hotline mode; add has no path in this file that shows it again.
            addMandantStripBn.Visible = false;
            neuenMandantenAnlegenToolStripMenuItem.Visible = false;
            toolStripSeparator2.Visible = false;
            removeMandantStripBn.Visible = false;
            mandantenEntfernenToolStripMenuItem.Visible = false;
            toolStripSeparator3.Visible = false;

            // Fills the combo with the four enum values in declaration order, so Alle comes first.
            mandantentypComboBox.DataSource = Enum.GetValues(typeof(Mandantentyp));
        }

        public Mandant Mandant
        {
          get
          {
            return _mandant;
          }
        }

        /// <summary>
        /// Refresh paints the form before the possibly slow load. If loading or preselection
        /// throws, the error is shown and the form closes.
        /// </summary>
        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            Refresh();

            try
            {
                Init();
                if (_selectedMandant > 0)
                    mandantenControl.SelectedMandantId = _selectedMandant;
                mandantenControl.Focus();
            }
            catch (Exception ex)
            {
                ExceptionHandler.Show(this, ex);
                Close();
                return;
            }
        }

        /// <summary>
        /// Respects a cancel set by base handlers; otherwise unsaved edits are resolved, and
        /// answering Cancel or a failed save keeps the form open.
        /// </summary>
        protected override void OnClosing(CancelEventArgs e)
        {
            base.OnClosing(e);
            if (e.Cancel)
                return;
            if (!MandantSaveCheck(true))
                e.Cancel = true;
        }

        /// <summary>
        /// Loads only while _secondRun is false; the editor and the list share one pooled
        /// connection, which is disposed when loading ends.
        /// </summary>
        private void Init()
        {
            Cursor = Cursors.WaitCursor;
            if (!_secondRun)
            {
                using (var manager = new ManagerPool(_laufwerk))
                {
                    editMandantControl.Init(_laufwerk, null, manager.Connection);
                    // The list is copied into the control's filter list before Display is called.
                    if (_filterMandantenList != null)
                        mandantenControl.FilterMandantenList.AddRange(new List<Mandant>(_filterMandantenList));
                    // DateTime.Now is passed as the reference date for the display.
                    mandantenControl.Display(_laufwerk, manager, DateTime.Now);
                }
                _secondRun = true;
            }
            Cursor = Cursors.Default;
        }

        private void AbbrBn_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// In edit mode, pending changes are resolved first; if they can't be saved, or the user
        /// cancels, nothing is picked.
        /// </summary>
        private void UebernehmenBn_Click(object sender, EventArgs e)
        {
            if (_allowEdit && !MandantSaveCheck(true))
                return;
            _mandant = mandantenControl.SelectedMandant;
            if (_mandant == null)
            {
                MessageBox.Show(this, "Bitte wählen Sie einen Mandanten aus.", Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// Returns OK with a null Mandant, so callers can tell "explicitly none" from Abbrechen,
        /// which leaves DialogResult unset.
        /// </summary>
        private void Keine_Click(object sender, EventArgs e)
        {
            _mandant = null;
            DialogResult = DialogResult.OK;
            Close();
        }

        #region IStammChildForm Members

        public bool HasToolStrip
        {
            get { return true; }
        }

        public ToolStrip ToolStrip
        {
            get { return toolStrip; }
        }

        /// <summary>
        /// Clears the load guard so Init queries the store again.
        /// </summary>
        public void Reload()
        {
            _secondRun = false;
            Init();
        }

        #endregion

        /// <summary>
        /// F5 reloads only when the form is not an MDI child.
        /// </summary>
        protected override void OnKeyUp(KeyEventArgs e)
        {
            base.OnKeyUp(e);
            if (!IsMdiChild && e.KeyData == Keys.F5)
                Reload();
        }

        /// <summary>
        /// Prefers the record being edited, and falls back to the list selection. The outline
        /// editor is reached by reflection: its assembly is loaded by full name, and a static
        /// ShowDialogEditor(IWin32Window, string, long) is invoked. If that method is not found,
        /// the click does nothing.
        /// </summary>
        private void GliederungenStripBn_Click(object sender, EventArgs e)
        {
            var mandant = MandantInEdit() ?? mandantenControl.SelectedMandant;
            if (mandant == null)
                return;
            var assembly = System.Reflection.Assembly.Load("Vallalia.Rechnungswesen.UI, Version=1.0.0.0, Culture=neutral, PublicKeyToken=3d2226e8d0d9d6a8");
            var type = assembly.GetType("Vallalia.Rechnungswesen.GliederungUI");
            var methode = type.GetMethod("ShowDialogEditor", new Type[] { typeof(IWin32Window), typeof(String), typeof(Int64) });
            if (methode != null)
                methode.Invoke(null, new object[] { this, _laufwerk, mandant.Id });
        }

        private void KontenStripBn_Click(object sender, EventArgs e)
        {
            var mandant = MandantInEdit() ?? mandantenControl.SelectedMandant;
            if (mandant == null)
                return;
            Editor.ShowDialogSachkontenMandant(this, _laufwerk, mandant.Id);
        }

        /// <summary>
        /// KeyPreview is enabled, so the form sees Ctrl+Alt+H before child controls. The key is
        /// marked handled even when nothing is selected. A correct password reveals the remove and
        /// Debitoren/Kreditoren buttons and switches the editor to hotline mode; the remove menu
        /// item stays hidden.
        /// </summary>
        private void MandantListForm_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyData != (Keys.H | Keys.Control | Keys.Alt))
                return;
            e.Handled = true;
            if (mandantenControl.SelectedMandant == null)
                return;
            if (HotlineMode.ShowPasswordInput(this))
            {
                removeMandantStripBn.Visible = true;
                debitorenKreditorenStripBn.Visible = true;
                editMandantControl.Hotlinemodus(true);
            }
        }

        private void DebitorenKreditorenStripBn_Click(object sender, EventArgs e)
        {
            var mandant = MandantInEdit() ?? mandantenControl.SelectedMandant;
            if (mandant == null)
                return;
            Editor.ShowDialogPersonenkonten(this, _laufwerk, mandant);
        }

        #region Edit

        /// <summary>
        /// Returns null when no edit is in progress; otherwise it returns whatever the editor
        /// currently holds.
        /// </summary>
        private Mandant MandantInEdit()
        {
            if (editMandantControl.ReadOnly)
                return null;
            return editMandantControl.Mandant;
        }

        /// <summary>
        /// Returns true when the caller may go on. No changes ends any edit and returns true.
        /// Permission failure, Cancel, invalid input, a Save that returns false, or an exception
        /// returns false. No discards the edit. With asktForSave false, used by the save button,
        /// the prompt is skipped and the code saves directly.
        /// </summary>
        private bool MandantSaveCheck(bool asktForSave)
        {
            if (!editMandantControl.Changed)
            {
                MandantEndEdit();
                return true;
            }
            
            var mandant = MandantInEdit();
            // Changed is set but the editor is read-only, so there is nothing to save.
            if (mandant == null)
                return true;
            if (!CheckPermission())
                return false;
            if (asktForSave)
            {
                var result = MessageBox.Show(this, "Möchten Sie die Änderungen an dem Mandanten speichern?", "Änderungen speichern?", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                if (result == DialogResult.Cancel)
                    return false;
                if (result == DialogResult.No)
                {
                    MandantEndEdit();
                    return true;
                }
            }
            try
            {
                if (!editMandantControl.ValidSettings())
                {
                    MessageBox.Show(this, "Bitte überprüfen Sie die Angaben.", "Fehlerhafte Angaben", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return false;
                }

                // Id is read before Save, so a record that had Id 0 is treated as new and appended
                // to the list.
                bool neu = mandant.Id == 0;
                if (editMandantControl.Save())
                {
                    if (neu)
                    {
                        // add
                        mandantenControl.BindList.Add(mandant);
                        // Sort keeps the newly added record in list order rather than at the end.
                        mandantenControl.BindList.Sort();
                    }
                    else
                    {
                        // set
                        Mandant old = null;
                        // The loop keeps the last entry whose Id matches; if none matches, the
                        // list is left unchanged.
                        foreach (var m in mandantenControl.BindList)
                        {
                            if (m.Id == mandant.Id)
                                old = m;
                        }
                        if (old != null)
                        {
                            int pos = mandantenControl.BindList.IndexOf(old);
                            // Inserting before removing keeps the position: with the old entry at
                            // index 3, Insert puts the saved record at 3 and shifts the old one to
                            // 4, and Remove then leaves the saved record at 3.
                            mandantenControl.BindList.Insert(pos, mandant);
                            mandantenControl.BindList.Remove(old);
                        }
                    }

                    // Reselecting by Id makes the list show the saved instance before the editor
                    // returns to read-only.
                    mandantenControl.SelectedMandantId = mandant.Id;
                    MandantEndEdit();
                    return true;
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.Show(this, ex);
                return false;
            }

            return false;
        }

        /// <summary>
        /// Permission is checked against the current selection's firms, since CheckPermission looks
        /// at SelectedMandant; the new record is started without a connection.
        /// </summary>
        private void MandantAdd()
        {
            if (!CheckPermission())
                return;
            if (!MandantSaveCheck(true))
                return;
            try
            {
                var mandant = new Mandant();
                MandantStartEdit(mandant, null);
            }
            catch (Exception ex)
            {
                ExceptionHandler.Show(this, ex);
            }
        }

        /// <summary>
        /// The record is loaded again in full through MandantManager, at the editor's StichtagInit
        /// date when one is set. The second null check repeats the first because MandantSaveCheck
        /// can change the selection before this runs.
        /// </summary>
        private void MandantStartEdit()
        {
             if (!CheckPermission())
                return;
            if (mandantenControl.SelectedMandant == null || !MandantSaveCheck(true))
                return;
            try
            {
                if (mandantenControl.SelectedMandant == null)
                    return;
                var mandantId = mandantenControl.SelectedMandant.Id;
                using (var manager = new ManagerPool(_laufwerk))
                {
                    var mandantManager = manager.GetManager<MandantManager>();
                    var mandant = editMandantControl.StichtagInit.HasValue ? mandantManager.LoadFull<Mandant>(mandantId, editMandantControl.StichtagInit.Value) : mandantManager.LoadFull<Mandant>(mandantId);
                    MandantStartEdit(mandant, manager.Connection);
                }

            }
            catch (Exception ex)
            {
                ExceptionHandler.Show(this, ex);
                return;
            }
        }

        /// <summary>
        /// ReadOnly is cleared first so MandantInEdit reports the edit; CheckImportByNextSetMandant
        /// is called before the new record is set.
        /// </summary>
        private void MandantStartEdit(Mandant mandant, VallaliaDbConnection connection)
        {
            editMandantControl.ReadOnly = false;
            editMandantControl.CheckImportByNextSetMandant();
            editMandantControl.SetMandant(mandant, connection);
        }

        /// <summary>
        /// Does nothing when no edit is running; otherwise it makes the editor read-only again and
        /// shows the current selection, which drops unsaved input.
        /// </summary>
        private void MandantEndEdit()
        {
            if (MandantInEdit() == null)
                return;
            try
            {
                editMandantControl.ReadOnly = true;
                editMandantControl.SetMandant(mandantenControl.SelectedMandant, null);
            }
            catch (Exception ex)
            {
                ExceptionHandler.Show(this, ex);
                return;
            }
        }

        /// <summary>
        /// Refuses while an edit is open, asks for confirmation, deletes by Id, then marks the
        /// in-memory object Geloescht and resets the list.
        /// </summary>
        private void MandantRemove()
        {
            if (!CheckPermission())
                return;
            if (MandantInEdit() != null)
                {
                    MessageBox.Show(this, "Es befindet sich zur Zeit ein Mandant in Bearbeitung.Bitte beenden Sie zuerst die Bearbeitung", "Mandant in Bearbeitung", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
                var mandant = mandantenControl.SelectedMandant;
                if (mandant == null)
                    return;
            try
            {
                    // The prompt shows the record through its ToString output.
                    if (MessageBox.Show(this, string.Format("Möchten Sie '{0}' löschen?", mandant), "Mandanten löschen?", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                        return;
                    using (var manager = new MandantManager(_laufwerk))
                    {
                        manager.DeleteMandant(mandant.Id);
                    }
                    mandant.Geloescht = true;
                    mandantenControl.ResetList();
                }
            catch (Exception ex)
            {
                ExceptionHandler.Show(this, ex);
                return;
            }
        }

        #endregion

        #region Events

        private void AddMandantStripBn_Click(object sender, EventArgs e)
        {
            MandantAdd();
        }

        private void EditMandantStripBn_Click(object sender, EventArgs e)
        {
            MandantStartEdit();
        }

        private void EditCancelMandantStripBn_Click(object sender, EventArgs e)
        {
            MandantEndEdit();
        }

        private void SaveMandantStripBn_Click(object sender, EventArgs e)
        {
            MandantSaveCheck(false);
        }

        private void RemoveMandantStripBn_Click(object sender, EventArgs e)
        {
            MandantRemove();
        }

        /// <summary>
        /// Only the left button counts. With editing allowed, a double-click starts an edit;
        /// otherwise it picks the entry reported by MouseMandant and closes with OK, or does
        /// nothing if that entry is null.
        /// </summary>
        private void MandantenControl_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left)
                return;

            if (_allowEdit)
            {
                MandantStartEdit();
                return;
            }
            _mandant = mandantenControl.MouseMandant;
            if (_mandant == null)
                return;
            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// Skipped in pick-only mode and while an edit is open, so a selection change never
        /// replaces a record being edited.
        /// </summary>
        private void MandantenControl_SelectionChanged(object sender, EventArgs e)
        {
            try
            {
                if (!_allowEdit)
                    return;
                if (MandantInEdit() != null)
                    return;
                editMandantControl.ReadOnly = true;
                editMandantControl.SetMandant(mandantenControl.SelectedMandant, null);
            }
            catch (Exception ex)
            {
                ExceptionHandler.Show(this, ex);
                return;
            }
        }

        #region ISupportDebug Members

        /// <summary>
        /// Opens the generic Editor on the selected record, passing "Id" as an argument; errors are
        /// shown, not thrown.
        /// </summary>
        void Vallalia.ComponentModel.Design.ISupportDebug.EnterDebugMode()
        {
            var mandant = mandantenControl.SelectedMandant;
            if (mandant == null)
                return;
            try
            {
                Editor.Edit(this, _laufwerk, mandant, "Id");    
            }
            catch (Exception ex)
            {
                ExceptionHandler.Show(this, ex);
                return;
            }
        }

        #endregion

        #endregion

        /// <summary>
        /// Pending edits are resolved before the type change. After the conversion dialog returns
        /// OK, only the selected entry is reloaded, and the cursor is reset in finally even if that
        /// fails.
        /// </summary>
        private void MandantentypUmwandelnToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (!MandantSaveCheck(true))
                return;

            var mandant = mandantenControl.SelectedMandant;

            if (mandant == null)
                return;

            if (!CheckPermissionForMandantentypChange())
                return;

            using (MandantentypConverterDialog dialog = new MandantentypConverterDialog(_laufwerk, mandant.Id))
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    try
                    {
                        Cursor = Cursors.WaitCursor;
                        mandantenControl.ReloadSelected(_laufwerk);
                    }
                    catch (Exception ex)
                    {
                        ExceptionHandler.Show(this, ex);
                    }
                    finally
                    {
                        Cursor = Cursors.Default;
                    }
                }
            }
        }

        /// <summary>
        /// Every value other than the three typed ones, meaning Alle, clears the type filter by
        /// passing null.
        /// </summary>
        private void MandantentypComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            switch ((Mandantentyp)mandantentypComboBox.SelectedItem)
            {
                case Mandantentyp.Person:
                    mandantenControl.SetMandanttypfilter(MandantTyp.Person);
                    break;
                case Mandantentyp.Unternehmen:
                    mandantenControl.SetMandanttypfilter(MandantTyp.Unternehmen);
                    break;
                case Mandantentyp.Einzelunternehmen:
                    mandantenControl.SetMandanttypfilter(MandantTyp.Einzelunternehmen);
                    break;
                default:
                    mandantenControl.SetMandanttypfilter(null);
                    break;
            }
        }

        /// <summary>
        /// The confirm item is shown only for records whose type is not yet confirmed; with no
        /// selection, it keeps its previous visibility.
        /// </summary>
        private void ContextMenuStrip_Opening(object sender, CancelEventArgs e)
        {
            var mandant = mandantenControl.SelectedMandant;
            if (mandant == null)
                return;
            mandantentypOkToolStripMenuItem.Visible = !mandant.TypBestaetigt;
        }

        /// <summary>
        /// The flag is set in memory and the grid refreshed before the record is saved through
        /// MandantManager.
        /// </summary>
        private void MandantentypOkToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (!MandantSaveCheck(true))
                return;

            var mandant = mandantenControl.SelectedMandant;

            if (mandant == null)
                return;

            if (!CheckPermission())
                return;

            mandant.TypBestaetigt = true;
            mandantenControl.GridRefresh();
            using ( var manager = new ManagerPool(_laufwerk))
            {
                manager.GetManager<MandantManager>().SaveMandant(mandant);
            }
        }

        /// <summary>
        /// Passes the control's UnfilterdList to the bulk confirmation form, not the type-filtered
        /// view.
        /// </summary>
        private void MandantentypBestaetigenToolStripButton_Click(object sender, EventArgs e)
        {
            if (!CheckPermission())
                return;
            var mandanten = mandantenControl.UnfilterdList;
            using (var form = new MandantentypBestaetigungsForm(_laufwerk, mandanten))
            {
                form.ShowDialog(this);
            }
        }

        /// <summary>
        /// Same decision as CheckPermission but based on the EditMandantentyp privilege. A selected
        /// record whose Firmen does not contain the active firm is treated as global and needs the
        /// privilege for all firms. Every other case, including no selection or null Firmen, where
        /// the ?. chain yields null and null == false is false, needs the privilege for the active
        /// firm.
        /// </summary>
        private bool CheckPermissionForMandantentypChange()
        {
            var account = AuthContext.GetAuthenticatedUser(_laufwerk, false);
            if (account == null)
                return false;

            bool allHasPrivileg = account.CheckPermission(GeneralPrivilege.EditMandantentyp);
            bool activeHasPrivileg = account.CheckPermission(GeneralPrivilege.EditMandantentyp, account.ActiveFirmaId);

            var firma = account.ActiveFirma as Firma;            
            if (firma == null)
            {
                MessageBox.Show(this, "Es sind keine Firmen vorhanden. Bearbeitung nicht möglich.", "Mandantentyp wechseln", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }

            if ( mandantenControl.SelectedMandant?.Firmen?.ContainsAktive == false)
            {
                if (!allHasPrivileg)
                {
                    UserAgent.ShowAccessDenied(this, "Sie dürfen nicht den Mandantentyp von globale (für alle Firmen sichtbare) Mandanten wechseln.");
                    return false;
                }
            }
            else
            {
                if (!activeHasPrivileg)
                {
                    UserAgent.ShowAccessDenied(this, GeneralPrivilege.EditMandanten.GetAccessDeniedMessage(firma.Bezeichnung));
                    return false;
                }

            }
            return true;
            
        }

        /// <summary>
        /// Returns false without a message when no user is authenticated. Otherwise it warns when
        /// there is no active Firma. Records whose Firmen lacks the active firm need EditMandanten
        /// for all firms, and every other case, including no selection, needs EditMandanten for the
        /// active firm.
        /// </summary>
        private bool CheckPermission()
        {
            var account = AuthContext.GetAuthenticatedUser(_laufwerk, false);
            if (account == null)
                return false;

            bool allHasPrivileg = account.CheckPermission(GeneralPrivilege.EditMandanten);
            bool activeHasPrivileg = account.CheckPermission(GeneralPrivilege.EditMandanten, account.ActiveFirmaId);

            var firma = account.ActiveFirma as Firma;
            if ( firma == null)
            {
                MessageBox.Show(this, "Es sind keine Firmen vorhanden. Bearbeitung nicht möglich.", "Mandant bearbeiten", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            } 
            if (mandantenControl.SelectedMandant?.Firmen?.ContainsAktive == false)
            {
                if (!allHasPrivileg)
                {
                    UserAgent.ShowAccessDenied(this, "Sie dürfen keine globale (für alle Firmen sichtbare) Mandanten bearbeiten.");
                    return false;
                }
            } else
            {
                if (!activeHasPrivileg)
                {
                    UserAgent.ShowAccessDenied(this, GeneralPrivilege.EditMandanten.GetAccessDeniedMessage(firma.Bezeichnung));
                    return false;
                }

            }
            return true;

        }

        #region Windows Form Designer generated code

        private IContainer components;
        private Panel auswButtonPanel;
        private Button abbrBn;
        private Button uebernehmenBn;
        private Button Keine;
        private ToolStripEx toolStrip;
        private ToolStripButton addMandantStripBn;
        private ToolStripButton editMandantStripBn;
        private ToolStripButton editCancelMandantStripBn;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripButton saveMandantStripBn;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripButton removeMandantStripBn;
        private SplitContainer splitContainer;
        private MandantenControl mandantenControl;
        private EditMandantControl editMandantControl;
        private ContextMenuStrip contextMenuStrip;
        private ToolStripMenuItem neuenMandantenAnlegenToolStripMenuItem;
        private ToolStripMenuItem mandantenBearbeitenToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator3;
        private ToolStripMenuItem mandantenEntfernenToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator4;
        private ToolStripButton gliederungenStripBn;
        private ToolStripSeparator toolStripSeparator5;
        private ToolStripButton kontenStripBn;
        private ToolStripButton debitorenKreditorenStripBn;
        private ToolStripSeparator toolStripSeparator6;
        private ToolStripMenuItem mandantentypUmwandelnToolStripMenuItem;
        private Panel mandantentypPanel;
        private ComboBox mandantentypComboBox;
        private Label label2;
        private ToolStripMenuItem mandantentypOkToolStripMenuItem;
        private ToolStripButton mandantentypBestaetigenToolStripButton;

        /// <summary>
        /// Disposes the designer container, which owns the context menu, before the base form
        /// cleanup.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout: pick buttons docked at the bottom, the tool strip at the top, the
        /// list with its type filter in the fixed left panel, and the editor on the right. The
        /// context menu items reuse the tool-strip click handlers, and KeyPreview is enabled for
        /// the hotline key combination.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            var resources = new ComponentResourceManager(typeof(MandantListForm));
            this.auswButtonPanel = new Panel();
            this.abbrBn = new Button();
            this.uebernehmenBn = new Button();
            this.Keine = new Button();
            this.toolStrip = new ToolStripEx();
            this.addMandantStripBn = new ToolStripButton();
            this.editMandantStripBn = new ToolStripButton();
            this.editCancelMandantStripBn = new ToolStripButton();
            this.toolStripSeparator1 = new ToolStripSeparator();
            this.saveMandantStripBn = new ToolStripButton();
            this.toolStripSeparator2 = new ToolStripSeparator();
            this.removeMandantStripBn = new ToolStripButton();
            this.toolStripSeparator4 = new ToolStripSeparator();
            this.kontenStripBn = new ToolStripButton();
            this.debitorenKreditorenStripBn = new ToolStripButton();
            this.gliederungenStripBn = new ToolStripButton();
            this.toolStripSeparator5 = new ToolStripSeparator();
            this.mandantentypBestaetigenToolStripButton = new ToolStripButton();
            this.splitContainer = new SplitContainer();
            this.mandantenControl = new MandantenControl();
            this.contextMenuStrip = new ContextMenuStrip(this.components);
            this.neuenMandantenAnlegenToolStripMenuItem = new ToolStripMenuItem();
            this.mandantenBearbeitenToolStripMenuItem = new ToolStripMenuItem();
            this.toolStripSeparator3 = new ToolStripSeparator();
            this.mandantenEntfernenToolStripMenuItem = new ToolStripMenuItem();
            this.toolStripSeparator6 = new ToolStripSeparator();
            this.mandantentypUmwandelnToolStripMenuItem = new ToolStripMenuItem();
            this.mandantentypOkToolStripMenuItem = new ToolStripMenuItem();
            this.mandantentypPanel = new Panel();
            this.mandantentypComboBox = new ComboBox();
            this.label2 = new Label();
            this.editMandantControl = new EditMandantControl();
            this.auswButtonPanel.SuspendLayout();
            this.toolStrip.SuspendLayout();
            ((ISupportInitialize)(this.splitContainer)).BeginInit();
            this.splitContainer.Panel1.SuspendLayout();
            this.splitContainer.Panel2.SuspendLayout();
            this.splitContainer.SuspendLayout();
            this.contextMenuStrip.SuspendLayout();
            this.mandantentypPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // auswButtonPanel
            // 
            this.auswButtonPanel.Controls.Add(this.abbrBn);
            this.auswButtonPanel.Controls.Add(this.uebernehmenBn);
            this.auswButtonPanel.Controls.Add(this.Keine);
            this.auswButtonPanel.Dock = DockStyle.Bottom;
            this.auswButtonPanel.Location = new System.Drawing.Point(0, 371);
            this.auswButtonPanel.Name = "auswButtonPanel";
            this.auswButtonPanel.Size = new System.Drawing.Size(840, 40);
            this.auswButtonPanel.TabIndex = 8;
            // 
            // abbrBn
            // 
            this.abbrBn.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.abbrBn.Location = new System.Drawing.Point(753, 5);
            this.abbrBn.Name = "abbrBn";
            this.abbrBn.Size = new System.Drawing.Size(75, 23);
            this.abbrBn.TabIndex = 1;
            this.abbrBn.Text = "Abbrechen";
            this.abbrBn.UseVisualStyleBackColor = true;
            this.abbrBn.Click += new EventHandler(this.AbbrBn_Click);
            // 
            // uebernehmenBn
            // 
            this.uebernehmenBn.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.uebernehmenBn.Location = new System.Drawing.Point(639, 5);
            this.uebernehmenBn.Name = "uebernehmenBn";
            this.uebernehmenBn.Size = new System.Drawing.Size(91, 23);
            this.uebernehmenBn.TabIndex = 0;
            this.uebernehmenBn.Text = "Übernehmen";
            this.uebernehmenBn.UseVisualStyleBackColor = true;
            this.uebernehmenBn.Click += new EventHandler(this.UebernehmenBn_Click);
            // 
            // Keine
            // 
            this.Keine.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.Keine.Location = new System.Drawing.Point(558, 5);
            this.Keine.Name = "Keine";
            this.Keine.Size = new System.Drawing.Size(75, 23);
            this.Keine.TabIndex = 2;
            this.Keine.Text = "Keine";
            this.Keine.UseVisualStyleBackColor = true;
            this.Keine.Click += new EventHandler(this.Keine_Click);
            // 
            // toolStrip
            // 
            this.toolStrip.GripStyle = ToolStripGripStyle.Hidden;
            this.toolStrip.Items.AddRange(new ToolStripItem[] {
                this.addMandantStripBn,
                this.editMandantStripBn,
                this.editCancelMandantStripBn,
                this.toolStripSeparator1,
                this.saveMandantStripBn,
                this.toolStripSeparator2,
                this.removeMandantStripBn,
                this.toolStripSeparator4,
                this.kontenStripBn,
                this.debitorenKreditorenStripBn,
                this.gliederungenStripBn,
                this.toolStripSeparator5,
                this.mandantentypBestaetigenToolStripButton});
            this.toolStrip.Location = new System.Drawing.Point(0, 0);
            this.toolStrip.Name = "toolStrip";
            this.toolStrip.Size = new System.Drawing.Size(840, 25);
            this.toolStrip.TabIndex = 9;
            this.toolStrip.Text = "toolStrip1";
            // 
            // addMandantStripBn
            // 
            this.addMandantStripBn.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.addMandantStripBn.Image = global::Vallalia.Properties.Resources.NewDocument;
            this.addMandantStripBn.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.addMandantStripBn.Name = "addMandantStripBn";
            this.addMandantStripBn.Size = new System.Drawing.Size(23, 22);
            this.addMandantStripBn.Text = "Neuen Mandanten anlegen";
            this.addMandantStripBn.Click += new EventHandler(this.AddMandantStripBn_Click);
            // 
            // editMandantStripBn
            // 
            this.editMandantStripBn.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.editMandantStripBn.Image = global::Vallalia.Properties.Resources.doc_edit;
            this.editMandantStripBn.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.editMandantStripBn.Name = "editMandantStripBn";
            this.editMandantStripBn.Size = new System.Drawing.Size(23, 22);
            this.editMandantStripBn.Text = "Mandant bearbeiten";
            this.editMandantStripBn.Click += new EventHandler(this.EditMandantStripBn_Click);
            // 
            // editCancelMandantStripBn
            // 
            this.editCancelMandantStripBn.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.editCancelMandantStripBn.Image = global::Vallalia.Properties.Resources.doc_editCancel;
            this.editCancelMandantStripBn.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.editCancelMandantStripBn.Name = "editCancelMandantStripBn";
            this.editCancelMandantStripBn.Size = new System.Drawing.Size(23, 22);
            this.editCancelMandantStripBn.Text = "Die aktuelle Bearbeitung abbrechen";
            this.editCancelMandantStripBn.Click += new EventHandler(this.EditCancelMandantStripBn_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // saveMandantStripBn
            // 
            this.saveMandantStripBn.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.saveMandantStripBn.Image = global::Vallalia.Properties.Resources.doc_save;
            this.saveMandantStripBn.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.saveMandantStripBn.Name = "saveMandantStripBn";
            this.saveMandantStripBn.Size = new System.Drawing.Size(23, 22);
            this.saveMandantStripBn.Text = "Änderungen speichern";
            this.saveMandantStripBn.Click += new EventHandler(this.SaveMandantStripBn_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
            // 
            // removeMandantStripBn
            // 
            this.removeMandantStripBn.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.removeMandantStripBn.Image = global::Vallalia.Properties.Resources.Delete;
            this.removeMandantStripBn.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.removeMandantStripBn.Name = "removeMandantStripBn";
            this.removeMandantStripBn.Size = new System.Drawing.Size(23, 22);
            this.removeMandantStripBn.Text = "Ausgewählten Mandanten löschen";
            this.removeMandantStripBn.Click += new EventHandler(this.RemoveMandantStripBn_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(6, 25);
            // 
            // kontenStripBn
            // 
            this.kontenStripBn.DisplayStyle = ToolStripItemDisplayStyle.Text;
            this.kontenStripBn.Image = (System.Drawing.Image)resources.GetObject("kontenStripBn.Image");
            this.kontenStripBn.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.kontenStripBn.Name = "kontenStripBn";
            this.kontenStripBn.Size = new System.Drawing.Size(73, 22);
            this.kontenStripBn.Text = "Sachkonten";
            this.kontenStripBn.Click += new EventHandler(this.KontenStripBn_Click);
            // 
            // debitorenKreditorenStripBn
            // 
            this.debitorenKreditorenStripBn.DisplayStyle = ToolStripItemDisplayStyle.Text;
            this.debitorenKreditorenStripBn.Image = (System.Drawing.Image)resources.GetObject("debitorenKreditorenStripBn.Image");
            this.debitorenKreditorenStripBn.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.debitorenKreditorenStripBn.Name = "debitorenKreditorenStripBn";
            this.debitorenKreditorenStripBn.Size = new System.Drawing.Size(129, 22);
            this.debitorenKreditorenStripBn.Text = "Debitoren / Kreditoren";
            this.debitorenKreditorenStripBn.Visible = false;
            this.debitorenKreditorenStripBn.Click += new EventHandler(this.DebitorenKreditorenStripBn_Click);
            // 
            // gliederungenStripBn
            // 
            this.gliederungenStripBn.DisplayStyle = ToolStripItemDisplayStyle.Text;
            this.gliederungenStripBn.Image = (System.Drawing.Image)resources.GetObject("gliederungenStripBn.Image");
            this.gliederungenStripBn.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.gliederungenStripBn.Name = "gliederungenStripBn";
            this.gliederungenStripBn.Size = new System.Drawing.Size(82, 22);
            this.gliederungenStripBn.Text = "Gliederungen";
            this.gliederungenStripBn.Click += new EventHandler(this.GliederungenStripBn_Click);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            this.toolStripSeparator5.Size = new System.Drawing.Size(6, 25);
            // 
            // mandantentypBestaetigenToolStripButton
            // 
            this.mandantentypBestaetigenToolStripButton.DisplayStyle = ToolStripItemDisplayStyle.Text;
            this.mandantentypBestaetigenToolStripButton.Image = (System.Drawing.Image)resources.GetObject("mandantentypBestaetigenToolStripButton.Image");
            this.mandantentypBestaetigenToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.mandantentypBestaetigenToolStripButton.Name = "mandantentypBestaetigenToolStripButton";
            this.mandantentypBestaetigenToolStripButton.Size = new System.Drawing.Size(147, 22);
            this.mandantentypBestaetigenToolStripButton.Text = "Mandantentyp bestätigen";
            this.mandantentypBestaetigenToolStripButton.Click += new EventHandler(this.MandantentypBestaetigenToolStripButton_Click);
            // 
            // splitContainer
            // 
            this.splitContainer.Dock = DockStyle.Fill;
            this.splitContainer.FixedPanel = FixedPanel.Panel1;
            this.splitContainer.Location = new System.Drawing.Point(0, 25);
            this.splitContainer.Name = "splitContainer";
            this.splitContainer.Panel1.Controls.Add(this.mandantenControl);
            this.splitContainer.Panel1.Controls.Add(this.mandantentypPanel);
            this.splitContainer.Panel2.Controls.Add(this.editMandantControl);
            this.splitContainer.Size = new System.Drawing.Size(840, 346);
            this.splitContainer.SplitterDistance = 362;
            this.splitContainer.TabIndex = 10;
            // 
            // mandantenControl
            // 
            this.mandantenControl.ContextMenuStrip = this.contextMenuStrip;
            this.mandantenControl.Dock = DockStyle.Fill;
            this.mandantenControl.Location = new System.Drawing.Point(0, 26);
            this.mandantenControl.Name = "mandantenControl";
            this.mandantenControl.Size = new System.Drawing.Size(362, 320);
            this.mandantenControl.TabIndex = 0;
            this.mandantenControl.SelectionChanged += new EventHandler(this.MandantenControl_SelectionChanged);
            this.mandantenControl.MouseDoubleClick += new MouseEventHandler(this.MandantenControl_MouseDoubleClick);
            // 
            // contextMenuStrip
            // 
            this.contextMenuStrip.Items.AddRange(new ToolStripItem[] {
                this.neuenMandantenAnlegenToolStripMenuItem,
                this.mandantenBearbeitenToolStripMenuItem,
                this.toolStripSeparator3,
                this.mandantenEntfernenToolStripMenuItem,
                this.toolStripSeparator6,
                this.mandantentypUmwandelnToolStripMenuItem,
                this.mandantentypOkToolStripMenuItem});
            this.contextMenuStrip.Name = "contextMenuStrip";
            this.contextMenuStrip.Size = new System.Drawing.Size(219, 126);
            this.contextMenuStrip.Opening += new CancelEventHandler(this.ContextMenuStrip_Opening);
            // 
            // neuenMandantenAnlegenToolStripMenuItem
            // 
            this.neuenMandantenAnlegenToolStripMenuItem.Image = global::Vallalia.Properties.Resources.NewDocument;
            this.neuenMandantenAnlegenToolStripMenuItem.Name = "neuenMandantenAnlegenToolStripMenuItem";
            this.neuenMandantenAnlegenToolStripMenuItem.Size = new System.Drawing.Size(218, 22);
            this.neuenMandantenAnlegenToolStripMenuItem.Text = "Neuen Mandanten anlegen";
            this.neuenMandantenAnlegenToolStripMenuItem.Click += new EventHandler(this.AddMandantStripBn_Click);
            // 
            // mandantenBearbeitenToolStripMenuItem
            // 
            this.mandantenBearbeitenToolStripMenuItem.Image = global::Vallalia.Properties.Resources.doc_edit;
            this.mandantenBearbeitenToolStripMenuItem.Name = "mandantenBearbeitenToolStripMenuItem";
            this.mandantenBearbeitenToolStripMenuItem.Size = new System.Drawing.Size(218, 22);
            this.mandantenBearbeitenToolStripMenuItem.Text = "Mandanten bearbeiten";
            this.mandantenBearbeitenToolStripMenuItem.Click += new EventHandler(this.EditMandantStripBn_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(215, 6);
            // 
            // mandantenEntfernenToolStripMenuItem
            // 
            this.mandantenEntfernenToolStripMenuItem.Image = global::Vallalia.Properties.Resources.Delete;
            this.mandantenEntfernenToolStripMenuItem.Name = "mandantenEntfernenToolStripMenuItem";
            this.mandantenEntfernenToolStripMenuItem.Size = new System.Drawing.Size(218, 22);
            this.mandantenEntfernenToolStripMenuItem.Text = "Mandanten entfernen";
            this.mandantenEntfernenToolStripMenuItem.Click += new EventHandler(this.RemoveMandantStripBn_Click);
            // 
            // toolStripSeparator6
            // 
            this.toolStripSeparator6.Name = "toolStripSeparator6";
            this.toolStripSeparator6.Size = new System.Drawing.Size(215, 6);
            // 
            // mandantentypUmwandelnToolStripMenuItem
            // 
            this.mandantentypUmwandelnToolStripMenuItem.Image = global::Vallalia.Properties.Resources.ConvertPerson;
            this.mandantentypUmwandelnToolStripMenuItem.Name = "mandantentypUmwandelnToolStripMenuItem";
            this.mandantentypUmwandelnToolStripMenuItem.Size = new System.Drawing.Size(218, 22);
            this.mandantentypUmwandelnToolStripMenuItem.Text = "Mandantentyp wechseln";
            this.mandantentypUmwandelnToolStripMenuItem.Click += new EventHandler(this.MandantentypUmwandelnToolStripMenuItem_Click);
            // 
            // mandantentypOkToolStripMenuItem
            // 
            this.mandantentypOkToolStripMenuItem.Image = global::Vallalia.Properties.Resources.CheckedGreen;
            this.mandantentypOkToolStripMenuItem.Name = "mandantentypOkToolStripMenuItem";
            this.mandantentypOkToolStripMenuItem.Size = new System.Drawing.Size(218, 22);
            this.mandantentypOkToolStripMenuItem.Text = "Mandantentyp bestätigen";
            this.mandantentypOkToolStripMenuItem.Click += new EventHandler(this.MandantentypOkToolStripMenuItem_Click);
            // 
            // mandantentypPanel
            // 
            this.mandantentypPanel.Controls.Add(this.mandantentypComboBox);
            this.mandantentypPanel.Controls.Add(this.label2);
            this.mandantentypPanel.Dock = DockStyle.Top;
            this.mandantentypPanel.Location = new System.Drawing.Point(0, 0);
            this.mandantentypPanel.Name = "mandantentypPanel";
            this.mandantentypPanel.Size = new System.Drawing.Size(362, 26);
            this.mandantentypPanel.TabIndex = 2;
            // 
            // mandantentypComboBox
            // 
            this.mandantentypComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            this.mandantentypComboBox.FormattingEnabled = true;
            this.mandantentypComboBox.Location = new System.Drawing.Point(93, 3);
            this.mandantentypComboBox.Name = "mandantentypComboBox";
            this.mandantentypComboBox.Size = new System.Drawing.Size(121, 21);
            this.mandantentypComboBox.TabIndex = 1;
            this.mandantentypComboBox.SelectedIndexChanged += new EventHandler(this.MandantentypComboBox_SelectedIndexChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 6);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(75, 13);
            this.label2.TabIndex = 0;
            this.label2.Text = "Mandantentyp";
            // 
            // editMandantControl
            // 
            this.editMandantControl.AutoScroll = true;
            this.editMandantControl.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.editMandantControl.Dock = DockStyle.Fill;
            this.editMandantControl.KeyActionEnterLikeTab = true;
            this.editMandantControl.Location = new System.Drawing.Point(0, 0);
            this.editMandantControl.MinimumSize = new System.Drawing.Size(254, 0);
            this.editMandantControl.Name = "editMandantControl";
            this.editMandantControl.Size = new System.Drawing.Size(474, 346);
            this.editMandantControl.TabIndex = 0;
            // 
            // MandantListForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(840, 411);
            this.Controls.Add(this.splitContainer);
            this.Controls.Add(this.toolStrip);
            this.Controls.Add(this.auswButtonPanel);
            this.KeyPreview = true;
            this.Name = "MandantListForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "Mandanten";
            this.KeyDown += new KeyEventHandler(this.MandantListForm_KeyDown);
            this.auswButtonPanel.ResumeLayout(false);
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            this.splitContainer.Panel1.ResumeLayout(false);
            this.splitContainer.Panel2.ResumeLayout(false);
            ((ISupportInitialize)(this.splitContainer)).EndInit();
            this.splitContainer.ResumeLayout(false);
            this.contextMenuStrip.ResumeLayout(false);
            this.mandantentypPanel.ResumeLayout(false);
            this.mandantentypPanel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
