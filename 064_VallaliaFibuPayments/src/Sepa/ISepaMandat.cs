/*
 * Read-only SEPA mandate data: the bank account it covers, sequence type, mandate reference and
 * signing date.
 */
namespace Vallalia.Fibu.Payments.Sepa
{
    using System;

    public interface ISepaMandat
    {
        IPaymentTransferBankAccount BankAccount { get; }

        string SequenceType { get; }

        string MandatsReferenz { get; }

        DateTime DateOfSignatur { get; }
    }
}
