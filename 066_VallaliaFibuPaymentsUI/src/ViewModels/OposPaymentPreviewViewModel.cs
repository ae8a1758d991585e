using System;

namespace Vallalia.Fibu.Payments.UI.ViewModels
{
    /// <summary>
    /// View model of the payment preview window (OposPaymentPreviewWindow) of a mandant. Written for
    /// this build from its callers OposPaymentStarter (creates it for a mandant) and the window (disposes
    /// it when closed); the first commit's view binds nothing more, so it holds only the mandant.
    /// </summary>
    internal class OposPaymentPreviewViewModel : WindowViewModelBase, IDisposable
    {
        public OposPaymentPreviewViewModel(long mandantId)
        {
            MandantId = mandantId;
        }

        public long MandantId { get; }

        public override string this[string columnName] => null;

        /// <summary>
        /// Nothing is held open in this build.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
