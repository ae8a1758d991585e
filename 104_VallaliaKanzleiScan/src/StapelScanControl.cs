/*
 * Shows a batch of scanned pages as a scrollable strip of selectable tiles beside a dockable
 * preview pane, and keeps selection, preview and dock layout in step. Pages enter through
 * AddImage, which wraps each one in a SelectableImageControl inside the flow panel. Every query
 * and selection method walks those tiles in display order through GetImageControls. Tile clicks
 * run selectImages with the current modifier keys, and the fields _imgSel and _imgLast carry the
 * range anchor from one click to the next. The preview shows the first selected or activated page,
 * and the dock layout is read from an XML file on load and written back by SaveSettings.
 */
#pragma warning disable 1591 // XML comments

using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace Vallalia.Kanzlei.Scan
{
    /// <summary>
    /// Das Control zeigt ein Document in einer skalierbaren Größe an. Die Bilder können mit der Maus selektiert werden. Bei der Selektion ändert sich die Umrandung des Bildes.
    /// </summary>
    internal class StapelScanControl : UserControl
    {
        #region Felder, Ereignisse, Indexer, Ausgabeeigenschaften und Konstruktor
        /// <summary>
        /// Das Control zeigt ein Document in einer skalierbaren Größe an. Die Bilder können mit der Maus selektiert werden. Bei der Selektion ändert sich die Umrandung des Bildes.
        /// </summary>
        public StapelScanControl()
        {
            InitializeComponent();
            // Subscribed here so that any later change of the active tab re-applies the width
            // clamp that OnSizeChanged also uses.
            DockManager.PropertyChanged += DockManager_PropertyChanged;

            // The preview pane is registered with the dock manager by InitializeComponent. Its
            // dock area starts at this control's own size (533 x 360 from the designer) and is
            // narrowed later by the clamp.
            if (DockManager.PaneFromControl(_scanPreview) != null)
                DockManager.PaneFromControl(_scanPreview).DockAreaPane.Size = Size;
            
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            //ini BM
            var file = Path.Combine(GetSettingsPath(false), "DockingBM.xml");

            // GetSettingsPath(false) creates no folders, so on a first run the file is missing and
            // the designer layout stays in place.
            if (File.Exists(file))
            {
                Stream stream = null;

                try
                {
                    stream = new FileStream(file, FileMode.Open, FileAccess.Read);
                    // Any read or parse error is swallowed, so a damaged layout file leaves the
                    // designer layout in use instead of failing the load.
                    DockManager.LoadFromXML(stream);
                }
                catch
                {
                }
                finally
                {
                    if (stream != null)
                        stream.Close();
                }
            }
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);

            // cropping in preview
            var dockable = DockManager.PaneFromControl(_scanPreview);

            // A floating or undocked preview is left alone. Only a pane docked at the right edge
            // takes width from the tile strip.
            if (dockable != null && dockable.DockedState == Infragistics.Win.UltraWinDock.DockedState.Docked)
            {
                var w = dockable.DockAreaPane.Size.Width;
                var nwPreview = 400;
                var height = Height;
                var width = Width;
                // If the docked pane is wider than the control minus 400, it is shrunk so that 400
                // pixels remain to its left. Example: width 900 and pane 600 gives 400 + 600 >
                // 900, so the pane becomes 500 wide. A control of 400 or less is not clamped at
                // all.
                if (width > nwPreview && nwPreview + w > width)
                {
                    w = width - nwPreview;

                    if (dockable.DockAreaPane != null)
                        dockable.DockAreaPane.Size = new Size(w, height);
                }
            }
        }

        /// <summary>
        /// Resolves LocalApplicationData\vallalia\StapelScan. Only SaveSettings passes true, so
        /// reading never creates folders.
        /// </summary>
        private string GetSettingsPath(bool create)
        {
            var settingsPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "vallalia");
            var path = Path.Combine(settingsPath, "StapelScan");

            if (create)
            {
                if (!Directory.Exists(settingsPath))
                    Directory.CreateDirectory(settingsPath);

                if (!Directory.Exists(path))
                    Directory.CreateDirectory(path);
            }

            return path;
        }

        private void DockManager_PropertyChanged(object sender, Infragistics.Win.PropertyChangedEventArgs e)
        {
            // Only a change that includes the ActiveTab property triggers the clamp. It is the
            // same 400-pixel rule as in OnSizeChanged.
            if (e.ChangeInfo.FindPropId(Infragistics.Win.UltraWinDock.PropertyIds.ActiveTab) != null)
            {
                var dockable = DockManager.PaneFromControl(_scanPreview);

                if (dockable != null && dockable.DockedState == Infragistics.Win.UltraWinDock.DockedState.Docked)
                {
                    var w = dockable.DockAreaPane.Size.Width;
                    var nwPreview = 400;
                    var height = Height;
                    var width = Width;
                    if (width > 400 && nwPreview + w > width)
                    {
                        w = width - nwPreview;

                        if (dockable.DockAreaPane != null)
                            dockable.DockAreaPane.Size = new Size(w, height);
                    }
                }
            }
        }

        /// <summary>
        /// FileMode.Create truncates any earlier DockingBM.xml. Failures such as a locked file are
        /// swallowed, so the caller is never told whether the layout was saved.
        /// </summary>
        public void SaveSettings()
        {
            Stream stream = null;

            try
            {
                var file = Path.Combine(GetSettingsPath(true), "DockingBM.xml");

                stream = new FileStream(file, FileMode.Create, FileAccess.ReadWrite);
                DockManager.SaveAsXML(stream);

            }
            catch
            {
            }
            finally
            {
                if (stream != null)
                    stream.Close();
            }
        }

        /// <summary>
        /// x and y are in this control's client coordinates, the same space the forwarded tile
        /// mouse events report. They are converted through screen coordinates into the flow panel's
        /// space, because tile Bounds are relative to that panel. Returns the first tile hit, or
        /// null when the point lies between or outside the tiles.
        /// </summary>
        internal StapelScanImage MouseImage(int x, int y)
        {
            var p = PointToScreen(new Point(x, y));
            p = _flowImages.PointToClient(p);

            foreach (var i in GetImageControls())
                if (i.Bounds.Contains(p.X, p.Y))
                    return i.ScanImage;

            return null;
        }

        internal void AddImages(IEnumerable<StapelScanImage> images, int sideLength)
        {
            foreach (var image in images)
                AddImage(image, sideLength);
        }

        /// <summary>
        /// Fügt ein neues Document zum Stapel hinzu. Die Breite wird aus den Einstellungen auf Klassenebene entnommen.
        /// </summary>
        /// <param name="Image"></param>
        public void AddImage(StapelScanImage Image)
        {
            // Reads SideLength from _props, so Properties must be set before this overload is
            // used.
            AddImage(Image, _props.SideLength);
        }

        /// <summary>
        /// Fügt ein neues Document zum Stapel hinzu.
        /// </summary>
        internal void AddImage(StapelScanImage Image, int sideLength)
        {
            // Each tile gets five handlers. RemoveImage detaches exactly these same five before
            // disposing the tile.
            var tImage = new SelectableImageControl(Image, sideLength);
            tImage.ActivatedImage += OnActiveDocumentChanged;
            tImage.MouseClick += _selectableImageControl_MouseClick;
            tImage.MouseDown += _selectableImageControl_MouseDown;
            tImage.MouseUp += _selectableImageControl_MouseUp;
            tImage.MouseMove += _selectableImageControl_MouseMove;
            // A new tile is selected whenever auto-select is on at the moment it is added.
            tImage.IsSelected = _autoSelect;

            _flowImages.Controls.Add(tImage);

            // The walk covers all tiles, not just the new one. A separator that follows a page
            // turns auto-select off, so later additions arrive unselected. Separators before the
            // first page leave it on. Example: adding P1, P2, Sep selects all three, and then P3
            // arrives unselected.
            if (_autoSelect)
            {
                // Für die Auswahl Regeln anwenden
                var first = false;

                foreach (var i in GetImageControls())
                {
                    if (i.ScanImage.ImageType == StapelScanImageTypeEnum.Seperator)
                    {
                        _autoSelect = !first;
                    }
                    else
                    {
                        // Only the first non-separator page goes to the preview, and only while
                        // the preview is not already showing something.
                        if (!first && !_scanPreview.IsPreview)
                        {
                            ShowPreview(i.ScanImage);
                        }
                            
                        first = true;
                    }
                }
            }
        }

        private void ShowPreview(StapelScanImage image)
        {
            // A null image skips the file check and clears the preview. A non-null image whose
            // file is gone shows a message instead of loading.
            if (image != null && !File.Exists(image.Path))
            {
                _scanPreview.Clear("Datei nicht gefunden.");
                return;
            }

            _scanPreview.LoadScanImage(image);
        }

        #region Eigenschaften

        /// <summary>
        /// Die Einstellungen und Ausgabeeigenschaften für dieses Control.
        /// </summary>
        public StapelScanProperties Properties
        {
            get
            {
                return _props;
            }
            set
            {
                // No tiles are touched here. Only later calls to AddImage(Image) read the new
                // value.
                _props = value;
            }
        }

        /// <summary>
        /// Wenn diese Eigenschaft true ist, werden alle neu eingefügetn Bilder automatisch ausgewählt.
        /// </summary>
        public bool IsAutoSelect
        {
            get
            {
                return _autoSelect;
            }
            set
            {
                // Besides this setter, AddImage can switch the flag off, and every tile click sets
                // it to false.
                _autoSelect = value;
            }
        }

        /// <summary>
        /// In Abhängikeit vom Parameter Preview erfolgt die Vorauswahl.
        /// Wenn Preview = true ist, sind die folgenden Seiten automatisch mit selektiert,
        /// und die erst Seite wird in der Vorschau angezeigt.
        /// </summary>
        /// <param name="Preview"></param>
        /// <returns></returns>
        public bool AutoSelect(bool Preview)
        {
            // fSel stays true through the first document and turns false only at the first
            // separator after a page, after which it never turns back on. Example: Sep, P1, P2,
            // Sep, P3 selects the first four and clears P3, with P1 previewed.
            var fSel = true;
            var fAnz = false;

            if (!Preview)
                _scanPreview.LoadScanImage(null);

            foreach (var i in GetImageControls())
            {
                i.IsSelected = fSel;

                if (fSel)
                {
                    if (i.ScanImage.ImageType == StapelScanImageTypeEnum.Seperator)
                    {
                        fSel = !fAnz;
                    }
                    else
                    {
                        if (Preview && !fAnz && !_scanPreview.IsPreview)
                            ShowPreview(i.ScanImage);

                        fAnz = true;
                    }
                }
            }

            // Returns false only when there are no tiles. A strip holding only separators still
            // selects all of them.
            return Selected.Count > 0;
        }

        /// <summary>
        /// Die erste Seite ist ausgewählt.
        /// </summary>
        /// <returns></returns>
        public bool SelectFirstDocument()
        {
            // Marks the first tile selected and clears every other tile. Returns false only when
            // the strip is empty.
            var fAnz = false;

            foreach (var i in GetImageControls())
            {
                i.IsSelected = !fAnz;
                fAnz = true;
            }

            return fAnz;
        }

        internal bool Select(StapelScanImage image)
        {
            // A null image becomes an empty set, which clears every selection and the preview.
            if (image == null)
                return Select(new StapelScanImage[] { });
            else
                return Select(new[] {image});
        }

        internal bool Select(IEnumerable<StapelScanImage> images)
        {
            if (images == null)
                throw new ArgumentNullException("images");

            var any = false;
            // Copied once so that a lazy sequence is enumerated only once. Tiles are matched with
            // the list's equality test against their ScanImage.
            var imageList = new List<StapelScanImage>(images);
            
            foreach (var selectableImage in GetImageControls())
            {
                if (!imageList.Contains(selectableImage.ScanImage))
                    selectableImage.IsSelected = false;
                else
                {
                    selectableImage.IsSelected = true;

                      // The preview shows the first match in display order, not the first image in
                      // the input.
                      if (!any)
                          ShowPreview(selectableImage.ScanImage);
                    
                    any = true;
                }
            }

            if (!any)
                ShowPreview(null);

            return any;
        }

        /// <summary>
        /// A lazy walk over the flow panel's children that skips any child that is not a tile.
        /// Callers that change the collection take a ToList snapshot first.
        /// </summary>
        private IEnumerable<SelectableImageControl> GetImageControls()
        {
            foreach (var control in _flowImages.Controls)
            {
                var tmp = control as SelectableImageControl;
                
                if (tmp != null)
                    yield return tmp;
            }
        }

        /// <summary>
        /// Die Header- Informationen, die auf dem Control angezeigt werden.
        /// </summary>
        public string HeaderInformation
        {
            get
            {
                return _lbHeader.Text;
            }
            set
            {
                _lbHeader.Text = value;
            }
        }

        /// <summary>
        /// Die ausgewählte Liste mit Documenten.
        /// </summary>
        public List<StapelScanImage> Selected
        {
            get
            {
                // A new list is built on each read, in display order, so changing it does not
                // affect the selection.
                var result = new List<StapelScanImage>();

                foreach (var tSelf in GetImageControls())
                    if (tSelf.IsSelected)
                        result.Add(tSelf.ScanImage);

                return result;
            }
        }

        /// <summary>
        /// Die vollständige Liste mit Documenten.
        /// </summary>
        public List<StapelScanImage> CompleteList
        {
            get
            {
                var result = new List<StapelScanImage>();

                foreach (var tSelf in GetImageControls())
                    result.Add(tSelf.ScanImage);

                return result;
            }
        }

        /// <summary>
        /// Das erste Document in der Liste der Documente.
        /// </summary>
        public StapelScanImage FirstDocument
        {
            get
            {
                // Returns the first tile's page, which may be a separator, or null when there are
                // no tiles.
                foreach (var tSelf in GetImageControls())
                    return tSelf.ScanImage;
                return null;
            }
        }

        /// <summary>
        /// Ändert die Skalierung der Symbole auf dem Control. Auch die Skalierung der Vorschaubilder wird verändert.
        /// </summary>
        /// <param name="SideLength"></param>
        public void SetSideLength(int SideLength)
        {
            // The panel stays hidden while every tile resizes and is then shown again in one step.
            // _props.SideLength is not updated here.
            _flowImages.Visible = false;

            foreach (var i in GetImageControls())
                i.SetSideLength(SideLength);

            _flowImages.Visible = true;
        }

        #endregion
        #region Methoden

        internal void RemoveImages(IEnumerable<StapelScanImage> images)
        {
            foreach (var image in images)
                RemoveImage(image);
        }

        /// <summary>
        /// Entfernt ein Image aus der Liste der Documente.
        /// </summary>
        /// <param name="Image"></param>
        public void RemoveImage(StapelScanImage Image)
        {
            SelectableImageControl tDel = null;

            // Pages are compared with ==, and only the first matching tile is removed.
            foreach (var tSelf in GetImageControls())
                if (tSelf.ScanImage == Image)
                {
                    tDel = tSelf;
                    break;
                }

            if (tDel != null)
            {
                tDel.ActivatedImage -= OnActiveDocumentChanged;
                tDel.MouseClick -= _selectableImageControl_MouseClick;
                tDel.MouseDown -= _selectableImageControl_MouseDown;
                tDel.MouseUp -= _selectableImageControl_MouseUp;
                tDel.MouseMove -= _selectableImageControl_MouseMove;
                _flowImages.Controls.Remove(tDel);
                // Only the tile is disposed. Its StapelScanImage stays alive for the caller.
                tDel.Dispose();
            }

            // The preview is cleared whenever it showed this page, even if no tile matched.
            if (_scanPreview.ScanImage == Image)
                _scanPreview.LoadScanImage(null);
        }

        /// <summary>
        /// Entfernt alle Elemente und Documente aus dem Control.
        /// </summary>
        public void Clear()
        {
            // The snapshot is needed because, once the panel is cleared, GetImageControls would
            // yield nothing left to dispose.
            var removed = GetImageControls().ToList();
            _flowImages.Controls.Clear();

            foreach (var tSelf in removed)
                tSelf.Dispose();

            _scanPreview.LoadScanImage(null);
        }

        /// <summary>
        /// Die Anzahl aller Documente in diesem Control.
        /// </summary>
        public int CountDocuments
        {
            get
            {
                var result = 0;

                // Counts only tile children, so the result equals the number of pages and
                // separators shown.
                foreach (var i in _flowImages.Controls)
                    if (i as SelectableImageControl != null)
                        result += 1;

                return result;
            }
        }

        /// <summary>
        /// Entfernt die Markierung von allen Documenten.
        /// </summary>
        public void ClearSelection()
        {
            // Clears the preview as well, unlike RemoveImage, which clears it only for the page
            // removed.
            foreach (var tSelf in GetImageControls())
                tSelf.IsSelected = false;

            _scanPreview.LoadScanImage(null);
        }

        /// <summary>
        /// Entfernt die Vorschau
        /// </summary>
        public void ClearPreview()
        {
            _scanPreview.LoadScanImage(null);
        }

        /// <summary>
        /// Liest den Status der StapelScanCollection oder StapelScanImage neu ein.
        /// </summary>
        public void RefreshStapelScanImageState()
        {
            foreach (var tSelf in GetImageControls())
                tSelf.Refresh();
        }

        #endregion
        public bool HasDocumentType(StapelScanImageTypeEnum ImageType)
        {
            foreach (var tSelf in GetImageControls())
                if (tSelf.ScanImage.ImageType == ImageType)
                    return true;
            return false;
        }
        public event EventHandler<ActiveImageChangedEventArgs> ActiveImageChanged;

        /// <summary>
        /// Used both by the tiles' ActivatedImage event and by clicks on empty panel space. The
        /// preview is updated before subscribers see the event.
        /// </summary>
        protected void OnActiveDocumentChanged(object sender, ActiveImageChangedEventArgs e)
        {
            ShowPreview(e.ActiveImage);
            
            if (ActiveImageChanged != null)
                ActiveImageChanged(sender, e);
        }
        #endregion

        #region Auswahlverfahren und Maus-Events
        /// <summary>
        /// Wählt mehrere Elemente aus in Abhängigkeit der aktuell geklickten Taste (Steuerung oder Umschalt)
        /// </summary>
        /// <param name="clicked">aktuell angeklickter Wert</param>
        /// <param name="modifier">geklickte Taste</param>
        private void selectImages(SelectableImageControl clicked, Keys modifier)
        {
            // Any user click ends auto-select, so pages added after it arrive unselected.
            _autoSelect = false;
            switch (modifier)
            {
                // ModifierKeys must equal Control exactly. The clicked tile becomes the range
                // anchor only if it is selected after the click, and otherwise the anchor is
                // dropped.
                case Keys.Control: // nur eins auswählen
                    if (clicked != null)
                        _imgSel = clicked.IsSelected ? clicked : null;
                    break;
                case Keys.Shift: // liste wählen
                    // With no anchor, the last clicked tile is used if it is still selected,
                    // otherwise the clicked tile. Any candidate that is not selected leaves no
                    // anchor.
                    if (_imgSel == null)
                    {
                        _imgSel = (_imgLast != null && _imgLast.IsSelected) ? _imgLast : clicked;
                        // wenn auch hier nichts rauskommt dann auslassen folgende if
                        if (_imgSel != null && !_imgSel.IsSelected)
                            _imgSel = null;
                    }
                    if (clicked != null)
                    {
                        bool fSel = false;
                        foreach (var control in _flowImages.Controls)
                        {
                            var selectableImage = control as SelectableImageControl;

                            // fSel flips at each end of the range, so the tiles from the anchor to
                            // the clicked tile are selected and all others are cleared. Example:
                            // tiles A to E, anchor B, click D selects B, C and D. With no anchor,
                            // or anchor equal to the click, only the clicked tile stays selected.
                            if (selectableImage == clicked || selectableImage == _imgSel)
                            {
                                selectableImage.IsSelected = true;
                                if (_imgSel != null && clicked != _imgSel)
                                    fSel = !fSel;
                            }
                            else
                                selectableImage.IsSelected = fSel;
                        }
                    }
                    break;
                // A plain click clears the anchor and every other tile. The clicked tile keeps
                // whatever state it already has.
                case Keys.None: // standard
                    _imgSel = null;

                    foreach (var control in _flowImages.Controls)
                    {
                        var image = control as SelectableImageControl;

                        if (image != null && image != clicked)
                            image.IsSelected = false;
                    }

                    break;
                // Other combinations, such as Control plus Shift, only drop the anchor and change
                // no selection.
                default:
                    _imgSel = null;
                    break;
            }
        }

        // aktuell angeklickter SelectableImageControl
        private SelectableImageControl _imgLast;
        // aktuell ausgewählter SelectableImageControl - in Abhängigkeit von geklickter Taste
        private SelectableImageControl _imgSel;

        /// <summary>
        /// Runs on every tile click. _imgLast is updated after selectImages so that the next Shift
        /// click can fall back to this tile.
        /// </summary>
        private void _selectableImageControl_MouseClick(object sender, MouseEventArgs e)
        {
            // zu behandelnde Steuerung aktuell immer SelectableImageControl
            SelectableImageControl si = sender as SelectableImageControl;

            selectImages(si, ModifierKeys);
            // letzte geklickte Element = aktuell geklickte
            _imgLast = si;
        }

        /// <summary>
        /// Shared by AddImage, AutoSelect's callers and selectImages, and exposed through
        /// IsAutoSelect.
        /// </summary>
        private bool _autoSelect;

        private void _selectableImageControl_MouseMove(object sender, MouseEventArgs e)
        {
            // Koordinaten anpassen
            var p = ((Control) sender).PointToScreen(new Point(e.X, e.Y));
            p = PointToClient(p);
            OnMouseMove(new MouseEventArgs(e.Button, e.Clicks, p.X, p.Y, e.Delta));
        }

        private void _selectableImageControl_MouseUp(object sender, MouseEventArgs e)
        {
            // Koordinaten anpassen
            var p = ((Control)sender).PointToScreen(new Point(e.X, e.Y));
            p = PointToClient(p);
            OnMouseUp(new MouseEventArgs(e.Button, e.Clicks, p.X, p.Y, e.Delta));
        }

        private void _selectableImageControl_MouseDown(object sender, MouseEventArgs e)
        {
            // Koordinaten anpassen
            var p = ((Control)sender).PointToScreen(new Point(e.X, e.Y));
            p = PointToClient(p);
            OnMouseDown(new MouseEventArgs(e.Button, e.Clicks, p.X, p.Y, e.Delta));
        }

        /// <summary>
        /// Tile clicks do not reach here, so this handles a click on empty panel space. It clears
        /// every selection and raises ActiveImageChanged with a null image, which also clears the
        /// preview.
        /// </summary>
        private void _flowImages_MouseClick(object sender, MouseEventArgs e)
        {
            selectImages(null, Keys.None);
            OnActiveDocumentChanged(sender, new ActiveImageChangedEventArgs(null));
        }

        #endregion
        #region Implementation
        /// <summary>
        /// Holds the value set through Properties. Only AddImage(Image) reads from it.
        /// </summary>
        private StapelScanProperties _props;
        #endregion

        #region Designer

        private System.ComponentModel.IContainer components;
        private Panel panel1;
        /// <summary>
        /// Holds one SelectableImageControl per page in display order. All selection rules depend
        /// on this child order.
        /// </summary>
        private FlowLayoutPanel _flowImages;
        private Label _lbHeader;
        private StapelScanPreview _scanPreview;
        /// <summary>
        /// Hosts _scanPreview as the only dockable pane, and its layout is what OnLoad and
        /// SaveSettings read and write.
        /// </summary>
        private Infragistics.Win.UltraWinDock.UltraDockManager DockManager;
        private Infragistics.Win.UltraWinDock.AutoHideControl _StapelScanControlAutoHideControl;
        private Infragistics.Win.UltraWinDock.WindowDockingArea windowDockingArea1;
        private Infragistics.Win.UltraWinDock.DockableWindow dockableWindow1;
        private Infragistics.Win.UltraWinDock.UnpinnedTabArea _StapelScanControlUnpinnedTabAreaTop;
        private Infragistics.Win.UltraWinDock.UnpinnedTabArea _StapelScanControlUnpinnedTabAreaBottom;
        private Infragistics.Win.UltraWinDock.UnpinnedTabArea _StapelScanControlUnpinnedTabAreaLeft;
        private Infragistics.Win.UltraWinDock.UnpinnedTabArea _StapelScanControlUnpinnedTabAreaRight;

        protected override void Dispose(bool disposing)
        {
            // components owns the dock manager, so it is disposed before the child controls go
            // with base.Dispose.
            if (disposing && components != null)
                components.Dispose();

            // The tiles leave their pages to the caller; the pages still shown go with this control.
            if (disposing)
                foreach (var tSelf in GetImageControls().ToList())
                    tSelf.ScanImage.Dispose();

            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the tile strip with its header filling the left side and the preview pane docked
        /// right. The pane may only be docked right, dragged, floated or resized. It cannot be
        /// closed, pinned, tabbed, maximized or minimized.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            var dockAreaPane1 = new Infragistics.Win.UltraWinDock.DockAreaPane(Infragistics.Win.UltraWinDock.DockedLocation.DockedRight, new Guid("57810a41-a147-4f5b-b72a-a87a83b106aa"));
            var dockableControlPane1 = new Infragistics.Win.UltraWinDock.DockableControlPane(new Guid("f31bc33a-93b9-4f36-85c8-4bc95d5fae15"), new Guid("00000000-0000-0000-0000-000000000000"), -1, new Guid("57810a41-a147-4f5b-b72a-a87a83b106aa"), -1);
            _scanPreview = new StapelScanPreview();
            panel1 = new Panel();
            _flowImages = new FlowLayoutPanel();
            _lbHeader = new Label();
            DockManager = new Infragistics.Win.UltraWinDock.UltraDockManager(components);
            _StapelScanControlUnpinnedTabAreaLeft = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
            _StapelScanControlUnpinnedTabAreaRight = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
            _StapelScanControlUnpinnedTabAreaTop = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
            _StapelScanControlUnpinnedTabAreaBottom = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
            _StapelScanControlAutoHideControl = new Infragistics.Win.UltraWinDock.AutoHideControl();
            windowDockingArea1 = new Infragistics.Win.UltraWinDock.WindowDockingArea();
            dockableWindow1 = new Infragistics.Win.UltraWinDock.DockableWindow();
            panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)DockManager).BeginInit();
            windowDockingArea1.SuspendLayout();
            dockableWindow1.SuspendLayout();
            SuspendLayout();

            // _scanPreview
            _scanPreview.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            _scanPreview.Location = new Point(0, 24);
            _scanPreview.Name = "_scanPreview";
            _scanPreview.Size = new Size(332, 336);
            _scanPreview.TabIndex = 4;

            // panel1
            panel1.BorderStyle = BorderStyle.Fixed3D;
            panel1.Controls.Add(_flowImages);
            panel1.Controls.Add(_lbHeader);
            panel1.Dock = DockStyle.Fill;
            panel1.Location = new Point(0, 0);
            panel1.Name = "panel1";
            panel1.Size = new Size(196, 360);
            panel1.TabIndex = 3;

            // _flowImages
            _flowImages.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            _flowImages.AutoScroll = true;
            _flowImages.Location = new Point(3, 25);
            _flowImages.Name = "_flowImages";
            _flowImages.Size = new Size(185, 328);
            _flowImages.TabIndex = 10;
            _flowImages.MouseClick += _flowImages_MouseClick;

            // _lbHeader
            _lbHeader.BackColor = Color.WhiteSmoke;
            _lbHeader.Dock = DockStyle.Top;
            _lbHeader.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            _lbHeader.ForeColor = Color.DimGray;
            _lbHeader.Location = new Point(0, 0);
            _lbHeader.Name = "_lbHeader";
            _lbHeader.Size = new Size(192, 22);
            _lbHeader.TabIndex = 7;
            _lbHeader.Text = "Bezeichnung";
            _lbHeader.TextAlign = ContentAlignment.MiddleLeft;

            // DockManager
            DockManager.CaptionStyle = Infragistics.Win.UltraWinDock.CaptionStyle.VisualStudio2008;
            DockManager.DefaultPaneSettings.AllowClose = Infragistics.Win.DefaultableBoolean.False;
            DockManager.DefaultPaneSettings.AllowDockAsTab = Infragistics.Win.DefaultableBoolean.False;
            DockManager.DefaultPaneSettings.AllowDockBottom = Infragistics.Win.DefaultableBoolean.False;
            DockManager.DefaultPaneSettings.AllowDockLeft = Infragistics.Win.DefaultableBoolean.False;
            DockManager.DefaultPaneSettings.AllowDockRight = Infragistics.Win.DefaultableBoolean.True;
            DockManager.DefaultPaneSettings.AllowDockTop = Infragistics.Win.DefaultableBoolean.False;
            DockManager.DefaultPaneSettings.AllowDragging = Infragistics.Win.DefaultableBoolean.True;
            DockManager.DefaultPaneSettings.AllowFloating = Infragistics.Win.DefaultableBoolean.True;
            DockManager.DefaultPaneSettings.AllowMaximize = Infragistics.Win.DefaultableBoolean.False;
            DockManager.DefaultPaneSettings.AllowMinimize = Infragistics.Win.DefaultableBoolean.False;
            DockManager.DefaultPaneSettings.AllowPin = Infragistics.Win.DefaultableBoolean.False;
            DockManager.DefaultPaneSettings.AllowResize = Infragistics.Win.DefaultableBoolean.True;
            DockManager.DefaultPaneSettings.BorderStyleCaption = Infragistics.Win.UIElementBorderStyle.Rounded1;
            dockableControlPane1.Control = _scanPreview;
            dockableControlPane1.OriginalControlBounds = new Rectangle(172, 3, 361, 344);
            dockableControlPane1.Size = new Size(100, 100);
            dockableControlPane1.Text = "Vorschau";
            dockAreaPane1.Panes.AddRange(new Infragistics.Win.UltraWinDock.DockablePaneBase[] { dockableControlPane1 });
            dockAreaPane1.Size = new Size(332, 360);
            DockManager.DockAreas.AddRange(new Infragistics.Win.UltraWinDock.DockAreaPane[] { dockAreaPane1 });
            DockManager.HostControl = this;
            DockManager.ShowCloseButton = false;
            DockManager.ShowPinButton = false;

            // _StapelScanControlUnpinnedTabAreaLeft
            _StapelScanControlUnpinnedTabAreaLeft.Dock = DockStyle.Left;
            _StapelScanControlUnpinnedTabAreaLeft.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            _StapelScanControlUnpinnedTabAreaLeft.Location = new Point(0, 0);
            _StapelScanControlUnpinnedTabAreaLeft.Name = "_StapelScanControlUnpinnedTabAreaLeft";
            _StapelScanControlUnpinnedTabAreaLeft.Owner = DockManager;
            _StapelScanControlUnpinnedTabAreaLeft.Size = new Size(0, 360);
            _StapelScanControlUnpinnedTabAreaLeft.TabIndex = 5;

            // _StapelScanControlUnpinnedTabAreaRight
            _StapelScanControlUnpinnedTabAreaRight.Dock = DockStyle.Right;
            _StapelScanControlUnpinnedTabAreaRight.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            _StapelScanControlUnpinnedTabAreaRight.Location = new Point(533, 0);
            _StapelScanControlUnpinnedTabAreaRight.Name = "_StapelScanControlUnpinnedTabAreaRight";
            _StapelScanControlUnpinnedTabAreaRight.Owner = DockManager;
            _StapelScanControlUnpinnedTabAreaRight.Size = new Size(0, 360);
            _StapelScanControlUnpinnedTabAreaRight.TabIndex = 6;

            // _StapelScanControlUnpinnedTabAreaTop
            _StapelScanControlUnpinnedTabAreaTop.Dock = DockStyle.Top;
            _StapelScanControlUnpinnedTabAreaTop.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            _StapelScanControlUnpinnedTabAreaTop.Location = new Point(0, 0);
            _StapelScanControlUnpinnedTabAreaTop.Name = "_StapelScanControlUnpinnedTabAreaTop";
            _StapelScanControlUnpinnedTabAreaTop.Owner = DockManager;
            _StapelScanControlUnpinnedTabAreaTop.Size = new Size(533, 0);
            _StapelScanControlUnpinnedTabAreaTop.TabIndex = 7;

            // _StapelScanControlUnpinnedTabAreaBottom
            _StapelScanControlUnpinnedTabAreaBottom.Dock = DockStyle.Bottom;
            _StapelScanControlUnpinnedTabAreaBottom.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            _StapelScanControlUnpinnedTabAreaBottom.Location = new Point(0, 360);
            _StapelScanControlUnpinnedTabAreaBottom.Name = "_StapelScanControlUnpinnedTabAreaBottom";
            _StapelScanControlUnpinnedTabAreaBottom.Owner = DockManager;
            _StapelScanControlUnpinnedTabAreaBottom.Size = new Size(533, 0);
            _StapelScanControlUnpinnedTabAreaBottom.TabIndex = 8;

            // _StapelScanControlAutoHideControl
            _StapelScanControlAutoHideControl.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            _StapelScanControlAutoHideControl.Location = new Point(0, 0);
            _StapelScanControlAutoHideControl.Name = "_StapelScanControlAutoHideControl";
            _StapelScanControlAutoHideControl.Owner = DockManager;
            _StapelScanControlAutoHideControl.Size = new Size(0, 0);
            _StapelScanControlAutoHideControl.TabIndex = 9;

            // windowDockingArea1
            windowDockingArea1.Controls.Add(dockableWindow1);
            windowDockingArea1.Dock = DockStyle.Right;
            windowDockingArea1.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            windowDockingArea1.Location = new Point(196, 0);
            windowDockingArea1.Name = "windowDockingArea1";
            windowDockingArea1.Owner = DockManager;
            windowDockingArea1.Size = new Size(337, 360);
            windowDockingArea1.TabIndex = 10;

            // dockableWindow1
            dockableWindow1.Controls.Add(_scanPreview);
            dockableWindow1.Location = new Point(5, 0);
            dockableWindow1.Name = "dockableWindow1";
            dockableWindow1.Owner = DockManager;
            dockableWindow1.Size = new Size(332, 360);
            dockableWindow1.TabIndex = 11;

            // StapelScanControl
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(_StapelScanControlAutoHideControl);
            Controls.Add(panel1);
            Controls.Add(_StapelScanControlUnpinnedTabAreaLeft);
            Controls.Add(_StapelScanControlUnpinnedTabAreaTop);
            Controls.Add(_StapelScanControlUnpinnedTabAreaBottom);
            Controls.Add(_StapelScanControlUnpinnedTabAreaRight);
            Controls.Add(windowDockingArea1);
            Name = "StapelScanControl";
            Size = new Size(533, 360);
            panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)DockManager).EndInit();
            windowDockingArea1.ResumeLayout(false);
            dockableWindow1.ResumeLayout(false);
            ResumeLayout(false);
        }

        #endregion
    }
}
