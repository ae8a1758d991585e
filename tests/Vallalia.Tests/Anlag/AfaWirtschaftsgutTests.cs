using System;
using Vallalia.Anlag.Lib;
using Vallalia.Rechnungswesen;
using Xunit;

namespace Vallalia.Tests.Anlag
{
    /// <summary>
    /// Rules an asset (015's AfaWirtschaftsgut) keeps itself: when a GWG pool counts as gone.
    /// </summary>
    public class AfaWirtschaftsgutTests
    {
        [Fact]
        public void APoolIsFullyDisposedOnlyWhenEveryChildIs()
        {
            // A pool (Methode1) of two items; the one numbered last is sold in June 2024.
            var pool = new AfaWirtschaftsgut();
            var imBestand = new AfaWirtschaftsgut { Id = 1, Nummer = 1 };
            var verkauft = new AfaWirtschaftsgut { Id = 2, Nummer = 2 };
            pool.AddAfaChildWg(new StichtagZuordnung<AfaWirtschaftsgut>(imBestand));
            pool.AddAfaChildWg(new StichtagZuordnung<AfaWirtschaftsgut>(verkauft));
            var verkauf = new AfaBuchung { Id = 1, WirtschaftsgutId = 2, AfaBuchungsart = AfaWgBuchungsart.Verkauf, Buchungsdatum = new DateTime(2024, 6, 30) };
            pool.RefreshAfaBuchungenHb(new[] { verkauf });

            // The other item is still held, so the pool is still there in 2025.
            Assert.False(pool.CheckIsVollabgangOderEntnahmeVorDatum(new DateTime(2025, 1, 1), BetrachtungBilanz.Handelsbilanz));

            // Once that one is sold too, the pool is gone.
            pool.RefreshAfaBuchungenHb(new[] { verkauf, new AfaBuchung { Id = 2, WirtschaftsgutId = 1, AfaBuchungsart = AfaWgBuchungsart.Verkauf, Buchungsdatum = new DateTime(2024, 9, 30) } });
            Assert.True(pool.CheckIsVollabgangOderEntnahmeVorDatum(new DateTime(2025, 1, 1), BetrachtungBilanz.Handelsbilanz));
        }
    }
}
