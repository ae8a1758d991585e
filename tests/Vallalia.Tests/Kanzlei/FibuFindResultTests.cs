using Vallalia;
using Xunit;

namespace Vallalia.Tests.Kanzlei
{
    /// <summary>The ranks of one indexed file for each purpose of payment, as TempFibuDocManager.GetRank analyzes them.</summary>
    public class FibuFindResultTests
    {
        [Fact]
        public void TheOnlyPositiveRankIsTheBestAfterAZeroRank()
        {
            var result = new FibuFindResult("Beleg.pdf", 2);
            result.SetRank(0, 0f);
            result.SetRank(1, 0.5f);
            result.Analyze();
            Assert.Equal(1, result.BestIndex);
            Assert.Equal(0.5f, result.MaxRank);
        }
    }
}
