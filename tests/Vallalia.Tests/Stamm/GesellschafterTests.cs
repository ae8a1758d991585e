using System;
using Vallalia.Stamm;
using Xunit;

namespace Vallalia.Tests.Stamm
{
    /// <summary>
    /// A partner's share over a business year, weighted by the time each of his shares was held (360-day count),
    /// as the profit distribution by time reads it.
    /// </summary>
    public sealed class GesellschafterTests
    {
        [Fact]
        public void ShareChangedMidYearIsWeightedByTheTimeEachShareWasHeld()
        {
            var partner = new Gesellschafter { BisDatum = new DateTime(2099, 12, 31) };
            partner.Beteiligungen.Add(new GesellBeteiligung { Ab = new DateTime(2024, 1, 1), Zaehler = 1, Nenner = 2 });
            partner.Beteiligungen.Add(new GesellBeteiligung { Ab = new DateTime(2024, 7, 1), Zaehler = 1, Nenner = 1 });

            Assert.True(partner.GetBeteiligungByZeitraum(new DateTime(2024, 1, 1), new DateTime(2024, 12, 31), out long zaehler, out long nenner));
            // 1/2 for 180 of 360 days plus 1/1 for 180 days: 1/4 + 1/2.
            Assert.Equal(3, zaehler);
            Assert.Equal(4, nenner);
        }
    }
}
