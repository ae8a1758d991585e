/*
 * Shows the current Mandant's invoices from the past year and books the ticked ones into the Fibu,
 * doing both the loading and the booking on background workers. OnShown starts the load worker,
 * and its completion handler fills _invoices, preselects invoices that still need transfer, and
 * calls Display to build the grid. _selected holds the invoices ticked for booking; every check
 * handler keeps it in step with the Selected column and re-enables the booking button from its
 * count. Clicking the booking button passes a copy of _selected to the booking worker, whose
 * completion shows either the errors or a success message and then reloads. Both workers report to
 * bw_ProgressChanged, where a progress value of -1 hides the progress bar.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using Vallalia.Data;
using Vallalia.Data.Faktura;
using Vallalia.Data.Faktura.Models;
using Vallalia.Data.Faktura.Repositories;
using Vallalia.FakturaLib.Properties;

namespace Vallalia.FakturaLib.Dialogs
{
    using EventArgs = System.EventArgs;
    internal sealed partial class FibuTransferDialog : Vallalia.Common.PositionedForm
    {     
        /// <summary>
        /// Supplies the Mandant id, the Wirtschaftsjahr lookup and the help viewer; the constructor
        /// rejects null.
        /// </summary>
        private readonly RuntimeEnvironment _runtimeEnvironment;

        /// <summary>
        /// Column indices are looked up once by name, so these names must match the columns in the
        /// grid's ColumnInfo resource.
        /// </summary>
        private readonly int _colSelected;
        private readonly int _colRechnungsnummer;
        private readonly int _colKunde;
        private readonly int _colKdnr;
        private readonly int _colRgDatum;
        private readonly int _colErstelltAm;
        private readonly int _colErstelltVon;
        private readonly int _colGeaendertAm;
        private readonly int _colGeaendertVon;

        /// <summary>
        /// _selected holds the invoices ticked for booking, while _invoices holds the full result
        /// of the last load, which Display filters.
        /// </summary>
        private readonly List<RechnungBase> _selected;
        private readonly List<RechnungBase> _invoices;

        public FibuTransferDialog(RuntimeEnvironment runtimeEnvironment)
        {
            InitializeComponent();

            //den Font der message box ermitteln und für das Form verwenden
            this.Font = SystemFonts.MessageBoxFont;
            _runtimeEnvironment = runtimeEnvironment ?? throw new ArgumentNullException(nameof(runtimeEnvironment));

            _colSelected = rechnungenGrid.Cols["Selected"].Index;
            _colRechnungsnummer = rechnungenGrid.Cols["Rechnungsnummer"].Index;
            _colKunde = rechnungenGrid.Cols["Kunde"].Index;
            _colKdnr = rechnungenGrid.Cols["KdNr"].Index;
            _colRgDatum = rechnungenGrid.Cols["RgDatum"].Index;
            _colErstelltAm = rechnungenGrid.Cols["ErstelltAm"].Index;
            _colErstelltVon = rechnungenGrid.Cols["ErstelltVon"].Index;
            _colGeaendertAm = rechnungenGrid.Cols["GeaendertAm"].Index;
            _colGeaendertVon = rechnungenGrid.Cols["GeaendertVon"].Index;

            _selected = new List<RechnungBase>();
            _invoices = new List<RechnungBase>();

        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);

            bookingButton.Enabled = false;
            noneInvoiceVisualStylePanel.Visible = false;

            // Loading starts only after the form is shown, so the dialog is visible while the
            // worker runs; the button stays disabled until the load finishes.
            loadBackgroundWorker.RunWorkerAsync();
        }


        #region private Methoden

        private void loadBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            loadBackgroundWorker.ReportProgress(0, "Rechnungen werden ermittelt...");

            using (var rechnungRepository = DataFactoryRegistrar.ResolveRepository<IRechnungRepository>())
            {
                //Rechnungen der letzten 12 Monate ab dem aktuellem Monat
                e.Result = rechnungRepository.LoadRechnungen(_runtimeEnvironment.Mandant.Id, false, false, DateTime.Now.AddYears(-1),
                    DateTime.MaxValue, null, true, null);
            }

            // Sending -1 with an empty message hides both the progress bar and the status label.
            loadBackgroundWorker.ReportProgress(-1, string.Empty);
        }

        private void loadBackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            //ggf. Fehler ausgeben
            if (e.Error != null)
            {
                // Returns before the lists are touched, so the grid keeps its previous rows and
                // the booking button keeps its state.
                ExceptionHelper.ShowError(this, e.Error);
                return;
            }

            //das Ergebnis umkopieren
            _invoices.Clear();
            _invoices.AddRange((List<RechnungBase>)e.Result);

            _selected.Clear();
            foreach (var r in _invoices)
            {
                // Preselects an invoice that was never handed to the Fibu and never exported, and
                // also a cancelled invoice whose cancellation has not been transferred, even if
                // the original invoice was.
                if ((r.UebergabeFibuAm == DateTime.MinValue && r.ExportiertAm == DateTime.MinValue) ||
                    (r.Storniert && r.StorniertUebergabeFibuAm == DateTime.MinValue))
                    _selected.Add(r);
            }

            // Rebuilds the grid with already transferred invoices hidden; each check cell is read
            // from _selected.
            Display(false);

            bookingButton.Enabled = _selected.Count > 0;
            // The hint is shown when nothing is selected, not when the grid is empty.
            noneInvoiceVisualStylePanel.Visible = _selected.Count == 0;

        }


        private void Display(bool showExported)
        {
            rechnungenGrid.Redraw = false;
            // Cutting the row count back to the fixed rows removes every data row but keeps the
            // header; Redraw stays off until the rebuild is done.
            rechnungenGrid.Rows.Count = rechnungenGrid.Rows.Fixed;

            foreach (var rg in _invoices)
            {
                // Deleted invoices never appear. A transferred invoice that is not cancelled
                // appears only when showExported is true, and a cancelled invoice whose
                // cancellation has been transferred never appears.
                if (rg.DbData.Geloescht)
                    continue;

                if (rg.UebergabeFibuAm > DateTime.MinValue && !showExported && !rg.Storniert)
                    continue;

                if (rg.Storniert && rg.StorniertUebergabeFibuAm > DateTime.MinValue)
                    continue;


                Row row = rechnungenGrid.Rows.Add();
                // UserData links the row back to its invoice; every check handler reads it and
                // skips rows that have none.
                row.UserData = rg;

                row[_colSelected] = _selected.Contains(rg);
                row[_colRechnungsnummer] = rg.Nummer;
                // For a diverse customer, the alternate address name is added in parentheses after
                // the customer name.
                if (rg.Kunde?.IsDiverse == true)
                    row[_colKunde] = $"{rg.Kunde?.Name} ({rg.DiverseRechnungsanschrift?.Anschrift?.AbwName})";
                else
                    row[_colKunde] = rg.Kunde?.Name;
                row[_colKdnr] = rg.Kunde?.Kundennummer;

                row[_colRgDatum] = rg.Datum;
                row[_colErstelltAm] = rg.DbData.ErstelltAm;
                row[_colErstelltVon] = rg.ErstelltVon;
                row[_colGeaendertAm] = rg.DbData.GeaendertAm;
                row[_colGeaendertVon] = rg.GeaendertVon;


                // Cancelled invoices get the storno icon and a red tint, final ones get a lock
                // icon with no tint, and all others get a green tint.
                if (rg.Storniert)
                {
                    rechnungenGrid.SetCellImage(row.Index, _colSelected, Resources.storno);
                    row.StyleNew.BackColor = Color.FromArgb(255, 240, 240);
                }
                else if (rg.Endgueltig)
                {
                    rechnungenGrid.SetCellImage(row.Index, _colSelected, Resources._2608_GoldLock_16x16);
                }
                else
                {
                    rechnungenGrid.SetCellImage(row.Index, _colSelected, Resources.v_16x16);
                    row.StyleNew.BackColor = Color.FromArgb(236, 255, 229);
                }
            }

            // Fits the columns from Rechnungsnummer to GeaendertAm, adding 10 pixels of extra
            // space.
            rechnungenGrid.AutoSizeCols(_colRechnungsnummer, _colGeaendertAm, 10);
            rechnungenGrid.Redraw = true;

        }


        private void CheckAllRechnungen(bool b)
        {
            // Rebuilds the selection from the rows currently in the grid, so invoices hidden by
            // the filter are never included.
            _selected.Clear();

            foreach (Row row in rechnungenGrid.Rows)
            {
                var rg = row.UserData as RechnungBase;
                if (rg == null)
                    continue;

                rechnungenGrid.SetData(row.Index, _colSelected, b);

                if (b)
                    _selected.Add(rg);
            }

            bookingButton.Enabled = _selected.Count > 0;
        }


        private void bookingBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            bookingBackgroundWorker.ReportProgress(0, "Rechnungen werden verbucht...");

            using (IRechnungRepository rechnungRepository = DataFactoryRegistrar.ResolveRepository<IRechnungRepository>())
            {
                //Rechnungen verbuchen
                e.Result = rechnungRepository.VerbucheRechnungen(_runtimeEnvironment.Mandant, (List<RechnungBase>)e.Argument,
                    _runtimeEnvironment.Mandant.FindWirtschaftsjahr(DateTime.Now));
            }

            bookingBackgroundWorker.ReportProgress(-1, string.Empty);
        }

        private void bookingBackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {

            // Hides the empty hint first so it does not show over the grid during the reload
            // below.
            noneInvoiceVisualStylePanel.Visible = false;

            //ggf. Fehler ausgeben
            if (e.Error != null)
            {
                ExceptionHelper.ShowError(this, e.Error);
                // After an error, reloads the list from the repository; the load completion then
                // sets the button and the selection again.
                loadBackgroundWorker.RunWorkerAsync();
            }
            else
            {
                var fehler = (Dictionary<int, Rechnungsfehler>)e.Result;

                // The result maps an int key to an error. When it is not empty, the grid is not
                // reloaded and the button is re-enabled, so the same selection can be booked
                // again.
                if (fehler != null && fehler.Count > 0)
                {
                    using (var form = new RechnungsfehlerDialog(fehler,
                        "Buchungsfehler beim verbuchen von Rechnungen.", "Fibu-Transfer"))
                        form.ShowDialog(this);

                    bookingButton.Enabled = true;
                }
                else
                {
                    MessageBox.Show(this, "Die Rechnungen wurden erfolgreich verbucht.", "Buchen",
                        MessageBoxButtons.OK, MessageBoxIcon.Information);
                    loadBackgroundWorker.RunWorkerAsync();
                }
            }
        }


        private void bw_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // A negative percentage hides the bar, and an empty message hides the label.
            progressBar.Visible = e.ProgressPercentage >= 0;
            string message = (string)e.UserState;

            statusLabel.Text = message;
            statusLabel.Visible = !string.IsNullOrEmpty(message);
        }

        #endregion

        #region Event Handler
        private void bookingButton_Click(object sender, EventArgs e)
        {
            bookingButton.Enabled = false;
            // Passes a copy, so check handlers that change _selected while the booking runs do not
            // alter the list being booked.
            bookingBackgroundWorker.RunWorkerAsync(new List<RechnungBase>(_selected));
        }

        private void rechnungenGrid_AfterEdit(object sender, RowColEventArgs e)
        {
            // Reacts only to edits of the Selected column on rows that carry an invoice, and
            // applies the new bool value to _selected.
            if (e.Row < 0)
                return;

            if (e.Col != _colSelected)
                return;

            var row = rechnungenGrid.Rows[e.Row];
            var invoice = row.UserData as RechnungBase;
            if (invoice == null)
                return;

            if ((bool)rechnungenGrid.GetData(e.Row, e.Col))
            {
                if (!_selected.Contains(invoice))
                    _selected.Add(invoice);
            }
            else
            {
                _selected.Remove(invoice);
            }

            bookingButton.Enabled = _selected.Count > 0;
        }

        private void selectAllToolStripButton_Click(object sender, EventArgs e)
        {
            CheckAllRechnungen(true);
        }

        private void selectNoneToolStripButton_Click(object sender, EventArgs e)
        {
            CheckAllRechnungen(false);
        }

        private void bookingArchiveToolStripButton_Click(object sender, EventArgs e)
        {
            using (var dlg = new FibuProtokolleDialog(_runtimeEnvironment, null))
                dlg.ShowDialog(this);
        }

        private void selectionContextMenuStrip_SelectionItemClicked(object sender, Vallalia.Common.Controls.SelectionItemClickedEventArgs e)
        {
            var g = e.SourceControl as C1.Win.C1FlexGrid.C1FlexGrid;
            if (g == null)
                return;

            if (e.Action == Common.Controls.CheckActions.Check)
            {
                CheckAllRechnungen(true);
                return;
            }

            if (e.Action == Common.Controls.CheckActions.Uncheck)
            {
                CheckAllRechnungen(false);
                return;
            }

            // Clamps the start row at 0 and walks the selected row range; header rows have no
            // invoice and are skipped.
            for (int r = Math.Max(g.Selection.r1, 0); r <= g.Selection.r2; r++)
            {
                var invoice = g.Rows[r].UserData as RechnungBase;
                if (invoice == null)
                    continue;

                if (e.Action == Common.Controls.CheckActions.CheckSelected)
                {
                    if (!_selected.Contains(invoice))
                        _selected.Add(invoice);
                    // Ticks the row and adds its invoice to _selected, skipping the add when it is
                    // already there so duplicates are avoided.
                    g.SetData(r, _colSelected, true);
                }

                if (e.Action == Common.Controls.CheckActions.UncheckSelected)
                {
                    if (_selected.Contains(invoice))
                        _selected.Remove(invoice);
                    g.SetData(r, _colSelected, false);
                }
            }

            bookingButton.Enabled = _selected.Count > 0;
        }

        private void FibuTransferDialog_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            if (!hlpevent.Handled)
            {
                // Opens help topic "1002" unless another handler has already dealt with the
                // request.
                _runtimeEnvironment?.ShowHelp(this, HelpNavigator.TopicId, "1002");
            }
        }

        private void hideExportedOnceToolStripButton_Click(object sender, EventArgs e)
        {
            // Switching the filter clears the selection, so after the rebuild no row is ticked and
            // the booking button ends up disabled.
            _selected.Clear();

            if (hideExportedOnceToolStripButton.Checked)
            {
                // The button text describes what the next click will do.
                hideExportedOnceToolStripButton.Text = "Bereits exportierte ausblenden";
                Display(true);
            }
            else
            {
                hideExportedOnceToolStripButton.Text = "Bereits exportierte einblenden";
                Display(false);
            }

            // Rows.Count of 1 means only the header row is left, so the hint is shown.
            noneInvoiceVisualStylePanel.Visible = rechnungenGrid.Rows.Count == 1;
            bookingButton.Enabled = _selected.Count > 0;
        }

        #endregion

    }
}
