using System;
using System.Windows.Forms;
using Vallalia.Kanzlei.Scan;

namespace Vallalia.Net
{
    /// <summary>
    /// Invisible window that gives the scanner drivers a window handle and a message loop. With a scanner it starts
    /// scanning from it once the loop runs. Written from its caller (DirectScanClientChannel).
    /// </summary>
    internal sealed class HiddenForm : Form
    {
        private readonly IScanSource scanner;

        public HiddenForm(IScanSource scanner)
        {
            this.scanner = scanner;
            this.ShowInTaskbar = false;
            this.FormBorderStyle = FormBorderStyle.None;
            this.StartPosition = FormStartPosition.Manual;
            this.Opacity = 0;
            this.Size = new System.Drawing.Size(1, 1);
            this.ScanController = new ScanController(this);
        }

        /// <summary>
        /// The controller the scan runs through; its events report the scanned images and the end.
        /// </summary>
        public ScanController ScanController { get; }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            if (this.scanner != null)
                this.ScanController.Scan(this.scanner);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                this.ScanController.Dispose();
            base.Dispose(disposing);
        }
    }
}
