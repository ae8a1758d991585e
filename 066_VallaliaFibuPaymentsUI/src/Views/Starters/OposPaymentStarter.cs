using Vallalia.Fibu.Payments.UI.ViewModels;
using System.Windows;

namespace Vallalia.Fibu.Payments.UI.Views.Starters
{
    /// <summary>
    /// Create dialogs from oposPaymentPreviewView.
    /// </summary>
    public static class OposPaymentStarter
    {
        /// <summary>
        /// Gets oposPaymentPreviewDialog with new DataContext for given mandantId.
        /// </summary>
        /// <param name="mandantId">Datebase id for selected mandant row.</param>
        /// <returns>New PreviewDialog window.</returns>
        public static Window GetPaymentPreviewDialog(long mandantId)
        {
            // The caller shows the window and owns its lifetime; no cleanup is done here.
            return new OposPaymentPreviewWindow() { DataContext = new OposPaymentPreviewViewModel(mandantId) };
        }

        /// <summary>
        /// Gets oposPaymentAutoDialog with new DataContext for given mandantId.
        /// </summary>
        /// <param name="mandantId">Datebase id for selected mandant row.</param>
        /// <returns>New AutoDialog window.</returns>
        public static Window GetPaymentAutoDialog(long mandantId)
        {
            return new OposPaymentAutoDialog() { DataContext = new OposPaymentAutoViewModel(mandantId) };
        }

        /// <summary>
        /// Gets SepaPaymentArchiveDialog with new DataContext for given mandantId.
        /// </summary>
        /// <param name="mandantId">Datebase id for selected mandant row.</param>
        /// <returns>New SepaPaymentsArchiveDialog window.</returns>
        public static Window GetSepaArchiveDialog(long mandantId)
        {
            return new SepaPaymentsArchiveDialog() { DataContext = new SepaPaymentsArchiveViewModel(mandantId) };
        }

        /// <summary>
        /// Gets OposPaymentDashboardWindow with new DataContext for given mandantId.
        /// </summary>
        /// <param name="mandantId">Database Id for selected mandant row.</param>
        /// <returns>New OposPaymentDashboard window.</returns>
        public static Window GetPaymentDashboardWindow(long mandantId)
        {
            return new PaymentDashboardWindow() { DataContext = new PaymentDashboardViewModel(mandantId) };
        }
    }
}
