/*
 * Declares the steps a ledger payment provider offers: preparing and validating a set of payment
 * items, creating a persist model, and asynchronously creating bookings and saving payments from
 * that model together with transaction files.
 */
namespace Vallalia.Fibu.Payments.Fibu
{
    using System.Collections.Generic;
    using System.Threading.Tasks;

    using Vallalia.Fibu.Payments.Sepa;

    public interface IFibuPaymentProvider
    {
        void PreparePayment(IEnumerable<IPaymentItem> dataItems);

        void ValidatePayment(IEnumerable<IPaymentItem> dataItems);

        ISepaPaymentPersistModel CreatePersistModel();        

        Task CreateBookingsAndSavePaymentsAsync(ISepaPaymentPersistModel model, List<ISepaPaymentTransactionFile> transactionFiles);
    }
}
