/*
 * Shows invoices and credit notes in a flex grid and lets the user narrow the list with toolbar
 * toggles, two filter combos, a date range, a month count and a free-text search. The host calls
 * Initialize with the runtime environment, then passes the invoices to Display, which adds one row
 * per invoice not flagged as deleted, keeps the invoice object in the row's UserData and applies
 * the current filters. Each later filter change ends in SetGridFilter or ResetGridFilter, which
 * only switch row visibility, so the rows stay loaded until the next Display. The month count is
 * two-way bound to the user settings, and a change there rewrites the date boxes and filters
 * again. Reloading, cancelling and opening an invoice are passed out as events, whose handlers
 * read SelectedRechnungBase.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using Vallalia.Data.Faktura.Models;
using Vallalia.Data.Faktura.Statics;
using Vallalia.FakturaLib.Dialogs;
using Vallalia.FakturaLib.Models;
using Vallalia.FakturaLib.Properties;

namespace Vallalia.FakturaLib.Controls
{
    using EventArgs = System.EventArgs;
    internal partial class RechnungenListControl : UserControl
    {
        #region Fields

        /// <summary>
        /// Column indexes are looked up once by name in the layout that InitializeComponent loads
        /// from resources, so these lookups depend on those column names staying as they are.
        /// </summary>
        private readonly int _colEndgueltig;
        private readonly int _colRg;
        private readonly int _colRechnungsnummer;
        private readonly int _colBetrag;
        private readonly int _colKunde;
        private readonly int _colKdnr;
        private readonly int _colRgDatum;
        private readonly int _colErstelltAm;
        private readonly int _colErstelltVon;
        private readonly int _colGeaendertAm;
        private readonly int _colGeaendertVon;
        private readonly int _colFibuTransfer;
        private readonly int _colExportiert;

        /// <summary>
        /// Stays null until Initialize runs; ResetGridFilter, printing, the protocol dialog and the
        /// settings handler dereference it with !, so they need Initialize to have been called
        /// first.
        /// </summary>
        private RuntimeEnvironment? _runtimeEnvironment;

        #endregion Fields

        #region Events

        /// <summary>
        /// Raised on a left double-click or Return over a row that holds an invoice; the subscriber
        /// reads SelectedRechnungBase to know which one.
        /// </summary>
        public event EventHandler? CommitSelection;

        /// <summary>
        /// Raised by the refresh button; the control loads no data itself, so a subscriber has to
        /// supply fresh rows through Display.
        /// </summary>
        public event EventHandler? ReloadRechnungen;

        /// <summary>
        /// Raised by the cancel button without a selection check in this control; the subscriber
        /// decides what to do with SelectedRechnungBase.
        /// </summary>
        public event EventHandler? RemoveRechnung;

        #endregion Events

        #region Constructors

        public RechnungenListControl()
        {
            // InitializeComponent has to run first, because the column lookups below need the
            // grid's column layout and the combo boxes must already exist.
            InitializeComponent();

            _colEndgueltig = rechnungenGrid.Cols["Endgueltig"].Index;
            _colRg = rechnungenGrid.Cols["RG"].Index;
            _colRechnungsnummer = rechnungenGrid.Cols["Rechnungsnummer"].Index;
            _colBetrag = rechnungenGrid.Cols["Betrag"].Index;
            _colKunde = rechnungenGrid.Cols["Kunde"].Index;
            _colKdnr = rechnungenGrid.Cols["KdNr"].Index;
            _colRgDatum = rechnungenGrid.Cols["RgDatum"].Index;
            _colErstelltAm = rechnungenGrid.Cols["ErstelltAm"].Index;
            _colErstelltVon = rechnungenGrid.Cols["ErstelltVon"].Index;
            _colGeaendertAm = rechnungenGrid.Cols["GeaendertAm"].Index;
            _colGeaendertVon = rechnungenGrid.Cols["GeaendertVon"].Index;
            _colFibuTransfer = rechnungenGrid.Cols["FibuTransfer"].Index;
            _colExportiert = rechnungenGrid.Cols["Exportiert"].Index;

            // The combo lists the enum values; with FormattingEnabled each value is formatted for
            // display, and both enums below name DescriptiveEnumConverter as their type converter.
            if (vallaliaFibuFilterToolStripComboBox.ComboBox != null)
            {
                vallaliaFibuFilterToolStripComboBox.ComboBox.FormattingEnabled = true;
                vallaliaFibuFilterToolStripComboBox.ComboBox.DataSource = Enum.GetValues(typeof(VallaliaFibuFilter));
            }

            if (exportFilterToolStripComboBox.ComboBox != null)
            {
                exportFilterToolStripComboBox.ComboBox.FormattingEnabled = true;
                exportFilterToolStripComboBox.ComboBox.DataSource = Enum.GetValues(typeof(ExportFilter));
            }

            // The binding is set up against the settings type for now; Initialize later replaces
            // the data source with the real settings object.
            SetBindings();
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Ab Rechnungsdatum
        /// </summary>
        private DateTime RgDatumVon => vonDateToolStripTextBox.Text.ConvertTextToDateTime();

        /// <summary>
        /// Bis Rechnungsdatum
        /// </summary>
        private DateTime RgDatumBis => bisDateToolStripTextBox.Text.ConvertTextToDateTime(true);

        /// <summary>
        /// Without an underlying ComboBox this falls back to Alle, which SetGridFilter treats as no
        /// restriction.
        /// </summary>
        private VallaliaFibuFilter Fibu => vallaliaFibuFilterToolStripComboBox.ComboBox != null
            ? (VallaliaFibuFilter) vallaliaFibuFilterToolStripComboBox.ComboBox.SelectedItem
            : VallaliaFibuFilter.Alle;

        /// <summary>
        /// Falls back to Alle when nothing is selected or the combo is missing, so callers always
        /// get a value SetGridFilter can use.
        /// </summary>
        private ExportFilter Export =>
            exportFilterToolStripComboBox?.ComboBox?.SelectedItem == null ? ExportFilter.Alle :
            exportFilterToolStripComboBox.ComboBox != null ? (ExportFilter) exportFilterToolStripComboBox.ComboBox.SelectedItem :
            ExportFilter.Alle;

        /// <summary>
        /// Binds the spinner's Value two ways to AnzahlMonateRechnungsansicht; with
        /// OnPropertyChanged each spin is written into the settings object at once, and any
        /// PropertyChanged it raises for that property reaches
        /// UserBezogeneEinstellungen_PropertyChanged after Initialize.
        /// </summary>
        private void SetBindings()
        {
            ((ISupportInitialize)userConfigBindingSource).BeginInit();

            monateToolStripNumericUpDown.DataBindings.Add("Value", userConfigBindingSource,
                "AnzahlMonateRechnungsansicht", true, DataSourceUpdateMode.OnPropertyChanged);

            ((ISupportInitialize)userConfigBindingSource).EndInit();
        }

        /// <summary>
        /// Returns the invoice under the grid cursor, or null when there is no cursor row (Row is
        /// -1) or the cursor sits on the header row, whose UserData Display never sets.
        /// </summary>
        public RechnungBase? SelectedRechnungBase
        {
            get
            {
                if (rechnungenGrid.Row < 0)
                {
                    return null;
                }

                return rechnungenGrid.Rows[rechnungenGrid.Row].UserData as RechnungBase;
            }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Wires the control to the runtime environment: the cancel button follows the user's
        /// right, the user settings become the binding source and are watched, the Fibu column is
        /// shown or hidden, and the date boxes get their start values.
        /// </summary>
        public void Initialize(RuntimeEnvironment runtimeEnvironment)
        {
            _runtimeEnvironment = runtimeEnvironment;

            // Only the cancel button depends on a user right; refresh, print and the filters stay
            // enabled.
            removeToolStripButton.Enabled = _runtimeEnvironment.Benutzerrechte.RechnungStornieren;

            var config = _runtimeEnvironment.GetConfig(false);

            if (config.UserBezogeneEinstellungen != null)
            {
                // Binding to the live settings object lets the spinner show and edit the stored
                // month count; the Dispose method in the designer file removes the handler added
                // next.
                userConfigBindingSource.DataSource = config.UserBezogeneEinstellungen;

                config.UserBezogeneEinstellungen.PropertyChanged += UserBezogeneEinstellungen_PropertyChanged;
            }
            else
            {
                // Without user settings the source falls back to the type, so the spinner is bound
                // to no settings object and no change handler is added.
                userConfigBindingSource.DataSource = typeof(UserBezogeneEinstellungen);
            }

            if (config?.AllgemeineEinstellungen?.ExportTransferArt == ExportTransferArt.VallaliaFibu) // the own Fibu transfer (EbenenEigTransferierung in another version)
            {
                // A width of -1 gives the column the grid's default width; 0 hides the Fibu
                // transfer column for any other transfer kind.
                rechnungenGrid.Cols[_colFibuTransfer].Width = -1;
            }
            else
            {
                rechnungenGrid.Cols[_colFibuTransfer].Width = 0;
            }

            SetVonBisRechnungsdatum(config);
        }

        /// <summary>
        /// Puts now minus the configured months into the von box and clears the bis box. Null
        /// settings or a count of 0 leave von empty, because the nullable comparison anzMonate &gt;
        /// 0 is false for null. Example: with 3 months, von shows the date three months back as
        /// dd.MM.yyyy; AddMonths keeps the day unless the target month is shorter, then it takes
        /// that month's last day.
        /// </summary>
        private void SetVonBisRechnungsdatum(Ini? config)
        {
            var vonDateTime = DateTime.MinValue;

            var anzMonate = config?.UserBezogeneEinstellungen?.AnzahlMonateRechnungsansicht;
            if (anzMonate > 0)
            {
                vonDateTime = DateTime.Now.AddMonths(-config!.UserBezogeneEinstellungen!.AnzahlMonateRechnungsansicht);
            }

            vonDateToolStripTextBox.Text = vonDateTime == DateTime.MinValue
                ? null
                : string.Format("{0:dd.MM.yyyy}", vonDateTime);

            // The bis box is cleared every time, so an end date the user typed is dropped whenever
            // the month setting is applied.
            bisDateToolStripTextBox.Text = null;
        }

        /// <summary>
        /// Reacts only to the month count; changes to any other settings property are ignored.
        /// </summary>
        private void UserBezogeneEinstellungen_PropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName != "AnzahlMonateRechnungsansicht")
            {
                return;
            }

            // The date boxes are rewritten before filtering, so RgDatumVon and RgDatumBis read in
            // the branch below already hold the new values.
            var config = _runtimeEnvironment!.GetConfig(false);

            SetVonBisRechnungsdatum(config);

            // An empty search text goes to ResetGridFilter, which applies only the month window
            // and ignores the toggles, combos and date boxes; any search text applies every filter
            // together.
            if (string.IsNullOrEmpty(searchPanel.Text))
            {
                ResetGridFilter();
            }
            else
            {
                SetGridFilter(searchPanel.Text, !filterEndgueltigToolStripButton.Checked,
                    !filterVorlaeufigToolStripButton.Checked, !filterStorniertToolStripButton.Checked,
                    !filterRechnungToolStripButton.Checked, !filterGutschriftToolStripButton.Checked,
                    Fibu, Export, RgDatumVon, RgDatumBis);
            }
        }

        /// <summary>
        /// Rebuilds the grid from the list, then filters it with the current toolbar state. It
        /// returns at once if the grid is already disposed, and skips invoices whose database
        /// record is flagged Geloescht.
        /// </summary>
        public void Display(List<RechnungBase> rechnungen)
        {
            if (rechnungenGrid.IsDisposed)
            {
                return;
            }

            // Painting is off while rows are added and back on at the end, so the grid redraws
            // once instead of per row.
            rechnungenGrid.Redraw = false;
            // Setting the count to the number of fixed rows drops every data row but keeps the
            // header row.
            rechnungenGrid.Rows.Count = rechnungenGrid.Rows.Fixed;

            foreach (var rechnung in rechnungen)
            {
                if (rechnung.DbData.Geloescht)
                {
                    continue;
                }

                var row = rechnungenGrid.Rows.Add();
                // The invoice object kept here is what filtering, selection, printing and the
                // protocol dialog read later.
                row.UserData = rechnung;

                // R marks an invoice and G a credit note, the same letters as the two type
                // toggles.
                row[_colRg] = rechnung.Gutschrift ? "G" : "R";
                row[_colRechnungsnummer] = rechnung.Nummer;
                // A zero amount leaves the cell empty instead of showing a formatted zero.
                if (rechnung.Rechnungsbetrag != 0)
                {
                    row[_colBetrag] = string.Format("{0:C2}", rechnung.Rechnungsbetrag);
                }

                // For a diverse customer the cell reads "Name (AbwName)" from the separate billing
                // address; SetGridFilter builds the same text so the search can match it.
                if (rechnung.Kunde?.IsDiverse ?? false)
                {
                    row[_colKunde] = rechnung.Kunde?.Name + " (" + rechnung.DiverseRechnungsanschrift?.Anschrift?.AbwName + ")";
                }
                else
                {
                    row[_colKunde] = rechnung.Kunde?.Name;
                }

                row[_colKdnr] = rechnung.Kunde?.Kundennummer;
                row[_colRgDatum] = rechnung.Datum;
                row[_colErstelltAm] = rechnung.DbData.ErstelltAm;
                row[_colErstelltVon] = rechnung.ErstelltVon;
                row[_colGeaendertAm] = rechnung.DbData.GeaendertAm;
                row[_colGeaendertVon] = rechnung.GeaendertVon;

                // The checks run in this order, so a cancelled final invoice gets the cancellation
                // icon and a light red row. Final rows keep the default colour; every other row
                // counts as provisional and is tinted light green.
                if (rechnung.Storniert)
                {
                    rechnungenGrid.SetCellImage(row.Index, _colEndgueltig, Resources.storno);
                    row.StyleNew.BackColor = Color.FromArgb(255, 240, 240);
                }
                else if (rechnung.Endgueltig)
                {
                    rechnungenGrid.SetCellImage(row.Index, _colEndgueltig, Resources._2608_GoldLock_16x16);
                }
                else
                {
                    rechnungenGrid.SetCellImage(row.Index, _colEndgueltig, Resources.v_16x16);
                    row.StyleNew.BackColor = Color.FromArgb(236, 255, 229);
                }

                // DateTime.MinValue stands for not yet transferred or exported; any later
                // timestamp switches the icon, and the export cell stays empty when nothing was
                // exported.
                rechnungenGrid.SetCellImage(row.Index, _colFibuTransfer,
                    rechnung.UebergabeFibuAm > DateTime.MinValue
                        ? Resources.FibuTransfer
                        : Resources.FibuTransferWaiting);

                rechnungenGrid.SetCellImage(row.Index, _colExportiert,
                    rechnung.ExportiertAm > DateTime.MinValue
                        ? Resources.Export16x16
                        : null);
            }

            // Sizes the columns from Rechnungsnummer through GeaendertAm to their content, adding
            // 10 pixels of extra space.
            rechnungenGrid.AutoSizeCols(_colRechnungsnummer, _colGeaendertAm, 10);

            // The full filter runs here even for an empty search, so fresh rows follow the current
            // toggles, combos and date boxes; ResetGridFilter is not used on this path.
            SetGridFilter(searchPanel.Text, !filterEndgueltigToolStripButton.Checked,
                !filterVorlaeufigToolStripButton.Checked, !filterStorniertToolStripButton.Checked,
                !filterRechnungToolStripButton.Checked, !filterGutschriftToolStripButton.Checked,
                Fibu, Export, RgDatumVon, RgDatumBis);

            rechnungenGrid.Redraw = true;
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Return while typing in the search panel moves focus to the grid; the key still goes
            // on to the base class handling.
            if (keyData == Keys.Return && searchPanel.ContainsFocus)
            {
                rechnungenGrid.Focus();
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }

        private void rechnungenGrid_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // Only a left double-click on a row holding an invoice commits the selection.
            if (SelectedRechnungBase != null && e.Button == MouseButtons.Left)
            {
                OnCommitSelection();
            }
        }

        private void rechnungenGrid_KeyDown(object? sender, KeyEventArgs e)
        {
            if (e.KeyCode != Keys.Return)
            {
                return;
            }

            if (SelectedRechnungBase != null)
            {
                OnCommitSelection();
            }
        }

        private void rechnungenGrid_AfterSort(object? sender, SortColEventArgs e)
        {
            rechnungenGrid.Sort(e.Order, e.Col);
        }

        /// <summary>
        /// After filtering, the cursor moves to the first visible invoice, so a following Return or
        /// double-click acts on a shown row.
        /// </summary>
        private void searchPanel_DoSearch(object? sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(searchPanel.Text))
            {
                ResetGridFilter();
            }
            else
            {
                SetGridFilter(searchPanel.Text, !filterEndgueltigToolStripButton.Checked, !filterVorlaeufigToolStripButton.Checked, !filterStorniertToolStripButton.Checked,
                !filterRechnungToolStripButton.Checked, !filterGutschriftToolStripButton.Checked,
                Fibu, Export, RgDatumVon, RgDatumBis);
            }

            SelectFirstVisibleRow();
        }

        /// <summary>
        /// Shows every invoice dated on or after today minus the configured months; the boundary
        /// day itself is shown because the comparison is &gt;. Status, type, Fibu, export and
        /// date-box filters are ignored here. Without user settings every invoice is shown.
        /// </summary>
        private void ResetGridFilter()
        {
            var config = _runtimeEnvironment!.GetConfig(false);

            var vonDateTime = DateTime.MinValue;

            // ?? 0 turns missing settings into 0, which keeps vonDateTime at MinValue and so hides
            // no row.
            var anzMonate = config.UserBezogeneEinstellungen?.AnzahlMonateRechnungsansicht ?? 0;
            if (anzMonate > 0)
            {
                // .Date drops the time of day, so the cut-off is a calendar day and not the
                // current clock time some months back.
                vonDateTime = DateTime.Now.AddMonths(-anzMonate)
                    .Date;
            }

            foreach (Row row in rechnungenGrid.Rows)
            {
                // Rows without an invoice, which means the header row, keep their visibility.
                var rechnung = row.UserData as RechnungBase;
                if (rechnung == null)
                {
                    continue;
                }

                if (vonDateTime.Date > rechnung.Datum.Date)
                {
                    row.Visible = false;
                    continue;
                }

                row.Visible = true;
                // Height -1 returns the row to the grid's default height.
                row.Height = -1;
            }
        }

        /// <summary>
        /// Each row runs through a fixed chain: the first rule that matches hides it, and only a
        /// row passing all of them is checked against the search text. The hide flags are the
        /// negated toolbar toggles, so a checked button means show. Alle in either combo matches no
        /// rule and restricts nothing.
        /// </summary>
        private void SetGridFilter(string? filterTxt, bool hideEndgueltige, bool hideVorlaeufige, bool hideStornierte, bool hideRechnungen, bool hideGutschriften,
            VallaliaFibuFilter fibuFilter, ExportFilter exportFilter, DateTime vonRgDatum, DateTime bisDateTime)
        {
            foreach (Row row in rechnungenGrid.Rows)
            {
                var rechnung = row.UserData as RechnungBase;
                if (rechnung == null)
                {
                    continue;
                }
                else if (!rechnung.Gutschrift && hideRechnungen)
                {
                    row.Visible = false;
                }
                else if (rechnung.Gutschrift && hideGutschriften)
                {
                    row.Visible = false;
                }
                else if (hideEndgueltige && rechnung.Endgueltig && !rechnung.Storniert)
                {
                    row.Visible = false;
                }
                else if (hideVorlaeufige && !rechnung.Endgueltig)
                {
                    row.Visible = false;
                }
                else if (hideStornierte && rechnung.Storniert)
                {
                    row.Visible = false;
                }
                else if (rechnung.Datum.Date < vonRgDatum.Date)
                {
                    row.Visible = false;
                }
                else if (rechnung.Datum.Date > bisDateTime.Date)
                {
                    row.Visible = false;
                }
                else if (fibuFilter == VallaliaFibuFilter.BereitsVerbuchte && rechnung.UebergabeFibuAm == DateTime.MinValue)
                {
                    row.Visible = false;
                }
                else if (fibuFilter == VallaliaFibuFilter.NichtVerbuchte && rechnung.UebergabeFibuAm > DateTime.MinValue)
                {
                    row.Visible = false;
                }
                else if (exportFilter == ExportFilter.BereitsExportiert && rechnung.ExportiertAm == DateTime.MinValue)
                {
                    row.Visible = false;
                }
                else if (exportFilter == ExportFilter.NichtExportiert && rechnung.ExportiertAm > DateTime.MinValue)
                {
                    row.Visible = false;
                }
                else
                {
                    // An empty search text shows every row that passed the rules above.
                    if (string.IsNullOrEmpty(filterTxt))
                    {
                        row.Visible = true;
                        row.Height = -1;
                        continue;
                    }

                    // The fields are tried in this order until one contains the text,
                    // case-insensitively under the current culture; a missing field counts as no
                    // match (-1). Example: searching for 12 matches invoice number 4123 through
                    // Nummer.ToString() even when no name contains it.
                    var index = rechnung.Kunde?.Kundennummer?.IndexOf(filterTxt, StringComparison.CurrentCultureIgnoreCase) ?? -1;
                    if (index < 0)
                    {
                        index = rechnung.Kunde?.Name?.IndexOf(filterTxt, StringComparison.CurrentCultureIgnoreCase) ?? -1;
                    }
                    if (index < 0)
                    {
                        if (rechnung.Kunde?.IsDiverse ?? false)
                        {
                            index = (rechnung.Kunde?.Name + " (" + rechnung.DiverseRechnungsanschrift?.Anschrift?.AbwName + ")").IndexOf(filterTxt, StringComparison.CurrentCultureIgnoreCase);
                        }
                    }
                    if (index < 0)
                    {
                        index = rechnung.Nummer.ToString().IndexOf(filterTxt, StringComparison.CurrentCultureIgnoreCase);
                    }
                    if (index < 0)
                    {
                        // The amount is matched in two-decimal currency format, as Display shows
                        // it, so a currency symbol or decimal separator can be typed; a zero
                        // amount can still be found here although Display leaves its cell empty.
                        index = rechnung.Rechnungsbetrag.ToString("C2").IndexOf(filterTxt, StringComparison.CurrentCultureIgnoreCase);
                    }
                    if (index < 0)
                    {
                        // Dates use the dd.MM.yyyy text of the date boxes and the timestamps add
                        // HH:mm, so a typed day and month fragment also matches.
                        index = rechnung.Datum.ToString("dd.MM.yyyy").IndexOf(filterTxt, StringComparison.CurrentCultureIgnoreCase);
                    }
                    if (index < 0)
                    {
                        index = rechnung.ErstelltVon?.IndexOf(filterTxt, StringComparison.CurrentCultureIgnoreCase) ?? -1;
                    }
                    if (index < 0)
                    {
                        index = rechnung.GeaendertVon?.IndexOf(filterTxt, StringComparison.CurrentCultureIgnoreCase) ?? -1;
                    }
                    if (index < 0)
                    {
                        index = rechnung.DbData.ErstelltAm.ToString("dd.MM.yyyy HH:mm").IndexOf(filterTxt, StringComparison.CurrentCultureIgnoreCase);
                    }
                    if (index < 0)
                    {
                        index = rechnung.DbData.GeaendertAm.ToString("dd.MM.yyyy HH:mm").IndexOf(filterTxt, StringComparison.CurrentCultureIgnoreCase);
                    }

                    if (index < 0)
                    {
                        row.Visible = false;
                    }
                    else
                    {
                        row.Visible = true;
                        row.Height = -1;
                    }
                }
            }
        }

        /// <summary>
        /// Moves the cursor to the first visible invoice row, skipping the header and hidden rows;
        /// the last argument has the grid bring that row into view. If no row is visible the
        /// selection stays where it was.
        /// </summary>
        private void SelectFirstVisibleRow()
        {
            foreach (Row row in rechnungenGrid.Rows)
            {
                if (!row.Visible || row.UserData == null)
                {
                    continue;
                }

                rechnungenGrid.Select(row.Index, 0, true);
                break;
            }
        }

        private void refreshToolStripButton_Click(object sender, EventArgs e)
        {
            OnReloadRechnungen();
        }

        private void removeToolStripButton_Click(object sender, EventArgs e)
        {
            OnRemoveRechnung();
        }

        protected virtual void OnReloadRechnungen()
        {
            // Each raise passes this control as sender with empty arguments; subscribers use
            // SelectedRechnungBase for the current invoice.
            ReloadRechnungen?.Invoke(this, EventArgs.Empty);
        }

        protected virtual void OnCommitSelection()
        {
            CommitSelection?.Invoke(this, EventArgs.Empty);
        }

        protected virtual void OnRemoveRechnung()
        {
            RemoveRechnung?.Invoke(this, EventArgs.Empty);
        }

        private void filterEndgueltigToolStripButton_Click(object sender, EventArgs e)
        {
            // CheckOnClick has already flipped Checked when Click runs, so the filter sees the new
            // state; all five toggles run the same full filter call.
            SetGridFilter(searchPanel.Text, !filterEndgueltigToolStripButton.Checked, !filterVorlaeufigToolStripButton.Checked, !filterStorniertToolStripButton.Checked,
                !filterRechnungToolStripButton.Checked, !filterGutschriftToolStripButton.Checked, Fibu, Export, RgDatumVon, RgDatumBis);
        }

        private void filterVorlaeufigToolStripButton_Click(object sender, EventArgs e)
        {
            SetGridFilter(searchPanel.Text, !filterEndgueltigToolStripButton.Checked, !filterVorlaeufigToolStripButton.Checked, !filterStorniertToolStripButton.Checked,
                !filterRechnungToolStripButton.Checked, !filterGutschriftToolStripButton.Checked, Fibu, Export, RgDatumVon, RgDatumBis);
        }

        private void filterStorniertToolStripButton_Click(object sender, EventArgs e)
        {
            SetGridFilter(searchPanel.Text, !filterEndgueltigToolStripButton.Checked, !filterVorlaeufigToolStripButton.Checked, !filterStorniertToolStripButton.Checked,
                !filterRechnungToolStripButton.Checked, !filterGutschriftToolStripButton.Checked, Fibu, Export, RgDatumVon, RgDatumBis);
        }

        private void filterRechnungToolStripButton_Click(object sender, EventArgs e)
        {
            SetGridFilter(searchPanel.Text, !filterEndgueltigToolStripButton.Checked, !filterVorlaeufigToolStripButton.Checked, !filterStorniertToolStripButton.Checked,
                !filterRechnungToolStripButton.Checked, !filterGutschriftToolStripButton.Checked, Fibu, Export, RgDatumVon, RgDatumBis);
        }

        private void filterGutschriftToolStripButton_Click(object sender, EventArgs e)
        {
            SetGridFilter(searchPanel.Text, !filterEndgueltigToolStripButton.Checked, !filterVorlaeufigToolStripButton.Checked, !filterStorniertToolStripButton.Checked,
                !filterRechnungToolStripButton.Checked, !filterGutschriftToolStripButton.Checked, Fibu, Export, RgDatumVon, RgDatumBis);
        }

        /// <summary>
        /// Unlike UserBezogeneEinstellungen_PropertyChanged this leaves the date boxes alone, and
        /// ResetGridFilter reads the month count from the settings, not from the spinner.
        /// </summary>
        private void monateToolStripNumericUpDown_ValueChanged(object? sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(searchPanel.Text))
            {
                ResetGridFilter();
            }
            else
            {
                SetGridFilter(searchPanel.Text, !filterEndgueltigToolStripButton.Checked,
                    !filterVorlaeufigToolStripButton.Checked, !filterStorniertToolStripButton.Checked,
                    !filterRechnungToolStripButton.Checked, !filterGutschriftToolStripButton.Checked,
                    Fibu, Export, RgDatumVon, RgDatumBis);
            }
        }

        /// <summary>
        /// Prints exactly the rows now visible, in grid order, under a title of the client's number
        /// and name. The document and the preview dialog are disposed when the modal dialog closes,
        /// and any exception is shown to the user instead of propagating.
        /// </summary>
        private void printToolStripButton_Click(object sender, EventArgs e)
        {
            try
            {
                var rechnungen = GetShownRechnungen();

                using var dokument = RechnungsPrintManager.CreateRechnungsuebersicht(
                    $"{_runtimeEnvironment!.Mandant.Nummer} - {_runtimeEnvironment.Mandant.Bezeichnung}", rechnungen);
                using var previewDialog = new PreviewDialog(dokument);
                previewDialog.ShowDialog(this);
            }
            catch (Exception ex)
            {
                ExceptionHelper.ShowError(this, ex);
            }
        }

        /// <summary>
        /// The header row counts as visible but carries no invoice, so the type test is what keeps
        /// it out of the list.
        /// </summary>
        private List<RechnungBase> GetShownRechnungen()
        {
            var rechnungen = new List<RechnungBase>();
            foreach (Row row in rechnungenGrid.Rows)
            {
                if (!row.Visible)
                {
                    continue;
                }

                if (row.UserData is RechnungBase rechnung)
                {
                    rechnungen.Add(rechnung);
                }
            }

            return rechnungen;
        }

        private void vallaliaFibuFilterToolStripComboBox_SelectedIndexChanged(object? sender, EventArgs e)
        {
            SetGridFilter(searchPanel.Text, !filterEndgueltigToolStripButton.Checked,
                !filterVorlaeufigToolStripButton.Checked, !filterStorniertToolStripButton.Checked,
                !filterRechnungToolStripButton.Checked, !filterGutschriftToolStripButton.Checked,
                Fibu, Export, RgDatumVon, RgDatumBis);
        }

        private void exportFilterToolStripComboBox_SelectedIndexChanged(object? sender, EventArgs e)
        {
            SetGridFilter(searchPanel.Text, !filterEndgueltigToolStripButton.Checked,
                !filterVorlaeufigToolStripButton.Checked, !filterStorniertToolStripButton.Checked,
                !filterRechnungToolStripButton.Checked, !filterGutschriftToolStripButton.Checked,
                Fibu, Export, RgDatumVon, RgDatumBis);
        }

        /// <summary>
        /// Rewrites the von text as dd.MM.yyyy, or clears it when the parse gives MinValue or
        /// MaxValue, then filters with the value just parsed and the bis date from its box. Cancel
        /// is never set, so focus always leaves the box.
        /// </summary>
        private void vonDateToolStripTextBox_Validating(object? sender, CancelEventArgs e)
        {
            var rgDatumVon = vonDateToolStripTextBox.Text.ConvertTextToDateTime();
            if (rgDatumVon == DateTime.MinValue || rgDatumVon == DateTime.MaxValue)
            {
                vonDateToolStripTextBox.Text = null;
            }
            else
            {
                vonDateToolStripTextBox.Text = string.Format("{0:dd.MM.yyyy}", rgDatumVon);
            }

            SetGridFilter(searchPanel.Text, !filterEndgueltigToolStripButton.Checked,
                !filterVorlaeufigToolStripButton.Checked, !filterStorniertToolStripButton.Checked,
                !filterRechnungToolStripButton.Checked, !filterGutschriftToolStripButton.Checked,
                Fibu, Export, rgDatumVon, RgDatumBis);
        }

        private void bisDateToolStripTextBox_Validating(object? sender, CancelEventArgs e)
        {
            // Parses with true, as RgDatumBis does, so the value checked here matches what later
            // filters read from this box.
            var rgDatumBis = bisDateToolStripTextBox.Text.ConvertTextToDateTime(true);
            if (rgDatumBis == DateTime.MinValue || rgDatumBis == DateTime.MaxValue)
            {
                bisDateToolStripTextBox.Text = null;
            }
            else
            {
                bisDateToolStripTextBox.Text = string.Format("{0:dd.MM.yyyy}", rgDatumBis);
            }

            SetGridFilter(searchPanel.Text, !filterEndgueltigToolStripButton.Checked,
                !filterVorlaeufigToolStripButton.Checked, !filterStorniertToolStripButton.Checked,
                !filterRechnungToolStripButton.Checked, !filterGutschriftToolStripButton.Checked,
                Fibu, Export, RgDatumVon, rgDatumBis);
        }

        private void vonDateToolStripTextBox_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode != Keys.Return)
            {
                return;
            }

            // Return moves on to the bis box and selects its text; leaving the von box this way
            // fires its Validating, so Enter applies the typed date.
            bisDateToolStripTextBox.Focus();
            bisDateToolStripTextBox.SelectAll();
        }

        private void bisDateToolStripTextBox_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode != Keys.Return)
            {
                return;
            }

            // Return jumps back to von, which likewise fires Validating and applies the bis date.
            vonDateToolStripTextBox.Focus();
        }

        private void showProtocolToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // With no invoice under the cursor the menu item does nothing; otherwise the dialog
            // gets the invoice's database id.
            var rechnung = SelectedRechnungBase;

            if (rechnung == null)
            {
                return;
            }

            using var form = new ExportProtokolleDialog(_runtimeEnvironment!, rechnung.DbData.Id);
            form.ShowDialog(this);
        }

        #endregion Methods

        #region Nested Types

        /// <summary>
        /// Export combo values; the combo formats them through the converter named here, and Alle
        /// (0) adds no condition in SetGridFilter.
        /// </summary>
        [TypeConverter(typeof(Vallalia.ComponentModel.DescriptiveEnumConverter))]
        internal enum ExportFilter
        {
            [Description("Alle")]
            Alle = 0,

            [Description("bereits exportiert")]
            BereitsExportiert = 1,

            [Description("nicht exportiert")]
            NichtExportiert = 2,
        }

        /// <summary>
        /// BereitsVerbuchte keeps rows whose UebergabeFibuAm is set, NichtVerbuchte keeps those
        /// still at MinValue, and Alle keeps both.
        /// </summary>
        [TypeConverter(typeof(Vallalia.ComponentModel.DescriptiveEnumConverter))]
        internal enum VallaliaFibuFilter
        {
            [Description("Alle")]
            Alle = 0,

            [Description("bereits verbucht")]
            BereitsVerbuchte = 1,

            [Description("nicht gebucht")]
            NichtVerbuchte = 2,
        }

        #endregion Nested Types
    }
}
