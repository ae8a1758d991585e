/*
 * Collects scan sources from the TWAIN, WIA and remote back ends into one list, and routes a scan
 * request to the back end named by the source's InterfaceType. Each back-end controller's three
 * events (one image, a batch of images, scan finished) are forwarded through this class's own
 * events, so a caller subscribes once whatever the back end. The TWAIN controller is kept in a
 * field between calls and dropped when its scan finishes, while WIA and remote controllers are
 * created anew for each scan. The owner window given to the constructor is passed to the TWAIN and
 * remote controllers.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Vallalia.Kanzlei.Scan.Twain;
using Vallalia.Kanzlei.Scan.WIA;
using System.Drawing;
using System.Windows.Forms;
using Vallalia.Kanzlei.Scan.RemoteScan;

namespace Vallalia.Kanzlei.Scan
{
    /// <summary>
    /// Scanvorgang über Twain, WIA oder Remote steuern
    /// </summary>
    public class ScanController : IDisposable
    {
        /// <summary>
        /// Window passed to the TWAIN and remote controller constructors; the class never reads it
        /// otherwise.
        /// </summary>
        private IWin32Window owner;
        /// <summary>
        /// Non-null only from the first TWAIN scan until that scan raises ScanningFinished; Dispose
        /// also disposes it if it is still set.
        /// </summary>
        private TwainController twainController;

        #region Methoden

        /// <summary>
        /// Verfügbare Scanquellen ermitteln
        /// </summary>
        public static List<IScanSource> GetSources(IWin32Window owner, Boolean checkCaps)
        {
            List<IScanSource> result = new List<IScanSource>();
            List<TwainSource> twain = new List<TwainSource>();
            // A TWAIN enumeration failure is only traced, so twain stays an empty list and the WIA
            // and remote sources are still returned.
            try
            {
                Trace.WriteLine("Versuche Twain Sourcen zu laden...");
		twain = TwainController.GetSources(owner, checkCaps);
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex);
            }
            
            // The WIA and remote lookups have no try block, so an exception from either reaches
            // the caller.
            List<WIASource> wia = WIAController.GetSources();
            List<RemoteSource> remote = RemoteScanController.GetSources(owner);
            
            // Result order is TWAIN, then WIA, then remote; with 2 TWAIN, 1 WIA and 0 remote
            // sources, entries 0 and 1 are TWAIN and entry 2 is WIA.
            foreach (TwainSource item in twain)
                result.Add(item);
            foreach (WIASource item in wia)
                result.Add(item);
            foreach (RemoteSource item in remote)
                result.Add(item);

            return result;
        }

        /// <summary>
        /// Verfügbare Scanquellen für ein Fenster ermitteln, von dem nur das Handle bekannt ist
        /// </summary>
        public static List<IScanSource> GetSources(IntPtr windowHandle, Boolean checkCaps)
        {
            // Wraps the bare handle in an IWin32Window through NativeAppWindow.FromHandle and
            // delegates to the overload above.
            return GetSources(Vallalia.Interop.NativeAppWindow.FromHandle(windowHandle), checkCaps);
        }

        /// <summary>
        /// Scanvorgang starten
        /// </summary>
        public void Scan(IScanSource source)
        {
            // Each cast assumes InterfaceType matches the concrete class, and a mismatch throws
            // InvalidCastException; an enum value not listed here throws a plain Exception.
            switch (source.InterfaceType)
            {
                case InterfaceType.WIA:
                    this.ScanWIA((WIASource)source);
                    break;
                case InterfaceType.Twain:
                    this.ScanTwain((TwainSource)source);
                    break;
                case InterfaceType.Remote:
                    this.ScanRemote((RemoteSource)source);
                    break;
                default:
                    throw new Exception("Unbekannte Schnittstelle!");
            }
        }

        #region "Twain"

        private void ScanTwain(TwainSource twainSource)
        {
            // Created and subscribed lazily. Because the finished handler clears the field, every
            // TWAIN scan that follows a finished one builds a fresh controller with fresh
            // subscriptions.
            if (this.twainController == null)
            {
                this.twainController = new TwainController(this.owner);
                twainController.ImageScanned += new EventHandler<ImageScannedEventArgs>(twainController_ImageScanned);
                twainController.ImagesScanned += new EventHandler<ImagesScannedEventArgs>(twainController_ImagesScanned);
                twainController.ScanningFinished += new EventHandler(twainController_ScanningFinished);
            }

            // While a TWAIN scan is still running, a second request is ignored and raises no
            // event.
            if (!this.twainController.Scanning)
                this.twainController.Scan(twainSource);
        }

        void twainController_ScanningFinished(object sender, EventArgs e)
        {
            // The controller is disposed and dropped after each scan so the next scan opens the
            // TWAIN manager again.
            TwainController finished = this.twainController;
            // Clearing the field before raising ScanningFinished means a subscriber that calls
            // Scan again from its handler gets a new controller and not the disposed one.
            this.twainController = null;
            if (finished != null)
                finished.Dispose();
            this.OnScanningFinished();
        }

        void twainController_ImagesScanned(object sender, ImagesScannedEventArgs e)
        {
            this.OnImagesScanned(e.Images);
        }

        void twainController_ImageScanned(object sender, ImageScannedEventArgs e)
        {
            this.OnImageScanned(e.Image, e.Path);
        }
        #endregion

        #region "WIA"

        private void ScanWIA(WIASource wIASource)
        {
            // No reference is kept. Its events reach this class only through the controller_
            // handlers, which the remote path shares.
            WIAController controller = new WIAController();

            controller.ImageScanned += new EventHandler<ImageScannedEventArgs>(controller_ImageScanned);
            controller.ImagesScanned += new EventHandler<ImagesScannedEventArgs>(controller_ImagesScanned);
            controller.ScanningFinished += new EventHandler(controller_ScanningFinished);

            // As 092's version of this controller does: the device's default profile is checked
            // before a scan through the WIA dialog.
            if (wIASource.UseCommonDialog)
                controller.CheckDefaultProfile(wIASource);

            controller.Scan(wIASource);
        }

        /// <summary>
        /// Serves both WIA and remote scans; unlike the TWAIN handler, it leaves no controller
        /// state to clear.
        /// </summary>
        void controller_ScanningFinished(object sender, EventArgs e)
        {
            this.OnScanningFinished();
        }

        void controller_ImagesScanned(object sender, ImagesScannedEventArgs e)
        {
            this.OnImagesScanned(e.Images);
        }

        void controller_ImageScanned(object sender, ImageScannedEventArgs e)
        {
            this.OnImageScanned(e.Image, e.Path);
        }

        #endregion

        #region "Remote"

        private void ScanRemote(RemoteSource remoteSource)
        {
            // The using block disposes the controller as soon as its Scan call returns.
            using (RemoteScanController controller = new RemoteScanController(this.owner))
            {
                controller.ImageScanned += new EventHandler<ImageScannedEventArgs>(controller_ImageScanned);
                controller.ImagesScanned += new EventHandler<ImagesScannedEventArgs>(controller_ImagesScanned);
                controller.ScanningFinished += new EventHandler(controller_ScanningFinished);

                controller.Scan(remoteSource);
            }
        }

        #endregion

        #endregion

        #region "Events"

        public event EventHandler<ImagesScannedEventArgs> ImagesScanned;
        public event EventHandler<ImageScannedEventArgs> ImageScanned;
        public event EventHandler ScanningFinished;
        #endregion

        #region "EventRaiser"

        /// <summary>
        /// Subscriber exceptions are not caught here and propagate into the back-end controller
        /// that raised the event.
        /// </summary>
        protected virtual void OnImagesScanned(List<Image> images)
        {
            if (this.ImagesScanned != null)
            {
                this.ImagesScanned(this, new ImagesScannedEventArgs(images));
            }
        }

        /// <summary>
        /// The file the controller saved the image to (WIA) is handed on; the direct-scan channel sends it.
        /// </summary>
        protected virtual void OnImageScanned(Image image, string path)
        {
            if (this.ImageScanned != null)
            {
                this.ImageScanned(this, new ImageScannedEventArgs(image, path));
            }
        }

        protected virtual void OnScanningFinished()
        {
            if (this.ScanningFinished != null)
            {
                this.ScanningFinished(this, new EventArgs());
            }
        }
        #endregion

        #region "Konstruktoren"

        /// <summary>
        /// Only stores the window; no back end is opened until the first scan.
        /// </summary>
        public ScanController(IWin32Window owner)
        {
            this.owner = owner;
        }
        #endregion

        #region "Dispose"

        public void Dispose()
        {
            // Disposes a TWAIN controller that is still held, that is, one whose scan has not
            // finished; the field itself is left set.
            if (this.twainController != null)
                this.twainController.Dispose();
        }
        #endregion
    }
}
