/*
 * Lists the Kundeninfo main groups in a grid bound to _groups and shows the group in the current
 * row in editKundeninfoControl. The mode set in the constructor decides the layout. Edit shows the
 * toolbar for creating, editing, saving, deleting, syncing, permissions and import/export.
 * SelectWert and SelectGruppe hide the toolbar and use the OK/cancel panel to return a chosen
 * group or value. OnShown loads the groups, SelChange fully loads and displays the current group,
 * and BeforeSelChange and OnClosing ask to save a changed group first. The save, delete, edit,
 * create and dialog actions are gated by the DesignZIS privilege check.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Vallalia;
using Vallalia.Common;
using Vallalia.Data;
using DrariRia.Import;
using Vallalia.Security;

namespace DrariRia.Design
{
    internal sealed partial class ZisForm : PositionedForm, Vallalia.ComponentModel.Design.IStammChildForm
    {
        /// <summary>
        /// Edit shows the toolbar. Both Select modes hide it, show the button panel and switch the
        /// control into selection mode; okButton_Click then checks that a group or a value was
        /// picked.
        /// </summary>
        internal enum Mode
        {
            Edit,
            SelectWert,
            SelectGruppe
        }

        /// <summary>
        /// Passed to every manager, pool, dialog and the user agent created by this form.
        /// </summary>
        private readonly string _laufwerk;
        /// <summary>
        /// Filled in place by LoadAndSetBindings and bound to the grid through
        /// mainGroupsBindingSource; ResetGroup swaps single entries in it.
        /// </summary>
        private readonly Vallalia.ComponentModel.BindingListView<KundeninfoGruppe> _groups;
        /// <summary>
        /// Starts at Edit, the enum's first value, so constructing in Edit mode does not run the
        /// Modus setter's switch and the designer defaults stay in force, including a read-only
        /// edit control.
        /// </summary>
        private ZisForm.Mode _modus;
        /// <summary>
        /// A value of 0 means no preselection; it only takes effect in SelectWert mode.
        /// </summary>
        private readonly long _preSelId;
        /// <summary>
        /// When false, double-clicking a value in the edit control does not close the form.
        /// </summary>
        private readonly bool _closeOnSelection;
        /// <summary>
        /// Supplies the DesignZIS permission checks and the SB number written with each usage
        /// statistic.
        /// </summary>
        private readonly UserAgent _userAgent;

        /// <summary>
        /// Loaded together with the groups and looked up by GetUnboundValue; it is null until the
        /// first load.
        /// </summary>
        private FirmaCollection _firmen;

        /// <summary>
        /// Opens the form in Edit mode with no preselection and no close-on-double-click.
        /// </summary>
        public ZisForm(string laufwerk)
            : this(laufwerk, ZisForm.Mode.Edit, 0, "ZIS - Zentrales Informationssystem - Designer", false)
        {
        }

        public ZisForm(string laufwerk, Mode mode, long preSelId, string headerText, bool closeOnSelection)
        {
            InitializeComponent();
            // Assigned after InitializeComponent so it overrides the designer's font.
            Font = SystemFonts.MessageBoxFont;
            Text = headerText;

            _laufwerk = laufwerk;
            _groups = new Vallalia.ComponentModel.BindingListView<KundeninfoGruppe>();
            _preSelId = preSelId;
            _closeOnSelection = closeOnSelection;
            // The control is initialised before Modus is assigned, because the Modus setter calls
            // SetSelectionMode on it.
            editKundeninfoControl.Init(laufwerk);
            Modus = mode;
            _userAgent = UserAgent.GetAgent(laufwerk);
        }

        /// <summary>
        /// The getter maps the grid's current row to its bound group and returns null when no row
        /// is current (-1). The setter needs a non-null value; it ignores unsaved groups (Id &lt;=
        /// 0) and selects the first row whose group has the same Id.
        /// </summary>
        private KundeninfoGruppe SelectedHauptgruppe
        {
            get
            {
                if (mainGroupsGrid.Row > -1)
                    return mainGroupsGrid.Rows[mainGroupsGrid.Row].DataSource as KundeninfoGruppe;

                return null;
            }
            set
            {
                if (value.Id <= 0)
                    return;

                foreach (C1.Win.C1FlexGrid.Row row in mainGroupsGrid.Rows)
                {
                    KundeninfoGruppe group = row.DataSource as KundeninfoGruppe;
                    if (group != null && group.Id == value.Id)
                    {
                        mainGroupsGrid.Select(row.Index, 0, true);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Gibt den in der Combobox, Textbox, Memo, Aufklapplistbox oder ListBox, in dem Fall dem Kundeninfowert.
        /// </summary>
        internal KundeninfoWert SelectedKundeninfoWert
        {
            get
            {
                return editKundeninfoControl.SelectedKundeninfoWert;
            }
            // Searches every main group for the value and does not stop at the first match, so the
            // last group containing it wins. Unlike SelectedKundeninfoWertId, it leaves the grid
            // selection unchanged.
            set
            {
                if (value.Id <= 0)
                    return;

                foreach (KundeninfoGruppe hauptgruppe in _groups)
                {
                    KundeninfoWert wert = hauptgruppe.FindWert(value.Id);
                    if (wert != null)
                    {
                        editKundeninfoControl.SelectedKundeninfoWert = wert;
                    }
                }
            }
        }

        /// <summary>
        /// Gibt den in der Combobox, Textbox, Memo, Aufklapplistbox oder ListBox, in dem Fall dem Kundeninfowert.
        /// </summary>
        internal long SelectedKundeninfoWertId
        {
            get
            {
                // Returns 0 when no value is selected.
                return this.editKundeninfoControl.SelectedKundeninfoWert?.Id ?? 0;
            }
            // Selects the owning group in the grid first, so the control shows that group before
            // the value is set. Ids <= 0 are ignored.
            set
            {
                if (value <= 0)
                    return;

                foreach (KundeninfoGruppe hauptgruppe in this._groups)
                {
                    KundeninfoWert wert = hauptgruppe.FindWert(value);
                    if (wert != null)
                    {
                        this.SelectedHauptgruppe = hauptgruppe;
                        this.editKundeninfoControl.SelectedKundeninfoWert = wert;
                    }
                }
            }
        }

        internal ZisForm.Mode Modus
        {
            get
            {
                return _modus;
            }
            // Only a real change reconfigures the form. Any change also makes the edit control
            // editable.
            set
            {
                if (_modus != value)
                {
                    _modus = value;
                    editKundeninfoControl.ReadOnly = false;

                    switch (_modus)
                    {
                        case ZisForm.Mode.SelectWert:
                        case ZisForm.Mode.SelectGruppe:
                            mainGroupsToolStrip.Visible = false;
                            buttonPanel.Visible = true;
                            editKundeninfoControl.SetSelectionMode(true);
                            break;
                        case ZisForm.Mode.Edit:
                        default:
                            mainGroupsToolStrip.Visible = true;
                            buttonPanel.Visible = false;
                            editKundeninfoControl.SetSelectionMode(false);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Refresh paints the form before the possibly slow load. In classic Sachbearbeiter mode, a
        /// missing authenticated user returns before LoadAndSetBindings, so the grid stays empty.
        /// </summary>
        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            Refresh();

            if (AuthContext.Mode == AuthenticationMode.ClassicSachbearbeiter)
            {
                IAccount account = AuthContext.GetAuthenticatedUser(_laufwerk, true);
                if (account == null)
                    return;

                AppStatWriter.Collect(this._laufwerk, AppStatFunction.btn_in_zis_designer_geoeffnet, account.SBNummer);
            }

            LoadAndSetBindings();

            // Bei SelectWert oder SelectGruppe ist _preSelId gesetzt sofern diese an den Konstruktor uebergeben wurde.
            // In der Bedingung stellen wir sicher, dass das Modusflag auch schon gesetzt ist.
            if (_preSelId > 0 && Modus == Mode.SelectWert)
            {
                SelectedKundeninfoWertId = _preSelId;
            }
        }

        /// <summary>
        /// Only the group in the current grid row is checked. Answering Yes keeps the form open if
        /// Save fails or is denied; answering No closes without discarding the edits.
        /// </summary>
        protected override void OnClosing(CancelEventArgs e)
        {
            base.OnClosing(e);

            KundeninfoGruppe hauptgruppe = SelectedHauptgruppe;

            if (hauptgruppe == null)
                return;

            //no DirtyFlagAbort Abfrage beim Schliessen
            if (!hauptgruppe.Changed)
                return;

            if (MessageBox.Show(this, "Möchten Sie die Änderungen speichern?", "Speichern", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                e.Cancel = !Save();
            }
        }

        /// <summary>
        /// The pool is disposed right after loading. The flag passed to LoadHauptgruppen is true
        /// only for a SelectWert preselection. _groups keeps its instance, so the binding source is
        /// pointed at it again after each refill.
        /// </summary>
        private void LoadAndSetBindings()
        {
            using (ManagerPool pool = new ManagerPool(this._laufwerk))
            {
                KundeninfoGruppeManager groupManager = pool.GetManager<KundeninfoGruppeManager>();
                this._groups.Clear();
                this._groups.AddRange(groupManager.LoadHauptgruppen(_preSelId > 0 && this.Modus == Mode.SelectWert));
                this._firmen = pool.Firmen;
            }
            this.mainGroupsBindingSource.DataSource = this._groups;
        }

        /// <summary>
        /// AddNew appends a blank group and makes the control editable. Rows.Count - 1 is the last
        /// data row: with three groups the grid has four rows (row 0 is the header), so row 3 is
        /// selected.
        /// </summary>
        private void newMainGroupStripBn_Click(object sender, EventArgs e)
        {
            if (!this._userAgent.CheckPermission(CentralPrivilege.DesignZIS, true, this))
                return;

            AppStatWriter.Collect(this._laufwerk, AppStatFunction.btn_neue_hauptgruppe_hinzu, this._userAgent.LoggedInSbNummer);

            this._groups.AddNew();
            this.editKundeninfoControl.ReadOnly = false;
            this.mainGroupsGrid.Select(this.mainGroupsGrid.Rows.Count - 1, 0);
        }

        /// <summary>
        /// The group is first removed from the list. Unsaved groups (Id &lt;= 0) need nothing more;
        /// saved groups are marked deleted and then saved inside a transaction. SelChange is then
        /// called directly so the control shows whatever row is now current.
        /// </summary>
        private void mainGroupRemoveStripBn_Click(object sender, EventArgs e)
        {
            if (!this._userAgent.CheckPermission(CentralPrivilege.DesignZIS, true, this))
                return;
            KundeninfoGruppe selected = SelectedHauptgruppe;
            if (selected == null)
                return;

            if (MessageBox.Show(this, "Möchten Sie die Hauptgruppe wirklich löschen?", "Hauptgruppe löschen", MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk) == DialogResult.No)
                return;

            _groups.Remove(selected);

            // Wenn nicht persistent, dann reicht zum Löschen das Entfernen aus der Liste (bei ungespeichert der Fall für new)
            // dirty ist auf Grund der ungespeicherten Änderungen nicht auszuschließen.
            if (selected.Id <= 0)
                return;

            selected.Delete();

            using (ManagerPool pool = new ManagerPool(_laufwerk))
            {
                using (VallaliaDbTransaction tx = pool.StartTransaction())
                {
                    pool.GetManager<KundeninfoGruppeManager>().Save(selected);
                    tx.Commit();
                }
            }

            AppStatWriter.Collect(this._laufwerk, AppStatFunction.btn_hauptgruppe_entfernen, this._userAgent.LoggedInSbNummer);
            mainGroupsGrid_SelChange(this, EventArgs.Empty);
        }

        /// <summary>
        /// Locks the control again and reverts unsaved changes of the current group through
        /// ResetGroup.
        /// </summary>
        private void mainGroupCancelStripBn_Click(object sender, EventArgs e)
        {
            editKundeninfoControl.ReadOnly = true;
            KundeninfoGruppe selected = SelectedHauptgruppe;
            ResetGroup(selected);
        }

        private void mainGroupEditStripBn_Click(object sender, EventArgs e)
        {
            Edit();
        }

        private void mainGroupSaveStripBn_Click(object sender, EventArgs e)
        {
            Save();
        }

        private void mainGroupsGrid_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            Edit();
        }

        /// <summary>
        /// Shared by the edit button and the grid double-click. It unlocks the control only when a
        /// group is selected.
        /// </summary>
        private void Edit()
        {
            if (!this._userAgent.CheckPermission(CentralPrivilege.DesignZIS, true, this))
                return;

            if (SelectedHauptgruppe != null)
            {
                AppStatWriter.Collect(this._laufwerk, AppStatFunction.btn_hauptgruppe_bearbeiten_aktivieren_, this._userAgent.LoggedInSbNummer);
                editKundeninfoControl.ReadOnly = false;
            }
        }

        /// <summary>
        /// Runs before the grid moves to another row. If the group being left has changes, Yes
        /// saves it and blocks the move when Save fails. No reloads it from the database. Cancel
        /// blocks the move.
        /// </summary>
        private void mainGroupsGrid_BeforeSelChange(object sender, C1.Win.C1FlexGrid.RangeEventArgs e)
        {
            C1.Win.C1FlexGrid.CellRange range = e.OldRange;
            if (!range.IsValid)
                return;

            var dataSource = this.mainGroupsGrid.Rows[e.OldRange.r1].DataSource;
            KundeninfoGruppe oldGroup = dataSource as KundeninfoGruppe;

            if (oldGroup == null)
                return;
            if (!oldGroup.Changed)
                return;

            DialogResult result = MessageBox.Show(this, "Möchten Sie die Änderungen speichern?", "Speichern", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
            if (result == DialogResult.Yes)
            {
                e.Cancel = !Save();
            }
            else if (result == DialogResult.No)
            {
                ResetGroup(oldGroup);
            }
            else if (result == DialogResult.Cancel)
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Each selection loads the full group from the database before showing it. A null group is
        /// still passed on, so the control is updated when no row is current.
        /// </summary>
        private void mainGroupsGrid_SelChange(object sender, EventArgs e)
        {
            KundeninfoGruppe selectedGruppe = SelectedHauptgruppe;

            if (selectedGruppe != null)
            {
                using (KundeninfoGruppeManager kundeninfoGruppeManager = new KundeninfoGruppeManager(_laufwerk))
                {
                    kundeninfoGruppeManager.LoadComplete(selectedGruppe);
                }
            }

            if (Modus == Mode.Edit)
                editKundeninfoControl.Display(selectedGruppe, _groups);
            else
                editKundeninfoControl.DisplayValueSelectionMode(selectedGruppe);
        }

        /// <summary>
        /// Anzeige der Kundeninfogruppe in der Spalte "Verantwortlicher"" in Abhängigkeit zur Eigenschaft "Firmenfreigabe".
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void mainGroupsGrid_GetUnboundValue(object sender, C1.Win.C1FlexGrid.UnboundValueEventArgs e)
        {
            // A negative row has no bound group, so the value is left untouched.
            if (e.Row < 0)
                return;

            //Gruppe aus Datenquelle holen.
            KundeninfoGruppe kundeninfoGruppe = this.mainGroupsGrid.Rows[e.Row].DataSource as KundeninfoGruppe;
            if (kundeninfoGruppe != null)
            {
                //Wert der Eigenschaft "Erstellt von Firma-ID" prüfen.
                if (kundeninfoGruppe.ErstelltVonFirmaId == 0)
                {
                    e.Value = "Zentrale Freigabe";
                    return;
                }

                //Firma aus der Firmenliste anzeige, die die Kundeninfogruppe erstellt hat.
                Firma firma;
                if (this._firmen != null && this._firmen.TryGetValue(kundeninfoGruppe.ErstelltVonFirmaId, out firma))
                {
                    e.Value = string.Format("Firma {0}", firma.Nummer);
                    return;
                }

                //Die Firma konnte nicht zugeordnet werden
                e.Value = null;
            }
        }

        /// <summary>
        /// Acts only on changed top-level groups. A new group (Id 0) is simply removed. A saved
        /// group is reloaded with LoadFull, put back at the same index and shown again in the
        /// display matching the current mode.
        /// </summary>
        private void ResetGroup(KundeninfoGruppe mainGroup)
        {
            if (mainGroup != null && mainGroup.Changed && mainGroup.Parent == null)
            {
                if (mainGroup.Id == 0)
                {
                    _groups.Remove(mainGroup);
                }
                else
                {
                    int index = _groups.IndexOf(mainGroup);
                    using (KundeninfoGruppeManager manager = new KundeninfoGruppeManager(_laufwerk))
                    {
                        _groups[index] = manager.LoadFull(mainGroup.Id);
                    }
                    if (Modus == Mode.Edit)
                        editKundeninfoControl.Display(_groups[index], _groups);
                    else
                        editKundeninfoControl.DisplayValueSelectionMode(_groups[index]);
                }
            }
        }

        /// <summary>
        /// In SelectGruppe and SelectWert mode, OK requires a selection in the edit control.
        /// Setting DialogResult closes the modal form; Cancel closes through the DialogResult set
        /// in the designer.
        /// </summary>
        private void okButton_Click(object sender, EventArgs e)
        {
            if (this.Modus == Mode.SelectGruppe)
            {
                if (this.editKundeninfoControl.SelectedKundeninfoGruppe == null)
                {
                    MessageBox.Show(this, "Sie müssen zuerst eine Gruppe auswählen.", "Keine Gruppe ausgewählt", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return;
                }
            }
            else if (this.Modus == Mode.SelectWert)
            {
                if (this.editKundeninfoControl.SelectedKundeninfoWert == null)
                {
                    MessageBox.Show(this, "Sie müssen zuerst ein Wertefeld auswählen.", "Keine Wertefeld ausgewählt", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return;
                }
            }
            this.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Acts as a shortcut for OK when the form was opened with closeOnSelection and a value is
        /// selected.
        /// </summary>
        private void editKundeninfoControl_KundeninfoWertMouseDoubleClick(object sender, EventArgs e)
        {
            if(!this._closeOnSelection)
            {
                return;
            }

            if (this.editKundeninfoControl.SelectedKundeninfoWert != null)
            {
                this.DialogResult = DialogResult.OK;
            }
        }

        /// <summary>
        /// Returns false when the permission is denied, so OnClosing and BeforeSelChange treat that
        /// like a failed save and cancel. The actual saving is done by the edit control.
        /// </summary>
        private bool Save()
        {
            if (!this._userAgent.CheckPermission(CentralPrivilege.DesignZIS, true, this))
                return false;
            return this.editKundeninfoControl.Save();
        }

        private void zisSyncToolStripButton_Click(object sender, EventArgs e)
        {
            if (!this._userAgent.CheckPermission(CentralPrivilege.DesignZIS, true, this))
                return;

            // The current group is saved before the sync dialog opens; the result of Save is
            // ignored. The list is reloaded afterwards in any case.
            this.Save();
            using (KundenInfoSyncDialog dialog = new KundenInfoSyncDialog(_laufwerk))
            {
                dialog.ShowDialog(this);
            }

            Reload();
        }

        private void berechtigungenToolStripButton_Click(object sender, EventArgs e)
        {
            if (!this._userAgent.CheckPermission(CentralPrivilege.DesignZIS, true, this))
                return;
            // Takes the group from the edit control rather than from the grid row.
            KundeninfoGruppe hauptgruppe = editKundeninfoControl.SelectedKundeninfoGruppe;
            if (hauptgruppe == null)
                return;

            using (KundeninfoBerechtigungDialog dialog = new KundeninfoBerechtigungDialog(_laufwerk, hauptgruppe))
            {
                dialog.ShowDialog(this);
            }
        }

        private void exportToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The selection is checked before the permission, so nothing is prompted when no group
            // is selected. Export errors are shown rather than propagated.
            KundeninfoGruppe hauptgruppe = this.SelectedHauptgruppe;
            if (hauptgruppe == null)
                return;

            if (!this._userAgent.CheckPermission(CentralPrivilege.DesignZIS, true, this))
                return;

            try
            {
                KundeninfoImportExport.Export(hauptgruppe, this);
            }
            catch (Exception exi)
            {
                ExceptionHandler.Show(this, exi);
            }
        }

        private void importToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (!this._userAgent.CheckPermission(CentralPrivilege.DesignZIS, true, this))
                return;

            try
            {
                // Reloads the list only when the import returned a group; errors are shown in a
                // dialog.
                KundeninfoGruppe importedGruppe = KundeninfoImportExport.Import(this._laufwerk, this);
                if (importedGruppe != null)
                    this.Reload();
            }
            catch (Exception exi)
            {
                ExceptionHandler.Show(this, exi);
            }
        }

        /// <summary>
        /// The button is hidden until unlocked through ZisForm_KeyDown. This handler does not check
        /// the DesignZIS privilege.
        /// </summary>
        private void syncZisToolStripButton_Click(object sender, EventArgs e)
        {
            using (ZisSyncForm form = new ZisSyncForm(_laufwerk))
            {
                form.ShowDialog(this);
            }
        }

        /// <summary>
        /// Gets keys before the child controls because the designer sets KeyPreview. Only
        /// Ctrl+Alt+H together with the correct hotline password reveals the button.
        /// </summary>
        private void ZisForm_KeyDown(object sender, KeyEventArgs e)
        {
            // Versteckte Buttons fuer technische Zwecke
            if (e.KeyData != (Keys.H | Keys.Control | Keys.Alt))
                return;

            e.Handled = true;
            if (HotlineMode.ShowPasswordInput(this))
            {
                this.syncZisToolStripButton.Visible = true;
            }
        }

        #region IStammChildForm Members

        /// <summary>
        /// The hosting master-data window takes this form's toolbar through these members.
        /// </summary>
        public bool HasToolStrip => true;

        public ToolStrip ToolStrip => this.mainGroupsToolStrip;

        /// <summary>
        /// Refills the group list only; it neither asks about unsaved changes nor restores the
        /// previous selection.
        /// </summary>
        public void Reload()
        {
            LoadAndSetBindings();
        }

        #endregion
    }
}
