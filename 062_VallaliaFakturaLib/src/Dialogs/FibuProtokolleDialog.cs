using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

using Vallalia.Common;
using Vallalia.Data;
using Vallalia.Data.Faktura.Models;
using Vallalia.Data.Faktura.Repositories;
using Vallalia.IO;

namespace Vallalia.FakturaLib.Dialogs
{
    using EventArgs = System.EventArgs;
    /// <summary>
    /// Dialog zur Anzeige der Exportprotokolle.
    /// </summary>
    internal sealed partial class FibuProtokolleDialog : PositionedForm
    {
        private readonly RuntimeEnvironment _runtimeEnvironment;
        private readonly long? _rechnungBaseId;
        private readonly List<FibuUebergabeprotokoll> _entries;
        private readonly int _colExportdatum;

        /// <summary>
        /// Initialisiert eine Instanz der FibuProtokolleDialog.
        /// </summary>
        /// <param name="runtimeEnvironment">Die <see cref="RuntimeEnvironment"/>-Instanz.</param>
        /// <param name="rechnungBaseId">Die Id der Rechnung.</param>
        public FibuProtokolleDialog(RuntimeEnvironment runtimeEnvironment, long? rechnungBaseId)
        {
            InitializeComponent();
            this.Font = SystemFonts.MessageBoxFont;
            this.Icon = Properties.Resources.ArchivIco;

            _runtimeEnvironment = runtimeEnvironment ?? throw new ArgumentNullException(nameof(runtimeEnvironment));
            _rechnungBaseId = rechnungBaseId;
            _entries = new List<FibuUebergabeprotokoll>();

            protokolleHeaderLabel.Font = new System.Drawing.Font(SystemFonts.MessageBoxFont, System.Drawing.FontStyle.Bold);
            dokumentevorschauHeaderLabel.Font = new System.Drawing.Font(SystemFonts.MessageBoxFont, System.Drawing.FontStyle.Bold);

            // The name must match the column name in the designer's ColumnInfo, or the lookup
            // fails when the dialog is constructed.
            _colExportdatum = protokollGrid.Cols["Exportdatum"].Index;
        }

        #region Properties

        /// <summary>
        /// Ermittel ob eine Hintergrundaktion aktiv ist.
        /// </summary>
        private bool AnyProcessRunning
        {
            get
            {
                if (loadBackgroundWorker.IsBusy) { return true; }
                if (loadprotokollBackgroundWorker.IsBusy) { return true; }
                return false;
            }
        }

        #endregion

        /// <summary>
        /// Wird ausgeführt, wenn das Formular angezeigt wird.
        /// </summary>
        /// <param name="e">Ein <see cref="EventArgs" />, das die Ereignisdaten enthält.</param>
        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            // Loading starts only once the form is visible, so the status bar can show progress.
            loadBackgroundWorker.RunWorkerAsync();
        }

        /// <summary>
        /// Wird ausgeführt, wenn der Benutzer das Formular schließen will.
        /// </summary>
        /// <param name="e">Ein <see cref="System.ComponentModel.CancelEventArgs" />, das die Ereignisdaten enthält.</param>
        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            base.OnClosing(e);
            foreach (var item in _entries)
            {
                // Only entries whose temporary copy exists are passed on; entries never downloaded
                // have a null path, for which File.Exists returns false.
                if (!File.Exists(item.Protokollpfad)) { continue; }
                TempFileManager.AddTempFile(item.Protokollpfad);
            }
        }

        /// <summary>
        /// Zeigt die geladenen Protokolle an.
        /// </summary>
        private void Display()
        {
            // Redraw stays off while rows are added and is turned back on after the last one.
            protokollGrid.Redraw = false;
            // Setting Count to Fixed drops all data rows but keeps the header row.
            protokollGrid.Rows.Count = protokollGrid.Rows.Fixed;
            foreach (var item in _entries)
            {
                var row = protokollGrid.Rows.Add();
                row[_colExportdatum] = item.Datum;
                // The entry is kept on the row so selection and saving can get it back from the
                // grid.
                row.UserData = item;
            }
            protokollGrid.Redraw = true;
        }

        #region BackgroundWorker

        /// <summary>
        /// Wird ausgeführt, wenn loadBackgroundWorker gestartet wird.
        /// </summary>
        /// <param name="sender">Der Auslöser des Ereignisses.</param>
        /// <param name="e">Ein <see cref="System.ComponentModel.DoWorkEventArgs" />, das die Ereignisdaten enthält.</param>
        private void loadBackgroundWorker_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            loadBackgroundWorker.ReportProgress(0, "Exportprotokolle werden ermittelt...");

            // The repository is created and disposed on the worker thread; only the sorted list is
            // passed back through Result.
            using (var repository = DataFactoryRegistrar.ResolveRepository<IRechnungRepository>(null))
            {
                var entries = new List<FibuUebergabeprotokoll>(repository.LoadFibuUebergabeprotokolle(_runtimeEnvironment.Mandant.Id, _rechnungBaseId));
                entries.Sort((FibuUebergabeprotokoll x, FibuUebergabeprotokoll y) =>
                {
                    // Negating the comparison sorts newest first: a later Datum compares as 1,
                    // becomes -1 and moves ahead.
                    return x.Datum.CompareTo(y.Datum) * -1;
                });
                e.Result = entries;
            }

            loadBackgroundWorker.ReportProgress(-1, string.Empty);
        }

        /// <summary>
        /// Wird ausgeführt, wenn loadBackgroundWorker fertig ist.
        /// </summary>
        /// <param name="sender">Der Auslöser des Ereignisses.</param>
        /// <param name="e">Ein <see cref="System.ComponentModel.RunWorkerCompletedEventArgs" />, das die Ereignisdaten enthält.</param>
        private void loadBackgroundWorker_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            // On error the previous entries and grid contents stay as they were.
            if (e.Error != null)
            {
                status_ProgressChanged(this, new System.ComponentModel.ProgressChangedEventArgs(-1, string.Empty));
                ExceptionHelper.ShowError(this, e.Error);
                return;
            }

            _entries.Clear();
            // The cast matches the List that loadBackgroundWorker_DoWork stores in Result.
            _entries.AddRange((List<FibuUebergabeprotokoll>)e.Result);

            // The hint panel is shown only when the load returned no entries.
            noneExportentryVisualStylePanel.Visible = (_entries.Count == 0);
            Display();

            // IsBusy is already false here, so this call previews the row selected after the
            // refill, or clears the preview when the list is empty.
            protokollGrid_SelChange(this, EventArgs.Empty);
        }

        /// <summary>
        /// Wird ausgeführt, wenn loadprotokollBackgroundWorker gestartet wird.
        /// </summary>
        /// <param name="sender">Der Auslöser des Ereignisses.</param>
        /// <param name="e">Ein <see cref="System.ComponentModel.DoWorkEventArgs" />, das die Ereignisdaten enthält.</param>
        private void loadprotokollBackgroundWorker_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            loadprotokollBackgroundWorker.ReportProgress(0, "Protokoll wird für die Vorschau geladen...");

            // If the argument is not a protokoll, Result stays null and the completed handler
            // shows nothing.
            var protokoll = e.Argument as FibuUebergabeprotokoll;
            if (protokoll != null)
            {
                // The path is stored on the same object that sits in _entries and in the row's
                // UserData, so later selections reuse the downloaded file and OnClosing hands it
                // over for cleanup. The extension comes from ProtokollDateiname.
                protokoll.Protokollpfad = System.IO.Path.Combine(System.IO.Path.GetTempPath(), Vallalia.IO.Path.CreateTempFileName(System.IO.Path.GetTempPath(), "FibuUebergabeprotokoll", System.IO.Path.GetExtension(protokoll.ProtokollDateiname)));
                try
                {
                    using (var repository = DataFactoryRegistrar.ResolveRepository<IRechnungRepository>(null))
                    using (var memoryStream = repository.LoadDokumentContent(_runtimeEnvironment.Mandant.Id, protokoll.ProtokollId))
                    using (var fileStream = File.Create(protokoll.Protokollpfad))
                    {
                        memoryStream.CopyTo(fileStream);
                    }
                }
                catch
                {
                    File.Delete(protokoll.Protokollpfad);
                    protokoll.Protokollpfad = null;
                    throw;
                }
                e.Result = protokoll;
            }

            loadprotokollBackgroundWorker.ReportProgress(-1, string.Empty);
        }

        /// <summary>
        /// Wird ausgeführt, wenn loadprotokollBackgroundWorker fertig ist.
        /// </summary>
        /// <param name="sender">Der Auslöser des Ereignisses.</param>
        /// <param name="e">Ein <see cref="System.ComponentModel.RunWorkerCompletedEventArgs" />, das die Ereignisdaten enthält.</param>
        private void loadprotokollBackgroundWorker_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                ExceptionHelper.ShowError(this, e.Error);
                return;
            }

            // A null Result, from an argument that was not a protokoll, skips the preview.
            if (e.Result is FibuUebergabeprotokoll protokoll)
            {
                previewBox.Text = "Vorschau wird erstellt...";
                try
                {
                    previewBox.ShowPreview(protokoll.Protokollpfad);
                }
                catch (Exception ex)
                {
                    ExceptionHelper.ShowError(this, ex);
                }
            }
        }

        /// <summary>
        /// Tritt im Hintergrund auf, wenn der Fortschritt der Aktivität geändert wird.
        /// </summary>
        /// <param name="sender">Der Auslöser des Ereignisses.</param>
        /// <param name="e">Ein <see cref="System.ComponentModel.ProgressChangedEventArgs" />, das die Ereignisdaten enthält.</param>
        private void status_ProgressChanged(object sender, System.ComponentModel.ProgressChangedEventArgs e)
        {
            // A progress value of -1 hides the bar, and empty text hides the label, which is how
            // both workers signal that they are done.
            progressBar.Visible = (e.ProgressPercentage >= 0);
            var text = (string)e.UserState;
            statusLabel.Text = text;
            statusLabel.Visible = !string.IsNullOrEmpty(text);
        }

        #endregion

        #region Events

        /// <summary>
        /// Wird ausgeführt, wenn die Auswahl geändert werden soll.
        /// </summary>
        /// <param name="sender">Der Auslöser des Ereignisses.</param>
        /// <param name="e">Ein <see cref="C1.Win.C1FlexGrid.RangeEventArgs" />, das die Ereignisdaten enthält.</param>
        private void protokollGrid_BeforeSelChange(object sender, C1.Win.C1FlexGrid.RangeEventArgs e)
        {
            // Cancelling keeps the selected row fixed until both workers have finished.
            if (AnyProcessRunning)
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Wird ausgeführt, wenn der ausgewählte Bereich geändert wird.
        /// </summary>
        /// <param name="sender">Der Auslöser des Ereignisses.</param>
        /// <param name="e">Ein <see cref="System.EventArgs" />, das die Ereignisdaten enthält.</param>
        private void protokollGrid_SelChange(object sender, EventArgs e)
        {
            FibuUebergabeprotokoll data;
            // Busy workers block selection changes and a second RunWorkerAsync, which would throw
            // on a busy BackgroundWorker; the preview is cleared while a worker runs or no row
            // holding an entry is selected.
            if (AnyProcessRunning || (protokollGrid.Row < 0) || ((data = (protokollGrid.Rows[protokollGrid.Row].UserData as FibuUebergabeprotokoll)) == null))
            {
                previewBox.Clear();
                return;
            }

            // An entry never downloaded has no path; one whose temporary file has vanished is
            // downloaded again under a new temporary name.
            if (string.IsNullOrEmpty(data.Protokollpfad) || !File.Exists(data.Protokollpfad))
            {
                previewBox.Clear();
                previewBox.Text = "Das Dokument wird heruntergeladen...";
                loadprotokollBackgroundWorker.RunWorkerAsync(data);
            }
            else
            {
                if (File.Exists(data.Protokollpfad))
                {
                    try
                    {
                        previewBox.Clear();
                        previewBox.ShowPreview(data.Protokollpfad);
                    }
                    catch (Exception ex)
                    {
                        ExceptionHelper.ShowError(this, ex);
                    }
                }
            }
        }

        /// <summary>
        /// Speichert die Datei des gewählten Protokolls an einem vom Benutzer gewählten Ort.
        /// </summary>
        /// <param name="sender">Der Auslöser des Ereignisses.</param>
        /// <param name="e">Ein <see cref="System.EventArgs" />, das die Ereignisdaten enthält.</param>
        private void saveToolStripButton_Click(object sender, EventArgs e)
        {
            FibuUebergabeprotokoll data;
            if ((protokollGrid.Row < 0) || ((data = (protokollGrid.Rows[protokollGrid.Row].UserData as FibuUebergabeprotokoll)) == null))
            {
                return;
            }
            // A null path also ends up here, so the message then shows an empty path.
            if (!File.Exists(data.Protokollpfad))
            {
                System.Windows.Forms.MessageBox.Show(this, "Der Dateipfad: " + Environment.NewLine + data.Protokollpfad +
                    Environment.NewLine + "existiert nicht. Bitte laden Sie die gewünschte Datei erneut runter und versuchen es erneut.",
                    "Datei existiert nicht", System.Windows.Forms.MessageBoxButtons.OK,
                    System.Windows.Forms.MessageBoxIcon.Error);
                return;
            }
            try
            {
                using (var dialog = new System.Windows.Forms.SaveFileDialog())
                {
                    dialog.Filter = "Pdf (*.pdf)|*.pdf";
                    dialog.RestoreDirectory = true;
                    dialog.FileName = data.ProtokollDateiname;
                    if (dialog.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
                    {
                        // Overwriting is allowed because the save dialog has already asked the
                        // user where to save.
                        File.Copy(data.Protokollpfad, dialog.FileName, true);
                    }
                }
            }
            catch (Exception ex)
            {
                Common.ExceptionHandler.Show(this, ex);
            }
        }

        #endregion
    }
}
