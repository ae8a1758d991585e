/*
 * Holds the GrpHdr data of a SEPA document: message id, creation time, initiating party,
 * transaction count and control sum. The two totals are internal and are assigned by the owning
 * document just before the XML is built, so ToXml only writes what it was given. Validation covers
 * the id and the creation time, then adds the initiating party's messages.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Linq;
using Vallalia.Common.Sepa.Utilities;

namespace Vallalia.Common.Sepa.Specification
{
    /// <summary>
    ///     Gruppenkopf eines SEPA-Dokuments
    /// </summary>
    public class SepaGroupHeader : ISepaValidator
    {
        public SepaGroupHeader()
        {
            InitiatingParty = new SepaInitiatingParty();
            GroupingCode = SepaGroupingCode.Mixed;
            // Defaults to the local time at construction; ToXml converts it to UTC when writing.
            CreationDateTime = DateTime.Now;
        }

        public string MessageId { get; set; }

        public SepaInitiatingParty InitiatingParty { get; }

        public SepaGroupingCode GroupingCode { get; set; }

        public DateTime CreationDateTime { get; set; }
        /// <summary>
        /// Stays 0 until SepaDirectDebit.GetXmlDocument assigns the sum of its blocks' control
        /// sums.
        /// </summary>
        internal decimal ControlSum { get; set; }
        
        /// <summary>
        ///     Anzahl der Transaktionen für den Gruppenkopf (dynamisch).
        /// </summary>
        internal int NumberOfTransactions { get; set; }

        public XElement ToXml(XNamespace none)
        {
            // MsgId goes through AsRestrictedIdentificationSepa1. CtrlSum is written with two
            // decimals in invariant culture, so 50 becomes "50.00". An initiating party without a
            // name returns null, and XElement then leaves InitgPty out.
            return new XElement(none + "GrpHdr",
                new XElement(none + "MsgId", MessageId.AsRestrictedIdentificationSepa1()),
                new XElement(none + "CreDtTm", XmlConvert.ToString(CreationDateTime, XmlDateTimeSerializationMode.Utc)),
                new XElement(none + "NbOfTxs", NumberOfTransactions),
                new XElement(none + "CtrlSum", ControlSum.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)),
                InitiatingParty.ToXml(none));
        }

        public IEnumerable<SepaValidationMessage> GetValidationMessages()
        {
            if (string.IsNullOrWhiteSpace(MessageId))
            {
                yield return SepaValidationMessage.CreateError("Es muss eine eindeutige Kennung für die SEPA-Lastschrift/Überweisung angegeben werden.");
            }
            else if (MessageId.Length > 35)
            {
                yield return
                    SepaValidationMessage.CreateWarning(
                        "Die eindeutige Kennung für die SEPA-Lastschrift/Überweisung ist länger als 35 Zeichen und wird abgeschnitten.");
            }

            // Reached only when a caller sets MinValue, because the constructor always fills in
            // the current time.
            if (CreationDateTime == DateTime.MinValue)
            {
                yield return
                    SepaValidationMessage.CreateError(
                        "Es wurde kein gültiges Erzeugungsdatum für die SEPA-Lastschrift/Überweisung angegeben.");
            }

            foreach (var validationMessage in InitiatingParty.GetValidationMessages())
            {
                yield return validationMessage;
            }
        }
    }
}
