using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Forms;

namespace Vallalia.Kanzlei.Scan.Twain
{
    /// <summary>
    /// Runs a TWAIN scan for the ScanController: lists the sources of the data source manager and
    /// scans from one of them through InternalTwainController, whose events it passes on.
    /// Written from the ScanController's calls.
    /// </summary>
    internal sealed class TwainController : IDisposable
    {
        private readonly IWin32Window owner;
        private InternalTwainController controller;
        private bool scanning;

        internal event EventHandler<ImagesScannedEventArgs> ImagesScanned;
        internal event EventHandler<ImageScannedEventArgs> ImageScanned;
        internal event EventHandler ScanningFinished;

        internal TwainController(IWin32Window owner)
        {
            if (owner == null)
                throw new ArgumentNullException("owner");
            this.owner = owner;
        }

        /// <summary>
        /// True from the start of a scan until the source reports that it is finished.
        /// </summary>
        internal bool Scanning
        {
            get { return this.scanning; }
        }

        /// <summary>
        /// The sources that the data source manager knows; the manager is opened for this call
        /// only.
        /// </summary>
        internal static List<TwainSource> GetSources(IWin32Window owner, bool checkCaps)
        {
            using (InternalTwainController internalController = new InternalTwainController(owner))
            {
                return internalController.GetSources(checkCaps);
            }
        }

        /// <summary>
        /// Starts a scan. The pages arrive through ImageScanned/ImagesScanned while the window
        /// messages of the source are processed; ScanningFinished ends the scan, also when the
        /// source cannot be started.
        /// </summary>
        internal void Scan(TwainSource source)
        {
            if (source == null)
                throw new ArgumentNullException("source");

            if (this.controller == null)
            {
                this.controller = new InternalTwainController(this.owner);
                this.controller.ImageScanned += (s, e) => this.ImageScanned?.Invoke(this, e);
                this.controller.ImagesScanned += (s, e) => this.ImagesScanned?.Invoke(this, e);
                this.controller.ScanningFinished += (s, e) => this.OnScanningFinished();
            }

            this.scanning = true;
            ReturnCodes rc = this.controller.EnableScan(source);
            if (rc != ReturnCodes.Success)
            {
                Trace.TraceWarning("TWAIN-Quelle {0} konnte nicht gestartet werden: {1}", source.DisplayValue, rc);
                this.OnScanningFinished();
            }
        }

        private void OnScanningFinished()
        {
            this.scanning = false;
            this.ScanningFinished?.Invoke(this, EventArgs.Empty);
        }

        public void Dispose()
        {
            if (this.controller != null)
            {
                this.controller.Dispose();
                this.controller = null;
            }
        }
    }
}
