/*
 * Builds and reads an ISO 20022 pain.008.001.02 customer direct debit initiation document, which
 * holds one group header and a list of payment information blocks. GetXmlDocument gathers
 * validation messages from the whole object tree and refuses to build if any of them is an error.
 * It then fills the header's transaction count and control sum from the blocks, so the header
 * matches what is written. ImportXmlDocument works the other way: it validates the XML first and
 * then fills a new instance from the GrpHdr and PmtInf elements.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Vallalia.Common.OsTools.Text;
using Vallalia.Common.Sepa.Utilities;

namespace Vallalia.Common.Sepa.Specification
{
    public class SepaDirectDebit : SepaPaymentTypeBase
    {
        public SepaDirectDebit()
        {
            PaymentInformations = new List<SepaDirectDebitPaymentInfo>();
        }

        /// <summary>
        /// Starts empty. At least one entry is needed, because GetValidationMessages reports an
        /// error for an empty list, and that error blocks GetXmlDocument.
        /// </summary>
        public List<SepaDirectDebitPaymentInfo> PaymentInformations { get; }

        protected static string XmlNamespace => "urn:iso:std:iso:20022:tech:xsd:pain.008.001.02";

        protected static string XmlSchemaLocation
        {
            get { return XmlNamespace + " pain.008.001.02.xsd"; }
        }

        public override XDocument GetXmlDocument()
        {
            var validationMessages = GetValidationMessages().ToList();
            if (validationMessages.Any(x => x.Level == SepaValidationMessageLevel.Error))
            {
                throw new SepaValidationException(validationMessages);
            }

            // Both totals are recomputed on every call from the current blocks. For example, two
            // blocks with 3 and 2 transactions and control sums of 30.00 and 20.00 give a header
            // with NbOfTxs 5 and CtrlSum 50.00.
            GroupHeader.NumberOfTransactions = PaymentInformations.Sum(x => x.NumberOfTransactions);
            GroupHeader.ControlSum = PaymentInformations.Sum(x => x.ControlSum);

            // Every element is created in the pain.008 namespace. The xsi namespace is declared
            // only to carry the schemaLocation attribute.
            XNamespace none = XmlNamespace;
            XNamespace xsi = "http://www.w3.org/2001/XMLSchema-instance";
            var doc = new XDocument { Declaration = new XDeclaration("1.0", "UTF-8", null) };
            var root = new XElement(none + "Document",
                new XAttribute(XNamespace.Xmlns + "xsi", xsi.NamespaceName),
                new XAttribute(xsi + "schemaLocation", XmlSchemaLocation),
                new XElement(none + "CstmrDrctDbtInitn",
                    GroupHeader.ToXml(none),
                    PaymentInformations.Select(x => x.ToXml(none)).ToArray()));
            doc.Add(root);
            return doc;
        }

        public static SepaDirectDebit ImportXmlDocument(XDocument document)
        {
            try
            {
                var validationMessages = SepaHelper.ValidateSepaXml(document, SepaType.Lastschrift).ToList();
                if (validationMessages.Any(x => x.Level == SepaValidationMessageLevel.Error))
                {
                    throw new SepaValidationException("Es sind Fehler bei der Validierung der XML-Struktur für den Import aufgetreten.", validationMessages);
                }

                XNamespace none = XmlNamespace;
                // Single throws if the document holds zero CstmrDrctDbtInitn elements or more than
                // one; that exception is wrapped below as a SepaException.
                var documentElement = document.Descendants(none + "CstmrDrctDbtInitn").Single();
                var paymentInformation = new SepaDirectDebit();
                SepaXmlImportHelper.ParseXml(paymentInformation.GroupHeader, documentElement.Element(none + "GrpHdr"), none);

                // Descendants finds PmtInf elements at any depth below the initiation element and
                // returns them in document order, which becomes the list order.
                foreach (var eleme in documentElement.Descendants(none + "PmtInf"))
                {
                    paymentInformation.PaymentInformations.Add(SepaXmlImportHelper.ToDirectDebitPaymentInfo(eleme, none));
                }

                return paymentInformation;
            }
            catch (SepaException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw new SepaException("Es ist ein Fehler beim Import einer SEPA-Datei aufgetreten.", ex);
            }
        }

        public override IEnumerable<SepaValidationMessage> GetValidationMessages()
        {
            // The empty-list error is yielded first. The header messages from the base class
            // follow, then each block's messages in list order.
            if (PaymentInformations.Count == 0)
            {
                yield return SepaValidationMessage.CreateError("Es wurden keine Sammler angelegt.");
            }

            foreach (var validationMessage in base.GetValidationMessages())
            {
                yield return validationMessage;
            }

            foreach (var validationMessage in PaymentInformations.SelectMany(x => x.GetValidationMessages()))
            {
                yield return validationMessage;
            }
        }
    }
}
