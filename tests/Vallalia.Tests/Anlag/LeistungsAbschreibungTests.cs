using System;
using Vallalia.Anlag.Lib;
using Vallalia.Rechnungswesen;
using Xunit;

namespace Vallalia.Tests.Anlag
{
    /// <summary>
    /// Performance-based depreciation (Leistungsabschreibung) of a year through 015's Leistung: the book value per remaining
    /// unit of output times the year's output, rounded up; on over-use the book value down to the 1-EUR memo value.
    /// </summary>
    public class LeistungsAbschreibungTests
    {
        private static decimal Hgb(decimal buchwert, decimal restVorher, decimal jahresleistung, decimal restNachher)
        {
            var basis = new AfaBuchung { BuchwertAktuell = buchwert, Restleistung = restVorher };
            var neu = new AfaBuchung { Jahresleistung = jahresleistung, Restleistung = restNachher, Buchungsdatum = new DateTime(2024, 12, 31) };
            var wg = new Wirtschaftsgut { ErinnerungswertHGB = AfaErinnerungswert.man1Eur };
            var art = ArtenAfa.Undefiniert;
            int monate = 0;
            decimal afa = Leistung.GetAbschreibung(basis, neu, wg, new AfaBerechnungHGB(), DateTime.MinValue, DateTime.MinValue, null, ref art, ref monate);
            Assert.Equal(ArtenAfa.Leistung, art);
            return afa;
        }

        [Fact]
        public void YearsDepreciationFollowsTheOutputUsed()
        {
            // 9,000 over 30,000 remaining units = 0.30 per unit; 4,500 units used give 1,350.
            Assert.Equal(1350m, Hgb(9000m, 30000m, 4500m, 25500m));
        }

        [Fact]
        public void OverUseWritesDownToTheMemoValue()
        {
            Assert.Equal(499m, Hgb(500m, 1000m, 1500m, -500m));
        }

        [Fact]
        public void OutputUsedUpBeforeGivesNoFurtherDepreciation()
        {
            // The output was used up (and the memo value kept) in an earlier year: a year without output writes off nothing.
            Assert.Equal(0m, Hgb(1m, 0m, 0m, 0m));
        }
    }
}
