/*
 * Maximized dialog that shows a given set of pages in its own ScanControl, with the scan and
 * fullscreen buttons hidden. The pages are loaded only once the form is shown.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using Vallalia.Common;
using System.Collections.Generic;

namespace Vallalia.Kanzlei.Scan {
    internal partial class ScanFullscreenDialog : Form {

        private readonly IEnumerable<Image> imageFrames;

        public ScanFullscreenDialog(IEnumerable<Image> imageFrames) {
            InitializeComponent();
            this.imageFrames = imageFrames;
        }

        protected override void OnShown(EventArgs e) {
            base.OnShown(e);

            // Paints the form before loading the pages. Load errors are shown through
            // ExceptionHandler and do not propagate out of OnShown.
            this.Refresh();

            try {
                scanControl.LoadImages(imageFrames);
            } catch (Exception ex) {
                ExceptionHandler.Show(this, ex);
            }
        }

    }
}
