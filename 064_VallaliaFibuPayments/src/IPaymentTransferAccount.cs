/*
 * Base account contract with number, owner and a validity check.
 */
namespace Vallalia.Fibu.Payments
{
    public interface IPaymentTransferAccount
    {
        string AccountNumber { get; }

        string AccountOwner { get; }

        bool IsValid();
    }
}
