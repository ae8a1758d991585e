/*
 * Shows the stored Prüffelder of one drive in a grid and either lets the user pick one (returned
 * through SelectedPrueffeldBn) or create, edit, save and delete them, depending on the constructor
 * flags. OnShown loads all entries and their Sachbearbeiter through PrueffeldManager into
 * prueffeldList, sorts them by Nummer and selects the requested Id. Editing works on
 * CurrentPrueffeld, which is bound to the detail controls through prueffeldBindingSource; the edit
 * pane's ReadOnly flag is what marks an edit as active. Every path that leaves an edit (new, edit,
 * closing, save button) goes through PrueffeldSaveCheck, which saves, discards or cancels.
 * PrepairForEditing must be called before the form is shown, because OnShown reads the flag it
 * sets.
 */
using Vallalia;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;

using C1.Win.C1FlexGrid;
using C1.Win.C1FlexGrid.Util;

using Vallalia.Security;
using Vallalia.Kanzlei;
using Vallalia.Common.Controls;
using Vallalia.ComponentModel;
using Vallalia.ComponentModel.Design;
using Vallalia.Common;
using Vallalia.Common.Controls.Edit;
using DrariRia.Controls.Edit;

namespace DrariRia.Design
{
    internal partial class PrueffelderForm
        : PositionedForm, IStammChildForm
    {
        #region Private fields
        /// <summary>
        /// Drive passed to every PrueffeldManager and ManagerPool this form creates.
        /// </summary>
        private readonly string laufwerk;
        /// <summary>
        /// False turns the form into a picker: the detail pane and the toolbar are hidden and the
        /// Keine/Übernehmen/Abbrechen panel is shown instead.
        /// </summary>
        private readonly bool editable;
        /// <summary>
        /// Id selected once the list is loaded; 0 or an unknown Id leaves no row selected, and in
        /// edit-after-load mode 0 starts a new Prüffeld.
        /// </summary>
        private readonly long firstSelectedPrueffeldId;
        /// <summary>
        /// Data source of pruefGrid; holds the loaded Prüffelder and is updated in place after
        /// saves and deletes.
        /// </summary>
        private readonly Vallalia.ComponentModel.BindingListView<Prueffeld> prueffeldList;

        /// <summary>
        /// Result of the picker, read by the caller through SelectedPrueffeldBn; null after Keine
        /// or when nothing was accepted.
        /// </summary>
        private Prueffeld selectedPrueffeldBn;
        /// <summary>
        /// Set by PrepairForEditing and read in OnShown to open an editor right after loading.
        /// </summary>
        private bool _goesInEditModeAfterLoad;

        #endregion

        #region Defaults
        /// <summary>
        /// selectedPrueffeldId is only stored here; it is applied in OnShown once the grid has
        /// rows.
        /// </summary>
        public PrueffelderForm(string laufwerk, bool editable, bool allowKeine, long selectedPrueffeldId)
        {
            InitializeComponent();

            // The bindings are created once against the binding source; later only its DataSource
            // is swapped, so the same bindings serve every Prüffeld.
            this.CreateBindings();

            this.laufwerk = laufwerk;
            this.editable = editable;
            this.firstSelectedPrueffeldId = selectedPrueffeldId;
            this.prueffeldList = new Vallalia.ComponentModel.BindingListView<Prueffeld>();

            this.pruefGrid.DataSource = this.prueffeldList;
            // The form starts in view mode; only PrueffeldStartEdit clears ReadOnly.
            this.editControl.ReadOnly = true;

            this.splitContainer.Panel2Collapsed = !editable;
            this.felderToolStrip.Visible = editable;
            this.noneEditPanel.Visible = !editable;
            this.keineBn.Visible = allowKeine;
        }
        #endregion

        #region Private properties

        /// <summary>
        /// The Prüffeld shown in the detail pane. It is either the grid selection (view mode) or a
        /// separately loaded or new instance (edit mode).
        /// </summary>
        private Prueffeld CurrentPrueffeld
        {
            get { return this.prueffeldBindingSource.Current as Prueffeld; }
            set
            {
                // Errors are cleared while the getter still returns the old object, so its binding
                // errors are the ones removed.
                this.PrueffeldClearErrors();
                if (value == null)
                {
                    // Setting the type instead of an object gives the bindings an empty list with
                    // the right schema, so the controls stay bound but show nothing.
                    this.prueffeldBindingSource.DataSource = typeof(Prueffeld);
                    this.sbGrid.DataSource = new List<Sachbearbeiter>();
                }
                else
                {
                    this.prueffeldBindingSource.DataSource = value;
                    // The Sachbearbeiter grid shows the Prüffeld's own collection, so the add and
                    // remove buttons work directly on that object.
                    this.sbGrid.DataSource = value.Sachbearbeiter;
                }
                // Re-evaluates whether Nummer may be typed, because the new object may be new or
                // already stored.
                CheckReadOnlyControls();
            }
        }
        /// <summary>
        /// Reads the Prüffeld behind the grid's current row; writing selects the row by Id through
        /// SelectedPrueffeldId.
        /// </summary>
        private Prueffeld SelectedPrueffeld
        {
            get
            {
                if (this.pruefGrid.Row < 0) return null;
                // The as-cast yields null for a row whose DataSource is not a Prüffeld.
                return this.pruefGrid.Rows[this.pruefGrid.Row].DataSource as Prueffeld;
            }
            set
            {
                this.SelectedPrueffeldId = value != null ? value.Id : 0;
            }
        }
        /// <summary>
        /// Searches the grid rows for the matching Id and selects that row; values of 0 or less, or
        /// an Id not found, select row -1, which clears the selection.
        /// </summary>
        private long SelectedPrueffeldId
        {
            set
            {
                if (value > 0L)
                {
                    foreach (Row item in this.pruefGrid.Rows)
                    {
                        Prueffeld prueffeld = item.DataSource as Prueffeld;
                        if (prueffeld != null && prueffeld.Id == value)
                        {
                            // Keeps the current column so only the row changes; this raises
                            // AfterSelChange.
                            this.pruefGrid.Select(item.Index, this.pruefGrid.Col, true);
                            return;
                        }
                    }
                }
                this.pruefGrid.Select(-1, this.pruefGrid.Col, true);
            }
        }
        /// <summary>
        /// Result of the picker mode, set by the Übernehmen and Keine buttons.
        /// </summary>
        public Prueffeld SelectedPrueffeldBn
        {
            get
            {
                return this.selectedPrueffeldBn;
            }
        }
        private Sachbearbeiter SelectedSachbearbeiter
        {
            get
            {
                if (this.sbGrid.Row < 0) return null;
                return this.sbGrid.Rows[this.sbGrid.Row].DataSource as Sachbearbeiter;
            }
        }
        /// <summary>
        /// Picks one of three names from the window mode: MDI child first, then editable or not, so
        /// each mode keeps its own settings.
        /// </summary>
        protected internal override string SettingsSubKeyName
        {
            get
            {
                if (this.IsMdiChild)
                    return "MDIList";
                else if (this.editable)
                    return "Edit";
                else
                    return "List";
            }
        }
        #endregion

        #region Private methods
        /// <summary>
        /// Nummer is bound with formatting and written back only on validation, so the typed value
        /// reaches the object when nummerTxt loses focus; the other fields update the object as
        /// soon as the control changes.
        /// </summary>
        private void CreateBindings()
        {
            this.prueffeldBindingSource.BeginInit();

            this.nummerTxt.DataBindings.Add("Text", this.prueffeldBindingSource, "Nummer", true, DataSourceUpdateMode.OnValidation);
            this.bezeichnungTxt.DataBindings.Add("Text", this.prueffeldBindingSource, "Bezeichnung", false, DataSourceUpdateMode.OnPropertyChanged);
            this.internesRisikoChk.DataBindings.Add("Checked", this.prueffeldBindingSource, "InternesRisiko", false, DataSourceUpdateMode.OnPropertyChanged);
            this.externesRisikoChk.DataBindings.Add("Checked", this.prueffeldBindingSource, "ExternesRisiko", false, DataSourceUpdateMode.OnPropertyChanged);

            this.prueffeldBindingSource.EndInit();
        }
        /// <summary>
        /// Called from Dispose so the controls drop their bindings before the binding source is
        /// disposed with components.
        /// </summary>
        private void RemoveBindings()
        {
            this.nummerTxt.DataBindings.Clear();
            this.bezeichnungTxt.DataBindings.Clear();
            this.internesRisikoChk.DataBindings.Clear();
            this.externesRisikoChk.DataBindings.Clear();
        }

        /// <summary>
        /// Switches to a single-record editor: list and toolbar hidden, Speichern/Abbrechen panel
        /// shown; OnShown then starts the edit.
        /// </summary>
        internal void PrepairForEditing()
        {
            this.felderToolStrip.Visible = false;
            this.splitContainer.Panel1Collapsed = true;
            this.editsavePanel.Visible = true;

            this._goesInEditModeAfterLoad = true;
        }

        #region Events
        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            // Paints the form before the potentially slow load below.
            this.Refresh(); // um Formular anzuzeigen /wirkt sich nur bei F2F aus

            try
            {
                // In this authentication mode the list is only loaded for an authenticated user;
                // without one the method returns and the grid stays empty.
                if(AuthContext.Mode == AuthenticationMode.ClassicSachbearbeiter)
                {
                    var account = AuthContext.GetAuthenticatedUser(this.laufwerk, true);
                    if(account == null)
                        return;

                    AppStatWriter.Collect(laufwerk, 2300519, account.SBNummer, 1);
                }

                Dictionary<long, Prueffeld> pruefdic;
                using(var man = new PrueffeldManager(this.laufwerk))
                {
                    pruefdic = man.LoadPrueffelder();
                    // Sachbearbeiter are loaded for all Prüffelder in one call, and skipped when
                    // there are none.
                    if(pruefdic.Count > 0)
                        man.LoadPrueffeldSachbearbeiter(pruefdic.Values);
                }

                // Change notifications are suspended while adding and sorting so the grid is not
                // refreshed per item; ResetBindings then refreshes it once.
                this.prueffeldList.RaiseListChangedEvents = false;
                this.prueffeldList.AddRange(pruefdic.Values);
                // Ascending by Nummer, for example 3, 12, 40.
                this.prueffeldList.Sort(delegate(Prueffeld x, Prueffeld y)
                {
                    return x.Nummer.CompareTo(y.Nummer);
                });
                this.prueffeldList.RaiseListChangedEvents = true;
                this.prueffeldList.ResetBindings();

                this.SelectedPrueffeldId = firstSelectedPrueffeldId;

                // Only reached when PrepairForEditing was called: Id 0 opens a new Prüffeld, any
                // other Id opens an edit of the selected row.
                if (_goesInEditModeAfterLoad)
                {
                    if(firstSelectedPrueffeldId == 0)
                        PrueffeldAdd();
                    else
                        PrueffeldStartEdit();
                }
            }
            catch(Exception ex)
            {
                ExceptionHandler.Show(this, ex);

                // A failed load closes the form instead of leaving an empty list open.
                this.Close();
            }
        }
        /// <summary>
        /// Closing with an open edit asks whether to save; choosing Abbrechen or failing validation
        /// keeps the form open.
        /// </summary>
        protected override void OnClosing(CancelEventArgs e)
        {
            base.OnClosing(e);

            if(!e.Cancel)
            {
                if(!PrueffeldSaveCheck(true))
                    e.Cancel = true;
            }
        }

        private void statusCb_SelectionChangeCommitted(object sender, EventArgs e)
        {
            this.bezeichnungTxt.Focus();
            ((Control)sender).Focus();
        }
        /// <summary>
        /// Nummer can only be typed for a Prüffeld being edited that has no stored Id yet, for
        /// example a new one with Id 0; stored ones (Id 7) keep their number.
        /// </summary>
        private void CheckReadOnlyControls()
        {
            this.nummerTxt.ReadOnly = this.editControl.ReadOnly || (this.CurrentPrueffeld != null && this.CurrentPrueffeld.Id > 0);
        }

        /// <summary>
        /// ReadOnly changes after CurrentPrueffeld is set in PrueffeldStartEdit, so the Nummer
        /// state is checked again here.
        /// </summary>
        private void editControl_ReadOnlyChanged(object sender, EventArgs e)
        {
            CheckReadOnlyControls();
        }

        /// <summary>
        /// Picker confirmation: without a selected row a message is shown and the form stays open.
        /// </summary>
        private void ueberBn_Click(object sender, EventArgs e)
        {
            this.selectedPrueffeldBn = this.SelectedPrueffeld;
            if(this.selectedPrueffeldBn == null)
            {
                MessageBox.Show(this, "Kein Prüffeld ausgewählt.", "Kein Prüffeld ausgewählt",
                                                MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }

            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        /// <summary>
        /// Returns OK with a null result, letting the caller tell "no Prüffeld" apart from a
        /// cancelled dialog.
        /// </summary>
        private void keineBn_Click(object sender, EventArgs e)
        {
            this.selectedPrueffeldBn = null;
            this.DialogResult = DialogResult.OK;
            this.Close();
        }
        private void abbrBn_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Saves without asking; on success setting DialogResult closes a modal form, and OnClosing
        /// then finds no open edit.
        /// </summary>
        private void saveButton_Click(object sender, EventArgs e)
        {
            if(this.PrueffeldSaveCheck(false))
                this.DialogResult = DialogResult.OK;
        }
        #endregion

        #region Methods

        /// <summary>
        /// Returns the edited Prüffeld, or null in view mode; this is the single test for "an edit
        /// is active".
        /// </summary>
        private Prueffeld PrueffeldInEdit()
        {
            if(this.editControl.ReadOnly) return null;
            return this.CurrentPrueffeld;
        }

        private void PrueffeldAdd()
        {
            // A pending edit is resolved first; if the user cancels the save prompt, no new
            // Prüffeld is created.
            if(this.PrueffeldSaveCheck(true))
            {
                try
                {
                    Prueffeld pruef = new Prueffeld();

                    this.PrueffeldStartEdit(pruef);
                    // Selects the number text so the user can type over it at once.
                    this.nummerTxt.SelectAll();
                }
                catch(Exception ex)
                {
                    ExceptionHandler.Show(this, ex);
                }
            }
        }
        /// <summary>
        /// Edits a fresh copy loaded by Id together with its Sachbearbeiter, so the list entry is
        /// untouched until the save replaces it.
        /// </summary>
        private void PrueffeldStartEdit()
        {
            if(this.SelectedPrueffeld != null)
            {
                if(this.PrueffeldSaveCheck(true))
                {
                    try
                    {
                        using(PrueffeldManager man = new PrueffeldManager(laufwerk))
                        {
                            Prueffeld s = man.LoadPrueffeld(this.SelectedPrueffeld.Id);
                            man.LoadPrueffeldSachbearbeiter(new Prueffeld[] { s });
                            PrueffeldStartEdit(s);
                        }
                    }
                    catch(Exception ex)
                    {
                        ExceptionHandler.Show(this, ex);
                    }
                }
            }
        }
        /// <summary>
        /// Passing null ends the edit: the pane becomes read-only and shows nothing.
        /// </summary>
        private void PrueffeldStartEdit(Prueffeld pruef)
        {
            this.CurrentPrueffeld = pruef;
            this.editControl.ReadOnly = pruef == null;
        }

        /// <summary>
        /// Returns true when the form may continue (nothing to save, changes discarded, or saved)
        /// and false when it must stay in the edit. With asktForSave false the changes are saved
        /// without a prompt.
        /// </summary>
        private bool PrueffeldSaveCheck(bool asktForSave)
        {
            Prueffeld pruef = this.PrueffeldInEdit();
            // Because && binds tighter than ||, the shortcut applies to no edit at all, or to an
            // unchanged Prüffeld that already has an Id; a Prüffeld with Id 0 always goes on to
            // the prompt and save.
            if(pruef == null || (!pruef.Changed && !pruef.ChangedSachbearbeiter) && pruef.Id > 0)
            {
                this.PrueffeldEndEdit();
                return true;
            }

            if(asktForSave)
            {
                this.Activate();
                switch(MessageBox.Show(this, "Möchten Sie die Änderungen an dem Prüffeld speichern?", "Änderungen speichern?",
                                                MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question))
                {
                    case DialogResult.Cancel:
                        return false;
                    case DialogResult.No:
                        this.PrueffeldEndEdit();
                        return true;
                }
            }

            try
            {
                // Moving focus off nummerTxt and back validates it, which writes the typed number
                // into the object before it is checked.
                this.bezeichnungTxt.Focus();
                this.nummerTxt.Focus(); // set first to false cause of validation with two data controls

                if(!this.PrueffeldValidSettings())
                {
                    MessageBox.Show(this, "Bitte überprüfen Sie die Angaben.", "Fehlerhafte Angaben",
                                                    MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return false;
                }

                // Taken before saving, since the Id is compared to 0 to decide between adding and
                // replacing in the list.
                bool isNew = pruef.Id == 0;

                using(var man = new PrueffeldManager(this.laufwerk))
                    man.SavePrueffeld(pruef);

                if(isNew)
                {
                    this.prueffeldList.Add(pruef);
                }
                else
                {
                    // The edited object is a different instance from the list entry, so the entry
                    // with the same Id is found and the saved object is inserted at its position
                    // before the old one is removed.
                    Prueffeld pruefInList = null;
                    foreach(Prueffeld x in this.prueffeldList)
                    {
                        if(x.Id == pruef.Id)
                        {
                            pruefInList = x;
                            break;
                        }
                    }
                    int oldIndex = this.prueffeldList.IndexOf(pruefInList);
                    this.prueffeldList.Insert(oldIndex, pruef);
                    this.prueffeldList.Remove(pruefInList);
                }

                // Selecting the saved row raises AfterSelChange while the edit is still active, so
                // that handler leaves CurrentPrueffeld alone; PrueffeldEndEdit then shows the
                // selection.
                this.SelectedPrueffeld = pruef;

                this.PrueffeldEndEdit();
                return true;
            }
            catch(Exception ex)
            {
                ExceptionHandler.Show(this, ex);
                return false;
            }
        }

        /// <summary>
        /// Does nothing in view mode; otherwise ends the edit and shows the grid selection
        /// read-only, discarding any unsaved changes of the edited copy.
        /// </summary>
        private void PrueffeldEndEdit()
        {
            if(this.PrueffeldInEdit() != null)
            {
                try
                {
                    this.PrueffeldStartEdit(null);
                    this.CurrentPrueffeld = this.SelectedPrueffeld;
                }
                catch(Exception ex)
                {
                    ExceptionHandler.Show(this, ex);
                }
                return;
            }
        }

        /// <summary>
        /// Deletion is refused while an edit is open, then needs a confirmation and the manager's
        /// check that the Prüffeld is not in use.
        /// </summary>
        private void PrueffeldRemove()
        {
            if(this.PrueffeldInEdit() != null)
            {
                MessageBox.Show(this,
                                                "Es befindet sich zur Zeit ein Prüffeld in der Bearbeitung.\r\nBitte beenden Sie zuerst die Bearbeitung",
                                                "Prüffeld in Bearbeitung",
                                                MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }

            Prueffeld prueffeld = this.SelectedPrueffeld;
            if(prueffeld != null)
            {
                try
                {
                    if(MessageBox.Show(this, string.Format("Möchten Sie '{0}' löschen?", prueffeld.Bezeichnung),
                                                    "Prüffeld löschen?",
                                                    MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                    {
                        using(PrueffeldManager man = new PrueffeldManager(this.laufwerk))
                        {
                            if(!man.IsDeletable(prueffeld.Id))
                            {
                                MessageBox.Show(this, "Das Prüffeld wird bereits verwendet.", "Wird bereits verwendet",
                                                                MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                                return;
                            }
                            man.RemovePrueffeld(prueffeld);
                            // The list entry is removed only after the store removal succeeded.
                            this.prueffeldList.Remove(prueffeld);
                        }
                    }
                }
                catch(Exception ex)
                {
                    ExceptionHandler.Show(this, ex);
                }
            }
        }

        /// <summary>
        /// The Nummer error is set by hand in PrueffeldValidSettings, not through the binding
        /// checks, so it is cleared separately.
        /// </summary>
        private void PrueffeldClearErrors()
        {
            if(this.CurrentPrueffeld != null)
                this.editControl.ClearInvalidBindingErrorsEx(this.errorProvider, this.CurrentPrueffeld);
            this.errorProvider.SetError(this.nummerTxt, string.Empty);
        }

        /// <summary>
        /// Combines the binding checks with a uniqueness check of Nummer; 0 is not checked.
        /// Example: editing Id 7 with Nummer 12, ExistsNummer returning 7 is valid, returning 3
        /// sets the error.
        /// </summary>
        private bool PrueffeldValidSettings()
        {
            if(this.CurrentPrueffeld == null) return false;

            this.PrueffeldClearErrors();

            bool valid = !this.editControl.InvalidBindingFieldsEx(this.errorProvider, this.CurrentPrueffeld);

            bool valid2 = true;
            if(this.CurrentPrueffeld.Nummer != 0)
            {
                using(PrueffeldManager man = new PrueffeldManager(this.laufwerk))
                {
                    long existingId = man.ExistsNummer(this.CurrentPrueffeld.Nummer);
                    if(existingId != 0)
                    {
                        if(this.CurrentPrueffeld.Id != existingId)
                        {
                            this.errorProvider.SetError(this.nummerTxt, "Die Nummer wird bereits verwendet.");
                            valid2 = false;
                        }
                    }
                }
            }

            return valid && valid2;
        }
        #endregion

        private void pruefNewStripBn_Click(object sender, EventArgs e)
        {
            this.PrueffeldAdd();
        }
        private void pruefEditStripBn_Click(object sender, EventArgs e)
        {
            this.PrueffeldStartEdit();
        }
        private void pruefEditCancelStripBn_Click(object sender, EventArgs e)
        {
            this.PrueffeldEndEdit();
        }
        private void pruefSaveStripBn_Click(object sender, EventArgs e)
        {
            this.PrueffeldSaveCheck(false);
        }
        private void pruefRemoveStripBn_Click(object sender, EventArgs e)
        {
            this.PrueffeldRemove();
        }

        /// <summary>
        /// Offers only Sachbearbeiter not yet assigned, compared by Id, and adds the chosen one to
        /// the edited Prüffeld; it does nothing outside an edit.
        /// </summary>
        private void sbAddStripBn_Click(object sender, EventArgs e)
        {
            Prueffeld prueffeld = this.PrueffeldInEdit();
            if(prueffeld == null) return;

            SachbearbeiterCollection sbList;

            try
            {
                SachbearbeiterCollection alleSachbearbeiter;
                using(ManagerPool pool = new ManagerPool(this.laufwerk))
                {
                    alleSachbearbeiter = pool.Sachbearbeiter;
                }
                sbList = new SachbearbeiterCollection();

                foreach(Sachbearbeiter sb in alleSachbearbeiter)
                {
                    if(!prueffeld.Sachbearbeiter.Exists(delegate(Sachbearbeiter item)
                                                                                    {
                                                                                        return item.Id == sb.Id;
                                                                                    }))
                    {
                        sbList.Add(sb);
                    }
                }
            }
            catch(Exception ex)
            {
                ExceptionHandler.Show(this, ex);
                return;
            }

            Sachbearbeiter selectedSb = null;
            if(SachbearbeiterSelector
                            .ShowDialog(this, string.Empty, sbList, ref selectedSb))
            {
                if(selectedSb != null)
                {
                    prueffeld.Sachbearbeiter.Add(selectedSb);
                }
            }
        }
        /// <summary>
        /// Removes the Sachbearbeiter selected in sbGrid from the edited Prüffeld; outside an edit
        /// nothing happens.
        /// </summary>
        private void sbRemoveStripBn_Click(object sender, EventArgs e)
        {
            Prueffeld prueffeld = this.PrueffeldInEdit();
            if(prueffeld == null) return;

            Sachbearbeiter selectedSb = this.SelectedSachbearbeiter;
            if(selectedSb != null)
            {
                prueffeld.Sachbearbeiter.Remove(selectedSb);
            }
        }

        /// <summary>
        /// The detail pane follows the grid only in editable mode and only while no edit is open,
        /// so a selection change cannot replace the object being edited.
        /// </summary>
        private void pruefGrid_AfterSelChange(object sender, RangeEventArgs e)
        {
            if(this.editable && this.PrueffeldInEdit() == null)
            {
                this.CurrentPrueffeld = this.SelectedPrueffeld;
            }
        }

        private void pruefGrid_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // Double-click edits in editable mode and acts like Übernehmen in picker mode.
            if(this.editable)
            {
                this.PrueffeldStartEdit();
            }
            else
            {
                ueberBn_Click(this.ueberBn, EventArgs.Empty);
            }
        }
        #endregion

        #region IStammChildForm Members
        public bool HasToolStrip
        {
            get
            {
                return true;
            }
        }

        public void Reload()
        {

        }

        public ToolStrip ToolStrip
        {
            get
            {
                return this.felderToolStrip;
            }
        }
        #endregion

        #region IDisposable Members
        /// <summary>
        /// Bindings are removed before the components, which hold the binding source and error
        /// provider, are disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if(disposing)
                this.RemoveBindings();

            if(disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

    }
}
