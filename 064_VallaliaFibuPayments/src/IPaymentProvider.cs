/*
 * Single entry point that processes a list of payment items asynchronously and returns a list of
 * SEPA processing results.
 */
namespace Vallalia.Fibu.Payments
{
    using System.Collections.Generic;
    using System.Threading.Tasks;

    using Vallalia.Fibu.Payments.Sepa;

    public interface IPaymentProvider
    {
        Task<List<ISepaPaymentProcessResult>> ProcessAsync(List<IPaymentItem> dataItems);
    }
}
