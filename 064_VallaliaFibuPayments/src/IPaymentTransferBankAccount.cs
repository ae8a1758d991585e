/*
 * Adds an id, BIC, IBAN and bank name to the base transfer account contract.
 */
namespace Vallalia.Fibu.Payments
{
    public interface IPaymentTransferBankAccount : IPaymentTransferAccount
    {
        long Id { get; }

        string BankIdentifierCode { get; }

        string InternationalBankAccountNumber { get; }

        string BankName { get; }
    }
}
