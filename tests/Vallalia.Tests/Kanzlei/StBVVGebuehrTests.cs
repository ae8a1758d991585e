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
    }
}
