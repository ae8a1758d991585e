using System;
using System.Linq;
using System.Printing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace Vallalia.Common.Reporting.Processing
{
    /// <summary>
    /// Printer fuer die Standart-Implementierung von ReportWiever
    /// </summary>
    public class DefaultReportPrinter : IReportPrinter
    {
        /// <summary>
        /// Shows the print dialog owned by owner and prints only when the user confirms. MainWindow
        /// is restored in the finally block even if the dialog or printing throws.
        /// </summary>
        public void Print(Window owner, DocumentPaginator document, string defaultPrinter)
        {
            var originalDialogOwner = Application.Current.MainWindow; // Store current dialog owner since PrintDialog supports only owners from the same AppDomain, Hosting do not share AppDomains.

            try
            {
                var always = new PrintDialog();
                // The queue is preselected before ShowDialog so that the dialog opens with it.
                SetDefaultPrinter(always, defaultPrinter);

                Application.Current.MainWindow = owner ?? originalDialogOwner; // Set the owner of the PrintDialog to preferred owner or back to original if no preferred owner.
                var pd = always.ShowDialog();
                if (pd == true)
                {
                    always.PrintDocument(document, null);
                }
            }
            finally
            {
                Application.Current.MainWindow = originalDialogOwner; // Restore owner context
            }
        }

        private void SetDefaultPrinter(PrintDialog dialog, string name)
        {
            using (PrintServer myPrintServer = new PrintServer())
            {
                // The name must match at most one local or connected queue, because SingleOrDefault
                // throws on more than one match.
                var queues = myPrintServer.GetPrintQueues(new[] { EnumeratedPrintQueueTypes.Local, EnumeratedPrintQueueTypes.Connections }).ToList();
                PrintQueue pq = null;
                try
                {
                    pq = queues.SingleOrDefault(x => x.Name == name);
                }
                finally
                {
                    foreach (PrintQueue q in queues)
                        if (q != pq)
                            q.Dispose();
                }

                // An unknown or unavailable printer leaves the dialog on its own default queue.
                if (pq != null && !pq.IsNotAvailable)
                    dialog.PrintQueue = pq;
                else if (pq != null)
                    pq.Dispose();
            }
        }
    }
}
