using System.Collections.Generic;
using System.Linq;
using Vallalia.Fibu.Voranmeldung.Models;
using Xunit;

namespace Vallalia.Tests.Entities
{
    /// <summary>A user's UStVA setting kept as a DrariRia.Config entry of the client's configuration.</summary>
    public class UStVaSettingsTests
    {
        [Fact]
        public void ASettingIsWrittenToItsConfigEntryAndReadBackFromIt()
        {
            var settings = new UStVaSettings(7, "anw", new Dictionary<string, DrariRia.Config>());
            Assert.True(settings.ShowUStVaZeilenVerdichtet);
            Assert.False(settings.Changed);

            settings.ShowUStVaZeilenVerdichtet = false;

            Assert.True(settings.Changed);
            var entry = settings.GetConfigs().Single();
            Assert.Equal((7L, "anw", UStVaSettings.ConfigProgramm, UStVaSettings.ConfigAbschnitt, "ShowUStVaZeilenVerdichtet"),
                (entry.MandantId, entry.Anwender, entry.Programm, entry.Abschnitt, entry.Schluessel));
            var reloaded = new UStVaSettings(7, "anw", new Dictionary<string, DrariRia.Config> { [entry.Schluessel] = entry });
            Assert.False(reloaded.ShowUStVaZeilenVerdichtet);

            // A stored value that is no bool gives the setting's default.
            entry.Wert = "vielleicht";
            Assert.True(reloaded.ShowUStVaZeilenVerdichtet);
        }
    }
}
