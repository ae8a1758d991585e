using System;
using Vallalia.Anlag.Lib;
using Xunit;

namespace Vallalia.Tests.Anlag
{
    /// <summary>Assets taken over from Contax (ContaxBuchungCollection of 015_VallaliaAnlagLib): the postings an asset
    /// brings over several years are combined into the one takeover posting that fills balance and asset grid.</summary>
    public class ContaxUebernahmeTests
    {
        private static ContaxBuchung Buchung(ContaxSatzart satzart, int inventarnummer, int buchungsart, int jahr,
            decimal ahk, decimal afaKum, decimal afaJahr, decimal restbuchwert)
        {
            return new ContaxBuchung
            {
                Satzart = satzart, Inventarnummer = inventarnummer, Buchungsart = buchungsart, Jahr = jahr,
                Ahk = ahk, AfaKum = afaKum, AfaJahr = afaJahr, Restbuchwert = restbuchwert,
                Anschaffungsdatum = new DateTime(2019, 1, 15), Buchungsdatum = new DateTime(jahr, 12, 31), AfaProzentsatz = 20m
            };
        }

        [Fact]
        public void PostingsOfSeveralYearsBecomeOneTakeoverPosting()
        {
            var col = new ContaxBuchungCollection();
            col.Add(Buchung(ContaxSatzart.Handelsrechtlich, 4711, 0, 2019, 10000m, 0m, 2000m, 8000m));
            col.Add(Buchung(ContaxSatzart.Handelsrechtlich, 4711, 15, 2020, 10000m, 2000m, 2000m, 6000m));
            col.Add(Buchung(ContaxSatzart.Steuerlich, 4711, 15, 2020, 10000m, 2000m, 3000m, 5000m));
            col.Add(Buchung(ContaxSatzart.Handelsrechtlich, 4711, 20, 2020, 12000m, 0m, 0m, 0m));
            col.Add(Buchung(ContaxSatzart.Handelsrechtlich, 9999, 0, 2020, 500m, 0m, 100m, 400m));
            col.Add(Buchung(ContaxSatzart.Handelsrechtlich, 4711, 45, 2021, 0m, 0m, 0m, 0m));

            ContaxBuchung uebernahme = col.GenerateUebernahmebuchung();

            Assert.Same(uebernahme, col.Uebernahmebuchung);
            Assert.Equal(4711, uebernahme.Inventarnummer);
            Assert.Equal(2020, uebernahme.Jahr);
            // The year's depreciation is added to the cumulated one of posting kind 15; the tax record is skipped.
            Assert.Equal(4000m, uebernahme.AfaKum);
            Assert.Equal(2000m, uebernahme.AfaJahr);
            Assert.Equal(6000m, uebernahme.Restbuchwert);
            // The transfer changes only the cost.
            Assert.Equal(12000m, uebernahme.Ahk);
            Assert.Equal(new DateTime(2019, 1, 15), uebernahme.Anschaffungsdatum);
        }

        [Fact]
        public void TaxRecordFirstLetsCommercialRecordsInAndKind10KeepsTheCumulatedDepreciation()
        {
            var col = new ContaxBuchungCollection();
            col.Add(Buchung(ContaxSatzart.SonderAfaSteuerlich, 17, 10, 2020, 5000m, 1500m, 500m, 3500m));
            Assert.Equal(1500m, col.GenerateUebernahmebuchung().AfaKum);

            col.Add(Buchung(ContaxSatzart.Handelsrechtlich, 17, 0, 2021, 5000m, 1000m, 300m, 3700m));
            Assert.Equal(1300m, col.GenerateUebernahmebuchung().AfaKum);
        }

        [Fact]
        public void RemainingLifeLeavesOutTheTakeoverYear()
        {
            var wj = new ContaxWirtschaftsjahr { Beginn = new DateTime(2021, 1, 1), Ende = new DateTime(2021, 12, 31), Jahr = 2021 };

            // Depreciation started in the takeover year (October): its 3 months are taken off 3 years 5 months.
            var neu = new ContaxImportWirtschaftsgut(wj) { RestnutzungsdauerJahre = 3, RestnutzungsdauerMonate = 5, AfaBeginn = new DateTime(2021, 10, 1) };
            Assert.Equal(38, neu.GetMonaterestnutzung());

            // Started earlier: the whole year goes; a life that ends within it gives 0, not less.
            var alt = new ContaxImportWirtschaftsgut(wj) { RestnutzungsdauerJahre = 2, RestnutzungsdauerMonate = 0, AfaBeginn = new DateTime(2018, 4, 1) };
            Assert.Equal(12, alt.GetMonaterestnutzung());
            var fast = new ContaxImportWirtschaftsgut(wj) { RestnutzungsdauerJahre = 0, RestnutzungsdauerMonate = 7, AfaBeginn = new DateTime(2018, 4, 1) };
            Assert.Equal(0, fast.GetMonaterestnutzung());
        }

        [Fact]
        public void RemainingLifeLeavesOutTheMonthsUpToTheEndOfAFiscalYearEndingInJune()
        {
            var wj = new ContaxWirtschaftsjahr { Beginn = new DateTime(2020, 7, 1), Ende = new DateTime(2021, 6, 30), Jahr = 2021 };

            // Started in October: October to June, 9 months, are taken off 3 years 5 months.
            var wg = new ContaxImportWirtschaftsgut(wj) { RestnutzungsdauerJahre = 3, RestnutzungsdauerMonate = 5, AfaBeginn = new DateTime(2020, 10, 1) };
            Assert.Equal(32, wg.GetMonaterestnutzung());
        }
    }
}
