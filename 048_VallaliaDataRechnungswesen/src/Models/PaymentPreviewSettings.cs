/*
 * Remembers the last bank, payment type and extended Skonto period of the payment preview and
 * stores them as a small SETTINGS XML document that CreateFromXml reads back.
 */
using System.Linq;
using System.Xml.Linq;
using Vallalia.Common.OsTools.Xml;
using Vallalia.Fibu.Payments.Sepa;

namespace Vallalia.Data.Rechnungswesen.Models
{
    public class PaymentPreviewSettings
    {
        public long LastUsedBankId { get; set; }
        public SepaPaymentType LastUsedPaymentType { get; set; }
        public int ExtendedSkontoPeriodInDays { get; set; }

        public static PaymentPreviewSettings CreateFromXml(string xml)
        {
            // Blank input and a document without a SETTINGS element both give null rather than
            // default settings; malformed XML makes Parse throw.
            if (string.IsNullOrWhiteSpace(xml))
                return null; // Nothing to do

            var doc = XDocument.Parse(xml);

            var nodeSettings = doc.Descendants("SETTINGS").FirstOrDefault();
            if (nodeSettings is null)
                return null;

            // Each child is read with 0 as the fallback argument, and the payment type is cast
            // from its stored int.
            return new PaymentPreviewSettings
            {
                LastUsedBankId = XmlHelper.ToLong(XmlHelper.ToChild(nodeSettings, "LASTUSEDBANKID"), 0L),
                LastUsedPaymentType =
                    (SepaPaymentType)XmlHelper.ToInteger(
                        XmlHelper.ToChild(nodeSettings, "LASTUSEDPAYMENTTYPE"), 0),
                ExtendedSkontoPeriodInDays =
                    XmlHelper.ToInteger(XmlHelper.ToChild(nodeSettings, "EXTENDEDSKONTOPERIODINDAYS"), 0)
            };
        }

        public string ToXml()
        {
            var xml = new XDocument(
                new XDeclaration("1.0", "UTF-8", "yes"),
                new XElement("SETTINGS",
                    new XElement("LASTUSEDBANKID", LastUsedBankId),
                    new XElement("LASTUSEDPAYMENTTYPE", (int)LastUsedPaymentType),
                    new XElement("EXTENDEDSKONTOPERIODINDAYS", ExtendedSkontoPeriodInDays)
                ));
            // XDocument.ToString leaves out the declaration, and Parse reads the result without
            // it.
            return xml.ToString();
        }
    }
}
