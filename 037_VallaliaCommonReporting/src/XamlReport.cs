/*
 * Holds a report's definition and turns it into an in-memory XPS document. The page header,
 * footer, ordered sections, registered parse providers and metadata go to the document paginator
 * through this report. CreateReport converts a paper size to WPF units and runs the build on a
 * dedicated STA thread, as WPF elements need one. Any failure comes back as ReportingException,
 * with existing ReportingExceptions passed through unwrapped, and the building thread's dispatcher
 * can be returned for later use with ExecuteOnDispatcherThread.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Packaging;
using System.Threading;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Threading;
using System.Windows.Xps.Packaging;

namespace Vallalia.Common.Reporting
{

    public class XamlReport
    {
        /// <summary>
        /// Shared across instances because PackageStore is process-wide.
        /// </summary>
        private static readonly object _locker = new();

        public XamlPageHeader? PageHeader { get; set; }

        public XamlPageFooter? PageFooter { get; set; }

        public List<XamlReportSectionBase> Sections { get; } = new List<XamlReportSectionBase>();

        /// <summary>
        /// GetValueParseProviders returns this list itself, not a copy.
        /// </summary>
        private readonly IList<IValueParseProvider> _parseProviders = new List<IValueParseProvider>();

        public string? ReportName { get; set; }

        public string? CreatorName { get; set; }

        public int SbNumber { get; set; }

        public string? SbName { get; set; }

        public bool AllowEmptyCreation { get; set; }

        public IEnumerable<IValueParseProvider> GetValueParseProviders()
        {
            return this._parseProviders;
        }

        public void RegisterValueParseProvider(IValueParseProvider provider)
        {
            this._parseProviders.Add(provider);
        }

        public XpsDocument CreateReport(PageSize pageSize, bool printLandscape = false)
        {
            Dispatcher dispatcher;
            return CreateReport(pageSize, out dispatcher, printLandscape);
        }

        /// <summary>
        /// Sizes are ISO A-series millimetres converted to WPF units of 1/96 inch: A4 is 210 / 25.4
        /// * 96 ≈ 793.7 by 297 / 25.4 * 96 ≈ 1122.5, and landscape swaps the two. Any other
        /// PageSize throws.
        /// </summary>
        public XpsDocument CreateReport(PageSize pageSize, out Dispatcher dispatcher, bool printLandscape = false)
        {
            int width, height;
            switch (pageSize)
            {
                case PageSize.A3:
                    width = 297;
                    height = 420;
                    break;
                case PageSize.A4:
                    width = 210;
                    height = 297;
                    break;
                case PageSize.A5:
                    width = 148;
                    height = 210;
                    break;
                case PageSize.A6:
                    width = 105;
                    height = 148;
                    break;
                default:
                    throw new ReportingException("Das Papierformat " + pageSize + " wird nicht unterstützt.");
            }
            return printLandscape != true
                ? CreateReport(width / 25.4 * 96.0, height / 25.4 * 96.0, out dispatcher)
                : CreateReport(height / 25.4 * 96.0, width / 25.4 * 96.0, out dispatcher);
        }

        public XpsDocument CreateReport(double printableAreaWidth, double printableAreaHeight)
        {
            Dispatcher dispatcher;
            return CreateReport(printableAreaWidth, printableAreaHeight, out dispatcher);
        }

        /// <summary>
        /// Blocks the caller until the worker thread ends; the document, the dispatcher and any
        /// error come back through captured locals that the thread sets.
        /// </summary>
        public XpsDocument CreateReport(double printableAreaWidth, double printableAreaHeight, out Dispatcher dispatcher)
        {
            try
            {
                XpsDocument document;
                Dispatcher threadDispatcher;
                Exception exception;

                document = null;
                exception = null;
                threadDispatcher = null;

                Thread thread = new Thread(() =>
                {
                    try
                    {
                        // Dispatcher.CurrentDispatcher creates a dispatcher for this fresh thread;
                        // it becomes the synchronization context and is later handed out as
                        // threadDispatcher.
                        SynchronizationContext.SetSynchronizationContext(new DispatcherSynchronizationContext(Dispatcher.CurrentDispatcher));
                        document = this.CreatingDocument(printableAreaWidth, printableAreaHeight);
                        threadDispatcher = Dispatcher.CurrentDispatcher;
                    }
                    catch (Exception e2)
                    {
                        exception = e2;
                    }
                });
                // WPF visuals must be created on an STA thread; IsBackground keeps the thread from
                // holding the process open.
                thread.SetApartmentState(ApartmentState.STA);
                thread.IsBackground = true;
                thread.Start();
                thread.Join();
                // An exception does not cross threads by itself, so the worker stores it and it is
                // thrown here: a ReportingException as is, anything else wrapped.
                if (exception != null)
                {
                    if (exception is ReportingException)
                    {
                        throw exception;
                    }
                    throw new ReportingException("Es ist ein Fehler beim Erzeugen des Dokumentes aufgetreten", exception);
                }
                dispatcher = threadDispatcher;
                return document;
            }
            catch (ReportingException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw new ReportingException("Es ist ein Fehler beim Erzeugen des Berichtes aufgetreten.", ex);
            }
        }

        /// <summary>
        /// Runs action synchronously on a new STA thread whose synchronization context posts to the
        /// given dispatcher, and blocks until it ends; errors come back as ReportingException, just
        /// as in CreateReport.
        /// </summary>
        public void ExecuteOnDispatcherThread(Dispatcher dispatcher, Action action)
        {
            if (dispatcher == null)
            {
                throw new ArgumentNullException(nameof(dispatcher));
            }
            if (action == null)
            {
                throw new ArgumentNullException(nameof(action));
            }
            try
            {
                Exception exception = null;
                Thread thread = new Thread((object? o) =>
                {
                    try
                    {
                        SynchronizationContext.SetSynchronizationContext(new DispatcherSynchronizationContext(o as Dispatcher ?? Dispatcher.CurrentDispatcher));
                        action();
                    }
                    catch (Exception e)
                    {
                        exception = e;
                    }
                });
                thread.SetApartmentState(ApartmentState.STA);
                thread.IsBackground = true;
                thread.Start(dispatcher);
                thread.Join();
                if (exception != null)
                {
                    if (exception is ReportingException)
                    {
                        throw exception;
                    }
                    throw new ReportingException("Es ist ein Fehler beim Ausführen der Action aufgetreten", exception);
                }
            }
            catch (ReportingException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw new ReportingException("Es ist ein Fehler beim Ausführen der Action aufgetreten.", ex);
            }
        }

        /// <summary>
        /// Runs on the STA worker: the paginator lays out all pages first, then they are written
        /// into a fresh in-memory package registered in the process-wide PackageStore under a new
        /// URI.
        /// </summary>
        private XpsDocument CreatingDocument(double printableAreaWidth, double printableAreaHeight)
        {
            try
            {
                using (XamlReportDocumentPaginator documentPaginator = new XamlReportDocumentPaginator(this)
                {
                    PageSize = new System.Windows.Size(printableAreaWidth, printableAreaHeight)
                })
                {
                    documentPaginator.CreatePages();
                    Package package = Package.Open(new MemoryStream(), FileMode.Create, FileAccess.ReadWrite);
                    // Guid format "N" gives 32 hex digits without hyphens, which makes the URI
                    // unique for each call.
                    Uri uri = new Uri("memorystream://xamlreport" + Guid.NewGuid().ToString("N") + ".xps");
                    lock (_locker)
                    {
                        // Each report registers its package under its own URI, so documents
                        // created earlier stay reachable through PackageStore.
                        if (PackageStore.GetPackage(uri) != null)
                        {
                            // Removing first avoids the exception AddPackage throws for a URI that
                            // is already registered.
                            PackageStore.RemovePackage(uri);
                        }
                        PackageStore.AddPackage(uri, package);
                        // The report name, the creator name and the current time go into the XPS
                        // core properties.
                        XpsDocument document = new XpsDocument(package)
                        {
                            Uri = uri,
                            CoreDocumentProperties =
                            {
                                Category = ReportName,
                                Created = DateTime.Now,
                                Creator = CreatorName
                            }
                        };
                        // Writing renders every paginated page into the package while the lock is
                        // still held.
                        XpsDocument.CreateXpsDocumentWriter(document).Write(documentPaginator);
                        return document;
                    }
                }
            }
            catch (ReportingException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw new ReportingException("Es ist ein Fehler beim Erzeugen des Berichtes aufgetreten.", ex);
            }
        }
    }
}
