/*
 * Offers one entry point for scanning over WIA, TWAIN and remote sources. The static GetSources
 * gathers sources from all three back ends. Scan picks a back end by the source's InterfaceType,
 * builds the matching controller and relays its per-image, batch and finished events as this
 * object's own events. Batch results are also copied into ScannedImageList, and only when a batch
 * handler was attached before the scan started. A TWAIN controller is kept in a field until its
 * scan finishes, while WIA and remote controllers are created anew for each scan.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

using Vallalia.Kanzlei.Scan.RemoteScan;
using Vallalia.Kanzlei.Scan.Twain;
using Vallalia.Kanzlei.Scan.WIA;

using Vallalia.Interop;

namespace Vallalia.Kanzlei.Scan
{
    /// <summary>
    /// Because it derives from MarshalByRefObject, callers across an application domain boundary
    /// get a proxy to this instance rather than a copy.
    /// </summary>
    public sealed class ScanController : MarshalByRefObject, IDisposable
    {
        /// <summary>
        /// Owner handle passed to source lookups, to the TWAIN and remote controllers, and to the
        /// WIA dialog scan.
        /// </summary>
        private readonly IntPtr windowHandle;
        /// <summary>
        /// Non-null only from the first TWAIN scan until its ScanningFinished or Dispose, so Scan
        /// calls made during that time reuse the running controller.
        /// </summary>
        private TwainController twainController;
        /// <summary>
        /// Holds only the latest batch, because AddScannedImages clears it before refilling.
        /// </summary>
        private List<Image> scannedImageList;

        [Obsolete("Dieses Ereigniss muss abgeschafft werden. Mit vielen gescannten Bilder führt es zum OutOfMemoryExceptions.", false)]
        public event EventHandler<ImagesScannedEventArgs> ImagesScanned;

        /// <summary>
        /// Per-image event, relayed unchanged from whichever controller is scanning.
        /// </summary>
        public event EventHandler<ImageScannedEventArgs> ImageScanned;

        public event EventHandler ScanningFinished;

        public ScanController(IWin32Window owner) : this(owner.Handle) { }

        public ScanController(IntPtr windowHandle)
        {
            this.windowHandle = windowHandle;
            this.scannedImageList = new List<Image>();
        }

        public static List<IScanSource> GetSources(IWin32Window owner, bool checkCaps)
        {
            return GetSources(owner.Handle, checkCaps);
        }

        public static List<IScanSource> GetSources(IntPtr windowHandle, bool checkCaps)
        {
            // The list is ordered WIA sources first, then remote sources, then TWAIN sources.
            List<IScanSource> sourceList = new List<IScanSource>();
            sourceList.AddRange(WIAController.GetSources());
            sourceList.AddRange(RemoteScanController.GetSources(windowHandle));

            // When the TWAIN setting is off, TWAIN sources are skipped and only a warning is
            // traced.
            if (Settings.IsTwainDisabled)
            {
                Trace.TraceWarning("TWAIN ist per Registry-Eintrag unterbunden.");
            }
            else
            {
                try
                {
                    Trace.WriteLine("Versuche Twain Sourcen zu laden...");
                    sourceList.AddRange(TwainController.GetSources(windowHandle, checkCaps));
                }
                catch (Exception e)
                {
                    // Only the message is traced and the exception is not rethrown, so the caller
                    // still receives the WIA and remote sources.
                    Trace.TraceError(e.Message);
                }
            }

            return sourceList;
        }

        /// <summary>
        /// Lists TWAIN source names through an activator for a 64-bit host when forX64 is set and a
        /// 32-bit host otherwise. The finally block disposes the activator even if creating the
        /// controller or reading the names throws.
        /// </summary>
        public static string[] GetTwainSources(bool forX64)
        {
            IActivator activator;

            if (forX64)
                activator = new X64Activator();
            else
                activator = new X86Activator();

            try
            {
                using (Form form = new Form())
                {
                    // Forces creation of the window handle that the TWAIN controller is given,
                    // even though the form is never shown.
                    form.CreateControl();
                    var twainController = activator.CreateInstance<InternalTwainController>((form.Handle));
                    return twainController.GetSourceNames();
                }
            }
            finally
            {
                activator?.Dispose();
            }
        }

        public List<IScanSource> GetScanSources(bool checkCaps)
        {
            return GetSources(windowHandle, checkCaps);
        }

        /// <summary>
        /// Returns the first WIA source whose DeviceId equals deviceId with C# string equality, or
        /// null when none matches.
        /// </summary>
        public IScanSource GetWiaSource(string deviceId)
        {
            Trace.WriteLine(string.Format("Versuche Wia-Source mit der DeviceId ({0}) zu laden...", deviceId));

            var sources = WIAController.GetSources();

            foreach (WIASource source in sources)
            {
                if (source.DeviceId == deviceId)
                {
                    return source;
                }
            }

            return null;
        }

        /// <summary>
        /// The source must be the concrete type matching its InterfaceType, because each case casts
        /// it directly.
        /// </summary>
        public void Scan(IScanSource source)
        {
            switch (source.InterfaceType)
            {
                case ScanInterfaceType.WIA:
                    ScanWIA((WIASource)source);
                    break;

                case ScanInterfaceType.Twain:
                    ScanTwain((TwainSource)source);
                    break;

                case ScanInterfaceType.Remote:
                    ScanRemote((RemoteSource)source);
                    break;

                default:
                    throw new Exception("Unbekannte Schnittstelle!");
            }
        }

        public List<Image> ScannedImageList => scannedImageList;

        /// <summary>
        /// Replaces the list contents rather than appending, so two batches in one scan leave only
        /// the second.
        /// </summary>
        private void AddScannedImages(List<Image> images)
        {
            scannedImageList.Clear();
            scannedImageList.AddRange(images);
        }

        private void ScanTwain(TwainSource twainSource)
        {
            // Batch forwarding is wired only if ImagesScanned already had subscribers when the
            // controller is built. A handler added later is not reached by this controller's
            // batches.
            if (twainController == null)
            {
                Trace.TraceInformation("Initialize TwainController");
                twainController = new TwainController(windowHandle);
                twainController.ImageScanned += TwainController_ImageScanned;
                if (ImagesScanned != null)
                {
                    twainController.ImagesScanned += TwainController_ImagesScanned;
                }
                twainController.ScanningFinished += TwainController_ScanningFinished;
            }

            // A scan requested while one is running is dropped without notice.
            if (!twainController.Scanning)
                twainController.Scan(twainSource);
        }

        private void TwainController_ScanningFinished(object sender, EventArgs e)
        {
            // The controller is released here so the next scan builds a new one with fresh
            // subscriptions. It is unsubscribed and disposed at this point.
            TwainController finishedController = twainController;
            twainController = null;
            if (finishedController != null)
            {
                finishedController.ImageScanned -= TwainController_ImageScanned;
                finishedController.ImagesScanned -= TwainController_ImagesScanned;
                finishedController.ScanningFinished -= TwainController_ScanningFinished;
                finishedController.Dispose();
            }
            // Raised after the field is cleared, so a handler that starts another TWAIN scan gets
            // a freshly built controller.
            OnScanningFinished();
        }

        [Obsolete("Dies muss abgeschafft werden, verurscacht OutOfMemoryException bei vielen Bilder.")]
        private void TwainController_ImagesScanned(object sender, ImagesScannedEventArgs e)
        {
            AddScannedImages(e.Images);
            OnImagesScanned(e.Images);
        }

        private void TwainController_ImageScanned(object sender, ImageScannedEventArgs e)
        {
            OnImageScanned(e);
        }

        /// <summary>
        /// Builds a new controller for each scan. The dialog path calls CheckDefaultProfile on the
        /// source before showing the dialog.
        /// </summary>
        private void ScanWIA(WIASource wiaSource)
        {
            WIAController controller = new WIAController();
            controller.ImageScanned += controller_ImageScanned;
            if (ImagesScanned != null)
            {
                controller.ImagesScanned += controller_ImagesScanned;
            }
            controller.ScanningFinished += Controller_ScanningFinished;
            if (wiaSource.UseCommonDialog)
            {
                controller.CheckDefaultProfile(wiaSource);
                controller.ScanWithDialog(wiaSource, windowHandle);
            }
            else
            {
                controller.Scan(wiaSource);
            }
        }

        /// <summary>
        /// Shared by the WIA and remote paths, which need no cleanup here, unlike the TWAIN path.
        /// </summary>
        private void Controller_ScanningFinished(object sender, EventArgs e)
        {
            OnScanningFinished();
        }

        [Obsolete("Dies muss abgeschafft werden, verurscacht OutOfMemoryException bei vielen Bilder.")]
        private void controller_ImagesScanned(object sender, ImagesScannedEventArgs e)
        {
            AddScannedImages(e.Images);
            OnImagesScanned(e.Images);
        }

        private void controller_ImageScanned(object sender, ImageScannedEventArgs e)
        {
            OnImageScanned(e);
        }

        private void ScanRemote(RemoteSource remoteSource)
        {
            // The using block disposes the remote controller once Scan returns.
            using (RemoteScanController remoteScanController = new RemoteScanController(windowHandle))
            {
                remoteScanController.ImageScanned += controller_ImageScanned;
                if (ImagesScanned != null)
                {
                    remoteScanController.ImagesScanned += controller_ImagesScanned;
                }
                remoteScanController.ScanningFinished += Controller_ScanningFinished;

                remoteScanController.Scan(remoteSource);
            }
        }

        [Obsolete("Dieses Ereigniss muss abgeschafft werden. Mit vielen gescannten Bilder führt es zum OutOfMemoryExceptions.")]
        private void OnImagesScanned(List<Image> images)
        {
            // Passes the same list object that was stored in scannedImageList.
            ImagesScanned?.Invoke(this, new ImagesScannedEventArgs(images));
        }

        private void OnImageScanned(ImageScannedEventArgs e)
        {
            ImageScanned?.Invoke(this, e);
        }

        private void OnScanningFinished()
        {
            ScanningFinished?.Invoke(this, new EventArgs());
        }

        /// <summary>
        /// Releases the TWAIN controller held between scans, if any, and clears the field so a
        /// later TWAIN scan builds a new one.
        /// </summary>
        public void Dispose()
        {
            if (twainController != null)
            {
                twainController.Dispose();
                twainController = null;
            }
        }
    }
}
