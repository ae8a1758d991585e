/*
 * Builds and reads a pain.001.001.03 credit-transfer document. Export first collects validation
 * messages from this object, its base and every collector, and stops on any error. It then fills
 * the group header's totals from the collectors and serializes the header and the collectors under
 * one root. Import checks the XML with SepaHelper, then hands the header and each PmtInf element
 * to SepaXmlImportHelper to rebuild the object graph. In both directions only Error-level messages
 * block; warnings and information pass.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Vallalia.Common.OsTools.Text;
using Vallalia.Common.Sepa.Utilities;

namespace Vallalia.Common.Sepa.Specification
{
    /// <summary>
    /// Repräsentiert eine Überweisung.
    /// </summary>
    public class SepaCreditTransfer : SepaPaymentTypeBase
    {
        /// <summary>
        /// The list is created once and the property has only a getter, so callers add collectors
        /// to this list rather than replace it.
        /// </summary>
        public SepaCreditTransfer()
        {
            PaymentInformations = new List<SepaCreditTransferPaymentInfo>();
        }
        
        protected static string XmlNamespace => "urn:iso:std:iso:20022:tech:xsd:pain.001.001.03";

        protected static string XmlSchemaLocation => XmlNamespace + " pain.001.001.03.xsd";

        public List<SepaCreditTransferPaymentInfo> PaymentInformations { get; }
        
        public override XDocument GetXmlDocument()
        {
            // ToList runs the lazy validator once, so the Any check and the exception see the same
            // messages.
            var validationMessages = GetValidationMessages().ToList();

            if (validationMessages.Any(x => x.Level == SepaValidationMessageLevel.Error))
                throw new SepaValidationException(validationMessages);

            // Totals are derived here, after validation, rather than kept in sync: collectors with
            // 2 and 3 transactions and control sums 10.00 and 5.50 give 5 transactions and 15.50.
            GroupHeader.NumberOfTransactions = PaymentInformations.Sum(x => x.NumberOfTransactions);
            GroupHeader.ControlSum = PaymentInformations.Sum(x => x.ControlSum);

            // Elements are created in this namespace without a prefix, making it the document's
            // default namespace; only xsi gets a prefix.
            XNamespace none = XmlNamespace;
            XNamespace xsi = XNamespace.Get("http://www.w3.org/2001/XMLSchema-instance");

            var document = new XDocument {Declaration = new XDeclaration("1.0", "UTF-8", null)};

            var root = new XElement(none + "Document",
                new XAttribute(XNamespace.Xmlns + "xsi", xsi.NamespaceName),
                new XAttribute(xsi + "schemaLocation", XmlSchemaLocation),
                new XElement(none + "CstmrCdtTrfInitn",
                    GroupHeader.ToXml(none),
                    PaymentInformations.Select(x => x.ToXml(none)).ToArray()
                )
            );

            document.Add(root);

            return document;
        }

        public static SepaCreditTransfer ImportXmlDocument(XDocument document)
        {
            try
            {
                var validationMessages = SepaHelper.ValidateSepaXml(document, SepaType.Ueberweisung).ToList();

                if (validationMessages.Any(x => x.Level == SepaValidationMessageLevel.Error))
                    throw new SepaValidationException("Es sind Fehler bei der Validierung der XML-Struktur für den Import aufgetreten.", validationMessages);

                XNamespace none = XmlNamespace;
                // Single throws if the element is absent or repeated, and that exception is
                // wrapped below as a SepaException.
                var customerCreditTransferInitiation = document.Descendants(none + "CstmrCdtTrfInitn").Single();

                var data = new SepaCreditTransfer();

                SepaXmlImportHelper.ParseXml(data.GroupHeader, customerCreditTransferInitiation.Element(none + "GrpHdr"),
                    none);

                foreach (var paymentInformation in customerCreditTransferInitiation.Descendants(none + "PmtInf"))
                    data.PaymentInformations.Add(SepaXmlImportHelper.ToCreditTransferPaymentInfo(paymentInformation,
                        none));

                return data;
            }
            catch (SepaException)
            {
                // A SepaException passes through unchanged so it is not wrapped twice; any other
                // failure becomes a SepaException with the original as inner exception.
                throw;
            }
            catch (Exception exception)
            {
                throw new SepaException("Es ist ein Fehler beim Import einer SEPA-Datei aufgetreten.", exception);
            }
        }

        public override IEnumerable<SepaValidationMessage> GetValidationMessages()
        {
            // An empty list is an error, but enumeration continues so the caller also receives
            // every other message.
            if (PaymentInformations.Count == 0)
                yield return SepaValidationMessage.CreateError("Es wurden keine Sammler angelegt.");

            foreach (var validationMessage in base.GetValidationMessages())
                yield return validationMessage;


            foreach (var x in PaymentInformations)
            foreach (var validationMessage in x.GetValidationMessages())
                yield return validationMessage;
        }
    }
}
