/*
 * A WinForms user control that previews one Item and offers zoom, rotate and flip on image items.
 * LoadItem is the entry point: it clears the previous preview, then sends PDFs to a PdfViewer
 * child that is reused or created, image files into the private bitmap _iPreview, and the listed
 * other types to a placeholder picture. updatePreview derives the displayed picture from _iPreview
 * using whichever zoom item is checked. The rotate and flip handlers change both that bitmap and
 * the Item's stored orientation, so a later reload shows the same result.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Vallalia.Common.Controls;

namespace Vallalia.Kanzlei.DTS
{
    public partial class ItemPreviewControl : UserControl
    {
        /// <summary>
        /// Master bitmap, already flipped and rotated but never zoomed; picture.Image is either
        /// this object or a scaled copy of it.
        /// </summary>
        private Image _iPreview = null;
        private Item _item = null;
        /// <summary>
        /// Set true only by LoadImage; every PDF and error path sets it back to false, and
        /// CheckMenu turns it into the enabled state of the Preview menu.
        /// </summary>
        private bool _isManipulateable = false;

        public ItemPreviewControl()
        {
            InitializeComponent();
            // Starts with the picture hidden and no context menu until LoadItem shows something.
            ClearPreview();
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            // Only fit-to-window depends on the control size; fixed zoom levels keep the same
            // pixel size, so they are not recomputed here.
            if (_miViewFull.Checked)
            {
                updatePreview();
            }
        }

        private void CheckMenu()
        {
            _miPreview.Enabled = _isManipulateable;
        }

        /// <summary>
        /// Gives the eight menu-bar zoom items radio-button behaviour, then copies each state to
        /// its context-menu twin. The handlers always pass the menu-bar item, so a click in either
        /// menu is found by these comparisons.
        /// </summary>
        private void setViewChecked(object sender)
        {
            _miViewFull.Checked = (_miViewFull == sender);
            _miView200.Checked = (_miView200 == sender);
            _miView150.Checked = (_miView150 == sender);
            _miView100.Checked = (_miView100 == sender);
            _miView75.Checked = (_miView75 == sender);
            _miView50.Checked = (_miView50 == sender);
            _miView25.Checked = (_miView25 == sender);
            _miView10.Checked = (_miView10 == sender);
            _cmsViewFull.Checked = _miViewFull.Checked;
            _cmsView200.Checked = _miView200.Checked;
            _cmsView150.Checked = _miView150.Checked;
            _cmsView100.Checked = _miView100.Checked;
            _cmsView75.Checked = _miView75.Checked;
            _cmsView50.Checked = _miView50.Checked;
            _cmsView25.Checked = _miView25.Checked;
            _cmsView10.Checked = _miView10.Checked;
            updatePreview();
        }

        public void ClearPreview()
        {
            // Removing the context menu means right-click zoom and rotate stay unavailable until
            // LoadImage attaches _cmsPreview again.
            ContextMenuStrip = null;
            picture.Location = new Point(0, 0);
            // The picture box lets go of the image before _iPreview is disposed a few lines below.
            picture.Image = null;
            picture.Visible = false;
            if (_iPreview != null)
            {
                _iPreview.Dispose();
                _iPreview = null;
            }
            _item = null;
            try
            {
                // PdfViewer children are only hidden, not removed, so LoadPDF can reuse them for
                // the next PDF.
                foreach (Control c in this.Controls)
                {
                    if (c is PdfViewer)
                    {
                        PdfViewer pdf = c as PdfViewer;
                        if (pdf != null)
                        {
                            pdf.Visible = false;
                        }
                    }
                }
            }
            catch
            {

            }
        }

        private void updatePreview()
        {
            if (_iPreview == null)
                {
                    return;
                }
            try
			{
                float zoomFactor = 1F;
                if (_miViewFull.Checked)
                {
                    // Fit-to-window takes the smaller of the two ratios so the whole image fits,
                    // e.g. a 400x300 control and an 800x1200 image give min(0.5, 0.25) = 0.25.
                    // When 100% is checked no branch matches and the factor stays 1.
                    zoomFactor = Math.Min((float)Width / (float)_iPreview.Width, (float)Height / (float)_iPreview.Height);
                }
                else if (_miView200.Checked)
                {
                    zoomFactor = 2;
                }
                else if (_miView150.Checked)
                {
                    zoomFactor = 1.5F;
                }
                else if (_miView75.Checked)
                {
                    zoomFactor = 0.75F;
                }
                else if (_miView50.Checked)
                {
                    zoomFactor = 0.5F;
                }
                else if (_miView25.Checked)
                {
                    zoomFactor = 0.25F;
                }
                else if (_miView10.Checked)
                {
                    zoomFactor = 0.10F;
                }
                // Kept so a previous scaled copy can be disposed once it is replaced; the master
                // bitmap and the image still on display are never disposed. Switching from 50% to
                // 100% disposes the 50% copy and shows _iPreview itself.
                Image oldImage = picture.Image;
                if (zoomFactor != 1)
                {
                    // Truncation rounds down, e.g. 333 px at 0.75 gives 249.75 and becomes 249. A
                    // zero result is passed on as is, and any exception from GetThumbnailImage
                    // ends in the catch below.
                    int w = (int)Math.Truncate((_iPreview.Width - 0) * zoomFactor);
                    int h = (int)Math.Truncate((_iPreview.Height - 0) * zoomFactor);
                    picture.Image = _iPreview.GetThumbnailImage(w, h, null, System.IntPtr.Zero);
                }
                else
                {
                    picture.Image = _iPreview;
                }
                if (oldImage != null && oldImage != _iPreview && oldImage != picture.Image)
                    oldImage.Dispose();
			}
			catch
			{
                LoadErrorImage(Properties.Resources.ErrorPreview);
			}
        }

        #region Interface
        #region Properties
        /// <summary>
        /// Zugriff auf die ContextMenuKollektion 
        /// </summary>
        public ToolStripMenuItem PreviewToolStip
        {
            // Returns the same menu item that LoadItem and CheckMenu enable or disable, so a
            // caller that places it elsewhere sees those changes.
            get { return _miPreview; }
        }
        #endregion

        /// <summary>
        /// Lädt Vorschau des Items
        /// </summary>
        public void LoadItem(Item item)
        {
            // Reference comparison: passing the same Item object again keeps the current bitmap
            // and zoom, and passing null while nothing is loaded does nothing.
            if (_item == item)
                return;

            ClearPreview();

            if (_iPreview != null)
            {
                _iPreview.Dispose();
                _iPreview = null;
            }
            _item = item;
            _isManipulateable = false;
            // A null item leaves the control cleared with the Preview menu disabled.
            if (_item == null)
            {
                _miPreview.Enabled = false;
                return;
            }

            // Only the listed types get the placeholder; every other value, including types not
            // named here, is treated as an image file and goes to LoadImage.
            switch (_item.ItemTyp)
            {
                case ItemTypeEnum.pdf:
                    LoadPDF();
                    break;
                case ItemTypeEnum.Unknown:
                case ItemTypeEnum.DTAUS:
                case ItemTypeEnum.FBASC:
                case ItemTypeEnum.NESY:
                case ItemTypeEnum.Kontoauszugsdateien:
                case ItemTypeEnum.Steuerberaterexport:
                    LoadErrorImage(Properties.Resources.NotAvailible);
                    break;
                case ItemTypeEnum.doc:
                case ItemTypeEnum.xls:
                case ItemTypeEnum.ppt:
                case ItemTypeEnum.rtf:
                case ItemTypeEnum.mdb:
                case ItemTypeEnum.txt:
                    LoadErrorImage(Properties.Resources.NotAvailible);
                    break;
                default:
                    LoadImage();
                    break;
            }
            // Runs after whichever loader ran, so the menu reflects the flag that loader left
            // behind.
            CheckMenu();
        }

        private void LoadPDF()
        {
            _isManipulateable = false;
            try
            {
                bool found = false;
                // Every PdfViewer child loads the file; a new one is created only when none exists
                // yet.
                foreach (Control c in this.Controls)
                {
                    if (c is PdfViewer)
                    {
                        PdfViewer pdf = c as PdfViewer;
                        if (pdf != null)
                        {
                            pdf.LoadFile(_item.Filename);
                            pdf.ShowToolbar = false;
                            pdf.Dock = DockStyle.Fill;
                            pdf.Visible = true;
                            found = true;
                        }
                    }
                }
                if(found == false)
                {
                    PdfViewer pdf = new PdfViewer();
                    this.Controls.Add(pdf);
                    pdf.LoadFile(_item.Filename);
                    pdf.ShowToolbar = false;
                    pdf.Dock = DockStyle.Fill;
                    pdf.Visible = true;
                }
            }
            catch
            {
                LoadErrorImage(Properties.Resources.ErrorPreview);
            }
            
        }
        
        /// <summary>
        /// Zeigt eine Fehlermeldung an.
        /// </summary>
        private void LoadErrorImage(Image img)
        {
            // Shows a fixed resource centred and unscaled; _iPreview is left alone, and the
            // cleared flag keeps the zoom menu disabled.
            _isManipulateable = false;
            picture.Image = img;
            picture.Dock = DockStyle.Fill;
            picture.SizeMode = PictureBoxSizeMode.CenterImage;
            picture.Visible = true;
        }

        /// <summary>
        /// Lädt das Vorschaubild
        /// </summary>
        private void LoadImage()
        {
            // Set before loading; if loading fails, LoadErrorImage in the catch sets it back to
            // false.
            _isManipulateable = true;
            try
            {
                // GDI+ keeps the file open while this image lives, until ClearPreview disposes it.
                _iPreview = Image.FromFile(_item.Filename);
                // Stored orientation is applied in a fixed order: horizontal flip, vertical flip
                // (Rotate180FlipX mirrors top to bottom), then rotation.
                if (_item.FlipHorizontal)
                {
                    _iPreview.RotateFlip(RotateFlipType.RotateNoneFlipX);
                }
                if (_item.FlipVertical)
                {
                    _iPreview.RotateFlip(RotateFlipType.Rotate180FlipX);
                }
                // Only exactly 90, 180 or 270 rotate; any other value, such as 0, leaves the image
                // unrotated.
                switch(_item.RotationDegree)
                {
                        case 90:
                             _iPreview.RotateFlip(RotateFlipType.Rotate90FlipNone);
                            break;
                        case 180:
                                _iPreview.RotateFlip(RotateFlipType.Rotate180FlipNone);
                            break;
                        case 270:
                                _iPreview.RotateFlip(RotateFlipType.Rotate270FlipNone);
                            break;
                }
            }
            catch
            {
                LoadErrorImage(Properties.Resources.ErrorPreview);
                return;
            }
            // The context menu is attached only after a successful load; the picture is made
            // visible after updatePreview has set the scaled image.
            ContextMenuStrip = _cmsPreview;
            updatePreview();
            picture.Visible = true;
        }
        #endregion
        #region Events
        private void _miView200_Click(object sender, EventArgs e)
        {
            // The Checked guard skips redundant rescaling when the chosen zoom is already active.
            if (!_miView200.Checked) setViewChecked(_miView200);
        }
        private void _miView150_Click(object sender, EventArgs e)
        {
            if (!_miView150.Checked) setViewChecked(_miView150);
        }
        private void _miView100_Click(object sender, EventArgs e)
        {
            if (!_miView100.Checked) setViewChecked(_miView100);
        }
        private void _miView75_Click(object sender, EventArgs e)
        {
            if (!_miView75.Checked) setViewChecked(_miView75);
        }
        private void _miView50_Click(object sender, EventArgs e)
        {
            if (!_miView50.Checked) setViewChecked(_miView50);
        }
        private void _miView25_Click(object sender, EventArgs e)
        {
            if (!_miView25.Checked) setViewChecked(_miView25);
        }
        private void _miView10_Click(object sender, EventArgs e)
        {
            if (!_miView10.Checked) setViewChecked(_miView10);
        }
        private void _miViewFull_Click(object sender, EventArgs e)
        {
            if (!_miViewFull.Checked) setViewChecked(_miViewFull);
        }

        private void _miRotate90_Click(object sender, EventArgs e)
        {
            if (_iPreview != null) {
                // Rotates the master bitmap in place and records the change on the Item so
                // LoadImage applies it on the next load. The value is added without wrapping, so
                // 90 followed by 270 stores 360.
                _iPreview.RotateFlip(RotateFlipType.Rotate90FlipNone); 
                _item.RotationDegree += 90;
                updatePreview();
            }
        }
        private void _miRotate180_Click(object sender, EventArgs e)
        {
            if (_iPreview != null)
            {
                _iPreview.RotateFlip(RotateFlipType.Rotate180FlipNone); 
                _item.RotationDegree += 180;
                updatePreview();
            }
        }
        private void _miRotate270_Click(object sender, EventArgs e)
        {
            if (_iPreview != null)
            {
                _iPreview.RotateFlip(RotateFlipType.Rotate270FlipNone);
                _item.RotationDegree += 270;
                updatePreview();
            }
        }
        private void _miFlipH_Click(object sender, EventArgs e)
        {
            if (_iPreview != null)
            {
                _iPreview.RotateFlip(RotateFlipType.RotateNoneFlipX); 
                // The flag is toggled, so two clicks cancel out in both the bitmap and the stored
                // value.
                _item.FlipHorizontal = !_item.FlipHorizontal;
                updatePreview();
            }
        }
        private void _miFlipV_Click(object sender, EventArgs e)
        {
            if (_iPreview != null)
            {
                // The same operation LoadImage uses for FlipVertical, so the display and a reload
                // agree.
                _iPreview.RotateFlip(RotateFlipType.Rotate180FlipX);
                _item.FlipVertical = !_item.FlipVertical;
                updatePreview();
            }
        }
        #endregion
    }
}
