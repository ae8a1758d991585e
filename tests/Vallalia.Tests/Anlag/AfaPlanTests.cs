using System;
using System.Linq;
using Vallalia.Anlag.Lib;
using Vallalia.BusinessObjects;
using Vallalia.Rechnungswesen;
using Xunit;

namespace Vallalia.Tests.Anlag
{
    /// <summary>
    /// The depreciation schedule of an asset as the asset card asks for it (015 AfaCalculator.GetAfaHandelsbilanz with
    /// forecast): one planned line per fiscal year, each year's depreciation built on the line before.
    /// </summary>
    public class AfaPlanTests
    {
        [Fact]
        public void StraightLineScheduleRunsFromTheProRataFirstYearDownToTheMemoValue()
        {
            // Bought 15 April 2024 for 12,000, straight-line over 60 months, calendar fiscal years.
            var anschaffung = new DateTime(2024, 4, 15);
            var mandant = new AfaMandant();
            for (int jahr = 2024; jahr <= 2030; jahr++)
                mandant.AddAfaZeitraum(new AfaZeitraum((uint)(jahr - 2023), new DateTime(jahr, 1, 1), new DateTime(jahr, 12, 31)), false);
            var hgb = new AfaBerechnungHGB { ErstesJahr = AfaErstesJahr.Zeitanteilig, Abschreibungsdauer = 60, Folgejahre = ArtenAfa.Linear };
            var art = new AfaArt { Id = 1 };
            art.Gueltigkeiten.Add(new StichtagZuordnung<AfaArtGueltigkeit>(new AfaArtGueltigkeit { Id = 1, AfaArtGueltigVon = new DateTime(2000, 1, 1), AfaArtGueltigBis = new DateTime(2099, 12, 31), BerechnungHGB = hgb }));
            var wg = new AfaWirtschaftsgut { AfaArtHGB = art, AfaMonateHGB = 60, BeginnAbschreibung = anschaffung, Anschaffungsdatum = anschaffung, ErinnerungswertHGB = AfaErinnerungswert.man1Eur, StammMandant = mandant };
            wg.RefreshAfaBuchungenHb(new[] { new AfaBuchung { Id = 1, AfaBuchungsart = AfaWgBuchungsart.Anschaffung, Buchungsdatum = anschaffung, AHK = 12000m, AHKUrspruenglich = 12000m, BuchwertAktuell = 12000m, MonateRestnutzung = 60 } });

            var plan = AfaCalculator.GetAfaHandelsbilanz(mandant, wg, true, false).Where(z => z.IsPrognose).ToList();

            // 9 months of 200 in 2024, four whole years of 2,400, then January to March 2029 less the memo value of 1.
            Assert.Equal(new[] { 1800m, 2400m, 2400m, 2400m, 2400m, 599m }, plan.Select(z => z.AfaLfd));
            Assert.Equal(new DateTime(2029, 3, 31), plan.Last().Buchungsdatum);
            Assert.Equal(1m, plan.Last().RestbuchwertEndeWj);
        }
    }
}
