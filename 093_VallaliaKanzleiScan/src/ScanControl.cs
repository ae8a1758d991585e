/*
 * Shows scanned or loaded document pages one at a time in a zoomable, rotatable preview and
 * returns them as a multipage TIFF. All pages live in imageList, which a scan, a file, a stream, a
 * byte array or the fullscreen dialog fills. Each of these replaces the whole list and calls
 * ShowImage, which goes back to the first page. The toolbar handlers then move frameIndex, change
 * the zoom entry or rotate the page on screen, and ShowZoomImage resizes previewPic after a load
 * or a rotation.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using System.Threading;
using Vallalia.Kanzlei.Scan.Twain;
using RotateFlipType = System.Drawing.RotateFlipType;
using Timer = System.Windows.Forms.Timer;

namespace Vallalia.Kanzlei.Scan {
    /// <summary>
    /// Steuerelemt für Scan oder Scan Vorschau 
    /// </summary>
    [Description("Steuerelemt für Scan oder Scan Vorschau")]
    public partial class ScanControl : UserControl {

        /// <summary>
        /// Pages in order; frameIndex is the zero-based position of the page shown in previewPic
        /// and stays within 0..imageList.Count-1.
        /// </summary>
        private readonly List<Image> imageList = new List<Image>();
        private int frameIndex = 0;

        public ScanControl() {
            this.InitializeComponent();
            // Selects "Auto". This raises SelectedIndexChanged, but ShowZoomImage returns at once
            // because there is no image yet.
            this.zoomStripCb.SelectedIndex = 0;
        }

        [Category("Behavior")]
        [Description("ob Scan Button in Toolbar angezeigt wird")]
        [DefaultValue(true)]
        public bool VisibleScanButton {
            get {
                return this.scanStripBn.Visible;
            }
            set {
                this.scanStripBn.Visible = value;
                scanStripSep.Visible = value;
            }
        }

        [Category("Behavior")]
        [Description("ob Vollbild Modus möglich")]
        [DefaultValue(true)]
        public bool AllowFullscreen {
            get {
                return this.fullScreenStripBn.Visible;
            }
            set {
                this.fullScreenStripBn.Visible = value;
                this.fullScreenStripSep.Visible = value;
            }
        }

        /// <summary>
        /// Zoomt ScanImage anhand zoomStripCb
        /// </summary>
        private void ShowZoomImage() {
            // Without an image there is nothing to size, so the zoom choice is only applied on the
            // next load or rotation.
            if (this.previewPic.Image == null) return;
            double d;
            switch (zoomStripCb.Text) {
                case "Auto":
                    this.previewPic.Dock = System.Windows.Forms.DockStyle.Fill;
                    this.previewPic.SizeMode = PictureBoxSizeMode.Zoom;
                    break;

                default:
                    // Strips the trailing "%" and parses the rest. For "70%" d is 70, so a 1000 x
                    // 1400 page becomes a 700 x 980 picture box. Any text that does not parse
                    // leaves the layout unchanged.
                    if (zoomStripCb.Text.Contains("%") && double.TryParse(zoomStripCb.Text.Remove(zoomStripCb.Text.Length - 1), out d)) {
                        this.previewPic.Dock = System.Windows.Forms.DockStyle.None;
                        this.previewPic.SizeMode = PictureBoxSizeMode.StretchImage;
                        // Scrolls the panel back to its top left before placing the picture at the
                        // origin, so the resized picture starts at the panel's visible corner.
                        this.panel1.AutoScrollPosition = Point.Empty;
                        this.previewPic.Location = Point.Empty;
                        this.previewPic.Width = (int)(this.previewPic.Image.Width * (d / 100));
                        this.previewPic.Height = (int)(this.previewPic.Image.Height * (d / 100));
                    }
                    break;
            }
        }

        /// <summary>
        /// Liefert MultipageTiff
        /// </summary>
        /// <returns></returns>
        public string GetScanImage() {
            // Returns null when no page is loaded; otherwise it returns whatever
            // ImageManager.GetMultipageTiff builds from all pages in list order.
            if (this.imageList.Count > 0)
                return ImageManager.GetMultipageTiff(imageList.ToArray());
            else
                return null;
        }

        #region ToolStrip

        private void zoomStripCb_SelectedIndexChanged(object sender, EventArgs e) {
            ShowZoomImage();
        }

        private void zommReinStripBn_Click(object sender, EventArgs e) {
            // Moves to the next entry, which is a smaller percentage, and stops at the last entry,
            // "5%".
            if (zoomStripCb.SelectedIndex < zoomStripCb.Items.Count - 1)
                zoomStripCb.SelectedIndex += 1;
        }

        private void zoomRausStripBn_Click(object sender, EventArgs e) {
            // Moves back toward "100%" but stops at index 1, so "Auto" at index 0 can only be
            // chosen from the drop-down.
            if (zoomStripCb.SelectedIndex > 1)
                zoomStripCb.SelectedIndex -= 1;
        }

        private void rotateLeftStripBn_Click(object sender, EventArgs e) {
            if (this.previewPic.Image != null)
                RotateImage(RotateFlipType.Rotate270FlipNone);
        }

        private void rotateRightStripBn_Click(object sender, EventArgs e) {
            if (this.previewPic.Image != null)
                RotateImage(RotateFlipType.Rotate90FlipNone);
        }

        private void fullScreenStripBn_Click(object sender, EventArgs e) {
            if (this.AllowFullscreen) {
                if (this.previewPic.Image != null) {
                    // The dialog receives the same Image objects. A rotation made there changes
                    // these pages in place, and the Refresh below shows that change here as well.
                    using (ScanFullscreenDialog dlg = new ScanFullscreenDialog(this.imageList)) {
                        dlg.ShowDialog(this);
                    }
                    previewPic.Refresh();
                }
            }
        }

        #endregion

        #region Scan

        private void scanStripBn_Click(object sender, EventArgs e) {
            // A new scan object is created on each click, with this control passed to Scan as its
            // owner, and its ImagesScanned event delivers the pages.
            var scan = new VallaliaStapelScan();
            scan.ImagesScanned += this.scan_ImagesScanned;
            scan.Scan(this);
        }

        /// <summary>
        /// Übernimmt die gescannten Images
        /// </summary>
        /// <param name="e"></param>
        private void scan_ImagesScanned(object sender, ImagesScannedEventArgs e) {
            // A scan replaces every page loaded before it; it does not append.
            this.imageList.Clear();
            this.imageList.AddRange(e.Images);
            ShowImage();
        }

        #endregion

        private void frameLeftStripBn_Click(object sender, EventArgs e) {
            if (previewPic.Image != null) {
                if (frameIndex > 0) {
                    frameIndex--;
                    ShowFrame(frameIndex);
                }
            }
        }

        private void frameRightStripBn_Click(object sender, EventArgs e) {
            if (previewPic.Image != null) {
                // Stops at the last page. With 3 pages, frameIndex can reach 2 at most.
                if (frameIndex < imageList.Count - 1) {
                    frameIndex++;
                    ShowFrame(frameIndex);
                }
            }
        }

        /// <summary>
        /// Zeigt Image in previewPic
        /// </summary>
        private void ShowImage() {
            // Clears the old picture first, so an empty list leaves the preview blank instead of
            // showing a stale page.
            this.previewPic.Image = null;
            if (this.imageList.Count > 0) {
                this.frameIndex = 0;
                // The page must be set before ShowZoomImage runs, because ShowZoomImage returns
                // early when previewPic has no image.
                this.ShowFrame(frameIndex);
                this.ShowZoomImage();
            }
        }

        private void ShowFrame(int frame) {
            this.frameInfoStripLb.Text = "";
            this.previewPic.Image = imageList[frame];
            // The label is built from the frameIndex field. Every caller here passes frameIndex
            // itself, so page 0 of 3 shows "1/3".
            this.frameInfoStripLb.Text = (frameIndex + 1) + "/" + imageList.Count;
        }

        private void RotateImage(RotateFlipType rotate) {
            // RotateFlip changes the Image object inside imageList, so the rotation stays when the
            // user pages away and comes back. The zoom is then applied again because width and
            // height have swapped.
            this.previewPic.Image.RotateFlip(rotate);
            ShowZoomImage();
            previewPic.Refresh();
        }

        private void LoadImage(Image img) {
            this.imageList.Clear();
            // Counts TIFF pages. A single-page image gives 1, so the loop still runs once.
            var frames = img.GetFrameCount(FrameDimension.Page);
            for (var i = 0; i < frames; i++) {
                img.SelectActiveFrame(FrameDimension.Page, i);
                // SelectActiveFrame switches the content of the same source object, so each page
                // is copied; without the copy, every entry would be that one bitmap.
                this.imageList.Add(ImageManager.CloneImage(img));
            }
            this.ShowImage();
        }

        internal void LoadImages(IEnumerable<Image> imageFrames) {
            this.imageList.Clear();
            this.imageList.AddRange(imageFrames);
            this.ShowImage();
        }

        /// <summary>
        /// Laden von einem MultiPage Tiff 
        /// </summary>
        /// <param name="fileName"></param>
        public void LoadImage(string fileName) {
            // Throws for both null and empty paths before anything touches the file system.
            if (string.IsNullOrEmpty(fileName))
                throw new ArgumentException("Keinen Pfad übergeben.");
            // The Bitmap is disposed once its pages have been cloned, so the file is released after loading.
            using (var bmp = new Bitmap(fileName)) {
                this.LoadImage(bmp);
            }
        }

        public void LoadImage(Stream stream) {
            if (stream == null)
                throw new ArgumentException("Keinen Stream übergeben.");
            // Only the Bitmap is disposed here; the stream is not closed, so the caller still owns
            // it.
            using (var bmp = new Bitmap(stream)) {
                this.LoadImage(bmp);
            }
        }

        public void LoadImage(byte[] bytes) {
            if (bytes == null)
                throw new ArgumentException("Keine Bytes übergeben.");
            // The MemoryStream wraps the array and is disposed after loading, which is possible
            // because all pages have already been cloned.
            using (var ms = new MemoryStream(bytes)) {
                this.LoadImage(ms);
            }
        }

    }

}
