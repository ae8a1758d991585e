/*
 * Joins the bank account and mandant account contracts and adds a custom SEPA file name.
 */
namespace Vallalia.Fibu.Payments.Sepa
{
    public interface ISepaPaymentMandantTransferBankAccount : IPaymentTransferBankAccount, IPaymentMandantTransferAccount
    {
        string CustomSepaFileName { get; }
    }
}
