using Vallalia.Stamm.Kanzlei;
using Xunit;

namespace Vallalia.Tests.Kanzlei
{
    /// <summary>
    /// A fee by the StBVV (2004 values) through SteuerBeraterVerguetungsVerordnung: the value is rounded up to the next
    /// table limit and the fee is taken at the given rate.
    /// </summary>
    public sealed class StBVVGebuehrTests
    {
        [Fact]
        public void FeeIsTakenAtTheNextLimitAndRate()
        {
            // Table A (Beratung): 1000 EUR falls on the 1200 step (89 EUR), 5/10 of it.
            Assert.Equal(44.50m, SteuerBeraterVerguetungsVerordnung.GetGebuehr("a", 1000m, new Zehntel(5, 10)));
            // Table C (Buchführung): 16000 EUR falls on the 17500 step (67 EUR).
            Assert.Equal(67m, SteuerBeraterVerguetungsVerordnung.GetGebuehr("C", 16000m, new Zehntel(10, 10)));
        }

        [Fact]
        public void AValueJustAboveALimitIsChargedAtTheNextLimit()
        {
            // Table Da (farm area): 40.5 ha falls on the 45 ha step (333 EUR), not on the 40 ha one.
            Assert.Equal(333m, SteuerBeraterVerguetungsVerordnung.GetGebuehr("Da", 40.5m, new Zehntel(10, 10)));
            // Table C: 17500.50 EUR falls on the 20000 step (74 EUR).
            Assert.Equal(74m, SteuerBeraterVerguetungsVerordnung.GetGebuehr("C", 17500.50m, new Zehntel(10, 10)));
        }
    }
}
