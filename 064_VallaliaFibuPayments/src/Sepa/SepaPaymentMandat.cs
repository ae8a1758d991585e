/*
 * Settable implementation of ISepaMandat with no validation; DateOfSignatur is DateTime.MinValue
 * until set.
 */
namespace Vallalia.Fibu.Payments.Sepa
{
    using System;

    public sealed class SepaPaymentMandat : ISepaMandat
    {
        public IPaymentTransferBankAccount BankAccount { get; set; }

        public string SequenceType { get; set; }

        public string MandatsReferenz { get; set; }

        public DateTime DateOfSignatur { get; set; }
    }
}
