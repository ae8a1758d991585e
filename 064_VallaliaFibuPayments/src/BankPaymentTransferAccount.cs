/*
 * Holds a bank account's number, owner, BIC, IBAN and bank name as freely settable properties, and
 * decides whether those values are complete enough to be used for a payment transfer.
 */
namespace Vallalia.Fibu.Payments
{
    using System;

    using Vallalia.Common.OsTools.Text;

    public sealed class BankPaymentTransferAccount : IPaymentTransferBankAccount
    {
        public long Id { get; set; }

        public string AccountNumber { get; set; }

        public string AccountOwner { get; set; }

        public string BankIdentifierCode { get; set; }

        public string InternationalBankAccountNumber { get; set; }

        public string BankName { get; set; }

        public bool IsValid()
        {
            // Valid only when the IBAN passes IsIban, the owner is not blank, and either the IBAN
            // starts with "DE" in any letter case or the BIC passes IsBic; e.g. a "de…" IBAN with
            // an empty BIC still passes.
            return this.InternationalBankAccountNumber.IsIban(false) && (this.InternationalBankAccountNumber.StartsWith("DE", StringComparison.OrdinalIgnoreCase) || this.BankIdentifierCode.IsBic())
                 && !String.IsNullOrWhiteSpace(this.AccountOwner);
        }
    }
}
