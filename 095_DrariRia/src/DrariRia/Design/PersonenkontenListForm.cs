/*
 * Lists the Debitor and Kreditor accounts of one Mandant in two grids side by side. It lets the
 * user create, edit and delete them and take over their settings from the Vorprogramm. LoadData
 * fetches both lists through a PersonenkontenManager when the form is shown, sorts them by Nummer
 * and hands them to the two binding sources. It runs again after every successful edit, new entry,
 * delete or sync. Toolbar handlers pick the grid that has focus, collect its selected rows as
 * Personenkonto objects and pass them to the edit, remove or sync helper, each of which shows its
 * own errors through ExceptionHandler. SavedOrRemoved tells the opener whether anything was
 * changed while the form was open.
 */
using Vallalia;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using Vallalia.BusinessObjects;
using Vallalia.Common;
using Vallalia.Common.Controls;
using Vallalia.Data;
using Vallalia.ObjectBinding;
using Vallalia.Rechnungswesen;
using Vallalia.Rechnungswesen.Managers;
using Vallalia.Stamm;

namespace DrariRia.Design
{
    internal sealed partial class PersonenkontenListForm : PositionedForm
    {
        /// <summary>
        /// Drive or path string passed to every manager, pool and editor dialog this form creates;
        /// the constructor rejects null or empty values.
        /// </summary>
        private readonly string _laufwerk;
        /// <summary>
        /// Mandant whose accounts are shown; its Id scopes every load and is stamped onto new
        /// accounts.
        /// </summary>
        private Mandant _mandant;
        /// <summary>
        /// Sorted list currently bound to the Debitoren grid; LoadData replaces it with a new
        /// instance on each reload.
        /// </summary>
        private Debitoren _debitoren;
        private Kreditoren _kreditoren;
        /// <summary>
        /// Becomes true after any saved dialog, delete or sync, and nothing in this form sets it
        /// back to false.
        /// </summary>
        private bool _savedOrRemoved;

        /// <summary>
        /// Requires a non-empty laufwerk and a mandant with a nonzero Id; otherwise it throws
        /// ArgumentNullException before any data is touched.
        /// </summary>
        public PersonenkontenListForm(string laufwerk, Mandant mandant)
        {
            InitializeComponent();

            if (String.IsNullOrEmpty(laufwerk))
            {
                throw new ArgumentNullException("laufwerk");
            }
            if (mandant == null)
            {
                throw new ArgumentNullException("mandant");
            }
            // Set after InitializeComponent so it overrides the designer font for controls that
            // inherit it; the two labels keep their own bold font.
            Font = SystemFonts.MessageBoxFont;
            if (String.IsNullOrEmpty(laufwerk))
            {
                throw new ArgumentNullException("laufwerk");
            }
            if (mandant == null || mandant.Id == 0)
            {
                throw new ArgumentNullException("mandant");
            }

            _laufwerk = laufwerk;
            _mandant = mandant;
            // Gesellschafter mandants cannot sync, which matches SyncSettingsPersonenkonten: it
            // skips the Vorprogramm lookup for them and would only report the missing mandant.
            syncVorprogSettingsStripBn.Enabled = !mandant.IsGesellschafter;
        }

        /// <summary>
        /// Read by the opener after the dialog closes to decide whether its own data needs
        /// refreshing.
        /// </summary>
        public bool SavedOrRemoved
        {
            get { return _savedOrRemoved; }
        }

        /// <summary>
        /// Returns the object bound to the grid's cursor row; Row is -1 when there is none, and a
        /// row not bound to a Debitor yields null through the as cast.
        /// </summary>
        private Debitor SelectedDebitor
        {
            get 
            {
                if (debitorenGrid.Row > -1)
                {
                    return debitorenGrid.Rows[debitorenGrid.Row].DataSource as Debitor;
                }
                return null;
            }
        }

        /// <summary>
        /// With SelectionMode ListBox several rows can be selected; rows whose DataSource is not a
        /// Debitor are skipped, so the result is empty rather than null when nothing usable is
        /// selected.
        /// </summary>
        private ReadOnlyCollection<Debitor> SelectedDebitoren
        {
            get
            {
                List<Debitor> debitoren = new List<Debitor>();
                foreach (Row row in debitorenGrid.Rows.Selected)
                {
                    Debitor d = row.DataSource as Debitor;
                    if (d != null)
                    {
                        debitoren.Add(d);
                    }
                }
                return debitoren.AsReadOnly();
            }
        }

        /// <summary>
        /// Same lookup as SelectedDebitor, applied to the Kreditoren grid.
        /// </summary>
        private Kreditor SelectedKreditor
        {
            get
            {
                if (kreditorenGrid.Row > -1)
                {
                    return kreditorenGrid.Rows[kreditorenGrid.Row].DataSource as Kreditor;
                }
                return null;
            }
        }

        /// <summary>
        /// Same collection rule as SelectedDebitoren: only rows bound to a Kreditor are returned,
        /// wrapped read-only.
        /// </summary>
        private ReadOnlyCollection<Kreditor> SelectedKreditoren
        {
            get
            {
                List<Kreditor> kreditoren = new List<Kreditor>();
                foreach (Row row in kreditorenGrid.Rows.Selected)
                {
                    Kreditor k = row.DataSource as Kreditor;
                    if (k != null)
                    {
                        kreditoren.Add(k);
                    }
                }
                return kreditoren.AsReadOnly();
            }
        }

        /// <summary>
        /// Data is loaded here, after base.OnShown has raised Shown, not in the constructor, so the
        /// form appears before the database is queried.
        /// </summary>
        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);

            LoadData();
        }

        /// <summary>
        /// Reloads both lists from scratch with a short-lived manager, sorts them and rebinds, so
        /// the grids always show what is stored rather than edited in-memory copies.
        /// </summary>
        private void LoadData()
        {
            using (PersonenkontenManager pMgr = new PersonenkontenManager(_laufwerk))
            {
                _debitoren = pMgr.LoadDebitoren(_mandant.Id);
                _kreditoren = pMgr.LoadKreditoren(_mandant.Id);
            }

            // Caches one TextNumberComparable per Nummer for both sorts, so each distinct number
            // is wrapped once instead of on every comparison. Keys ignore case, so "k10" and "K10"
            // share the comparable built from whichever is seen first.
            Dictionary<String, TextNumberComparable> nrsComparer = new Dictionary<String, TextNumberComparable>(StringComparer.OrdinalIgnoreCase);
            // The order is whatever TextNumberComparable.CompareTo defines for the two numbers;
            // the cached wrapper is created on first use for either side of a comparison.
            _debitoren.Sort(delegate(Debitor x, Debitor y) 
            {
                TextNumberComparable tncX;
                if (!nrsComparer.TryGetValue(x.Nummer, out tncX))
                {
                    tncX = new TextNumberComparable(x.Nummer);
                    nrsComparer.Add(x.Nummer, tncX);
                }
                TextNumberComparable tncY;
                if (!nrsComparer.TryGetValue(y.Nummer, out tncY))
                {
                    tncY = new TextNumberComparable(y.Nummer);
                    nrsComparer.Add(y.Nummer, tncY);
                }

                return tncX.CompareTo(tncY);
            });
            // Same comparison for Kreditoren, reusing the cache filled while sorting the
            // Debitoren.
            _kreditoren.Sort(delegate(Kreditor x, Kreditor y)
            {
                TextNumberComparable tncX;
                if (!nrsComparer.TryGetValue(x.Nummer, out tncX))
                {
                    tncX = new TextNumberComparable(x.Nummer);
                    nrsComparer.Add(x.Nummer, tncX);
                }
                TextNumberComparable tncY;
                if (!nrsComparer.TryGetValue(y.Nummer, out tncY))
                {
                    tncY = new TextNumberComparable(y.Nummer);
                    nrsComparer.Add(y.Nummer, tncY);
                }

                return tncX.CompareTo(tncY);
            });

            // Assigning the new list objects makes both grids rebuild their rows from the freshly
            // loaded, sorted data.
            debitorenBindingSource.DataSource = _debitoren;
            kreditorenBindingSource.DataSource = _kreditoren;
        }

        /// <summary>
        /// A true result from the editor dialog marks the form as changed and reloads both lists.
        /// Any exception from the dialog or the reload is shown and swallowed; the null check sits
        /// outside the try, so that exception reaches the caller.
        /// </summary>
        private void EditPersonenkonto(Personenkonto konto)
        {
            if (konto == null)
            {
                throw new ArgumentNullException("konto");
            }

            try
            {
                if (Editor.ShowDialogPersonkonto(this, _laufwerk, konto, _mandant.Id))
                {
                    _savedOrRemoved = true;
                    LoadData();
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.Show(this, ex);
            }
        }

        /// <summary>
        /// Same flow as EditPersonenkonto, used for the unsaved accounts built by the two
        /// "Neuanlage" menu items.
        /// </summary>
        private void NewPersonenkonto(Personenkonto konto)
        {
            if (konto == null)
            {
                throw new ArgumentNullException("konto");
            }

            try
            {
                if (Editor.ShowDialogPersonkonto(this, _laufwerk, konto, _mandant.Id))
                {
                    _savedOrRemoved = true;
                    LoadData();
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.Show(this, ex);
            }
        }

        /// <summary>
        /// Splits the given accounts into those that already have Bilanz postings, which are only
        /// reported, and the rest, which are deleted after a Yes confirmation. The wait cursor is
        /// reset in finally, including when the user answers No.
        /// </summary>
        private void RemovePersonenkonten(IEnumerable<Personenkonto> personenkonten)
        {
            if (personenkonten == null)
            {
                throw new ArgumentNullException("personenkonten");
            }

            try
            {
                this.Cursor = Cursors.WaitCursor;

                // Bilanzbebuchte Konten ermitteln:
                Dictionary<long, Object> bilanzKonten = new Dictionary<long, Object>();

                if (_mandant != null)
                {
                    using (BuchungBilanzManager bbMgr = new BuchungBilanzManager(_laufwerk))
                    {
                        foreach (long kontoId in bbMgr.LoadBebuchteKonten(_mandant.Id, -1))
                        {
                            // The check keeps a repeated Id in the loaded sequence from making Add
                            // throw.
                            if (!bilanzKonten.ContainsKey(kontoId))
                            {
                                bilanzKonten.Add(kontoId, null);
                            }
                        }
                    }
                }

                List<Personenkonto> bilanzbebuchte = new List<Personenkonto>();
                List<Personenkonto> toRemove = new List<Personenkonto>();
                String removeListe = String.Empty;
                String liste = String.Empty;
                // Each account lands in exactly one of the two lists. Each message lists at most
                // nine entries and the tenth adds a "..." line; with twelve deletable accounts,
                // entries 1–9 are named, the 10th adds "..." and the 11th and 12th add nothing.
                foreach (Personenkonto pk in personenkonten)
                {
                    if (bilanzKonten.ContainsKey(pk.Id))
                    {
                        bilanzbebuchte.Add(pk);
                        if (bilanzbebuchte.Count < 10)
                        {
                            liste = liste.AppendText(Environment.NewLine) + pk.Nummer + "\t" + pk.BezeichnungFibu;
                        }
                        else if (bilanzbebuchte.Count == 10)
                        {
                            liste += Environment.NewLine + "...";
                        }
                    }
                    else
                    {
                        toRemove.Add(pk);
                        if (toRemove.Count < 10)
                        {
                            removeListe = removeListe.AppendText(Environment.NewLine) + pk.Nummer + "\t" + pk.BezeichnungFibu;
                        }
                        else if (toRemove.Count == 10)
                        {
                            removeListe += Environment.NewLine + "...";
                        }
                    }
                }
                // With no deletable accounts the confirmation is skipped and only the not-deleted
                // notice below can appear.
                if (toRemove.Count > 0)
                {
                    if (MessageBox.Show(this,
                        "Sollen folgende Personenkonten wirklich gelöscht werden:" + Environment.NewLine + Environment.NewLine + removeListe,
                        "Personenkonten löschen?", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                    {
                        // Answering No leaves the method here, so the notice about accounts with
                        // postings is not shown either.
                        return;
                    }
                    else
                    {
                        using (PersonenkontenManager pkMgr = new PersonenkontenManager(_laufwerk))
                        {
                            pkMgr.RemovePersonenkonten(toRemove);
                        }

                        // Reloading after the delete removes the deleted rows from the grids
                        // before the notice about the remaining accounts appears.
                        _savedOrRemoved = true;
                        LoadData();
                    }
                }

                // Runs after any deletion, so a mixed selection gives a confirmation, a delete and
                // then this notice.
                if (bilanzbebuchte.Count > 0)
                {
                    MessageBox.Show(this,
                        "Folgende Konten wurden bereits bebucht und können daher nicht gelöscht werden:" + Environment.NewLine + Environment.NewLine + liste,
                        "Nicht gelöschte Konten", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.Show(this, ex);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Only accounts whose Nummer parses as a positive long take part. A repeated number keeps
        /// the first account, so "10001", "abc", "0" and "10001" yield the single key 10001. With
        /// no usable number the method returns without any message.
        /// </summary>
        private void SyncSettingsPersonenkonten(IEnumerable<Personenkonto> personenkonten)
        {
            if (personenkonten == null)
            {
                throw new ArgumentNullException("personenkonten");
            }

            String liste = String.Empty;
            Dictionary<long, Personenkonto> personenkontenByNr = new Dictionary<long, Personenkonto>();

            foreach (Personenkonto pk in personenkonten)
            {
                long nr;
                if (long.TryParse(pk.Nummer, out nr) && nr > 0 && !personenkontenByNr.ContainsKey(nr))
                {
                    personenkontenByNr.Add(nr, pk);
                    if (personenkontenByNr.Count < 10)
                    {
                        liste = liste.AppendText(Environment.NewLine) + pk.Nummer + "\t" + pk.BezeichnungFibu;
                    }
                    else if (personenkontenByNr.Count == 10)
                    {
                        liste += Environment.NewLine + "...";
                    }
                }
            }
            if (personenkontenByNr.Count == 0)
            {
                return;
            }

            // The confirmation comes before the try block and before the wait cursor is set, so
            // declining leaves the cursor unchanged.
            if (MessageBox.Show(this, "Soll für folgende Personenkonten die Übernahme der Einstellungen aus dem Vorprogramm erfolgen:" + Environment.NewLine + Environment.NewLine + liste,
                "Übernahme Einstellungen aus Vorprogramm?", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
            {
                return;
            }

            try
            {
                this.Cursor = Cursors.WaitCursor;
                // Both pools are disposed by the nested usings on every exit, including the early
                // return for a missing Vorprogramm mandant and any exception.
                using (ManagerPool mPool = new ManagerPool(_laufwerk))
                {
                    using (VallaliaConnectionPool connPool = new VallaliaConnectionPool(_laufwerk))
                    {
                        // VB-Mandant-Id holen:
                        int vbMandantId = 0;
                        // For a Gesellschafter mandant no lookup is made, so vbMandantId stays 0
                        // and the message below is shown.
                        if (!_mandant.IsGesellschafter)
                        {
                            MandantManager mMgr = mPool.GetManager<MandantManager>();
                            vbMandantId = mMgr.FindAbgleichVbMandant(_mandant.Id);
                        }

                        if (vbMandantId <= 0)
                        {
                            MessageBox.Show(this, "Aufruf nur für Mandant aus dem Vorprogramm möglich.",
                                "Kein Vorprogrammmandant", MessageBoxButtons.OK, MessageBoxIcon.Information);
                            return;
                        }

                        // Only the parsed account numbers are passed, together with both mandant
                        // Ids; the Personenkonto objects themselves are not handed on.
                        PersonenkontenSync.AccessToPostgre(mPool, connPool, _mandant.Id, vbMandantId, personenkontenByNr.Keys);

                        // Flag and reload come before the success message, so the grids already
                        // show the taken-over settings when it appears.
                        _savedOrRemoved = true;
                        LoadData();

                        MessageBox.Show(this, "Einstellungen aus dem Vorprogramm wurden übernommen.",
                            "Einstellungen wurden übernommen", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.Show(this, ex);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Which grid has focus decides whether a Debitor or Kreditor is edited; without a focused
        /// grid, or without a current row in it, the user gets an information message and nothing
        /// opens.
        /// </summary>
        private void EditStripBn_Click(object sender, EventArgs e)
        {
            if (!debitorenGrid.Focused && !kreditorenGrid.Focused)
            {
                MessageBox.Show(this, "Bitte wählen Sie einen Kreditoren oder Debitoren für die Bearbeitung aus.",
                        "Debitor oder Kreditor auswählen", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            Personenkonto konto = null;
            if (debitorenGrid.Focused)
            {
                konto = SelectedDebitor;
                if (konto == null)
                {
                    MessageBox.Show(this, "Keinen Debitor für die Bearbeitung ausgewählt.", "Debitor auswählen", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            else if (kreditorenGrid.Focused)
            {
                konto = SelectedKreditor;
                if (konto == null)
                {
                    MessageBox.Show(this, "Keinen Kreditor für die Bearbeitung ausgewählt.", "Kreditor auswählen", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }

            if (konto != null)
            {
                EditPersonenkonto(konto);
            }
        }

        /// <summary>
        /// Only the focused grid's selection is collected, never both grids at once, and an empty
        /// selection is reported here before RemovePersonenkonten is called.
        /// </summary>
        private void RemoveStripBn_Click(object sender, EventArgs e)
        {
            if (!debitorenGrid.Focused && !kreditorenGrid.Focused)
            {
                MessageBox.Show(this, "Bitte wählen Sie die Kreditoren oder Debitoren zum Löschen aus.",
                        "Debitoren oder Kreditoren auswählen", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            List<Personenkonto> konten = new List<Personenkonto>();
            if (debitorenGrid.Focused)
            {
                foreach (Debitor d in SelectedDebitoren)
                {
                    konten.Add(d);
                }
            }
            else if (kreditorenGrid.Focused)
            {
                foreach (Kreditor k in SelectedKreditoren)
                {
                    konten.Add(k);
                }
            }

            if (konten.Count == 0)
            {
                MessageBox.Show(this, "Keine Personenkonten zum Löschen ausgewählt.",
                    "Keine Personenkonten ausgewählt.", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            RemovePersonenkonten(konten);
        }

        /// <summary>
        /// Collects the focused grid's selection like RemoveStripBn_Click;
        /// SyncSettingsPersonenkonten may still drop entries whose Nummer is not a positive number.
        /// </summary>
        private void SyncVorprogSettingsStripBn_Click(object sender, EventArgs e)
        {
            if (!debitorenGrid.Focused && !kreditorenGrid.Focused)
            {
                MessageBox.Show(this, "Bitte wählen Sie die Kreditoren oder Debitoren dessen Einstellungen aus dem Vorprogramm übernommen werden sollen.",
                        "Debitoren oder Kreditoren auswählen", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            List<Personenkonto> konten = new List<Personenkonto>();
            if (debitorenGrid.Focused)
            {
                foreach (Debitor d in SelectedDebitoren)
                {
                    konten.Add(d);
                }
            }
            else if (kreditorenGrid.Focused)
            {
                foreach (Kreditor k in SelectedKreditoren)
                {
                    konten.Add(k);
                }
            }

            if (konten.Count == 0)
            {
                MessageBox.Show(this, "Keine Personenkonten für die Übernahme der Einstellungen aus dem Vorprogramm ausgewählt.",
                    "Keine Personenkonten ausgewählt.", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            SyncSettingsPersonenkonten(konten);
        }

        /// <summary>
        /// Opens the editor for the cursor row; a double-click with no bound row does nothing.
        /// </summary>
        private void DebitorenGrid_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (SelectedDebitor != null)
            {
                EditPersonenkonto(SelectedDebitor);
            }
        }

        private void KreditorenGrid_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (SelectedKreditor != null)
            {
                EditPersonenkonto(SelectedKreditor);
            }
        }

        /// <summary>
        /// The new account starts as active and belongs to the current mandant.
        /// AddDaten(DateTime.MinValue) is called before the editor dialog opens, and the account is
        /// only persisted if that dialog reports a save.
        /// </summary>
        private void NewDebitorToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Personenkonto d = new Debitor()
            {
                ArchivKz = ArchivKennzeichnen.Aktiv,
                MandantId = _mandant.Id
            };
            d.AddDaten(DateTime.MinValue);
            NewPersonenkonto(d);
        }

        /// <summary>
        /// Same construction as the Debitor menu item, but builds a Kreditor.
        /// </summary>
        private void NewKreditorToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Personenkonto k = new Kreditor()
            {
                ArchivKz = ArchivKennzeichnen.Aktiv,
                MandantId = _mandant.Id
            };
            k.AddDaten(DateTime.MinValue);
            NewPersonenkonto(k);
        }

        /// <summary>
        /// Clicking the main part of the split button opens the same drop-down, so the user always
        /// has to choose between a new Debitor and a new Kreditor.
        /// </summary>
        private void AddPersonenkontoStripBn_ButtonClick(object sender, EventArgs e)
        {
            this.addPersonenkontoStripBn.ShowDropDown();
        }

        /// <summary>
        /// Drops the references to the mandant and the loaded lists, then disposes the designer's
        /// component container, which holds both binding sources, before the base form is disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _mandant = null;
                _debitoren = null;
                _kreditoren = null;
            }
            
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
