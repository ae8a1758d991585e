/*
 * Wraps a scanning dialog so callers can scan pages and either receive each page through events or
 * get back one temporary multipage file. The instance Scan methods forward the dialog's per-page,
 * batch and finish events to this object's own events. The ScanMultipage variants collect the
 * pages themselves and return a TIFF or PDF path. When Settings.UsePdfA is on, the static
 * ScanMultipage runs PdfWorker on a background task that appends each page to a PDF as it arrives.
 * The scan handler and the worker share the page list under its lock and coordinate through a
 * cancellation token and two wait handles. The per-page files are deleted in finally blocks once
 * the result is built or the scan is abandoned.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Vallalia.Drawing.TiffLib;
using Vallalia.IO;

namespace Vallalia.Kanzlei.Scan
{
	/// <summary>
	/// Beschreibt die gemeinsame Schnittstelle für die verschiedenen
	/// Steuerelemente zum Scannen einer Seite in einem Dokument.
	/// </summary>
	public class VallaliaStapelScan
    {
        /// <summary>
        /// Ruft beim Scannen einen Satz aus Bildern ab.
        /// </summary>
        [Obsolete("Dieses Ereigniss muss abgeschafft werden. Mit vielen gescannten Bilder führt es zum OutOfMemoryExceptions.", false)]
        public event EventHandler<ImagesScannedEventArgs> ImagesScanned;

		/// <summary>
		/// Ruft beim Scannen ein Bild ab.
		/// </summary>
		public event EventHandler<ImageScannedEventArgs> ImageScanned;

        /// <summary>
        /// Scanner Dialog wird geschlossen.
        /// </summary>
        public event EventHandler ScanningFinished;

        #region temorary dir manager
        /// <summary>
        /// Ruft ab oder legt fest, dass der automatische TemporaryDirectoriesManager deaktiviert ist.
        /// </summary>
        public static bool IsTempfileManagerDisabled { get; set; }

        /// <summary>
        /// Löst für alle Sitzungen das Ereignis ImagesScanned aus.
        /// </summary>
        /// <param name="images">Das gescannte Bilder.</param>
        [Obsolete("Dieses Ereigniss muss abgeschafft werden. Mit vielen gescannten Bilder führt es zum OutOfMemoryExceptions.", false)]
        protected virtual void OnImagesScanned(List<Image> images)
        {
            // Does nothing when nobody is subscribed; otherwise subscribers receive the images
            // list wrapped in new event arguments.
            ImagesScanned?.Invoke(this, new ImagesScannedEventArgs(images));
        }

		/// <summary>
		/// Löst für alle Sitzungen das Ereignis ImageScanned aus.
		/// </summary>
		/// <param name="image">Die gescanntes Bild.</param>
		/// <param name="imgPath">Den Speicherort des gescannten Bildes.</param>
		protected virtual void OnImageScanned(Image image, string imgPath)
		{
            ImageScanned?.Invoke(this, new ImageScannedEventArgs(image, imgPath));
		}

        /// <summary>
        /// Löst für alle Sitzungen das Ereignis ScanningFinished aus.
        /// </summary>
        protected virtual void OnScanningFinished()
        {
            ScanningFinished?.Invoke(this, new EventArgs());
        }

        [Obsolete("Wenn möglich, die statische Methode ScanMultipage verwenden.", false)]
        public string ScanMultipage(IWin32Window owner)
        {
            // Same as scanning with no fixed color format or resolution, because false maps both
            // to None below.
            return ScanMultipage(owner, false);
        }

        [Obsolete("Wenn möglich, die statische Methode ScanMultipage verwenden.", false)]
        public string ScanMultipage(IWin32Window owner, bool scanOnlyBlackAndWhite)
        {
            // True fixes the dialog to SchwarzWeiss at 300 dpi; false passes None for both, the
            // same as the defaults of the overload below.
            return ScanMultipage(owner, 
                scanOnlyBlackAndWhite ? ColorFormat.SchwarzWeiss : ColorFormat.None,
                scanOnlyBlackAndWhite ? CommonResolution.Dpi300 : CommonResolution.None);
        }

        [Obsolete("Wenn möglich, die statische Methode ScanMultipage verwenden.")]
        public string ScanMultipage(
            IWin32Window owner, 
            ColorFormat colorFormat = ColorFormat.None,
            CommonResolution resolution = CommonResolution.None)
        {
            // Keeps every page event so the finally block can dispose the images and delete their
            // files even if building the TIFF throws.
            List<ImageScannedEventArgs> images = new List<ImageScannedEventArgs>();

            try
            {
                using (var scanningDialog = new ScanningDialog())
                {
                    scanningDialog.FixedColorFormat = colorFormat;
                    scanningDialog.FixedResolution = resolution;

                    scanningDialog.ImageScanned += (s, e) =>
                    {
                        images.Add(e);
                    };

                    scanningDialog.ImagesScanned += (s, e) =>
                    {
                        // Forwards the dialog's batch to this object's own ImagesScanned event.
                        OnImagesScanned(e.Images);
                    };

                    scanningDialog.ShowDialog(owner);
                }

                // The TIFF is built from the in-memory Image objects, not from their paths; null
                // is returned when the dialog closed without any page event.
                return images.Count > 0
                    ? ImageManager.GetMultipageTiff(
                        images.Select(x => x.Image).ToArray())
                    : null;
            }
            finally
            {
                // Runs after the return value is computed, so only the per-page images and files
                // are removed, not the returned TIFF.
                foreach (var scannedImage in images)
                {
                    scannedImage.Image?.Dispose();
                    Path.TryDeleteFile(scannedImage.Path, true);
                }
            }
        }

        public void Scan(IWin32Window owner)
        {
            Scan(owner, false, false);
        }

        public void Scan(IWin32Window owner, bool scanOnlyBlackAndWhite)
        {
            Scan(owner, scanOnlyBlackAndWhite, false);
        }

        public void Scan(IWin32Window owner, bool scanOnlyBlackAndWhite, bool closeAfterScan)
        {
            using (var scanningDialog = new ScanningDialog())
            {
                if (scanOnlyBlackAndWhite) 
                {
                    scanningDialog.FixedColorFormat = ColorFormat.SchwarzWeiss;
                    scanningDialog.FixedResolution = CommonResolution.Dpi300;
                }

                scanningDialog.CloseAfterScan = closeAfterScan;

                scanningDialog.ImageScanned += (s, e) =>
                {
                    OnImageScanned(e.Image, e.Path);
                };

                // The batch handler is attached only if ImagesScanned already has a subscriber
                // when Scan is called; subscribers added while the dialog is open get no batch
                // event.
                if (ImagesScanned != null)
                {
                    scanningDialog.ImagesScanned += (s, e) => { OnImagesScanned(e.Images); };
                }

                scanningDialog.ScanningFinished += (s, e) =>
                {
                    OnScanningFinished();
                };

                scanningDialog.ShowDialog(owner);
            }
        }

        public bool MergeDocs(string pathName, IWin32Window owner, out string outputFileName, out string[] filesToDelete)
        {
            return DocumentMergeWindow.MergeDocuments(owner, pathName, out outputFileName, out filesToDelete);
        }

        /// <summary>
        /// Gibt true zurück, wenn mindestens ein kompatibler Scanner installiert ist.
        /// </summary>
        public static bool ExistScanner(IWin32Window owner)
        {
            // True when the source list for the owner's window handle has at least one entry;
            // owner must not be null because its Handle is read.
            return ScanController.GetSources(owner.Handle, false).Count > 0;
        }

        public static bool ScanMultipage(
            string laufwerk,
            long firmaId,
            IWin32Window owner,
            out string tempFileName,
            out string docName,
            ColorFormat colorFormat = ColorFormat.None,
            CommonResolution resolution = CommonResolution.None,
            FileFormat fileFormat = FileFormat.None)
        {
            // Values in the central configuration win, and a parameter only fills a setting the
            // configuration leaves at None. For example, config ColorFormat None with argument
            // SchwarzWeiss yields SchwarzWeiss, while config Dpi300 keeps Dpi300 whatever
            // resolution is passed.
            var config = CentralConfig.Load(laufwerk, firmaId);

            if (config.ColorFormat == ColorFormat.None)
            {
                config.ColorFormat = colorFormat;
            }
            if (config.Resolution == CommonResolution.None)
            {
                config.Resolution = resolution;
            }
            if (config.FileFormat == FileFormat.None)
            {
                config.FileFormat = fileFormat;
            }

            Settings.CheckEtlLizenz(laufwerk);

            return ScanMultipage(owner, out tempFileName, out docName, config.ColorFormat, config.Resolution, config.FileFormat);
        }

        public static bool ScanMultipage(
            IWin32Window owner,
            out string tempFileName,
            out string docName,
            ColorFormat colorFormat = ColorFormat.None,
            CommonResolution resolution = CommonResolution.None,
            FileFormat fileFormat = FileFormat.None)
        {
            // Both out values stay null on every path that returns false.
            tempFileName = null;
            docName = null;

            // Read once, this flag decides whether the wait handles, token source and background
            // task exist at all; when false they are all null and the null-conditional calls below
            // do nothing.
            var isScannedPDfA = Settings.UsePdfA;

            using (var scanned = isScannedPDfA ? new AutoResetEvent(false) : null) 
            using (var completed = isScannedPDfA ? new ManualResetEvent(false) : null)
            using (owner == null ? new Form() : null)
            using (var cancelTokenSource = isScannedPDfA ? new CancellationTokenSource() : null)
            {
                var images = new List<ImageScannedEventArgs>();
                // The worker starts before the dialog opens so it can append pages while scanning
                // continues; the order of the state array must match the casts in PdfWorker.
                var task = isScannedPDfA ? Task<string>.Factory.StartNew(
                    PdfWorker,
                    new object[] { images, scanned, cancelTokenSource.Token, completed },
                    cancelTokenSource.Token) : null;
                    
                try
                {
                    using (var scanningDialog = new ScanningDialog())
                    {
                        scanningDialog.FixedColorFormat = colorFormat;
                        scanningDialog.FixedResolution = resolution;

                        scanningDialog.ImageScanned += (s, e) =>
                        {
                            // The bitmap is disposed at once and only the file path is kept, so
                            // memory does not grow with the page count; every later step reads
                            // x.Path.
                            e.Image?.Dispose();
                            // Locks the same list object that PdfWorker locks, so adding a page
                            // and setting scanned cannot interleave with the worker reading Count
                            // or an entry.
                            Monitor.Enter(images);
                            images.Add(e);
                            scanned?.Set();
                            Monitor.Exit(images);
                        };

                        scanningDialog.ShowDialog(owner);
                    }

                    // No pages scanned: cancelling stops the worker, which then removes the PDF
                    // it already created.
                    if (images.Count < 1)
                    {
                        cancelTokenSource?.Cancel();
                        return false;
                    }

                    // Tells the worker no more pages will come; it writes the pages still queued,
                    // ends the PDF and returns its path.
                    completed?.Set();

                    if (owner != null)
                    {
                        NativeMethods.SetForegroundWindow(owner.Handle);
                    }

                    using (var dlg = new FileNameEditorDialog(null, fileFormat))
                    {
                        if(dlg.ShowDialog(owner) != DialogResult.OK)
                        {
                            cancelTokenSource?.Cancel();
                            return false;
                        }
                        docName = $"{dlg.FileName}.{dlg.Extension}";

                        // Choosing tif abandons the background PDF: the worker is cancelled and
                        // awaited, any cancellation or worker exception is swallowed, and the TIFF
                        // is built from the page files, which exist until the finally block
                        // deletes them.
                        if (string.Equals(dlg.Extension, "tif", StringComparison.OrdinalIgnoreCase))
                        {
                            cancelTokenSource?.Cancel();
                            try
                            {
                                task?.Wait();
                            }
                            catch
                            {
                                // ignore
                            }
                            tempFileName = ImageManager.GetMultipageTiff(images.Select(x => x.Path).ToArray());

                            return true;
                        }
                    }

                    if (isScannedPDfA)
                    {
                        // Blocks until the worker has ended the document after completed was set;
                        // a worker exception surfaces here as an AggregateException.
                        tempFileName = task.Result;
                        GC.Collect();

                        // Clearing task keeps the finally block from reading its result and
                        // deleting the PDF being returned.
                        task = null;
                        
                        return true;
                    }

                    // Without PDF/A the pages are first joined into a temporary TIFF, which is
                    // converted into a new temp PDF and then deleted whether or not the conversion
                    // succeeds.
                    var tiff = ImageManager.GetMultipageTiff(images.Select(x => x.Path).ToArray());
                    try
                    {
                        var pdf = Path.CreateTempFileName(System.IO.Path.GetTempPath(), "vallalia", ".pdf");
                        TiffToPdf.ConvertTiff(tiff, pdf);

                        tempFileName = pdf;
                        return true;
                    }
                    finally
                    {
                        Path.TryDeleteFile(tiff);
                    }
                }
                catch (AggregateException ex) when (ex.InnerExceptions.Count == 1)
                {
                    // Unwraps a single exception from Result or Wait so callers see the worker's
                    // own exception type; an AggregateException with several inner exceptions
                    // propagates unchanged.
                    throw ex.InnerException;
                }
                finally
                {
                    // Cancelling is harmless after the worker has returned, and it stops the
                    // worker on every early exit, including exceptions thrown by the dialogs.
                    cancelTokenSource?.Cancel();
                    foreach (var scannedImage in images)
                    {
                        scannedImage.Image?.Dispose();
                        Path.TryDeleteFile(scannedImage.Path, true);
                    }

                    try
                    {
                        // task is null without PDF/A and after the successful PDF/A return, so any
                        // PDF found here is a leftover and is deleted; a cancelled task throws on
                        // Result, which is ignored.
                        var tempfile = task?.Result;
                        if (!string.IsNullOrEmpty(tempfile))
                        {
                            Path.TryDeleteFile(tempfile, true);
                        }
                    }
                    catch
                    {
                        // ignore
                    }

                    GC.Collect();
                }
            }
        }

        /// <summary>
        /// Runs on the background task, appending each newly listed page to a temp PDF. It returns
        /// that PDF's path once completed is set and all pages are added, or null after
        /// cancellation.
        /// </summary>
        private static string PdfWorker(object state)
        {
            var args = (object[])state;
            var images = (List<ImageScannedEventArgs>)args[0];
            var scanned = (AutoResetEvent)args[1];
            var cts = (CancellationToken)args[2];
            var completed = (ManualResetEvent)args[3];

            var tempfile = Path.CreateTempFileName(System.IO.Path.GetTempPath(), "vallalia", ".pdf");

            using (var worker = new PdfManager(tempfile))
            {
                // WaitAny reports the lowest signalled index, so cancellation beats pending pages,
                // and a page signal is handled before the completion signal.
                var waitTasks = new WaitHandle[] { cts.WaitHandle, scanned, completed };

                // Index of the last page written to the PDF, with -1 meaning none. With three
                // pages listed, the inner loop writes entries 0, 1 and 2 and stops when Count 3
                // equals current + 1.
                var current = -1;

                while (true)
                {
                    var taskIndex = WaitHandle.WaitAny(waitTasks);
                    // Cancellation wins over pending pages; the partial file is deleted once
                    // the document is closed.
                    if (taskIndex == 0)
                    {
                        break;
                    }

                    while (true)
                    {
                        string imageFile;
                        bool hasPage;
                        lock (images)
                        {
                            if (images.Count == current + 1)
                            {
                                // The document ends only when completion was signalled and no page
                                // is left; completed stays set, so a completion wake-up that finds
                                // pages pending writes them first in this same loop.
                                if (taskIndex == 2)
                                {
                                    worker.EndDoc();
                                    GC.Collect();

                                    return worker.FileName;
                                }
                                // No new page yet: leave the inner loop and wait for the next
                                // signal.
                                hasPage = false;
                                imageFile = null;
                            }
                            else
                            {
                                hasPage = true;
                                imageFile = images[++current].Path;
                            }
                        }

                        if (!hasPage)
                        {
                            break;
                        }

                        // The page is added outside the lock, so the scan handler can keep
                        // appending while this page is written.
                        worker.AddPage(imageFile);
                        GC.Collect();
                    }
                }
            }
            // Reached only after cancellation, once the using block has disposed the PdfManager.
            Path.TryDeleteFile(tempfile, true);
            return null;
        }
        #endregion
    }
}
