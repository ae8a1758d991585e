/*
 * Runs a WPF dialog that fills the scan manager's document list, lets the user pick pages and zoom
 * the previews, and then saves or cancels through that manager. The mode comes from the
 * constructor: with no file list, the Loaded handler starts a scanner run, and each scanned image
 * becomes a document. With a file list, each given path becomes a document instead. The manager is
 * the DataContext and is shared by every handler. FileNames is rebuilt on load or scan and then
 * handed to Save. The slider size is read from PcSettings on load and written back on closing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Vallalia.Common.OsTools.Diagnostics;
using Vallalia.Common.Ui;
using Vallalia.Common.Ui.Controls;
using Vallalia.Common.Ui.Utils;
using Vallalia.Kanzlei.Scan;
using vallalia.workflow3.ui.Models;
using vallalia.workflow3.ui.Properties;
using ListBox = System.Windows.Controls.ListBox;
using Slider = System.Windows.Controls.Slider;

namespace vallalia.workflow3.ui.Dialogs
{
    /// <summary>
    ///     Interaktionslogik für ScanAndOrderDialog.xaml
    /// </summary>
    internal sealed partial class ScanAndOrderDialog
    {
        /// <summary>
        /// Margin within which ZoomIn and ZoomOut treat the computed value as equal to the current
        /// slider value, so the step moves one more tick.
        /// </summary>
        private const double Tolerance = 0.001;

        /// <summary>
        /// The default comes from PcSettings.Default.ScanPreviewSize and is read once, when the
        /// static field is initialised. Bindings to Hupsi are two-way unless they say otherwise.
        /// </summary>
        public static readonly DependencyProperty HupsiProperty = DependencyProperty.Register(
            nameof(Hupsi),
            typeof(double),
            typeof(ScanAndOrderDialog),
            new FrameworkPropertyMetadata(PcSettings.Default.ScanPreviewSize,
                FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        /// <summary>
        /// Changing IsSplit calls SplitModeChanged, which resizes the grid columns.
        /// </summary>
        public static readonly DependencyProperty IsSplitProperty = DependencyProperty.Register(nameof(IsSplit),
            typeof(bool), typeof(ScanAndOrderDialog),
            new PropertyMetadata(false, SplitModeChanged));

        public static readonly DependencyProperty OptionsModelProperty = DependencyProperty.Register(
            nameof(OptionsModel),
            typeof(OptionsModel), typeof(ScanAndOrderDialog),
            new PropertyMetadata(null));

        public static readonly DependencyProperty ScanFolderProperty = DependencyProperty.Register(
            "ScanFolder",
            typeof(string), typeof(ScanAndOrderDialog),
            new PropertyMetadata(null));

        public static readonly DependencyProperty MoreCancelCommandProperty = DependencyProperty.Register(
            nameof(MoreCancelCommand),
            typeof(ICommand), typeof(ScanAndOrderDialog),
            new PropertyMetadata(null));

        /// <summary>
        /// Shared by every handler: it is the DataContext, holds the Dokumente collection the
        /// dialog fills, and performs Save and Cancel.
        /// </summary>
        private readonly ScanManager _scanManager;

        /// <summary>
        /// Set only for the length of Ok_Click; see its summary.
        /// </summary>
        private bool _isSaving;

        /// <summary>
        ///     Initializes a new instance of the <see cref="ScanAndOrderDialog" /> class.
        /// </summary>
        /// <param name="scanManager">The scan manager.</param>
        public ScanAndOrderDialog(ScanManager scanManager, List<string> fileNames = null)
        {
            // A null fileNames selects scan mode and a non-null one selects postbox mode; Title
            // and OnLoaded both branch on this.
            _scanManager = scanManager;
            PostBoxFiles = fileNames;
            InitializeComponent();
            DataContext = scanManager;
            Title = PostBoxFiles == null ? "Dokumente scannen und bearbeiten" : "Postfach bearbeiten";
            OptionsModel = scanManager.WorkflowModel.OptionsModel;

            // Scanning needs the window handle and the slider, so it waits until the window is
            // loaded.
            Loaded += OnLoaded;
            // Goes through the same path as the Cancel button and the Escape key.
            MoreCancelCommand = new DelegateCommand(o => Cancel_Click(null, null));
        }

        public List<string> PostBoxFiles { get; }

        public List<string> FileNames { get; private set; }

        public double Hupsi
        {
            get => (double)GetValue(HupsiProperty);
            set => SetValue(HupsiProperty, value);
        }

        public bool IsSplit
        {
            get => (bool)GetValue(IsSplitProperty);
            set => SetValue(IsSplitProperty, value);
        }

        public OptionsModel OptionsModel
        {
            get => (OptionsModel)GetValue(OptionsModelProperty);
            set => SetValue(OptionsModelProperty, value);
        }

        public ICommand MoreCancelCommand
        {
            get => (ICommand)GetValue(MoreCancelCommandProperty);
            set => SetValue(MoreCancelCommandProperty, value);
        }

        /// <summary>
        /// In split mode, columns 0 and 2 share the width equally and column 1 takes its content
        /// size. Otherwise columns 1 and 2 are set to zero width, so column 0 fills the grid.
        /// ElGriddo needs at least three column definitions.
        /// </summary>
        private static void SplitModeChanged(DependencyObject dependencyObject,
            DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
        {
            if (!(dependencyObject is ScanAndOrderDialog dialog))
                return;
            if (dialog.IsSplit)
            {
                dialog.ElGriddo.ColumnDefinitions[0].Width = new GridLength(1, GridUnitType.Star);
                dialog.ElGriddo.ColumnDefinitions[1].Width = new GridLength(1, GridUnitType.Auto);
                dialog.ElGriddo.ColumnDefinitions[2].Width = new GridLength(1, GridUnitType.Star);
                return;
            }

            dialog.ElGriddo.ColumnDefinitions[0].Width = new GridLength(1, GridUnitType.Star);
            dialog.ElGriddo.ColumnDefinitions[1].Width = new GridLength(0);
            dialog.ElGriddo.ColumnDefinitions[2].Width = new GridLength(0);
        }

        private void OnLoaded(object sender, RoutedEventArgs routedEventArgs)
        {
            // Restores the preview size that OnClosing stored, before any documents are added.
            Slider.Value = PcSettings.Default.ScanPreviewSize;
            // Scan mode starts the scanner at once instead of waiting for a click.
            if (PostBoxFiles == null)
            {
                Scan_Click(this, null);
                return;
            }

            try
            {
                // Earlier documents are cleared first. Each postbox path is added with the flag
                // true, while scanned pages use false.
                _scanManager.Dokumente.Clear();
                foreach (string binding in PostBoxFiles)
                    _scanManager.Dokumente.Add(new ScanDokument(_scanManager, binding, true));

                // Postbox mode starts with an empty FileNames list, which Save receives.
                FileNames = new List<string>();
            }
            catch (Exception ex)
            {
                // The error is logged and shown, but the dialog stays open.
                Trace.TraceError("Fehler beim Scannen in ScanAndOrderDialog::OnLoaded: " + ex.Formatted());
                this.MsgBox("Fehler beim Einlesen: " + ex.Message);
            }
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            // Stored so the next dialog opens at the same preview size.
            PcSettings.Default.ScanPreviewSize = Slider.Value;
            base.OnClosing(e);
        }

        /// <summary>
        /// The _isSaving flag keeps a second Enter press or click from saving twice while Save is
        /// still running. The flag is cleared again once Save finishes, even if it throws.
        /// </summary>
        private void Ok_Click(object sender, RoutedEventArgs e)
        {
            if (_isSaving)
                return;

            _isSaving = true;
            try
            {
                // The second argument is true only in scan mode. If Save throws, DialogResult is
                // not set, the window stays open and the exception propagates.
                _scanManager.Save(FileNames, PostBoxFiles == null);

                DialogResult = true;
                Close();
            }
            finally
            {
                _isSaving = false;
            }
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            // The manager is told first, then the dialog closes with a false result.
            _scanManager.Cancel();

            DialogResult = false;
            Close();
        }

        private void Scan_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Each scan run starts a fresh FileNames list and a fresh scanner object.
                FileNames = new List<string>();
                VallaliaStapelScan stapelScan = new VallaliaStapelScan();

                Trace.TraceInformation("Scan Dialog: Starting Scan");

                // Both the scanner check and the scan use this WPF window, converted to a Windows
                // Forms owner window.
                if (VallaliaStapelScan.ExistScanner(this.ToFormsWin32Window()))
                {
                    // The handler is attached before Scan starts, so OnImageScanned receives each
                    // page image the scanner raises.
                    stapelScan.ImageScanned += OnImageScanned;
                    stapelScan.Scan(this.ToFormsWin32Window(), false, true);
                }
                else
                {
                    Trace.TraceInformation("Scan Dialog: No Scanner found.");
                    this.MsgBox("Keine Scanner gefunden.", null, null, MbButtons.Ok, MbButtons.Ok, MbIcons.None);
                }
            }
            catch (Exception ex)
            {
                Trace.TraceError("Fehler beim Scannen in ScanAndOrderDialog::Scan_Click: " + ex.Formatted());
                this.MsgBox("Fehler beim Scannen: " + ex.Message);
            }
        }

        private void OnImageScanned(object sender, ImageScannedEventArgs e)
        {
            try
            {
                // The image is disposed right away because the document is built from e.Path, not
                // from the bitmap.
                e.Image.Dispose();
                _scanManager.Dokumente.Add(new ScanDokument(_scanManager, e.Path, false));
            }
            catch (Exception ex)
            {
                Trace.TraceError("Fehler beim Scannen in ScanAndOrderDialog::stapelScan_DocImagesScanned: " +
                                 ex.Formatted());
                this.MsgBox("Fehler beim Scannen: " + ex.Message);
            }
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            // Handled in the preview phase, so Enter confirms and Escape cancels whichever control
            // has focus; all other keys go to the base handler.
            if (e.Key == Key.Enter || e.Key == Key.Return)
            {
                e.Handled = true;
                Ok_Click(null, null);
            }
            else if (e.Key == Key.Escape)
            {
                e.Handled = true;
                Cancel_Click(null, null);
            }
            else
            {
                base.OnPreviewKeyDown(e);
            }
        }

        /// <summary>
        /// Handler for a page Border whose DataContext is a ScanSeite. It selects that page across
        /// all documents. The document containing the page becomes CurrentScanDokument with this
        /// page as its CurrentScanSeite, and every other document's CurrentScanSeite is cleared.
        /// Only the clicked page keeps IsSelected true; OfType skips entries that are not
        /// ScanDokument.
        /// </summary>
        private void SeiteTouchiert(object sender, MouseButtonEventArgs e)
        {
            if (!(sender is System.Windows.Controls.Border border))
                return;

            var palet = border.DataContext as ScanSeite;
            if (palet == null)
                return;

            foreach (ScanDokument document in _scanManager.Dokumente.OfType<ScanDokument>())
            {
                if (!document.Seiten.Contains(palet))
                {
                    document.CurrentScanSeite = null;
                }
                else
                {
                    _scanManager.CurrentScanDokument = document;
                    document.CurrentScanSeite = palet;
                }

                foreach (ScanSeite scanPage in document.Seiten)
                    scanPage.IsSelected = scanPage == palet;
            }
        }

        private void ZoomOut(object sender, RoutedEventArgs e)
        {
            // Rounds down to the previous tick. With TickFrequency 50, a value of 130 gives 130 -
            // 30 = 100. A value of exactly 100 gives 100 again, so the Tolerance check drops it to
            // 50. The result never goes below Minimum.
            double value = Slider.Value - Slider.Value % Slider.TickFrequency;
            if (Math.Abs(value - Slider.Value) < Tolerance)
                value -= Slider.TickFrequency;
            value = Math.Max(value, Slider.Minimum);
            Slider.Value = value;
        }

        private void ZoomIn(object sender, RoutedEventArgs e)
        {
            // Rounds up to the next tick. With TickFrequency 50, 130 gives 130 + 50 - 30 = 150.
            // The Tolerance check fires only when the value lies just below a tick: 149.9995 gives
            // 150, a difference of 0.0005, so it steps on to 200. The result is capped at Maximum.
            double value = Slider.Value + Slider.TickFrequency - Slider.Value % Slider.TickFrequency;
            if (Math.Abs(value - Slider.Value) < Tolerance)
                value += Slider.TickFrequency;
            value = Math.Min(value, Slider.Maximum);
            Slider.Value = value;
        }

        /// <summary>
        /// Overrides the cursor for the whole app while over a splitter; MouseLeave clears the
        /// override again.
        /// </summary>
        private void VertSplitterOnMouseEnter(object sender, MouseEventArgs e)
        {
            Mouse.OverrideCursor = Cursors.SizeWE;
        }

        private void VertSplitterOnMouseLeave(object sender, MouseEventArgs e)
        {
            Mouse.OverrideCursor = null;
        }

        /// <summary>
        /// Shared by any ListBox; keeps the newly selected page visible by scrolling it into view.
        /// </summary>
        private void PageOnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!(sender is ListBox listBox))
                return;

            listBox.ScrollIntoView(listBox.SelectedItem);
        }
    }
}
