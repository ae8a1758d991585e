using Vallalia.Steuern;
using Xunit;

namespace Vallalia.Tests.Steuern
{
    /// <summary>
    /// A British VAT id with twelve digits after the prefix (033 VereinigtesKoenigreichChecker) is checked as digits,
    /// not as the five-character "GD"/"HA" form.
    /// </summary>
    public sealed class UstIdCheckerTests
    {
        [Fact]
        public void ABritishIdOfTwelveDigitsIsValid()
        {
            string error;
            Assert.True(UstIdChecker.Check("GB123456789012", out error));
            Assert.Null(error);
        }
    }
}
