using System;
using System.Collections.Generic;
using System.Linq;
using Vallalia.Common.OsTools.Text;
using Vallalia.Common.Sepa.Specification;

namespace Vallalia.Common.Sepa
{
    /// <summary>
    /// Die Klasse verwaltet einen Zahlungssatz innerhalb einer Überweisungsaufgabe.
    /// </summary>
    public class SepaUeberweisungSammler : ISepaValidator, IEqualityComparer<SepaUeberweisungSammler>
    {
        #region Constructors

        /// <summary>
        /// Erzeugt ein SepaUeberweisungSammler.
        /// </summary>
        public SepaUeberweisungSammler()
        {
            PaymentInfo = new SepaCreditTransferPaymentInfo();
            Payments = new List<SepaUeberweisungTransaktion>();
        }

        /// <summary>
        /// Erzeugt aus einem bestehenden SepaCreditTransferPaymentInfo-Objekt ein SepaUeberweisungSammler-Objekt.
        /// </summary>
        /// <param name="paymentInfo">Das erzeugt und bestehende SepaCreditTransferPaymentInfo-Objekt</param>
        internal SepaUeberweisungSammler(SepaCreditTransferPaymentInfo paymentInfo) : this()
        {
            // Replaces the empty payment info from the default constructor. this() still supplies
            // the Payments list.
            PaymentInfo = paymentInfo ?? throw new ArgumentNullException(nameof(paymentInfo));

            // One wrapper per imported transaction, in file order.
            foreach (SepaCreditTransferTransactionInformation transaction in paymentInfo.TransactionInformations)
            {
                Payments.Add(new SepaUeberweisungTransaktion(transaction));
            }
        }

        #endregion

        #region Properties and private properties

        /// <summary>
        /// Das gekapselte SepaCreditTransferPaymentInfo-Objekt
        /// </summary>
        protected internal SepaCreditTransferPaymentInfo PaymentInfo { get; set; }

        /// <summary>
        /// Bank-Identifier-Code (BIC) des Auftraggebers.
        /// </summary>
        public String BIC
        {
            get => PaymentInfo.DebtorAgent.BIC;
            set => PaymentInfo.DebtorAgent.BIC = value;
        }

        /// <summary>
        /// Das Konto des Auftraggebers.
        /// </summary>
        public String IBAN
        {
            get => PaymentInfo.DebtorAccount.IBAN;
            set => PaymentInfo.DebtorAccount.IBAN = value;
        }

        /// <summary>
        /// Der Auftraggeber der Überweisung
        /// </summary>
        public String DebtorName
        {
            get => PaymentInfo.Debtor.Name;
            set => PaymentInfo.Debtor.Name = value;
        }

        /// <summary>
        /// Ausführungsdatum der Überweisung.
        /// </summary>
        public DateTime RequestedExecutionDate
        {
            get => PaymentInfo.RequestedExecutionDate;
            set => PaymentInfo.RequestedExecutionDate = value;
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
        protected List<SepaUeberweisungTransaktion> Payments { get; set; }

        #endregion

        #region Public Methods

        /// <summary>
        /// Liefert alle Validierungsmeldungen des SEPA-Überweisungssammlers zurück.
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
        /// Holt alle Transaktionen des SepaUeberweisungSammlers ab.
        /// </summary>
        public IEnumerable<SepaUeberweisungTransaktion> GetPayments()
        {
            return Payments.AsEnumerable();
        }

        /// <summary>
        /// Erzeugt eine neue SepaUeberweisungTransaktion im Sammler.
        /// </summary>
        /// <param name="bic">BIC des Bankes des Gegenkontos</param>
        /// <param name="iban">IBAN des Gegenkontos</param>
        /// <param name="debtorName">Name des Zahlungsempfängers</param>
        /// <param name="instructedAmount">Betrag (gerundet auf zwei Nachkommastellen)</param>
        /// <param name="currencyCode">Waehrung (z.B. EUR)</param>
        /// <param name="remittanceInformation">Ein freier Verwendungszweck</param>
        public SepaUeberweisungTransaktion CreatePayment(String bic, String iban, String debtorName,
            decimal instructedAmount,
            String currencyCode = "EUR", String remittanceInformation = null)
        {
            SepaUeberweisungTransaktion transaction = new SepaUeberweisungTransaktion
            {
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
        /// Fügt dem SepaUeberweisungSammler eine neue SepaUeberweisungTransaktion hinzu.
        /// </summary>
        /// <param name="payment">Eine gültige SepaUeberweisungTransaktion</param>
        public void AddTransaktion(SepaUeberweisungTransaktion payment)
        {
            if (payment == null)
            {
                throw new ArgumentNullException(nameof(payment));
            }

            // Both lists are appended together. There is no duplicate check, so the same
            // transaction added twice appears twice.
            Payments.Add(payment);
            PaymentInfo.TransactionInformations.Add(payment.TransactionInformation);
        }

        /// <summary>
        /// Entfernt eine vorhandene SepaUeberweisungTransaktion aus dem SepaUeberweisungSammler.
        /// </summary>
        /// <param name="payment">Eine gültige SepaUeberweisungTransaktion</param>
        public void RemoveTransaktion(SepaUeberweisungTransaktion payment)
        {
            if (payment == null)
            {
                throw new ArgumentNullException(nameof(payment));
            }

            // Each list is handled on its own. A missing entry is not an error.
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

        #region Implementation of Interface IEqalityComparer<in SepaUeberweisungSammler>

        /// <summary>
        /// Vergleicht zwei SepaUeberweisungSammler-Objekte miteinander.
        /// </summary>
        /// <param name="x">Das erste SepaUeberweisungSammler-Objekt</param>
        /// <param name="y">Das zweite SepaUeberweisungSammler-Objekt</param>
        /// <returns>True wenn die Objekte gleich sind, sonst false</returns>
        public bool Equals(SepaUeberweisungSammler x, SepaUeberweisungSammler y)
        {
            // A null on either side gives false, even when both are null.
            if (x == null || y == null)
            {
                return false;
            }

            // Only the calendar day of execution counts, and names, BIC and IBAN ignore case. A
            // collector with payments due at 08:00 and one due at 17:00 on the same day are the
            // same collector.
            Boolean equal = String.Equals(x.DebtorName, y.DebtorName, StringComparison.InvariantCultureIgnoreCase) &&
                            String.Equals(x.BIC, y.BIC, StringComparison.InvariantCultureIgnoreCase) &&
                            String.Equals(x.IBAN, y.IBAN, StringComparison.InvariantCultureIgnoreCase) &&
                            x.RequestedExecutionDate.Date == y.RequestedExecutionDate.Date;

            return equal;
        }

        /// <summary>
        /// Erzeugt einen Hashcode aus den vorhanden SepaUeberweisungSammler-Objektes.
        /// </summary>
        public int GetHashCode(SepaUeberweisungSammler obj)
        {
            if (obj == null)
            {
                return 0;
            }

            // Null becomes empty and text is uppercased to agree with the case-insensitive Equals,
            // so equal objects hash the same.
            Int32 hash = (obj.DebtorName ?? String.Empty).ToUpperInvariant().GetHashCode() ^
                         (obj.BIC ?? String.Empty).ToUpperInvariant().GetHashCode() ^
                         (obj.IBAN ?? String.Empty).ToUpperInvariant().GetHashCode() ^
                         obj.RequestedExecutionDate.Date.GetHashCode();

            return hash;
        }

        #endregion
    }
}
