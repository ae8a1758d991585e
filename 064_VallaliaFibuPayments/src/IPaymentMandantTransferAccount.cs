/*
 * Extends a transfer account with the ledger account it maps to; export path and error message are
 * looked up per SepaPaymentType, and interim accounts come as separate debitor and kreditor ids
 * and numbers.
 */
namespace Vallalia.Fibu.Payments
{
    using Vallalia.Fibu.Payments.Sepa;

    public interface IPaymentMandantTransferAccount : IPaymentTransferAccount
    {
        long KontoId { get; }

        string KontoNumber { get; }

        string KontoName { get; }

        string DisplayName { get; }

        string GetExportPath(SepaPaymentType paymentType);

        long GetInterimKontoIdDebitor();
        
        long GetInterimKontoIdKreditor();

        string GetInterimKontoNumberDebitor();

        string GetInterimKontoNumberKreditor();

        string GetErrorMessage(SepaPaymentType type);

        void Refresh(IPaymentMandantTransferAccount account);
    }
}
