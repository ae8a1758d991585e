using System;
using System.Collections.Generic;
using Vallalia.Common.OsTools.Text;
using Vallalia.Common.Sepa.Specification;

namespace Vallalia.Common.Sepa
{
    /// <summary>
    /// Klasse zur Verwaltung von einzelnen Transaktionen einer Lastschrift.
    /// </summary>
    public class SepaLastschriftTransaktion : ISepaValidator
    {
        #region Constructors

        /// <summary>
        /// Erzeugt ein neues SepaLastschriftTransaktion-Objekt
        /// </summary>
        public SepaLastschriftTransaktion()
        {
            TransactionInformation = new SepaDirectDebitTransactionInformation();
        }

        internal SepaLastschriftTransaktion(SepaDirectDebitTransactionInformation transactionInformation)
        {
            // The imported transaction object is shared, not copied, so edits here show up in the
            // imported data.
            TransactionInformation = transactionInformation ?? throw new ArgumentNullException(nameof(transactionInformation));
        }

        #endregion

        #region Propeties and private fields

        /// <summary>
        /// Das SepaDirectDebitTransactionInformation-Objekt
        /// </summary>
        public SepaDirectDebitTransactionInformation TransactionInformation { get; }

        /// <summary>
        /// Die Lastschriftmandatsreferenz
        /// </summary>
        public String MandatId
        {
            get => TransactionInformation.MandatId;
            set => TransactionInformation.MandatId = value;
        }

        /// <summary>
        /// Das Mandatsdatum
        /// </summary>
        public DateTime MandatDateOfSignature
        {
            get => TransactionInformation.MandatDateOfSignature;
            set => TransactionInformation.MandatDateOfSignature = value;
        }

        /// <summary>
        /// Der einzuziehende Betrag (gerundet auf zwei Nachkommastellen)
        /// </summary>
        public Decimal InstructedAmount
        {
            get => TransactionInformation.InstructedAmount;
            // Rounds half away from zero: 10.005 becomes 10.01, -10.005 becomes -10.01 and 10.004
            // becomes 10.00.
            set => TransactionInformation.InstructedAmount = Math.Round(value, 2, MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// Die Währung in der die Lastschrift ausgeführt wird (z.B. EUR)
        /// </summary>
        public String CurrencyCode
        {
            get => TransactionInformation.CurrencyCode;
            set => TransactionInformation.CurrencyCode = value;
        }

        /// <summary>
        /// Ein freier Verwendungszweck der Lastschrift
        /// </summary>
        public String RemittanceInformation
        {
            get => TransactionInformation.RemittanceInformation;
            set => TransactionInformation.RemittanceInformation = value;
        }

        /// <summary>
        /// Der Lastschriftschuldner
        /// </summary>
        public String DebtorName
        {
            get => TransactionInformation.Debtor.Name;
            set => TransactionInformation.Debtor.Name = value;
        }

        /// <summary>
        /// Die BIC des Bankes
        /// </summary>
        public String BIC
        {
            get => TransactionInformation.DebtorAgent.BIC;
            set => TransactionInformation.DebtorAgent.BIC = value;
        }

        /// <summary>
        /// Die IBAN des Bankes
        /// </summary>
        public String IBAN
        {
            get => TransactionInformation.DebtorAccount.IBAN;
            set => TransactionInformation.DebtorAccount.IBAN = value;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Liefert alle Validierungsmeldungen der Lastschrifttransaktion zurück.
        /// </summary>
        public IEnumerable<SepaValidationMessage> GetValidationMessages()
        {
            // Messages from the underlying transaction come first, then the BIC rule. The sequence
            // is lazy, so nothing is checked until it is enumerated.
            foreach (SepaValidationMessage message in TransactionInformation.GetValidationMessages())
            {
                yield return message;
            }

            // A BIC is only required for a well-formed IBAN outside Germany. An empty or malformed
            // IBAN gives no message here.
            if (SepaHelper.IbanRequiresBic(IBAN) && !BIC.IsBic())
            {
                yield return SepaValidationMessage.CreateError($"Die IBAN {IBAN} erfordert zwingend eine BIC");
            }
        }

        #endregion
    }
}
