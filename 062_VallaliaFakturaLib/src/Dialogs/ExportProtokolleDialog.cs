/*
 * Shows the export protocols of the current Mandant, or of one invoice, and previews the selected
 * protocol document. After the window is shown, loadBackgroundWorker reads the entries from the
 * repository, sorts them and hands them to the UI thread, which fills _exportEntries and the grid.
 * Each grid row keeps its ExportEntry in UserData. On selection, a second worker downloads the
 * document into a temp file whose path is cached on the entry, and the preview box shows it. The
 * lower panel shows the entry's Dxso status and protocol entries, which a toolbar button can
 * refresh and persist. Selection changes are blocked while either worker runs, and on closing the
 * downloaded temp files are handed to TempFileManager.
 */
using C1.Win.C1FlexGrid;
using Vallalia.ApplicationServices;
using Vallalia.Common;
using Vallalia.ComponentModel;
using Vallalia.Data;
using Vallalia.Data.Faktura.Models;
using Vallalia.Data.Faktura.Repositories;
using Vallalia.Diagnostics;
using Vallalia.FakturaLib.Controls.Grid;
using Vallalia.FakturaLib.Models;
using Vallalia.IO;
using Vallalia.ObjectModel;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Path = System.IO.Path;
using File = System.IO.File;

namespace Vallalia.FakturaLib.Dialogs
{
    using EventArgs = System.EventArgs;
    internal sealed partial class ExportProtokolleDialog : PositionedForm
    {
        /// <summary>
        /// Passed unchanged as the filter argument of LoadExportprotokolle.
        /// </summary>
        private readonly long? _rechnungBaseId;
        private readonly RuntimeEnvironment _runtimeEnvironment;

        /// <summary>
        /// Column indexes are looked up by name once in the constructor, so the grid's ColumnInfo
        /// resource must contain columns named "Exportdatum" and "Schnittstelle". Display writes
        /// cells through these indexes.
        /// </summary>
        private readonly int _colExportdatum;
        private readonly int _colSchnittstelle;

        /// <summary>
        /// Changed only on the UI thread in the load completion handler. The grid rows hold
        /// references to these same objects, so a Protokollpfad set by the download worker is seen
        /// by the selection, save and closing code.
        /// </summary>
        private readonly List<ExportEntry> _exportEntries;

        /// <summary>
        /// Konstruktor
        /// </summary>
        /// <param name="runtimeEnvironment">Die Laufzeitumgebung f¸r die ein Exportprotokoll angezeigt werden soll.</param>
        /// <param name="rechnungBaseId">Der Id der Rechnung, f¸r die die Exportprotokolle angezeigt werden sollen. Mit null werden alle Exportprotokolle des aktuellen Mandanten angezeigt.</param>
        public ExportProtokolleDialog(RuntimeEnvironment runtimeEnvironment, long? rechnungBaseId)
        {
            InitializeComponent();

            // The font is set after InitializeComponent. The header labels are then given a bold
            // variant of the same font, replacing the fixed font the designer assigned.
            Font = SystemFonts.MessageBoxFont;
            Icon = Properties.Resources.ArchivIco;

            _runtimeEnvironment = runtimeEnvironment ?? throw new ArgumentNullException(nameof(runtimeEnvironment));
            _rechnungBaseId = rechnungBaseId;

            protokolleHeaderLabel.Font = new Font(SystemFonts.MessageBoxFont, FontStyle.Bold);
            dokumentevorschauHeaderLabel.Font = new Font(SystemFonts.MessageBoxFont, FontStyle.Bold);

            _colExportdatum = protokollGrid.Cols["Exportdatum"].Index;
            _colSchnittstelle = protokollGrid.Cols["Schnittstelle"].Index;

            _exportEntries = new List<ExportEntry>();
        }

        /// <summary>
        /// Ermittelt, ob u.U. noch ein Hintergrundprozess ausgef¸hrt wird.
        /// </summary>
        private bool AnyProcessRunning
        {
            // True while either worker is busy. Used to block selection changes and to avoid
            // calling RunWorkerAsync on a worker that is still running, which BackgroundWorker
            // rejects with an InvalidOperationException.
            get
            {
                if (loadBackgroundWorker.IsBusy)
                    return true;

                if (loadprotokollBackgroundWorker.IsBusy)
                    return true;

                return false;
            }
        }

        /// <summary>
        /// Ruft den ausgew‰hlten Exportdatensatz ab.
        /// </summary>
        private ExportEntry SelectedExportEntry
        {
            get
            {
                // Row 0 is the fixed header row. A value of 0 or less means no data row is
                // selected, and the property returns null.
                if (protokollGrid.Row <= 0) return null;

                return protokollGrid.Rows[protokollGrid.Row].UserData as ExportEntry;
            }
        }


        /// <summary>
        /// Beginnt den Ladevorgang nachdem das Fenster angezeigt wurde.
        /// </summary>
        /// <param name="e">EventArgs.</param>
        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);

            // Loading starts only here, so the window is already visible while the repository
            // query runs.
            loadBackgroundWorker.RunWorkerAsync();
        }

        /// <summary>
        /// User die Datei des Exportprotokolls auf, die f¸r die Vorschau ¸bergeben wurden.
        /// </summary>
        /// <param name="e">CancelEventArgs.</param>
        protected override void OnClosing(CancelEventArgs e)
        {
            base.OnClosing(e);

            // Entries that were never previewed have no Protokollpfad. File.Exists returns false
            // for null, so those entries are skipped.
            foreach (var exportEntry in _exportEntries)
            {
                if (File.Exists(exportEntry.Protokollpfad))
                {
                    TempFileManager.AddTempFile(exportEntry.Protokollpfad);
                }
            }
        }

        /// <summary>
        /// Zeigt die Daten in der Oberfl‰che an.
        /// </summary>
        private void Display()
        {
            // Redraw is turned off while rows are added, so the grid repaints once instead of once
            // per row.
            protokollGrid.Redraw = false;
            // Removes all data rows and keeps only the fixed header row.
            protokollGrid.Rows.Count = protokollGrid.Rows.Fixed;

            foreach (ExportEntry entry in _exportEntries)
            {
                Row row = protokollGrid.Rows.Add();
                row[_colExportdatum] = entry.Datum;
                row[_colSchnittstelle] = entry.Art;
                // SelectedExportEntry, protokollGrid_SelChange and saveToolStripButton_Click all
                // find the entry through this UserData link.
                row.UserData = entry;
            }
            protokollGrid.Redraw = true;
        }

        /// <summary>
        /// Lädt die Exportprotokolle im Hintergrund, absteigend nach Datum sortiert.
        /// </summary>
        /// <param name="sender">Quelle des Events.</param>
        /// <param name="e">DoWorkEventArgs.</param>
        private void loadBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // ReportProgress runs status_ProgressChanged on the UI thread. A value of 0 shows the
            // marquee bar and the text, and -1 with an empty string hides both.
            loadBackgroundWorker.ReportProgress(0, "Exportprotokolle werden ermittelt...");

            using (IRechnungRepository repository = DataFactoryRegistrar.ResolveRepository<IRechnungRepository>())
            {
                var entries = new List<ExportEntry>(repository.LoadExportprotokolle(_runtimeEnvironment.Mandant.Id, _rechnungBaseId));
                // Negating the comparison sorts the entries by Datum in descending order, so when
                // x is older than y the result is positive and y comes first. The newest entry is
                // therefore the first data row.
                entries.Sort((x, y) => x.Datum.CompareTo(y.Datum)*-1);
                e.Result = entries;
            }

            // This line is not reached when the repository throws, so the completion handler
            // clears the status itself.
            loadBackgroundWorker.ReportProgress(-1, string.Empty);
        }

        /// <summary>
        /// Übernimmt die geladenen Exportprotokolle und zeigt sie an.
        /// </summary>
        /// <param name="sender">Quelle des Events.</param>
        /// <param name="e">RunWorkerCompletedEventArgs.</param>
        private void loadBackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                // Clears the status that DoWork left visible when it failed. In this case the
                // existing entries and grid rows stay unchanged.
                status_ProgressChanged(this, new ProgressChangedEventArgs(-1, string.Empty));
                ExceptionHelper.ShowError(this, e.Error);
                return;
            }

            _exportEntries.Clear();
            _exportEntries.AddRange((List<ExportEntry>)e.Result);

            // The info panel is shown only when the query returned no entries.
            noneExportentryVisualStylePanel.Visible = _exportEntries.Count == 0;

            Display();

            // Called directly so the preview and the Dxso panel match the current row after
            // reloading. When there are no data rows, the handler falls through to clearing the
            // preview.
            protokollGrid_SelChange(this, EventArgs.Empty);
        }

        /// <summary>
        /// Hintergrundarbeit f¸r das Laden des Dokumentinhalts.
        /// </summary>
        /// <param name="sender">Quelle des Events.</param>
        /// <param name="e">DoWorkEventArgs.</param>
        private void loadprotokollBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            loadprotokollBackgroundWorker.ReportProgress(0, "Protokoll wird für die Vorschau geladen...");

            // With a null argument nothing is downloaded and e.Result stays null, so the
            // completion handler shows nothing.
            var exportEntry = e.Argument as ExportEntry;
            
            if (exportEntry != null)
            {
                // Each download gets a new temp file name, which keeps the extension of the stored
                // file name. The path is stored on the entry, so later selections reuse the file
                // instead of downloading it again.
                exportEntry.Protokollpfad = Path.Combine(Path.GetTempPath(), Vallalia.IO.Path.CreateTempFileName(Path.GetTempPath(), "Exportprotokoll", Path.GetExtension(exportEntry.ProtokollDateiname)));

                using (IRechnungRepository repository = DataFactoryRegistrar.ResolveRepository<IRechnungRepository>())
                {
                    try
                    {
                        using (var stream = repository.LoadDokumentContent(_runtimeEnvironment.Mandant.Id, exportEntry.ProtokollId))
                        {
                            using (var fileStream = File.Create(exportEntry.Protokollpfad))
                            {
                                stream.CopyTo(fileStream);
                            }
                        }
                    }
                    catch
                    {
                        // Removes the partly written file and clears the path, so the next
                        // selection of this entry downloads it again. The rethrow puts the
                        // exception into e.Error of the completion handler.
                        File.Delete(exportEntry.Protokollpfad);
                        exportEntry.Protokollpfad = null;
                        throw;
                    }
                    // Set only after the copy has completed.
                    e.Result = exportEntry;
                }
            }
            loadprotokollBackgroundWorker.ReportProgress(-1, string.Empty);
        }

        /// <summary>
        /// Hintergrundarbeit f¸r das Laden des Dokumentinhalts abgeschlossen.
        /// </summary>
        /// <param name="sender">Quelle des Events.</param>
        /// <param name="e">RunWorkerCompletedEventArgs.</param>
        private void loadprotokollBackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                ExceptionHelper.ShowError(this, e.Error);
                return;
            }

            // Null when DoWork received no ExportEntry.
            var exportEntry = e.Result as ExportEntry;

            if (exportEntry != null)
            {
                previewBox.Text = "Vorschau wird erstellt...";

                try
                {
                    // Preview errors are reported to the user, but the dialog stays open and the
                    // temp file is kept.
                    previewBox.ShowPreview(exportEntry.Protokollpfad);
                }
                catch (Exception ex)
                {
                    ExceptionHelper.ShowError(this, ex);
                }
            }
        }

        /// <summary>
        /// Statusanzeige.
        /// </summary>
        /// <param name="sender">Quelle des Events.</param>
        /// <param name="e">ProgressChangedEventArgs.</param>
        private void status_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // A negative percentage hides the progress bar. UserState must be a string, and a null
            // or empty one also hides the label.
            progressBar.Visible = e.ProgressPercentage >= 0;

            string status = (string)e.UserState;
            statusLabel.Text = status;
            statusLabel.Visible = !string.IsNullOrEmpty(status);
        }

        /// <summary>
        /// Wenn ein ProzessLauft, dann darf die Aktion nicht gewechselt werden, ansonsten ist auch kein Abbruchverfahren mˆglich. 
        /// </summary>
        /// <param name="sender">Quelle des Events.</param>
        /// <param name="e">RangeEventArgs.</param>
        private void protokollGrid_BeforeSelChange(object sender, RangeEventArgs e)
        {
            // Cancelling the change keeps the grid selection on the row whose document is being
            // loaded.
            if (AnyProcessRunning)
                e.Cancel = true;
        }

        /// <summary>
        /// LÑd den Dokumentinhalt f¸r die Vorschau.
        /// </summary>
        /// <param name="sender">Quelle des Events.</param>
        /// <param name="e">EventArgs.</param>
        private void protokollGrid_SelChange(object sender, EventArgs e)
        {
            // The header row has no ExportEntry in UserData, so selecting it, or having an empty
            // grid, takes the else branch and clears the preview.
            if (!AnyProcessRunning && protokollGrid.Row >= 0 && protokollGrid.Rows[protokollGrid.Row].UserData is ExportEntry exportEntry)
            {
                // Without Dxso data the binding source gets the item type, which gives an empty
                // list that still has the grid's columns.
                dxsoProtocolEntriesBindingSource.DataSource = exportEntry.Dxso?.ProtocolEntries ?? typeof(vallalia.TorderelTransfer.TorderelUnternehmenOnline.Models.DxsoProtocolEntry);
                
                if (exportEntry.Dxso != null)
                {
                    // The lower Dxso panel is shown only for entries that have Dxso data.
                    previewSplitContainer.Panel2Collapsed = false;

                    var converter = new DescriptiveEnumConverter(typeof(DxsoJobStatus));
                    dxsoStatusTextBox.Text = converter.ConvertToString(exportEntry.Dxso.Status);
                    // Shows the time of the last status request as day.month.year hours:minutes.
                    lastUpdateToolStripLabel.Text = string.Format("{0:dd.MM.yyyy HH:mm}", exportEntry.Dxso.LastUpdate);
                }
                else
                {
                    previewSplitContainer.Panel2Collapsed = true;
                    dxsoStatusTextBox.Text = null;
                }

                // Downloads again when no temp file was created for this entry or when the file
                // has been removed since. Otherwise the cached file is previewed directly.
                if (string.IsNullOrEmpty(exportEntry.Protokollpfad) || !File.Exists(exportEntry.Protokollpfad))
                {
                    previewBox.Clear();

                    previewBox.Text = "Das Dokument wird heruntergeladen...";

                    loadprotokollBackgroundWorker.RunWorkerAsync(exportEntry);
                }
                else
                {
                    if (File.Exists(exportEntry.Protokollpfad))
                    {
                        try
                        {
                            previewBox.Clear();

                            previewBox.ShowPreview(exportEntry.Protokollpfad);

                        }
                        catch (Exception ex)
                        {
                            ExceptionHelper.ShowError(this, ex);
                        }
                    }
                }
            }
            else
            {
                previewBox.Clear();
            }
        }

        private void saveToolStripButton_Click(object sender, EventArgs e)
        {
            ExportEntry exportEntry;

            // Nothing happens when no row is selected or the row carries no ExportEntry.
            if (protokollGrid.Row < 0 || !(protokollGrid.Rows[protokollGrid.Row].UserData is ExportEntry))
                return;

            exportEntry = protokollGrid.Rows[protokollGrid.Row].UserData as ExportEntry;

            // The file exists only after the entry's document was previewed successfully.
            // Otherwise the user is asked to download it again.
            if (!File.Exists(exportEntry.Protokollpfad))
            {
                MessageBox.Show(this,
                    $"Der Dateipfad: {Environment.NewLine}{exportEntry.Protokollpfad}{Environment.NewLine}existiert nicht. Bitte laden Sie die gewünschte Datei erneut runter und versuchen es erneut.",
                    "Datei existiert nicht", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            try
            {
                using (var saveFileDialog = new SaveFileDialog())
                {
                    // The dialog offers only the *.pdf filter and proposes the stored file name as
                    // the default.
                    saveFileDialog.Filter = "Pdf (*.pdf)|*.pdf";
                    saveFileDialog.RestoreDirectory = true;
                    saveFileDialog.FileName = exportEntry.ProtokollDateiname;

                    if (saveFileDialog.ShowDialog(this) == DialogResult.OK)
                    {
                        // The true argument lets File.Copy overwrite an existing target. The
                        // SaveFileDialog asks for confirmation first, as OverwritePrompt is on by
                        // default.
                        File.Copy(exportEntry.Protokollpfad, saveFileDialog.FileName, true);
                    }
                }
            }
            catch (Exception ex)
            {
                Common.ExceptionHandler.Show(this, ex);
            }
        }

        private void getCurrentTorderelStatusToolStripButton_Click(object sender, EventArgs e)
        {
            ExportEntry exportEntry = SelectedExportEntry;

            // Covers both a missing selection and an entry without Dxso data.
            if (exportEntry?.Dxso == null)
            {
                MessageBox.Show("Es bestehen keine DXSO-Informationen. Die Anfrage zu einem TORDEREL Dxso Status/Protokoll ist nicht möglich.", "Keine Dxso-Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            TorderelTransferManager torderelTransferManager = _runtimeEnvironment.GetTorderelTransferManager(this);

            try
            {
                // LastUpdate is set before the remote calls, so it changes in memory even when
                // GetStatus or GetProtocolEntries throws.
                exportEntry.Dxso.LastUpdate = DateTime.Now;
                exportEntry.Dxso.Status = torderelTransferManager.GetStatus(this, exportEntry.Dxso.ClientId, exportEntry.Dxso.DxsoJobId);
                exportEntry.Dxso.ProtocolEntries = torderelTransferManager.GetProtocolEntries(this, exportEntry.Dxso.ClientId, exportEntry.Dxso.DxsoJobId);
                // The JSON form of the new protocol entries is stored on the same Dxso object,
                // next to the list itself.
                exportEntry.Dxso.ProtocolEntriesJson = JsonConvert.SerializeObject(exportEntry.Dxso.ProtocolEntries);

                // The Dxso is written to the repository only when Changed is true. The object that
                // UpdateDxso returns replaces the entry's Dxso.
                if (exportEntry.Dxso.Changed)
                {
                    using (IRechnungRepository repository = DataFactoryRegistrar.ResolveRepository<IRechnungRepository>())
                    {
                        exportEntry.Dxso = repository.UpdateDxso(exportEntry.Dxso);
                    }
                }

                // Reruns the selection handler so the status text, the timestamp and the protocol
                // grid show the refreshed values.
                protokollGrid_SelChange(this, EventArgs.Empty);
            }
            catch (Exception ex)
            {
                Common.ExceptionHandler.Show(this, ex);
            }
        }
    }
}
