/*
 * Lets the user pick a scan source, shows what that source can do, copies the chosen duplex,
 * feeder, brightness and fixed colour/resolution settings onto it, and starts the scan through a
 * ScanController. Results come back only through the controller's events. Single pages are
 * forwarded at once, and page batches are collected in a list. When the scan finishes, the buttons
 * are re-enabled and the dialog may close. Closing through the Beenden button sets DialogResult to
 * OK and raises ImagesScanned with every collected page. Changing the selection in the list box
 * calls RefreshBindings, which enables the controls according to the selected source's
 * capabilities.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Vallalia.Kanzlei.Scan
{
    internal partial class ScanningDialog : Form
    {
        /// <summary>
        /// Created once per dialog with this form passed in; its three events are the way scan
        /// results reach the dialog.
        /// </summary>
        private ScanController controller;
        private List<IScanSource> sources;
        /// <summary>
        /// Collects the pages of every ImagesScanned batch over all scans of this dialog; it is not
        /// cleared, so a second scan appends to the first.
        /// </summary>
        private List<Image> images;
        /// <summary>
        /// Last screen cursor position seen by MouseMove, used to skip re-measuring while the
        /// cursor has not moved.
        /// </summary>
        private Point lastPoint;

        /// <summary>
        /// The list is used as the list box's data source, so its items must expose DisplayValue.
        /// </summary>
        /// <summary>
        /// Lists the sources itself (the batch scan opens the dialog this way).
        /// </summary>
        public ScanningDialog() : this(null)
        {
        }

        public ScanningDialog(List<IScanSource> sources)
        {
            InitializeComponent();

            // Without a passed list, the sources are queried from ScanController with this form as
            // the first argument.
            if (sources == null)
                sources = ScanController.GetSources(this, true);

            controller = new ScanController(this);
            controller.ImageScanned += new EventHandler<ImageScannedEventArgs>(controller_ImageScanned);
            controller.ImagesScanned += new EventHandler<ImagesScannedEventArgs>(controller_ImagesScanned);
            controller.ScanningFinished += new EventHandler(controller_ScanningFinished);

            this.sources = sources;

            lbSources.DataSource = sources;
            lbSources.DisplayMember = "DisplayValue";

            images = new List<Image>();

            // Called explicitly so the capability controls match the initial selection, whatever
            // events the DataSource assignment raised.
            RefreshBindings();
        }

        #region Properties
        /// <summary>
        /// Yields null when nothing is selected or the item is not an IScanSource; both callers
        /// treat null as "no scanner chosen".
        /// </summary>
        private IScanSource SelectedSource
        {
            get
            {
                IScanSource result = null;

                if (lbSources.SelectedItem != null && lbSources.SelectedItem is IScanSource)
                {
                    result = (IScanSource)lbSources.SelectedItem;
                }

                return result;
            }
        }
        #endregion

        /// <summary>
        /// Colour format every scan of this dialog uses; None leaves the source's own.
        /// </summary>
        public ColorFormat FixedColorFormat { get; set; }

        /// <summary>
        /// Resolution every scan of this dialog uses; None leaves the source's own.
        /// </summary>
        public CommonResolution FixedResolution { get; set; }

        /// <summary>
        /// Closes the dialog with OK, handing over the pages, once a scan has finished.
        /// </summary>
        public bool CloseAfterScan { get; set; }

        #region Events
        public event EventHandler<ImagesScannedEventArgs> ImagesScanned;
        public event EventHandler<ImageScannedEventArgs> ImageScanned;
        public event EventHandler ScanningFinished;

        /// <summary>
        /// Hands the dialog's own list to the event args, so the handlers get the same list object
        /// the dialog keeps filling.
        /// </summary>
        protected virtual void OnImagesScanned(List<Image> images)
        {
            if (ImagesScanned != null)
            {
                ImagesScanned(this, new ImagesScannedEventArgs(images));
            }
        }

        protected virtual void OnImageScanned(Image image)
        {
            if (ImageScanned != null)
            {
                ImageScanned(this, new ImageScannedEventArgs(image));
            }
        }

        protected virtual void OnScanningFinished()
        {
            if (ScanningFinished != null)
            {
                ScanningFinished(this, new EventArgs());
            }
        }
        #endregion

        #region Event Handler

        /// <summary>
        /// Settings are written to the source just before scanning, and both buttons stay disabled
        /// until controller_ScanningFinished re-enables them.
        /// </summary>
        private void _btScan_Click(object sender, EventArgs e)
        {
            errorProvider.Clear();

            IScanSource src = SelectedSource;
            if (src == null)
            {
                errorProvider.SetError(lblSelectScanner, "Bitte wählen Sie einen Scanner!");
            }
            else
            {
                GetProperties(src);

                _btAbort.Enabled = false;
                _btScan.Enabled = false;

                controller.Scan(src);
            }
        }

        private void controller_ScanningFinished(object sender, EventArgs e)
        {
            OnScanningFinished();

            _btAbort.Enabled = true;
            _btScan.Enabled = true;

            // Takes the same path as the Beenden button, so the pages collected so far are handed
            // over.
            if (CloseAfterScan)
                _btAbort_Click(this, EventArgs.Empty);
        }

        private void controller_ImagesScanned(object sender, ImagesScannedEventArgs e)
        {
            images.AddRange(e.Images);
        }

        private void controller_ImageScanned(object sender, ImageScannedEventArgs e)
        {
            // The args go on as they are, so the file the source saved the page to (Path) reaches
            // the batch scan.
            ImageScanned?.Invoke(this, e);
        }

        private void _btAbort_Click(object sender, EventArgs e)
        {
            // Setting DialogResult ends a modal dialog; ImagesScanned is raised with the pages
            // collected, which is an empty list if no scan ran.
            DialogResult = DialogResult.OK;
            OnImagesScanned(images);
        }

        private void lbSources_SelectedIndexChanged(object sender, EventArgs e)
        {
            RefreshBindings();
        }

        private void GetProperties(IScanSource src)
        {
            src.DuplexEnabled = cbxDuplexEnabled.Checked;
            src.FeederEnabled = cbxFeederEnabled.Checked;

            // The "hell" choices give negative values and the "dunkel" choices positive ones, for
            // example "sehr dunkel" gives 2. If no button were checked, Brightness would keep its
            // earlier value.
            if (rbBrightNormal.Checked) src.Brightness = 0;
            else if (rbBrightHell.Checked) src.Brightness = -1;
            else if (rbBrightSehrHell.Checked) src.Brightness = -2;
            else if (rbBrightDunkel.Checked) src.Brightness = 1;
            else if (rbBrightSehrDunkel.Checked) src.Brightness = 2;

            // Fixed colour format and resolution reach the sources that carry them (WIA).
            ScanSource scanSource = src as ScanSource;
            // Only ScanSource instances take the fixed values. A ColorFormat other than
            // SchwarzWeiss or Farbig leaves the source's format alone, and the resolution's enum
            // value is used directly as the dpi.
            if (scanSource != null)
            {
                if (FixedColorFormat == ColorFormat.SchwarzWeiss) scanSource.ColorFormat = Farbformat.SchwarzWeiss;
                else if (FixedColorFormat == ColorFormat.Farbig) scanSource.ColorFormat = Farbformat.Farbe;
                if (FixedResolution != CommonResolution.None) scanSource.Dpi = (short)FixedResolution;
            }
        }

        private void RefreshBindings()
        {
            IScanSource src = SelectedSource;

            // Everything is disabled first, so with no selection all capability controls stay off.
            lblDuplex.Enabled = false;
            lblFeeder.Enabled = false;
            lblFlatbed.Enabled = false;
            cbxDuplexEnabled.Enabled = false;
            cbxFeederEnabled.Enabled = false;
            grpHelligkeit.Enabled = false;

            if (src != null)
            {
                lblDuplex.Enabled = src.HasDuplex;
                lblFeeder.Enabled = src.HasFeeder;
                lblFlatbed.Enabled = src.HasFlatbed;

                cbxDuplexEnabled.Enabled = src.HasDuplex;
                // Shows the source's current flag, which an earlier GetProperties call may have
                // set.
                cbxDuplexEnabled.Checked = src.DuplexEnabled;

                // The feeder box is only user-selectable with both flatbed and feeder. Otherwise
                // it mirrors HasFeeder: a feeder-only scanner shows it disabled and checked, and a
                // flatbed-only one shows it unchecked. GetProperties writes this state back to
                // FeederEnabled.
                cbxFeederEnabled.Enabled = src.HasFlatbed && src.HasFeeder;
                cbxFeederEnabled.Checked = cbxFeederEnabled.Enabled ? src.FeederEnabled : src.HasFeeder;

                grpHelligkeit.Enabled = true;
            }
        }

        private void lbSources_MouseMove(object sender, MouseEventArgs e)
        {
            // Cursor.Position is in screen coordinates, so it is converted to list-box coordinates
            // before finding the hovered item.
            if (lastPoint == Cursor.Position) return;
            lastPoint = Cursor.Position;
            Point pp = lbSources.PointToClient(Cursor.Position);
            int i = lbSources.IndexFromPoint(pp);
            if (i > -1)
            {
                IScanSource src = lbSources.Items[i] as IScanSource;
                if (src != null)
                {
                    string sName = src.DisplayValue;

                    using (Graphics g = this.CreateGraphics())
                    {
                        // The tooltip is set for the whole list box, and only when the hovered
                        // item's name is wider than the list's client area; shorter names clear
                        // it.
                        int stringWidth = (int)g.MeasureString(sName, lbSources.Font, 0, StringFormat.GenericTypographic).Width;
                        if (stringWidth > lbSources.ClientRectangle.Width)
                        {
                            toolTip.SetToolTip(lbSources, sName);
                        }
                        else
                        {
                            toolTip.SetToolTip(lbSources, null);
                        }
                    }
                }
                else
                {
                    toolTip.SetToolTip(lbSources, null);
                }
            }
            else
            {
                toolTip.SetToolTip(lbSources, null);
            }
        }

        /// <summary>
        /// Clears the tooltip so it does not remain once the cursor leaves the list.
        /// </summary>
        private void lbSources_MouseLeave(object sender, EventArgs e)
        {
            toolTip.SetToolTip(lbSources, null);
        }
        #endregion
    }
}
