using System;
using Vallalia.Anlag.Lib;
using Vallalia.Rechnungswesen;
using Xunit;

namespace Vallalia.Tests.Anlag
{
    /// <summary>
    /// Declining-balance depreciation (HGB) through 015's Degressiv: the straight-line rate times the factor, capped,
    /// on the cost in the year of acquisition, pro rata by months.
    /// </summary>
    public class DegressivAbschreibungTests
    {
        [Fact]
        public void AcquisitionYearTakesTheCappedRateOfTheCostProRataByMonths()
        {
            // Bought 15 April 2024 for 12,000, 10 years: 10 % straight-line times 2.5 = 25 %.
            var anschaffung = new DateTime(2024, 4, 15);
            var mandant = new AfaMandant();
            for (int jahr = 2024; jahr <= 2025; jahr++)
                mandant.AddAfaZeitraum(new AfaZeitraum((uint)(jahr - 2023), new DateTime(jahr, 1, 1), new DateTime(jahr, 12, 31)), false);
            var zugang = new AfaBuchung { Id = 1, AfaBuchungsart = AfaWgBuchungsart.Anschaffung, Buchungsdatum = anschaffung, AHK = 12000m, AHKUrspruenglich = 12000m, BuchwertAktuell = 12000m, MonateRestnutzung = 120 };
            var wg = new AfaWirtschaftsgut { AfaArtHGB = new AfaArt(), AfaMonateHGB = 120, BeginnAbschreibung = anschaffung, ErinnerungswertHGB = AfaErinnerungswert.man1Eur, StammMandant = mandant };
            wg.RefreshAfaBuchungenHb(new[] { zugang });
            var hgb = new AfaBerechnungHGB { ErstesJahr = AfaErstesJahr.Zeitanteilig, Abschreibungsdauer = 120, Folgejahre = ArtenAfa.Degressiv, Satz = 2.5m, DegAfaMaxProzent = 25m };
            AfaZeitraum anschaffungZr = mandant.ZeitraumCollection.GetZeitraumByDate(anschaffung);
            var art = ArtenAfa.Undefiniert;
            int monate = 0;

            // 25 % of 12,000 for April to December: 3,000 x 9/12.
            var afa2024 = new AfaBuchung { AfaBuchungsart = AfaWgBuchungsart.Abschreibung, Buchungsdatum = new DateTime(2024, 12, 31), AHK = 12000m, AHKUrspruenglich = 12000m, BuchwertAktuell = 12000m, MonateRestnutzung = 120 };
            Assert.Equal(2250m, Degressiv.GetAbschreibung(zugang, afa2024, wg, hgb, new DateTime(2024, 1, 1), new DateTime(2024, 12, 31), anschaffungZr, ref art, ref monate));
            Assert.Equal(9, monate);
            Assert.Equal(ArtenAfa.Normal, art);
        }
    }
}
