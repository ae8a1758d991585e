using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using Vallalia.Common.OsTools.Annotations;
using Vallalia.Common.Ui.Models;
using Vallalia.Common.Ui.Utils;

namespace Vallalia.Common.Ui.Controls
{
    /// <summary>
    /// Controller (DataContext) of ImgPreviewControl: loads an image file, one Seite per frame
    /// (multi-page TIFF), and zooms, pans and selects on the current page as the control's
    /// mouse handlers ask. Positions are in view (canvas) coordinates; a page point p is shown at
    /// Off + p * Scale.
    /// Written from its callers (ImgPreviewControl, 107 PreviewControl); the first
    /// commit does not contain it.
    /// </summary>
    public sealed class ImagePreviewController : INotifyPropertyChanged
    {
        public enum MoveModes
        {
            Pan,
            Select,
            SuperSelect
        }

        private const double MinScale = 0.05;
        private const double MaxScale = 20.0; // guess: zoom limits

        // guess: the formats the WPF decoders read (107 routes these to the image viewer before PDF)
        private static readonly string[] ImageExtensions = { ".bmp", ".gif", ".jpg", ".jpeg", ".jpe", ".png", ".tif", ".tiff" };

        private MoveModes _moveMode = MoveModes.Pan;
        private Seite _currentSeite;
        private bool _isMultiImage;
        private bool _showInnerPreview = true;
        private bool _showSuperSelection;
        private bool _useDefaultSettings = true;
        private Visibility _enableOcr = Visibility.Visible;
        private Size _viewSize;
        private FrameDef _selection;

        // Drag state between MousePressed(down) and MousePressed(up).
        private bool _panning;
        private Point _dragStart;
        private double _dragStartXOff;
        private double _dragStartYOff;

        public ImagePreviewController()
        {
            ViewFullCommand = new DelegateCommand(o => SetViewMode(true), o => CurrentSeite != null);
            ViewPageWidthCommand = new DelegateCommand(o => SetViewMode(false), o => CurrentSeite != null);
        }

        /// <summary>Image files the WPF decoders read; ext with or without the dot.</summary>
        public static bool CanHandleFile(string ext)
        {
            if (string.IsNullOrEmpty(ext)) return false;
            if (!ext.StartsWith(".")) ext = "." + ext;
            return ImageExtensions.Contains(ext, StringComparer.OrdinalIgnoreCase);
        }

        public event TextSelectedEventHandler TextSelectedEvent;
        public event EventHandler IsViewFullPageChanged;
        public event PropertyChangedEventHandler PropertyChanged;

        public ObservableCollection<Seite> Seiten { get; } = new ObservableCollection<Seite>();

        /// <summary>Frames grown in SuperSelect mode, kept while ShowSuperSelection is set.</summary>
        public ObservableCollection<AutoFrameDef> SuperSelections { get; } = new ObservableCollection<AutoFrameDef>();

        public ICommand ViewFullCommand { get; }
        public ICommand ViewPageWidthCommand { get; }

        public MoveModes MoveMode
        {
            get { return _moveMode; }
            set { if (value == _moveMode) return; _moveMode = value; OnPropertyChanged("MoveMode"); }
        }

        public Seite CurrentSeite
        {
            get { return _currentSeite; }
            private set { if (value == _currentSeite) return; _currentSeite = value; OnPropertyChanged("CurrentSeite"); }
        }

        public bool IsMultiImage
        {
            get { return _isMultiImage; }
            private set { if (value == _isMultiImage) return; _isMultiImage = value; OnPropertyChanged("IsMultiImage"); }
        }

        public bool ShowInnerPreview
        {
            get { return _showInnerPreview; }
            set { if (value == _showInnerPreview) return; _showInnerPreview = value; OnPropertyChanged("ShowInnerPreview"); }
        }

        /// <summary>
        /// Set: frames grown in SuperSelect mode stay shown and are taken by a click on them
        /// (FireSuperSelectEvent); not set: a grown frame is taken at once.
        /// guess: read from the control's FrameDef_OnMouseLeftButtonDown.
        /// </summary>
        public bool ShowSuperSelection
        {
            get { return _showSuperSelection; }
            set
            {
                if (value == _showSuperSelection) return;
                _showSuperSelection = value;
                if (!value) SuperSelections.Clear();
                OnPropertyChanged("ShowSuperSelection");
            }
        }

        /// <summary>
        /// Set: every loaded page starts in full-page view; not set: it takes the view mode
        /// (full page, page width or the scale) of the page shown before.
        /// guess: no caller tells which settings are the default ones.
        /// </summary>
        public bool UseDefaultSettings
        {
            get { return _useDefaultSettings; }
            set { if (value == _useDefaultSettings) return; _useDefaultSettings = value; OnPropertyChanged("UseDefaultSettings"); }
        }

        /// <summary>Text selection (Select/SuperSelect) is offered only while this is Visible (guess).</summary>
        public Visibility EnableOcr
        {
            get { return _enableOcr; }
            set
            {
                if (value == _enableOcr) return;
                _enableOcr = value;
                if (value != Visibility.Visible) MoveMode = MoveModes.Pan;
                OnPropertyChanged("EnableOcr");
            }
        }

        /// <summary>Size of the view (canvas); the fitting view modes need it.</summary>
        public Size ViewSize
        {
            get { return _viewSize; }
            set
            {
                if (value == _viewSize) return;
                _viewSize = value;
                OnPropertyChanged("ViewSize");
                if (CurrentSeite != null && (CurrentSeite.IsViewFullPage || CurrentSeite.IsViewPageWidth)) Fit(CurrentSeite);
            }
        }

        /// <summary>The rectangle drawn in Select mode, in page coordinates.</summary>
        public FrameDef Selection
        {
            get { return _selection; }
            private set { if (value == _selection) return; _selection = value; OnPropertyChanged("Selection"); }
        }

        /// <summary>
        /// Loads the file's frames as pages and shows the first. A missing file or null clears
        /// the preview; a file the decoders cannot read is shown as no page.
        /// </summary>
        public void LoadPic(string file)
        {
            var previous = CurrentSeite;
            Selection = null;
            SuperSelections.Clear();
            Seiten.Clear();
            CurrentSeite = null;
            if (!string.IsNullOrEmpty(file) && File.Exists(file))
            {
                try
                {
                    // OnLoad reads the whole file now, so it is not held open while shown.
                    using (var stream = new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                    {
                        var decoder = BitmapDecoder.Create(stream, BitmapCreateOptions.PreservePixelFormat | BitmapCreateOptions.IgnoreColorProfile, BitmapCacheOption.OnLoad);
                        foreach (var frame in decoder.Frames)
                        {
                            frame.Freeze();
                            Seiten.Add(new Seite(frame));
                        }
                    }
                }
                catch (Exception ex) when (ex is NotSupportedException || ex is FileFormatException || ex is IOException)
                {
                    Seiten.Clear();
                }
            }
            IsMultiImage = Seiten.Count > 1;
            foreach (var seite in Seiten) TakeViewMode(seite, previous);
            SetCurrentImage(Seiten.FirstOrDefault());
        }

        /// <summary>Shows the given page (a thumbnail's Seite); null shows none.</summary>
        public void SetCurrentImage(Seite seite)
        {
            if (seite == CurrentSeite) return;
            Selection = null;
            SuperSelections.Clear();
            CurrentSeite = seite;
            if (seite != null && (seite.IsViewFullPage || seite.IsViewPageWidth)) Fit(seite);
            IsViewFullPageChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>Zooms by delta percent, keeping the page point under pos in place.</summary>
        public void Zoom(int delta, Point pos)
        {
            var seite = CurrentSeite;
            if (seite == null || delta == 0) return;
            var scale = Math.Max(MinScale, Math.Min(MaxScale, seite.Scale * (1.0 + delta / 100.0)));
            var page = ToPage(seite, pos);
            seite.Scale = scale;
            seite.XOff = pos.X - page.X * scale;
            seite.YOff = pos.Y - page.Y * scale;
            LeaveFitModes(seite);
        }

        /// <summary>Scrolls the page vertically by delta view units (positive moves it down).</summary>
        public void Scroll(int delta, Point pos)
        {
            var seite = CurrentSeite;
            if (seite == null || delta == 0) return;
            seite.YOff += delta;
        }

        public void MouseMoved(Point pos, bool mouseDown)
        {
            var seite = CurrentSeite;
            if (seite == null || !mouseDown) return;
            if (_panning)
            {
                seite.XOff = _dragStartXOff + (pos.X - _dragStart.X);
                seite.YOff = _dragStartYOff + (pos.Y - _dragStart.Y);
                return;
            }
            var page = ToPage(seite, pos);
            switch (MoveMode)
            {
            case MoveModes.Select:
                Selection?.Set(page.X, page.Y);
                break;
            case MoveModes.SuperSelect:
                SuperSelections.LastOrDefault()?.Fatten(page.X, page.Y);
                break;
            }
        }

        /// <summary>
        /// down: a button went down (false: it was released). The right button always pans; the
        /// left one acts by MoveMode. A left double click in Pan mode fits the whole page.
        /// guess: the control hands both buttons in here and tells no other use of the right one.
        /// </summary>
        public void MousePressed(Point pos, bool down, bool doubleClick, bool right)
        {
            var seite = CurrentSeite;
            if (seite == null) return;
            if (!down)
            {
                if (_panning)
                {
                    _panning = false;
                    return;
                }
                if (MoveMode == MoveModes.Select && Selection != null) FireSelection(Selection);
                else if (MoveMode == MoveModes.SuperSelect && !ShowSuperSelection && SuperSelections.Count > 0)
                {
                    var frame = SuperSelections.Last();
                    SuperSelections.Clear();
                    FireSuperSelectEvent(frame);
                }
                return;
            }
            if (right || MoveMode == MoveModes.Pan)
            {
                if (doubleClick && !right)
                {
                    SetViewMode(true);
                    return;
                }
                _panning = true;
                _dragStart = pos;
                _dragStartXOff = seite.XOff;
                _dragStartYOff = seite.YOff;
                return;
            }
            var page = ToPage(seite, pos);
            // A press beside the page starts no selection, and its release hands on none.
            if (MoveMode == MoveModes.Select) Selection = null;
            if (!Contains(seite, page)) return;
            if (MoveMode == MoveModes.Select)
            {
                Selection = new FrameDef(seite, page.X, page.Y, page.X, page.Y);
            }
            else
            {
                if (!ShowSuperSelection) SuperSelections.Clear();
                SuperSelections.Add(new AutoFrameDef(seite, page.X, page.Y));
            }
        }

        /// <summary>Hands a grown frame (a click on it, or at once) on as the selected text region.</summary>
        public void FireSuperSelectEvent(AutoFrameDef autoFrameDef)
        {
            if (autoFrameDef == null) return;
            FireSelection(autoFrameDef);
        }

        private void FireSelection(FrameDef frame)
        {
            var seite = frame.Seite;
            var bitmap = seite.Bitmap;
            // Page units to pixels, as AutoFrameDef does.
            var pixelScale = bitmap.PixelWidth / bitmap.Width;
            var left = Math.Max(0, (int)Math.Round(frame.Left * pixelScale));
            var top = Math.Max(0, (int)Math.Round(frame.Top * pixelScale));
            var width = Math.Min(bitmap.PixelWidth - left, (int)Math.Round(frame.Width * pixelScale));
            var height = Math.Min(bitmap.PixelHeight - top, (int)Math.Round(frame.Height * pixelScale));
            if (width <= 0 || height <= 0) return;
            var cropped = new CroppedBitmap(bitmap, new Int32Rect(left, top, width, height));
            cropped.Freeze();
            TextSelectedEvent?.Invoke(this, new TextSelectedEventArgs(Seiten.IndexOf(seite), left, top, width, height, cropped));
        }

        private void SetViewMode(bool fullPage)
        {
            var seite = CurrentSeite;
            if (seite == null) return;
            seite.IsViewFullPage = fullPage;
            seite.IsViewPageWidth = !fullPage;
            Fit(seite);
            IsViewFullPageChanged?.Invoke(this, EventArgs.Empty);
        }

        private void LeaveFitModes(Seite seite)
        {
            if (!seite.IsViewFullPage && !seite.IsViewPageWidth) return;
            seite.IsViewFullPage = false;
            seite.IsViewPageWidth = false;
            IsViewFullPageChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>Full page: the whole page, centred; page width: the width, from the top.</summary>
        private void Fit(Seite seite)
        {
            var width = seite.Bitmap.Width;
            var height = seite.Bitmap.Height;
            if (_viewSize.Width <= 0 || _viewSize.Height <= 0 || width <= 0 || height <= 0) return;
            if (seite.IsViewFullPage)
            {
                var scale = Math.Min(_viewSize.Width / width, _viewSize.Height / height);
                seite.Scale = scale;
                seite.XOff = (_viewSize.Width - width * scale) / 2;
                seite.YOff = (_viewSize.Height - height * scale) / 2;
            }
            else if (seite.IsViewPageWidth)
            {
                seite.Scale = _viewSize.Width / width;
                seite.XOff = 0;
                seite.YOff = 0;
            }
        }

        private void TakeViewMode(Seite seite, Seite previous)
        {
            if (UseDefaultSettings || previous == null)
            {
                seite.IsViewFullPage = true;
                return;
            }
            seite.IsViewFullPage = previous.IsViewFullPage;
            seite.IsViewPageWidth = previous.IsViewPageWidth;
            seite.Scale = previous.Scale;
            seite.XOff = previous.XOff;
            seite.YOff = previous.YOff;
        }

        private static Point ToPage(Seite seite, Point pos)
        {
            return new Point((pos.X - seite.XOff) / seite.Scale, (pos.Y - seite.YOff) / seite.Scale);
        }

        private static bool Contains(Seite seite, Point page)
        {
            return page.X >= 0 && page.Y >= 0 && page.X < seite.Bitmap.Width && page.Y < seite.Bitmap.Height;
        }

        [NotifyPropertyChangedInvocator]
        private void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
