using System;
using System.IO;
using System.Runtime.Serialization;
using DrariRia;
using Vallalia.Kanzlei;
using Vallalia.Tests.Toolkit;
using Xunit;

namespace Vallalia.Tests.Kanzlei
{
    /// <summary>
    /// The departments export file (FachbereichListForm's export, read back by its import and the update program):
    /// a department whose correspondence-block subgroup holds a block is written and read back with the block; a file
    /// that holds a type of no export is refused.
    /// </summary>
    public sealed class FachbereicheExportFileTests
    {
        [Fact]
        public void DepartmentWithItsBlocksIsWrittenAndReadBack()
        {
            var baustein = new KorrBaustein { Bezeichnung = "Mahnung" };
            var untergruppe = new FBVorlagenGruppeKorrBaustein { Bezeichnung = "Mahnwesen" };
            untergruppe.KorrBausteine.Add(new FBKorrBaustein { Baustein = baustein });
            var gruppe = new FBVorlagenGruppeKorrBaustein { Bezeichnung = "Allgemein" };
            gruppe.Untergruppen.Add(untergruppe);
            var fachbereich = new Fachbereich { Nummer = 3, Bezeichnung = "Lohn", FachGuid = Guid.NewGuid() };
            fachbereich.VorlagenKorrBausteine.Add(gruppe);

            var data = new FachbereicheExportData();
            data.AddFachbereich(fachbereich);
            string file = Path.Combine(Path.GetTempPath(), "fachbereiche_" + Guid.NewGuid().ToString("N") + ".hbf");
            try
            {
                FachbereicheExportFile.SaveFile(file, data);
                FachbereicheExportData loaded = FachbereicheExportFile.LoadFile(file);

                Assert.Equal("Mahnung", Assert.Single(loaded.Bausteine).Bezeichnung);
                Fachbereich lohn = Assert.Single(loaded.Fachbereiche);
                Assert.Equal("Lohn", lohn.Bezeichnung);
                Assert.Equal(fachbereich.FachGuid, lohn.FachGuid);
                Assert.Equal("Mahnwesen", Assert.Single(Assert.Single(lohn.VorlagenKorrBausteine).Untergruppen).Bezeichnung);

                ForeignContentFile.Write(file, FachbereicheExportFile.HeaderData, new Uri("http://example.invalid/"));
                Assert.Throws<SerializationException>(() => FachbereicheExportFile.LoadFile(file));
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
