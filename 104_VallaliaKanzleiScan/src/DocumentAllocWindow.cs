/*
 * Shows scanned and imported document images, lets the user sort them into open folders per
 * booking mode, bundles selected pages into transfer vouchers and hands those vouchers to a
 * transfer dialog. A background ScanImageLoader reports each image through addImage, which moves
 * the call to the UI thread and stores the image in the ScanModeContainer for its mode; _dicNone
 * holds one container per mode, each with the topic bar link that shows its name and count.
 * _linkActive decides what the scan control shows: an open folder, drawn by viewNone, or a voucher
 * whose link Tag is a TransferBelegBase, drawn by viewBeleg. Creating, moving, deleting and
 * splitting take documents out of a container or voucher, update link texts and counters, redraw
 * through viewNone or viewBeleg and then let checkToolbarButtons re-evaluate the toolbar. Each
 * reload raises _loadGeneration, so images posted by an earlier load are dropped.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Threading;
using System.Drawing.Imaging;
using Vallalia.Common;
using Vallalia.Portal.Proxy;
using Vallalia.Kanzlei.Scan.Import;
using Vallalia.Kanzlei.Scan.Portal;

using C1.Win.C1Command;

namespace Vallalia.Kanzlei.Scan
{
    internal partial class DocumentAllocWindow : Form
    {
        #region Private class
        /// <summary>
        /// Pairs one StapelScanModeEnum with the images loaded for that mode and with the topic bar
        /// link that shows the folder name and its image count.
        /// </summary>
        private class ScanModeContainer
        {
            public ScanModeContainer(StapelScanModeEnum ScanMode)
            {
                _mode = ScanMode;
                // _mode is assigned on the line before because TopicName reads it; the link
                // therefore starts as, for example, "Kunden (einseitig): 0" before any image has
                // arrived.
                _link = new C1TopicLink(TopicName + ": 0");
            }

            StapelScanModeEnum _mode;
            public StapelScanModeEnum Mode { get { return _mode; } }

            /// <summary>
            /// Display name of the folder; Empty shows as "Unsortiert", and any mode not among the
            /// seven listed cases falls through to "Unbekannt".
            /// </summary>
            public string TopicName
            {
                get
                {
                    switch (_mode)
                    {
                        case Vallalia.Kanzlei.Scan.StapelScanModeEnum.Empty:
                            return "Unsortiert";
                        case Vallalia.Kanzlei.Scan.StapelScanModeEnum.DebitorSinglePage:
                            return "Kunden (einseitig)";
                        case Vallalia.Kanzlei.Scan.StapelScanModeEnum.DebitorMultiPage:
                            return "Kunden (mehrseitig)";
                        case Vallalia.Kanzlei.Scan.StapelScanModeEnum.KreditorSinglePage:
                            return "Lieferanten (einseitig)";
                        case Vallalia.Kanzlei.Scan.StapelScanModeEnum.KreditorMultiPage:
                            return "Lieferanten (mehrseitig)";
                        case Vallalia.Kanzlei.Scan.StapelScanModeEnum.KostenSinglePage:
                            return "Kosten (einseitig)";
                        case Vallalia.Kanzlei.Scan.StapelScanModeEnum.KostenMultiPage:
                            return "Kosten (mehrseitig)";
                    }
                    return "Unbekannt";
                }
            }

            /// <summary>
            /// Both page variants of a mode map to the same group, the Kosten modes map to Beleg,
            /// and Empty or any unlisted mode gives None; startEditingSinglePage uses this group
            /// for every voucher it creates.
            /// </summary>
            public Vallalia.Kanzlei.Scan.Portal.FibuGroupEnum FibuGroup
            {
                get
                {
                    switch (_mode)
                    {
                        case StapelScanModeEnum.DebitorSinglePage:
                        case StapelScanModeEnum.DebitorMultiPage:
                            return FibuGroupEnum.Debitor;
                        case StapelScanModeEnum.KreditorSinglePage:
                        case StapelScanModeEnum.KreditorMultiPage:
                            return FibuGroupEnum.Kreditor;
                        case StapelScanModeEnum.KostenMultiPage:
                        case StapelScanModeEnum.KostenSinglePage:
                            return FibuGroupEnum.Beleg;
                    }
                    return FibuGroupEnum.None;
                }
            }

            C1TopicLink _link;
            public C1TopicLink TopicLink { get { return _link; } }

            List<StapelScanImage> _list = null;
            /// <summary>
            /// Created on first access, so this getter never returns null; RefreshTopicLinkName and
            /// ContainsImageType read _list directly and treat a list that was never created as
            /// empty.
            /// </summary>
            public List<StapelScanImage> ImageList
            {
                get
                {
                    if (_list == null)
                        _list = new List<StapelScanImage>();
                    return _list;
                }
            }

            public void RefreshTopicLinkName()
            {
                // Callers must call this after every change to ImageList, since the list does not
                // report changes; three images in the debitor multi-page folder give "Kunden
                // (mehrseitig): 3".
                _link.Text = TopicName + ": " + (_list != null ? _list.Count.ToString() : "0");
            }

            /// <summary>
            /// Returns true at the first image of the given type; startEditingMultiPage uses it to
            /// find a multi-page folder that contains separator sheets.
            /// </summary>
            public bool ContainsImageType(StapelScanImageTypeEnum ImageType)
            {
                if (_list != null)
                {
                    foreach (StapelScanImage img in _list)
                        if (img.ImageType == ImageType)
                            return true;
                }
                return false;
            }
        }
        #endregion Private class

        #region Members
        /// <summary>
        /// Controls created and configured in InitializeComponent; several handlers are attached
        /// there to a main menu item, a context menu item and a toolbar button at once, so one
        /// handler serves all three.
        /// </summary>
        StatusStrip _status;
        MenuStrip _menu;
        ToolStripMenuItem _miDatei;
        ToolStripMenuItem _miClose;
        StapelScanControl _scanControl;
        ContextMenuStrip _cmsAlloc;
        ToolStripMenuItem _cmsBelegCreateKosten;
        ToolStripMenuItem _cmsBelegCreateKanzlei;
        ToolStripMenuItem _miUpload;
        ToolStripMenuItem _miScanning;
        ToolStripSeparator _miSep;
        ToolStripMenuItem _cmsBelegCreate;
        ToolStripMenuItem _miEdit;
        ToolStripMenuItem _miBelegCreate;
        ToolStripMenuItem _miBelegCreateKosten;
        ToolStripMenuItem _miBelegCreateKanzlei;
        ToolStripMenuItem _miBelegCreateDebit;
        ToolStripMenuItem _miBelegCreateKredit;
        ToolStripMenuItem _cmsBelegCreateDebit;
        ToolStripMenuItem _cmsBelegCreateKredit;
        ToolStripSeparator _miSepCreate;
        ToolStripMenuItem _miProp;
        ToolStripStatusLabel _tssLabel1;
        ToolStripStatusLabel _tssDocPath;
        ToolStripMenuItem _cmsDocRemove;
        ToolStripMenuItem _miAutoSelectSeperator;
        ToolStripSeparator _miSepMove;
        ToolStripMenuItem _miBelegMove;
        ToolStripSeparator _miSepProp;
        ToolStripMenuItem _miBelegMoveDebitMulti;
        ToolStripMenuItem _miBelegMoveKreditMulti;
        ToolStripMenuItem _miBelegMoveKostenSingle;
        ToolStripMenuItem _miBelegMoveKanzlei;
        ToolStripSeparator _cmsSepCreate;
        ToolStripMenuItem _cmsBelegMove;
        ToolStripMenuItem _cmsBelegMoveDebitMulti;
        ToolStripMenuItem _cmsBelegMoveKreditMulti;
        ToolStripMenuItem _cmsBelegMoveKostenSingle;
        ToolStripMenuItem _cmsBelegMoveKanzlei;
        ToolStripSeparator _cmsSepMove;
        ToolStripMenuItem _miAutoSelectSingleSide;
        ToolStripStatusLabel _tssRefresh;
        ToolStripStatusLabel _tssSpring;
        ToolStripSeparator _miSepRefresh;
        ToolStripMenuItem _miRefresh;
        ToolStripContainer _toolStripContainer;
        ToolStrip _toolStrip;
        ToolStripButton _tsbScanSingle;
        ToolStripButton _tsbScanDuplex;
        ToolStripMenuItem _miImport;
        ToolStripSeparator toolStripSeparator1;
        ToolStripButton _tsbRefresh;
        ToolStripButton _tsbTransfer;
        ToolStripButton _tsbImport;
        ToolStripSeparator _tsSep1;
        ToolStripSeparator _tsSep2;
        ToolStripButton _tsbAutoSelectSeperator;
        ToolStripButton _tsbAutoSelectSingleSide;
        ToolStripMenuItem _cmsMark;
        ToolStripMenuItem _cmsMarkDocument;
        ToolStripMenuItem _cmsMarkSeperator;
        ToolStripSeparator _cmsSepMark;
        ToolStripMenuItem _cmsDocDelete;
        ToolStripMenuItem _miMark;
        ToolStripMenuItem _miMarkDocument;
        ToolStripMenuItem _miMarkSeperator;
        ToolStripSeparator _miSepMark;

        ToolStripMenuItem _miMarkBackside;
        ToolStripMenuItem _cmsMarkBackside;
        ToolStripSeparator _miSepWizard;
        ToolStripMenuItem _miWizard;
        ToolStripMenuItem _miDocRemove;
        ToolStripMenuItem _miDocDelete;
        ToolStripSeparator _miSepRemove;
        ToolStripMenuItem _miBelegMoveDebitSingle;
        ToolStripMenuItem _miBelegMoveKreditSingle;
        ToolStripMenuItem _miBelegMoveKostenMulti;
        ToolStripMenuItem _cmsBelegMoveDebitSingle;
        ToolStripMenuItem _cmsBelegMoveKreditSingle;
        ToolStripMenuItem _cmsBelegMoveKostenMulti;
        ToolStripStatusLabel _tssStammdatenUpload;
        C1TopicBar _c1TopicBar;
        ToolStripMenuItem _cmsDocSplit;
        #endregion Members

        #region Constructor

        /// <summary>
        /// The order of the steps matters: the controls must exist before they are configured,
        /// _props, _dicNone and _belege must be set before initializeTopicBar and the loader run,
        /// and the loader starts before the first view is built.
        /// </summary>
        public DocumentAllocWindow(StapelScanProperties Properties, TransferAuthentication Authentication)
        {
            InitializeComponent();
           
            // The settings entry and its separator are shown only when IsInKanzlei is false.
            _miSepProp.Visible = (Properties.IsInKanzlei == false);
            _miProp.Visible = (Properties.IsInKanzlei == false);
            // The status bar shows the folder of the unsorted (Empty) mode.
            _tssDocPath.Text = Properties.GetDocumentPath(StapelScanModeEnum.Empty);
            _authent = Authentication;
            _props = Properties;
            _scanControl.Properties = Properties;
            _scanControl.IsAutoSelect = true;
            _mode = StapelScanModeEnum.Empty;
            _reload = false;
            _refresh = false;
            _first = true;
            // initializeTopicBar fills this dictionary and reads _props, and addImage reads
            // _belege, so all three are assigned before those calls.
            _dicNone = new Dictionary<StapelScanModeEnum, ScanModeContainer>();
            _belege = new TransferBelege();
            initializeTopicBar();
            // The loader calls addImage once per image, from its own thread. The handle must exist
            // first, so that addImage can post its calls to the UI thread.
            IntPtr handle = this.Handle;
            // addImage is passed as the callback. Calls posted by the loader only run once the
            // message loop runs, after this constructor; by then _linkActive is the Empty link, so
            // each unsorted image that arrives is also added to the scan control directly.
            _loader = new ScanImageLoader(_props, addImage);
            _loader.Start();
            viewNone(false, StapelScanModeEnum.Empty);
            checkToolbarButtons();
            this.FormClosing += new FormClosingEventHandler(DocumentAllocWindow_FormClosing);
        }
        #endregion Constructor

        #region Methods
        /// <summary>
        /// Cost folders are listed only when neither Torderel nor Stotax is set. Their containers are
        /// still created, so lookups by mode always find one. The order of the Links.Add calls is
        /// the display order.
        /// </summary>
        private void initializeTopicBar()
        {
            _pageNone = new C1TopicPage("Offene Dokumente");
            _pageFibu = new C1TopicPage("Belege Fibu");
            _pageKanzlei = new C1TopicPage("Belege Kanzlei");

            _dicNone.Add(StapelScanModeEnum.DebitorMultiPage, new ScanModeContainer(StapelScanModeEnum.DebitorMultiPage));
            _dicNone.Add(StapelScanModeEnum.DebitorSinglePage, new ScanModeContainer(StapelScanModeEnum.DebitorSinglePage));
            _dicNone.Add(StapelScanModeEnum.KostenMultiPage, new ScanModeContainer(StapelScanModeEnum.KostenMultiPage));
            _dicNone.Add(StapelScanModeEnum.KostenSinglePage, new ScanModeContainer(StapelScanModeEnum.KostenSinglePage));
            _dicNone.Add(StapelScanModeEnum.KreditorMultiPage, new ScanModeContainer(StapelScanModeEnum.KreditorMultiPage));
            _dicNone.Add(StapelScanModeEnum.KreditorSinglePage, new ScanModeContainer(StapelScanModeEnum.KreditorSinglePage));
            _dicNone.Add(StapelScanModeEnum.Empty, new ScanModeContainer(StapelScanModeEnum.Empty));
            // The count of each counter link is kept as an int in its Tag, starting at 0;
            // addFibuBelegToPage, addKanzleiBelegToPage and removeBelegLink cast Tag to int, so it
            // must stay an int.
            _linkFibu = new C1TopicLink("Anzahl: 0", null, -1, 0);
            _linkKanzlei = new C1TopicLink("Anzahl: 0", null, -1, 0);
            // The unsorted folder is the active view when the window opens.
            _linkActive = _dicNone[StapelScanModeEnum.Empty].TopicLink;

            _pageNone.Links.Add(_dicNone[StapelScanModeEnum.DebitorSinglePage].TopicLink);
            _pageNone.Links.Add(_dicNone[StapelScanModeEnum.DebitorMultiPage].TopicLink);
            _pageNone.Links.Add(_dicNone[StapelScanModeEnum.KreditorSinglePage].TopicLink);
            _pageNone.Links.Add(_dicNone[StapelScanModeEnum.KreditorMultiPage].TopicLink);
            if ((_props.IsTorderel == false) && (_props.IsStotax == false))
            {
                _pageNone.Links.Add(_dicNone[StapelScanModeEnum.KostenSinglePage].TopicLink);
                _pageNone.Links.Add(_dicNone[StapelScanModeEnum.KostenMultiPage].TopicLink);
            }
            _pageNone.Links.Add(_dicNone[StapelScanModeEnum.Empty].TopicLink);
            _pageFibu.Links.Add(_linkFibu);
            _pageKanzlei.Links.Add(_linkKanzlei);
            // The bar shows two pages: the open folders and the Fibu vouchers.
            _c1TopicBar.Pages.Add(_pageNone);
            _c1TopicBar.Pages.Add(_pageFibu);
        }

        /// <summary>
        /// Entered from the loader thread for each image found and entered again on the UI thread
        /// through BeginInvoke. Images already part of a voucher in _belege are skipped, so a
        /// reload does not show them as open again. On the UI thread the image is stored in its
        /// mode's container and drawn only when that folder is the active view.
        /// </summary>
        private void addImage(StapelScanImage image, StapelScanModeEnum mode)
        {
            // Once the form is being torn down, nothing is posted or stored.
            if (this.Disposing || this.IsDisposed)
                return;
            if (_belege.IsAllocated(image))
                return;

            if (this.InvokeRequired)
            {
                // Posting happens only while the loader is not stopped; callbacks from a stopped
                // loader are dropped here.
                lock (_loader)
                {
                    if (_loader.IsStopped == false)
                    {
                        // Captured on the loader thread and compared on the UI thread: a post made
                        // during generation 2 that runs after a reload has raised the value to 3
                        // sees 2 != 3 and is discarded.
                        int generation = _loadGeneration;
                        this.BeginInvoke(new MethodInvoker(delegate
                        {
                            if (generation == _loadGeneration)
                                addImage(image, mode);
                        }));
                    }
                }
            }
            else
            {
                // A mode without a container is ignored and leaves counts and view unchanged.
                ScanModeContainer sc = getScanModeContainer(mode);
                if (sc != null)
                {
                    sc.ImageList.Add(image);
                    sc.RefreshTopicLinkName();
                    // Only the active folder's control gets the image; other folders only update
                    // their count in the link text.
                    if (_linkActive == sc.TopicLink)
                        _scanControl.AddImage(image);
                    checkToolbarButtons();
                }
            }
        }

        /// <summary>
        /// Returns null for a mode not in _dicNone; initializeTopicBar adds all seven modes, so
        /// every listed mode is found.
        /// </summary>
        private ScanModeContainer getScanModeContainer(StapelScanModeEnum mode)
        {
            if (_dicNone.ContainsKey(mode))
                return _dicNone[mode];
            return null;
        }

        /// <summary>
        /// Matches by link reference; voucher links and the Fibu and Kanzlei counter links give
        /// null, which callers use to tell an open folder from anything else.
        /// </summary>
        private ScanModeContainer getScanModeContainer(C1TopicLink topicLink)
        {
            foreach (KeyValuePair<StapelScanModeEnum, ScanModeContainer> de in _dicNone)
            {
                if (de.Value.TopicLink == topicLink)
                    return de.Value;
            }
            return null;
        }

        /// <summary>
        /// True only for the debitor, kreditor and cost single-page modes; Empty and all multi-page
        /// modes give false.
        /// </summary>
        private bool isSingleSideMode(StapelScanModeEnum mode)
        {
            switch (mode)
            {
                case StapelScanModeEnum.DebitorSinglePage:
                case StapelScanModeEnum.KreditorSinglePage:
                case StapelScanModeEnum.KostenSinglePage:
                    return true;
            }
            return false;
        }

        /// <summary>
        /// True for the six debitor, kreditor and cost modes, false for Empty.
        /// </summary>
        private bool isFibuMode(StapelScanModeEnum mode)
        {
            switch (mode)
            {
                case StapelScanModeEnum.DebitorMultiPage:
                case StapelScanModeEnum.DebitorSinglePage:
                case StapelScanModeEnum.KreditorMultiPage:
                case StapelScanModeEnum.KreditorSinglePage:
                case StapelScanModeEnum.KostenMultiPage:
                case StapelScanModeEnum.KostenSinglePage:
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Empty or any unlisted mode gives null; stapelScan_ImageScanned calls this only in a
        /// single-page mode, where a Fibu voucher always results.
        /// </summary>
        private TransferBelegBase createTransferBeleg(StapelScanSelection documents, StapelScanModeEnum mode)
        {
            switch (mode)
            {
                case StapelScanModeEnum.DebitorSinglePage:
                case StapelScanModeEnum.DebitorMultiPage:
                    return new TransferBelegFibu(documents, FibuGroupEnum.Debitor);
                case StapelScanModeEnum.KreditorSinglePage:
                case StapelScanModeEnum.KreditorMultiPage:
                    return new TransferBelegFibu(documents, FibuGroupEnum.Kreditor);
                case StapelScanModeEnum.KostenSinglePage:
                case StapelScanModeEnum.KostenMultiPage:
                    return new TransferBelegFibu(documents, FibuGroupEnum.Beleg);
            }
            return null;
        }

        private void refreshAllTopicNames()
        {
            foreach (KeyValuePair<StapelScanModeEnum, ScanModeContainer> de in _dicNone)
                de.Value.RefreshTopicLinkName();
        }

        /// <summary>
        /// Empties every container and updates its link text; files on disk are not touched, so
        /// reloadDocuments can fill the containers again.
        /// </summary>
        private void clearNoneAllocatedDocuments()
        {
            foreach (KeyValuePair<StapelScanModeEnum, ScanModeContainer> de in _dicNone)
            {
                de.Value.ImageList.Clear();
                de.Value.RefreshTopicLinkName();
            }
        }

        /// <summary>
        /// True when the active link is one of the open-folder links, Empty included; false for
        /// voucher links and counter links.
        /// </summary>
        private bool isLinkNoneAllocated
        {
            get
            {
                foreach (KeyValuePair<StapelScanModeEnum, ScanModeContainer> de in _dicNone)
                {
                    if (de.Value.TopicLink == _linkActive)
                        return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Draws a voucher's documents; _linkActive and _mode are left as they are, so the caller
        /// sets _linkActive and _mode still names the last open folder.
        /// </summary>
        private void viewBeleg(StapelScanSelection selection, string header)
        {
            _scanControl.Clear();
            _scanControl.HeaderInformation = header;
            foreach (StapelScanImage img in selection.GetDocuments())
                _scanControl.AddImage(img);
            checkToolbarButtons();
        }

        /// <summary>
        /// Makes the container for mode the active view and sets _mode to it. With refresh true the
        /// status bar hint says the documents are out of date, as after files were moved. For a
        /// mode without a container the control is only cleared and _linkActive and _mode keep
        /// their values.
        /// </summary>
        private void viewNone(bool refresh, StapelScanModeEnum mode)
        {
            ScanModeContainer sc = getScanModeContainer(mode);
            _scanControl.Clear();
            _scanControl.IsAutoSelect = true;
            if (sc != null)
            {
                _scanControl.HeaderInformation = "Offene Dokumente: " + sc.TopicName;
                _linkActive = sc.TopicLink;
                _mode = sc.Mode;
                if (refresh)
                    setRefreshNeeded(true);
                if (sc.ImageList != null)
                    foreach (StapelScanImage img in sc.ImageList)
                        _scanControl.AddImage(img);
            }
            checkToolbarButtons();
        }

        /// <summary>
        /// Stops a running load and waits for its thread, so two loads never overlap, then raises
        /// _loadGeneration so calls already queued by the old load are discarded. Containers and
        /// control are cleared and the same loader starts again; vouchers in _belege stay, and
        /// addImage keeps their images out of the folders.
        /// </summary>
        private void reloadDocuments()
        {
            if (_loader.IsFinished == false)
            {
                _loader.Stop();
                _loader.Join();
            }
            // Raised only after Join, when the old loader can post nothing new; only calls already
            // waiting in the message queue are left for the generation check.
            _loadGeneration++;
            _scanControl.Clear();
            _scanControl.IsAutoSelect = true;
            clearNoneAllocatedDocuments();
            _loader.Start();
            _reload = false;
            setRefreshNeeded(false);
            checkToolbarButtons();
        }
        #endregion Private Methods

        #region Event Handling
        /// <summary>
        /// Runs each time the context menu is about to open and sets the visibility of every entry
        /// from the active view, the current folder mode and the selection; with nothing selected
        /// the menu does not open at all.
        /// </summary>
        private void _cmsAlloc_Opening(object sender, CancelEventArgs e)
        {
            e.Cancel = (_scanControl.Selected == null || _scanControl.Selected.Count == 0);
            if (e.Cancel == false)
            {
                bool isNoneAllocated = isLinkNoneAllocated;
                // True when the active link belongs to a voucher rather than to an open folder.
                bool isFibu = _linkActive.Tag is Vallalia.Kanzlei.Scan.Portal.TransferBelegBase;
                bool isSingle = (_scanControl.Selected.Count == 1);
                bool isMulti = (_scanControl.CountDocuments > 1);
                // Cost entries only when neither Torderel nor Stotax is set, matching the folders
                // listed in initializeTopicBar.
                bool isKosten = (_props.IsStotax == false && _props.IsTorderel == false);
                bool hasSelected = (_scanControl.Selected.Count > 0);
                bool firstSelected = (_scanControl.Selected != null && _scanControl.Selected.Count == 1);
                // Splitting is offered only for exactly one selected image that is a multi-page
                // TIFF and not a PDF.
                bool isTiff = (_scanControl.Selected != null && _scanControl.Selected.Count == 1 && _scanControl.Selected[0].IsPDF == false && _scanControl.Selected[0].IsMultipageTiff);
                bool firstIsSelected = false;
                // Set when the single selected image is the control's first document, which may
                // not be marked as a backside.
                if (firstSelected == true)
                {
                    foreach (StapelScanImage img in _scanControl.Selected)
                        if (img == _scanControl.FirstDocument)
                            firstIsSelected = true;
                }
                // True when a selected backside is first in the selection or is directly followed
                // by another selected backside: [Doc, Back, Doc] gives false, [Back, Doc] and
                // [Doc, Back, Back] give true, and a true value hides the create entries.
                bool canBackMark = _scanControl.Selected.Exists(new Predicate<StapelScanImage>(delegate(StapelScanImage item)
                {
                    if (item.ImageType == StapelScanImageTypeEnum.Backside)
                    {
                        int idx = _scanControl.Selected.IndexOf(item);
                        if (idx == 0)
                            return true;
                        if (idx < _scanControl.Selected.Count - 1)
                            if (_scanControl.Selected[idx + 1].ImageType == StapelScanImageTypeEnum.Backside)
                                return true;
                    }
                    return false;
                }));

                _cmsBelegCreate.Visible = (canBackMark == false && isNoneAllocated);
                // The create entries appear in open folders only: in Empty all three, otherwise
                // only the one whose group matches the folder, so in a kreditor folder only the
                // Lieferant entry shows.
                _cmsBelegCreateDebit.Visible = (canBackMark == false && isNoneAllocated && (
                      _mode == StapelScanModeEnum.Empty
                   || _mode == StapelScanModeEnum.DebitorSinglePage
                   || _mode == StapelScanModeEnum.DebitorMultiPage));
                _cmsBelegCreateKredit.Visible = (canBackMark == false && isNoneAllocated && (
                      _mode == StapelScanModeEnum.Empty
                   || _mode == StapelScanModeEnum.KreditorSinglePage
                   || _mode == StapelScanModeEnum.KreditorMultiPage));
                _cmsBelegCreateKosten.Visible = (canBackMark == false && isNoneAllocated && isKosten && (
                      _mode == StapelScanModeEnum.Empty
                   || _mode == StapelScanModeEnum.KostenSinglePage
                   || _mode == StapelScanModeEnum.KostenMultiPage));
                _cmsSepCreate.Visible = (canBackMark == false && isNoneAllocated);
                // Move entries appear only in an open folder other than Empty, and each entry for
                // the folder already shown is hidden; in DebitorSinglePage with cost folders
                // enabled five targets remain.
                _cmsSepMove.Visible = (isNoneAllocated && _mode != StapelScanModeEnum.Empty);
                _cmsBelegMove.Visible = (isNoneAllocated && _mode != StapelScanModeEnum.Empty);
                _cmsBelegMoveDebitSingle.Visible = (isNoneAllocated && _mode != StapelScanModeEnum.Empty && _mode != StapelScanModeEnum.DebitorSinglePage);
                _cmsBelegMoveDebitMulti.Visible = (isNoneAllocated && _mode != StapelScanModeEnum.Empty && _mode != StapelScanModeEnum.DebitorMultiPage);
                _cmsBelegMoveKreditSingle.Visible = (isNoneAllocated && _mode != StapelScanModeEnum.Empty && _mode != StapelScanModeEnum.KreditorSinglePage);
                _cmsBelegMoveKreditMulti.Visible = (isNoneAllocated && _mode != StapelScanModeEnum.Empty && _mode != StapelScanModeEnum.KreditorMultiPage);
                _cmsBelegMoveKostenSingle.Visible = (isNoneAllocated && isKosten && _mode != StapelScanModeEnum.Empty && _mode != StapelScanModeEnum.KostenSinglePage);
                _cmsBelegMoveKostenMulti.Visible = (isNoneAllocated && isKosten && _mode != StapelScanModeEnum.Empty && _mode != StapelScanModeEnum.KostenMultiPage);
                _cmsMark.Visible = hasSelected;
                _cmsMarkDocument.Visible = hasSelected;
                _cmsMarkBackside.Visible = (hasSelected && firstIsSelected == false);
                _cmsMarkSeperator.Visible = hasSelected;
                _cmsSepMark.Visible = (isSingle || (isNoneAllocated == false && isFibu));
                _cmsDocSplit.Visible = isTiff;
                // Removing the assignment is offered only inside a voucher, deleting only outside
                // one.
                _cmsDocRemove.Visible = (isNoneAllocated == false && isFibu);
                _cmsDocDelete.Visible = (isFibu == false);
            }
        }

        private void _miClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// The loader is stopped and its thread awaited before the control saves its settings, so
        /// no further images are posted into the closing window.
        /// </summary>
        private void DocumentAllocWindow_FormClosing(object sender, FormClosingEventArgs e)
        {
            _loader.Stop();
            _loader.Join();
            _scanControl.SaveSettings();
        }

        private void _miScanning_Click(object sender, EventArgs e)
        {
            startScanning(false);
        }

        /// <summary>
        /// All three create handlers pass autoSelect true, so after each voucher the control
        /// selects the next group by itself.
        /// </summary>
        private void _miBelegCreateKosten_Click(object sender, EventArgs e)
        {
            createFibuBeleg(FibuGroupEnum.Beleg, true);
        }

        private void _miBelegCreateDebit_Click(object sender, EventArgs e)
        {
            createFibuBeleg(FibuGroupEnum.Debitor, true);
        }

        private void _miBelegCreateKredit_Click(object sender, EventArgs e)
        {
            createFibuBeleg(FibuGroupEnum.Kreditor, true);
        }

        private void _miBelegCreateKanzlei_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// A voucher link shows its documents, an open-folder link shows that folder, and any other
        /// link, such as a counter link, leaves the control empty; in every case the clicked link
        /// becomes _linkActive.
        /// </summary>
        private void _c1TopicBar_LinkClick(object sender, C1.Win.C1Command.C1TopicBarClickEventArgs e)
        {
            TransferBelegBase transferbeleg = e.Link.Tag as TransferBelegBase;
            if (transferbeleg != null)
                viewBeleg(transferbeleg.Documents, transferbeleg.Description);
            else
            {
                ScanModeContainer sc = getScanModeContainer(e.Link);
                if (sc != null)
                viewNone(false, sc.Mode);
                else
                {
                    _scanControl.HeaderInformation = null;
                    _scanControl.Clear();
                    checkToolbarButtons();
                }
            }
            _linkActive = e.Link;
        }

        private void _miTransfer_Click(object sender, EventArgs e)
        {
            startTransfering();
        }

        /// <summary>
        /// Transfer is enabled only while at least one voucher is waiting.
        /// </summary>
        private void _miDatei_DropDownOpened(object sender, EventArgs e)
        {
            _miUpload.Enabled = (_belege.Count > 0);
        }

        /// <summary>
        /// Unlike the context menu, the main Edit menu keeps its entries visible and switches
        /// Enabled instead. Here isFibu means an open folder with at least one selected document,
        /// so creating and moving need a selection in an open folder.
        /// </summary>
        private void _miEdit_DropDownOpening(object sender, EventArgs e)
        {
            bool isNoneAllocated = isLinkNoneAllocated && (_scanControl.Selected != null && _scanControl.Selected.Count != 0);
            bool isFibu = isNoneAllocated;
            bool isSingle = (_scanControl.Selected != null && _scanControl.Selected.Count == 1);
            bool isKosten = (_props.IsStotax == false && _props.IsTorderel == false);
            bool hasSelected = (_scanControl.Selected.Count > 0);

            bool firstIsSelected = false;
            if (isSingle)
            {
                foreach (StapelScanImage img in _scanControl.Selected)
                    if (img == _scanControl.FirstDocument)
                        firstIsSelected = true;
            }

            _miBelegCreateDebit.Enabled = (isFibu && (_mode == StapelScanModeEnum.Empty
                   || _mode == StapelScanModeEnum.DebitorMultiPage
                   || _mode == StapelScanModeEnum.DebitorSinglePage));
            _miBelegCreateKredit.Enabled = (isFibu && (_mode == StapelScanModeEnum.Empty
                   || _mode == StapelScanModeEnum.KreditorMultiPage
                   || _mode == StapelScanModeEnum.KreditorSinglePage));
            _miBelegCreateKosten.Enabled = (isFibu && isKosten && (_mode == StapelScanModeEnum.Empty
                   || _mode == StapelScanModeEnum.KostenMultiPage
                   || _mode == StapelScanModeEnum.KostenSinglePage));
            _miBelegMoveDebitSingle.Enabled = (isFibu && _mode != StapelScanModeEnum.Empty && _mode != StapelScanModeEnum.DebitorSinglePage);
            _miBelegMoveDebitMulti.Enabled = (isFibu && _mode != StapelScanModeEnum.Empty && _mode != StapelScanModeEnum.DebitorMultiPage);
            _miBelegMoveKreditSingle.Enabled = (isFibu && _mode != StapelScanModeEnum.Empty && _mode != StapelScanModeEnum.KreditorSinglePage);
            _miBelegMoveKreditMulti.Enabled = (isFibu && _mode != StapelScanModeEnum.Empty && _mode != StapelScanModeEnum.KreditorMultiPage);
            _miBelegMoveKostenSingle.Enabled = (isFibu && isKosten && _mode != StapelScanModeEnum.Empty && _mode != StapelScanModeEnum.KostenSinglePage);
            _miBelegMoveKostenMulti.Enabled = (isFibu && isKosten && _mode != StapelScanModeEnum.Empty && _mode != StapelScanModeEnum.KostenMultiPage);
            _miMarkDocument.Enabled = hasSelected;
            _miMarkBackside.Enabled = (hasSelected && firstIsSelected == false);
            _miMarkSeperator.Enabled = hasSelected;
            // Automatic creation with separators needs an open folder other than Empty that shows
            // at least one separator sheet.
            _miAutoSelectSeperator.Enabled = (isLinkNoneAllocated && _mode != StapelScanModeEnum.Empty && _scanControl.HasDocumentType(StapelScanImageTypeEnum.Seperator));
            _miAutoSelectSingleSide.Enabled = (isLinkNoneAllocated && _mode != StapelScanModeEnum.Empty);
        }

        /// <summary>
        /// Does nothing but re-evaluate the toolbar unless an open folder is active. Otherwise the
        /// current selection becomes one voucher of the given group, its documents leave the
        /// container and the control, and the voucher is registered in _belege and gets its own
        /// link. With autoSelect true the control then selects the next group.
        /// </summary>
        private void createFibuBeleg(FibuGroupEnum FibuGroup, bool autoSelect)
        {
            ScanModeContainer sc = getScanModeContainer(_linkActive);
            if (sc != null)
            {
                TransferBelegFibu beleg = new TransferBelegFibu(new StapelScanSelection(_scanControl.Selected), FibuGroup);
                foreach (StapelScanImage img in beleg.Documents.GetDocuments())
                {
                    sc.ImageList.Remove(img);
                    _scanControl.RemoveImage(img);
                }
                _belege.Add(beleg);
                addFibuBelegToPage(beleg);
                if (autoSelect)
                    _scanControl.AutoSelect(true);
            }
            checkToolbarButtons();
        }

        /// <summary>
        /// The new link carries the voucher in its Tag, which is how the other handlers recognise
        /// voucher links; the counter rises by one, e.g. from 2 to "Anzahl: 3". A null voucher
        /// changes nothing, which startTransfering relies on for non-Fibu vouchers.
        /// </summary>
        private void addFibuBelegToPage(TransferBelegFibu beleg)
        {
            if (beleg != null)
            {
                _pageFibu.Links.Add(new C1TopicLink(beleg.Description, null, -1, beleg));
                _linkFibu.Tag = (int)_linkFibu.Tag + 1;
                _linkFibu.Text = "Anzahl: " + _linkFibu.Tag;
                refreshAllTopicNames();
            }
        }

        /// <summary>
        /// Same as addFibuBelegToPage, but for the Kanzlei page and its own counter link.
        /// </summary>
        private void addKanzleiBelegToPage(TransferBelegKanzlei beleg)
        {
            if (beleg != null)
            {
                _pageKanzlei.Links.Add(new C1TopicLink(beleg.Description, null, -1, beleg));
                _linkKanzlei.Tag = (int)_linkKanzlei.Tag + 1;
                _linkKanzlei.Text = "Anzahl: " + _linkKanzlei.Tag;
                refreshAllTopicNames();
            }
        }

        /// <summary>
        /// Changes made in the dialog take effect only after a restart, which the message tells the
        /// user.
        /// </summary>
        private void _miProp_Click(object sender, EventArgs e)
        {
            using (DocumentAllocPropertyDialog dlg = new DocumentAllocPropertyDialog())
            {
                if (dlg.ShowDialog(this) == DialogResult.OK)
                    MessageBox.Show(this, "Die geänderten Einstellungen werden erst nach einem Neustart der Anwendung wirksam!",
                        "Anpassen der Einstellungen", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// Takes the selected pages out of the active voucher without touching their files. Because
        /// the files are still in their folder, the status bar asks for a reload, after which they
        /// show up as open documents again. A voucher left empty is removed from _belege and from
        /// the topic bar, and the view falls back to the folder in _mode, the last open folder
        /// shown.
        /// </summary>
        private void _miDocRemove_Click(object sender, EventArgs e)
        {
            if (_scanControl.Selected.Count > 0)
            {
                TransferBelegBase transferbeleg = _linkActive.Tag as TransferBelegBase;
                if (transferbeleg != null)
                {
                    bool refresh = false;
                    foreach (StapelScanImage img in _scanControl.Selected)
                    {
                        transferbeleg.Documents.Remove(img);
                        refresh = true;
                    }
                    if (transferbeleg.Documents.Count > 0)
                    {
                        _linkActive.Text = transferbeleg.Description;
                        viewBeleg(transferbeleg.Documents, transferbeleg.Description);
                        if (refresh == true)
                            setRefreshNeeded(true);
                    }
                    else
                    {
                        _belege.Remove(transferbeleg);
                        removeBelegLink(_linkActive);
                        viewNone(refresh, _mode);
                    }
                    checkToolbarButtons();
                }
            }
        }

        /// <summary>
        /// Removes the link from the page that matches the voucher type and lowers that page's
        /// counter by one; a link whose Tag is not a voucher is left alone.
        /// </summary>
        private void removeBelegLink(C1TopicLink link)
        {
            TransferBelegBase transferbeleg = link.Tag as TransferBelegBase;
            if (transferbeleg != null)
            {
                if (transferbeleg is TransferBelegFibu)
                {
                    _pageFibu.Links.Remove(link);
                    _linkFibu.Tag = (int)_linkFibu.Tag - 1;
                    _linkFibu.Text = "Anzahl: " + _linkFibu.Tag;
                }
                else if (transferbeleg is TransferBelegKanzlei)
                {
                    _pageKanzlei.Links.Remove(link);
                    _linkKanzlei.Tag = (int)_linkKanzlei.Tag - 1;
                    _linkKanzlei.Text = "Anzahl: " + _linkKanzlei.Tag;
                }
            }
        }

        /// <summary>
        /// Works only in one of the three multi-page folders: as long as the control can select a
        /// further group bounded by separator sheets, that group becomes a voucher of the folder's
        /// group. createFibuBeleg gets autoSelect false because this loop does the selecting
        /// itself; the loop ends when AutoSelect returns false.
        /// </summary>
        private void _miAutoSelectSeperator_Click(object sender, EventArgs e)
        {
            if (_linkActive == _dicNone[StapelScanModeEnum.DebitorMultiPage].TopicLink)
            {
                while (_scanControl.AutoSelect(false))
                    createFibuBeleg(FibuGroupEnum.Debitor, false);
            }
            else if (_linkActive == _dicNone[StapelScanModeEnum.KreditorMultiPage].TopicLink)
            {
                while (_scanControl.AutoSelect(false))
                    createFibuBeleg(FibuGroupEnum.Kreditor, false);
            }
            else if (_linkActive == _dicNone[StapelScanModeEnum.KostenMultiPage].TopicLink)
            {
                while (_scanControl.AutoSelect(false))
                    createFibuBeleg(FibuGroupEnum.Beleg, false);
            }
            checkToolbarButtons();
        }

        /// <summary>
        /// Turns every image of the active folder into its own voucher. Outside a single-page
        /// folder, Empty included, the user must first confirm that the pages are single-sided.
        /// </summary>
        private void _miAutoSelectSingleSide_Click(object sender, EventArgs e)
        {
            ScanModeContainer sc = getScanModeContainer(_linkActive);
            if (sc != null)
            {
                if (isSingleSideMode(sc.Mode) == false)
                {
                    DialogResult res = MessageBox.Show(this, "Sie befinden sich in einem Ordner für mehrseitige Dokumente.\nSind Sie sicher, dass es sich hierbei um einseitige Belege handelt?",
                       "Automatische Erstellung einseitiger Belege", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                    if (res == DialogResult.Yes)
                        startEditingSinglePage(sc.Mode);
                }
                else
                    startEditingSinglePage(sc.Mode);
            }
            checkToolbarButtons();
        }

        /// <summary>
        /// Shows or hides the status bar hint; the designer wires a click on that hint to the same
        /// handler as the refresh menu entry.
        /// </summary>
        private void setRefreshNeeded(bool isNeeded)
        {
            _tssRefresh.Visible = isNeeded;
            _refresh = !isNeeded;
        }

        private void _miRefresh_Click(object sender, EventArgs e)
        {
            reloadDocuments();
        }

        private void _miBelegMoveDebitSingle_Click(object sender, EventArgs e)
        {
            moveBeleg(StapelScanModeEnum.DebitorSinglePage);
        }

        private void _miBelegMoveDebitMulti_Click(object sender, EventArgs e)
        {
            moveBeleg(StapelScanModeEnum.DebitorMultiPage);
        }

        private void _miBelegMoveKreditSingle_Click(object sender, EventArgs e)
        {
            moveBeleg(StapelScanModeEnum.KreditorSinglePage);
        }

        private void _miBelegMoveKreditMulti_Click(object sender, EventArgs e)
        {
            moveBeleg(StapelScanModeEnum.KreditorMultiPage);
        }

        private void _miBelegMoveKostenSingle_Click(object sender, EventArgs e)
        {
            moveBeleg(StapelScanModeEnum.KostenSinglePage);
        }

        private void _miBelegMoveKostenMulti_Click(object sender, EventArgs e)
        {
            moveBeleg(StapelScanModeEnum.KostenMultiPage);
        }

        /// <summary>
        /// Moves the selected files on disk into the folder of the target mode, collecting problems
        /// instead of stopping at the first one. A target path that equals the source path,
        /// compared case-insensitively, or an existing target file is reported and skipped. Only
        /// images whose move succeeded leave the current container; the view is redrawn afterwards
        /// with the refresh hint when at least one file moved, since the target folder's list is
        /// updated only by a reload.
        /// </summary>
        private void moveBeleg(StapelScanModeEnum mode)
        {
            ScanModeContainer sc = getScanModeContainer(_linkActive);
            string allErrors = String.Empty;
            if (sc != null && sc.Mode != StapelScanModeEnum.Empty)
            {
                string modeFolder = _props.GetDocumentPath(mode);
                bool proceeded = false;
                _scanControl.ClearPreview();
                foreach (StapelScanImage img in _scanControl.Selected)
                {
                    // The target is the mode folder plus the image name, so a file already in that
                    // folder produces the same path and is reported as being in the same folder.
                    string targetFilename = modeFolder + "\\" + img.Name;
                    if (targetFilename.Equals(img.Path, StringComparison.CurrentCultureIgnoreCase))
                        allErrors += "\nDie Quell- und Zieldatei sind im gleichen Ordner: " + modeFolder;
                    else if (File.Exists(targetFilename))
                        allErrors += "\nDie Datei existiert bereits im Zielverzeichnis: " + targetFilename;
                    else
                    {
                        try
                        {
                            File.Move(img.Path, targetFilename);
                            if(sc.ImageList.Contains(img))
                                sc.ImageList.Remove(img);
                            proceeded = true;
                        }
                        catch (Exception err)
                        {
                            allErrors += "Es ist ein Fehler beim Verschieben der Datei '" + targetFilename + "':\n- " + err.Message;
                        }
                    }
                }
                sc.RefreshTopicLinkName();
                if (String.IsNullOrEmpty(allErrors) ==false)
                    MessageBox.Show(this, "Beim Verschieben der selektierten Dokumente sind folgende Probleme aufgetreten:\n" + allErrors,
                        "Verschieben von Dokumenten", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                viewNone(proceeded, sc.Mode);
            }
        }

        private void _tsbScanSingle_Click(object sender, EventArgs e)
        {
            startScanning(false);
        }

        private void _tsbScanDuplex_Click(object sender, EventArgs e)
        {
            startScanning(true);
        }

        private void startScanning(bool tryDuplex)
        {
            startScanning(tryDuplex, false);
        }

        /// <summary>
        /// _autoCreate is set only around the Scan call, and stapelScan_ImageScanned reads it for
        /// each page scanned. Pages that were not turned into vouchers set _reload, so the folders
        /// are loaded again after scanning and the current folder is redrawn; errors are shown
        /// through ExceptionHandler.
        /// </summary>
        private void startScanning(bool tryDuplex, bool autoCreate)
        {
            try
            {
                _autoCreate = autoCreate;
                VallaliaStapelScan scan = new VallaliaStapelScan();
                scan.ImageScanned += new EventHandler<ImageScannedEventArgs>(stapelScan_ImageScanned);
                scan.Scan(this, true);
                if (_reload)
                {
                    reloadDocuments();
                    viewNone(false, _mode);
                }
                _autoCreate = false;
            }
            catch (Exception error)
            {
                ExceptionHandler.Show(error);
            }
        }

        /// <summary>
        /// Each scanned page is saved as a TIFF in the folder of the current _mode, named from the
        /// current time as year, month, day, hours, minutes, seconds and hundredths of a second.
        /// With auto-creation in a single-page mode the page becomes its own voucher at once and is
        /// never put into a container; otherwise _reload marks that a reload is needed.
        /// </summary>
        void stapelScan_ImageScanned(object sender, ImageScannedEventArgs e)
        {
            try
            {
                string imgFile = Path.Combine(_props.GetDocumentPath(_mode), DateTime.Now.ToString("yyyyMMdd_HHmmss_ff") + ".tif");
                e.Image.Save(imgFile, ImageFormat.Tiff);
                if (_autoCreate && isSingleSideMode(_mode))
                {
                    StapelScanSelection sel = new StapelScanSelection(new StapelScanImage(imgFile, ScanImageLoader.CreateThumbImage(imgFile)));
                    Vallalia.Kanzlei.Scan.Portal.TransferBelegBase beleg = createTransferBeleg(sel, _mode);
                    _belege.Add(beleg);
                    if (beleg is TransferBelegFibu)
                        addFibuBelegToPage(beleg as TransferBelegFibu);
                    else if (beleg is TransferBelegKanzlei)
                        addKanzleiBelegToPage(beleg as TransferBelegKanzlei);
                }
                else
                    _reload = true;
            }
            catch (Exception error)
            {
                ExceptionHandler.Show(error);
            }
        }

        private void _miImport_Click(object sender, EventArgs e)
        {
            startImporting();
        }

        /// <summary>
        /// The preview is cleared before the import dialog opens; documents are reloaded only when
        /// the dialog ends with OK.
        /// </summary>
        private void startImporting()
        {
            _scanControl.ClearPreview();
            using (DocumentImportDialog dlg = new DocumentImportDialog(_props, _authent.Mandant))
            {
                if (dlg.ShowDialog(this) == DialogResult.OK)
                    reloadDocuments();
            }
        }

        /// <summary>
        /// Used by the wizard: waits until the loader has delivered every image so no image is
        /// missed, then converts the debitor, kreditor and cost single-page folders in that order.
        /// The catch rethrows unchanged; finally restores the cursor.
        /// </summary>
        private void startEditingSinglePage()
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;
                startWaitingForLoadingFinished();
                startEditingSinglePage(StapelScanModeEnum.DebitorSinglePage);
                startEditingSinglePage(StapelScanModeEnum.KreditorSinglePage);
                startEditingSinglePage(StapelScanModeEnum.KostenSinglePage);
            }
            catch
            {
                throw;
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Takes images from the front of the folder until it is empty, each becoming a voucher of
        /// the folder's FibuGroup, so a folder of four images gives four vouchers and a Fibu
        /// counter four higher. If this folder is the active view it is redrawn, so the converted
        /// images leave the control.
        /// </summary>
        private void startEditingSinglePage(StapelScanModeEnum mode)
        {
            ScanModeContainer sc = getScanModeContainer(mode);
            if (sc != null)
            {
                while (sc.ImageList.Count > 0)
                {
                    TransferBelegFibu beleg = new TransferBelegFibu(new StapelScanSelection(sc.ImageList[0]), sc.FibuGroup);
                    _belege.Add(beleg);
                    addFibuBelegToPage(beleg);
                    sc.ImageList.RemoveAt(0);
                }
                refreshAllTopicNames();
            }
            sc = getScanModeContainer(_linkActive);

            if (sc != null && sc.Mode == mode)
                viewNone(false, mode);
        }

        /// <summary>
        /// Waits for loading to finish, then opens the first of the debitor, kreditor and cost
        /// multi-page folders that has images and at least one separator sheet. True tells
        /// startWizard to end its loop so the user can work in that folder; false means no such
        /// folder was found.
        /// </summary>
        private bool startEditingMultiPage()
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;
                startWaitingForLoadingFinished();
                
                ScanModeContainer sc = getScanModeContainer(StapelScanModeEnum.DebitorMultiPage);
                if (sc != null && sc.ImageList.Count > 0 && sc.ContainsImageType(StapelScanImageTypeEnum.Seperator))
                {
                    viewNone(false, sc.Mode);
                    return true;
                }
                sc = getScanModeContainer(StapelScanModeEnum.KreditorMultiPage);
                if (sc != null && sc.ImageList.Count > 0 && sc.ContainsImageType(StapelScanImageTypeEnum.Seperator))
                {
                    viewNone(false, sc.Mode);
                    return true;
                }
                sc = getScanModeContainer(StapelScanModeEnum.KostenMultiPage);
                if (sc != null && sc.ImageList.Count > 0 && sc.ContainsImageType(StapelScanImageTypeEnum.Seperator))
                {
                    viewNone(false, sc.Mode);
                    return true;
                }
            }
            catch
            {
                throw;
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
            return false;
        }

        /// <summary>
        /// Polls every 50 ms and pumps messages through DoEvents, so queued addImage calls are
        /// processed and the window keeps responding; other UI handlers may therefore run while it
        /// waits. The wait ends when the loader is finished or stopped.
        /// </summary>
        private void startWaitingForLoadingFinished()
        {
            while (_loader.IsFinished == false && _loader.IsStopped == false)
            {
                Thread.Sleep(50);
                Application.DoEvents();
            }
        }

        /// <summary>
        /// With no vouchers the user only gets a message. Otherwise the selection is cleared and
        /// the modal transfer dialog receives all vouchers together with the authentication and
        /// properties. Afterwards the Fibu page is rebuilt from whatever remains in _belege; a
        /// non-Fibu voucher turns into null in the loop and is skipped by addFibuBelegToPage.
        /// </summary>
        private void startTransfering()
        {
            if (_belege.Count == 0)
            {
                MessageBox.Show(this, "Es wurden keine Belege für den Transfer bereitgestellt.", "Belegtransfer",
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            _scanControl.ClearSelection();
            using (TransferStatusDialog dlg = new TransferStatusDialog(_belege, _authent, _props))
                dlg.ShowDialog(this);
            _linkFibu.Text = "Anzahl: 0";
            // Reset to the int 0 because addFibuBelegToPage counts up from this value while
            // re-adding the remaining vouchers.
            _linkFibu.Tag = 0;
            _pageFibu.Links.Clear();
            _pageFibu.Links.Add(_linkFibu);
            foreach (Vallalia.Kanzlei.Scan.Portal.TransferBelegBase beleg in _belege)
                addFibuBelegToPage(beleg as TransferBelegFibu);
            checkToolbarButtons();
        }

        private void _miMarkDocument_Click(object sender, EventArgs e)
        {
            markSelectedDocuments(StapelScanImageTypeEnum.Document);
        }

        private void _miMarkBackside_Click(object sender, EventArgs e)
        {
            markSelectedDocuments(StapelScanImageTypeEnum.Backside);
        }

        private void _miMarkSeperator_Click(object sender, EventArgs e)
        {
            markSelectedDocuments(StapelScanImageTypeEnum.Seperator);
        }

        /// <summary>
        /// For backside and separator marking, each selected image is located in CompleteList and
        /// its neighbours are checked. A backside may not sit directly before or after a separator;
        /// a separator may not follow a separator or sit directly before a backside or separator.
        /// The first violation shows a message and returns at once, so images earlier in the
        /// selection keep the type already set. In [Doc, Sep, Doc], marking the last page as
        /// backside is refused because the page before it is a separator.
        /// </summary>
        private void markSelectedDocuments(StapelScanImageTypeEnum imageType)
        {
            if (_scanControl.Selected != null)
            {
                foreach (StapelScanImage img in _scanControl.Selected)
                {
                    if (imageType == StapelScanImageTypeEnum.Backside || imageType == StapelScanImageTypeEnum.Seperator)
                    {
                        int idx = 0;
                        foreach (StapelScanImage imgComp in _scanControl.CompleteList)
                        {
                            if (imgComp == img)
                            {
                                if (imageType == StapelScanImageTypeEnum.Backside)
                                {
                                    if (idx - 1 >= 0 && _scanControl.CompleteList[idx - 1].ImageType == StapelScanImageTypeEnum.Seperator)
                                    {
                                        MessageBox.Show(this, "Nach einer Trennseite ist eine Deklarierung auf eine Rückseite oder weitere Trennseite nicht möglich.",
                                            "Trennseite-/Rückseite-Deklarierung", MessageBoxButtons.OK, MessageBoxIcon.Information);
                                        return;
                                    }
                                    else if (idx + 1 <= _scanControl.CompleteList.Count - 1 && _scanControl.CompleteList[idx + 1].ImageType == StapelScanImageTypeEnum.Seperator)
                                    {
                                        MessageBox.Show(this, "Nach einer Trennseite ist eine Deklarierung auf eine Rückseite oder weitere Trennseite nicht möglich.",
                                            "Trennseite-/Rückseite-Deklarierung", MessageBoxButtons.OK, MessageBoxIcon.Information);
                                        return;
                                    }
                                }
                                if (imageType == StapelScanImageTypeEnum.Seperator)
                                {
                                    if (idx - 1 >= 0 && _scanControl.CompleteList[idx - 1].ImageType == StapelScanImageTypeEnum.Seperator)
                                    {
                                        MessageBox.Show(this, "Nach einer Trennseite ist eine Deklarierung auf eine Rückseite oder weitere Trennseite nicht möglich.",
                                            "Trennseite-/Rückseite-Deklarierung", MessageBoxButtons.OK, MessageBoxIcon.Information);
                                        return;
                                    }
                                    else if (idx + 1 <= _scanControl.CompleteList.Count - 1 && _scanControl.CompleteList[idx + 1].ImageType == StapelScanImageTypeEnum.Backside
                                        || idx + 1 <= _scanControl.CompleteList.Count - 1 && _scanControl.CompleteList[idx + 1].ImageType == StapelScanImageTypeEnum.Seperator)
                                    {
                                        MessageBox.Show(this, "Nach einer Trennseite ist eine Deklarierung auf eine Rückseite oder weitere Trennseite nicht möglich.",
                                            "Trennseite-/Rückseite-Deklarierung", MessageBoxButtons.OK, MessageBoxIcon.Information);
                                        return;
                                    }
                                }
                            }
                            idx++;
                        }
                    }
                    // The control's first document never becomes a backside; document and
                    // separator types are applied to it as to any other image.
                    if(img != _scanControl.FirstDocument || imageType != StapelScanImageTypeEnum.Backside)
                        img.ImageType = imageType;
                }
                _scanControl.RefreshStapelScanImageState();
                checkToolbarButtons();
            }
        }

        /// <summary>
        /// After confirmation, pages are deleted from the active voucher when one is shown,
        /// otherwise from the active open folder; in both cases the files are removed from disk.
        /// </summary>
        private void _miDocDelete_Click(object sender, EventArgs e)
        {
            if (_scanControl.Selected.Count > 0)
            {
                DialogResult res = MessageBox.Show(this, "Wollen Sie die gewählten Dokumente wirklich löschen?",
                    "Löschen von Dokumenten", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                if (res == System.Windows.Forms.DialogResult.Yes)
                {
                    _scanControl.ClearPreview();
                    TransferBelegBase transferbeleg = _linkActive.Tag as TransferBelegBase;
                    if (transferbeleg != null)
                        deleteSelectedBelegDocuments(transferbeleg);
                    else
                        deleteSelectedDocuments();
                    checkToolbarButtons();
                }
            }
        }

        /// <summary>
        /// Each file is deleted if it exists and the image then leaves the container; when a delete
        /// throws, the image stays in the container and the error and path are collected for a
        /// single message at the end. Afterwards the count is updated and the folder redrawn.
        /// </summary>
        private void deleteSelectedDocuments()
        {
            ScanModeContainer sc = getScanModeContainer(_linkActive);
            if (sc != null)
            {
                string strErrors = string.Empty;

                foreach (StapelScanImage img in _scanControl.Selected)
                {
                    try
                    {
                        if (File.Exists(img.Path))
                            File.Delete(img.Path);
                        sc.ImageList.Remove(img);
                    }
                    catch (Exception error)
                    {
                        strErrors += "\n" + error.Message + "\n" + img.Path;
                    }
                }
                if (strErrors.Length > 0)
                    MessageBox.Show(this, "Es konnten nicht alle Dateien erfolgreich gelöscht werden!\n" + strErrors,
                        "Fehler beim Löschen", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                sc.RefreshTopicLinkName();
                viewNone(false, sc.Mode);
            }
        }

        /// <summary>
        /// Same per-file handling as deleteSelectedDocuments, but the images leave the voucher. If
        /// the voucher still has pages its link text and view are updated; an empty voucher is
        /// removed from _belege and from the topic bar, and the view falls back to the folder in
        /// _mode.
        /// </summary>
        private void deleteSelectedBelegDocuments(TransferBelegBase beleg)
        {
            if (beleg != null)
            {
                string strErrors = string.Empty;

                foreach (StapelScanImage img in _scanControl.Selected)
                {
                    try
                    {
                        if (File.Exists(img.Path))
                            File.Delete(img.Path);
                        beleg.Documents.Remove(img); 
                     }
                    catch (Exception error)
                    {
                        strErrors += "\n" + error.Message + "\n" + img.Path;
                    }
                }
                if (strErrors.Length > 0)
                    MessageBox.Show(this, "Es konnten nicht alle Dateien erfolgreich gelöscht werden!\n" + strErrors,
                        "Fehler beim Löschen", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                
                if (beleg.Documents.Count > 0)
                {
                    _linkActive.Text = beleg.Description;
                    viewBeleg(beleg.Documents, beleg.Description);
                }
                else
                {
                    _belege.Remove(beleg);
                    removeBelegLink(_linkActive);
                    viewNone(false, _mode);
                }
            }
        }

        /// <summary>
        /// Splitting needs exactly one selected image; inside a voucher the voucher is updated,
        /// otherwise the file is split in its folder.
        /// </summary>
        private void _cmsDocSplit_Click(object sender, EventArgs e)
        {
            if (_scanControl.Selected != null && _scanControl.Selected.Count == 1)
            {
                _scanControl.ClearPreview();
                TransferBelegBase transferbeleg = _linkActive.Tag as TransferBelegBase;
                if (transferbeleg != null)
                    splittSelectedBelegDocument(transferbeleg);
                else
                    splitSelectedDocument();
            }
        }

        /// <summary>
        /// The pages are written into the folder of the original file. The reload runs even after a
        /// failed split, so the folder view always matches what is now on disk.
        /// </summary>
        private void splitSelectedDocument()
        {
            try
            {
                ImageImporter.SplitTiffImage(_scanControl.Selected[0].Path, Path.GetDirectoryName(_scanControl.Selected[0].Path), true);
                
            }
            catch (Exception err)
            {
                MessageBox.Show(this, "Es trat folgender Fehler bei der Aufteilung eines Multipage-Tiffs auf: " + err.Message, "Fehler bei der Aufteilung eines Multipage-Tiffs",
                    MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
            }
            reloadDocuments();
            checkToolbarButtons();
        }

        /// <summary>
        /// Each page path returned by the split becomes a new document of the voucher, then the
        /// original image leaves the voucher and its file is deleted. The original is held in
        /// imgOriginal so it can still be removed after the voucher has gained the new pages.
        /// </summary>
        private void splittSelectedBelegDocument(TransferBelegBase beleg)
        {
            if (beleg != null)
            {
                StapelScanImage imgOriginal = _scanControl.Selected[0];
                foreach (string path in ImageImporter.SplitTiffImage(_scanControl.Selected[0].Path, Path.GetDirectoryName(_scanControl.Selected[0].Path), false))
                    beleg.Documents.AddDocument(new StapelScanImage(path));
                beleg.Documents.Remove(imgOriginal);
                if (File.Exists(_scanControl.Selected[0].Path))
                    File.Delete(_scanControl.Selected[0].Path);
            }
            _linkActive.Text = beleg.Description;
            viewBeleg(beleg.Documents, beleg.Description);
        }

        /// <summary>
        /// Transfer is enabled while vouchers exist. Both automatic buttons need an open folder
        /// other than Empty: the separator button needs at least one separator sheet in the
        /// control, the single-side button at least one document and no page marked as backside.
        /// </summary>
        private void checkToolbarButtons()
        {
            bool isNoneDocument = (_linkActive == _dicNone[StapelScanModeEnum.Empty].TopicLink);
            bool isBelegDocument = _linkActive.Tag is TransferBelegBase;
            _tsbTransfer.Enabled = (_belege.Count > 0);
            _tsbAutoSelectSeperator.Enabled = (isBelegDocument == false && isNoneDocument == false && _scanControl.HasDocumentType(StapelScanImageTypeEnum.Seperator));
            _tsbAutoSelectSingleSide.Enabled = (isBelegDocument == false && isNoneDocument == false && _scanControl.CountDocuments > 0 && _scanControl.HasDocumentType(StapelScanImageTypeEnum.Backside) == false);
        }

        /// <summary>
        /// Shows the wizard repeatedly and runs the chosen task, passing the group of the last task
        /// into the next ShowWizard call. Single-page scans pass autoCreate true so each page
        /// becomes a voucher at once; multi-page scans leave the pages in their folder. The loop
        /// ends on no choice or Nothing, when startEditingMultiPage found a folder to work in, or
        /// after one task whenever the AutoStartWizard setting is true.
        /// </summary>
        private void startWizard()
        {
            DocumentAllocToDo todo = null;
            DocumentAllocWizardDialog.GroupEnum group = DocumentAllocWizardDialog.GroupEnum.Empty;

            do
            {
                todo = DocumentAllocWizardDialog.ShowWizard(this, _props, group, true, _belege.Count > 0);
                if (todo != null)
                {
                    switch (todo.Id)
                    {
                        case DocumentAllocToDo.ToDoEnum.ScanDebitorMultiPage:
                            group = DocumentAllocWizardDialog.GroupEnum.ScanMulti;
                            viewNone(false, StapelScanModeEnum.DebitorMultiPage);
                            startScanning(false, false);
                            break;
                        case DocumentAllocToDo.ToDoEnum.ScanDebitorSinglePage:
                            group = DocumentAllocWizardDialog.GroupEnum.ScanSingle;
                            viewNone(false, StapelScanModeEnum.DebitorSinglePage);
                            startScanning(false, true);
                            break;
                        case DocumentAllocToDo.ToDoEnum.ScanKreditorMultiPage:
                            group = DocumentAllocWizardDialog.GroupEnum.ScanMulti;
                            viewNone(false, StapelScanModeEnum.KreditorMultiPage);
                            startScanning(false, false);
                            break;
                        case DocumentAllocToDo.ToDoEnum.ScanKreditorSinglePage:
                            group = DocumentAllocWizardDialog.GroupEnum.ScanSingle;
                            viewNone(false, StapelScanModeEnum.KreditorSinglePage);
                            startScanning(false, true);
                            break;
                        case DocumentAllocToDo.ToDoEnum.ScanKostenMultiPage:
                            group = DocumentAllocWizardDialog.GroupEnum.ScanMulti;
                            viewNone(false, StapelScanModeEnum.KostenMultiPage);
                            startScanning(false, false);
                            break;
                        case DocumentAllocToDo.ToDoEnum.ScanKostenSinglePage:
                            group = DocumentAllocWizardDialog.GroupEnum.ScanSingle;
                            viewNone(false, StapelScanModeEnum.KostenSinglePage);
                            startScanning(false, true);
                            break;
                        case DocumentAllocToDo.ToDoEnum.ImportDocuments:
                            group = DocumentAllocWizardDialog.GroupEnum.Import;
                            startImporting();
                            break;
                        case DocumentAllocToDo.ToDoEnum.AutoEditSinglePage:
                            group = DocumentAllocWizardDialog.GroupEnum.Edit;
                            startEditingSinglePage();
                            break;
                        case DocumentAllocToDo.ToDoEnum.EditMultiPage:
                            group = DocumentAllocWizardDialog.GroupEnum.Edit;
                            if (startEditingMultiPage())
                                todo = null;
                            break;
                        case DocumentAllocToDo.ToDoEnum.ReloadDocuments:
                            group = DocumentAllocWizardDialog.GroupEnum.Edit;
                            reloadDocuments();
                            break;
                        case DocumentAllocToDo.ToDoEnum.TransferDocuments:
                            group = DocumentAllocWizardDialog.GroupEnum.Transfer;
                            startTransfering();
                            break;
                        case DocumentAllocToDo.ToDoEnum.Nothing:
                            todo = null;
                            break;
                    }
                    checkToolbarButtons();
                    if (Vallalia.Kanzlei.Scan.Properties.Settings.Default.AutoStartWizard)
                        todo = null;
                }
            }
            while (todo != null);
        }

        /// <summary>
        /// The wizard opens automatically only on the first Shown event; _first is cleared before
        /// the call so it does not start again.
        /// </summary>
        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            if (_first)
            {
                _first = false;
                startWizard();
            }
        }

        private void _miWizard_Click(object sender, EventArgs e)
        {
            startWizard();
        }
        #endregion Event Handling
        #region Members
        private StapelScanProperties _props;
        /// <summary>
        /// Mode of the open folder last shown by viewNone; scanned pages are saved into its folder,
        /// and views fall back to it when a voucher is removed.
        /// </summary>
        private StapelScanModeEnum _mode;
        private ScanImageLoader _loader;
        /// <summary>
        /// Raised on every reload; posted images of an earlier load are dropped.
        /// </summary>
        private int _loadGeneration;
        /// <summary>
        /// Set when a scanned page was saved without becoming a voucher; startScanning then reloads
        /// after the scan, and reloadDocuments clears it.
        /// </summary>
        private bool _reload;
        private bool _refresh;
        /// <summary>
        /// True until the window has been shown once; OnShown uses it to start the wizard only that
        /// first time.
        /// </summary>
        private bool _first;
        /// <summary>
        /// True only while a scan started with autoCreate is running; stapelScan_ImageScanned reads
        /// it per page.
        /// </summary>
        private bool _autoCreate;
        /// <summary>
        /// One container per StapelScanModeEnum, filled by initializeTopicBar; all lookups by mode
        /// or by link go through this dictionary.
        /// </summary>
        private Dictionary<StapelScanModeEnum, ScanModeContainer> _dicNone;
        private TransferAuthentication _authent;
        /// <summary>
        /// Vouchers created in this session and not yet transferred; addImage skips images that
        /// belong to one of them, and the transfer dialog receives the whole collection.
        /// </summary>
        private TransferBelege _belege;

        private C1TopicPage _pageNone;
        private C1TopicPage _pageFibu;
        private C1TopicPage _pageKanzlei;
        /// <summary>
        /// Counter links at the top of the Fibu and Kanzlei pages; each keeps its count as an int
        /// in Tag.
        /// </summary>
        private C1TopicLink _linkFibu;
        private C1TopicLink _linkKanzlei;
        /// <summary>
        /// Link whose content the scan control currently shows: an open folder, a voucher or a
        /// counter link; most handlers decide what to do from it.
        /// </summary>
        private C1TopicLink _linkActive;
        #endregion Members
    }
}
