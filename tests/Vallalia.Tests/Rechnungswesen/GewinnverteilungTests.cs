using System;
using DrariRia;
using Vallalia.Rechnungswesen.Gew;
using Xunit;

namespace Vallalia.Tests.Rechnungswesen
{
    /// <summary>
    /// Profit distribution of a partnership: the balance-sheet result is split by the partners' quotas, each share
    /// rounded to cents, and the cent lost by rounding goes to the last partner with a remainder.
    /// </summary>
    public sealed class GewinnverteilungTests
    {
        [Fact]
        public void RestverteilungGivesTheRoundingCentToTheLastPartner()
        {
            var wj = new Wirtschaftsjahr { Beginndatum = new DateTime(2024, 1, 1), Endedatum = new DateTime(2024, 12, 31) };
            var gew = new GewMandant(new Mandant(), wj, new DateTime(2024, 12, 31), BuchungBilanzTypen.Handelsbilanz);
            for (int nr = 1; nr <= 3; nr++)
                gew.AddGesellschafter(new Gesellschafter { Nummer = nr }).Quote = 1m / 3m;

            gew.Bilanzergebnis = 100m;

            Assert.Equal(33.33m, gew.Gesellschafter[0].Restverteilung);
            Assert.Equal(33.33m, gew.Gesellschafter[1].Restverteilung);
            Assert.Equal(33.34m, gew.Gesellschafter[2].Restverteilung);
        }
    }
}
