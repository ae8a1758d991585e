using System;
using System.Collections.Generic;
using Vallalia.Rechnungswesen;
using Vallalia.Rechnungswesen.UStVA;
using Xunit;

namespace Vallalia.Tests.Fibu
{
    /// <summary>
    /// Saving a correction of a booking already reported in an EU sales list (ZM): only the amount may change; a
    /// changed EU VAT id of the partner is refused.
    /// </summary>
    public sealed class UStVAHandlerZmTests
    {
        private static BuchungBilanz Buchung(decimal betrag, string idNummer) => new BuchungBilanz
        {
            Id = 7, KontoId = 1200, GKontoId = 8125, Betrag = betrag, IdNummerBinnenmarkt = idNummer, ZMZeitraum = 202401,
            Belegdatum = new DateTime(2024, 1, 15), UStVAPreferredDate = BuchungUStVAPreferredDate.Belegdatum,
        };

        [Fact]
        public void ReportedBookingMayChangeItsAmountButNotTheVatId()
        {
            var original = Buchung(100m, "ATU12345678");

            Assert.True(UStVAHandler.CheckZM(null, new Dictionary<BuchungBilanz, (bool, BuchungBilanz)> { { Buchung(120m, "ATU12345678"), (false, original) } }, false));
            Assert.False(UStVAHandler.CheckZM(null, new Dictionary<BuchungBilanz, (bool, BuchungBilanz)> { { Buchung(100m, "FR12345678901"), (false, original) } }, false));
        }

        [Fact]
        public void ReportedBookingMayNotMoveToTheSameMonthOfAnotherYear()
        {
            var original = Buchung(100m, "ATU12345678");
            var verschoben = Buchung(100m, "ATU12345678");
            verschoben.Belegdatum = new DateTime(2025, 1, 15);

            Assert.False(UStVAHandler.CheckZM(null, new Dictionary<BuchungBilanz, (bool, BuchungBilanz)> { { verschoben, (false, original) } }, false));
        }
    }
}
