using System;
using Vallalia.Anlag.Lib;
using Vallalia.Rechnungswesen;
using Xunit;

namespace Vallalia.Tests.Anlag
{
    /// <summary>
    /// Straight-line depreciation (HGB) of an asset through 015's Linear: cost over the months of useful life,
    /// pro rata by months in the year of acquisition, then whole years until the book value is down to the memo value.
    /// </summary>
    public class LinearAbschreibungTests
    {
        // Asset bought 15 April 2024 for 12,000, useful life 5 years (60 months), calendar fiscal years.
        private static readonly DateTime Anschaffung = new DateTime(2024, 4, 15);

        private static AfaWirtschaftsgut Wg(out AfaBuchung zugang)
        {
            var mandant = new AfaMandant();
            for (int jahr = 2024; jahr <= 2029; jahr++)
                mandant.AddAfaZeitraum(new AfaZeitraum((uint)(jahr - 2023), new DateTime(jahr, 1, 1), new DateTime(jahr, 12, 31)), false);
            zugang = new AfaBuchung
            {
                Id = 1, AfaBuchungsart = AfaWgBuchungsart.Anschaffung, Buchungsdatum = Anschaffung,
                AHK = 12000m, BuchwertAktuell = 12000m, MonateRestnutzung = 60,
            };
            var wg = new AfaWirtschaftsgut { AfaArtHGB = new AfaArt(), AfaMonateHGB = 60, BeginnAbschreibung = Anschaffung, ErinnerungswertHGB = AfaErinnerungswert.man1Eur };
            wg.StammMandant = mandant;
            wg.RefreshAfaBuchungenHb(new[] { zugang });
            return wg;
        }

        private static decimal Afa(AfaWirtschaftsgut wg, AfaBuchung basis, AfaBuchung neu)
        {
            var hgb = new AfaBerechnungHGB { ErstesJahr = AfaErstesJahr.Zeitanteilig, Abschreibungsdauer = 60, Folgejahre = ArtenAfa.Linear };
            var zr = wg.StammMandant.ZeitraumCollection.GetZeitraumByDate(neu.Buchungsdatum);
            var anschaffungZr = wg.StammMandant.ZeitraumCollection.GetZeitraumByDate(Anschaffung);
            var art = ArtenAfa.Undefiniert;
            int monate = 0;
            return Linear.GetAbschreibung(basis, neu, wg, hgb, zr.Beginn, zr.Ende, anschaffungZr, ref art, ref monate);
        }

        [Fact]
        public void FirstYearIsProRataByMonthsThenWholeYears()
        {
            AfaWirtschaftsgut wg = Wg(out AfaBuchung zugang);

            // 12,000 / 60 months = 200 a month; April to December are 9 months: 1,800, book value 10,200.
            var afa2024 = new AfaBuchung { AfaBuchungsart = AfaWgBuchungsart.Abschreibung, Buchungsdatum = new DateTime(2024, 12, 31), AHK = 12000m, BuchwertAktuell = 12000m, MonateRestnutzung = 60 };
            Assert.Equal(1800m, Afa(wg, zugang, afa2024));

            // The next full year: 12 months of 200 = 2,400 on the book value 10,200 with 51 months left.
            var gebucht2024 = new AfaBuchung { Id = 2, AfaBuchungsart = AfaWgBuchungsart.Abschreibung, Buchungsdatum = new DateTime(2024, 12, 31), AHK = 12000m, AfaLaufend = 1800m, AfaKum = 1800m, BuchwertAktuell = 10200m, MonateRestnutzung = 51 };
            wg.RefreshAfaBuchungenHb(new[] { zugang, gebucht2024 });
            var afa2025 = new AfaBuchung { AfaBuchungsart = AfaWgBuchungsart.Abschreibung, Buchungsdatum = new DateTime(2025, 12, 31), AHK = 12000m, BuchwertAktuell = 10200m, MonateRestnutzung = 51 };
            Assert.Equal(2400m, Afa(wg, gebucht2024, afa2025));
        }

        [Fact]
        public void LastYearLeavesTheMemoValueOfOneEuro()
        {
            AfaWirtschaftsgut wg = Wg(out AfaBuchung zugang);
            // End of 2028: 1,800 + 4 x 2,400 = 11,400 written off, book value 600 for the last 3 months (Jan-Mar 2029).
            var gebucht2028 = new AfaBuchung { Id = 6, AfaBuchungsart = AfaWgBuchungsart.Abschreibung, Buchungsdatum = new DateTime(2028, 12, 31), AHK = 12000m, AfaLaufend = 2400m, AfaKum = 11400m, BuchwertAktuell = 600m, MonateRestnutzung = 3 };
            wg.RefreshAfaBuchungenHb(new[] { zugang, gebucht2028 });
            var afa2029 = new AfaBuchung { AfaBuchungsart = AfaWgBuchungsart.Abschreibung, Buchungsdatum = new DateTime(2029, 12, 31), AHK = 12000m, BuchwertAktuell = 600m, MonateRestnutzung = 3 };
            // 3 x 200 = 600, less the memo value of 1 that stays on the books.
            Assert.Equal(599m, Afa(wg, gebucht2028, afa2029));
        }
    }
}
