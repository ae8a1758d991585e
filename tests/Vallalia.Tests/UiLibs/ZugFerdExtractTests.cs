using System;
using System.IO;
using System.Text;
using PdfSharp.Pdf;
using PdfSharp.Pdf.Advanced;
using Vallalia.ExtractZugFerd;
using Xunit;

namespace Vallalia.Tests.UiLibs
{
    public class ZugFerdExtractTests
    {
        const string Invoice2 =
            "<?xml version=\"1.0\" encoding=\"UTF-8\"?>" +
            "<rsm:CrossIndustryInvoice xmlns:rsm=\"urn:un:unece:uncefact:data:standard:CrossIndustryInvoice:100\"" +
            " xmlns:ram=\"urn:un:unece:uncefact:data:standard:ReusableAggregateBusinessInformationEntity:100\"" +
            " xmlns:udt=\"urn:un:unece:uncefact:data:standard:UnqualifiedDataType:100\">" +
            "<rsm:ExchangedDocument><ram:ID>RE-2024-0815</ram:ID><ram:TypeCode>380</ram:TypeCode>" +
            "<ram:IssueDateTime><udt:DateTimeString format=\"102\">20240315</udt:DateTimeString></ram:IssueDateTime></rsm:ExchangedDocument>" +
            "<rsm:SupplyChainTradeTransaction><ram:ApplicableHeaderTradeAgreement>" +
            "<ram:SellerTradeParty><ram:Name>Lieferant GmbH</ram:Name><ram:SpecifiedTaxRegistration><ram:ID schemeID=\"FC\">201/113/40209</ram:ID></ram:SpecifiedTaxRegistration>" +
            "<ram:SpecifiedTaxRegistration><ram:ID schemeID=\"VA\">DE123456789</ram:ID></ram:SpecifiedTaxRegistration></ram:SellerTradeParty>" +
            "<ram:BuyerTradeParty><ram:Name>Kunde AG</ram:Name></ram:BuyerTradeParty></ram:ApplicableHeaderTradeAgreement>" +
            "<ram:ApplicableHeaderTradeSettlement><ram:InvoiceCurrencyCode>EUR</ram:InvoiceCurrencyCode>" +
            "<ram:SpecifiedTradeSettlementPaymentMeans><ram:PayeePartyCreditorFinancialAccount><ram:IBANID>DE02120300000000202051</ram:IBANID></ram:PayeePartyCreditorFinancialAccount></ram:SpecifiedTradeSettlementPaymentMeans>" +
            "<ram:SpecifiedTradePaymentTerms><ram:DueDateDateTime><udt:DateTimeString format=\"102\">20240414</udt:DateTimeString></ram:DueDateDateTime></ram:SpecifiedTradePaymentTerms>" +
            "<ram:SpecifiedTradeSettlementHeaderMonetarySummation><ram:LineTotalAmount>100.00</ram:LineTotalAmount>" +
            "<ram:TaxBasisTotalAmount>100.00</ram:TaxBasisTotalAmount><ram:TaxTotalAmount currencyID=\"EUR\">19.00</ram:TaxTotalAmount>" +
            "<ram:GrandTotalAmount>119.00</ram:GrandTotalAmount><ram:DuePayableAmount>119.00</ram:DuePayableAmount>" +
            "</ram:SpecifiedTradeSettlementHeaderMonetarySummation></ram:ApplicableHeaderTradeSettlement>" +
            "</rsm:SupplyChainTradeTransaction></rsm:CrossIndustryInvoice>";

        /// <summary>A one-page PDF; with xmlName set it carries xml as an embedded file in the catalog's name tree.</summary>
        static string MakePdf(string xmlName, string xml)
        {
            var doc = new PdfDocument();
            doc.AddPage();
            if (xmlName != null)
            {
                var file = new PdfDictionary(doc);
                file.Elements.SetName("/Type", "/EmbeddedFile");
                file.Elements.SetName("/Subtype", "/text#2Fxml");
                file.CreateStream(Encoding.UTF8.GetBytes(xml));
                doc.Internals.AddObject(file);

                var ef = new PdfDictionary(doc);
                ef.Elements["/F"] = file.Reference;
                var spec = new PdfDictionary(doc);
                spec.Elements.SetName("/Type", "/Filespec");
                spec.Elements.SetString("/F", xmlName);
                spec.Elements.SetString("/UF", xmlName);
                spec.Elements["/EF"] = ef;
                doc.Internals.AddObject(spec);

                var names = new PdfArray(doc);
                names.Elements.Add(new PdfString(xmlName));
                names.Elements.Add(spec.Reference);
                var tree = new PdfDictionary(doc);
                tree.Elements["/Names"] = names;
                var catalogNames = new PdfDictionary(doc);
                catalogNames.Elements["/EmbeddedFiles"] = tree;
                doc.Internals.Catalog.Elements["/Names"] = catalogNames;
            }
            var path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".pdf");
            doc.Save(path);
            return path;
        }

        [Fact]
        public void InvoiceDataIsReadFromTheEmbeddedFacturXFile()
        {
            var pdf = MakePdf("factur-x.xml", Invoice2);

            var daten = ExtractZugFerdData.GetZugFerdData(pdf);

            Assert.True(daten.IsZugFerd);
            Assert.Equal("factur-x.xml", daten.XmlName);
            Assert.Equal("RE-2024-0815", daten.Rechnungsnummer);
            Assert.Equal(new DateTime(2024, 3, 15), daten.Rechnungsdatum);
            Assert.Equal(new DateTime(2024, 4, 14), daten.Faelligkeitsdatum);
            Assert.Equal("EUR", daten.Waehrung);
            Assert.Equal("Lieferant GmbH", daten.Verkaeufer);
            Assert.Equal("DE123456789", daten.VerkaeuferUStIdNr);
            Assert.Equal("Kunde AG", daten.Kaeufer);
            Assert.Equal("DE02120300000000202051", daten.Iban);
            Assert.Equal(100.00m, daten.Nettobetrag);
            Assert.Equal(19.00m, daten.Steuerbetrag);
            Assert.Equal(119.00m, daten.Bruttobetrag);
            Assert.True(ExtractZugFerdData.VerarbeiteDateien("V:", 1, new[] { pdf }, 0));
        }

        [Fact]
        public void PlainPdfOtherAttachmentOrMissingFileGiveNoInvoice()
        {
            var plain = MakePdf(null, null);
            // The 1.0 name differs from the 2.0 one only in case; a wrongly cased name is no ZUGFeRD file.
            var otherName = MakePdf("Zugferd-Invoice.xml", Invoice2);

            Assert.False(ExtractZugFerdData.GetZugFerdData(plain).IsZugFerd);
            Assert.False(ExtractZugFerdData.GetZugFerdData(otherName).IsZugFerd);
            Assert.False(ExtractZugFerdData.GetZugFerdData(plain + ".fehlt").IsZugFerd);
            Assert.False(ExtractZugFerdData.VerarbeiteDateien("V:", 1, new[] { MakePdf("zugferd-invoice.xml", Invoice2), plain }, 0));
        }
    }
}
