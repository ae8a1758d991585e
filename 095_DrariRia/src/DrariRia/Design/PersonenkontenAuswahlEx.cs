/*
 * Shows a modal dialog in which the user picks one debtor or creditor account (Personenkonto) of a
 * Mandant, or several in multi-select mode, and hands them back through SelectedPersonenkonten
 * with DialogResult.OK. The constructor validates the arguments and sets the mode. OnShown loads
 * the Mandant's accounts through a ManagerPool and wraps each one in a SelectablePersonenkonto.
 * CheckDisplayKonten binds the list of the active tab to the grid, loading the Vorprogramm list on
 * first use. ApplyFilter runs the shared KontenFilter and the current comparer over that list.
 * Uebernehmen turns the chosen rows into full Personenkonto objects, first syncing a Vorprogramm
 * account into the Mandant when one is picked.
 */
using Vallalia;
using Vallalia.Common;
using Vallalia.Common.Controls;
using Vallalia.ComponentModel;
using Vallalia.Data;
using Vallalia.Rechnungswesen;
using Vallalia.Stamm;
using Vallalia.Stamm.Design.Kontenplan;
using DrariRia.Controls.Edit;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;

namespace DrariRia.Design
{
    /// <summary>
    /// Both suppressions cover the German message, caption and exception strings that this form
    /// passes directly as literals.
    /// </summary>
    [SuppressMessage("ReSharper", "LocalizableElement")]
    [SuppressMessage("Microsoft.Globalization", "CA1303:DoNotPassLiteralsAsLocalizedParameters")]
    internal class PersonenkontenAuswahlEx : Form
    {
        #region Fields

        /// <summary>
        /// Passed unchanged to every ManagerPool, VallaliaConnectionPool and PersKontenManager
        /// call; the constructor rejects null or empty values.
        /// </summary>
        private readonly string laufwerk;
        /// <summary>
        /// Validated as positive in the constructor; used to load the Mandant, its accounts and its
        /// Vb number.
        /// </summary>
        private readonly long mandantId;
        /// <summary>
        /// Set in OnShown from FindAbgleichVbMandant. When it is not positive, CheckDisplayKonten
        /// leaves the Vorprogramm list empty; it is also passed to the sync in Uebernehmen.
        /// </summary>
        private int mandantVbNr;
        private readonly bool multiSelect;
        /// <summary>
        /// Only Debitor or Kreditor reach this field; it selects which loader and PersKontenManager
        /// query run.
        /// </summary>
        private readonly KontenTypen kontentyp;
        /// <summary>
        /// May be null; every reader copies it through "?? Array.Empty&lt;long&gt;()" before
        /// calling Contains.
        /// </summary>
        private readonly IEnumerable<long> firstSelectedKontenIds;
        /// <summary>
        /// Stem for titles and messages, e.g. "Debitor" + "enauswahl" gives "Debitorenauswahl" and
        /// "Bitte einen Debitoren auswählen.".
        /// </summary>
        private readonly string kontentypString;
        /// <summary>
        /// Holds either a full or a simple account list. Which one decides how OnShown builds rows
        /// and how Uebernehmen resolves a simple row to a full Personenkonto.
        /// </summary>
        private KontenListe kontenMandant;
        /// <summary>
        /// Rows of the Mandant tab; in multi-select mode, the only list Uebernehmen scans for
        /// checked rows.
        /// </summary>
        private readonly Vallalia.ComponentModel.BindingListView<SelectablePersonenkonto> bindKontenMandant;
        /// <summary>
        /// Stays null until CheckDisplayKonten first runs while a tab other than the Mandant page
        /// is selected; after that it is never reloaded.
        /// </summary>
        private Vallalia.ComponentModel.BindingListView<SelectablePersonenkonto> bindKontenVorprogramm;
        /// <summary>
        /// One filter instance is shared by both lists; the search box and the validity toggle
        /// change it in place, after which ApplyFilter must run.
        /// </summary>
        private readonly KontenFilter filter;
        /// <summary>
        /// Null until OnShown sets the numeric default; a click on a sortable column header
        /// replaces it.
        /// </summary>
        private SelectablePersonenkontoComparer comparer;
        /// <summary>
        /// Looked up by column name in the constructor, so the grid's ColumnInfo resource must
        /// define Selected, Nummer and Bezeichnung.
        /// </summary>
        private readonly Column colSelected;
        private readonly Column colNummer;
        private readonly Column colBezeichnung;
        private readonly List<Personenkonto> selectedKonten;

        private IContainer components;
        private SelectionContextMenuStrip kontenplaeneContextMenuStrip;
        private EditBaseControl kontenEditControl;
        private C1FlexGrid kontenGrid;
        private Panel panel;
        private SelectionContextMenuStrip kontenContextMenuStrip;
        private Button keineBn;
        private Button ueberBn;
        private Button abbrBn;
        private Panel mandVorprogrammPanel;
        private Panel zwischenPanel;
        private TabReiterControl tabReiterControl;
        private TabPage mandantArchivPage;
        private Panel searchPanel;
        private Label searchLb;
        private TextBox searchTxt;
        private TabPage vorprogrammPage;
        private ContextMenuStrip contextMenuStrip;
        private ToolStripMenuItem editPersKontoToolStripMenuItem;
        private ToolStrip filterIgnoreKontoValidityToolStrip;
        private ToolStripButton filterIgnoreKontoValidityToolStripBn;

        #endregion

        /// <summary>
        /// Throws ArgumentException for an empty laufwerk, a non-positive mandantId or a kontentyp
        /// other than Debitor or Kreditor. A non-null personenkonten becomes the Mandant list, and
        /// OnShown then skips loading. selectedKontenIds preselects rows. A non-null wj enables the
        /// validity check in KontenFilter and shows its toggle.
        /// </summary>
        internal PersonenkontenAuswahlEx(string laufwerk, long mandantId, IEnumerable<Personenkonto> personenkonten, bool multiSelect, bool allowKeine, KontenTypen kontentyp, IEnumerable<long> selectedKontenIds, Wirtschaftsjahr wj)
        {
            InitializeComponent();
            // Set after InitializeComponent so it applies to the controls already created.
            Font = SystemFonts.MessageBoxFont;
            // Escape triggers abbrBn, which closes without setting DialogResult.
            CancelButton = abbrBn;

            if (string.IsNullOrEmpty(laufwerk))
                throw new ArgumentException(@"Kein Zentrallaufwerk angegeben.", nameof(laufwerk));

            if (mandantId <= 0)
                throw new ArgumentException(@"Keine oder ungültige Mandanten-Id angegeben.", nameof(mandantId));

            if (kontentyp != KontenTypen.Debitor && kontentyp != KontenTypen.Kreditor)
                throw new ArgumentException(@"Nur Debitor oder Kreditor Aufruf erlaubt.", nameof(kontentyp));

            this.laufwerk = laufwerk;
            this.mandantId = mandantId;
            this.multiSelect = multiSelect;
            this.kontentyp = kontentyp;
            this.firstSelectedKontenIds = selectedKontenIds;

            if (personenkonten != null)
            {
                // A list passed in is always wrapped as a full list, so its rows carry
                // PgPersonenkontoFull even in single-select mode.
                kontenMandant = new KontenListe(new Personenkonten<Personenkonto>());
                kontenMandant.ListFull.AddRange(personenkonten);
            }

            this.colSelected = kontenGrid.Cols["Selected"];
            this.colNummer = kontenGrid.Cols["Nummer"];
            this.colBezeichnung = kontenGrid.Cols["Bezeichnung"];

            this.kontentypString = kontentyp == KontenTypen.Debitor ? "Debitor" : "Kreditor";
            this.selectedKonten = new List<Personenkonto>();

            // Copy so the constructor can index the first id even when the caller passed a lazy or
            // null sequence.
            var firstSelectedKontoIds = new List<long>(selectedKontenIds ?? Array.Empty<long>());
            // In single-select mode the first id is given to the filter so that row stays visible
            // under any search; with ids [42, 7] only 42 is kept visible. Multi-select passes 0
            // and relies on each row's Selected flag instead.
            this.filter = new KontenFilter(multiSelect, (!multiSelect && firstSelectedKontoIds.Count > 0) ? firstSelectedKontoIds[0] : 0, wj);
            // The toggle is only useful with a wj, because Include checks validity only when a wj
            // is set.
            this.filterIgnoreKontoValidityToolStrip.Visible = wj != null;
            this.bindKontenMandant = new Vallalia.ComponentModel.BindingListView<SelectablePersonenkonto>();

            // "Keine" returns OK with an empty selection, which is offered only in single-select
            // mode and when the caller allows it.
            keineBn.Visible = !multiSelect && allowKeine;
            colSelected.Visible = multiSelect;
            tabReiterControl.SelectedTab = mandantArchivPage;

            // Multi-select gets the selection menu; single-select gets the menu with the edit
            // entry.
            if (multiSelect)
            {
                kontenGrid.ContextMenuStrip = kontenContextMenuStrip;
            }
            else
            {
                kontenGrid.ContextMenuStrip = contextMenuStrip;
            }
        }
        #region Public Properties

        /// <summary>
        /// Read-only view over selectedKonten, so it shows whatever Uebernehmen or keineBn_Click
        /// left there.
        /// </summary>
        public ReadOnlyCollection<Personenkonto> SelectedPersonenkonten => this.selectedKonten.AsReadOnly();

        internal KontenFilter Filter => this.filter;

        /// <summary>
        /// Returns the Vorprogramm list only in single-select mode and only while a tab other than
        /// the Mandant page is selected; CheckDisplayKonten creates that list before reading this
        /// property.
        /// </summary>
        internal Vallalia.ComponentModel.BindingListView<SelectablePersonenkonto> CurrentList
        {
            get
            {
                if (!multiSelect && mandantId != 0 && tabReiterControl.SelectedTab != mandantArchivPage)
                {
                    return bindKontenVorprogramm;
                }
                return bindKontenMandant;
            }
        }

        #endregion

        #region protected override methods

        /// <summary>
        /// Loads the data after the form is visible. Any failure is shown and closes the dialog;
        /// the wait cursor is reset in every case.
        /// </summary>
        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            // The Mandant/Vorprogramm tab strip appears only in single-select mode.
            mandVorprogrammPanel.Visible = !multiSelect && mandantId > 0;
            // Repaints the empty dialog before the blocking load below.
            Refresh();
            try
            {
                Cursor = Cursors.WaitCursor;
                // Grid painting is suspended while rows are added and re-enabled after
                // CheckDisplayKonten has bound the list.
                kontenGrid.Redraw = false;
                // ListBox mode lets the user select several rows in multi-select; otherwise whole
                // single rows are selected.
                kontenGrid.SelectionMode = multiSelect ? SelectionModeEnum.ListBox : SelectionModeEnum.Row;
                var firstSelectedKontoIds = new List<long>(this.firstSelectedKontenIds ?? Array.Empty<long>());

                // Sortierung zunächst auf numerisch
                this.comparer = SelectablePersonenkontoComparer.Nummer;

                // The pool is disposed after loading; the rows keep the objects already loaded.
                using (var mp = new ManagerPool(laufwerk))
                {
                    // Mandant
                    mp.GetManager<MandantManager>().LoadList(new[] { mandantId }).TryGetValue(mandantId, out var mandant);
                    this.mandantVbNr = mp.GetManager<MandantManager>().FindAbgleichVbMandant(mandantId);
                    // E.g. "Kreditorenauswahl - M: " followed by the Mandant's Nummer and
                    // Bezeichnung.
                    Text = kontentypString + "enauswahl - M: " + mandant.Nummer + ", " + mandant.Bezeichnung;
                    Refresh();
                    // Runs only when no list was passed to the constructor. Multi-select loads
                    // full accounts; single-select loads the lighter simple list, which
                    // Uebernehmen later resolves to a full account for the one chosen row.
                    if (this.kontenMandant == null)
                    {
                        if (multiSelect)
                        {
                            this.kontenMandant = new KontenListe(LoadMandantKontenFull(mp));
                        }
                        else
                        {
                            this.kontenMandant = new KontenListe(LoadMandantKontenSimple(mp));
                        }
                    }
                    // Full accounts carry their own start and end dates. Simple accounts get
                    // theirs from a separate LoadBeginnEndeMandant lookup keyed by account id.
                    if (this.kontenMandant.ListFull != null)
                    {
                        foreach (var konto in this.kontenMandant.ListFull)
                        {
                            var pgKonto = new SelectablePersonenkonto(konto, firstSelectedKontoIds.Contains(konto.Id));
                            this.bindKontenMandant.Add(pgKonto);
                        }
                    }
                    else
                    {
                        var beginnEnden = mp.GetManager<PersonenkontenManager>().LoadBeginnEndeMandant(mandantId, kontentyp);
                        foreach (var konto in this.kontenMandant.ListSimple)
                        {
                            // When an id has no entry, TryGetValue leaves beginnEnde at its
                            // default, and that default supplies both dates.
                            beginnEnden.TryGetValue(konto.Id, out var beginnEnde);
                            var pgKonto = new SelectablePersonenkonto(konto, firstSelectedKontoIds.Contains(konto.Id), beginnEnde.Key, beginnEnde.Value);
                            this.bindKontenMandant.Add(pgKonto);
                        }
                    }
                }
                // Applies filter and sort and binds the Mandant list, because the Mandant page is
                // selected at this point.
                CheckDisplayKonten();
                kontenGrid.Redraw = true;

                // Scrolls to the first preselected row that survived filtering. Its Nummer goes
                // into the search box, so pressing Enter can find the same row again and accept
                // it.
                if (!multiSelect && firstSelectedKontoIds.Count > 0)
                {
                    foreach (Row row in kontenGrid.Rows)
                    {
                        var pgKonto = row.DataSource as SelectablePersonenkonto;
                        // Vorprogramm rows have neither id and resolve to 0, so they never match.
                        if (pgKonto != null && firstSelectedKontoIds.Contains(pgKonto.PgPersonenkontoFull?.Id ?? pgKonto.PgPersonenkontoSimple?.Id ?? 0L))
                        {
                            kontenGrid.Row = row.Index;
                            kontenGrid.TopRow = row.Index;
                            searchTxt.Text = pgKonto.PgPersonenkontoFull?.Nummer ?? pgKonto.PgPersonenkontoSimple?.Nummer ?? string.Empty;
                            break;
                        }
                    }
                }
                searchTxt.Focus();
                searchTxt.SelectAll();
            }
            catch (Exception ex)
            {
                ExceptionHandler.Show(this, ex);
                Close();
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion
        /// <summary>
        /// Rebinds the grid to CurrentList after filtering and sorting and keeps the previously
        /// current row selected. The Vorprogramm list is loaded here the first time it is needed.
        /// It runs on every tab switch and header sort.
        /// </summary>
        private void CheckDisplayKonten()
        {
            // Keeps the row object rather than its index, because the index changes after
            // filtering and sorting.
            var currentPgKonto = kontenGrid.Row >= 0 ? kontenGrid.Rows[kontenGrid.Row].DataSource as SelectablePersonenkonto : null;

            // The list is assigned before loading, so a failed or partial load is not repeated on
            // later tab switches.
            if (mandantId > 0 && bindKontenVorprogramm == null && tabReiterControl.SelectedTab != mandantArchivPage)
            {
                bindKontenVorprogramm = new Vallalia.ComponentModel.BindingListView<SelectablePersonenkonto>();
                try
                {
                    Cursor = Cursors.WaitCursor;
                    var kontenQuery = new PersKonten();
                    // With no Vb number the query stays an empty PersKonten and the tab shows no
                    // rows; the uint cast runs only for positive values.
                    if (mandantVbNr > 0)
                    {
                        kontenQuery = kontentyp == KontenTypen.Debitor ? PersKontenManager.GetDebitoren(laufwerk, (uint)mandantVbNr) : PersKontenManager.GetKreditoren(laufwerk, (uint)mandantVbNr);
                    }
                    foreach (PersKonto konto in kontenQuery)
                    {
                        // Vorprogramm rows are never preselected.
                        bindKontenVorprogramm.Add(new SelectablePersonenkonto(konto, false));
                    }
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

            var bindList = CurrentList;
            // List-change events are silenced while the filter is reapplied and the grid is
            // rebound; the previous setting is restored, and one ResetBindings then notifies
            // listeners once.
            var raiseListChangedEvents = bindList.RaiseListChangedEvents;
            bindList.RaiseListChangedEvents = false;
            var redraw = kontenGrid.Redraw;
            kontenGrid.Redraw = false;
            ApplyFilter();
            // Binding to the element type first makes the next assignment a real change even when
            // bindList is already the bound object.
            kontenGrid.DataSource = typeof(SelectablePersonenkonto);
            kontenGrid.DataSource = bindList;
            kontenGrid.Redraw = redraw;
            bindList.RaiseListChangedEvents = raiseListChangedEvents;
            if (bindList.RaiseListChangedEvents)
            {
                bindList.ResetBindings();
            }

            // With no previous row the grid selection is cleared. Otherwise the same object is
            // searched for by reference; if it was filtered out, the grid keeps whatever row the
            // rebind left.
            if (currentPgKonto == null)
            {
                kontenGrid.Row = -1;
            }
            else
            {
                foreach (Row row in kontenGrid.Rows)
                {
                    if (row.DataSource == currentPgKonto)
                    {
                        kontenGrid.Row = row.Index;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Loads all debtor or creditor accounts of the Mandant as full objects. Uebernehmen also
        /// calls it after a sync to find the newly transferred account.
        /// </summary>
        private Personenkonten<Personenkonto> LoadMandantKontenFull(ManagerPool mp)
        {
            var list = new Personenkonten<Personenkonto>();
            if (kontentyp == KontenTypen.Debitor)
            {
                var debitoren = mp.GetManager<PersonenkontenManager>().LoadDebitoren(mandantId);
                list.AddRange(debitoren);
            }
            else
            {
                var kreditoren = mp.GetManager<PersonenkontenManager>().LoadKreditoren(mandantId);
                list.AddRange(kreditoren);
            }
            return list;
        }
        /// <summary>
        /// Loads the simple account list of the Mandant for kontentyp, evaluated for today's date.
        /// </summary>
        private PersonenkontoSimpleList LoadMandantKontenSimple(ManagerPool mp)
        {
            var persSimple = mp.GetManager<PersonenkontenManager>().LoadPersonenkontenSimpleMandant(mandantId, kontentyp, DateTime.Today);
            return new PersonenkontoSimpleList(persSimple.Values);
        }

        /// <summary>
        /// The old filter is removed before the current filter is applied, so changes made to
        /// filter since the last call take effect; the list is then sorted with comparer. Events
        /// are muted meanwhile, and one reset is raised at the end if events were on.
        /// </summary>
        private void ApplyFilter()
        {
            var bindList = CurrentList;
            var raiseListChangedEvents = bindList.RaiseListChangedEvents;
            bindList.RaiseListChangedEvents = false;
            bindList.RemoveFilter();
            bindList.ApplyCustomFilter(this.filter);
            bindList.Sort(this.comparer);
            bindList.RaiseListChangedEvents = raiseListChangedEvents;
            if (bindList.RaiseListChangedEvents)
            {
                bindList.ResetBindings();
            }
        }

        /// <summary>
        /// Fills selectedKonten and closes with OK. A message and an early return keep the dialog
        /// open with selectedKonten already cleared.
        /// </summary>
        private void Uebernehmen()
        {
            this.selectedKonten.Clear();
            using (var mp = new ManagerPool(this.laufwerk))
            {
                if (!this.multiSelect)
                {
                    // Single-select uses the grid's current row; with no row the user is asked to
                    // pick one.
                    var pgKonto = kontenGrid.Row >= 0 ? kontenGrid.Rows[kontenGrid.Row].DataSource as SelectablePersonenkonto : null;
                    if (pgKonto == null)
                    {
                        MessageBox.Show(this, "Bitte einen " + kontentypString + "en auswählen.", kontentypString + " auswählen", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        return;
                    }
                    Personenkonto konto = null;
                    // A Vorprogramm row is accepted only if no Mandant account has the same
                    // Nummer. Otherwise it is synced into the Mandant, and the freshly loaded
                    // account with that Nummer becomes the result.
                    if (mandantId > 0 && pgKonto.VbPersonenkonto != null)
                    {
                        var kontoExistiert = false;
                        var exists = this.kontenMandant.ExistsKontoByIdxNr(pgKonto.Nummer, out var exInFull);
                        if (exists)
                        {
                            kontoExistiert = true;
                        }

                        if (kontoExistiert)
                        {
                            MessageBox.Show(this, "Dieses Konto ist bereits beim Mandanten vorhanden.", kontentypString + " auswählen", MessageBoxButtons.OK, MessageBoxIcon.Information);
                            return;
                        }

                        try
                        {
                            this.Cursor = Cursors.WaitCursor;
                            using (var db = new VallaliaConnectionPool(this.laufwerk))
                            {
                                // Only this one account number is synced, cast to long for the
                                // call.
                                PersonenkontenSync.AccessToPostgre(mp, db, this.mandantId, this.mandantVbNr, new[] { (long)pgKonto.VbPersonenkonto.Nummer });
                                // Reloads the full list from the database, because kontenMandant
                                // may hold only simple accounts and does not contain the new one.
                                konto = LoadMandantKontenFull(mp).FindKontoByIdxNr(pgKonto.Nummer);
                                if (konto == null)
                                {
                                    MessageBox.Show(this, "Der Vorprogramm Konto konnte nicht zum Mandanten übertragen werden.", kontentypString + " auswählen", MessageBoxButtons.OK, MessageBoxIcon.Information);
                                    return;
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            ExceptionHandler.Show(this, ex);
                            return;
                        }

                        finally
                        {
                            Cursor = Cursors.Default;
                        }
                    }
                    else if (pgKonto.PgPersonenkontoFull != null)
                    {
                        konto = pgKonto.PgPersonenkontoFull;
                    }
                    else if (pgKonto.PgPersonenkontoSimple != null)
                    {
                        if (mp.GetManager<PersonenkontenManager>().LoadKonten(new[] { pgKonto.PgPersonenkontoSimple.Id }, true).TryGetValue(pgKonto.PgPersonenkontoSimple.Id, out var konto1))
                        {
                            if (konto1 is Personenkonto personenkonto)
                            {
                                konto = personenkonto;
                            }
                        }
                    }

                    if (konto != null)
                    {
                        this.selectedKonten.Add(konto);
                    }
                }
                else
                {
                    // multiSelectKonten
                    foreach (var kontoSelectable in this.bindKontenMandant)
                    {
                        if (!kontoSelectable.Selected)
                            continue;
                        if (kontoSelectable.PgPersonenkontoFull != null)
                        {
                            this.selectedKonten.Add(kontoSelectable.PgPersonenkontoFull);
                        }
                        else if (kontoSelectable.PgPersonenkontoSimple != null)
                        {
                            if (mp.GetManager<PersonenkontenManager>().LoadKonten(new[] { kontoSelectable.PgPersonenkontoSimple.Id }, true).TryGetValue(kontoSelectable.PgPersonenkontoSimple.Id, out var konto))
                            {
                                if (konto is Personenkonto personenkonto)
                                {
                                    this.selectedKonten.Add(personenkonto);
                                }
                            }
                        }
                    }
                }
            }
            // Reached only when no early return fired, so OK always means selectedKonten holds the
            // final result, possibly empty.
            this.DialogResult = DialogResult.OK;
            Close();
        }

        #region Event handlers

        private void ueberBn_Click(object sender, EventArgs e)
        {
            Uebernehmen();
        }

        private void abbrBn_Click(object sender, EventArgs e)
        {
            // No DialogResult is set here, so a modal ShowDialog reports Cancel.
            Close();
        }

        /// <summary>
        /// Explicit "none": OK with an empty selection, unlike Abbrechen.
        /// </summary>
        private void keineBn_Click(object sender, EventArgs e)
        {
            selectedKonten.Clear();
            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// In multi-select mode every entry of the selection menu is made visible before the menu
        /// opens.
        /// </summary>
        private void kontenContextMenuStrip_Opening(object sender, CancelEventArgs e)
        {
            foreach (ToolStripItem menuItem in kontenContextMenuStrip.Items)
            {
                if (multiSelect)
                {
                    menuItem.Visible = true;
                }
            }
        }

        private void kontenplaene_ListChanged(object sender, ListChangedEventArgs e)
        {
            CheckDisplayKonten();
        }

        /// <summary>
        /// Rebinds to the list of the newly selected tab, clears the grid selection and scrolls to
        /// the top.
        /// </summary>
        private void tabReiterControl_Selected(object sender, TabControlEventArgs e)
        {
            CheckDisplayKonten();
            kontenGrid.Row = -1;
            kontenGrid.TopRow = 0;
        }

        /// <summary>
        /// Opens the account editor only for rows with a Mandant account id; Vorprogramm rows have
        /// none and are skipped.
        /// </summary>
        private void editPersKontoToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (kontenGrid.Row > -1)
            {
                var pgKonto = kontenGrid.Rows[kontenGrid.Row].DataSource as SelectablePersonenkonto;
                if (pgKonto != null)
                {
                    if (pgKonto.PgPersonenkontoFull?.Id > 0 || pgKonto.PgPersonenkontoSimple?.Id > 0)
                    {
                        Editor.ShowDialogPersonkonto(this, laufwerk, pgKonto.PgPersonenkontoFull?.Id ?? pgKonto.PgPersonenkontoSimple?.Id ?? 0L, this.mandantId);
                    }
                }
            }
        }

        /// <summary>
        /// On Enter, any previous search filter is cleared first. Text that does not parse as ulong
        /// becomes a case-insensitive description filter. Numeric text searches rows from the one
        /// after the current row, wrapping once to the top. If the match is the row that was
        /// already current, single-select accepts it: with row 5 current and "10010" matching only
        /// row 5, the search scans rows 6 to the end, then from 0, finds 5 again and clicks
        /// Übernehmen.
        /// </summary>
        private void searchTxt_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '\r')
            {
                if (filter.AbKonto != 0 || filter.DescriptionContains != null)
                {
                    filter.AbKonto = 0;
                    filter.DescriptionContains = null;
                    ApplyFilter();
                }
                var searchStr = searchTxt.Text.Trim();
                if (string.IsNullOrEmpty(searchStr))
                    return;

                var currentPgKonto = (!multiSelect && kontenGrid.Row >= 0) ? kontenGrid.Rows[kontenGrid.Row].DataSource as SelectablePersonenkonto : null;
                // "-5" or "12a" count as text here; "00123" counts as a number.
                if (!ulong.TryParse(searchStr, out var _))
                {
                    filter.DescriptionContains = searchStr;
                    ApplyFilter();
                    return;
                }
                else
                {
                    // Zeile mit gleicher Personenkonto Nr suchen.
                    bool found = false;
                    // With no current row (-1) the first pass starts at row 0; the second pass
                    // always restarts at 0, so rows before the start are checked on wrap-around.
                    var startRow = kontenGrid.Row + 1;
                    for (int i = 1; i <= 2; i++)
                    {
                        for (int row = startRow; row < kontenGrid.Rows.Count; row++)
                        {
                            if (row < 0)
                                continue;
                            if (!(kontenGrid.Rows[row].DataSource is SelectablePersonenkonto pgKonto))
                                continue;

                            // A row matches if its Bezeichnung contains the text or its Nummer
                            // equals it exactly; the Bezeichnung test is checked first.
                            if (pgKonto.Bezeichnung.IndexOf(searchStr, StringComparison.OrdinalIgnoreCase) > -1)
                            {
                                found = true;
                            }
                            else if (pgKonto.Nummer == searchStr)
                            {
                                found = true;
                            }

                            if (found)
                            {
                                kontenGrid.Row = row;
                                kontenGrid.TopRow = row;
                                break;
                            }
                        }
                        if (found)
                            break;
                        startRow = 0;
                    }

                    if (found)
                    {
                        var currentPgMandantKonto = (!multiSelect && kontenGrid.Row >= 0) ? kontenGrid.Rows[kontenGrid.Row].DataSource as SelectablePersonenkonto : null;
                        // Reference comparison with the row that was current before the search;
                        // only an unchanged row triggers the automatic accept.
                        if (!multiSelect && currentPgMandantKonto == currentPgKonto)
                        {
                            // Übernehmen bei Einzelauswahl falls gleiches Konto
                            ueberBn.PerformClick();
                        }
                    }
                }
                // Set only on the numeric path; the earlier returns leave the key unhandled.
                e.Handled = true;
            }
        }

        private void searchTxt_KeyDown(object sender, KeyEventArgs e)
        {
        }

        private void searchTxt_KeyUp(object sender, KeyEventArgs e)
        {
        }

        /// <summary>
        /// CheckOnClick has already flipped Checked, so the filter takes the new state before it is
        /// reapplied.
        /// </summary>
        private void filterIgnoreKontoValidityToolStripBn_Click(object sender, EventArgs e)
        {
            filter.IgnoreKontoValidity = filterIgnoreKontoValidityToolStripBn.Checked;
            ApplyFilter();
            CurrentList.Sort(comparer);
        }

        /// <summary>
        /// In single-select mode a right-click first moves the selection to the cell under the
        /// mouse, so the context-menu edit acts on that row.
        /// </summary>
        private void kontenGrid_MouseDown(object sender, MouseEventArgs e)
        {
            // -> Rechtsklick -> Select
            if (e.Button == MouseButtons.Right)
            {
                if (!multiSelect)
                {
                    kontenGrid.Select(kontenGrid.MouseRow, kontenGrid.MouseCol);
                }
            }
        }

        /// <summary>
        /// The grid's KeyActionEnter is None, so Enter only accepts the row and does not move the
        /// cursor.
        /// </summary>
        private void kontenGrid_KeyDown(object sender, KeyEventArgs e)
        {
            if (!multiSelect && e.KeyCode == Keys.Enter)
            {
                Uebernehmen();
            }
        }

        private void kontenGrid_DoubleClick(object sender, EventArgs e)
        {
            if (multiSelect)
                return;
            Uebernehmen();
        }
        /// <summary>
        /// Sorting is done by the bound list with a new comparer, not by the grid. e.Handled marks
        /// the sort as done; columns other than Nummer and Bezeichnung cannot be sorted.
        /// </summary>
        private void kontenGrid_BeforeSort(object sender, SortColEventArgs e)
        {
            var grid = (C1FlexGrid)sender;
            if (e.Col == colNummer.Index)
            {
                this.comparer = new SelectablePersonenkontoComparer(SelectablePersonenkontoComparer.CompareMode.Nummer, e.Order == SortFlags.Descending);
                CheckDisplayKonten();
                e.Handled = true;
            }
            else if (e.Col == colBezeichnung.Index)
            {
                this.comparer = new SelectablePersonenkontoComparer(SelectablePersonenkontoComparer.CompareMode.Bezeichnung, e.Order == SortFlags.Descending);
                CheckDisplayKonten();
                e.Handled = true;
            }
            else
            {
                e.Cancel = true;
            }
        }
        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// Designer layout: column definitions and styles come from the kontenGrid resources, and
        /// all event handlers are wired here.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PersonenkontenAuswahlEx));
            this.kontenplaeneContextMenuStrip = new Vallalia.Common.Controls.SelectionContextMenuStrip(this.components);
            this.kontenEditControl = new DrariRia.Controls.Edit.EditBaseControl();
            this.kontenGrid = new C1.Win.C1FlexGrid.C1FlexGrid();
            this.searchPanel = new System.Windows.Forms.Panel();
            this.searchLb = new System.Windows.Forms.Label();
            this.searchTxt = new System.Windows.Forms.TextBox();
            this.mandVorprogrammPanel = new System.Windows.Forms.Panel();
            this.tabReiterControl = new PersonenkontenAuswahlEx.TabReiterControl();
            this.mandantArchivPage = new System.Windows.Forms.TabPage();
            this.vorprogrammPage = new System.Windows.Forms.TabPage();
            this.panel = new System.Windows.Forms.Panel();
            this.keineBn = new System.Windows.Forms.Button();
            this.ueberBn = new System.Windows.Forms.Button();
            this.abbrBn = new System.Windows.Forms.Button();
            this.kontenContextMenuStrip = new Vallalia.Common.Controls.SelectionContextMenuStrip(this.components);
            this.zwischenPanel = new System.Windows.Forms.Panel();
            this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.editPersKontoToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.filterIgnoreKontoValidityToolStrip = new System.Windows.Forms.ToolStrip();
            this.filterIgnoreKontoValidityToolStripBn = new System.Windows.Forms.ToolStripButton();
            this.kontenEditControl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.kontenGrid)).BeginInit();
            this.searchPanel.SuspendLayout();
            this.mandVorprogrammPanel.SuspendLayout();
            this.tabReiterControl.SuspendLayout();
            this.panel.SuspendLayout();
            this.contextMenuStrip.SuspendLayout();
            this.filterIgnoreKontoValidityToolStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // kontenplaeneContextMenuStrip
            // 
            this.kontenplaeneContextMenuStrip.Name = "kontenplaeneContextMenuStrip";
            this.kontenplaeneContextMenuStrip.Size = new System.Drawing.Size(258, 98);
            // 
            // kontenEditControl
            // 
            this.kontenEditControl.Controls.Add(this.kontenGrid);
            this.kontenEditControl.Controls.Add(this.searchPanel);
            this.kontenEditControl.Controls.Add(this.mandVorprogrammPanel);
            this.kontenEditControl.Controls.Add(this.panel);
            this.kontenEditControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.kontenEditControl.Headline = false;
            this.kontenEditControl.Location = new System.Drawing.Point(0, 28);
            this.kontenEditControl.Name = "kontenEditControl";
            this.kontenEditControl.Size = new System.Drawing.Size(484, 484);
            this.kontenEditControl.TabIndex = 2;
            this.kontenEditControl.Text = "Personenkonten";
            // 
            // kontenGrid
            // 
            this.kontenGrid.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.kontenGrid.AutoGenerateColumns = false;
            this.kontenGrid.AutoResize = false;
            this.kontenGrid.AutoSearch = C1.Win.C1FlexGrid.AutoSearchEnum.FromCursor;
            this.kontenGrid.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.XpThemes;
            this.kontenGrid.ColumnInfo = resources.GetString("kontenGrid.ColumnInfo");
            this.kontenGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.kontenGrid.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
            this.kontenGrid.KeyActionEnter = C1.Win.C1FlexGrid.KeyActionEnum.None;
            this.kontenGrid.Location = new System.Drawing.Point(0, 20);
            this.kontenGrid.Name = "kontenGrid";
            this.kontenGrid.Rows.Count = 1;
            this.kontenGrid.Rows.DefaultSize = 17;
            this.kontenGrid.Size = new System.Drawing.Size(484, 390);
            this.kontenGrid.StyleInfo = resources.GetString("kontenGrid.StyleInfo");
            this.kontenGrid.TabIndex = 0;
            this.kontenGrid.BeforeSort += new C1.Win.C1FlexGrid.SortColEventHandler(this.kontenGrid_BeforeSort);
            this.kontenGrid.DoubleClick += new System.EventHandler(this.kontenGrid_DoubleClick);
            this.kontenGrid.KeyDown += new System.Windows.Forms.KeyEventHandler(this.kontenGrid_KeyDown);
            this.kontenGrid.MouseDown += new System.Windows.Forms.MouseEventHandler(this.kontenGrid_MouseDown);
            // 
            // searchPanel
            // 
            this.searchPanel.Controls.Add(this.searchLb);
            this.searchPanel.Controls.Add(this.searchTxt);
            this.searchPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.searchPanel.Location = new System.Drawing.Point(0, 410);
            this.searchPanel.Name = "searchPanel";
            this.searchPanel.Size = new System.Drawing.Size(484, 32);
            this.searchPanel.TabIndex = 1;
            // 
            // searchLb
            // 
            this.searchLb.AutoSize = true;
            this.searchLb.Location = new System.Drawing.Point(12, 9);
            this.searchLb.Name = "searchLb";
            this.searchLb.Size = new System.Drawing.Size(38, 13);
            this.searchLb.TabIndex = 0;
            this.searchLb.Text = "Suche";
            // 
            // searchTxt
            // 
            this.searchTxt.Location = new System.Drawing.Point(56, 6);
            this.searchTxt.Name = "searchTxt";
            this.searchTxt.Size = new System.Drawing.Size(175, 20);
            this.searchTxt.TabIndex = 1;
            this.searchTxt.KeyDown += new System.Windows.Forms.KeyEventHandler(this.searchTxt_KeyDown);
            this.searchTxt.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.searchTxt_KeyPress);
            this.searchTxt.KeyUp += new System.Windows.Forms.KeyEventHandler(this.searchTxt_KeyUp);
            // 
            // mandVorprogrammPanel
            // 
            this.mandVorprogrammPanel.Controls.Add(this.tabReiterControl);
            this.mandVorprogrammPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.mandVorprogrammPanel.Location = new System.Drawing.Point(0, 0);
            this.mandVorprogrammPanel.Name = "mandVorprogrammPanel";
            this.mandVorprogrammPanel.Size = new System.Drawing.Size(484, 20);
            this.mandVorprogrammPanel.TabIndex = 2;
            // 
            // tabReiterControl
            // 
            this.tabReiterControl.Controls.Add(this.mandantArchivPage);
            this.tabReiterControl.Controls.Add(this.vorprogrammPage);
            this.tabReiterControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabReiterControl.Location = new System.Drawing.Point(0, 0);
            this.tabReiterControl.Name = "tabReiterControl";
            this.tabReiterControl.SelectedIndex = 0;
            this.tabReiterControl.Size = new System.Drawing.Size(484, 20);
            this.tabReiterControl.TabIndex = 0;
            this.tabReiterControl.Selected += new System.Windows.Forms.TabControlEventHandler(this.tabReiterControl_Selected);
            // 
            // mandantArchivPage
            // 
            this.mandantArchivPage.Location = new System.Drawing.Point(4, 24);
            this.mandantArchivPage.Name = "mandantArchivPage";
            this.mandantArchivPage.Padding = new System.Windows.Forms.Padding(3);
            this.mandantArchivPage.Size = new System.Drawing.Size(476, 0);
            this.mandantArchivPage.TabIndex = 0;
            this.mandantArchivPage.Text = "Mandant";
            this.mandantArchivPage.UseVisualStyleBackColor = true;
            // 
            // vorprogrammPage
            // 
            this.vorprogrammPage.Location = new System.Drawing.Point(4, 24);
            this.vorprogrammPage.Name = "vorprogrammPage";
            this.vorprogrammPage.Padding = new System.Windows.Forms.Padding(3);
            this.vorprogrammPage.Size = new System.Drawing.Size(476, 0);
            this.vorprogrammPage.TabIndex = 2;
            this.vorprogrammPage.Text = "Vorprogramm";
            this.vorprogrammPage.UseVisualStyleBackColor = true;
            // 
            // panel
            // 
            this.panel.Controls.Add(this.keineBn);
            this.panel.Controls.Add(this.ueberBn);
            this.panel.Controls.Add(this.abbrBn);
            this.panel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel.Location = new System.Drawing.Point(0, 442);
            this.panel.Name = "panel";
            this.panel.Size = new System.Drawing.Size(484, 42);
            this.panel.TabIndex = 2;
            // 
            // keineBn
            // 
            this.keineBn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.keineBn.Location = new System.Drawing.Point(184, 6);
            this.keineBn.Name = "keineBn";
            this.keineBn.Size = new System.Drawing.Size(75, 23);
            this.keineBn.TabIndex = 1;
            this.keineBn.Text = "Keine";
            this.keineBn.UseVisualStyleBackColor = true;
            this.keineBn.Click += new System.EventHandler(this.keineBn_Click);
            // 
            // ueberBn
            // 
            this.ueberBn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.ueberBn.Location = new System.Drawing.Point(298, 6);
            this.ueberBn.Name = "ueberBn";
            this.ueberBn.Size = new System.Drawing.Size(93, 23);
            this.ueberBn.TabIndex = 0;
            this.ueberBn.Text = "Übernehmen";
            this.ueberBn.UseVisualStyleBackColor = true;
            this.ueberBn.Click += new System.EventHandler(this.ueberBn_Click);
            // 
            // abbrBn
            // 
            this.abbrBn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.abbrBn.Location = new System.Drawing.Point(397, 6);
            this.abbrBn.Name = "abbrBn";
            this.abbrBn.Size = new System.Drawing.Size(75, 23);
            this.abbrBn.TabIndex = 2;
            this.abbrBn.Text = "Abbrechen";
            this.abbrBn.UseVisualStyleBackColor = true;
            this.abbrBn.Click += new System.EventHandler(this.abbrBn_Click);
            // 
            // kontenContextMenuStrip
            // 
            this.kontenContextMenuStrip.Name = "kontenContextMenuStrip";
            this.kontenContextMenuStrip.Size = new System.Drawing.Size(258, 98);
            this.kontenContextMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(this.kontenContextMenuStrip_Opening);
            // 
            // zwischenPanel
            // 
            this.zwischenPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.zwischenPanel.Location = new System.Drawing.Point(0, 0);
            this.zwischenPanel.Name = "zwischenPanel";
            this.zwischenPanel.Size = new System.Drawing.Size(484, 3);
            this.zwischenPanel.TabIndex = 1;
            // 
            // contextMenuStrip
            // 
            this.contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.editPersKontoToolStripMenuItem});
            this.contextMenuStrip.Name = "contextMenuStrip";
            this.contextMenuStrip.Size = new System.Drawing.Size(214, 26);
            // 
            // editPersKontoToolStripMenuItem
            // 
            this.editPersKontoToolStripMenuItem.Name = "editPersKontoToolStripMenuItem";
            this.editPersKontoToolStripMenuItem.Size = new System.Drawing.Size(213, 22);
            this.editPersKontoToolStripMenuItem.Text = "Personenkonto bearbeiten";
            this.editPersKontoToolStripMenuItem.Click += new System.EventHandler(this.editPersKontoToolStripMenuItem_Click);
            // 
            // filterIgnoreKontoValidityToolStrip
            // 
            this.filterIgnoreKontoValidityToolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.filterIgnoreKontoValidityToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.filterIgnoreKontoValidityToolStripBn});
            this.filterIgnoreKontoValidityToolStrip.Location = new System.Drawing.Point(0, 3);
            this.filterIgnoreKontoValidityToolStrip.Name = "filterIgnoreKontoValidityToolStrip";
            this.filterIgnoreKontoValidityToolStrip.Size = new System.Drawing.Size(484, 25);
            this.filterIgnoreKontoValidityToolStrip.TabIndex = 3;
            this.filterIgnoreKontoValidityToolStrip.Text = "toolStrip1";
            // 
            // filterIgnoreKontoValidityToolStripBn
            // 
            this.filterIgnoreKontoValidityToolStripBn.CheckOnClick = true;
            this.filterIgnoreKontoValidityToolStripBn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.filterIgnoreKontoValidityToolStripBn.Image = ((System.Drawing.Image)(resources.GetObject("filterIgnoreKontoValidityToolStripBn.Image")));
            this.filterIgnoreKontoValidityToolStripBn.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.filterIgnoreKontoValidityToolStripBn.Name = "filterIgnoreKontoValidityToolStripBn";
            this.filterIgnoreKontoValidityToolStripBn.Size = new System.Drawing.Size(102, 22);
            this.filterIgnoreKontoValidityToolStripBn.Text = "Inaktive anzeigen";
            this.filterIgnoreKontoValidityToolStripBn.ToolTipText = "Zeigt auch Konten an die außerhalb der Gültigkeit des Wirtschaftsjahres liegen.";
            this.filterIgnoreKontoValidityToolStripBn.Click += new System.EventHandler(this.filterIgnoreKontoValidityToolStripBn_Click);
            // 
            // PersonenkontenAuswahlEx
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(484, 512);
            this.Controls.Add(this.kontenEditControl);
            this.Controls.Add(this.filterIgnoreKontoValidityToolStrip);
            this.Controls.Add(this.zwischenPanel);
            this.MinimumSize = new System.Drawing.Size(500, 550);
            this.Name = "PersonenkontenAuswahlEx";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Personenkontenauswahl";
            this.kontenEditControl.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.kontenGrid)).EndInit();
            this.searchPanel.ResumeLayout(false);
            this.searchPanel.PerformLayout();
            this.mandVorprogrammPanel.ResumeLayout(false);
            this.tabReiterControl.ResumeLayout(false);
            this.panel.ResumeLayout(false);
            this.contextMenuStrip.ResumeLayout(false);
            this.filterIgnoreKontoValidityToolStrip.ResumeLayout(false);
            this.filterIgnoreKontoValidityToolStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        #region Nested type: SelectablePersonenkonto

        /// <summary>
        /// Wraps exactly one of three account sources: a full Mandant account, a simple Mandant
        /// account or a Vorprogramm PersKonto. Each constructor sets one source and leaves the
        /// other two null; null arguments throw. Start and end dates are copied at construction.
        /// </summary>
        internal sealed class SelectablePersonenkonto : INotifyPropertyChanged
        {
            private bool selected;

            internal SelectablePersonenkonto(Personenkonto personenkonto, bool selected)
            {
                PgPersonenkontoFull = personenkonto ?? throw new ArgumentNullException(nameof(personenkonto));
                BeginnKonto = PgPersonenkontoFull.BeginnKonto;
                EndeKonto = PgPersonenkontoFull.EndeKonto;
                this.selected = selected;
            }

            internal SelectablePersonenkonto(PersonenkontoSimple personenkonto, bool selected, DateTime beginnkonto, DateTime endekonto)
            {
                PgPersonenkontoSimple = personenkonto ?? throw new ArgumentNullException(nameof(personenkonto));
                BeginnKonto = beginnkonto;
                EndeKonto = endekonto;
                this.selected = selected;
            }

            internal SelectablePersonenkonto(PersKonto personenkonto, bool selected)
            {
                VbPersonenkonto = personenkonto ?? throw new ArgumentNullException(nameof(personenkonto));
                BeginnKonto = VbPersonenkonto.BeginnKonto;
                EndeKonto = VbPersonenkonto.EndeKonto;
                this.selected = selected;
            }

            /// <summary>
            /// Raises PropertyChanged only on a real change, so the grid's checkbox column stays in
            /// sync without extra resets.
            /// </summary>
            public bool Selected
            {
                get => selected;
                set
                {
                    if (selected != value)
                    {
                        selected = value;
                        OnPropertyChanged("Selected");
                    }
                }
            }

            /// <summary>
            /// The source is chosen in order full, simple, Vorprogramm; the Vorprogramm number
            /// becomes a string by concatenation with string.Empty.
            /// </summary>
            public string Nummer => PgPersonenkontoFull != null ? PgPersonenkontoFull.Nummer : (PgPersonenkontoSimple != null ? PgPersonenkontoSimple.Nummer : (VbPersonenkonto != null ? VbPersonenkonto.Nummer + string.Empty : string.Empty));

            /// <summary>
            /// Full accounts take the description from their current data; with no source set the
            /// result is empty.
            /// </summary>
            public string Bezeichnung => PgPersonenkontoFull != null ? PgPersonenkontoFull.CurrentDaten.BezeichnungFibu : (PgPersonenkontoSimple != null ? PgPersonenkontoSimple.BezeichnungFibu : (VbPersonenkonto != null ? VbPersonenkonto.Bezeichnung : string.Empty));

            internal DateTime BeginnKonto { get; }

            internal DateTime EndeKonto { get; }

            /// <summary>
            /// At most one of these three properties is non-null; the filter, comparer and
            /// Uebernehmen choose their path by testing them in this order.
            /// </summary>
            internal Personenkonto PgPersonenkontoFull { get; }

            internal PersonenkontoSimple PgPersonenkontoSimple { get; }

            internal PersKonto VbPersonenkonto { get; }

            public event PropertyChangedEventHandler PropertyChanged;

            private void OnPropertyChanged(string propertyName)
            {
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion
        #region Nested class: KontenList

        /// <summary>
        /// Holds exactly one of ListFull or ListSimple, depending on the constructor; the other
        /// stays null.
        /// </summary>
        private sealed class KontenListe
        {
            public KontenListe(Personenkonten<Personenkonto> listFull)
            {
                ListFull = listFull ?? throw new ArgumentNullException(nameof(listFull));
            }

            public KontenListe(PersonenkontoSimpleList listSimple)
            {
                ListSimple = listSimple ?? throw new ArgumentNullException(nameof(listSimple));
            }

            public Personenkonten<Personenkonto> ListFull { get; }
            public PersonenkontoSimpleList ListSimple { get; }

            /// <summary>
            /// Searches whichever list is set; existsInFullList reports which one was searched, and
            /// with neither set the result is false.
            /// </summary>
            public bool ExistsKontoByIdxNr(string indexNr, out bool existsInFullList)
            {
                if (ListFull != null)
                {
                    existsInFullList = true;
                    return ListFull.FindKontoByIdxNr(indexNr) != null;
                }
                else if (ListSimple != null)
                {
                    existsInFullList = false;
                    return ListSimple.FindKontoByIdxNr(indexNr) != null;
                }
                existsInFullList = false;
                return false;
            }
        }
        #endregion
        #region Nested class: SelectablePersonenkontoFilter

        /// <summary>
        /// Decides row visibility. Excluded ids are hidden first. Then checked rows (multi-select)
        /// and the preselected id (single-select) are always kept. Then the description filter
        /// applies, then the minimum account number, and finally the validity check against the
        /// financial year.
        /// </summary>
        internal sealed class KontenFilter : Vallalia.ComponentModel.BindingListView<SelectablePersonenkonto>.ICustomFilter
        {
            private readonly bool _multiSelect;
            private readonly long _firstSelectedKontoId;
            private string _descriptionContains;
            private readonly Wirtschaftsjahr _wj;

            internal KontenFilter(bool multiSelect, long firstSelectedKontoId, Wirtschaftsjahr wj)
            {
                _multiSelect = multiSelect;
                _firstSelectedKontoId = firstSelectedKontoId;
                _wj = wj;
                ExcludeKontenIds = new List<long>();
            }

            /// <summary>
            /// Rows whose Mandant id is in this list are hidden even when selected; Vorprogramm
            /// rows have id 0 and are never excluded.
            /// </summary>
            public List<long> ExcludeKontenIds { get; }

            /// <summary>
            /// Minimum numeric account number; 0 switches it off. When active it decides alone and
            /// skips the validity check: with 10000, "10500" is kept, while "9999" and "K100" are
            /// hidden.
            /// </summary>
            internal long AbKonto { get; set; }

            internal string DescriptionContains
            {
                get => _descriptionContains;
                // Stored lowercased, with empty input turned into null, so Include can compare
                // against a lowercased Bezeichnung; "GmbH" matches "Müller GmbH".
                set => _descriptionContains = !string.IsNullOrEmpty(value) ? value.ToLower() : null;
            }

            internal bool IgnoreKontoValidity { get; set; }

            /// <summary>
            /// Always empty.
            /// </summary>
            public string Description => string.Empty;
            #region ICustomFilter

            public bool Include(SelectablePersonenkonto item)
            {
                // Vorprogramm rows resolve to 0, so the exclusion and preselection rules below
                // never apply to them.
                var kontoId = item.PgPersonenkontoFull?.Id ?? item.PgPersonenkontoSimple?.Id ?? 0;
                if (ExcludeKontenIds.Count > 0 && kontoId > 0)
                {
                    if (ExcludeKontenIds.Contains(kontoId))
                    {
                        return false;
                    }
                }
                if (_multiSelect && item.Selected)
                {
                    return true;
                }
                if (kontoId > 0)
                {
                    if (_firstSelectedKontoId == kontoId)
                    {
                        return true;
                    }
                }
                if (!string.IsNullOrEmpty(DescriptionContains))
                {
                    if (string.IsNullOrEmpty(item.Bezeichnung))
                        return false;
                    if (!item.Bezeichnung.ToLower().Contains(DescriptionContains))
                        return false;
                }
                if (AbKonto > 0)
                {
                    var debNr = item.Nummer;
                    if (!string.IsNullOrEmpty(debNr))
                    {
                        if (long.TryParse(debNr, out var result))
                        {
                            if (result >= AbKonto)
                            {
                                return true;
                            }
                        }
                    }
                    return false;
                }
                if (_wj != null && !IgnoreKontoValidity)
                {
                    // Dates not after the OLE Automation zero date count as unset and skip that
                    // side of the check. An account starting after the year's end date or ending
                    // before its start date is hidden; overlapping by a single day keeps it.
                    if (item.BeginnKonto > DateTime.FromOADate(0))
                    {
                        if (item.BeginnKonto.Date > _wj.Endedatum.Date)
                        {
                            return false;
                        }
                    }
                    if (item.EndeKonto > DateTime.FromOADate(0))
                    {
                        if (item.EndeKonto.Date < _wj.Beginndatum.Date)
                        {
                            return false;
                        }
                    }
                }
                return true;
            }
            #endregion
        }

        #endregion
        #region Nested class: SelectablePersonenkontoComparer

        /// <summary>
        /// Sorts rows by Nummer or by Bezeichnung, ascending or descending; descending works by
        /// swapping the two arguments.
        /// </summary>
        private sealed class SelectablePersonenkontoComparer : IComparer<SelectablePersonenkonto>
        {
            /// <summary>
            /// Shared ascending instances; OnShown starts with Nummer.
            /// </summary>
            public static readonly SelectablePersonenkontoComparer Nummer = new SelectablePersonenkontoComparer(CompareMode.Nummer, false);
            public static readonly SelectablePersonenkontoComparer Bezeichnung = new SelectablePersonenkontoComparer(CompareMode.Bezeichnung, false);
            private readonly CompareMode mode;
            private readonly bool descending;

            public SelectablePersonenkontoComparer(CompareMode mode, bool descending)
            {
                this.mode = mode;
                this.descending = descending;
            }

            public CompareMode Mode => this.mode;
            public bool Descending => this.descending;

            #region IComparer<SelectablePersonenkonto> Members
            int IComparer<SelectablePersonenkonto>.Compare(SelectablePersonenkonto x, SelectablePersonenkonto y)
            {
                if (descending)
                {
                    var s = x; x = y; y = s;
                }
                if (mode == CompareMode.Bezeichnung)
                {
                    // Concatenation with "" turns a null Bezeichnung into an empty string before
                    // the culture-aware CompareTo.
                    return (x.Bezeichnung + "").CompareTo(y.Bezeichnung + "");
                }

                var xNr = x.Nummer;
                var yNr = y.Nummer;
                if (mode == CompareMode.Nummer)
                {
                    // Numbers that parse as long compare numerically and sort before all others:
                    // "9", "10", "A1" order as 9, 10, A1. Two non-numeric numbers fall back to
                    // string comparison.
                    var xHasNumericNr = long.TryParse(xNr, out var xNumericNr);
                    var yHasNumericNr = long.TryParse(yNr, out var yNumericNr);
                    if (xHasNumericNr && yHasNumericNr)
                    {
                        return xNumericNr.CompareTo(yNumericNr);
                    }
                    if (xHasNumericNr)
                    {
                        return -1;
                    }
                    if (yHasNumericNr)
                    {
                        return 1;
                    }
                    return xNr.CompareTo(yNr);
                }
                // Reached only for CompareMode.None, which treats every pair as equal.
                return 0;
            }
            #endregion

            public enum CompareMode
            {
                None,
                Nummer,
                Bezeichnung
            }
        }
        #endregion

        #region Nested class: TabReiterControl

        /// <summary>
        /// Tab control used only as a switch. Tabs are fixed at 100×20, and the Region clips the
        /// control to the header strip, so the empty pages are never drawn. The clip is rebuilt on
        /// resize because it depends on Width.
        /// </summary>
        private sealed class TabReiterControl : TabControl
        {
            public TabReiterControl()
            {
                base.SizeMode = TabSizeMode.Fixed;
                base.ItemSize = new Size(100, 20);
                CheckRegion();
            }

            /// <summary>
            /// Read-only replacements hide these settings from the designer and from code typed as
            /// this class, so the fixed tab size that the clip height relies on stays in place.
            /// </summary>
            [Browsable(false)]
            [EditorBrowsable(EditorBrowsableState.Never)]
            [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
            public new TabSizeMode SizeMode => base.SizeMode;

            [Browsable(false)]
            [EditorBrowsable(EditorBrowsableState.Never)]
            [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
            public new Size ItemSize => base.ItemSize;

            protected override void OnResize(EventArgs e)
            {
                base.OnResize(e);
                CheckRegion();
            }

            private void CheckRegion()
            {
                this.Region = new Region(new Rectangle(0, 0, Width, ItemSize.Height + 2));
            }
        }
        #endregion
    }
}
