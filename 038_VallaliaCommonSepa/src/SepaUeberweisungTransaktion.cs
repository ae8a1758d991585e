using System;
using System.Collections.Generic;
using Vallalia.Common.OsTools.Text;
using Vallalia.Common.Sepa.Specification;

namespace Vallalia.Common.Sepa
{
    /// <summary>
    /// Klasse zur Verwaltung von einzelnen Transaktionen einer Überweisung.
    /// </summary>
    public class SepaUeberweisungTransaktion : ISepaValidator
    {
        #region Constructors

        /// <summary>
        /// Erzeugt ein neues leeres SepaUeberweisungTransaktion-Objekt.
        /// </summary>
        public SepaUeberweisungTransaktion()
        {
            TransactionInformation = new SepaCreditTransferTransactionInformation();
        }

        /// <summary>
        /// Erzeugt aus einem bestehenden SepaCreditTransferTransactionInformation-Objekt ein SepaUeberweisungTransaktion-Objekt.
        /// </summary>
        /// <param name="transactionInformation">Das bestehende und gültige SepaCreditTransferTransactionInformation-Objekt.</param>
        internal SepaUeberweisungTransaktion(SepaCreditTransferTransactionInformation transactionInformation)
        {
            // The imported transaction object is shared, not copied.
            TransactionInformation = transactionInformation ?? throw new ArgumentNullException(nameof(transactionInformation));
        }

        #endregion

        #region Propeties and private fields

        /// <summary>
        /// Das SepaCreditTransferTransactionInformation-Objekt
        /// </summary>
        public SepaCreditTransferTransactionInformation TransactionInformation { get; }

        /// <summary>
        /// Der zu überweisende Betrag (gerundet auf zwei Nachkommastellen)
        /// </summary>
        public Decimal InstructedAmount
        {
            get => TransactionInformation.InstructedAmount;
            // Rounds half away from zero: 0.125 becomes 0.13, -0.125 becomes -0.13 and 0.124
            // becomes 0.12.
            set => TransactionInformation.InstructedAmount = Math.Round(value, 2, MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// Die Währung in der die Überweisung ausgeführt wird (z.B. EUR)
        /// </summary>
        public String CurrencyCode
        {
            get => TransactionInformation.CurrencyCode;
            set => TransactionInformation.CurrencyCode = value;
        }

        /// <summary>
        /// Ein freier Verwendungszweck der Überweisung
        /// </summary>
        public String RemittanceInformation
        {
            get => TransactionInformation.RemittanceInformation;
            set => TransactionInformation.RemittanceInformation = value;
        }

        /// <summary>
        /// Der Name des Zahlungsempfängers.
        /// </summary>
        public String DebtorName
        {
            get => TransactionInformation.Creditor.Name;
            set => TransactionInformation.Creditor.Name = value;
        }

        /// <summary>
        /// Die BIC des Bankes
        /// </summary>
        public String BIC
        {
            get => TransactionInformation.CreditorAgent.BIC;
            set => TransactionInformation.CreditorAgent.BIC = value;
        }

        /// <summary>
        /// Die IBAN des Bankes
        /// </summary>
        public String IBAN
        {
            get => TransactionInformation.CreditorAccount.IBAN;
            set => TransactionInformation.CreditorAccount.IBAN = value;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Ermittelt alle Validierungsmeldungen von SepaUeberweisungstransaktionen.
        /// </summary>
        public IEnumerable<SepaValidationMessage> GetValidationMessages()
        {
            // Underlying messages come first, then the BIC rule. Nothing runs until the sequence
            // is enumerated.
            foreach (SepaValidationMessage message in TransactionInformation.GetValidationMessages())
            {
                yield return message;
            }

            // A BIC is only required for a well-formed IBAN that does not start with "DE". An
            // invalid IBAN adds nothing here.
            if (SepaHelper.IbanRequiresBic(IBAN) && !BIC.IsBic())
            {
                yield return SepaValidationMessage.CreateError($"Die IBAN {IBAN} erfordert zwingend eine BIC");
            }
        }

        #endregion
    }
}
