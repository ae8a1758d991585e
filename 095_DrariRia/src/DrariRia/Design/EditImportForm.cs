/*
 * Dialog for editing how a contact and its mandants were imported: it shows the contact's address
 * code link and a grid with one row per mandant and firm, where firms are released and
 * prior-program numbers assigned. Database work stays off the UI thread: loading starts from
 * OnShown, the prior-program mandant list loads when a grid cell button is clicked, and saving
 * runs in its own worker, followed by a Task that moves changed mandant numbers in the archive.
 * The three workers share one progress handler, and RunningProcess keeps a second one from
 * starting while any is busy. All state lives in the ImportinformationenViewModel, which both
 * binding sources and the grid read.
 */
using C1.Win.C1FlexGrid;
using Vallalia;
using Vallalia.Common;
using Vallalia.ComponentModel;
using Vallalia.ComponentModel.Design;
using Vallalia.Data;
using Vallalia.Kanzlei;
using Vallalia.Kanzlei.NetArchivV2;
using Vallalia.Stamm;
using DrariRia.Firmenfreigabe;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace DrariRia.Design
{
    internal sealed partial class EditImportForm : PositionedForm
    {
        #region Fields
        /// <summary>
        /// Drive passed on to the view model, the address selector and the archive connection.
        /// </summary>
        private readonly string _laufwerk;
        private readonly ImportinformationenViewModel _importinformation;
        /// <summary>
        /// Grid column index of MandantennummerVorprogramm, looked up once by name so the edit
        /// check can compare against it.
        /// </summary>
        private readonly int _colMandantennummerVorprogramm;
        /// <summary>
        /// Created in the constructor, so Progress&lt;string&gt; posts ReportStatus calls from the
        /// Task.Run work back to the thread that built the form.
        /// </summary>
        private readonly IProgress<string> _reportStatus;
        #endregion

        #region Constructor
        public EditImportForm(string laufwerk, long personId, long mandantId)
        {
            InitializeComponent();

            this.Font = SystemFonts.MessageBoxFont;

            _laufwerk = laufwerk ?? throw new ArgumentNullException("laufwerk");

            // At least one id must be positive; when both are, the person id wins and the mandant
            // id is ignored.
            if (personId <= 0 && mandantId <= 0)
                throw new ArgumentException("personId");

            if (personId > 0)
                _importinformation = new ImportinformationenViewModel(laufwerk, personId, 0);
            else if (mandantId > 0)
                _importinformation = new ImportinformationenViewModel(laufwerk, 0, mandantId);

            _colMandantennummerVorprogramm = mdimportGrid.Cols["MandantennummerVorprogramm"].Index;

            // Maps the value 0 to an empty string, so rows without a prior-program number show a
            // blank cell instead of 0.
            mdimportGrid.Cols[_colMandantennummerVorprogramm].DataMap = new Dictionary<int, string> { { 0, String.Empty } };

            _reportStatus = new Progress<string>(ReportStatus);
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);

            // Loading starts only once the form is visible, so the dialog appears first and the
            // progress bar shows while data loads.
            loadDataBackgroundWorker.RunWorkerAsync();
        }
        #endregion

        #region Properties
        internal bool Saved => _importinformation.Saved;

        /// <summary>
        /// Guard for the click handlers: RunWorkerAsync throws InvalidOperationException on a busy
        /// worker, and a save must not overlap a load.
        /// </summary>
        private bool RunningProcess =>
            loadAccessMandantenBackgroundWorker.IsBusy ||
            loadDataBackgroundWorker.IsBusy ||
            saveBackgroundWorker.IsBusy;
        #endregion

        #region Business methods
        /// <summary>
        /// True disables the buttons and the grid while the archive update runs; Cancel is disabled
        /// too, so the dialog is not left mid-update.
        /// </summary>
        private void SetLoadingState(bool b)
        {
            saveButton.Enabled = !b;
            selAdresseButton.Enabled = !b;
            abbrechenButton.Enabled = !b;
            mdimportGrid.Enabled = !b;
        }
        #endregion

        #region Background worker: Loaddata
        private void loadDataBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Percent 1 shows the progress bar in pg_ProgressChanged; the closing report with 0
            // and null hides the bar and the status label.
            loadDataBackgroundWorker.ReportProgress(1, "Daten werden geladen...");
            _importinformation.LoadRequiredData();
            loadDataBackgroundWorker.ReportProgress(0, null);
        }
        private void loadDataBackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // An exception skips the final progress report in DoWork, so the indicators are hidden
            // here by calling the handler directly.
            if (e.Error != null)
            {
                pg_ProgressChanged(this, new ProgressChangedEventArgs(0, null));
                ExceptionHandler.Show(this, e.Error);
            }

            // Binding happens even after an error, so the form shows whatever the view model
            // managed to load.
            importinformationBindingSource.DataSource = _importinformation;
            mdimportGrid.DataSource = _importinformation.MandantenImportinformationen;
        }
        #endregion

        #region Background worker: LoadAccessMandanten
        private void loadAccessMandantenBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            loadAccessMandantenBackgroundWorker.ReportProgress(1, "Mandanten Vorprogramm werden geladen...");

            var data = e.Argument as MandantImportFreigabe;

            // The list is loaded from the Access database only on the first click;
            // LoadAccessMandanten appends, so later clicks reuse it.
            if (_importinformation.AccessMandanten.Count == 0)
                _importinformation.LoadAccessMandanten();

            // Passes the clicked row through to the completion handler, which opens the selection
            // dialog on the UI thread.
            e.Result = data;

            loadAccessMandantenBackgroundWorker.ReportProgress(0, null);
        }
        private void loadAccessMandantenBackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                pg_ProgressChanged(this, new ProgressChangedEventArgs(0, null));
                ExceptionHandler.Show(this, e.Error);
                return;
            }

            var mandant = e.Result as MandantImportFreigabe;

            if (mandant != null)
            {
                // The current number preselects the entry in the selector; 0 means the row has
                // none.
                uint mdnr = (uint)mandant.MandantennummerVorprogramm;

                if (MandantSelector.ShowDialog(this, _importinformation.AccessMandanten, false, ref mdnr))
                {
                    // Goes through the row's setter, which also sets the mandant number, the firm
                    // link number and the release.
                    mandant.MandantennummerVorprogramm = (int)mdnr;
                    // This throws InvalidOperationException when the chosen client has no address
                    // code. The row's number has already been assigned by then and stays.
                    try
                    {
                        _importinformation.SetAdresscodeFromMandant((int)mdnr);
                    }
                    catch (InvalidOperationException ex)
                    {
                        ExceptionHandler.Show(this, ex);
                    }
                    // Repaints so the row's changed cells show.
                    mdimportGrid.Invalidate();
                }
            }
        }
        #endregion

        #region Background worker: Save
        private void saveBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            saveBackgroundWorker.ReportProgress(1, "Importinformationen werden gespeichert...");

            // Validation errors come back as text; Save runs only when that text is empty.
            _importinformation.ValidateAndSave(out string errorText);
            e.Result = errorText;

            saveBackgroundWorker.ReportProgress(0, null);
        }
        private async void saveBackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                pg_ProgressChanged(this, new ProgressChangedEventArgs(0, null));
                ExceptionHandler.Show(this, e.Error);
                return;
            }

            var errorText = e.Result as string;

            // Empty text means validation passed and the database save committed; the archive then
            // moves the changed numbers before the dialog closes.
            if (String.IsNullOrEmpty(errorText))
            {
                try
                {
                    SetLoadingState(true);

                    // Awaiting frees the UI thread; status updates arrive through _reportStatus.
                    await UpdateNetarchivAndPortalAsync();
                }
                catch (Exception ex)
                {
                    _reportStatus.Report(null);
                    ExceptionHandler.Show(this, ex);
                }
                finally
                {
                    SetLoadingState(false);
                }

                // Closes even when the archive update failed, because the database changes are
                // already committed.
                Close();
            }
            else
                MessageBox.Show(this, errorText, "Speichern", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
        #endregion

        #region vallalia.netarchiv and vallalia.portal
        private async Task UpdateNetarchivAndPortalAsync()
        {
            await Task.Run(UpdateNetarchivAndPortal);
        }
        private void UpdateNetarchivAndPortal()
        {
            // Keys are the old numbers and values the new ones, e.g. an entry 1000 to 2000 moves
            // mandant 1000 to 2000.
            Dictionary<int, int> changedMandantennummer = _importinformation.GetChangedMandantennummer();

            using (var netarchiv = new VallaliaNetArchiv(_laufwerk))
            {
                foreach (var change in changedMandantennummer)
                {
                    _reportStatus.Report($"Umzug der Mandantennummer {change.Key} zu {change.Value} im vallalia.netarchiv und vallalia.portal");
                    netarchiv.ChangeMandant((uint)change.Key, (uint)change.Value);
                }
            }

            _reportStatus.Report(null);
        }
        #endregion

        #region Backgroundworkers shared
        /// <summary>
        /// Shared by all three workers: a positive percent shows the bar, and a null or empty state
        /// hides the label.
        /// </summary>
        private void pg_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            progressBar.Visible = e.ProgressPercentage > 0;
            string status = (string)e.UserState;
            statusLabel.Visible = !string.IsNullOrEmpty(status);
            statusLabel.Text = status;
        }
        /// <summary>
        /// Unlike pg_ProgressChanged, the bar follows the text, so Report(null) hides both.
        /// </summary>
        private void ReportStatus(string status)
        {
            progressBar.Visible = !String.IsNullOrEmpty(status);
            statusLabel.Visible = !String.IsNullOrEmpty(status);
            statusLabel.Text = status;
        }
        #endregion

        #region GridEvents
        private void mdimportGrid_AfterDataRefresh(object sender, ListChangedEventArgs e)
        {
            // Hides column 0 and rebuilds the grouping after a reload or an item edit; group nodes
            // by column 0 are added only when more than one distinct mandant is listed.
            if (e.ListChangedType == ListChangedType.Reset ||
                e.ListChangedType == ListChangedType.ItemChanged)
            {
                mdimportGrid.Cols[0].Width = 0;
                mdimportGrid.Subtotal(AggregateEnum.Clear);

                if (_importinformation?.MandantenCount > 1)
                    mdimportGrid.Subtotal(AggregateEnum.None, 0, 0, 0);
            }
        }
        private void mdimportGrid_BeforeEdit(object sender, RowColEventArgs e)
        {
            // Only the prior-program number column is restricted; other columns stay editable.
            if (e.Row < 0 || e.Col != _colMandantennummerVorprogramm)
                return;

            if (!(mdimportGrid.Rows[e.Row].DataSource is MandantImportFreigabe datasource))
            {
                e.Cancel = true;
                return;
            }

            // The number can only be typed in rows of the standard firm; other firms' rows are
            // read-only in that column.
            if (datasource.FirmaId != _importinformation.StandardFirmaId)
                e.Cancel = true;
        }
        private void mdimportGrid_CellButtonClick(object sender, RowColEventArgs e)
        {
            // Any busy worker blocks the click, so the selector cannot be opened twice.
            if (RunningProcess)
                return;

            if (!(mdimportGrid.Rows[e.Row].DataSource is MandantImportFreigabe data))
                return;

            loadAccessMandantenBackgroundWorker.RunWorkerAsync(data);
        }
        #endregion

        #region Zusätzliche UserInterface-Events
        private void PrepairGridData()
        {
            // Strikes through rows of deleted firms; such rows are only present while the toggle
            // shows them.
            foreach (Row gr in mdimportGrid.Rows)
            {
                MandantImportFreigabe data = gr.DataSource as MandantImportFreigabe;

                if (data != null && data.FirmaGeloescht)
                    gr.StyleNew.Font = new Font(gr.StyleNew.Font, FontStyle.Strikeout);
            }
        }
        private void showDeletedFirmsToolStripButton_Click(object sender, EventArgs e)
        {
            // Checked shows deleted firms by removing the filter; unchecked reapplies it.
            _importinformation.GeloeschteFirmenVisible = showDeletedFirmsToolStripButton.Checked;
            PrepairGridData();
        }
        private void selAdresseButton_Click(object sender, EventArgs e)
        {
            if (RunningProcess)
                return;
            // Takes the chosen address's code and mandant number for the contact and for the
            // standard-firm rows.
            if (AdressenSelector.ShowDialog<Adresse>(this, _laufwerk, 0, 0, null, out Adresse selectedAdresse))
                _importinformation.SetPersonImportinformation(selectedAdresse.Adresscode, (int)selectedAdresse.Mandantennummer);

            // Refreshes the bound text boxes even when the dialog was cancelled.
            importinformationBindingSource.ResetBindings(false);
            mdimportGrid.Invalidate();
        }
        private void delAdrButton_Click(object sender, EventArgs e)
        {
            if (RunningProcess)
                return;
            // Deletes the stored link in the database at once, not at Save, so Cancel does not
            // bring it back.
            _importinformation.DeleteAdressverknuepfung();
            importinformationBindingSource.ResetBindings(false);
            mdimportGrid.Invalidate();
        }
        private void saveButton_Click(object sender, EventArgs e)
        {
            if (RunningProcess)
                return;

            // Checks the rows' IDataErrorInfo texts first, e.g. a released firm with number 0,
            // before any database work.
            if (_importinformation.HasMandantenImportinformationenErrors)
            {
                MessageBox.Show(this, "Bitte überprüfen Sie Ihre Angaben.", "Mandantenimportinformationen fehlerhaft", MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
                return;
            }

            saveBackgroundWorker.RunWorkerAsync();
        }
        #endregion
    }
}
