using System;
using Vallalia;
using Vallalia.Kanzlei;
using Xunit;

namespace Vallalia.Tests.Kanzlei
{
    /// <summary>Invoices of the office (OrgaRechnung): positions from articles give their totals from quantity and
    /// unit price, and the invoice sums net, VAT and gross per line or per tax rate.</summary>
    public class OrgaRechnungTests
    {
        private static OrgaRechnungPosition Position(OrgaRechnung rechnung, decimal menge, decimal preis, decimal steuersatz)
        {
            var position = new OrgaRechnungPosition { Art = RgPosArt.Artikel };
            rechnung.AddPosition(position);
            position.InitFromArtikel(new OrgaArtikel { Art = ArtikelArt.Einheit, Bezeichnung = "Beratung", Einzelpreis = preis });
            position.Steuersatz = steuersatz;
            position.SetMenge(menge);
            return position;
        }

        [Fact]
        public void PositionsFromArticlesGiveTheInvoiceTotals()
        {
            var rechnung = new OrgaRechnung { AutoCalcEnabled = true };
            var beratung = Position(rechnung, 1.5m, 80m, 19m);
            Position(rechnung, 1m, 0.03m, 19m);
            Position(rechnung, 1m, 0.03m, 19m);
            Position(rechnung, 2m, 10m, 7m);

            Assert.Equal("Beratung", beratung.Bezeichnung);
            Assert.Equal(120m, beratung.Gesamtbetrag);
            // Per line: 120.00 * 19 % = 22.80, twice 0.03 * 19 % = 0.01 (0.0057), 20.00 * 7 % = 1.40.
            Assert.Equal(140.06m, rechnung.NettoBetrag);
            Assert.Equal(24.22m, rechnung.SteuerBetrag);
            Assert.Equal(164.28m, rechnung.BruttoBetrag);

            // Per tax rate: 120.06 * 19 % = 22.81 (22.8114), plus 1.40.
            rechnung.StCalcArt = RgStCalcArt.Vertikal;
            rechnung.Recalc();
            Assert.Equal(24.21m, rechnung.SteuerBetrag);
            Assert.Equal(164.27m, rechnung.BruttoBetrag);

            // Gross prices: the tax is taken out of each rate's gross sum (19.17 of 120.06, 1.31 of 20.00).
            rechnung.IsBrutto = true;
            rechnung.Recalc();
            Assert.Equal(140.06m, rechnung.BruttoBetrag);
            Assert.Equal(20.48m, rechnung.SteuerBetrag);
        }

        [Fact]
        public void AValueFeeArticleIsChargedFromTheFeeTableOfItsDate()
        {
            // Table A (Beratung): 5/10 of the fee; 3,000.01 is charged at the next limit, 3,500.
            var artikel = new OrgaArtikel { Art = ArtikelArt.Wert, Bezeichnung = "Beratung", StBVVTab = "A", SatzNenner = 10, MidSatz = 5m };
            var rechnung = new OrgaRechnung { AutoCalcEnabled = true, Datum = new DateTime(2021, 3, 1) };
            var position = new OrgaRechnungPosition { Art = RgPosArt.Artikel };
            rechnung.AddPosition(position);
            position.InitFromArtikel(artikel);
            position.Steuersatz = 19m;
            Assert.Equal(5m, position.Menge);

            position.SetEinzelpreis(3000.01m);
            Assert.Equal(127.50m, position.Gesamtbetrag);
            Assert.Equal(151.73m, rechnung.BruttoBetrag);

            // Before July 2020 the older fees apply (228 instead of 255 at 3,500).
            rechnung.Datum = new DateTime(2020, 6, 30);
            position.SetEinzelpreis(3000.01m);
            Assert.Equal(114m, position.Gesamtbetrag);
        }

        [Fact]
        public void ATableIsStillValidAtAnyTimeOfItsLastDay()
        {
            // Table E (Rechtsbehelf) is valid until 30 June 2020; 1,000 is charged at the 1,200 step (89).
            var artikel = new OrgaArtikel { Art = ArtikelArt.Wert, Bezeichnung = "Einspruch", StBVVTab = "E", SatzNenner = 10, MidSatz = 10m };
            var rechnung = new OrgaRechnung { AutoCalcEnabled = true, Datum = new DateTime(2020, 6, 30, 9, 30, 0) };
            var position = new OrgaRechnungPosition { Art = RgPosArt.Artikel };
            rechnung.AddPosition(position);
            position.InitFromArtikel(artikel);
            position.SetEinzelpreis(1000m);
            Assert.Equal(89m, position.Gesamtbetrag);
        }

        [Fact]
        public void ExpenseFlatRateFollowsTheLastPositionOfItsMatter()
        {
            var rechnung = new OrgaRechnung { AutoCalcEnabled = true };
            rechnung.AuslagenGebuehr = new OrgaArtikel { Art = ArtikelArt.Auslagenpauschale, Bezeichnung = "Auslagen", MinGGW = 20m, Einzelpreis = 20m };
            rechnung.AuslagenPauschaleArt = AuslagenPauschaleArt.Einzeln;
            // A new line before its article is chosen has no article yet.
            rechnung.AddPosition(new OrgaRechnungPosition { Art = RgPosArt.Artikel });
            var erste = Position(rechnung, 1m, 50m, 19m);
            var zweite = Position(rechnung, 1m, 30m, 19m);
            erste.Artikel.Auslagen = zweite.Artikel.Auslagen = true;
            erste.Artikel.AngelegenheitId = zweite.Artikel.AngelegenheitId = 5;
            rechnung.AuslagenPauschaleArt = AuslagenPauschaleArt.Summe;
            rechnung.AuslagenPauschaleArt = AuslagenPauschaleArt.Einzeln;

            Assert.Equal(4, rechnung.Positionen.Count);
            Assert.Equal(RgPosArt.Auslagen, rechnung.Positionen[3].Art);
            Assert.Equal(16m, rechnung.Positionen[3].Gesamtbetrag);
        }

        [Fact]
        public void ADirectDebitWithAGermanIbanIsValid()
        {
            var rechnung = new OrgaRechnung { Zahlungsart = RgZahlungsart.Lastschrift, SepaMandatId = 7, RdIBAN = "DE89370400440532013000", RdMandatsreferenz = "M-7", Verwendungszweck = "Rechnung 1" };
            Assert.True(string.IsNullOrEmpty(rechnung["RdIBAN"]));
        }
    }
}
