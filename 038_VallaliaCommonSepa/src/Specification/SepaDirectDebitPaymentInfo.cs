/*
 * Describes one collection block (PmtInf) of a direct debit: creditor data, collection date,
 * sequence type, local instrument, and the transactions collected under them. ToXml writes the
 * block with its transaction count and control sum derived live from TransactionInformations, so
 * these figures always match the transactions written. GetValidationMessages checks the block's
 * own fields and then chains the messages of the creditor, the account, the agent and each
 * transaction. SepaDirectDebit folds these into its document-wide check.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Vallalia.Common.Sepa.Utilities;

namespace Vallalia.Common.Sepa.Specification
{
    public class SepaDirectDebitPaymentInfo : ISepaValidator
    {
        /// <summary>
        /// With these defaults a new block is a one-off CORE collection with no transactions.
        /// </summary>
        public SepaDirectDebitPaymentInfo()
        {
            Creditor = new SepaCreditor();
            CreditorAgent = new SepaCreditorAgent(true);
            CreditorAccount = new SepaCreditorAccount();
            TransactionInformations = new List<SepaDirectDebitTransactionInformation>();
            PaymentSequenceType = SepaPaymentSequenceType.OnlyOnce;
            LocalInstrumentCode = SepaLocalInstrument.Core;
        }

        public string PaymentInformationIdentification { get; set; }

        /// <summary>
        /// Stays DateTime.MinValue until set, and validation reports that value as a date in the
        /// past.
        /// </summary>
        public DateTime RequestedCollectionDate { get; set; }

        public SepaPaymentSequenceType PaymentSequenceType { get; set; }

        public SepaLocalInstrument LocalInstrumentCode { get; set; }
        public string CreditorSchemeIdentification { get; set; }

        /// <summary>
        /// Summed afresh on each read. For example, amounts of 12.50 and 7.25 give 19.75, which
        /// ToXml writes as "19.75" in invariant culture.
        /// </summary>
        internal decimal ControlSum => TransactionInformations.Sum(x => x.InstructedAmount);
        /// <summary>
        /// Null leaves out BtchBookg entirely; true or false is written as the lowercase literal.
        /// </summary>
        public bool? BatchBooking { get; set; }

        /// <summary>
        ///     Anzahl der Transaktionen für den Gruppenkopf (dynamisch).
        /// </summary>
        internal int NumberOfTransactions => TransactionInformations.Count;

        public SepaCreditor Creditor { get; }
        public SepaCreditorAccount CreditorAccount { get; }
        public SepaCreditorAgent CreditorAgent { get; }
        public List<SepaDirectDebitTransactionInformation> TransactionInformations { get; }

        public XElement ToXml(XNamespace none)
        {
            // Children are added in the order shown, and any null child, such as BtchBookg without
            // a value, is skipped by XElement. PmtMtd DD, ChrgBr SLEV and both SEPA codes are
            // fixed. The collection date is written as date only, in yyyy-MM-dd with invariant
            // culture, so local date formats cannot reach the XML.
            return new XElement(none + "PmtInf",
                new XElement(none + "PmtInfId", PaymentInformationIdentification.AsRestrictedIdentificationSepa1()),
                new XElement(none + "PmtMtd", "DD"),
                BatchBooking.HasValue ? new XElement(none + "BtchBookg", BatchBooking.Value == true ? "true" : "false") : null,
                new XElement(none + "NbOfTxs", NumberOfTransactions),
                new XElement(none + "CtrlSum", ControlSum.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)),
                new XElement(none + "PmtTpInf",
                    new XElement(none + "SvcLvl",
                        new XElement(none + "Cd", "SEPA")),
                    new XElement(none + "LclInstrm",
                        new XElement(none + "Cd", LocalInstrumentCode.GetCode())),
                    new XElement(none + "SeqTp", PaymentSequenceType.GetTypeName())),
                new XElement(none + "ReqdColltnDt", RequestedCollectionDate.ToString("yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture)),
                Creditor.ToXml(none),
                CreditorAccount.ToXml(none),
                CreditorAgent.ToXml(none),
                new XElement(none + "ChrgBr", "SLEV"),
                new XElement(none + "CdtrSchmeId",
                    new XElement(none + "Id",
                        new XElement(none + "PrvtId",
                            new XElement(none + "Othr",
                                SepaHelper.AsNoneEmptyXElement(CreditorSchemeIdentification, none + "Id"),
                                new XElement(none + "SchmeNm",
                                    new XElement(none + "Prtry", "SEPA")))))),
                TransactionInformations.Select(x => x.ToXml(none)).ToArray());
        }

        public IEnumerable<SepaValidationMessage> GetValidationMessages()
        {
            if (string.IsNullOrWhiteSpace(PaymentInformationIdentification))
            {
                yield return SepaValidationMessage.CreateError("Es ist zwingend eine Referenz zur eindeutigen Identifizierung des Sammlers notwendig.");
            }

            // Compared with today's local date at midnight. Any time of day today passes, while
            // any moment yesterday is an error.
            if (RequestedCollectionDate < DateTime.Today)
            {
                yield return SepaValidationMessage.CreateError($"Das Fälligkeitsdatum für die Lastschrift ist ungültig: {RequestedCollectionDate:d}");
            }

            // This is only informational. If today is the 1st, a date-only value on the 16th
            // passes without a note and the 17th triggers this message.
            if (RequestedCollectionDate > DateTime.Today.AddDays(15))
            {
                yield return SepaValidationMessage.CreateInformation("Bitte beachten Sie, dass Banken nicht zur Verarbeitung von Lastschriften verpflichtet sind, dessen Ausführdatum mehr als 15 Tage nach dem Datum der Einreichung liegt.");
            }

            if (TransactionInformations.Count == 0)
            {
                yield return SepaValidationMessage.CreateError("Der Sammler muss mindestens eine Transaktion enthalten.");
            }

            if (LocalInstrumentCode == SepaLocalInstrument.NotDefined)
            {
                yield return SepaValidationMessage.CreateError("Es muss ein gültiges Sepa-Lastschriftverfahren definiert sein, z.B. CORE, B2B.");
            }

            if (PaymentSequenceType == SepaPaymentSequenceType.NotDefined)
            {
                yield return SepaValidationMessage.CreateError("Es muss eine gültige Art der Lastschrift definiert sein, z.B. Erst-, Folge-, Einmal- bzw. letztmalige Lastschrift.");
            }

            // An empty identifier is not reported here. In that case ToXml leaves the Id element
            // to SepaHelper.AsNoneEmptyXElement.
            if (!string.IsNullOrWhiteSpace(CreditorSchemeIdentification))
            {
                if (CreditorSchemeIdentification.Length > 35)
                {
                    yield return SepaValidationMessage.CreateError("Die Gläubiger-Identifikationsnummer darf maximal 35 Zeichen lang sein.");
                }

                // The identifier must come back unchanged from AsRestrictedPersonIdentifierSepa,
                // so any character that helper would alter or drop is an error.
                if (CreditorSchemeIdentification != CreditorSchemeIdentification.AsRestrictedPersonIdentifierSepa())
                {
                    yield return SepaValidationMessage.CreateError("Die Gläubiger-Identifikationsnummer enthält nicht zulässige Zeichen.");
                }
            }

            // Nested messages follow the block's own messages, in this order: creditor, account,
            // agent, then each transaction in list order.
            foreach (var validationMessage in Creditor.GetValidationMessages())
            {
                yield return validationMessage;
            }

            foreach (var validationMessage in CreditorAccount.GetValidationMessages())
            {
                yield return validationMessage;
            }

            foreach (var validationMessage in CreditorAgent.GetValidationMessages())
            {
                yield return validationMessage;
            }

            foreach (var validationMessage in TransactionInformations.SelectMany(x => x.GetValidationMessages()))
            {
                yield return validationMessage;
            }
        }
    }
}
