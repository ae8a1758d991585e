/*
 * Shows the Kostenstelle records of one Mandant in a grid and edits one record at a time in the
 * edit panel, which is bound through bindingSource to CurrentSolmerexKtr. The forKostentraeger
 * flag picks which records are loaded and which flag new records get. OnShown fills the grid's
 * BindingListView, and selecting a row shows that entry in the panel. Edit mode means the edit
 * control is not ReadOnly. Adding, editing, closing and saving all pass through
 * SolmerexKtrSaveCheck, which validates the record, stores it and puts it in place of the grid
 * entry with the same Id. CreateBindings must run after InitializeComponent, and Dispose removes
 * the bindings again.
 */
using Vallalia;
using Vallalia.ComponentModel;
using Vallalia.Common;
using Vallalia.Rechnungswesen;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DrariRia.Controls.Edit;

namespace DrariRia
{
    internal partial class KostenstellenTraegerForm : Form
    {
        /// <summary>
        /// Laufwerk für Managerpool
        /// </summary>
        private readonly string laufwerk = null;

        /// <summary>
        /// Mandant
        /// </summary>
        private readonly long mandantId = 0;

        /// <summary>
        /// Gibt an ob Kostenträger bearbeitet werden (true) oder Kostenstellen (false)
        /// </summary>
        private readonly bool forKostentraeger = false;

        /// <summary>
        /// Kostenstellen bzw Kostenträger
        /// </summary>
        private readonly Vallalia.ComponentModel.BindingListView<Kostenstelle> kostenstellenTraeger = null;

        /// <summary>
        /// Aktuelle Kostenstelle oder Kostenträger
        /// </summary>
        private Kostenstelle CurrentSolmerexKtr
        {
            get
            {
                // When DataSource still holds the Type placeholder, the cast gives null, meaning
                // no current record.
                return bindingSource.DataSource as Kostenstelle;
            }
            set
            {
                // A null value puts back the Type placeholder, so the bound controls keep their
                // property schema and show an empty item instead of losing their bindings.
                bindingSource.DataSource = (object)value ?? typeof(Kostenstelle);
                // Whether nummerTxt is read-only depends on the current record's Id, so it is
                // recomputed every time the record changes.
                CheckReadOnlyControls();
            }
        }

        /// <summary>
        /// Aktuell ausgewählte Kostenstelle oder Kostenträger
        /// </summary>
        private Kostenstelle SelectedSolmerexKtr
        {
            get
            {
                // A negative Row means nothing is selected. A row without a Kostenstelle data
                // item, such as the fixed header row, also gives null through the cast.
                if (solmerexKtrGrid.Row < 0)
                    return null;
                return solmerexKtrGrid.Rows[solmerexKtrGrid.Row].DataSource as Kostenstelle;
            }
        }

        /// <summary>
        /// Gibt den Id vom ausgewählten Kostenträger bzw Kostenstelle zurück
        /// und wählt diese aus im Grid
        /// </summary>
        private long SelectedSolmerexKtrId
        {
            get
            {
                // 0 stands for "nothing selected", the same as an unsaved record's Id.
                return (SelectedSolmerexKtr == null) ? 0 : SelectedSolmerexKtr.Id;
            }
            set
            {
                // Clears the selection first, so an Id that matches no row (for example 0 or a
                // removed entry) leaves the grid with no row selected. The search goes through the
                // rows one by one.
                solmerexKtrGrid.Select(-1, solmerexKtrGrid.Col);
                foreach (C1.Win.C1FlexGrid.Row row in solmerexKtrGrid.Rows)
                {
                    var solmerexKtr = row.DataSource as Kostenstelle;
                    if (solmerexKtr != null && solmerexKtr.Id == value)
                    {
                        solmerexKtrGrid.Select(row.Index, solmerexKtrGrid.Col);
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Initialisiert neues Objekt KostenstellenTraegerForm
        /// </summary>
        public KostenstellenTraegerForm(string laufwerk, long mandantId, bool forKostentraeger)
        {
            InitializeComponent();
            // Needs the text boxes and check boxes that InitializeComponent has just created.
            CreateBindings();
            Font = SystemFonts.MessageBoxFont;

            this.laufwerk = laufwerk;
            this.mandantId = mandantId;
            this.forKostentraeger = forKostentraeger;

            // The list starts empty and is only filled in OnShown. Binding it now lets the grid
            // pick up those rows later.
            kostenstellenTraeger = new Vallalia.ComponentModel.BindingListView<Kostenstelle>();
            solmerexKtrGrid.DataSource = kostenstellenTraeger; ;
            // The form opens in view mode. Only the Neu and Bearbeiten actions switch the panel to
            // editing.
            solmerexKtrEditControl.ReadOnly = true;
        }

        #region Form

        /// <summary>
        /// Erzeugt Bindings
        /// </summary>
        private void CreateBindings()
        {
            ((ISupportInitialize)bindingSource).BeginInit();
            // A Type as DataSource gives the bindings the Kostenstelle properties before any
            // record exists.
            bindingSource.DataSource = typeof(Kostenstelle);

            // With OnPropertyChanged, each change to the text is written into the bound record at
            // once, and formatting is switched off.
            nummerTxt.DataBindings.Add("Text", bindingSource, "Nummer", false, DataSourceUpdateMode.OnPropertyChanged);
            bezeichnungTxt.DataBindings.Add("Text", bindingSource, "Bezeichnung", false, DataSourceUpdateMode.OnPropertyChanged);
            bezeichnungFremdTxt.DataBindings.Add("Text", bindingSource, "BezeichnungFremd", false, DataSourceUpdateMode.OnPropertyChanged);
            var bindings = new List<Binding>();
            // The date fields use formatting and OnValidation, so their text is parsed and written
            // back only when the control validates.
            bindings.Add(beginnSolmerexTxt.DataBindings.Add("Text", bindingSource, "BeginnSolmerex", true, DataSourceUpdateMode.OnValidation));
            bindings.Add(endeSolmerexTxt.DataBindings.Add("Text", bindingSource, "EndeSolmerex", true, DataSourceUpdateMode.OnValidation));
            // This box is read-only in the designer, so the group is changed only through
            // kostenstellengruppeBn_Click.
            kostenstellengruppeTxt.DataBindings.Add("Text", bindingSource, "Kostenstellengruppe", false, DataSourceUpdateMode.OnPropertyChanged);
            buchungssperreChk.DataBindings.Add("Checked", bindingSource, "Buchungssperre", false, DataSourceUpdateMode.OnPropertyChanged);
            jahresuebergreifendChk.DataBindings.Add("Checked", bindingSource, "Jahresuebergreifend", false, DataSourceUpdateMode.OnPropertyChanged);

            ((ISupportInitialize)bindingSource).EndInit();
        }

        /// <summary>
        /// Remove bindings
        /// </summary>
        private void RemoveBindings()
        {
            // Called from Dispose and clears every binding that CreateBindings added, for each of
            // the eight controls.
            nummerTxt.DataBindings.Clear();
            bezeichnungTxt.DataBindings.Clear();
            bezeichnungFremdTxt.DataBindings.Clear();
            beginnSolmerexTxt.DataBindings.Clear();
            endeSolmerexTxt.DataBindings.Clear();
            kostenstellengruppeTxt.DataBindings.Clear();
            buchungssperreChk.DataBindings.Clear();
            jahresuebergreifendChk.DataBindings.Clear();
        }

        /// <summary>
        /// OnShown
        /// </summary>
        protected override void OnShown(EventArgs e)
        {
            // Sets a plain title and paints it before the slow loading starts. The title is then
            // extended with the Mandant data.
            base.OnShown(e);
            if (forKostentraeger)
                this.Text = "Kostenträger";
            else
                this.Text = "Kostenstellen";

            Refresh();
            try
            {
                Cursor = Cursors.WaitCursor;

                // Gives the edit control the drive path before any record is shown.
                solmerexKtrEditControl.Init(laufwerk);

                using (var pool = new ManagerPool(laufwerk))
                {
                    var mandant = pool.GetManager<MandantManager>().LoadMandant<Mandant>(mandantId);
                    // A missing Mandant becomes an exception, which the catch below shows before
                    // it closes the form.
                    if (mandant == null)
                        throw new ObjectNotFoundException(typeof(Mandant), mandantId);
                    if (forKostentraeger)
                        Text = "Kostenträger - " + mandant.Nummer + ", " + mandant.Bezeichnung;
                    else
                        Text = "Kostenstellen - " + mandant.Nummer + ", " + mandant.Bezeichnung;
                    Refresh();

                    // Change events are turned off during AddRange and then replaced by a single
                    // ResetBindings. The grid rebuilds once instead of once per added record.
                    kostenstellenTraeger.RaiseListChangedEvents = false;
                    if (forKostentraeger)
                        kostenstellenTraeger.AddRange(pool.GetManager<KostenstelleManager>().LoadKostentraegerMandant(mandantId).Values);
                    else
                        kostenstellenTraeger.AddRange(pool.GetManager<KostenstelleManager>().LoadKostenstellenMandant(mandantId).Values);
                    kostenstellenTraeger.RaiseListChangedEvents = true;
                    kostenstellenTraeger.ResetBindings();
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.Show(this, ex);
                // Any loading failure ends the form, because the grid would otherwise stay empty
                // or only partly filled.
                Close();
            }
            finally
            {
                // Runs on success and on failure, so the wait cursor never stays on.
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Beim Schließen ungespeicherte Änderungen prüfen
        /// </summary>
        protected override void OnClosing(CancelEventArgs e)
        {
            base.OnClosing(e);
            // Only asks when closing is not already cancelled and a record is being edited.
            // Choosing Cancel in the prompt, or a failed check or save, keeps the form open.
            if (!e.Cancel && SolmerexKtrInEdit() != null)
                e.Cancel = !SolmerexKtrSaveCheck(true);
        }

        /// <summary>
        /// Überprüft ReadOnly Steuerelemente
        /// </summary>
        private void CheckReadOnlyControls()
        {
            // The number can only be typed while editing a record that has not been saved yet. For
            // example, a new record with Id 0 is editable, but a saved one with Id 17 keeps its
            // number.
            nummerTxt.ReadOnly = solmerexKtrEditControl.ReadOnly || CurrentSolmerexKtr == null || CurrentSolmerexKtr.Id > 0;
        }

        #endregion Form

        #region Events

        /// <summary>
        /// Kostenstellengruppe Button Event
        /// </summary>
        private void kostenstellengruppeBn_Click(object sender, EventArgs e)
        {
            // The group button has no effect outside edit mode.
            Kostenstelle solmerexKtr = SolmerexKtrInEdit();
            if (solmerexKtr == null)
                return;

            long gruppeId = solmerexKtr.KostenstellengruppeId;
            using (var kstgrpForm = new KostenstellenTraegerGruppeForm(laufwerk, mandantId, forKostentraeger, gruppeId))
            {
                if (kstgrpForm.ShowDialog(this) == DialogResult.OK)
                {
                    var newGruppe = kstgrpForm.SelectedBnGruppe;
                    // The group is only assigned when the choice really differs. For example, 0
                    // with no group chosen, or 5 with group 5 chosen again, leaves the record as
                    // it is, while 5 with no group chosen clears it.
                    if ((gruppeId != 0 && newGruppe == null)
                        || (gruppeId == 0 && newGruppe != null)
                        || (gruppeId != 0 && newGruppe != null && newGruppe.Id != gruppeId))
                    {
                        solmerexKtr.Kostenstellengruppe = kstgrpForm.SelectedBnGruppe;
                    }
                }
            }
        }
        #endregion Events

        #region Methods

        /// <summary>
        /// Prüft ob gerade eine Kostenstelle/Kostenträger bearbeitet wird
        /// </summary>
        private Kostenstelle SolmerexKtrInEdit()
        {
            // Edit mode is taken from the edit control's ReadOnly flag alone.
            return solmerexKtrEditControl.ReadOnly ? null : CurrentSolmerexKtr;
        }

        /// <summary>
        /// Neue Kostenstelle/Kostenträger anlegen
        /// </summary>
        private void SolmerexKtrAdd()
        {
            // Pending edits are settled first. If the user cancels the prompt or the save fails,
            // no new record is started.
            if (SolmerexKtrSaveCheck(true))
            {
                var solmerexKtr = new Kostenstelle();
                // IstKtr and MandantId are set here because the duplicate-number check in
                // SolmerexKtrDataValid relies on them.
                solmerexKtr.IstKtr = forKostentraeger;
                solmerexKtr.MandantId = mandantId;
                SolmerexKtrStartEdit(solmerexKtr);
            }
        }

        /// <summary>
        /// Ob gerade Kostenstelle/Kostenträger bearbeitet wird oder nicht abspeichern
        /// </summary>
        private bool SolmerexKtrSaveCheck(bool asktForSave)
        {
            Kostenstelle solmerexKtr = SolmerexKtrInEdit();
            // With no record in edit, or one without changes, there is nothing to store, so the
            // method just leaves edit mode and reports success.
            if (solmerexKtr == null || !solmerexKtr.Changed)
            {
                SolmerexKtrEndEdit();
                return true;
            }
            // With asktForSave false (the save button), the prompt is skipped and the record is
            // saved directly. Answering Yes in the prompt also leads to the save below.
            if (asktForSave)
            {
                Activate();
                switch (MessageBox.Show(this, "Möchten Sie die Änderungen speichern?", "Änderungen speichern?", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question))
                {
                    case DialogResult.Cancel:
                        return false;

                    case DialogResult.No:
                        SolmerexKtrEndEdit();
                        return true;
                }
            }

            try
            {
                using (var pool = new ManagerPool(laufwerk))
                {
                    // On failure the method returns false while still in edit mode, so the error
                    // icons stay on the fields.
                    if (!SolmerexKtrDataValid(pool))
                    {
                        MessageBox.Show(this, "Bitte Überprüfen Sie die Angaben.", "Fehlerhafte Angaben", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        return false;
                    }

                    // Taken before the save call, because this decides whether the record is
                    // appended to the list or put in place of an existing entry.
                    bool neu = solmerexKtr.Id == 0;
                    pool.GetManager<KostenstelleManager>().SaveKostenstelleTraeger(solmerexKtr);
                    if (neu)
                        kostenstellenTraeger.Add(solmerexKtr);
                    else
                    {
                        // Finds the list entry with the same Id. The edited record is a separately
                        // loaded object, so it cannot be found by reference.
                        Kostenstelle shallowSolmerexKtr = null;
                        foreach (var k in kostenstellenTraeger)
                        {
                            if (k.Id == solmerexKtr.Id)
                            {
                                shallowSolmerexKtr = k;
                                break;
                            }
                        }

                        int idx = kostenstellenTraeger.IndexOf(shallowSolmerexKtr);
                        // Inserting before removing keeps the record's position. For example, with
                        // the old entry at index 3, the insert moves it to 4, the remove drops it,
                        // and the saved record ends up at 3.
                        kostenstellenTraeger.Insert(idx, solmerexKtr);
                        kostenstellenTraeger.Remove(shallowSolmerexKtr);
                    }
                    // The saved row is selected first, because SolmerexKtrEndEdit sets the current
                    // record from the grid selection, which makes the panel show the stored list
                    // entry.
                    SelectedSolmerexKtrId = solmerexKtr.Id;
                    SolmerexKtrEndEdit();
                    return true;
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.Show(this, ex);
                return false;
            }
        }

        /// <summary>
        /// Startet die Bearbeitung einer Kostenstelle / eines Kostenträgers
        /// </summary>
        private void SolmerexKtrStartEdit()
        {
            // The selected entry is taken before the save prompt, because saving may change the
            // selection; it is selected again afterwards.
            Kostenstelle selected = SelectedSolmerexKtr;
            // Editing only starts when a row is selected and any pending edit was saved or
            // discarded.
            if (selected != null && SolmerexKtrSaveCheck(true))
            {
                try
                {
                    long solmerexKtrId = selected.Id;
                    SelectedSolmerexKtrId = solmerexKtrId;
                    Kostenstelle solmerexKtr = null;
                    using (var mgr = new KostenstelleManager(laufwerk))
                        solmerexKtr = mgr.LoadKostenstelleTraeger(solmerexKtrId);
                    SolmerexKtrStartEdit(solmerexKtr);
                }
                catch (Exception ex)
                {
                    ExceptionHandler.Show(this, ex);
                    return;
                }
            }
        }

        /// <summary>
        /// Starte die Bearbeitung einer Kostenstelle / eines Kostenträgers
        /// </summary>
        private void SolmerexKtrStartEdit(Kostenstelle kstktr)
        {
            // ReadOnly is set before the record, so the setter's CheckReadOnlyControls already
            // sees the new mode. A null record leaves the panel read-only.
            solmerexKtrEditControl.ReadOnly = kstktr == null;
            CurrentSolmerexKtr = kstktr;
        }

        /// <summary>
        /// Bearbeitung einer Kostenstelle / eines Kostenträgers beenden
        /// </summary>
        private void SolmerexKtrEndEdit()
        {
            // Outside edit mode there is nothing to end.
            if (SolmerexKtrInEdit() != null)
            {
                try
                {
                    // Bearbeitung abbrechen
                    SolmerexKtrClearErrors();
                    // Drops the edited object and shows the grid's selected entry again. An
                    // unsaved new record is simply discarded, since it was never added to the
                    // list.
                    CurrentSolmerexKtr = SelectedSolmerexKtr;
                    // ReadOnly is set last, because SolmerexKtrClearErrors only clears binding
                    // errors while edit mode is still active.
                    solmerexKtrEditControl.ReadOnly = true;
                }
                catch (Exception ex)
                {
                    ExceptionHandler.Show(this, ex);
                    return;
                }
            }
        }

        /// <summary>
        /// Kostenstelle / Kostenträger löschen
        /// </summary>
        private void SolmerexKtrRemove()
        {
            // Deleting is blocked during editing, so the panel never holds a record that is no
            // longer in the list.
            if (SolmerexKtrInEdit() != null)
            {
                MessageBox.Show(this,
                                "Sie befinden sich zur Zeit in der Bearbeitung.\r\nBitte beenden Sie zuerst die Bearbeitung",
                                "In Bearbeitung",
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Asterisk);
                return;
            }

            Kostenstelle solmerexKtr = SelectedSolmerexKtr;
            if (solmerexKtr != null)
            {
                try
                {
                    if (MessageBox.Show(this, string.Format("Möchten Sie '{0}' löschen?", solmerexKtr.Bezeichnung), "Löschen?", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                    {
                        using (var mgr = new KostenstelleManager(laufwerk))
                            mgr.RemoveExisting(solmerexKtr.Id);
                        kostenstellenTraeger.Remove(solmerexKtr);
                        // The getter reads the row the grid reports after the removal, and the
                        // setter selects that row again by Id. If no row is left, the selection is
                        // cleared.
                        SelectedSolmerexKtrId = SelectedSolmerexKtrId;
                    }
                }
                catch (Exception ex)
                {
                    ExceptionHandler.Show(this, ex);
                    return;
                }
            }
        }

        /// <summary>
        /// Bereinigt die Fehler
        /// </summary>
        private void SolmerexKtrClearErrors()
        {
            // Binding errors are cleared only while a record is in edit. The three field errors
            // below are always reset.
            if (SolmerexKtrInEdit() != null)
                solmerexKtrEditControl.ClearInvalidBindingErrorsEx(errorProvider, SolmerexKtrInEdit());
            // These are exactly the fields on which SolmerexKtrDataValid sets its own messages.
            errorProvider.SetError(nummerTxt, string.Empty);
            errorProvider.SetError(bezeichnungTxt, string.Empty);
            errorProvider.SetError(beginnSolmerexTxt, string.Empty);
        }

        /// <summary>
        /// Prüft die Daten
        /// </summary>
        private bool SolmerexKtrDataValid(ManagerPool pool)
        {
            Kostenstelle solmerexKtr = SolmerexKtrInEdit();
            if (solmerexKtr == null)
                return false;

            // Old messages are removed so that only this run's errors stay visible.
            SolmerexKtrClearErrors();

            var mgr = pool.GetManager<KostenstelleManager>();
            // All checks run even after one fails, so every faulty field is marked at once.
            bool ok = true;

            // Catches values the bindings could not take, for example text in a date field that
            // cannot be parsed.
            if (solmerexKtrEditControl.InvalidBindingFieldsEx(errorProvider, solmerexKtr))
                ok = false;

            if (solmerexKtr.Nummer <= 0)
            {
                errorProvider.SetError(nummerTxt, "Bitte eine Nummer größer 0 angeben.");
                ok = false;
            }
            else
            {
                // The lookup gives the Id of a record with the same number, type and Mandant, or a
                // value of 0 or less if there is none. For example, editing Id 12 passes when the
                // lookup returns 12 or 0, and fails when it returns 15.
                long id = mgr.ExistsKostenstelleTraeger(solmerexKtr.Nummer, solmerexKtr.IstKtr, solmerexKtr.MandantId);
                if (id > 0 && id != solmerexKtr.Id)
                {
                    errorProvider.SetError(nummerTxt, "Die angegebene Nummer wird bereits verwendet.");
                    ok = false;
                }
            }

            if (string.IsNullOrEmpty(solmerexKtr.Bezeichnung))
            {
                errorProvider.SetError(bezeichnungTxt, "Bitte eine Bezeichnung angeben.");
                ok = false;
            }

            // Equal begin and end values pass. Only a begin later than the end is rejected.
            if (solmerexKtr.BeginnSolmerex > solmerexKtr.EndeSolmerex)
            {
                errorProvider.SetError(beginnSolmerexTxt, "Das Beginndatum muss vor dem Endedatum liegen.");
                ok = false;
            }

            return ok;
        }

        private void newStripBn_Click(object sender, EventArgs e)
        {
            // Starts a new record after any pending edit has been settled.
            SolmerexKtrAdd();
        }

        private void editStripBn_Click(object sender, EventArgs e)
        {
            // Edits the row selected in the grid.
            SolmerexKtrStartEdit();
        }

        private void editCancelStripBn_Click(object sender, EventArgs e)
        {
            // Discards changes without asking.
            SolmerexKtrEndEdit();
        }

        private void saveStripBn_Click(object sender, EventArgs e)
        {
            // Saves without the Yes/No prompt. A failed check leaves the panel in edit mode.
            SolmerexKtrSaveCheck(false);
        }

        private void deleteStripBn_Click(object sender, EventArgs e)
        {
            // Deletes the selected row after the user confirms.
            SolmerexKtrRemove();
        }

        private void solmerexKtrEditControl_ReadOnlyChanged(object sender, EventArgs e)
        {
            // Keeps the number field's read-only state in line with each switch between view and
            // edit mode.
            CheckReadOnlyControls();
        }

        private void solmerexKtrGrid_AfterSelChange(object sender, C1.Win.C1FlexGrid.RangeEventArgs e)
        {
            // Without a selected row the panel keeps its current record.
            if (solmerexKtrGrid.Row < 0)
                return;
            // While editing, clicking other rows does not replace the record being edited.
            if (SolmerexKtrInEdit() == null)
                CurrentSolmerexKtr = solmerexKtrGrid.Rows[solmerexKtrGrid.Row].DataSource as Kostenstelle;
        }

        private void solmerexKtrGrid_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // A double click does the same as the Bearbeiten button.
            SolmerexKtrStartEdit();
        }
        #endregion Methods
    }
}
