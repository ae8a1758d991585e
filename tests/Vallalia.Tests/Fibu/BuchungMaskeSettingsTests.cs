using System;
using System.Linq;
using Vallalia.Rechnungswesen;
using Xunit;

namespace Vallalia.Tests.Fibu
{
    /// <summary>
    /// The booking mask keeps its options in the client's config entries (FibuClientService saves and loads them):
    /// settings rebuilt from the entries of a changed settings object read the same values.
    /// </summary>
    public sealed class BuchungMaskeSettingsTests
    {
        [Fact]
        public void OptionsSurviveTheRoundTripThroughTheirConfigEntries()
        {
            var settings = new BuchungMaskeSettings(12, "anna");
            settings.SetIncreaseBeleg1(true, true);
            settings.SetZeitraumBis(5, new DateTime(2024, 6, 30), BuchungBilanzTypen.Ast3);
            settings.SetZeitraumBis(6, new DateTime(2024, 7, 31), BuchungBilanzTypen.Finanzbuchhaltung);

            var loaded = new BuchungMaskeSettings(12, "anna", settings.GetConfigs().ToDictionary(c => c.Schluessel));

            Assert.True(loaded.GetIncreaseBeleg1(true));
            Assert.False(loaded.GetIncreaseBeleg1(false));
            Assert.Equal(new DateTime(2024, 6, 30), loaded.GetZeitraumBis(5, BuchungBilanzTypen.Ast3));
            Assert.Equal(DateTime.MinValue, loaded.GetZeitraumBis(6, BuchungBilanzTypen.Ast3));
        }
    }
}
