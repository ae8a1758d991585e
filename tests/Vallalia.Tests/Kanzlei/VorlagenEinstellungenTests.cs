using System;
using System.Collections.Generic;
using System.IO;
using Vallalia.Kanzlei;
using Xunit;

namespace Vallalia.Tests.Kanzlei
{
    /// <summary>Saved template settings (LoadSaveEinstellungen): a setting saved under a name and client comes back
    /// from the file, validated against the embedded schema, through a new instance; it is listed for its client only.</summary>
    public class VorlagenEinstellungenTests : IDisposable
    {
        private readonly string laufwerk = Path.Combine(Path.GetTempPath(), "vorlagen" + Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;

        public VorlagenEinstellungenTests()
        {
            Directory.CreateDirectory(Path.Combine(laufwerk, "winhmd", "daten", "cfg"));
        }

        public void Dispose()
        {
            Directory.Delete(laufwerk, true);
        }

        [Fact]
        public void SavedSettingIsReadBackFromTheFile()
        {
            var guid = Guid.NewGuid();
            new LoadSaveEinstellungen(laufwerk).SaveEinstellung(new[] { "Jahresabschluss", "10001" },
                new List<SaveVorlagenProperties> { new SaveVorlagenProperties(guid, 2, true, false, true, false, true, 1, 3, 4, 1000, 1999, 1) });

            var gelesen = new LoadSaveEinstellungen(laufwerk);
            List<SaveVorlagenProperties> werte = gelesen.LoadEinstellung(new[] { "Jahresabschluss", "10001" });

            SaveVorlagenProperties p = Assert.Single(werte);
            Assert.Equal(guid, p.Guid);
            Assert.Equal(2, p.Anzahl);
            Assert.True(p.Steuerbilanz);
            Assert.Equal(1999, p.ToKonto);
            Assert.Equal(1, p.Buchungsart);
            Assert.Single(gelesen.GetListOfEinstellungen("10001"));
            Assert.Empty(gelesen.GetListOfEinstellungen("10002"));
        }

        [Fact]
        public void SameNameOfAnotherClientKeepsItsOwnSetting()
        {
            var werte = new List<SaveVorlagenProperties> { new SaveVorlagenProperties(Guid.NewGuid(), 1, false, false, false, false, false, 0, 0, 0, 0, 0, 2) };
            new LoadSaveEinstellungen(laufwerk).SaveEinstellung(new[] { "Jahresabschluss", "10001" }, werte);
            new LoadSaveEinstellungen(laufwerk).SaveEinstellung(new[] { "Jahresabschluss", "10002" }, werte);
            new LoadSaveEinstellungen(laufwerk).DeleteEinstellung(new[] { "Jahresabschluss", "10002" });

            var gelesen = new LoadSaveEinstellungen(laufwerk);
            Assert.Single(gelesen.GetListOfEinstellungen("10001"));
            Assert.Empty(gelesen.GetListOfEinstellungen("10002"));
        }
    }
}
