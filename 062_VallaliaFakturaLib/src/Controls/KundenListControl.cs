/*
 * Shows the customers of the current Mandant in a C1FlexGrid, with a search filter, and passes the
 * edit, new and confirm actions on to the host as events. Initialize must run before Display,
 * because the privilege check and the background load both read the runtime environment. Display
 * disables the control and starts the worker. The worker loads and sorts the Kunden off the UI
 * thread. The completed handler then stores the result in _kunden, rebuilds the grid and enables
 * the control again. Each data row carries its Kunde in UserData, and Remove,
 * SetNewKundenreference and AddKunde keep _kunden and the grid rows in step.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using Vallalia.ApplicationServices;
using Vallalia.ComponentModel;
using Vallalia.Data;
using Vallalia.Data.Faktura;
using Vallalia.Data.Faktura.Models;
using Vallalia.Data.Faktura.Repositories;
using Vallalia.FakturaLib.EventArgs;
using Vallalia.FakturaLib.Properties;
using DrariRia;

namespace Vallalia.FakturaLib.Controls
{
    using EventArgs = System.EventArgs;

    public partial class KundenListControl : UserControl
    {
        /// <summary>
        /// Holds the last successfully loaded collection and stays null until the first load
        /// completes without error. While it is null, DisplayGrid shows only the fixed header rows.
        /// </summary>
        private Kunden _kunden;
        /// <summary>
        /// Column indexes are resolved once in the constructor by name, so these names must match
        /// the columns defined in the grid's designer column info.
        /// </summary>
        private readonly int _kdnrCol;
        private readonly int _nameCol;
        private readonly int _plzCol;
        private readonly int _ortCol;
        private readonly int _strCol;
        private bool _listOnly;

        private RuntimeEnvironment _runtimeEnvironment;
        /// <summary>
        /// Optional status sink; when it is null, StatusChanged sends status updates to the runtime
        /// environment instead.
        /// </summary>
        private StatusChangedEventHandler _statusChanged;

        public KundenListControl()
        {
            InitializeComponent();

            _kdnrCol = kundenGrid.Cols["KdNr"].Index;
            _nameCol = kundenGrid.Cols["Name"].Index;
            _plzCol = kundenGrid.Cols["Postleitzahl"].Index;
            _ortCol = kundenGrid.Cols["Ort"].Index;
            _strCol = kundenGrid.Cols["StrassePostfach"].Index;
        }

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Kunde SelectedKunde
        {
            get
            {
                // The grid reports Row as negative when no row is selected, so the getter then
                // returns null.
                if (kundenGrid.Row < 0)
                    return null;
                return kundenGrid.Rows[kundenGrid.Row].UserData as Kunde;
            }
            set
            {
                // Does nothing when no row is selected. Otherwise it selects every row whose Kunde
                // is not != value, and because the loop does not stop early, the last such row
                // ends up selected.
                if (kundenGrid.Row < 0)
                    return;

                foreach (Row row in kundenGrid.Rows)
                {
                    var k = row.UserData as Kunde;
                    if (k == null)
                        continue;
                    if (k != value) continue;
                    kundenGrid.Select(row.Index, 0, true);
                }
            }
        }

        [Description("True = Es wird nur die Kundenliste angezeigt und es ist kein bearbeiten, löschen oder neu anlegen eines Kunden möglich. False = bearbeiten, löschen oder neu anlegen eines Kunden ist möglich.")]
        [DefaultValue(false)]
        public bool ListOnly
        {
            get => _listOnly;
            set
            {
                // Setting the same value again is a no-op. Only the edit and remove buttons are
                // hidden; the create button stays visible.
                if (_listOnly == value)
                    return;

                editToolStripButton.Visible = !value;
                removeToolStripButton.Visible = !value;

                _listOnly = value;
            }
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Return pressed in the search box moves focus to the grid, and the key is still
            // passed to the base processing afterwards.
            if (keyData == Keys.Return && searchPanel != null && searchPanel.ContainsFocus)
            {
                kundenGrid.Focus();
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }

        [Description("Wenn auf einen Kunden mit der Maus doppelt geklickt wird, wird dieses Event ausgelöst.")]
        public event EventHandler ConfirmSelection;

        [Description("Wird ausgelöst, wenn ein Kunde bearbeitet werden soll.")]
        public event EventHandler<KundeEventArgs> EditKunde;

        [Description("Wird ausgelöst, wenn ein Kunde (Natürliche Person) neu angelegt werden soll.")]
        public event EventHandler AddNewNpKunde;

        [Description("Wird ausgelöst, wenn ein Kunde (Juristische Person) neu angelegt werden soll.")]
        public event EventHandler AddNewJpKunde;

        public void Initialize(RuntimeEnvironment runtimeEnvironment)
        {
            // Throws before CheckPrivilege runs, because that method dereferences the environment.
            _runtimeEnvironment = runtimeEnvironment ?? throw new ArgumentNullException(nameof(runtimeEnvironment));

            CheckPrivilege();
        }

        public void Initialize(RuntimeEnvironment runtimeEnvironment, StatusChangedEventHandler statusChanged)
        {
            _runtimeEnvironment = runtimeEnvironment ?? throw new ArgumentNullException(nameof(runtimeEnvironment));
            _statusChanged = statusChanged;

            CheckPrivilege();
        }

        public void Display()
        {
            // Calls the inherited Control.Refresh, which only repaints and does not reload data.
            Refresh();

            searchPanel.ResetText();

            // The control stays disabled until RunWorkerCompleted enables it again. This prevents
            // a second refresh click while the worker is busy, which would make RunWorkerAsync
            // throw.
            this.Enabled = false;
            loadKundenBackgroundWorker.RunWorkerAsync();
        }

        private void Remove()
        {
            Kunde kunde = SelectedKunde;
            if (kunde == null)
                return;

            if (
                MessageBox.Show(
                    this,
                    "Möchten Sie den Kunde '" + kunde.Name + "' löschen?",
                    "Kunde löschen",
                    MessageBoxButtons.YesNo,
                    MessageBoxIcon.Question) != DialogResult.Yes)
            {
                return;
            }

            try
            {
                // Only Interessent entries are deleted through the repository. Any other type
                // returns here, and both the collection and the grid stay unchanged.
                if (kunde.Typ == Kundentyp.Interessent)
                {
                    using (var kundenRepository = DataFactoryRegistrar.ResolveRepository<IKundenRepository>())
                    {
                        kundenRepository.RemoveInteressent(kunde);
                    }
                }
                else
                {
                    return;
                }

                // Runs only after the repository call succeeds; if that call throws, the entry
                // stays in the list and the error is shown instead.
                _kunden.Remove(kunde);
                kundenGrid.Rows.Remove(kundenGrid.Row);
            }
            catch (System.Exception ex)
            {
                ExceptionHelper.ShowError(this, ex);
            }
        }

        private void StartEdit()
        {
            var kunde = SelectedKunde;
            // For an Interessent without a person, builds a natural person valid for the whole
            // date range. Its Name1 comes from the account's FiBu designation, and it is attached
            // to the account's current data. Whether PersonDbData is non-null afterwards depends
            // on Kunde; if it is still null, the check below suppresses the edit event.
            if (kunde != null && kunde.Typ == Kundentyp.Interessent && kunde.PersonDbData == null)
            {
                var newPerson = new NatuerlichePerson 
                                    {
                                        OwnerMandantId = _runtimeEnvironment.Mandant.Id, 
                                        Art = PersonArt.NatuerlichePerson,
                                    };
                NatPersDaten newPersonDaten = new NatPersDaten { Name1 = kunde.PersonenkontoDbData?.CurrentDaten?.BezeichnungFibu };
                newPerson.SetDaten(newPersonDaten, DateTime.MinValue, DateTime.MaxValue);
                if(kunde.PersonenkontoDbData?.CurrentDaten != null)
                    kunde.PersonenkontoDbData.CurrentDaten.Person = newPerson;
            }

            // A null selection, or a Kunde that still has no person, raises no edit event.
            if(kunde?.PersonDbData == null)
                return;

            OnEditKunde(new KundeEventArgs(kunde));
        }

        /// <summary>
        /// Replaces the row's Kunde that matches the given one, either by Interessent Id when both
        /// are Interessent or by Personenkonto Id when both are Kunde. Since &amp;&amp; binds
        /// tighter than ||, these are two alternative groups. For example, a Kunde of type
        /// Interessent with Id 7 replaces the row holding the Interessent with Id 7. Only the first
        /// match is handled, and nothing changes if there is no match.
        /// </summary>
        internal void SetNewKundenreference(Kunde kunde)
        {
            foreach (Row row in kundenGrid.Rows)
            {
                var k = row.UserData as Kunde;
                if(k == null)
                    continue;
                if(k.Typ == Kundentyp.Interessent 
                    && kunde.Typ == Kundentyp.Interessent 
                    && kunde.InteressentDbData != null
                    && kunde.InteressentDbData?.Id == k.InteressentDbData?.Id
                    || k.Typ == Kundentyp.Kunde 
                    && kunde.Typ == Kundentyp.Kunde
                    && kunde.PersonenkontoDbData != null
                    && kunde.PersonenkontoDbData?.Id == k.PersonenkontoDbData?.Id)
                {
                    // The row is rewritten in place rather than the grid being rebuilt, so the row
                    // position, current sort and filter height are kept.
                    _kunden.Remove(_kunden.GetKunde(k));
                    _kunden.Add(kunde);
                    SetRowContent(row, kunde);
                    return;
                }
            }
        }

        internal void AddKunde(Kunde kunde)
        {
            // Rebuilds the whole grid, so every row comes back at default height and any active
            // filter is no longer applied, even though the search text remains.
            _kunden.Add(kunde);
            DisplayGrid();
        }

        private void AddNewNp()
        {
            OnAddNewNpKunde();
        }

        private void ResetGridFilter()
        {
            // A height of -1 gives the row the grid's default height again, which shows every row.
            foreach (Row row in kundenGrid.Rows)
                row.Height = -1;
        }

        private void SetGridFilter(string filterTxt)
        {
            foreach (Row row in kundenGrid.Rows)
            {
                var k = row.UserData as Kunde;
                if(k == null)
                    continue;
                // A row is hidden by setting its height to 0 when the text occurs,
                // case-insensitively, in none of the five fields. A null field counts as no match
                // through ?? -1. For example, the filter "berg" keeps a row whose Ort is
                // "Heidelberg" visible.
                if((k.Kundennummer?.IndexOf(filterTxt, StringComparison.CurrentCultureIgnoreCase) ?? -1) < 0
                   && (k.Name?.IndexOf(filterTxt, StringComparison.CurrentCultureIgnoreCase) ?? -1) < 0
                   && (k.Postleitzahl?.IndexOf(filterTxt, StringComparison.CurrentCultureIgnoreCase) ?? -1) < 0
                   && (k.Ort?.IndexOf(filterTxt, StringComparison.CurrentCultureIgnoreCase) ?? -1) < 0
                   && (k.StrassePostfach?.IndexOf(filterTxt, StringComparison.CurrentCultureIgnoreCase) ?? -1) < 0)
                {
                    row.Height = 0;
                    continue;
                }
                row.Height = -1;
            }
        }

        private void DisplayGrid()
        {
            // Painting is suspended while rows are cleared and re-added, and it is re-enabled
            // before the columns are auto-sized.
            kundenGrid.Redraw = false;

            // Cutting the count back to the fixed rows removes all data rows and keeps the header.
            kundenGrid.Rows.Count = kundenGrid.Rows.Fixed;

            if(_kunden != null)
            {            
                // Iterates over a list copy of the collection's enumerable rather than the
                // enumerable itself.
                foreach (var kunde in new List<Kunde>(_kunden.GetEnumerable()))
                {
                    var kundeRow = kundenGrid.Rows.Add();
                    SetRowContent(kundeRow, kunde);
                }
            }

            kundenGrid.Redraw = true;

            kundenGrid.AutoSizeCols(10);
        }

        private void SetRowContent(Row kundeRow, Kunde kunde)
        {
            kundeRow.UserData = kunde;
            kundeRow[_kdnrCol] = kunde.Kundennummer;
            kundeRow[_nameCol] = kunde.Name;
            kundeRow[_plzCol] = kunde.Postleitzahl;
            kundeRow[_ortCol] = kunde.Ort;
            kundeRow[_strCol] = kunde.StrassePostfach;

            // A Kunde without a person on its account gets a light yellow row with a warning image
            // in the name cell. Otherwise the row is reset to white with no image, so a rewritten
            // row loses any earlier marking.
            if (!kunde.HasPersonkontoPerson)
            {
                kundeRow.StyleNew.BackColor = Color.LightYellow;
                kundenGrid.SetCellImage(kundeRow.Index, _nameCol, Resources.Warning);
            }
            else
            {
                kundeRow.StyleNew.BackColor = Color.White;
                kundenGrid.SetCellImage(kundeRow.Index, _nameCol, null);
            }

            // Diverse entries override the background with lavender; a warning image set above
            // stays.
            if (kunde.IsDiverse)
            {
                kundeRow.StyleNew.BackColor = Color.Lavender;
            }
        }

        private void StatusChanged(object sender, StatusChangedEventArgs e)
        {
            // The delegate passed to Initialize takes precedence over the runtime environment's
            // status handling.
            if(_statusChanged != null)
                _statusChanged(sender, e);
            else
                _runtimeEnvironment.SetStatus(sender, e);
        }

        
        /// <summary>
        /// Ueberprueft die Benutzerrechte
        /// </summary>
        private void CheckPrivilege()
        {
            // All three buttons depend on the ArtikelBearbeiten right. The remove button is
            // re-evaluated on every selection change.
            editToolStripButton.Enabled = _runtimeEnvironment.Benutzerrechte.ArtikelBearbeiten;
            removeToolStripButton.Enabled = _runtimeEnvironment.Benutzerrechte.ArtikelBearbeiten;
            createNewInteressentToolStripButton.Enabled = _runtimeEnvironment.Benutzerrechte.ArtikelBearbeiten;
        }

        #region Events

        /// <summary>
        /// Runs on a worker thread. ReportProgress raises ProgressChanged on the UI thread, where
        /// the value and text are passed through unchanged to StatusChangedEventArgs.
        /// </summary>
        private void loadKundenBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            loadKundenBackgroundWorker.ReportProgress(-3, "Lade Kunden...");

            Kunden kunden;
            using (var kundenRepository = DataFactoryRegistrar.ResolveRepository<IKundenRepository>())
                kunden = kundenRepository.LoadKunden(_runtimeEnvironment.Mandant.Id);

            // A null result from the repository is tolerated here and later leaves _kunden null.
            kunden?.Sort();

            e.Result = kunden;
        }

        private void loadKundenBackgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            StatusChanged(this, new StatusChangedEventArgs((string)e.UserState, e.ProgressPercentage));
        }

        private void loadKundenBackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // On error, _kunden keeps its previous value and the grid is rebuilt from it, so the
            // old list stays visible.
            if (e.Error != null)
                ExceptionHelper.ShowError(this, e.Error);
            else
                _kunden = e.Result as Kunden;

            DisplayGrid();

            this.Enabled = true;
            // Focus goes to the search box so the user can type a filter right after loading.
            searchPanel.Focus();

            StatusChanged(this, new StatusChangedEventArgs(null, -2));
        }

        private void refreshToolStripButton_Click(object sender, EventArgs e)
        {
            Display();
        }

        private void searchPanel_DoSearch(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(searchPanel.Text))
                ResetGridFilter();
            else
                SetGridFilter(searchPanel.Text);
            // After filtering, the first visible data row is selected, so Enter or the edit button
            // act on a shown entry.
            SelectFirstVisibleRow();
        }

        private void SelectFirstVisibleRow()
        {
            foreach (Row row in kundenGrid.Rows)
            {
                // Skips the fixed header rows and rows hidden by the filter, which have a height
                // of 0.
                if (!row.Visible || row.Index < kundenGrid.Rows.Fixed || row.Height == 0)
                    continue;
                kundenGrid.Select(row.Index, 0, true);
                return;
            }
        }

        private void removeToolStripButton_Click(object sender, EventArgs e)
        {
            Remove();
        }

        private void editToolStripButton_Click(object sender, EventArgs e)
        {
            StartEdit();
        }

        private void kundenGrid_SelChange(object sender, EventArgs e)
        {
            var kunde = SelectedKunde;
            if(kunde == null)
                return;
            // Deleting is offered only for Interessent entries, and only with the same right that
            // CheckPrivilege checks.
            removeToolStripButton.Enabled = kunde.Typ == Kundentyp.Interessent && _runtimeEnvironment.Benutzerrechte.ArtikelBearbeiten;
        }

        private void kundenGrid_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // MouseRow is 0 on the header row and negative outside the rows, so both cases are
            // ignored.
            if(kundenGrid.MouseRow < 1)
                return;
            // In list-only mode a double-click confirms the selection; otherwise it starts
            // editing.
            if (ListOnly)
            {
                OnConfirmSelection();
                return;
            }
            StartEdit();
        }

        private void kundenGrid_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode != Keys.Return)
                return;
            // Return in the grid always confirms, whatever ListOnly is. Suppressing the key press
            // marks the key as handled so it is not processed further.
            e.SuppressKeyPress = true;
            OnConfirmSelection();
        }

        private void kundenGrid_MouseHoverCell(object sender, EventArgs e)
        {
            int mouseRow = kundenGrid.MouseRow;
            // Clears the tooltip over the header row or outside the rows.
            if (mouseRow <= 0)
            {
                toolTip.SetToolTip(kundenGrid, null);
                return;
            }

            var k = kundenGrid.Rows[mouseRow].UserData as Kunde;
            // The tooltip appears only for rows whose Kunde has no person on its account, matching
            // the warning image set in SetRowContent.
            if (k == null || k.HasPersonkontoPerson)
            {
                toolTip.SetToolTip(kundenGrid, null);
                return;
            }
            toolTip.SetToolTip(kundenGrid, "Zu dem Personenkonto ist keine Person hinterlegt.");
        }

        private void kundenGrid_AfterSort(object sender, SortColEventArgs e)
        {
            kundenGrid.Sort(e.Order, e.Col);
        }

        private void newNpKundeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The create button is wired to this handler, so it raises only AddNewNpKunde.
            AddNewNp();
        }

        #endregion

        #region Event Invoke Methoden

        protected virtual void OnConfirmSelection()
        {
            // Raised with empty args, so handlers read the chosen entry from SelectedKunde.
            ConfirmSelection?.Invoke(this, EventArgs.Empty);
        }

        protected virtual void OnEditKunde(KundeEventArgs e)
        {
            EditKunde?.Invoke(this, e);
        }

        protected virtual void OnAddNewNpKunde()
        {
            AddNewNpKunde?.Invoke(this, EventArgs.Empty);
        }

        protected virtual void OnAddNewJpKunde()
        {
            AddNewJpKunde?.Invoke(this, EventArgs.Empty);
        }

        #endregion
    }
}
