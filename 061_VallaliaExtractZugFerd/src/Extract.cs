using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using UglyToad.PdfPig;

namespace Vallalia.ExtractZugFerd
{
    /// <summary>
    /// Liest die in eine PDF eingebettete ZUGFeRD-Rechnung (1.0, 2.0, 2.1/Factur-X) und gibt ihre Kopfdaten zurück.
    /// </summary>
    public static class Extract
    {
        /// <summary>Rechnungsdaten einer PDF-Datei; eine fehlende Datei ergibt keine ZUGFeRD-Daten.</summary>
        public static Rechnungsdaten GetZugFerdData(string pdfFile)
        {
            if (string.IsNullOrEmpty(pdfFile) || !File.Exists(pdfFile))
                return new Rechnungsdaten { IsZugFerd = false };
            return GetZugFerdData(File.ReadAllBytes(pdfFile));
        }

        /// <summary>Rechnungsdaten aus dem Inhalt einer PDF-Datei.</summary>
        public static Rechnungsdaten GetZugFerdData(byte[] pdf)
        {
            var result = new Rechnungsdaten { IsZugFerd = false };
            if (pdf == null || pdf.Length == 0)
                return result;

            byte[] xml = null;
            ZUGFeRDVersion version = null;
            try
            {
                using (var document = PdfDocument.Open(pdf))
                {
                    if (!document.Advanced.TryGetEmbeddedFiles(out var files))
                        return result;
                    foreach (var file in files)
                    {
                        if (ZUGFeRDVersion.IsZUGFeRD(file.Name, out version)
                            || ZUGFeRDVersion.IsZUGFeRD(Path.GetFileName(file.FileSpecification ?? string.Empty), out version))
                        {
                            xml = file.Bytes.ToArray();
                            break;
                        }
                    }
                }
            }
            catch (Exception)
            {
                // Keine lesbare PDF: keine ZUGFeRD-Daten.
                return result;
            }
            if (xml == null)
                return result;

            XDocument doc;
            try
            {
                using (var stream = new MemoryStream(xml))
                    doc = XDocument.Load(stream);
            }
            catch (System.Xml.XmlException)
            {
                return result;
            }

            result.IsZugFerd = true;
            result.XmlName = version.XmlName;
            result.Xml = Encoding.UTF8.GetString(xml).TrimStart('\uFEFF');

            // 1.0 (HeaderExchangedDocument, ...TradeSettlementMonetarySummation) and 2.x (ExchangedDocument,
            // ...TradeSettlementHeaderMonetarySummation) differ in their element paths, not in the leaf names.
            var header = First(doc.Root, "ExchangedDocument") ?? First(doc.Root, "HeaderExchangedDocument");
            result.Rechnungsnummer = Value(First(header, "ID"));
            result.Rechnungsdatum = Date(First(First(header, "IssueDateTime"), "DateTimeString"));

            var seller = First(doc.Root, "SellerTradeParty");
            result.Verkaeufer = Value(First(seller, "Name"));
            result.VerkaeuferUStIdNr = Value(seller?.Descendants().Where(e => e.Name.LocalName == "ID")
                .FirstOrDefault(e => (string)e.Attribute("schemeID") == "VA"));
            result.Kaeufer = Value(First(First(doc.Root, "BuyerTradeParty"), "Name"));

            result.Waehrung = Value(First(doc.Root, "InvoiceCurrencyCode"));
            result.Iban = Value(First(First(doc.Root, "PayeePartyCreditorFinancialAccount"), "IBANID"));
            result.Faelligkeitsdatum = Date(First(First(First(doc.Root, "SpecifiedTradePaymentTerms"), "DueDateDateTime"), "DateTimeString"));

            var summe = First(doc.Root, "SpecifiedTradeSettlementHeaderMonetarySummation")
                        ?? First(doc.Root, "SpecifiedTradeSettlementMonetarySummation");
            result.Nettobetrag = Amount(First(summe, "TaxBasisTotalAmount"));
            result.Steuerbetrag = Amount(First(summe, "TaxTotalAmount"));
            result.Bruttobetrag = Amount(First(summe, "GrandTotalAmount"));
            result.Zahlbetrag = Amount(First(summe, "DuePayableAmount"));
            return result;
        }

        static XElement First(XElement parent, string localName)
        {
            return parent?.Descendants().FirstOrDefault(e => e.Name.LocalName == localName);
        }

        static string Value(XElement element)
        {
            return element?.Value.Trim();
        }

        static decimal? Amount(XElement element)
        {
            decimal value;
            return element != null && decimal.TryParse(element.Value.Trim(), NumberStyles.Number, CultureInfo.InvariantCulture, out value)
                ? value : (decimal?)null;
        }

        /// <summary>Datum im Format 102 (yyyyMMdd), dem einzigen, das ZUGFeRD für Rechnungsdaten vorsieht.</summary>
        static DateTime? Date(XElement element)
        {
            DateTime value;
            return element != null && DateTime.TryParseExact(element.Value.Trim(), "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out value)
                ? value : (DateTime?)null;
        }
    }
}
