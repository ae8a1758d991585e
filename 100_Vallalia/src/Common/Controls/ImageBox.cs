/*
 * Shows a GDI+ image in a scrollable, zoomable user control whose toolbar offers zoom modes,
 * paging through multi-page images, 90-degree rotation, optional printing and a dragged area
 * selection. Images arrive through DisplayImage, which releases earlier copies, counts the pages
 * and hands over to ResizePic. ResizePic derives the zoom factor from the zoom mode and places the
 * inner PicControl, whose painting calls back into PaintPicture. Rotation works on a one-page copy
 * while origImage keeps the source, and SetActiveFrame, DisplayImage and Dispose restore or
 * release these copies. The selection is stored in image coordinates and converted through the
 * zoom factor for both mouse input and drawing.
 */
using System.Diagnostics;
using System;
using System.ComponentModel;
using System.Drawing.Imaging;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace Vallalia.Common.Controls
{
    /// <summary>
    /// Composite control: a bottom toolbar plus a fill-docked scroll panel, which hosts a
    /// PicControl sized to the zoomed image so that the panel's scrollbars follow the zoom.
    /// </summary>
    [Description("Zeigt alle von GDI+ unterstützten Bilder an."), DefaultEvent("ImageAreaSelected"), DefaultProperty("AllowImageSelection"), ToolboxBitmap(typeof(PictureBox), "PictureBox.bmp")]
    public class ImageBox : UserControl
    {
        /// <summary>
        /// Cached by the BmpCodecInfo getter; despite its name, it holds the encoder whose FormatID
        /// matches ImageFormat.Tiff.
        /// </summary>
        private static ImageCodecInfo bmpCodecInfo;
        private int frameCount;
        /// <summary>
        /// One-based page number; the value passed to SelectActiveFrame is this minus one.
        /// </summary>
        private int activeFrame;
        private ZoomModes zoomMode;
        /// <summary>
        /// Range 0.01 to 10, enforced by SetZoomFactor; 1 draws one image pixel per screen pixel
        /// horizontally once the resolution ratio is applied.
        /// </summary>
        private float zoomFactor;
        /// <summary>
        /// The image being drawn; after a rotation this is the rotated one-page copy rather than
        /// the caller's image.
        /// </summary>
        private Image image;
        /// <summary>
        /// Non-null only after a rotation; it then holds the unrotated source so that paging or
        /// replacing the image can return to it.
        /// </summary>
        private Image origImage;
        /// <summary>
        /// Set only by LoadFile and cleared by DisplayImage, so it also marks the current image as
        /// owned by this control and as printable from disk.
        /// </summary>
        private string lastFileName;
        /// <summary>
        /// Horizontal resolution divided by vertical resolution; image widths are divided by it so
        /// that pixels with different horizontal and vertical resolution keep their shape.
        /// </summary>
        private float h2rRes;
        private PicControl pictureHolder;
        /// <summary>
        /// Cached one-page copy of the active page of a multi-page image, drawn in place of the
        /// full image; clonedPage records which page it was made from.
        /// </summary>
        private bool allowPrint;
        private Image singlePage;
        private int clonedPage;
        private bool isSelecting;
        /// <summary>
        /// Stored in image coordinates, so it stays on the same image area when the zoom changes.
        /// </summary>
        private Rectangle selection;
        private Point selectionStartPoint;
        private IContainer components;
        private ToolStripEx toolStrip;
        private ToolStripButton zoomOutToolStripButton;
        private ToolStripButton zoomFullToolStripButton;
        private ToolStripButton zoomOrigToolStripButton;
        private ToolStripButton zoomWidthToolStripButton;
        private ToolStripButton zoomInToolStripButton;
        private ToolStripLabel zoomToolStripLabel;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripButton firstToolStripButton;
        private ToolStripButton prevToolStripButton;
        private ToolStripLabel framesToolStripLabel;
        private ToolStripButton nextToolStripButton;
        private ToolStripButton lastToolStripButton;
        private ToolStripSeparator printToolStripSeparator;
        private ToolStripButton printToolStripButton;
        private ScrollableControl scrollPanel;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripButton rotateLeftToolStripButton;
        private ToolStripButton rotateRightToolStripButton;

        public ImageBox() : this((IContainer)null)
        {
        }

        /// <summary>
        /// Registering with the container lets a designer-generated container dispose this control
        /// together with its other components.
        /// </summary>
        public ImageBox(IContainer container)
        {
            if (container != null)
                container.Add((IComponent)this);
            this.allowPrint = true;
            this.InitializeComponent();
            // Turns off the standard click and double-click handling on this control.
            this.SetStyle(ControlStyles.StandardClick | ControlStyles.StandardDoubleClick, false);
        }

        [Description("Wird ausgelöst, wenn AllowImageSelection true ist und der Benutzer einen Bereich in einem Bild ausgewählt hat.")]
        public event EventHandler<ImageAreaSelectedEventArgs> ImageAreaSelected;

        [Category("Behavior"), Description("Gibt an, ob Drucken mit dem Windows Foto-Assistenten erlaubt ist."), DefaultValue(true)]
        public bool AllowPrint
        {
            get
            {
                return this.allowPrint;
            }

            // Before the handle exists the value is only stored, and OnLoad later applies it to
            // the toolbar; afterwards the print items are shown only when the wizard is also
            // available.
            set
            {
                if (this.allowPrint == value)
                    return;
                this.allowPrint = value;
                if (!this.IsHandleCreated)
                    return;
                value &= WiaPhotoPrintingWizard.Available;
                this.printToolStripSeparator.Visible = value;
                this.printToolStripButton.Visible = value;
            }
        }

        [Category("Behavior"), Description("Gibt an, ob ein Bereich auf einem Bild markiert werden darf."), DefaultValue(false)]
        public bool AllowImageSelection { get; set; }

        /// <summary>
        /// Image.FromFile keeps the file open for as long as the image lives; the image is released
        /// when it is replaced or the control is disposed.
        /// </summary>
        public void LoadFile(string fileName)
        {
            this.CancelSelection();
            this.Image = Image.FromFile(fileName);
            // The order matters: the Image setter clears lastFileName, so it has to be set after
            // the assignment to mark the new image as owned and printable.
            this.lastFileName = fileName;
        }

        [DefaultValue((string)null)]
        public Image Image
        {
            get
            {
                return this.image;
            }

            set
            {
                this.DisplayImage(value, false);
            }
        }

        /// <summary>
        /// With keepZoom false the view switches to FullPage; with true the current zoom mode and
        /// factor are applied to the new image.
        /// </summary>
        public void DisplayImage(Image image, bool keepZoom)
        {
            // An image loaded by LoadFile belongs to this control and is released when replaced.
            Image ownedImage = this.lastFileName != null ? (this.origImage ?? this.image) : (Image)null;
            this.lastFileName = null;
            this.CancelSelection();
            // While origImage is set, image is the rotated copy made by Rotate, which is always
            // disposed here; origImage itself is only disposed through ownedImage.
            if (this.origImage != null)
            {
                if (this.image != null)
                    this.image.Dispose();
                this.origImage = null;
            }
            if (this.singlePage != null)
            {
                this.singlePage.Dispose();
                this.singlePage = null;
            }
            // The reference check keeps the incoming image alive when the caller passes in the
            // same owned instance again.
            if (ownedImage != null && ownedImage != image)
                ownedImage.Dispose();
            this.image = image;
            if (image != null)
            {
                try
                {
                    int pageCount = 1;
                    // Only the page dimension sets the page count; images with animation frames
                    // but no page dimension are shown as a single page.
                    foreach (Guid guid in this.image.FrameDimensionsList)
                    {
                        if (guid == FrameDimension.Page.Guid)
                            pageCount = image.GetFrameCount(FrameDimension.Page);
                        else if (guid == FrameDimension.Time.Guid)
                            image.GetFrameCount(FrameDimension.Time);
                    }

                    // The FrameCount setter also selects page 1 and updates the paging buttons and
                    // label.
                    this.FrameCount = pageCount;
                }
                catch (Exception)
                {
                    Trace.TraceError("Error getting page count. Assuming 1.");
                    this.FrameCount = 1;
                }
                if (keepZoom)
                    this.ResizePic();
                else
                    this.SetZoomMode(ImageBox.ZoomModes.FullPage, true);
            }
            else
            {
                this.FrameCount = 0;
                if (this.pictureHolder != null)
                    this.pictureHolder.Invalidate();
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int FrameCount
        {
            get
            {
                return this.frameCount;
            }

            // Selects page 1 without redrawing, because DisplayImage resizes and repaints right
            // after; a count of zero blanks the page label.
            private set
            {
                this.frameCount = value;
                bool hasSeveralPages = value > 1;
                this.firstToolStripButton.Enabled = hasSeveralPages;
                this.lastToolStripButton.Enabled = hasSeveralPages;
                this.framesToolStripLabel.Enabled = hasSeveralPages;
                if (this.frameCount < 1)
                    this.framesToolStripLabel.Text = string.Empty;
                else
                    this.SetActiveFrame(1, false);
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int ActiveFrame
        {
            get
            {
                return this.activeFrame;
            }

            set
            {
                this.SetActiveFrame(value, true);
            }
        }

        /// <summary>
        /// Out-of-range values are ignored, so prev on page 1 (value 0) or next on the last page
        /// (value FrameCount + 1) do nothing.
        /// </summary>
        private void SetActiveFrame(int value, bool redraw)
        {
            if (value <= 0 || value > this.frameCount || this.image == null)
                return;
            this.nextToolStripButton.Enabled = value < this.frameCount;
            this.prevToolStripButton.Enabled = value > 1;
            // For example page 2 of 5 shows "2/5".
            this.framesToolStripLabel.Text = string.Format("{0}/{1}", value, this.frameCount);
            // Switching pages drops any rotation: the rotated copy is disposed and the unrotated
            // source, which still has every page, becomes the image again.
            if (this.origImage != null)
            {
                if (this.singlePage != null)
                {
                    this.singlePage.Dispose();
                    this.singlePage = null;
                }
                this.image.Dispose();
                this.image = this.origImage;
                this.origImage = null;
            }
            // The rotated copy has a single page, which is why origImage has to be restored before
            // SelectActiveFrame is called.
            this.image.SelectActiveFrame(FrameDimension.Page, value - 1);
            this.activeFrame = value;
            if (!redraw)
                return;
            this.ResizePic();
        }

        [DefaultValue(typeof(ZoomModes), "FullPage"), Category(), Description("Gibt das Darstellungsmodus zurück oder legt es fest."), RefreshProperties(RefreshProperties.Repaint)]
        public ZoomModes ZoomMode
        {
            get
            {
                return this.zoomMode;
            }

            set
            {
                this.SetZoomMode(value, true);
            }
        }

        public enum ZoomModes
        {
            FullPage,
            PageWidth,
            OrigSize,
            Percentage,
        }

        /// <summary>
        /// Only the three mode buttons are kept in sync; Percentage leaves them all unchecked.
        /// OrigSize fixes the factor at 1 right away, while FullPage and PageWidth get their factor
        /// in ResizePic.
        /// </summary>
        private void SetZoomMode(ImageBox.ZoomModes value, bool redrawImage)
        {
            this.zoomMode = value;
            switch (value)
            {
                case ImageBox.ZoomModes.FullPage:
                    this.zoomFullToolStripButton.Checked = true;
                    this.zoomOrigToolStripButton.Checked = false;
                    this.zoomWidthToolStripButton.Checked = false;
                    break;
                case ImageBox.ZoomModes.PageWidth:
                    this.zoomFullToolStripButton.Checked = false;
                    this.zoomOrigToolStripButton.Checked = false;
                    this.zoomWidthToolStripButton.Checked = true;
                    break;
                case ImageBox.ZoomModes.OrigSize:
                    this.SetZoomFactor(1f, false);
                    this.zoomFullToolStripButton.Checked = false;
                    this.zoomOrigToolStripButton.Checked = true;
                    this.zoomWidthToolStripButton.Checked = false;
                    break;
                default:
                    this.zoomFullToolStripButton.Checked = false;
                    this.zoomOrigToolStripButton.Checked = false;
                    this.zoomWidthToolStripButton.Checked = false;
                    break;
            }
            if (!redrawImage)
                return;
            this.ResizePic();
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), RefreshProperties(RefreshProperties.Repaint)]
        public float ZoomFactor
        {
            get
            {
                return this.zoomFactor;
            }

            set
            {
                this.SetZoomFactor(value, true);
            }
        }

        /// <summary>
        /// Clamps the factor first, for example 0.005 becomes 0.01 and 16 becomes 10, then updates
        /// the percentage label; 0.5 shows "50%" and 1.234 shows "123%".
        /// </summary>
        private void SetZoomFactor(float factor, bool updateImage)
        {
            if ((double)factor < 0.01)
                factor = 0.01f;
            if ((double)factor > 10.0)
                factor = 10f;
            this.zoomFactor = factor;
            this.zoomToolStripLabel.Text = string.Format("{0}%", Math.Round((double)(this.zoomFactor * 100f), 0));
            if (!updateImage)
                return;
            this.ResizePic();
        }

        [DefaultValue(typeof(Color), "Window")]
        public override Color BackColor
        {
            get
            {
                return base.BackColor;
            }

            set
            {
                base.BackColor = value;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        protected override Size DefaultSize
        {
            get
            {
                return new Size(320, 160);
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        protected override Size DefaultMinimumSize
        {
            get
            {
                return new Size(320, 100);
            }
        }

        /// <summary>
        /// Resizing the control recomputes the fit-based zoom modes and centres the picture again.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            this.ResizePic();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            // The wheel zooms only while Ctrl is held down.
            if (e == null || (Control.ModifierKeys & Keys.Control) != Keys.Control)
                return;
            // Integer division by 120 counts the notches, so a delta of 120 zooms in by 0.02 and
            // -240 zooms out by 0.04.
            float notches = e.Delta / 120;
            // Switching to Percentage first stops ResizePic from replacing the new factor with a
            // fitted one.
            this.SetZoomMode(ZoomModes.Percentage, false);
            this.ZoomFactor = this.zoomFactor + notches * 0.02f;
        }

        /// <summary>
        /// The picture control is created here, and ResizePic creates it on demand if it runs
        /// earlier.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            this.CreatePicControl();
            bool canPrint = this.AllowPrint && WiaPhotoPrintingWizard.Available;
            this.printToolStripButton.Visible = canPrint;
            this.printToolStripSeparator.Visible = canPrint;
        }

        /// <summary>
        /// Returns at once if the control already exists; the bounds set here are later replaced by
        /// ResizePic's SetBounds.
        /// </summary>
        private void CreatePicControl()
        {
            if (this.pictureHolder != null)
                return;
            this.pictureHolder = new PicControl(this);
            this.scrollPanel.Controls.Add((Control)this.pictureHolder);
            this.pictureHolder.Location = new Point(53, 14);
            this.pictureHolder.Name = "pictureHolder";
            this.pictureHolder.Size = new Size(230, 72);
            this.pictureHolder.TabIndex = 0;
            this.pictureHolder.TabStop = false;
            this.pictureHolder.Click += new EventHandler(this.pictureHolder_Click);
            this.pictureHolder.MouseDown += new MouseEventHandler(this.OnPicHolderMouseDown);
            this.pictureHolder.MouseMove += new MouseEventHandler(this.OnPicHolderMouseMove);
            this.pictureHolder.MouseUp += new MouseEventHandler(this.OnPicHolderMouseUp);
        }

        /// <summary>
        /// Called by PicControl.OnPaint, with coordinates relative to the picture control, whose
        /// size already equals the zoomed image size.
        /// </summary>
        private void PaintPicture(Graphics g)
        {
            if (this.image == null)
                return;

            try
            {
                // A ratio of 0 or 1 leaves the width unchanged; otherwise a 1000-pixel-wide image
                // at 200x100 dpi (ratio 2) is drawn 500 units wide before zooming.
                float width = this.h2rRes != 0.0f && (double)this.h2rRes != 1.0 ? (float)this.image.Width / this.h2rRes : (float)this.image.Width;
                if (this.frameCount > 1)
                {
                    // A new page copy is made only when none is cached or the active page has
                    // changed since it was made.
                    if (this.singlePage == null || this.activeFrame != this.clonedPage)
                    {
                        if (this.singlePage != null)
                            this.singlePage.Dispose();
                        this.singlePage = ImageBox.CloneCurrentPage(this.image);
                        this.clonedPage = this.activeFrame;
                    }
                    g.DrawImage(this.singlePage, 0.0f, 0.0f, width * this.zoomFactor, (float)this.image.Height * this.zoomFactor);
                }
                else
                    g.DrawImage(this.image, 0.0f, 0.0f, width * this.zoomFactor, (float)this.image.Height * this.zoomFactor);
            }
            catch (Exception ex)
            {
                // Drawing errors are only traced, and the selection below is still painted.
                Trace.TraceError("DrawImage: {0}", ex.Message);
            }
            if (this.selection.IsEmpty)
                return;
            // Converts the selection from image coordinates to screen coordinates, for example x
            // 100 at zoom 0.5 is painted at 50.
            g.FillRectangle(Brushes.Black, this.ToScreenCoord(this.selection.X), this.ToScreenCoord(this.selection.Y), this.ToScreenCoord(this.selection.Width), this.ToScreenCoord(this.selection.Height));
        }

        /// <summary>
        /// Works out the zoom factor for the fit-based modes, then sizes the picture control to the
        /// zoomed image and centres it in the scroll panel; Percentage and OrigSize keep the
        /// current factor.
        /// </summary>
        private void ResizePic()
        {
            if (this.image == null)
                return;
            float width = (float)this.image.Width;
            float height = (float)this.image.Height;
            try
            {
                // A reading that throws falls back to a ratio of 1.
                this.h2rRes = this.image.HorizontalResolution / this.image.VerticalResolution;
            }
            catch (Exception ex)
            {
                this.h2rRes = 1f;
                Trace.TraceError("Error getting horizontal/vertical resolution: {0}", ex.Message);
            }
            if ((double)this.h2rRes != 0.0)
                width /= this.h2rRes;
            switch (this.zoomMode)
            {
                case ImageBox.ZoomModes.FullPage:
                    // For example, an 800x1000 image in a 400x300 panel gives min(300/1000,
                    // 400/800) = 0.3, so the whole page fits.
                    this.SetZoomFactor(Math.Min((float)this.scrollPanel.Height / height, (float)this.scrollPanel.Width / width), false);
                    break;
                case ImageBox.ZoomModes.OrigSize:
                    this.SetZoomFactor(1f, false);
                    break;
                case ImageBox.ZoomModes.PageWidth:
                    // Leaves room for a vertical scrollbar, since a page that fills the width is
                    // usually taller than the panel.
                    this.SetZoomFactor(((float)this.scrollPanel.Width - (float)SystemInformation.VerticalScrollBarWidth) / width, false);
                    break;
            }
            float scaledWidth = width * this.zoomFactor;
            float scaledHeight = height * this.zoomFactor;
            Rectangle clientRectangle = this.scrollPanel.ClientRectangle;
            // Centres the picture horizontally, keeping space for the vertical scrollbar when the
            // picture is taller than the panel; in the 800x1000 example the scaled size is
            // 240x300, so left = (400 - 240) / 2 = 80.
            int left = !((double)scaledHeight > (double)this.scrollPanel.Height) ? (int)(((double)clientRectangle.Width - (double)scaledWidth) / 2.0) : (int)(((double)clientRectangle.Width - (double)SystemInformation.VerticalScrollBarWidth - (double)scaledWidth) / 2.0);
            // Pictures wider than the panel start at the left edge and are reached by scrolling
            // instead of being centred at a negative offset.
            if (left < 0)
                left = 0;
            int top = (int)((double)clientRectangle.Top + ((double)clientRectangle.Height - (double)scaledHeight) / 2.0);
            if (top < 0)
                top = 0;
            if (this.pictureHolder == null)
                this.CreatePicControl();
            // AutoScroll is turned off while the child is moved and resized, then turned on again.
            this.scrollPanel.AutoScroll = false;
            this.pictureHolder.SetBounds(left, top, (int)scaledWidth, (int)scaledHeight, BoundsSpecified.All);
            this.scrollPanel.AutoScroll = true;
            this.pictureHolder.Refresh();
        }

        /// <summary>
        /// Rotates only the current page: the source is kept in origImage on the first rotation,
        /// and later rotations keep turning the existing copy.
        /// </summary>
        private void Rotate(RotateFlipType rotateFlipType)
        {
            if (this.image == null)
                return;
            try
            {
                if (this.origImage == null)
                {
                    this.origImage = this.image;
                    // The clone starts on page 1, so the current page is selected on it again
                    // before the single page is extracted.
                    this.image = (Image)this.origImage.Clone();
                    int activeFrame = this.ActiveFrame;
                    if (activeFrame != 1 && this.FrameCount > 1)
                        this.image.SelectActiveFrame(FrameDimension.Page, activeFrame - 1);
                }
                if (this.frameCount > 0)
                {
                    Image previousCopy = this.image;
                    // Replaces the copy with a one-page bitmap of its current page, so the
                    // rotation applies to that page alone.
                    this.image = (Image)ImageBox.CloneCurrentPage(previousCopy);
                    previousCopy.Dispose();
                }
                this.image.RotateFlip(rotateFlipType);
                // The cached page copy still shows the unrotated page, so it is discarded and
                // PaintPicture builds a new one.
                if (this.singlePage != null)
                {
                    this.singlePage.Dispose();
                    this.singlePage = null;
                }
                this.ResizePic();
            }
            catch (Exception ex)
            {
                Trace.TraceError("Fehler beim Drehen des Bildes: {0}", ex.Message);
            }
        }

        /// <summary>
        /// Saving to TIFF and reading the stream back gives a new Bitmap built from the image's
        /// current frame, independent of the source; the stream is created with a fixed initial
        /// capacity.
        /// </summary>
        private static Bitmap CloneCurrentPage(Image image)
        {
            MemoryStream memoryStream = new MemoryStream(1232896);
            image.Save((Stream)memoryStream, ImageFormat.Tiff);
            return (Bitmap)Image.FromStream((Stream)memoryStream);
        }

        /// <summary>
        /// Shared by the three mode buttons. Because they check on click, the handler acts only
        /// when the click leaves the button checked, and it parses the button's Tag as a ZoomModes
        /// name.
        /// </summary>
        private void OnZoomToolStripButtonClick(object sender, EventArgs e)
        {
            ToolStripButton toolStripButton = sender as ToolStripButton;
            if (toolStripButton == null || !toolStripButton.Checked)
                return;
            ZoomModes zoomModes = (ZoomModes)Enum.Parse(typeof(ZoomModes), toolStripButton.Tag as string);
            this.SetZoomMode(zoomModes, true);
        }

        private void zoomOutToolStripButton_Click(object sender, EventArgs e)
        {
            if (this.ZoomMode != ZoomModes.Percentage)
                this.SetZoomMode(ZoomModes.Percentage, false);
            // Halves the factor, for example 0.3 becomes 0.15, within SetZoomFactor's lower limit
            // of 0.01.
            this.SetZoomFactor(this.zoomFactor * 0.5f, true);
        }

        private void zoomInToolStripButton_Click(object sender, EventArgs e)
        {
            if (this.ZoomMode != ZoomModes.Percentage)
                this.SetZoomMode(ZoomModes.Percentage, false);
            // Doubles the factor, for example 6 becomes 10 after clamping to the upper limit.
            this.SetZoomFactor(this.zoomFactor * 2f, true);
        }

        private void nextToolStripButton_Click(object sender, EventArgs e)
        {
            // Out of range pages are ignored by SetActiveFrame, so this does nothing on the last
            // page.
            ++this.ActiveFrame;
        }

        private void lastToolStripButton_Click(object sender, EventArgs e)
        {
            this.ActiveFrame = this.FrameCount;
        }

        private void prevToolStripButton_Click(object sender, EventArgs e)
        {
            --this.ActiveFrame;
        }

        private void firstToolStripButton_Click(object sender, EventArgs e)
        {
            this.ActiveFrame = 1;
        }

        private void rotateRightToolStripButton_Click(object sender, EventArgs e)
        {
            this.Rotate(RotateFlipType.Rotate90FlipNone);
            // Rotation creates full-size page copies, so a collection is forced
            // right afterwards.
            GC.Collect();
        }

        private void rotateLeftToolStripButton_Click(object sender, EventArgs e)
        {
            this.Rotate(RotateFlipType.Rotate270FlipNone);
            GC.Collect();
        }

        private void pictureHolder_Click(object sender, EventArgs e)
        {
            this.Focus();
        }

        private void scrollPanel_Click(object sender, EventArgs e)
        {
            this.Focus();
        }

        /// <summary>
        /// Only files opened through LoadFile that still exist on disk are printed; images passed
        /// in directly do nothing here.
        /// </summary>
        private void printToolStripButton_Click(object sender, EventArgs e)
        {
            try
            {
                if (string.IsNullOrEmpty(this.lastFileName) || !File.Exists(this.lastFileName))
                    return;
                WiaPhotoPrintingWizard.ShowDialog(new string[1]
                {
                    this.lastFileName
                });
            }
            catch (Exception ex)
            {
                ExceptionHandler.Show((IWin32Window)this.FindForm(), ex, "Der Windows Foto-Assistent konnte nicht gestartet werden.", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
            }
        }

        /// <summary>
        /// A press first ends any selection already in progress; a new one starts only when
        /// selection is allowed and the left button was used, anchored at the pressed point in
        /// image coordinates.
        /// </summary>
        private void OnPicHolderMouseDown(object sender, MouseEventArgs e)
        {
            if (this.isSelecting)
                this.CancelSelection();
            if (!this.AllowImageSelection || this.pictureHolder == null || e.Button != MouseButtons.Left)
                return;
            this.selectionStartPoint.X = this.ToImageCoord(e.X);
            this.selectionStartPoint.Y = this.ToImageCoord(e.Y);
            this.selection.Location = this.selectionStartPoint;
            this.selection.Size = Size.Empty;
            this.pictureHolder.Cursor = Cursors.Cross;
            this.isSelecting = true;
        }

        /// <summary>
        /// Builds a rectangle with positive width and height from the anchor point and the current
        /// point, whichever way the mouse is dragged; an axis where the pointer is back on the
        /// anchor keeps its earlier extent.
        /// </summary>
        private void OnPicHolderMouseMove(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left || !this.isSelecting || this.pictureHolder == null)
                return;
            int x1 = this.ToImageCoord(e.X);
            int y1 = this.ToImageCoord(e.Y);
            if (x1 > this.selectionStartPoint.X)
            {
                this.selection.Width = x1 - this.selectionStartPoint.X;
                this.selection.X = this.selectionStartPoint.X;
            }
            else if (x1 < this.selectionStartPoint.X)
            {
                this.selection.Width = this.selectionStartPoint.X - x1;
                this.selection.X = x1;
            }
            if (y1 > this.selectionStartPoint.Y)
            {
                this.selection.Height = y1 - this.selectionStartPoint.Y;
                this.selection.Y = this.selectionStartPoint.Y;
            }
            else if (y1 < this.selectionStartPoint.Y)
            {
                this.selection.Height = this.selectionStartPoint.Y - y1;
                this.selection.Y = y1;
            }
            this.pictureHolder.Invalidate();
        }

        /// <summary>
        /// The event fires only for a selection with positive width and height, so a plain click
        /// raises nothing; the selection is then cleared either way.
        /// </summary>
        private void OnPicHolderMouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left || !this.isSelecting)
                return;
            if (this.selection.Width > 0 && this.selection.Height > 0)
                this.OnImageAreaSelected(this.selection);
            this.CancelSelection();
        }

        private void OnImageAreaSelected(Rectangle selection)
        {
            if (this.ImageAreaSelected == null)
                return;
            this.ImageAreaSelected(this, new ImageAreaSelectedEventArgs(selection));
        }

        /// <summary>
        /// Repaints only when a selection was visible, and always restores the default cursor and
        /// clears the drag state.
        /// </summary>
        private void CancelSelection()
        {
            if (!this.selection.IsEmpty)
            {
                if (this.pictureHolder != null)
                    this.pictureHolder.Invalidate();
                this.selection.Size = Size.Empty;
            }
            if (this.pictureHolder != null)
                this.pictureHolder.ResetCursor();
            this.selectionStartPoint = Point.Empty;
            this.isSelecting = false;
        }

        /// <summary>
        /// Divides by the zoom factor and rounds halves away from zero, for example 10 at zoom 0.3
        /// gives 33.33, which rounds to 33.
        /// </summary>
        private int ToImageCoord(int position)
        {
            return (int)Math.Round((double)((float)position / this.zoomFactor), 0, MidpointRounding.AwayFromZero);
        }

        private int ToScreenCoord(int position)
        {
            return (int)Math.Round((double)((float)position * this.zoomFactor), 0, MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// Searched for once and then cached in the static field; it stays null if no encoder
        /// matches.
        /// </summary>
        private static ImageCodecInfo BmpCodecInfo
        {
            get
            {
                if (ImageBox.bmpCodecInfo == null)
                {
                    foreach (ImageCodecInfo imageEncoder in ImageCodecInfo.GetImageEncoders())
                    {
                        if (imageEncoder.FormatID == ImageFormat.Tiff.Guid)
                        {
                            ImageBox.bmpCodecInfo = imageEncoder;
                            break;
                        }
                    }
                }
                return ImageBox.bmpCodecInfo;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
                this.components.Dispose();
            // The rotated copy is disposed and the source image is put back into image. A source
            // image handed in by the caller is not disposed here.
            if (disposing && this.origImage != null)
            {
                this.image.Dispose();
                this.image = this.origImage;
                this.origImage = null;
            }
            if (disposing && this.lastFileName != null && this.image != null)
            {
                this.image.Dispose();
                this.image = null;
            }
            if (disposing && this.singlePage != null)
            {
                this.singlePage.Dispose();
                this.singlePage = null;
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the toolbar docked at the bottom and the fill-docked scroll panel; the three mode
        /// buttons have CheckOnClick set and Tag strings that match ZoomModes names, which
        /// OnZoomToolStripButtonClick parses.
        /// </summary>
        private void InitializeComponent()
        {
            this.toolStrip = new ToolStripEx();
            this.zoomOutToolStripButton = new ToolStripButton();
            this.zoomFullToolStripButton = new ToolStripButton();
            this.zoomOrigToolStripButton = new ToolStripButton();
            this.zoomWidthToolStripButton = new ToolStripButton();
            this.zoomInToolStripButton = new ToolStripButton();
            this.zoomToolStripLabel = new ToolStripLabel();
            this.toolStripSeparator2 = new ToolStripSeparator();
            this.rotateLeftToolStripButton = new ToolStripButton();
            this.rotateRightToolStripButton = new ToolStripButton();
            this.toolStripSeparator1 = new ToolStripSeparator();
            this.firstToolStripButton = new ToolStripButton();
            this.prevToolStripButton = new ToolStripButton();
            this.framesToolStripLabel = new ToolStripLabel();
            this.nextToolStripButton = new ToolStripButton();
            this.lastToolStripButton = new ToolStripButton();
            this.printToolStripSeparator = new ToolStripSeparator();
            this.printToolStripButton = new ToolStripButton();
            this.scrollPanel = new ScrollableControl();
            this.toolStrip.SuspendLayout();
            this.SuspendLayout();
            this.toolStrip.Dock = DockStyle.Bottom;
            this.toolStrip.GripStyle = ToolStripGripStyle.Hidden;
            this.toolStrip.Items.AddRange(new ToolStripItem[17]
            {
                (ToolStripItem) this.zoomOutToolStripButton,
                (ToolStripItem) this.zoomFullToolStripButton,
                (ToolStripItem) this.zoomOrigToolStripButton,
                (ToolStripItem) this.zoomWidthToolStripButton,
                (ToolStripItem) this.zoomInToolStripButton,
                (ToolStripItem) this.zoomToolStripLabel,
                (ToolStripItem) this.toolStripSeparator2,
                (ToolStripItem) this.rotateLeftToolStripButton,
                (ToolStripItem) this.rotateRightToolStripButton,
                (ToolStripItem) this.toolStripSeparator1,
                (ToolStripItem) this.firstToolStripButton,
                (ToolStripItem) this.prevToolStripButton,
                (ToolStripItem) this.framesToolStripLabel,
                (ToolStripItem) this.nextToolStripButton,
                (ToolStripItem) this.lastToolStripButton,
                (ToolStripItem) this.printToolStripSeparator,
                (ToolStripItem) this.printToolStripButton
            });
            this.toolStrip.Location = new Point(0, 139);
            this.toolStrip.Name = "toolStrip";
            this.toolStrip.Size = new Size(365, 27);
            this.toolStrip.TabIndex = 1;
            this.toolStrip.Text = "toolStrip1";
            this.zoomOutToolStripButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.zoomOutToolStripButton.Image = (Image)Vallalia.Properties.Resources.zoomout;
            this.zoomOutToolStripButton.ImageTransparentColor = Color.Magenta;
            this.zoomOutToolStripButton.Name = "zoomOutToolStripButton";
            this.zoomOutToolStripButton.Size = new Size(23, 24);
            this.zoomOutToolStripButton.ToolTipText = "Verkleinern";
            this.zoomOutToolStripButton.Click += new EventHandler(this.zoomOutToolStripButton_Click);
            this.zoomFullToolStripButton.Checked = true;
            this.zoomFullToolStripButton.CheckOnClick = true;
            this.zoomFullToolStripButton.CheckState = CheckState.Checked;
            this.zoomFullToolStripButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.zoomFullToolStripButton.Image = (Image)Vallalia.Properties.Resources.zoomFull;
            this.zoomFullToolStripButton.ImageTransparentColor = Color.Magenta;
            this.zoomFullToolStripButton.Name = "zoomFullToolStripButton";
            this.zoomFullToolStripButton.Size = new Size(23, 24);
            this.zoomFullToolStripButton.Tag = "FullPage";
            this.zoomFullToolStripButton.ToolTipText = "Angepasste Größe";
            this.zoomFullToolStripButton.Click += new EventHandler(this.OnZoomToolStripButtonClick);
            this.zoomOrigToolStripButton.CheckOnClick = true;
            this.zoomOrigToolStripButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.zoomOrigToolStripButton.Image = (Image)Vallalia.Properties.Resources.zoom100;
            this.zoomOrigToolStripButton.ImageTransparentColor = Color.Magenta;
            this.zoomOrigToolStripButton.Name = "zoomOrigToolStripButton";
            this.zoomOrigToolStripButton.Size = new Size(23, 24);
            this.zoomOrigToolStripButton.Tag = "OrigSize";
            this.zoomOrigToolStripButton.ToolTipText = "Originalgröße";
            this.zoomOrigToolStripButton.Click += new EventHandler(this.OnZoomToolStripButtonClick);
            this.zoomWidthToolStripButton.CheckOnClick = true;
            this.zoomWidthToolStripButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.zoomWidthToolStripButton.Image = (Image)Vallalia.Properties.Resources.zoomWidth;
            this.zoomWidthToolStripButton.ImageTransparentColor = Color.Magenta;
            this.zoomWidthToolStripButton.Name = "zoomWidthToolStripButton";
            this.zoomWidthToolStripButton.Size = new Size(23, 24);
            this.zoomWidthToolStripButton.Tag = "PageWidth";
            this.zoomWidthToolStripButton.ToolTipText = "Auf die Breite anpassen";
            this.zoomWidthToolStripButton.Click += new EventHandler(this.OnZoomToolStripButtonClick);
            this.zoomInToolStripButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.zoomInToolStripButton.Image = (Image)Vallalia.Properties.Resources.zoomin;
            this.zoomInToolStripButton.ImageTransparentColor = Color.Magenta;
            this.zoomInToolStripButton.Name = "zoomInToolStripButton";
            this.zoomInToolStripButton.Size = new Size(23, 24);
            this.zoomInToolStripButton.ToolTipText = "Vergrößern";
            this.zoomInToolStripButton.Click += new EventHandler(this.zoomInToolStripButton_Click);
            this.zoomToolStripLabel.AutoSize = false;
            this.zoomToolStripLabel.Name = "zoomToolStripLabel";
            this.zoomToolStripLabel.Size = new Size(40, 24);
            this.zoomToolStripLabel.Text = "800 %";
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new Size(6, 27);
            this.rotateLeftToolStripButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.rotateLeftToolStripButton.Image = (Image)Vallalia.Properties.Resources.RotateLeft;
            this.rotateLeftToolStripButton.ImageTransparentColor = Color.Magenta;
            this.rotateLeftToolStripButton.Name = "rotateLeftToolStripButton";
            this.rotateLeftToolStripButton.Size = new Size(23, 24);
            this.rotateLeftToolStripButton.ToolTipText = "Gegen den Uhrzeigersinn drehen";
            this.rotateLeftToolStripButton.Click += new EventHandler(this.rotateLeftToolStripButton_Click);
            this.rotateRightToolStripButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.rotateRightToolStripButton.Image = (Image)Vallalia.Properties.Resources.RotateRight;
            this.rotateRightToolStripButton.ImageTransparentColor = Color.Magenta;
            this.rotateRightToolStripButton.Name = "rotateRightToolStripButton";
            this.rotateRightToolStripButton.Size = new Size(23, 24);
            this.rotateRightToolStripButton.ToolTipText = "Im Uhrzeigersinn drehen";
            this.rotateRightToolStripButton.Click += new EventHandler(this.rotateRightToolStripButton_Click);
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new Size(6, 27);
            this.firstToolStripButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.firstToolStripButton.Image = (Image)Vallalia.Properties.Resources.DataContainer_MoveFirstHS;
            this.firstToolStripButton.ImageTransparentColor = Color.Magenta;
            this.firstToolStripButton.Name = "firstToolStripButton";
            this.firstToolStripButton.Size = new Size(23, 24);
            this.firstToolStripButton.ToolTipText = "erste Seite";
            this.firstToolStripButton.Click += new EventHandler(this.firstToolStripButton_Click);
            this.prevToolStripButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.prevToolStripButton.Image = (Image)Vallalia.Properties.Resources.DataContainer_MovePreviousHS;
            this.prevToolStripButton.ImageTransparentColor = Color.Magenta;
            this.prevToolStripButton.Name = "prevToolStripButton";
            this.prevToolStripButton.Size = new Size(23, 24);
            this.prevToolStripButton.ToolTipText = "vorige Seite";
            this.prevToolStripButton.Click += new EventHandler(this.prevToolStripButton_Click);
            this.framesToolStripLabel.Name = "framesToolStripLabel";
            this.framesToolStripLabel.Padding = new Padding(2, 0, 2, 0);
            this.framesToolStripLabel.Size = new Size(28, 24);
            this.framesToolStripLabel.Text = "1/1";
            this.nextToolStripButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.nextToolStripButton.Image = (Image)Vallalia.Properties.Resources.DataContainer_MoveNextHS;
            this.nextToolStripButton.ImageTransparentColor = Color.Magenta;
            this.nextToolStripButton.Name = "nextToolStripButton";
            this.nextToolStripButton.Size = new Size(23, 24);
            this.nextToolStripButton.ToolTipText = "nächste Seite";
            this.nextToolStripButton.Click += new EventHandler(this.nextToolStripButton_Click);
            this.lastToolStripButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.lastToolStripButton.Image = (Image)Vallalia.Properties.Resources.DataContainer_MoveLastHS;
            this.lastToolStripButton.ImageTransparentColor = Color.Magenta;
            this.lastToolStripButton.Name = "lastToolStripButton";
            this.lastToolStripButton.Size = new Size(23, 24);
            this.lastToolStripButton.ToolTipText = "letzte Seite";
            this.lastToolStripButton.Click += new EventHandler(this.lastToolStripButton_Click);
            this.printToolStripSeparator.Name = "printToolStripSeparator";
            this.printToolStripSeparator.Size = new Size(6, 27);
            this.printToolStripButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.printToolStripButton.Image = (Image)Vallalia.Properties.Resources.PrintHS;
            this.printToolStripButton.ImageTransparentColor = Color.Magenta;
            this.printToolStripButton.Name = "printToolStripButton";
            this.printToolStripButton.Size = new Size(23, 20);
            this.printToolStripButton.ToolTipText = "Bild mit dem Foto-Assistent drucken";
            this.printToolStripButton.Click += new EventHandler(this.printToolStripButton_Click);
            this.scrollPanel.AutoScroll = true;
            this.scrollPanel.Dock = DockStyle.Fill;
            this.scrollPanel.Location = new Point(0, 0);
            this.scrollPanel.Name = "scrollPanel";
            this.scrollPanel.Size = new Size(365, 139);
            this.scrollPanel.TabIndex = 2;
            this.scrollPanel.TabStop = false;
            this.scrollPanel.Click += new EventHandler(this.scrollPanel_Click);
            this.BackColor = SystemColors.Window;
            this.Controls.Add((Control)this.scrollPanel);
            this.Controls.Add((Control)this.toolStrip);
            this.MinimumSize = new Size(365, 100);
            this.Name = "ImageBox";
            this.Size = new Size(365, 166);
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Double-buffered child control that has no drawing of its own and passes every paint to
        /// the owning ImageBox.
        /// </summary>
        private class PicControl : Control
        {
            private readonly ImageBox owner;

            internal PicControl(ImageBox owner)
            {
                this.owner = owner;
                this.SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer | ControlStyles.OptimizedDoubleBuffer, true);
            }

            protected override void OnPaint(PaintEventArgs e)
            {
                // Without an owner or event arguments, the base painting is used instead.
                if (this.owner != null && e != null)
                    this.owner.PaintPicture(e.Graphics);
                else
                    base.OnPaint(e);
            }
        }
    }
}
