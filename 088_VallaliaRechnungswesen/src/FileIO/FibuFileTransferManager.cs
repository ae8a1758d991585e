/*
 * Copies a list of files into the database as transfer documents for one mandant. The work runs on
 * a background task, and progress and completion are reported through events. Both start methods
 * follow the same order: check and set IsBusy, validate the mandant with IsValidFibuMandant, reset
 * CancelAsync, then start DoTransfer. The scan variant first works out the folder from the Vb
 * mandant's data path and keeps only tif, tiff and pdf files. Each file goes through
 * DoTransferDokument in its own transaction. IsBusy is the shared lock; it is released in
 * SetCompletedAndReleaseLock, or in the catch blocks when a start method fails before the task
 * begins.
 */
namespace Vallalia.Rechnungswesen.FileIO
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.Data.Common;
    using System.IO;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;

    using Vallalia;
    using Vallalia.ComponentModel;
    using Vallalia.Data;
    using Vallalia.Kanzlei;
    using Vallalia.Stamm;
    using DrariRia;


    /// <summary>
    /// Provides asynchronous methods for transfering dokuments of a list of files to Central Datenbank.
    /// </summary>
    public class FibuFileTransferManager : INotifyStatusChanged
    {
        /// <summary>
        /// Every ManagerPool and VallaliaConnectionPool in this class is opened on this drive; the
        /// constructor rejects a null or empty value.
        /// </summary>
        private readonly string laufwerk;
        private readonly long mandantId;
        private readonly bool isGesellschafter;


        /// <summary>
        /// Occurs when a dokument is transfered or an error has been occurred.
        /// </summary>
        [field: NonSerializedAttribute()]
        public event EventHandler<FibuFileTransferCompletedEventArgs> TransferCompleted;


        /// <summary>
        /// Creates a FibuFileTransferManager instance.
        /// </summary>
        /// <param name="laufwerk"></param>
        /// <param name="mandant"></param>
        public FibuFileTransferManager(string laufwerk, DrariRia.Mandant mandant)
        {
            if (string.IsNullOrEmpty(laufwerk))
            {
                throw new ArgumentException("Kein Zentrallaufwerk angegeben.", "laufwerk");
            }
            this.laufwerk = laufwerk;

            // Only the id and the Gesellschafter flag are read from the mandant; all later checks
            // and transfers use these stored values.
            this.mandantId = mandant.Id;
            this.isGesellschafter = mandant.IsGesellschafter;
        }


        /// <summary>
        /// Gets the specific mandant id.
        /// </summary>
        public long MandantId
        {
            get { return this.mandantId; }
        }


        /// <summary>
        /// Gets or Sets a boolean indicating if async operation should be canceled.
        /// </summary>
        public bool CancelAsync
        {
            // DoTransfer polls this between files. Each start method resets it to false before
            // launching the task, so a cancel set before starting is discarded.
            get;
            set;
        }


        /// <summary>
        /// Gets a boolean indicating if any task is running.
        /// </summary>
        public bool IsBusy
        {
            // Set by the start methods and cleared by SetCompletedAndReleaseLock or by the catch
            // blocks, so a second start while a transfer runs throws.
            get;
            private set;
        }


        /// <summary>
        /// Checks if mandant is valid.
        /// </summary>
        /// <param name="whyNot"></param>
        /// <returns></returns>
        public bool IsValidFibuMandant(out string whyNot)
        {
            // Opens a pool only for this check and disposes it afterwards.
            using (var mp = new ManagerPool(this.laufwerk))
            {
                return IsValidFibuMandant(mp, out whyNot);
            }
        }


        /// <summary>
        /// Checks if mandant is valid.
        /// </summary>
        /// <param name="mp"></param>
        /// <param name="whyNot"></param>
        /// <returns></returns>
        public bool IsValidFibuMandant(ManagerPool mp, out string whyNot)
        {
            if (mp == null) { throw new ArgumentNullException("mp"); }

            MandantFibuAktiv aktiv;
            // A false result means no activation record exists. If the result is true but aktiv is
            // null, the version check below is skipped and the mandant counts as valid.
            var result = VallaliaFibuAktivChecker.IsMandantActive(mp, this.mandantId, out aktiv);
            if (result == false)
            {
                whyNot = "Der Mandant hat keine vallalia.fibu Aktivierungsinformationen.";
                return false;
            }
            else
            {
                if (aktiv != null)
                {
                    // On failure, whyNot holds the text set by the version check.
                    result = VallaliaFibuAktivChecker.IsMandantActiveVersion(mp, this.mandantId, MandantFibuAktiv.VersionDTSDokBelegZuord, out whyNot);
                    if (result == false) { return false; }
                }

                whyNot = null;
                return true;
            }
        }


        /// <summary>
        /// Scans the predefined Ordner for supported files (tif, tiff, pdf) and transfers them to LiveKanzlei.
        /// </summary>
        public void StartTransferAsyncScanFiles()
        {
            // initialize
            if (this.IsBusy) { throw new InvalidOperationException("Es werden gerade Dateien gespeichert."); }
            // Stays empty for Gesellschafter mandants, when no Vb mandant is found, or when its
            // DatenPfad is empty; an empty path ends the run with an immediate completion.
            var scanPath = string.Empty;
            // Scanned files are always deleted after a successful save.
            var deleteFiles = true;

            this.IsBusy = true;
            try
            {
                using (var mp = new ManagerPool(this.laufwerk))
                using (var dbPool = new VallaliaConnectionPool(this.laufwerk))
                {
                    string whyNot;
                    var result = IsValidFibuMandant(mp, out whyNot);
                    if (result == false) { throw new InvalidOperationException(whyNot); }

                    if (this.isGesellschafter == false)
                    {
                        #region find path of dokuments
                        // Get Vb mandant
                        var vbMandantId = mp.GetManager<MandantManager>().FindVbMandant(this.mandantId);

                        // A value of zero or less means no Vb mandant was found. The id is cast to
                        // uint for LoadMandant.
                        if (vbMandantId > 0)
                        {
                            // Load the Vb mandant
                            var vbMandant = MandantenManager.LoadMandant<Vallalia.Stamm.Mandant>(dbPool.GetOrg(0), (uint) vbMandantId);

                            if (vbMandant != null)
                            {
                                // fetch the path
                                scanPath = vbMandant.DatenPfad;

                                // append work dir
                                if (string.IsNullOrEmpty(scanPath) == false)
                                {
                                    // For example, a DatenPfad of D:\Daten\M1 gives
                                    // D:\Daten\M1\scan.
                                    scanPath = Path.Combine(scanPath, @"scan");
                                }
                            }
                        }
                        #endregion
                    }
                }
            }
            catch { this.IsBusy = false; throw; }

            this.CancelAsync = false;

            // A missing folder is not an error. Completion is raised synchronously on the caller's
            // thread with no error and not cancelled, and IsBusy is cleared.
            if (string.IsNullOrEmpty(scanPath) || Directory.Exists(scanPath) == false)
            {
                SetCompletedAndReleaseLock(null, false, null);
                return;
            }

            // Extensions are compared after ToLower, so ".PDF" and ".Tif" also match.
            var ext = new List<string> { ".tif", ".tiff", ".pdf" };

            List<string> fileList;
            try
            {
                // Only the top folder is listed. The list is a snapshot taken before the task
                // starts, so files that arrive later wait for the next call.
                fileList = Directory.GetFiles(scanPath, "*.*", SearchOption.TopDirectoryOnly).Where(s => ext.Contains(Path.GetExtension(s).ToLower())).ToList();
            }
            catch { this.IsBusy = false; throw; }
            
            // Created on the calling thread, so it captures that thread's SynchronizationContext;
            // status and completion events are sent through it.
            var _ao = AsyncOperationManager.CreateOperation(null);

            // The task is not awaited. Exceptions inside DoTransfer are caught there and reported
            // through TransferCompleted.
            Task.Factory.StartNew(() =>
            {
                DoTransfer(_ao, fileList, TransferDokumentTyp.Scan_Rechnungswesen, DokumentHerkunft.Scanner, deleteFiles);
            });
        }


        /// <summary>
        /// Starts a task to transfer a list of files in the background and cares about UI access.
        /// </summary>
        /// <param name="files"></param>
        /// <param name="typ">Specifies the type of TransferDokument.</param>
        /// <param name="deleteFiles">Specifies if the source file should be deleted afterwards.</param>
        public void StartTransferAsync(string[] files, TransferDokumentTyp typ, bool deleteFiles)
        {
            // initialize
            if (files == null) { throw new ArgumentNullException("files"); }
            // All entries are checked before anything starts, so an empty name cannot stop a run
            // halfway.
            if (files.Any(x => string.IsNullOrEmpty(x))) { throw new ArgumentException("Mindestens einmal keine Datei angegeben.", "files"); }
            if (typ == TransferDokumentTyp.Unknown) { throw new ArgumentException("Keinen Transfertypen angegeben,", "typ"); }
            if (this.IsBusy) { throw new InvalidOperationException("Es werden gerade Dateien gespeichert."); }

            this.IsBusy = true;
            try
            {
                using (var mp = new ManagerPool(this.laufwerk))
                {
                    string whyNot;
                    var result = IsValidFibuMandant(mp, out whyNot);
                    if (result == false) { throw new InvalidOperationException(whyNot); }
                }
            }
            catch { this.IsBusy = false; throw; }

            this.CancelAsync = false;

            // Works on a copy, so later changes to the caller's array do not affect the running
            // task.
            var fileList = files.ToList();
            var _ao = AsyncOperationManager.CreateOperation(null);

            Task.Factory.StartNew(() =>
            {
                DoTransfer(_ao, fileList, typ, DokumentHerkunft.Erfasst, deleteFiles);
            });
        }


        /// <summary>
        /// Runs on the background task. It transfers the files in order, reports progress after
        /// each one, and always ends with SetCompletedAndReleaseLock.
        /// </summary>
        private void DoTransfer(AsyncOperation _ao, List<string> files, TransferDokumentTyp typ, DokumentHerkunft herkunft, bool deleteFiles)
        {
            try
            {
                var cancel = false;

                // Tracks the last reported dokument transfered progress percentage.
                var lastPercent = 0;

                // An empty list reports "Fertig." at 100 and completes as not cancelled.
                if (files.Count > 0)
                {
                    // cancel action ?
                    if (CancelAsync) { cancel = true; }
                    else
                    {
                        using (var mp = new ManagerPool(this.laufwerk))
                        {
                            SetStatus(_ao, string.Format(@"Speichern Dokumente (0 %)..."), 0);

                            // process all files
                            for (int i = 0; i < files.Count; i++)
                            {
                                // If a file throws, the loop stops. Files already saved stay
                                // committed, later files are not touched, and completion carries
                                // the exception.
                                DoTransferDokument(mp, files[i], typ, herkunft, deleteFiles);

                                // percentage notification
                                var progress = (int) (((double) i / (double) files.Count) * 100);
                                if (progress != lastPercent)
                                {
                                    SetStatus(_ao, string.Format(@"Speichern Dokumente ({0} %)...", progress), progress);
                                    lastPercent = progress;
                                }

                                // cancel action ?
                                if (CancelAsync && i < files.Count - 1)
                                {
                                    cancel = true;
                                    break;
                                }
                            }
                        }
                    }
                }

                // result notification
                if (cancel == false)
                {
                    SetStatus(_ao, "Fertig.", 100);
                }
                else
                {
                    // Reports the last percentage actually sent.
                    SetStatus(_ao, @"Abgebrochen.", lastPercent);
                }

                SetCompletedAndReleaseLock(_ao, cancel, null);
            }
            catch (Exception ex)
            {
                // On an error, completion is reported as not cancelled, with the exception
                // attached.
                SetCompletedAndReleaseLock(_ao, false, ex);
            }
        }


        private void DoTransferDokument(ManagerPool mp, string file, TransferDokumentTyp typ, DokumentHerkunft herkunft, bool deleteFile)
        {
            if (mp == null) { throw new ArgumentNullException("mp"); }
            if (string.IsNullOrEmpty(file)) { throw new ArgumentException("Keine Datei angegeben.", "file"); }
            if (typ == TransferDokumentTyp.Unknown) { throw new ArgumentException("Keinen Transfertypen angegeben,", "typ"); }

            // A file that no longer exists is skipped silently; no record is written for it.
            if (File.Exists(file) == false)
            {
                // File probably deleted in between
                return;
            }

            // The document and its TransferDokument record are committed together or not at all.
            using (var trans = mp.StartTransaction())
            {
                var td = new TransferDokument
                {
                    MandantId = this.mandantId,
                    Typ = typ,
                    Verarbeitet = false,
                };

                // The file is opened with FileShare.None. If another process holds it, the open
                // throws, which ends the whole run through DoTransfer's catch.
                using (var stream = new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.None))
                {
                    // Passes the file name, the name without extension, the herkunft, the mandant
                    // id and the current local time.
                    td.Dokument = mp.GetManager<DokumentManager>().CreateDokument(stream,
                        Path.GetFileName(file), Guid.Empty, DateTime.Now, herkunft, 0, this.mandantId, 0, 0, Path.GetFileNameWithoutExtension(file));

                    stream.Close();
                }

                // Saved with Verarbeitet false.
                mp.GetManager<TransferDokumentManager>().SaveDokument(td);

                trans.Commit();
            }

            // Deletion happens only after the commit, so a failed save leaves the source file in
            // place.
            if (deleteFile)
            {
                Vallalia.IO.Path.TryDeleteFile(file);
            }
        }


        #region setting the status and the completed event

        private void SetStatus(AsyncOperation _ao, string statusText, int percentage)
        {
            // Update the UI
            _ao.SynchronizationContext.Send((oo) => OnStatusChanged(new StatusChangedEventArgs(statusText, percentage)), null);
        }


        private void SetCompletedAndReleaseLock(AsyncOperation _ao, bool cancelled, Exception error)
        {
            // Cleared before the event is raised, so a TransferCompleted handler can start a new
            // transfer.
            this.IsBusy = false;

            if (_ao != null)
            {
                _ao.SynchronizationContext.Send((oo) => OnTransferCompleted(new FibuFileTransferCompletedEventArgs(cancelled, error)), null);
            }
            else
            {
                // Used when no AsyncOperation exists, as in the early return of the scan start;
                // handlers then run on the caller's thread.
                OnTransferCompleted(new FibuFileTransferCompletedEventArgs(cancelled, error));
            }
        }


        /// <summary>
        /// Raises the <see cref="TransferCompleted" /> event.
        /// </summary>
        /// <param name="e">A <see cref="FibuFileTransferCompletedEventArgs"/> that contains the event data.</param>
        protected virtual void OnTransferCompleted(FibuFileTransferCompletedEventArgs e)
        {
            // Does nothing when no handler is attached.
            this.TransferCompleted?.Invoke(this, e);
        }


        /// <summary>
        /// Occurs when the status of the transfer changes.
        /// </summary>
        [field: NonSerializedAttribute()]
        public event StatusChangedEventHandler StatusChanged;


        /// <summary>
        /// Raises the <see cref="StatusChanged" /> event.
        /// </summary>
        /// <param name="e">A <see cref="StatusChangedEventArgs"/> that contains the event data.</param>
        protected virtual void OnStatusChanged(StatusChangedEventArgs e)
        {
            // Does nothing when no handler is attached.
            this.StatusChanged?.Invoke(this, e);
        }
        #endregion
    }

}
