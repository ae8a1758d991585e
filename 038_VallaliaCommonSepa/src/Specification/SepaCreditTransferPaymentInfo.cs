/*
 * Serializes and validates one collector of a credit transfer: debtor, debtor account, debtor bank
 * and a list of transactions. Count and control sum are computed from the transactions on each
 * access, so they cannot drift from the list. SepaCreditTransfer reads them to fill the group
 * header. ToXml combines the children's own ToXml results into one PmtInf element.
 * GetValidationMessages chains its date and completeness checks with the messages of every child.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using Vallalia.Common.OsTools.Text;
using Vallalia.Common.Sepa.Utilities;

namespace Vallalia.Common.Sepa.Specification
{
    /// <summary>
    /// Informationen zu einem Sammler im Rahmen einer Überweisung. Serialisiert einen PmtInf-Block.
    /// </summary>
    public class SepaCreditTransferPaymentInfo : ISepaValidator
    {
        public SepaCreditTransferPaymentInfo()
        {
            Debtor = new SepaDebtor();
            DebtorAccount = new SepaDebtorAccount();
            // Passing true means the debtor bank element is always written, falling back to an
            // Othr/Id of NOTPROVIDED when no BIC is set.
            DebtorAgent = new SepaDebtorAgent(true);
            TransactionInformations = new List<SepaCreditTransferTransactionInformation>();
        }

        public string PaymentInformationIdentification { get; set; }

        /// <summary>
        /// Tag der Fälligkeit - nach deutschem Recht für Überweisungen der Tag des Eingangs.
        /// </summary>
        public DateTime RequestedExecutionDate { get; set; }

        /// <summary>
        /// Uses decimal, so 0.10 and 0.20 add to exactly 0.30; an empty list gives 0.
        /// </summary>
        internal decimal ControlSum => TransactionInformations.Sum(x => x.InstructedAmount);

        internal int NumberOfTransactions => TransactionInformations.Count;

        /// <summary>
        /// Gruppenbuchung, bedeutet bei einem Wert von false, dass Einzelbuchung gewünscht ist.
        /// </summary>
        public bool? BatchBooking { get; set; }

        /// <summary>
        /// Zahlungspflichtiger.
        /// </summary>
        public SepaDebtor Debtor { get; }

        /// <summary>
        /// Kontodaten des Zahlungspflichtigen.
        /// </summary>
        public SepaDebtorAccount DebtorAccount { get; }

        /// <summary>
        /// Bank des Zahlungspflichtigen.
        /// </summary>
        public SepaDebtorAgent DebtorAgent { get; }

        public List<SepaCreditTransferTransactionInformation> TransactionInformations { get; }

        /// <summary>
        /// Serialisiert PmtInf im Rahmen einer Überweisung.
        /// </summary>
        public XElement ToXml(XNamespace none)
        {
            // Children are emitted in a fixed sequence, and XML schema sequences make order
            // significant, so reordering these lines can make the file fail schema validation.
            return new XElement(none + "PmtInf",
                new XElement(none + "PmtInfId", PaymentInformationIdentification.AsRestrictedIdentificationSepa1()),
                new XElement(none + "PmtMtd", "TRF"),
                BatchBooking == null ? null : new XElement(none + "BtchBookg", BatchBooking == true ? "true" : "false"),
                new XElement(none + "NbOfTxs", NumberOfTransactions),
                new XElement(none + "CtrlSum", ControlSum.ToString("0.00", CultureInfo.InvariantCulture)),
                new XElement(none + "PmtTpInf", new XElement(none + "SvcLvl", new XElement(none + "Cd", "SEPA"))),
                new XElement(none + "ReqdExctnDt", RequestedExecutionDate.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture)),
                Debtor.ToXml(none),
                DebtorAccount.ToXml(none),
                DebtorAgent.ToXml(none),
                new XElement(none + "ChrgBr", "SLEV"),
                TransactionInformations.Select(x => x.ToXml(none)).ToArray()
            );
        }

        public IEnumerable<SepaValidationMessage> GetValidationMessages()
        {
            if (string.IsNullOrWhiteSpace(PaymentInformationIdentification))
                yield return SepaValidationMessage.CreateError("Es ist zwingend eine Referenz zur eindeutigen Identifizierung des Sammlers notwendig.");

            // Compares the full date and time with today's midnight, so any time on today's date
            // passes and only earlier days are errors.
            if (RequestedExecutionDate < DateTime.Today)
                yield return SepaValidationMessage.CreateError($"Das Fälligkeitsdatum für die Überweisung ist ungültig: {RequestedExecutionDate:d}");

            // Time of day counts here: with today as day D, D+15 at midnight yields no message,
            // but D+15 at noon does. The message is only informational and does not block export.
            if (RequestedExecutionDate > DateTime.Today.AddDays(15))
                yield return SepaValidationMessage.CreateInformation("Bitte beachten Sie, dass Banken nicht zur Verarbeitung von Überweisungen verpflichtet sind, dessen Ausführdatum mehr als 15 Tage nach dem Datum der Einreichung liegt.");

            if (TransactionInformations.Count == 0)
                yield return SepaValidationMessage.CreateError("Der Sammler muss mindestens eine Transaktion enthalten.");

            foreach (var validationMessage in Debtor.GetValidationMessages())
                yield return validationMessage;

            foreach (var validationMessage in DebtorAccount.GetValidationMessages())
                yield return validationMessage;

            foreach (var validationMessage in DebtorAgent.GetValidationMessages())
                yield return validationMessage;

            // Transactions are checked in list order after the debtor blocks, and each message is
            // passed on without saying which transaction it came from.
            foreach (var validationMessage in TransactionInformations.SelectMany(x => x.GetValidationMessages()))
                yield return validationMessage;
        }
    }
}
