namespace Vallalia.Fibu.Payments.UI.ViewModels
{
    /// <summary>
    /// View model of the payment dashboard (PaymentDashboardWindow) of a mandant. Written from its caller
    /// OposPaymentStarter, which only creates it for a mandant; the first commit's view binds nothing
    /// more, so it holds only the mandant.
    /// </summary>
    internal class PaymentDashboardViewModel : WindowViewModelBase
    {
        public PaymentDashboardViewModel(long mandantId)
        {
            MandantId = mandantId;
        }

        public long MandantId { get; }

        public override string this[string columnName] => null;
    }
}
