/*
 * Previews scanned or loaded multipage images. Every load path (file, stream, byte array, image
 * sequence or a finished scan) clears the cached TIFF path, replaces imageList and calls
 * ShowImage, which shows the first page and applies the zoom. The toolbar then works on that list:
 * the page buttons move frameIndex, the rotate buttons turn the shown page object in place, the
 * zoom combo sizes the picture box inside the scrolling panel, and fullscreen passes the same list
 * to a modal dialog. GetScanImage turns the list into a multipage TIFF once and reuses that path
 * until the next load.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Imaging;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace Vallalia.Kanzlei.Scan
{
    /// <summary>
    /// Steuerelemt für Scan oder Scan Vorschau
    /// </summary>
    [Description("Steuerelemt für Scan oder Scan Vorschau")]
    public class ScanControl : UserControl
    {
        #region Fields

        /// <summary>
        /// Pages in display order. ShowFrame puts these same objects into previewPic, so rotating
        /// the preview also changes the list entry.
        /// </summary>
        private readonly List<Image> imageList;
        /// <summary>
        /// Zero-based index of the shown page. ShowImage resets it to 0, and the page buttons keep
        /// it within 0..imageList.Count-1.
        /// </summary>
        private int frameIndex;
        /// <summary>
        /// Path from GetScanImage; null means the TIFF must be built again.
        /// </summary>
        private string createdPicturePath;

        private System.Windows.Forms.ToolStripButton scanStripBn;
        private System.Windows.Forms.ToolStripSeparator scanStripSep;
        private System.Windows.Forms.ToolStripLabel toolStripLabel1;
        private System.Windows.Forms.ToolStripComboBox zoomStripCb;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.PictureBox previewPic;
        private System.Windows.Forms.ToolStripButton zommReinStripBn;
        private System.Windows.Forms.ToolStripButton zoomRausStripBn;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton rotateLeftStripBn;
        private System.Windows.Forms.ToolStripButton rotateRightStripBn;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripButton frameLeftStripBn;
        private System.Windows.Forms.ToolStripButton frameRightStripBn;
        public System.Windows.Forms.ToolStrip ToolStrip;
        private System.Windows.Forms.ToolStripLabel frameInfoStripLb;
        private System.Windows.Forms.ToolStripSeparator fullScreenStripSep;
        private System.Windows.Forms.ToolStripButton fullScreenStripBn;
        private System.ComponentModel.IContainer components;

        #endregion

        #region Constructor / Destructor

        public ScanControl()
        {
            InitializeComponent();

            imageList = new List<Image>();
            // Index 0 is "Auto". Setting it raises SelectedIndexChanged, and ShowZoomImage returns
            // at once because no image is loaded yet.
            zoomStripCb.SelectedIndex = 0;
        }

        #endregion

        #region Properties

        [DefaultValue(true)]
        [Category("Behavior")]
        [Description("ob Scan Button in Toolbar angezeigt wird")]
        public Boolean VisibleScanButton
        {
            get
            {
                return scanStripBn.Visible;
            }
            set
            {
                // The button and its separator are toggled together so no stray separator remains.
                scanStripBn.Visible = value;
                scanStripSep.Visible = value;
            }
        }

        [DefaultValue(true)]
        [Category("Behavior")]
        [Description("ob Vollbild Modus möglich")]
        public Boolean AllowFullscreen
        {
            get
            {
                return fullScreenStripBn.Visible;
            }
            set
            {
                fullScreenStripBn.Visible = value;
                fullScreenStripSep.Visible = value;
            }
        }

        #endregion

        private void ShowZoomImage()
        {
            if (previewPic.Image == null)
            {
                return;
            }

            // Auto fits the whole page into the panel while keeping its aspect ratio.
            if (zoomStripCb.Text == "Auto")
            {
                previewPic.Dock = DockStyle.Fill;
                previewPic.SizeMode = PictureBoxSizeMode.Zoom;
            }
            else
            {
                Double value;
                // Percent entries are parsed without their last character. For "80%" this yields
                // 80, so a 2480×3508 page gets a 1984×2806 box.
                if (zoomStripCb.Text.Contains("%") && Double.TryParse(
                                                                      zoomStripCb.Text.Remove(zoomStripCb.Text.Length - 1),
                                                                      out value))
                {
                    previewPic.Dock = DockStyle.None;
                    previewPic.SizeMode = PictureBoxSizeMode.StretchImage;

                    // Scrolling back to the origin first makes location (0,0) mean the panel's
                    // top-left corner. The box then starts there, and the panel's AutoScroll sizes
                    // its scrollbars from it.
                    panel1.AutoScrollPosition = Point.Empty;
                    previewPic.Location = Point.Empty;
                    previewPic.Width = (Int32)(previewPic.Image.Width * (value / 100.0));
                    previewPic.Height = (Int32)(previewPic.Image.Height * (value / 100.0));
                }
            }
        }

        /// <summary>
        /// Builds the multipage TIFF once and caches its path. While a path is set it is returned
        /// unchanged, and only a new scan or newly loaded pages clear it. Returns null when no pages are loaded.
        /// </summary>
        public String GetScanImage()
        {
            if (!String.IsNullOrEmpty(createdPicturePath))
            {
                return createdPicturePath;
            }

            if (imageList.Count > 0)
            {
                createdPicturePath = ImageManager.GetMultipageTiff(imageList.ToArray());
                return createdPicturePath;
            }

            return null;
        }

        #region Button-Methoden

        private void zoomStripCb_SelectedIndexChanged(Object sender, EventArgs e)
        {
            ShowZoomImage();
        }

        private void zommReinStripBn_Click(Object sender, EventArgs e)
        {
            // Moves one entry down the list, which means a smaller percentage; at "5%" nothing
            // happens.
            if (zoomStripCb.SelectedIndex < zoomStripCb.Items.Count - 1)
            {
                zoomStripCb.SelectedIndex++;
            }
        }

        private void zoomRausStripBn_Click(Object sender, EventArgs e)
        {
            // Stops at index 1 ("100%"), so this button never switches back to "Auto".
            if (zoomStripCb.SelectedIndex > 1)
            {
                zoomStripCb.SelectedIndex--;
            }
        }

        private void rotateLeftStripBn_Click(Object sender, EventArgs e)
        {
            if (previewPic.Image != null)
            {
                RotateImage(RotateFlipType.Rotate270FlipNone);
            }
        }

        private void rotateRightStripBn_Click(Object sender, EventArgs e)
        {
            if (previewPic.Image != null)
            {
                RotateImage(RotateFlipType.Rotate90FlipNone);
            }
        }

        private void fullScreenStripBn_Click(Object sender, EventArgs e)
        {
            // previewPic.DoubleClick is also wired to this handler, so the AllowFullscreen check
            // is what blocks fullscreen when the button is hidden.
            if (AllowFullscreen && previewPic.Image != null)
            {
                using (ScanFullscreenDialog sfd = new ScanFullscreenDialog(imageList))
                {
                    sfd.ShowDialog(this);
                }

                // Repaints the preview after the modal dialog closes, since the dialog received
                // the same image objects.
                previewPic.Refresh();
            }
        }

        private void scanStripBn_Click(Object sender, EventArgs e)
        {
            VallaliaStapelScan scan = new VallaliaStapelScan();
            scan.ImagesScanned += scan_ImagesScanned;
            // Pages arrive through ImagesScanned, which scan_ImagesScanned handles.
            scan.Scan(this);
        }

        [Obsolete("Dieses Ereigniss muss abgeschafft werden. Mit vielen gescannten Bilder führt es zum OutOfMemoryExceptions.")]
        private void scan_ImagesScanned(Object sender, ImagesScannedEventArgs e)
        {
            // The new pages replace the old ones, so the cached TIFF path no longer matches and is
            // cleared.
            createdPicturePath = null;
            imageList.Clear();
            imageList.AddRange(e.Images);
            ShowImage();
        }

        private void frameLeftStripBn_Click(Object sender, EventArgs e)
        {
            // A null image means nothing is loaded; on the first page the click does nothing.
            if (previewPic.Image != null)
            {
                if (frameIndex > 0)
                {
                    frameIndex--;
                    ShowFrame(frameIndex);
                }
            }
        }

        private void frameRightStripBn_Click(Object sender, EventArgs e)
        {
            if (previewPic.Image != null)
            {
                // Example: with 3 pages frameIndex can reach 2, and a click at 2 does nothing.
                if (frameIndex < imageList.Count - 1)
                {
                    frameIndex++;
                    ShowFrame(frameIndex);
                }
            }
        }

        #endregion

        #region Other-Methoden

        private void ShowImage()
        {
            // Cleared first so that an empty list leaves a blank preview instead of a page from
            // the previous load.
            previewPic.Image = null;

            if (imageList.Count > 0)
            {
                frameIndex = 0;
                ShowFrame(frameIndex);

                ShowZoomImage();
            }
        }

        private void ShowFrame(int frame)
        {
            frameInfoStripLb.Text = "";

            previewPic.Image = imageList[frame];

            // The label uses frameIndex, not frame. Every caller passes frameIndex, so both agree,
            // giving e.g. "2/5" for index 1 of 5 pages.
            frameInfoStripLb.Text = (frameIndex + 1) + "/" + imageList.Count;
        }

        private void RotateImage(RotateFlipType rotate)
        {
            // This changes the page object inside imageList, so the turn survives page switching
            // and reaches the fullscreen dialog. createdPicturePath stays set, so a TIFF already
            // built by GetScanImage keeps the earlier orientation.
            previewPic.Image.RotateFlip(rotate);
            // Zoom is re-applied because a quarter turn swaps width and height, which the percent
            // sizing reads.
            ShowZoomImage();
            previewPic.Refresh();
        }

        /// <summary>Laden einer Bilddatei</summary>
        /// <param name="img">Image</param>
        private void LoadImage(Image img)
        {
            createdPicturePath = null;
            imageList.Clear();

            // Example: a three-page TIFF gives 3, and the loop selects and clones pages 0, 1 and
            // 2.
            int imageFrames = img.GetFrameCount(FrameDimension.Page);

            for (int i = 0; i < imageFrames; i++)
            {
                // The active frame decides which page img presents, so it is selected before each
                // CloneImage call.
                img.SelectActiveFrame(FrameDimension.Page, i);

                imageList.Add(ImageManager.CloneImage(img));
            }

            ShowImage();
        }

        /// <summary>
        /// Takes the given images as they are, without cloning, so the control shares them with the
        /// caller.
        /// </summary>
        internal void LoadImages(IEnumerable<Image> imageFrames)
        {
            createdPicturePath = null;
            imageList.Clear();
            imageList.AddRange(imageFrames);

            ShowImage();
        }

        /// <summary>Laden einer Bilddatei</summary>
        /// <param name="fileName">Pfad zur Bilddatei</param>
        public void LoadImage(String fileName)
        {
            // A null or empty path throws ArgumentException before any file is accessed.
            if (String.IsNullOrEmpty(fileName))
            {
                throw new ArgumentException("Keinen Pfad übergeben.");
            }

            // The Bitmap is disposed once its pages have been cloned, so the file is released.
            using (var bitmap = new Bitmap(fileName))
            {
                LoadImage(bitmap);
            }
        }

        /// <summary>Laden einer Bilddatei</summary>
        /// <param name="stream">Stream</param>
        public void LoadImage(Stream stream)
        {
            if (stream == null)
            {
                throw new ArgumentException("Keinen Stream übergeben.");
            }

            using (var bitmap = new Bitmap(stream))
            {
                LoadImage(bitmap);
            }
        }

        /// <summary>Laden einer Bilddatei</summary>
        /// <param name="bytes">Bilddaten als Bytearray</param>
        public void LoadImage(Byte[] bytes)
        {
            if (bytes == null)
            {
                throw new ArgumentException("Keine Bytes übergeben.");
            }

            // Byte input reuses the stream path through a MemoryStream that lives for the whole
            // load.
            using (MemoryStream ms = new MemoryStream(bytes))
            {
                LoadImage(ms);
            }
        }

        #endregion

        #region Dispose Methoden

        protected override void Dispose(Boolean disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }

            base.Dispose(disposing);
        }
        #endregion

        private void InitializeComponent()
        {
            this.ToolStrip = new System.Windows.Forms.ToolStrip();
            this.scanStripBn = new System.Windows.Forms.ToolStripButton();
            this.scanStripSep = new System.Windows.Forms.ToolStripSeparator();
            this.fullScreenStripBn = new System.Windows.Forms.ToolStripButton();
            this.fullScreenStripSep = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripLabel1 = new System.Windows.Forms.ToolStripLabel();
            this.zoomStripCb = new System.Windows.Forms.ToolStripComboBox();
            this.zommReinStripBn = new System.Windows.Forms.ToolStripButton();
            this.zoomRausStripBn = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.rotateLeftStripBn = new System.Windows.Forms.ToolStripButton();
            this.rotateRightStripBn = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.frameLeftStripBn = new System.Windows.Forms.ToolStripButton();
            this.frameInfoStripLb = new System.Windows.Forms.ToolStripLabel();
            this.frameRightStripBn = new System.Windows.Forms.ToolStripButton();
            this.panel1 = new System.Windows.Forms.Panel();
            this.previewPic = new System.Windows.Forms.PictureBox();
            this.ToolStrip.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.previewPic)).BeginInit();
            this.SuspendLayout();
            // 
            // ToolStrip
            // 
            this.ToolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.ToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.scanStripBn,
            this.scanStripSep,
            this.fullScreenStripBn,
            this.fullScreenStripSep,
            this.toolStripLabel1,
            this.zoomStripCb,
            this.zommReinStripBn,
            this.zoomRausStripBn,
            this.toolStripSeparator1,
            this.rotateLeftStripBn,
            this.rotateRightStripBn,
            this.toolStripSeparator2,
            this.frameLeftStripBn,
            this.frameInfoStripLb,
            this.frameRightStripBn});
            this.ToolStrip.Location = new System.Drawing.Point(0, 0);
            this.ToolStrip.Name = "ToolStrip";
            this.ToolStrip.Size = new System.Drawing.Size(428, 25);
            this.ToolStrip.TabIndex = 5;
            this.ToolStrip.Text = "toolStrip1";
            // 
            // scanStripBn
            // 
            this.scanStripBn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.scanStripBn.Image = global::Vallalia.Kanzlei.Scan.Properties.Resources.Scanner_16;
            this.scanStripBn.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.scanStripBn.Name = "scanStripBn";
            this.scanStripBn.Size = new System.Drawing.Size(23, 22);
            this.scanStripBn.Text = "Scannen";
            this.scanStripBn.Click += new System.EventHandler(this.scanStripBn_Click);
            // 
            // scanStripSep
            // 
            this.scanStripSep.Name = "scanStripSep";
            this.scanStripSep.Size = new System.Drawing.Size(6, 25);
            // 
            // fullScreenStripBn
            // 
            this.fullScreenStripBn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.fullScreenStripBn.Image = global::Vallalia.Kanzlei.Scan.Properties.Resources.anwendung;
            this.fullScreenStripBn.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.fullScreenStripBn.Name = "fullScreenStripBn";
            this.fullScreenStripBn.Size = new System.Drawing.Size(23, 22);
            this.fullScreenStripBn.Text = "Vollbild";
            this.fullScreenStripBn.Click += new System.EventHandler(this.fullScreenStripBn_Click);
            // 
            // fullScreenStripSep
            // 
            this.fullScreenStripSep.Name = "fullScreenStripSep";
            this.fullScreenStripSep.Size = new System.Drawing.Size(6, 25);
            // 
            // toolStripLabel1
            // 
            this.toolStripLabel1.Name = "toolStripLabel1";
            this.toolStripLabel1.Size = new System.Drawing.Size(42, 22);
            this.toolStripLabel1.Text = "Zoom:";
            // 
            // zoomStripCb
            // 
            this.zoomStripCb.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.zoomStripCb.Items.AddRange(new object[] {
            "Auto",
            "100%",
            "90%",
            "80%",
            "70%",
            "60%",
            "50%",
            "40%",
            "30%",
            "20%",
            "10%",
            "5%"});
            this.zoomStripCb.Name = "zoomStripCb";
            this.zoomStripCb.Size = new System.Drawing.Size(121, 25);
            this.zoomStripCb.SelectedIndexChanged += new System.EventHandler(this.zoomStripCb_SelectedIndexChanged);
            // 
            // zommReinStripBn
            // 
            this.zommReinStripBn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.zommReinStripBn.Image = global::Vallalia.Kanzlei.Scan.Properties.Resources.reinZommen;
            this.zommReinStripBn.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.zommReinStripBn.Name = "zommReinStripBn";
            this.zommReinStripBn.Size = new System.Drawing.Size(23, 22);
            this.zommReinStripBn.Text = "Verkleinern";
            this.zommReinStripBn.Click += new System.EventHandler(this.zommReinStripBn_Click);
            // 
            // zoomRausStripBn
            // 
            this.zoomRausStripBn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.zoomRausStripBn.Image = global::Vallalia.Kanzlei.Scan.Properties.Resources.rausZommen;
            this.zoomRausStripBn.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.zoomRausStripBn.Name = "zoomRausStripBn";
            this.zoomRausStripBn.Size = new System.Drawing.Size(23, 22);
            this.zoomRausStripBn.Text = "Vergrößern";
            this.zoomRausStripBn.Click += new System.EventHandler(this.zoomRausStripBn_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // rotateLeftStripBn
            // 
            this.rotateLeftStripBn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.rotateLeftStripBn.Image = global::Vallalia.Kanzlei.Scan.Properties.Resources.shape_rotate_anticlockwise;
            this.rotateLeftStripBn.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.rotateLeftStripBn.Name = "rotateLeftStripBn";
            this.rotateLeftStripBn.Size = new System.Drawing.Size(23, 22);
            this.rotateLeftStripBn.Text = "Gegen den Uhrzeigersinn drehen";
            this.rotateLeftStripBn.Click += new System.EventHandler(this.rotateLeftStripBn_Click);
            // 
            // rotateRightStripBn
            // 
            this.rotateRightStripBn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.rotateRightStripBn.Image = global::Vallalia.Kanzlei.Scan.Properties.Resources.shape_rotate_clockwise;
            this.rotateRightStripBn.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.rotateRightStripBn.Name = "rotateRightStripBn";
            this.rotateRightStripBn.Size = new System.Drawing.Size(23, 22);
            this.rotateRightStripBn.Text = "Im Uhrzeigersinn drehen";
            this.rotateRightStripBn.Click += new System.EventHandler(this.rotateRightStripBn_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
            // 
            // frameLeftStripBn
            // 
            this.frameLeftStripBn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.frameLeftStripBn.Image = global::Vallalia.Kanzlei.Scan.Properties.Resources.DataContainer_MovePreviousHS;
            this.frameLeftStripBn.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.frameLeftStripBn.Name = "frameLeftStripBn";
            this.frameLeftStripBn.Size = new System.Drawing.Size(23, 22);
            this.frameLeftStripBn.Text = "Vorherige Seite";
            this.frameLeftStripBn.Click += new System.EventHandler(this.frameLeftStripBn_Click);
            // 
            // frameInfoStripLb
            // 
            this.frameInfoStripLb.Name = "frameInfoStripLb";
            this.frameInfoStripLb.Size = new System.Drawing.Size(24, 22);
            this.frameInfoStripLb.Text = "1/1";
            // 
            // frameRightStripBn
            // 
            this.frameRightStripBn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.frameRightStripBn.Image = global::Vallalia.Kanzlei.Scan.Properties.Resources.DataContainer_MoveNextHS;
            this.frameRightStripBn.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.frameRightStripBn.Name = "frameRightStripBn";
            this.frameRightStripBn.Size = new System.Drawing.Size(23, 22);
            this.frameRightStripBn.Text = "Nächste Seite";
            this.frameRightStripBn.Click += new System.EventHandler(this.frameRightStripBn_Click);
            // 
            // panel1
            // 
            this.panel1.AutoScroll = true;
            this.panel1.Controls.Add(this.previewPic);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 25);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(428, 135);
            this.panel1.TabIndex = 4;
            // 
            // previewPic
            // 
            this.previewPic.Location = new System.Drawing.Point(14, 18);
            this.previewPic.Name = "previewPic";
            this.previewPic.Size = new System.Drawing.Size(93, 48);
            this.previewPic.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.previewPic.TabIndex = 1;
            this.previewPic.TabStop = false;
            this.previewPic.DoubleClick += new System.EventHandler(this.fullScreenStripBn_Click);
            // 
            // ScanControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.ToolStrip);
            this.Name = "ScanControl";
            this.Size = new System.Drawing.Size(428, 160);
            this.ToolStrip.ResumeLayout(false);
            this.ToolStrip.PerformLayout();
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.previewPic)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
