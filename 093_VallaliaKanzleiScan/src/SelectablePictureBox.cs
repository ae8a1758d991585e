/*
 * Tile for one scanned page. It owns an Image and shows a scaled thumbnail of it. It also
 * classifies the page as TrennBlatt or normal from a colour histogram of a 50×50 copy, and colours
 * the inner panel pnlTyp to match. The outer background shows Selected. Clicks raise
 * SelectionChanged without changing Selected, and FileName is plain storage for the caller.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace Vallalia.Kanzlei.Scan
{
    internal class SelectablePictureBox : UserControl, IDisposable
    {
        private Color cSelected = Color.FromArgb(35, 72, 255);
        private Color cTrennBlatt = Color.FromArgb(255, 212, 0);
        private Color cNormal = Color.FromArgb(0, 136, 10);

        #region Event
        public event EventHandler SelectionChanged;
        #endregion

        #region Felder
        private bool selected;
        private Image image;
        private string fileName;
        /// <summary>
        /// Recomputed by CalcImage for each new image; outside code can only read it.
        /// </summary>
        private bool trennblatt = false;
        #endregion

        #region Komponenten
        private System.ComponentModel.IContainer components = null;
        private PictureBox pictureBox;
        private Panel pnlTyp;
        #endregion

        #region Konstruktoren
        public SelectablePictureBox()
        {
            InitializeComponent();
        }
        #endregion

        #region Properties
        public bool Selected
        {
            get { return selected; }
            set
            {
                if (selected != value)
                {
                    selected = value;
                    ChangeProperties();
                }
            }
        }

        public Image Image
        {
            get { return image; }
            set
            {
                // The tile owns the assigned image. A replaced one is disposed here, so a caller
                // must not keep using it or dispose the current one itself.
                if (image != value)
                {
                    if (image != null)
                        image.Dispose();

                    image = value;
                    MakeThumbnail();
                    CalcImage();
                    ChangeProperties();
                }
            }
        }

        public bool TrennBlatt
        {
            get { return trennblatt; }
        }

        public string FileName
        {
            get { return fileName; }
            set { fileName = value; }
        }
        #endregion

        #region Private Methoden
        private void MakeThumbnail()
        {
            // Fits into the 138×138 picture box keeping the aspect ratio. For example, 276×552
            // scales by 0.25 to 69×138, while smaller images keep their size.
            Size s = ImageHelper.GetScaledSize(image.Size, pictureBox.Size);
            Image oldThumb = pictureBox.Image;
            pictureBox.Image = image.GetThumbnailImage(s.Width, s.Height, delegate { return false; }, IntPtr.Zero);
            // The old thumbnail is disposed only after the new one is shown, so the picture box
            // never paints a disposed image.
            if (oldThumb != null)
                oldThumb.Dispose();
        }

        private void CalcImage()
        {
            trennblatt = false;
            // The classification works on a fixed 50×50 copy, whatever the page size or aspect.
            using (Image small = image.GetThumbnailImage(50, 50, delegate { return false; }, IntPtr.Zero))
            using (Bitmap b = (Bitmap)small)
            {
                // Holds a histogram of 26 buckets of width 10 for each of R, G and B; 255 / 10 =
                // 25 is the top bucket.
                int[,] m = new int[3, 26];

                int threshdepth = 20;
                int nbfilldepth = 10;

                float seitentreshold = 98;
                float kathreshold = 99;
                float nbthreshold = 50;

                // The one-pixel border is skipped, leaving 48 × 48 = 2304 pixels and 6912 channel
                // samples.
                int piccount = (b.Width - 2) * (b.Height - 2);

                for (int x = 1; x < b.Width - 1; x++)
                {
                    for (int y = 1; y < b.Height - 1; y++)
                    {
                        Color c = b.GetPixel(x, y);

                        m[0, c.R / 10]++;
                        m[1, c.G / 10]++;
                        m[2, c.B / 10]++;
                    }
                }

                int[] highval = new int[3];
                int maxprc = 0;

                for (int i = 0; i < 3; i++)
                {
                    int max = 0;
                    for (int j = 0; j < 26; j++)
                    {
                        // Strict less-than keeps the lowest bucket when two counts tie.
                        if (max < m[i, j])
                        {
                            highval[i] = j;
                            max = m[i, j];
                        }
                    }

                    maxprc += max;

                    // The peak bucket and its direct neighbours, where they exist, are counted as
                    // the near-peak share.
                    if (highval[i] > 0)
                        maxprc += m[i, highval[i] - 1];//+/- 10 wird einberechnet

                    if (highval[i] < 25)
                        maxprc += m[i, highval[i] + 1];
                }
                // Here all three peaks lie above bucket 20, that is, values from 210 up. Such a
                // bright page is left as not TrennBlatt whatever its spread.
                if (highval[0] > threshdepth && highval[1] > threshdepth && highval[2] > threshdepth)
                {
                    if ((float)((float)maxprc / (((float)piccount * 3) / 100)) > kathreshold)
                    {
                        trennblatt = false;
                    }
                }
                else if ((float)((float)maxprc / (((float)piccount * 3) / 100)) > seitentreshold)
                {
                    // Reached when not all peaks are bright and the near-peak share exceeds 98
                    // percent; for example, 6800 of 6912 samples gives 98.4 and the page is
                    // marked.
                    trennblatt = true;
                }
                else
                {
                    bool blackwhite = false;

                    if (image.PixelFormat == System.Drawing.Imaging.PixelFormat.Format1bppIndexed)
                    {
                        blackwhite = true;
                    }
                    else if ((long)image.Palette.Entries.LongLength == 2)
                    {
                        // A two-entry palette counts as black and white only when every component
                        // is 0 or 255, because only those give 0 modulo 255.
                        int count = 0;
                        Color[] pal = image.Palette.Entries;

                        count += pal[0].R % 255;
                        count += pal[0].G % 255;
                        count += pal[0].B % 255;

                        count += pal[1].R % 255;
                        count += pal[1].G % 255;
                        count += pal[1].B % 255;


                        blackwhite = count == 0;
                    }

                    if (blackwhite)
                    {
                        maxprc = 0;
                        for (int i = 0; i < 3; i++)
                        {
                            // Counts dark samples, in buckets 0 to 10 (values 0 to 109), over all
                            // three channels.
                            for (int j = 0; j <= nbfilldepth; j++)
                            {
                                maxprc += m[i, j];
                            }
                        }
                        float t = (float)((float)maxprc / (((float)piccount * 3) / 100));

                        // More than half of all samples being dark marks the page.
                        if (t > nbthreshold)
                        {
                            trennblatt = true;
                        }
                    }
                }
            }

            if (trennblatt)
                pnlTyp.BackColor = cTrennBlatt;
            else
                pnlTyp.BackColor = cNormal;
        }

        private void ChangeProperties()
        {
            // Only the outer background shows selection; pnlTyp keeps its classification colour.
            BackColor = selected ? cSelected : Color.Gainsboro;
        }
        #endregion

        #region Events
        private void pictureBox_MouseClick(object sender, MouseEventArgs e)
        {
            // A click only reports the request; the owner decides and sets Selected.
            OnSelectionChanged();
        }
        #endregion

        #region Protected Methoden
        protected virtual void OnSelectionChanged()
        {
            if (SelectionChanged != null)
                SelectionChanged(this, new EventArgs());
        }
        #endregion

        #region IDispose
        /// <summary>
        /// Explicit IDisposable implementation; a call through the interface disposes the whole
        /// control.
        /// </summary>
        void IDisposable.Dispose()
        {
            Dispose();
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // Also disposes the owned page image and the thumbnail shown in the picture box.
            if (disposing && image != null)
            {
                image.Dispose();
            }
            if (disposing && pictureBox != null && pictureBox.Image != null)
            {
                pictureBox.Image.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Vom Designer generierter Code
        /// <summary> 
        /// Erforderliche Methode für die Designerunterstützung. 
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.pictureBox = new System.Windows.Forms.PictureBox();
            this.pnlTyp = new System.Windows.Forms.Panel();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox)).BeginInit();
            this.pnlTyp.SuspendLayout();
            this.SuspendLayout();
            // 
            // pictureBox
            // 
            this.pictureBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pictureBox.Location = new System.Drawing.Point(2, 2);
            this.pictureBox.Name = "pictureBox";
            this.pictureBox.Padding = new System.Windows.Forms.Padding(3);
            this.pictureBox.Size = new System.Drawing.Size(138, 138);
            this.pictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.pictureBox.TabIndex = 0;
            this.pictureBox.TabStop = false;
            this.pictureBox.MouseClick += new System.Windows.Forms.MouseEventHandler(this.pictureBox_MouseClick);
            // 
            // pnlTyp
            // 
            this.pnlTyp.BackColor = System.Drawing.Color.Gainsboro;
            this.pnlTyp.Controls.Add(this.pictureBox);
            this.pnlTyp.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlTyp.Location = new System.Drawing.Point(3, 3);
            this.pnlTyp.Name = "pnlTyp";
            this.pnlTyp.Padding = new System.Windows.Forms.Padding(2);
            this.pnlTyp.Size = new System.Drawing.Size(142, 142);
            this.pnlTyp.TabIndex = 1;
            // 
            // SelectablePictureBox
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this.pnlTyp);
            this.Name = "SelectablePictureBox";
            this.Padding = new System.Windows.Forms.Padding(3);
            this.Size = new System.Drawing.Size(148, 148);
            this.MouseClick += new System.Windows.Forms.MouseEventHandler(this.pictureBox_MouseClick);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox)).EndInit();
            this.pnlTyp.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion    
    }
}
