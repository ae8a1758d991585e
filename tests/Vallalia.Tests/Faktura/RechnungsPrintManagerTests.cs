using System;
using System.Collections.Generic;
using System.Linq;
using C1.C1Preview;
using DrariRia;
using Vallalia;
using Vallalia.Data.Faktura.Models;
using Vallalia.Data.Faktura.Statics;
using Vallalia.FakturaLib;
using Vallalia.Rechnungswesen;
using Xunit;

namespace Vallalia.Tests.Faktura
{
    /// <summary>The invoice print layout (062 RechnungsPrintManager) as the settings' sample preview (DemoControl) and
    /// the invoice list's overview print run it.</summary>
    public class RechnungsPrintManagerTests
    {
        private static RechnungBase SampleWithSecondRate()
        {
            // The sample invoice: one line of 1000.00 at 19 %, customer with 30 payment days.
            var rechnung = Demo.GetRechnung(4711, new DateTime(2026, 3, 2), 12, "Text davor", "Text danach", false, 0);

            var steuerschluessel = new Steuerschluessel { Nummer = 2 };
            steuerschluessel.AddDaten(DateTime.MinValue).Steuersatz = 7;
            var buch = new EinheitArtikel(new FakturaArtikelBase { MandantId = 1, Art = ArtikelArt.Einheit, Nummer = "20", Bezeichnung = "Fachbuch", Steuerschluessel = steuerschluessel });
            var position = rechnung.Positionen.CreateNew();
            position.Artikel = buch;
            position.Menge = 2;
            position.Einzelpreis = 50m;
            position.Rabatt = 10;
            rechnung.Positionen.Add(position);
            rechnung.RecalcRechnungsbetrag();
            return rechnung;
        }

        private static List<string> Texts(RenderObject ro)
        {
            var texts = new List<string>();
            if (ro is RenderText text && text.Text != null) texts.Add(text.Text);
            if (ro is RenderTable table) texts.AddRange(table.Cells.Select(c => c.Text).Where(t => t != null));
            foreach (var child in ro.Children) texts.AddRange(Texts(child));
            return texts;
        }

        [Fact]
        public void InvoiceShowsLinesNetTaxPerRateGrossAndDueDate()
        {
            var rechnung = SampleWithSecondRate();

            using (var doc = RechnungsPrintManager.CreateInvoicePrintdocument(rechnung, new AllgemeineEinstellungen(), true, false))
            {
                doc.Generate();
                var texts = Texts(doc.Body);

                Assert.Contains("Musterartikel", texts);
                Assert.Contains("Fachbuch", texts);
                Assert.Contains(90m.ToString("N2"), texts); // 2 × 50.00 less 10 %
                Assert.Contains(1090m.ToString("N2"), texts);
                Assert.Contains(string.Format("zzgl. 7 % USt auf {0:N2}", 90m), texts);
                Assert.Contains(6.30m.ToString("N2"), texts);
                Assert.Contains(190m.ToString("N2"), texts);
                Assert.Contains(1286.30m.ToString("N2"), texts);
                Assert.Contains("Zahlbar bis zum 01.04.2026 ohne Abzug.", texts);
                Assert.True(doc.Pages.Count >= 1);
            }
            Assert.Equal(1286.30m, rechnung.Rechnungsbetrag);
        }

        [Fact]
        public void CustomerWithAHomeAddressOnlyGetsNameStreetAndTown()
        {
            // The sample customer Max Mustermann has a home address and no billing address.
            var rechnung = Demo.GetRechnung(4712, new DateTime(2026, 3, 2), 13, null, null, false, 0);

            using (var doc = RechnungsPrintManager.CreateInvoicePrintdocument(rechnung, new AllgemeineEinstellungen(), true, false))
            {
                var texts = Texts(doc.Body);

                Assert.Contains("Max Mustermann", texts);
                Assert.Contains("Musterweg 2", texts);
                Assert.Contains("12345 Musterstadt", texts);
            }
        }

        [Fact]
        public void SmallBusinessInvoiceShowsNoTax()
        {
            using (var doc = RechnungsPrintManager.CreateInvoicePrintdocument(SampleWithSecondRate(), new AllgemeineEinstellungen(), false, true))
            {
                var texts = Texts(doc.Body);

                Assert.DoesNotContain(texts, t => t.StartsWith("zzgl."));
                Assert.Contains("Gemäß § 19 UStG wird keine Umsatzsteuer berechnet.", texts);
                Assert.Equal(2, texts.Count(t => t == 1090m.ToString("N2"))); // net and gross
                Assert.DoesNotContain(texts, t => t.StartsWith("Zahlbar"));
            }
        }

        [Fact]
        public void OverviewAddsUpAllButCancelledInvoices()
        {
            var erste = SampleWithSecondRate();
            var storniert = SampleWithSecondRate();
            storniert.DbData.Storniert = true;

            using (var doc = RechnungsPrintManager.CreateRechnungsuebersicht("1 - Muster GmbH", new List<RechnungBase> { erste, storniert }))
            {
                var texts = Texts(doc.Body);

                Assert.Equal(3, texts.Count(t => t == 1286.30m.ToString("N2"))); // two lines and the sum
                Assert.Contains("storniert", texts);
            }
        }
    }
}
