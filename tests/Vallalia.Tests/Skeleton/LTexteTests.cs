using System.Globalization;
using Vallalia.Languages;
using Xunit;

namespace Vallalia.Tests.Skeleton
{
    public class LTexteTests
    {
        [Fact]
        public void CaptionsInGermanAndEnglish()
        {
            Assert.Equal("Carry forward", LTexte.GetText(LKey.Uebertrag, new CultureInfo("en")));
            Assert.Equal("Übertrag", LTexte.GetText(LKey.Uebertrag, new CultureInfo("de-DE")));
            Assert.Equal("Übertrag", LTexte.GetText(LKey.Uebertrag, new CultureInfo("en-US")));
            Assert.Equal("Sachkonten", LTexte.GetText(LKey.Sachkonten, new CultureInfo("en")));
            Assert.Equal("-42-", LTexte.GetText(42, null));
        }
    }
}
