/*
 * Shows the documents of one entry one at a time. Choosing a document starts a background task
 * that copies the document's stored content into a temp file and waits until that file can be
 * opened exclusively. Only then does it pass the path to the owning DokumentPreviewDialog. A
 * version counter lets only the most recent choice reach the dialog, so a slow earlier load cannot
 * replace a newer preview. Saving closes the dialog without writing anything, because Applying
 * always returns true.
 */
using Vallalia.Common.OsTools.Diagnostics;
using Vallalia.Common.Ui.Utils;
using Vallalia.Data.Stammdaten;
using Vallalia.Data.Stammdaten.Repositories;
using Vallalia.Fibu.Payments.UI.Views;
using Vallalia.IO;
using Vallalia.Kanzlei;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace Vallalia.Fibu.Payments.UI.ViewModels
{
    /// <summary>
    /// Preview dialog model whose only edit action is closing. All of its work happens in
    /// SelectedDokument and the background load that follows.
    /// </summary>
    internal class DokumentPreviewViewModel : DialogEditViewModelBase
    {
        private readonly long mandantId;

        private Dokument selectedDokument;

        private readonly object previewLock = new object();

        /// <summary>
        /// Counts selection changes. The newest value marks the only load whose result may still be
        /// shown.
        /// </summary>
        private int previewVersion;

        public DokumentPreviewViewModel(long mandantId, string erfassungsnummer, IEnumerable<Dokument> dokumente)
        {
            // Only zero is rejected; negative ids pass. A null erfassungsnummer gives the title
            // "Dokumente zu Erfassung " with nothing after it.
            if (mandantId == 0)
            {
                throw new ArgumentException("Keine Mandant-Id übergeben.", "mandantId");
            }
            if (dokumente == null)
            {
                throw new ArgumentNullException("dokumente");
            }

            this.mandantId = mandantId;
            // Takes a snapshot of the sequence, so later changes to the caller's source do not
            // appear in the list.
            this.Dokumente = new ObservableCollection<Dokument>(dokumente);
            this.Title = "Dokumente zu Erfassung " + erfassungsnummer;
        }

        public override void SetWindow(Common.Ui.WindowBase window)
        {
            base.SetWindow(window);
            // Preselection waits until the window is attached, because ShowPreview later reaches
            // the dialog through Owner. An empty list leaves the selection null and starts no
            // load.
            if (SelectedDokument == null && Dokumente.Count > 0)
            {
                SelectedDokument = Dokumente[0];
            }
        }

        public ObservableCollection<Dokument> Dokumente { get; }

        public Dokument SelectedDokument
        {
            get { return selectedDokument; }
            set
            {
                // Setting the same document again starts no second load.
                if (selectedDokument != value)
                {
                    selectedDokument = value;
                    OnPropertyChanged(nameof(SelectedDokument));
                    ShowPreview(value);
                }
            }
        }

        private void ShowPreview(Dokument dokument)
        {
            // Each request takes the next number. For example, selecting A gives 1 and selecting B
            // gives 2. When A's task ends, 1 is not 2, so A's file is never shown.
            int version = Interlocked.Increment(ref previewVersion);
            Task.Run(() =>
            {
                string fullTempFileName = null;
                try
                {
                    IsBusy = true;

                    // Clearing the selection still passes through the version check and hands the
                    // dialog null instead of a path.
                    if (dokument == null)
                    {
                        ShowPreviewIfCurrent(version, null);
                    }
                    else
                    {
                        using (var repository = ResolveRepository<IDocumentRepository>())
                        {
                            // The name and extension of Dateiname are passed separately, so the
                            // temp file in the system temp folder keeps the document's file type.
                            fullTempFileName = Vallalia.IO.Path.CreateTempFileName(System.IO.Path.GetTempPath(), System.IO.Path.GetFileNameWithoutExtension(dokument.Dateiname), System.IO.Path.GetExtension(dokument.Dateiname));

                            // The inner usings close both streams before waiting. The exclusive
                            // open below can only succeed after they are closed.
                            using (var stream = File.Create(fullTempFileName))
                            {
                                using (var docContents = repository.LoadDokumentContent(mandantId, dokument.Id))
                                {
                                    docContents.CopyTo(stream);
                                }
                            }
                            WaitForFileNotBlocked(fullTempFileName);

                            ShowPreviewIfCurrent(version, fullTempFileName);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // The failure is logged and shown to the user; the finally block below still
                    // runs.
                    Trace.TraceError("OposBelegEditViewModel.ShowPreview: " + ex.Formatted());
                    ShowMessageBox(ex);
                }
                finally
                {
                    // Any temp file that was named is registered, even if the copy failed partway.
                    if (!string.IsNullOrEmpty(fullTempFileName))
                    {
                        TempFileManager.AddTempFile(fullTempFileName, false);
                    }
                    // IsBusy counts the running loads, so every load ends its own count.
                    IsBusy = false;
                }
            });            
        }

        private void ShowPreviewIfCurrent(int version, string fileName)
        {
            lock (previewLock)
            {
                // Doing the comparison and the call under one lock keeps two finishing tasks from
                // updating the dialog at the same time.
                if (version == previewVersion)
                {
                    ((DokumentPreviewDialog)Owner).ShowPreview(fileName);
                }
            }
        }

        /// <summary>
        /// Tries at most 20 times with 500 ms between tries, so it waits about 10 seconds at most.
        /// If the file is still locked after that, it returns quietly and the preview goes ahead.
        /// </summary>
        private void WaitForFileNotBlocked(string fullTempFileName)
        {
            // Wir warten dynamisch auf die Blockade der Datei durch die Begutachtung im Editor (Viewer), bis die Datei wieder entsperrt ist.
            for (int i = 0; i < 20; i++)
            {
                try
                {
                    // FileShare.None only succeeds when no other handle is open. The stream is
                    // closed again at once.
                    using (var fs2 = new FileStream(fullTempFileName, FileMode.Open, FileAccess.ReadWrite, FileShare.None))
                    {
                        break;
                    }
                }
                catch (FileNotFoundException)
                {
                    // FileNotFoundException derives from IOException, so this catch must come
                    // first, or a missing file would be retried instead of failing.
                    throw;
                }
                catch (IOException)
                {
                    Thread.Sleep(500);
                }
            }
        }

        /// <summary>
        /// Returning true makes the inherited Saving go straight on to closing the dialog.
        /// </summary>
        protected override bool Applying()
        {
            return true;
        }

        public override string this[string columnName]
        {
            // A null result for every column reports no validation error for any property.
            get { return null; }
        }
    }
}
