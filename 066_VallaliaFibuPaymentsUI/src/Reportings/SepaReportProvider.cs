/*
 * Renders a PDF clearing protocol for each SEPA export result and stores its bytes on that
 * result's transaction file. Each result gets its own single-result transaction report, built as
 * XPS. The report is exported to a temporary PDF on the report's dispatcher thread, read back into
 * memory and then deleted. The whole loop runs on a thread-pool task, so callers must await the
 * task before reading ClearingProtokoll.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Xps.Packaging;
using System.IO;
using Vallalia.Common.Reporting;
using Vallalia.Common.Reporting.Processing;
using System.Collections.Generic;
using Vallalia.Fibu.Payments.Sepa;
using Vallalia.Fibu.Payments.Sepa.Reports;
using Vallalia.Fibu.Payments.UI.Reportings.SepaTransactions;

namespace Vallalia.Fibu.Payments.UI.Reportings
{
    internal sealed class SepaReportProvider : ISepaReportProvider
    {
        public Task CreateClearingReportsAsync(List<ISepaPaymentProcessResult> exportResults, SepaPaymentSettings settings)
        {
            return Task.Run(() =>
            {
                foreach (var result in exportResults)
                {
                    // A result with more than 1000 transaction items gets no report, so its
                    // ClearingProtokoll is left as it was.
                    if (result.TransactionFile.TransactionItems.Count > 1000)
                    {
                        continue;
                    }

                    // A one-element list keeps each protocol limited to that result's own file and
                    // bank account.
                    var report = SepaTransactionReport.CreateReport(settings.MandantName, settings.PaymentType, new List<ISepaPaymentProcessResult> {result});

                    XpsDocument document = report.CreateReport(PageSize.A4, out var dispatcher, false);
                    // Reading the fixed document sequence and exporting it happen inside this
                    // delegate, which is handed to the report's dispatcher.
                    report.ExecuteOnDispatcherThread(dispatcher, delegate
                    {
                        var fixedDocumentSequencer = document.GetFixedDocumentSequence();

                        if (fixedDocumentSequencer == null)
                        {
                            throw new ReportingException("Der Bericht konnte nicht erzeugt werden");
                        }

                        // A new GUID name per result keeps temporary files from separate exports
                        // from colliding.
                        var filePath = Path.Combine(Path.GetTempPath(), $"{Guid.NewGuid()}.pdf");
                        var exporter = new PdfReportExporter
                        {
                            Author = null
                        };

                        exporter.Export(fixedDocumentSequencer.DocumentPaginator, filePath);

                        //Bis zu 4 Versuche zum Lesen des Files
                        int cnt = 0;
                        bool read = false;
                        // The read is attempted at most four times, 100 ms apart, and the last
                        // failure is rethrown out of the delegate.
                        while (!read)
                        {
                            try
                            {
                                result.TransactionFile.ClearingProtokoll = File.ReadAllBytes(filePath);
                                read = true;
                            }
                            catch
                            {
                                cnt++;
                                if (cnt > 3)
                                {
                                    throw;
                                }

                                Thread.Sleep(100);
                            }
                        }
                        
                        // The temporary PDF is only removed once its bytes have been read
                        // successfully.
                        if (File.Exists(filePath))
                        {
                            File.Delete(filePath);
                        }
                    });
                }
            });
        }
    }
}
