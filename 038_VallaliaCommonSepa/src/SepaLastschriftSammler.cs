using System;
using System.Collections.Generic;
using System.Linq;
using Vallalia.Common.OsTools.Text;
using Vallalia.Common.Sepa.Specification;

namespace Vallalia.Common.Sepa
{
    /// <summary>
    /// Die Klasse verwaltet einen Zahlungssatz innerhalb einer Lastschriftaufgabe.
    /// </summary>
    public class SepaLastschriftSammler : ISepaValidator, IEqualityComparer<SepaLastschriftSammler>
    {
        #region Konstruktoren

        /// <summary>
        /// Erzeugt ein SepaLastschriftSammler-Objekt.
        /// </summary>
        public SepaLastschriftSammler()
        {
            PaymentInfo = new SepaDirectDebitPaymentInfo();
            Payments = new List<SepaLastschriftTransaktion>();
        }

        /// <summary>
        /// Erzeugt aus einem bestehenden SepaDirectDebitPaymentInfo-Objekt ein SepaLastschriftSammler-Objekt.
        /// </summary>
        /// <param name="paymentInfo">ein gültiges SepaDirectDebitPaymentInfo-Objekt</param>
        internal SepaLastschriftSammler(SepaDirectDebitPaymentInfo paymentInfo) : this()
        {
            // Replaces the empty payment info made by the default constructor. The this() call is
            // still needed because it creates the Payments list.
            PaymentInfo = paymentInfo ?? throw new ArgumentNullException(nameof(paymentInfo));

            // One wrapper per imported transaction, in file order, so both lists start out
            // matching.
            foreach (SepaDirectDebitTransactionInformation transaction in paymentInfo.TransactionInformations)
            {
                Payments.Add(new SepaLastschriftTransaktion(transaction));
            }
        }

        #endregion

        #region Properties und private fields

        /// <summary>
        /// Das gekapselte SepaDirectDebitPaymentInfo-Objekt
        /// </summary>
        protected internal SepaDirectDebitPaymentInfo PaymentInfo { get; set; }

        /// <summary>
        /// Bank-Identifier-Code (BIC) des Lastschriftempfängers.
        /// </summary>
        public String BIC
        {
            get => PaymentInfo.CreditorAgent.BIC;
            set => PaymentInfo.CreditorAgent.BIC = value;
        }

        /// <summary>
        /// Das Konto des Lastschriftempfängers.
        /// </summary>
        public String IBAN
        {
            get => PaymentInfo.CreditorAccount.IBAN;
            set => PaymentInfo.CreditorAccount.IBAN = value;
        }

        /// <summary>
        /// Der Lastschriftempfänger
        /// </summary>
        public String CreditorName
        {
            get => PaymentInfo.Creditor.Name;
            set => PaymentInfo.Creditor.Name = value;
        }

        /// <summary>
        /// Gläubigeridentifikation
        /// </summary>
        public String CreditorIdentifier
        {
            get => PaymentInfo.CreditorSchemeIdentification;
            set => PaymentInfo.CreditorSchemeIdentification = value;
        }

        /// <summary>
        /// Art der Zahlungssequenz
        /// </summary>
        public SepaPaymentSequenceType PaymentSequenceType
        {
            get => PaymentInfo.PaymentSequenceType;
            set => PaymentInfo.PaymentSequenceType = value;
        }

        /// <summary>
        /// Fälligkeitsdatum des Lastschriftempfängers.
        /// </summary>
        public DateTime RequestedCollectionDate
        {
            get => PaymentInfo.RequestedCollectionDate;
            set => PaymentInfo.RequestedCollectionDate = value;
        }

        /// <summary>
        /// Zahlungsweise (CORE, B2B).
        /// </summary>
        public SepaLocalInstrument LocalInstrumentCode
        {
            get => PaymentInfo.LocalInstrumentCode;
            set => PaymentInfo.LocalInstrumentCode = value;
        }

        /// <summary>
        /// Sammelbuchungsindikator
        /// </summary>
        public Boolean? BatchBooking
        {
            get => PaymentInfo.BatchBooking;
            set => PaymentInfo.BatchBooking = value;
        }

        /// <summary>
        /// Liste aller Transaktionen des Sammlers.
        /// </summary>
        protected List<SepaLastschriftTransaktion> Payments { get; set; }

        #endregion

        #region Public methods

        /// <summary>
        /// Holt Validierungsmeldungen der SEPA-Lastschrift ab.
        /// </summary>
        public IEnumerable<SepaValidationMessage> GetValidationMessages()
        {
            foreach (SepaValidationMessage message in PaymentInfo.GetValidationMessages())
            {
                yield return message;
            }

            // Runs after the payment info messages. A BIC is only required for a valid IBAN that
            // does not start with "DE".
            if (SepaHelper.IbanRequiresBic(IBAN) && !BIC.IsBic())
            {
                yield return SepaValidationMessage.CreateError($"Die IBAN {IBAN} erfordert zwingend eine BIC");
            }
        }

        /// <summary>
        /// Holt alle Transaktionen des SepaLastschriftSammlers ab.
        /// </summary>
        public IEnumerable<SepaLastschriftTransaktion> GetPayments()
        {
            return Payments.AsEnumerable();
        }

        /// <summary>
        /// Erzeugt eine neue Zahlung (SepaLastschriftTransaktion)
        /// </summary>
        /// <param name="mandatId">Mandatsreferenz</param>
        /// <param name="mandatDateOfSignature">Erzeugungsdatum des Mandates</param>
        /// <param name="bic">BIC des Bankes des Lastschriftkunden</param>
        /// <param name="iban">IBAN des Lastschriftkundens</param>
        /// <param name="debtorName">Name</param>
        /// <param name="instructedAmount">Betrag (gerundet auf zwei Nachkommastellen)</param>
        /// <param name="currencyCode">Waehrung (z.B. EUR)</param>
        /// <param name="remittanceInformation">Ein freier Verwendungszweck</param>
        public SepaLastschriftTransaktion CreatePayment(String mandatId, DateTime mandatDateOfSignature, String bic,
            String iban,
            String debtorName, decimal instructedAmount, String currencyCode = "EUR", String remittanceInformation = null)
        {
            // Only the mandate id is checked for null here.
            if (mandatId == null)
            {
                throw new ArgumentNullException(nameof(mandatId));
            }

            SepaLastschriftTransaktion transaction = new SepaLastschriftTransaktion
            {
                MandatId = mandatId,
                MandatDateOfSignature = mandatDateOfSignature,
                BIC = bic.ReplaceSpaces(),
                IBAN = iban.ReplaceSpaces(),
                DebtorName = debtorName,
                InstructedAmount = instructedAmount,
                CurrencyCode = currencyCode,
                RemittanceInformation = remittanceInformation
            };

            // Adding to both lists is what makes the transaction appear in the generated XML.
            AddTransaktion(transaction);

            return transaction;
        }

        /// <summary>
        /// Fügt dem SepaLastschriftSammler eine neue SepaLastschriftTransaktion hinzu.
        /// </summary>
        /// <param name="payment">Eine gültige SepaLastschriftTransaktion</param>
        public void AddTransaktion(SepaLastschriftTransaktion payment)
        {
            if (payment == null)
            {
                throw new ArgumentNullException(nameof(payment));
            }

            // Both lists are appended in the same order. There is no duplicate check, so adding
            // the same transaction twice gives two entries in each list.
            Payments.Add(payment);
            PaymentInfo.TransactionInformations.Add(payment.TransactionInformation);
        }

        /// <summary>
        /// Entfernt eine vorhandene SepaLastschriftTransaktion aus dem SepaLastschriftSammler.
        /// </summary>
        /// <param name="payment">Eine gültige SepaLastschriftTransaktion</param>
        public void RemoveTransaktion(SepaLastschriftTransaktion payment)
        {
            if (payment == null)
            {
                throw new ArgumentNullException(nameof(payment));
            }

            // Each list is handled on its own. A transaction missing from either list is not an
            // error.
            if (Payments.Contains(payment))
            {
                Payments.Remove(payment);
            }

            if (PaymentInfo.TransactionInformations.Contains(payment.TransactionInformation))
            {
                PaymentInfo.TransactionInformations.Remove(payment.TransactionInformation);
            }
        }

        #endregion

        #region Implementation of interace IEqualityComparer<in SepaLastschriftSammler>

        /// <summary>
        /// Vergleicht zwei SepaLastschriftSammler-Objekt miteinander.
        /// </summary>
        /// <param name="x">Das erste SepaLastschriftSammler-Objekt</param>
        /// <param name="y">Das zweite SepaLastschriftSammler-Objekt</param>
        /// <returns>True wenn die Objekte gleich sind, sonst false</returns>
        public bool Equals(SepaLastschriftSammler x, SepaLastschriftSammler y)
        {
            // A null on either side gives false, even when both are null.
            if (x == null || y == null)
            {
                return false;
            }

            // Only the calendar day counts, so collections at 08:00 and 17:00 on the same day are
            // equal. Names, BIC, IBAN and creditor identifier ignore case.
            Boolean equal = String.Equals(x.CreditorName, y.CreditorName,
                                StringComparison.InvariantCultureIgnoreCase) &&
                            String.Equals(x.BIC, y.BIC, StringComparison.InvariantCultureIgnoreCase) &&
                            String.Equals(x.IBAN, y.IBAN, StringComparison.InvariantCultureIgnoreCase) &&
                            String.Equals(x.CreditorIdentifier, y.CreditorIdentifier,
                                StringComparison.InvariantCultureIgnoreCase) &&
                            x.PaymentSequenceType == y.PaymentSequenceType &&
                            x.RequestedCollectionDate.Date == y.RequestedCollectionDate.Date;

            return equal;
        }

        /// <summary>
        /// Erzeugt einen Hashcode aus den vorhanden SepaLastschriftSammler-Objektes.
        /// </summary>
        public int GetHashCode(SepaLastschriftSammler obj)
        {
            if (obj == null)
            {
                return 0;
            }

            // Treating null as empty and uppercasing mirror the case-insensitive Equals, so
            // objects that compare equal get the same hash. XOR means swapped values give the same
            // hash, which only affects how evenly values spread.
            int hash = (obj.CreditorName ?? String.Empty).ToUpperInvariant().GetHashCode() ^
                       (obj.BIC ?? String.Empty).ToUpperInvariant().GetHashCode() ^
                       (obj.IBAN ?? String.Empty).ToUpperInvariant().GetHashCode() ^
                       (obj.CreditorIdentifier ?? String.Empty).ToUpperInvariant().GetHashCode() ^
                       obj.PaymentSequenceType.GetHashCode() ^ obj.RequestedCollectionDate.Date.GetHashCode();

            return hash;
        }

        #endregion
    }
}
