/*
 * Print preview. The paginator is rendered into an in-memory XPS package registered in
 * PackageStore, and the resulting fixed document sequence is shown in Viewer. After the window
 * loads, DoUpdateDocument renders with a busy indicator. For a KontoBlattPaginator, its
 * Progressing events feed the percentage and text. Ok prints the paginator through the
 * PrintDialog. Export only flags the result for the caller, which can read Stream. Holding Ctrl
 * turns Cancel or Escape into a re-render. Closing releases the XPS document and the package and
 * unhooks the progress handler.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.IO.Packaging;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Threading;
using System.Windows.Xps.Packaging;
using Vallalia.Common.OsTools.Diagnostics;
using Vallalia.Common.Reporting;
using Vallalia.Common.Ui;
using Vallalia.Common.Ui.Utils;
using Vallalia.Rechnungswesen.Kontenblatt.Lib.Drucken;
using Vallalia.Rechnungswesen.Kontenblatt.Lib.Utilities;

namespace Vallalia.Rechnungswesen.Kontenblatt.Lib.Dialogs
{
    internal sealed partial class DruckVorschau
    {
        /// <summary>
        /// Each time a new document is set, the callback limits the viewer to one page across.
        /// </summary>
        public static readonly DependencyProperty DocumentProperty = DependencyProperty.Register("Document", typeof(IDocumentPaginatorSource), typeof(DruckVorschau), new PropertyMetadata(null, DocumentChanged));
        public static readonly DependencyProperty PrinterNameProperty = DependencyProperty.Register("PrinterName", typeof(string), typeof(DruckVorschau));
        public static readonly DependencyProperty IsCtrlDownProperty = DependencyProperty.Register("IsCtrlDown", typeof(bool), typeof(DruckVorschau), new PropertyMetadata(false));

        /// <summary>
        /// The print dialog supplies both the printer name shown and the queue that Ok prints to.
        /// </summary>
        private readonly PrintDialog _printDialog;
        /// <summary>
        /// The same paginator is rendered for the preview and passed directly to PrintDocument.
        /// </summary>
        private readonly DocumentPaginator _paginator;
        private readonly string _description;
        private readonly int _sbNummer;
        private readonly string _sbName;

        /// <summary>
        /// The package and the XPS document are replaced on every render; OnClosing closes the last
        /// pair.
        /// </summary>
        private Package _package;
        private XpsDocument _xpsDoc;

        private static void DocumentChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
        {
            var vorschau = dependencyObject as DruckVorschau;
            if (vorschau == null) return;
            vorschau.Viewer.MaxPagesAcross = 1;
        }

        internal DruckVorschau(Window owner, PrintDialog printDialog, DocumentPaginator paginator, string description, string title, int sbNummer, string sbName)
        {
            _printDialog = printDialog;
            _paginator = paginator;
            _description = description;
            _sbNummer = sbNummer;
            _sbName = sbName;
            InitializeComponent();
            Owner = owner;
            PrinterName = printDialog.PrintQueue.FullName;
            Title = title;
        }

        /// <summary>
        /// Rendering starts only after the window has loaded, so the busy state and progress can be
        /// displayed.
        /// </summary>
        protected override void WindowLoaded()
        {
            base.WindowLoaded();
            DoUpdateDocument();
        }

        private void DoUpdateDocument()
        {
            // IsBusy is set before the work is queued. The rendering and the later property resets
            // are handed to Dispatcher.Dispatch at Background priority from a separately started
            // thread.
            SetValue(IsBusyProperty, true);
            new Thread(() => Dispatcher.Dispatch(() =>
            {
                UpdateDocument();
                SetValue(DocumentProperty, _xpsDoc.GetFixedDocumentSequence());
                SetValue(IsInfiniteProperty, false);
                SetValue(PercentageProperty, 0.0);
                SetValue(PercentageTextProperty, null);
                SetValue(IsBusyProperty, false);
            }, DispatcherPriority.Background)).StartInBackground(false);
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            // With Ctrl held, Cancel re-renders in place and replaces the shown document instead
            // of closing. This path does not set the busy state.
            if (IsCtrlDown)
            {
                UpdateDocument();
                SetValue(DocumentProperty, _xpsDoc.GetFixedDocumentSequence());
            }
            else
            {
                DialogResult = false;
                Close();
            }
        }

        private void Ok_Click(object sender, RoutedEventArgs e)
        {
            // The paginator is printed rather than the XPS copy in Stream.
            _printDialog.PrintDocument(_paginator, _description);
            DialogResult = true;
            Close();
        }

        private void Export_Click(object sender, RoutedEventArgs e)
        {
            // Export writes nothing itself; it sets the flag and closes with DialogResult true.
            Export = true;
            DialogResult = true;
            Close();
        }

        internal bool Export { get; private set; }
        internal MemoryStream Stream { get; private set; }

        protected override void OnClosing(CancelEventArgs e)
        {
            // Stream is not disposed here, so after an export the caller can still read the last
            // rendering from it.
            _xpsDoc?.Close();
            _package?.Close();
            var kontoBlatt = _paginator as KontoBlattPaginator;
            if (kontoBlatt != null) kontoBlatt.Progressing -= KontoBlattPaginatorOnProgressing;
            base.OnClosing(e);
        }

        /// <summary>
        /// Return prints and Escape cancels, or refreshes when Ctrl is held. Neither key is passed
        /// to the base handler; all other keys are.
        /// </summary>
        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            if ((e.Key == Key.Return) || (e.Key == Key.Return))
            {
                Ok_Click(null, null);
            }
            else if (e.Key == Key.Escape)
            {
                Cancel_Click(null, null);
            }
            else
            {
                base.OnPreviewKeyDown(e);
            }
        }

        public IDocumentPaginatorSource Document
        {
            get { return (IDocumentPaginatorSource)GetValue(DocumentProperty); }
            set { SetValue(DocumentProperty, value); }
        }

        public string PrinterName
        {
            get { return (string)GetValue(PrinterNameProperty); }
            set { SetValue(PrinterNameProperty, value); }
        }

        public bool IsCtrlDown
        {
            get { return (bool)GetValue(IsCtrlDownProperty); }
            set { SetValue(IsCtrlDownProperty, value); }
        }

        /// <summary>
        /// Ctrl state is tracked from the key events so Cancel_Click can decide between refreshing
        /// and closing.
        /// </summary>
        private void DruckVorschau_OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.LeftCtrl || e.Key == Key.RightCtrl)
            {
                IsCtrlDown = true;
            }
        }

        private void DruckVorschau_OnPreviewKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.LeftCtrl || e.Key == Key.RightCtrl)
            {
                IsCtrlDown = false;
            }
        }

        private void UpdateDocument()
        {
            using (new AutoStopwatch(this, 100, "UpdateDocument"))
            {
                // A KontoBlattPaginator is reset and a XamlReportDocumentPaginator builds its
                // pages before writing. Any other paginator is written as it stands.
                var kontoBlatt = _paginator as KontoBlattPaginator;
                if (kontoBlatt != null)
                {
                    // The handler is removed before being added, so repeated refreshes
                    // register it only once.
                    kontoBlatt.Progressing -= KontoBlattPaginatorOnProgressing;
                    kontoBlatt.Progressing += KontoBlattPaginatorOnProgressing;
                    kontoBlatt.Reset();
                }
                else
                {
                    var xaml = _paginator as XamlReportDocumentPaginator;
                    if (xaml != null)
                    {
                        xaml.CreatePages();
                    }
                }
                // Each call closes the earlier rendering before replacing Stream and _package;
                // OnClosing closes the last pair.
                _xpsDoc?.Close();
                _package?.Close();
                Stream?.Dispose();
                // Each render writes into a fresh MemoryStream and a fresh package.
                Stream = new MemoryStream();
                _package = Package.Open(Stream, FileMode.Create, FileAccess.ReadWrite);
                var packageUri = new Uri("memorystream://print.xps");
                // A fixed URI is reused, so an earlier registration is removed first, because
                // PackageStore.AddPackage rejects a URI that is already registered.
                if (PackageStore.GetPackage(packageUri) != null)
                {
                    PackageStore.RemovePackage(packageUri);
                }
                PackageStore.AddPackage(packageUri, _package);

                // The document's Uri matches the PackageStore registration. Creator joins the
                // number and name with a space; for example, 12 and "Nord" give "12 Nord".
                _xpsDoc = new XpsDocument(_package)
                {
                    Uri = packageUri,
                    CoreDocumentProperties =
                    {
                        Category = "Kontoblatt",
                        Created = DateTime.Now,
                        Creator = _sbNummer + " " + _sbName
                    }
                };
                using (new AutoStopwatch(this, 100, "UpdateDocument:CreateXpsDocumentWriter"))
                {
                    XpsDocument.CreateXpsDocumentWriter(_xpsDoc).Write(_paginator);
                }
            }
        }

        /// <summary>
        /// Progress is marshalled to the dispatcher at Render priority. The text shows the model's
        /// DisplayNummer and Description on two lines.
        /// </summary>
        private void KontoBlattPaginatorOnProgressing(object sender, KontoBlattPaginator.KontoBlattPaginatorUpdateEventArgs e)
        {
            Dispatcher.Dispatch(ee =>
            {
                SetValue(PercentageProperty, ee.PercentageDone);
                SetValue(PercentageTextProperty, ee.Model.DisplayNummer + Environment.NewLine + ee.Model.Description);
            }, e, DispatcherPriority.Render);
        }
    }
}
