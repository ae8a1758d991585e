/*
 * A square tile that shows one StapelScanImage in a page list. The page's thumbnail is scaled into
 * the inner picture box. The outer ring is coloured by image type, and the inner panel by
 * selection and the IsNew flag, with a sunken or raised frame painted around it. A left click on
 * the panel or picture toggles selection and raises ActivatedImage. Mouse down, up and move over
 * the picture are converted into the control's own coordinates and raised again as the tile's
 * events, so a parent sees them as happening on the tile. ThumbnailChanged on the image rebuilds
 * the picture until Dispose unsubscribes.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using System.Drawing;

namespace Vallalia.Kanzlei.Scan
{
    internal class SelectableImageControl : UserControl
    {
        StapelScanImage _image;
        bool _selected;

        /// <summary>
        /// Outer ring colours: _clrSep for Seperator, _clrDoc for Document, _clrBks for every other
        /// type.
        /// </summary>
        Color _clrSep = Color.FromArgb(255, 255, 128);
        Color _clrBks = Color.FromArgb(255, 128, 64);
        Color _clrDoc = Color.FromArgb(128, 255, 128);

        /// <summary>
        /// Inner panel colours: _clrSel while selected, otherwise _clrUnsNew for new images and
        /// _clrUns for the rest.
        /// </summary>
        Color _clrSel = Color.DarkBlue;
        Color _clrUns = Color.LightGray;
        Color _clrUnsNew = Color.LightYellow;
        /// <summary>
        /// Raised after every left-click toggle, including one that deselects, with this control as
        /// sender.
        /// </summary>
        public event EventHandler<ActiveImageChangedEventArgs> ActivatedImage;

        /// <summary>
        /// The control does not dispose Image; the StapelScanControl that shows it does so with itself.
        /// </summary>
        public SelectableImageControl(StapelScanImage Image, int SideLength)
        {
            InitializeComponent();
            // Clears the image so that the check below can tell whether SetSideLength rebuilt it.
            _picBox.Image = null;
            _image = Image;
            _image.ThumbnailChanged += new EventHandler<EventArgs>(_image_ThumbnailChanged);
            // SetSideLength rebuilds only when the width differs. With the designer size of 102
            // and a SideLength of 102 nothing happens, so the branch below builds the picture and
            // colours instead.
            SetSideLength(SideLength);
            if (_picBox.Image == null)
            {
                setImage();
                setBackColor();
            }
            // The tooltip is set in every case; SetSideLength never sets it.
            setToolTip();
        }

        public StapelScanImage ScanImage
        {
            get { return _image; }
        }

        public bool IsSelected
        {
            get
            {
                return _selected;
            }
            set
            {
                // Refreshes only on a real change, and Refresh recolours the panel for the new
                // state.
                if (_selected != value)
                {
                    _selected = value;
                    this.Refresh();
                }
            }
        }

        public StapelScanImageTypeEnum ImageType
        {
            get { return _image.ImageType; }
            set
            {
                // Writes through to the StapelScanImage object itself, then Refresh recolours the
                // ring and rewrites the tooltip.
                if (_image.ImageType != value)
                {
                    _image.ImageType = value;
                    this.Refresh();
                }
            }
        }

        public void SetSideLength(int SideLength)
        {
            if (this.Size.Width != SideLength)
            {
                // The tile is always square. Control padding 5 and panel padding 5 leave the
                // picture box 20 pixels smaller, so 102 gives 82.
                this.Size = new Size(SideLength, SideLength);
                setImage();
                setBackColor();
            }
        }

        #region event-Handling
        /// <summary>
        /// Every state change goes through Refresh, so colours and tooltip are recomputed here
        /// before repainting.
        /// </summary>
        public override void Refresh()
        {
            setBackColor();
            setToolTip();
            base.Refresh();
        }

        protected virtual void OnImageActivated(object sender, ActiveImageChangedEventArgs e)
        {
            if (this.ActivatedImage != null)
            {
                ActivatedImage(sender, e);
            }
        }

        /// <summary>
        /// Acts only after the picture box has a handle and an image. For landscape thumbnails the
        /// image is exactly as wide as the box, so it is kept. For portrait or square-fitted images
        /// narrower than the box, it is rebuilt on every resize.
        /// </summary>
        private void SelectableImageControl_Resize(object sender, EventArgs e)
        {
            if (_picBox.Created && _picBox.Image != null)
            {
                if (_picBox.Size.Width != _picBox.Image.Size.Width)
                {
                    setImage();
                }
            }
        }

        #endregion

        #region private Helper
        /// <summary>
        /// Fits the thumbnail's longer side to the box width (the box is square). At 82 pixels, a
        /// 200x133 thumbnail gives 82 by round(54.53)=55, and 133x200 gives 55x82. A square takes
        /// the else branch and becomes 82x82.
        /// </summary>
        void setImage()
        {
            int width = 0, height = 0;
            if (_image.Thumbnail.Width > _image.Thumbnail.Height)
            {
                width = _picBox.Size.Width;
                height = (int)Math.Round((width * ((decimal)_image.Thumbnail.Height / (decimal)_image.Thumbnail.Width)));
            }
            else
            {
                height = _picBox.Size.Width;
                width = (int)Math.Round((height * ((decimal)_image.Thumbnail.Width / (decimal)_image.Thumbnail.Height)));
            }
            // The new image is set before the old one is disposed, so the box never shows a
            // disposed image.
            System.Drawing.Image oldImage = _picBox.Image;
            _picBox.Image = _image.Thumbnail.GetThumbnailImage(width, height, null, System.IntPtr.Zero);
            if (oldImage != null)
            {
                oldImage.Dispose();
            }
        }

        void setBackColor()
        {
            this.BackColor = _image.ImageType == StapelScanImageTypeEnum.Document ? _clrDoc : _image.ImageType == StapelScanImageTypeEnum.Seperator ? _clrSep : _clrBks;
            // Selection wins over the new-image colour.
            if (_image.IsNew)
            {
                this._panPic.BackColor = _selected ? _clrSel : _clrUnsNew;
            }
            else
            {
                _panPic.BackColor = _selected ? _clrSel : _clrUns;
            }
        }

        void setToolTip()
        {
            // German labels: Document, Seperator, and every other type. New images get a "* "
            // prefix, and the file name follows, for example "* Trennblatt (scan001.tif)".
            string tooltip = _image.ImageType == StapelScanImageTypeEnum.Document ? "Dokument" : _image.ImageType == StapelScanImageTypeEnum.Seperator ? "Trennblatt" : "Rückseite";
            if (_image.IsNew)
            {
                tooltip = "* " + tooltip;
            }
            tooltip = tooltip + " (" + Path.GetFileName(_image.Path) + ")";
            // Set on both the panel and the picture box because the picture box covers most of the
            // panel.
            _toolTip.SetToolTip(_panPic, tooltip);
            _toolTip.SetToolTip(_picBox, tooltip);
        }
        #endregion

        /// <summary>
        /// Wired to the control, the panel and the picture box. base.OnMouseClick raises the
        /// control's own MouseClick, which calls back here with sender == this, and the sender
        /// check stops that from toggling again. Clicks on the control's outer padding are ignored
        /// for the same reason.
        /// </summary>
        private void _MouseClick(object sender, MouseEventArgs e)
        {
            if ((e.Button == System.Windows.Forms.MouseButtons.Left) && (sender != this))
            {
                // Writes _selected directly and not through IsSelected, then refreshes once below.
                if (_selected)
                {
                    _selected = false;
                }
                else
                {
                    _selected = true;
                }
                base.OnMouseClick(e);
                this.Refresh();
                OnImageActivated(this, new ActiveImageChangedEventArgs(_image));
            }
        }

        /// <summary>
        /// Selected: dark lines on the top and left and light ones on the bottom and right, giving
        /// a sunken frame. Unselected: the reverse, giving a raised frame.
        /// </summary>
        private void _panPic_Paint(object sender, PaintEventArgs e)
        {
            Graphics grfx = e.Graphics;
            using (Pen pWhite = new Pen(Color.White, 1))
            {
                using (Pen pBlack = new Pen(Color.Black, 1))
                {
                    using (Pen pGray = new Pen(Color.Gray, 1))
                    {
                        using (Pen pGainsboro = new Pen(Color.Gainsboro, 1))
                        {
                            if (_selected)
                            {
                                // right Place (gainsboro) 
                                grfx.DrawLine(pWhite, 1, _panPic.Height - 1, (_panPic.Width - 1), _panPic.Height - 1);
                                grfx.DrawLine(pWhite, (_panPic.Width - 1), 1, (_panPic.Width - 1), _panPic.Height - 2);
                                grfx.DrawLine(pGainsboro, 2, _panPic.Height - 2, (_panPic.Width - 2), _panPic.Height - 2);
                                grfx.DrawLine(pGainsboro, (_panPic.Width - 2), 2, (_panPic.Width - 2), _panPic.Height - 3);
                                // left Place (gray)
                                grfx.DrawLine(pGray, 1, 1, (_panPic.Width - 2), 1);
                                grfx.DrawLine(pGray, 1, 1, 1, _panPic.Height - 2);
                                grfx.DrawLine(pBlack, 0, 0, (_panPic.Width - 1), 0);
                                grfx.DrawLine(pBlack, 0, 0, 0, _panPic.Height - 1);
                            }
                            else
                            {
                                // left Place (gainsboro) 
                                grfx.DrawLine(pWhite, 0, 0, (_panPic.Width - 2), 0);
                                grfx.DrawLine(pWhite, 0, 0, 0, _panPic.Height - 2);
                                grfx.DrawLine(pGainsboro, 1, 1, (_panPic.Width - 3), 1);
                                grfx.DrawLine(pGainsboro, 1, 1, 1, _panPic.Height - 3);
                                // right Place (gray)
                                grfx.DrawLine(pGray, 1, _panPic.Height - 2, (_panPic.Width - 2), _panPic.Height - 2);
                                grfx.DrawLine(pGray, (_panPic.Width - 2), 1, (_panPic.Width - 2), _panPic.Height - 2);
                                grfx.DrawLine(pBlack, 0, _panPic.Height - 1, (_panPic.Width - 1), _panPic.Height - 1);
                                grfx.DrawLine(pBlack, (_panPic.Width - 1), 0, (_panPic.Width - 1), _panPic.Height - 1);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Rescales when the image's thumbnail is replaced.
        /// </summary>
        private void _image_ThumbnailChanged(object sender, EventArgs e)
        {
            this.setImage();
        }

        private void _picBox_MouseDown(object sender, MouseEventArgs e)
        {
            // Converts through screen coordinates into the tile's coordinates. The picture box
            // sits at 10,10 in the tile (two 5-pixel paddings), so a press at 3,4 is raised as
            // 13,14.
            Point newP1 = _picBox.PointToScreen(new Point(e.X, e.Y));
            newP1 = this.PointToClient(newP1);
            this.OnMouseDown(new MouseEventArgs(e.Button, e.Clicks, newP1.X, newP1.Y, e.Delta));
        }

        private void _picBox_MouseUp(object sender, MouseEventArgs e)
        {
            Point newP1 = _picBox.PointToScreen(new Point(e.X, e.Y));
            newP1 = this.PointToClient(newP1);
            this.OnMouseUp(new MouseEventArgs(e.Button, e.Clicks, newP1.X, newP1.Y, e.Delta));
        }

        private void _picBox_MouseMove(object sender, MouseEventArgs e)
        {
            Point newP1 = _picBox.PointToScreen(new Point(e.X, e.Y));
            newP1 = this.PointToClient(newP1);
            this.OnMouseMove(new MouseEventArgs(e.Button, e.Clicks, newP1.X, newP1.Y, e.Delta));
        }

        #region Component Designer generierter Code

        /// <summary> 
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components;
        /// <summary> 
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
                // The picture box's image is a scaled copy built by setImage, so it is freed here
                // after being detached from the box.
                if (_picBox != null && _picBox.Image != null)
                {
                    System.Drawing.Image oldImage = _picBox.Image;
                    _picBox.Image = null;
                    oldImage.Dispose();
                }
                // The StapelScanImage passed to the constructor stays with the caller, which may show
                // it again; StapelScanControl disposes the pages it still shows with itself.
                if (_image != null)
                {
                    // Unsubscribing stops the image's event from keeping this control alive and
                    // from calling setImage on a disposed control.
                    _image.ThumbnailChanged -= _image_ThumbnailChanged;
                    _image = null;
                }
            }
            base.Dispose(disposing);
        }

        #region Vom Komponenten-Designer generierter Code

        /// <summary> 
        /// Erforderliche Methode für die Designerunterstützung. 
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this._panPic = new System.Windows.Forms.Panel();
            this._picBox = new System.Windows.Forms.PictureBox();
            this._toolTip = new System.Windows.Forms.ToolTip(this.components);
            this._panPic.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._picBox)).BeginInit();
            this.SuspendLayout();
            // 
            // _panPic
            // 
            this._panPic.BackColor = System.Drawing.Color.LightGray;
            this._panPic.Controls.Add(this._picBox);
            this._panPic.Dock = System.Windows.Forms.DockStyle.Fill;
            this._panPic.Location = new System.Drawing.Point(5, 5);
            this._panPic.Name = "_panPic";
            this._panPic.Padding = new System.Windows.Forms.Padding(5);
            this._panPic.Size = new System.Drawing.Size(92, 92);
            this._panPic.TabIndex = 1;
            this._panPic.Paint += new System.Windows.Forms.PaintEventHandler(this._panPic_Paint);
            this._panPic.MouseClick += new System.Windows.Forms.MouseEventHandler(this._MouseClick);
            // 
            // _picBox
            // 
            this._picBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this._picBox.Location = new System.Drawing.Point(5, 5);
            this._picBox.Name = "_picBox";
            this._picBox.Size = new System.Drawing.Size(82, 82);
            this._picBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this._picBox.TabIndex = 1;
            this._picBox.TabStop = false;
            this._picBox.MouseMove += new System.Windows.Forms.MouseEventHandler(this._picBox_MouseMove);
            this._picBox.MouseClick += new System.Windows.Forms.MouseEventHandler(this._MouseClick);
            this._picBox.MouseDown += new System.Windows.Forms.MouseEventHandler(this._picBox_MouseDown);
            this._picBox.MouseUp += new System.Windows.Forms.MouseEventHandler(this._picBox_MouseUp);
            // 
            // SelectableImageControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._panPic);
            this.Margin = new System.Windows.Forms.Padding(5);
            this.Name = "SelectableImageControl";
            this.Padding = new System.Windows.Forms.Padding(5);
            this.Size = new System.Drawing.Size(102, 102);
            this.MouseClick += new System.Windows.Forms.MouseEventHandler(this._MouseClick);
            this.Resize += new System.EventHandler(this.SelectableImageControl_Resize);
            this._panPic.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._picBox)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        #endregion

        private System.Windows.Forms.Panel _panPic;
        private System.Windows.Forms.PictureBox _picBox;
        private System.Windows.Forms.ToolTip _toolTip;
    }
}
