using Vallalia.Fibu.Clearing;
using Xunit;

namespace Vallalia.Tests.Payments
{
    /// <summary>
    /// The clearing class as a COM client uses it, through IComClearing: creditor identifier and IBAN checks, IBAN calculation.
    /// </summary>
    public sealed class ClearingComTests
    {
        [Fact]
        public void ChecksCreditorIdentifierAndIbanAndCalculatesIban()
        {
            IComClearing clearing = new Clearing();

            Assert.True(clearing.CheckCreditorIdentifier("DE98ZZZ09999999999"));
            Assert.True(clearing.CheckCreditorIdentifier("de98 abc 09999999999"));
            Assert.False(clearing.CheckCreditorIdentifier("DE99ZZZ09999999999"));
            Assert.False(clearing.CheckCreditorIdentifier("DE98ZZZ"));

            Assert.Equal("DE89370400440532013000", clearing.CalculateIban("37040044", "", "532013000", "DE"));
            Assert.True(clearing.CheckIban("DE89370400440532013000"));
            Assert.False(clearing.CheckIban("DE88370400440532013000"));
        }
    }
}
