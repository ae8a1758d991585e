/*
 * Holds a payment bank account's IBAN, BIC, owner and bank code and checks whether it can be used
 * for transfers. IsValid gives a yes or no answer, GetErrorMessage lists each failed check, and
 * Refresh copies data from another account with the same Id.
 */
using System;
using Vallalia.Common.OsTools.Text;
using Vallalia.Fibu.Payments;

namespace Vallalia.Data.Rechnungswesen.Models
{
    [Serializable]
    public class BankAccountModel : IPaymentTransferBankAccount
    {
        public long Id { get; set; }
        public string BankName { get; set; }
        public int Bankleitzahl { get; set; }
        public string IBAN { get; set; }
        public string BIC { get; set; }
        public string AccountOwner { get; set; }

        public bool IsValid()
        {
            if (!IBAN.IsIban())
                return false;

            // A BIC is required only for IBANs that do not start with DE, in any letter case.
            if (!IBAN.StartsWith("DE", StringComparison.OrdinalIgnoreCase) && !BIC.IsBic())
                return false;

            if (string.IsNullOrWhiteSpace(AccountOwner))
                return false;

            return true;
        }

        #region Implementation of IPaymentTransferBankAccount

        public virtual string SourceTypeName { get; set; } = null;

        public virtual string GetErrorMessage()
        {
            string errorInfo = null;

            if (!IBAN.IsIban())
                errorInfo = "keine gültige IBAN angegeben";

            // A BIC that is given is checked even for a DE IBAN. A blank BIC passes only with a DE
            // IBAN, and a null IBAN makes the comparison non-true, so the BIC is checked.
            if ((!string.IsNullOrWhiteSpace(BIC) || IBAN?.StartsWith("DE", StringComparison.OrdinalIgnoreCase) != true) && !BIC.IsBic())
            {
                if (errorInfo != null)
                    errorInfo += ", ";
                errorInfo += "keine gültige BIC angegeben";
            }

            if (string.IsNullOrWhiteSpace(AccountOwner))
            {
                if (errorInfo != null)
                    errorInfo += ", ";
                errorInfo += "kein Kontoinhaber ermittelbar";
            }

            // Messages are joined with ", ", and null means every check passed.
            return errorInfo;
        }

        public void Refresh(IPaymentTransferBankAccount model)
        {
            if (model is null || model.Id != Id)
                return;

            this.BankName = model.BankName;
            this.IBAN = model.InternationalBankAccountNumber;
            this.BIC = model.BankIdentifierCode;
            this.AccountOwner = model.AccountOwner;

            // The interface carries no bank code, so it is copied only from a BankAccountModel.
            if (model is BankAccountModel m)
                Bankleitzahl = m.Bankleitzahl;
        }

        #endregion

        #region Implementation of IPaymentTransferAccount

        /// <summary>
        /// The interface sees null as the account number and reads the IBAN and BIC under its own
        /// names.
        /// </summary>
        string IPaymentTransferAccount.AccountNumber => null;
        string IPaymentTransferBankAccount.BankIdentifierCode => BIC;
        string IPaymentTransferBankAccount.InternationalBankAccountNumber => IBAN;

        #endregion
    }
}
