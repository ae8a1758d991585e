/*
 * Edits one Fachbereich record in a WinForms user control. Nummer, Bezeichnung, Archiv and
 * Steuerbescheide are bound two-way through bindingSource, while the Vorgangsbereich is picked in
 * a dialog and written into BereichNr. SetFachbereich must run before editing: it creates a
 * KorrespondenzBausteinEditor for the record, rebinds, shows the Bereich text and clears the
 * change flags. Save validates the number, then writes changed or removed Bausteine and the record
 * in one transaction and reloads through SetFachbereich. The licence state set in Init decides
 * whether Archiv is shown and editable and whether the number of an archived record is locked.
 */
using Vallalia;
using Vallalia.Common;
using Vallalia.Kanzlei;
using Vallalia.Kanzlei.Text;
using static Vallalia.Kanzlei.Text.Korrespondenz;
using Vallalia.Data;
using Vallalia.Messaging;
using DrariRia.Design;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace DrariRia.Controls.Edit
{
    [DesignerCategory("UserControl")]
    [Description("Steuerelement für Eingabe der Fachbereiche in die Stammdaten")]
    internal partial class EditFachbereichControl : EditBaseControl
    {
        /// <summary>
        /// The record being edited; null until SetFachbereich receives one, which is why most
        /// members check it first.
        /// </summary>
        private Fachbereich fachbereich;
        /// <summary>
        /// Created anew by each SetFachbereich, so unsaved Baustein edits are dropped when another
        /// record is set. Both template dialogs share it, and Save reads its changed and removed
        /// lists.
        /// </summary>
        private KorrespondenzBausteinEditor bausteinEditor;
        /// <summary>
        /// True only inside SetBindings, so the CurrentItemChanged raised by swapping DataSource is
        /// not counted as a user edit.
        /// </summary>
        private bool changingBinding;
        /// <summary>
        /// True when either licence check in Init succeeds.
        /// </summary>
        private bool vallaliaLizenz;
        /// <summary>
        /// Loaded on the first SetBereichNr call and then reused for later records.
        /// </summary>
        private BereichList vorgbereiche;
        /// <summary>
        /// Reported by Changed only when neither the base flag, the record nor the Baustein editor
        /// shows a change.
        /// </summary>
        private bool leaSelChanged;

        /// <summary>
        /// Boundary between the two number ranges: archived records need Nummer &gt;= 5000 and
        /// others need Nummer &lt; 5000, so 4999 is valid only when Archiv is unchecked.
        /// </summary>
        private const short vallaliaNummerStartsAt = 5000;

        public EditFachbereichControl()
        {
            // Must run before CreateBindings, which uses bindingSource and the text boxes created
            // here.
            InitializeComponent();
            CreateBindings();
        }

        #region public

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override string Text
        {
            // Returns Bezeichnung, or a fixed message when no record is set. The setter ignores
            // values, so the designer text "Fachbereich" never shows.
            get
            {
                if (fachbereich == null)
                {
                    return "Keinen Fachbereich zum bearbeiten gesetzt";
                }
                return $"{fachbereich.Bezeichnung}";
            }
            set
            {
                // nothing
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Fachbereich Fachbereich => fachbereich;

        /// <summary>
        /// An archived Fachbereich opened without either licence counts as a vallalia one, and its
        /// number is then locked in CheckReadOnlyControls.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        private bool IsVallaliaFachbereich => fachbereich != null && fachbereich.Archiv && !vallaliaLizenz;

        /// <summary>
        /// True when the base flag is set, or when a record is set and it or the Baustein editor
        /// changed. Otherwise only leaSelChanged decides.
        /// </summary>
        public override bool Changed
        {
            get
            {
                if (!base.Changed)
                {
                    if (fachbereich == null || (!fachbereich.Changed && !bausteinEditor.Changed))
                    {
                        return leaSelChanged;
                    }
                }
                return true;
            }
            set
            {
                // Only the entity flag and the Lea selection flag are reset here. Baustein edits
                // are dropped when SetFachbereich creates a new editor.
                base.Changed = value;
                // Setting true keeps the current value; setting false clears it.
                leaSelChanged &= value;
                if (!value && fachbereich != null)
                {
                    fachbereich.Changed = false;
                }
            }
        }

        private void CreateBindings()
        {
            // A type as DataSource gives the bindings a property list, so they can be added before
            // any record exists.
            bindingSource.DataSource = typeof(Fachbereich);
            bindingSource.BeginInit();
            // OnPropertyChanged pushes each keystroke into the entity, which raises
            // CurrentItemChanged and sets Changed.
            nummerTxt.DataBindings.Add("Text", bindingSource, "Nummer", false, DataSourceUpdateMode.OnPropertyChanged);
            bezeichnungTxt.DataBindings.Add("Text", bindingSource, "Bezeichnung", false, DataSourceUpdateMode.OnPropertyChanged);
            archivChk.DataBindings.Add("Checked", bindingSource, "Archiv", false, DataSourceUpdateMode.OnPropertyChanged);
            steuerBescheideCheckBox.DataBindings.Add("Checked", bindingSource, "Steuerbescheide", false, DataSourceUpdateMode.OnPropertyChanged);
            bindingSource.EndInit();
        }

        public override void Init(string laufwerk, DateTime? stichtag, VallaliaDbConnection connection)
        {
            base.Init(laufwerk, stichtag, connection);
            vallaliaLizenz = VallaliaLizenz.IstVallaliaLizenz(Laufwerk);
            // Either licence counts. Without one, the Archiv label and checkbox are hidden.
            if (!vallaliaLizenz)
            {
                vallaliaLizenz = VallaliaLizenz.IsSolbelorKanzleiLizenz(laufwerk);
            }
            archivLb.Visible = vallaliaLizenz;
            archivChk.Visible = vallaliaLizenz;
        }

        protected override void OnReadOnlyChanged(EventArgs e)
        {
            base.OnReadOnlyChanged(e);
            CheckReadOnlyControls();
        }
        #endregion

        #region public methods
        public void SetFachbereich(Fachbereich fach)
        {
            // Runs before fachbereich is replaced, so the error markers of the previous record are
            // removed.
            ClearErrors();
            bausteinEditor = null;
            if (fach != null)
            {
                bausteinEditor = new KorrespondenzBausteinEditor(Laufwerk, fach, KorrespondenzBausteinEditor.SaveModes.EditOnly);
            }
            this.fachbereich = fach;
            ReadOnly = ReadOnly;
            SetBindings();
            if (fach != null)
            {
                // force makes the Bereich text refresh even when BereichNr equals the stored
                // value.
                SetBereichNr(fachbereich.BereichNr, true);
            }
            Invalidate();
            // Loading must not count as an edit; this also resets fachbereich.Changed.
            Changed = false;
            nummerTxt.Focus();
            // Runs last because the Nummer lock depends on the new record's Archiv flag.
            CheckReadOnlyControls();
        }
        #endregion

        #region private methods
        private void ClearErrors()
        {
            if (fachbereich != null)
            {
                ClearInvalidBindingErrorsEx(errorProvider, fachbereich);
            }
        }

        private void SetBindings()
        {
            changingBinding = true;
            // Resetting to the type detaches the previous record. The two text boxes are cleared
            // so no stale text stays when fach is null.
            bindingSource.DataSource = typeof(Fachbereich);
            bezeichnungTxt.Text = string.Empty;
            vorgangsBereichTxt.Text = string.Empty;
            if (fachbereich != null)
            {
                bindingSource.DataSource = fachbereich;
                StyleDeletedBindingFields();
            }
            changingBinding = false;
        }

        private void CheckSetGuid()
        {
            // Assigns a Guid only when the record has none. ValidSettings and Save both call this;
            // the second call does nothing.
            if (fachbereich.FachGuid == Guid.Empty)
            {
                fachbereich.FachGuid = Guid.NewGuid();
            }
        }

        private void CheckReadOnlyControls()
        {
            // Without a record or in read-only mode, Nummer and Archiv are locked. Otherwise
            // Nummer is locked for an archived record without licence, and Archiv is enabled only
            // with a licence.
            if (ReadOnly || fachbereich == null)
            {
                nummerTxt.ReadOnly = true;
                archivChk.Enabled = false;
            }
            else
            {
                nummerTxt.ReadOnly = IsVallaliaFachbereich;
                archivChk.Enabled = vallaliaLizenz;
            }
        }

        public bool ValidSettings(ManagerPool pool)
        {
            if (fachbereich == null)
            {
                return false;
            }
            ClearErrors();
            CheckSetGuid();
            // Computed before the number checks so that field errors and number errors appear
            // together.
            bool no = !InvalidBindingFieldsEx(errorProvider, fachbereich);
            // Nummer Ok?
            bool nok = true;
            // Zero or a negative number counts as missing.
            if (fachbereich.Nummer <= 0)
            {
                errorProvider.SetError(nummerTxt, "Angaben fehlen.");
                nok = false;
            }
            else
            {
                if (fachbereich.Archiv && fachbereich.Nummer < vallaliaNummerStartsAt)
                {
                    errorProvider.SetError(nummerTxt, "Die Nummer muss für einen vallalia Fachbereich größer oder gleich " + vallaliaNummerStartsAt + " sein.");
                    nok = false;
                }
                else if (!fachbereich.Archiv && fachbereich.Nummer >= vallaliaNummerStartsAt)
                {
                    errorProvider.SetError(nummerTxt, "Die Nummer muss kleiner als " + vallaliaNummerStartsAt + " sein.");
                    nok = false;
                }
                else
                {
                    // The database lookup runs only after the range checks pass. It receives the
                    // record's Id along with the number.
                    using (FachbereichManager mgr = new FachbereichManager(pool))
                    {
                        if (mgr.ExistsFachbereichnummer(fachbereich.Nummer, fachbereich.Id))
                        {
                            errorProvider.SetError(nummerTxt, "Die Nummer wird bereits verwendet.");
                            nok = false;
                        }
                    }
                }
            }
            return no && nok;
        }

        public bool Save()
        {
            // This overload opens its own ManagerPool and disposes it after saving.
            using (ManagerPool pool = new ManagerPool(Laufwerk))
            {
                return Save(pool);
            }
        }

        public bool Save(ManagerPool pool)
        {
            // Missing state throws, while failed validation only returns false.
            if (string.IsNullOrEmpty(Laufwerk))
            {
                throw new InvalidOperationException("Zentrallaufwerk unbekannt.");
            }
            if (fachbereich == null)
            {
                throw new InvalidOperationException("Keinen Fachbereich angegeben.");
            }
            if (ReadOnly)
            {
                throw new InvalidOperationException("Im Lesemodus darf nicht gespeichert werden.");
            }

            CheckSetGuid();

            if (!ValidSettings(pool))
            {
                return false;
            }

            using (VallaliaDbTransaction trans = pool.StartTransaction())
            {
                // Baustein evtl. speichern/löschen
                if (bausteinEditor.IsInitialized)
                {
                    IList<KorrBaustein> newBausteine = bausteinEditor.ChangedBausteine;
                    IList<KorrBaustein> remBausteine = bausteinEditor.RemovedBausteine;
                    if (newBausteine.Count > 0 || remBausteine.Count > 0)
                    {
                        KorrBausteinManager bausteinMgr = pool.GetManager<KorrBausteinManager>();
                        if (newBausteine.Count > 0)
                        {
                            bausteinMgr.SaveBausteine(newBausteine);
                        }
                        if (remBausteine.Count > 0)
                        {
                            bausteinMgr.RemoveBausteine(remBausteine);
                        }
                    }
                }

                // Fachbereich speichern
                pool.GetManager<FachbereichManager>().Save(fachbereich);

                // Commits only when a transaction was returned, so Bausteine and record are
                // committed together.
                if (trans != null)
                {
                    trans.Commit();
                }
            }

            // nochmal einlesen wg. ID (Id ist immer noch NULL wenn neuer Fachbereich)
            SetFachbereich(fachbereich);
            Changed = false;
            return true;
        }

        private bool SelectBereich()
        {
            // Returns true when a Bereich was chosen. On cancel, returns whether the record
            // already had one.
            int oldNr = fachbereich.BereichNr;
            if (vorgbereiche.ShowAuswahl(this.FindForm(), fachbereich.BereichNr, true, out Bereich bereich))
            {
                // Choosing nothing stores BereichNr 0 and shows the placeholder text.
                SetBereichNr(bereich?.Nummer ?? 0, false);
                return bereich != null;
            }
            return oldNr > 0;
        }

        private void SetBereichNr(int bereichNr, bool force)
        {
            Bereich bereich = null;

            using (VallaliaConnectionPool pool = new VallaliaConnectionPool(Laufwerk))
            {
                if (vorgbereiche == null)
                {
                    vorgbereiche = BereichManager.LoadBereichList(pool.GetOrg(0), 0).Available;
                }
                // Without force, an unchanged number skips the update and keeps the current text.
                if (force || bereichNr != fachbereich.BereichNr)
                {
                    if (bereichNr > 0)
                    {
                        // A number missing from the Available list leaves bereich null. For
                        // example, 12 not in the list is still stored as BereichNr 12, but "<bitte
                        // auswählen>" is shown.
                        vorgbereiche.TryGetBereich(bereichNr, out bereich);
                    }
                    fachbereich.BereichNr = bereichNr;
                    if (bereich == null)
                    {
                        vorgangsBereichTxt.Text = "<bitte auswählen>";
                    }
                    else
                    {
                        vorgangsBereichTxt.Text = bereich.Nummer + " - " + bereich.Name;
                    }
                }
            }
        }
        #endregion

        #region event handler
        private void bindingSource_CurrentItemChanged(object sender, EventArgs e)
        {
            // Ignored while no record is set or while SetBindings swaps the source.
            if (fachbereich != null && !changingBinding)
            {
                Changed = true;
                Invalidate();
            }
        }

        private void vorgangsBereichBn_Click(object sender, EventArgs e)
        {
            SelectBereich();
        }

        private void vorlagenBMBn_Click(object sender, EventArgs e)
        {
            using (VorlagenBeratungsManagerForm vorlBMForm = new VorlagenBeratungsManagerForm(Laufwerk, Fachbereich))
            {
                vorlBMForm.ShowDialog();
            }
        }

        private void korrBausteinVorlagenBn_Click(object sender, EventArgs e)
        {
            // Both template dialogs work on the same bausteinEditor. Their edits stay in memory
            // until Save.
            using (VorlagenKorrBausteinForm vorlBMForm = new VorlagenKorrBausteinForm(bausteinEditor, BausteinTypes.Korrespondenzbaustein))
            {
                vorlBMForm.ShowDialog();
            }
        }

        private void berBausteinVorlagenBn_Click(object sender, EventArgs e)
        {
            using (VorlagenKorrBausteinForm vorlBMForm = new VorlagenKorrBausteinForm(bausteinEditor, BausteinTypes.Berichtsbaustein))
            {
                vorlBMForm.ShowDialog();
            }
        }

        private void leistungstypenBn_Click(object sender, EventArgs e)
        {
            using (LeistungstypenForm ltypen = new LeistungstypenForm())
            {
                // Init must precede ShowDialog so the dialog knows the record and drive.
                ltypen.Init(fachbereich, Laufwerk);
                ltypen.ShowDialog();
            }
        }

        private void leaControl_ItemSelectedChanged(object sender, Vallalia.Stamm.Kanzlei.ItemSelectedChangedEventArgs e)
        {
            // Lets Changed report true even when the record itself is unchanged.
            leaSelChanged = true;
        }
        #endregion

    }
}
