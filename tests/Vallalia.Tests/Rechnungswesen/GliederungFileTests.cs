using System;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using Vallalia.Rechnungswesen;
using Vallalia.Tests.Toolkit;
using Xunit;

namespace Vallalia.Tests.Rechnungswesen
{
    /// <summary>
    /// An outline written to an outline file (087 GliederungFile) and read back: the file holds a copy without the
    /// client, its outline group and the deleted positions, the outline in memory keeps all of them; a file holding
    /// another type is refused.
    /// </summary>
    public sealed class GliederungFileTests
    {
        [Fact]
        public void AnOutlineFileHoldsTheOutlineWithoutClientGroupAndDeletedPositions()
        {
            var gliederung = new Gliederung(7L);
            gliederung.AddPosition(10).AddDaten(new DateTime(2020, 1, 1)).Gliederungstext = "Anlagevermögen";
            gliederung.AddPosition(20);
            gliederung.AddPosition(30).Geloescht = true;
            gliederung.Verbund.Add(new GliederungVerbund());
            string fileName = Path.Combine(Path.GetTempPath(), "gliederung_" + Guid.NewGuid().ToString("N") + GliederungFile.FileExtension);
            try
            {
                GliederungFile.WriteFile("W:", fileName, gliederung);
                Gliederung gelesen = GliederungFile.ReadFile(fileName);

                Assert.Equal(0L, gelesen.MandantId);
                Assert.Empty(gelesen.Verbund);
                Assert.Equal(new[] { 10, 20 }, gelesen.GetPositionen().Select(p => p.Nummer));
                Assert.Equal(7L, gliederung.MandantId);
                Assert.Single(gliederung.Verbund);
                Assert.Equal(3, gliederung.PositionenAll.Count());
                Assert.Equal("Anlagevermögen", gelesen.FindPosition(10).Gliederungstext);

                ForeignContentFile.Write(fileName, "ABSCHLpro", new Uri("http://example.invalid/"));
                Assert.Throws<SerializationException>(() => GliederungFile.ReadFile(fileName));
            }
            finally
            {
                File.Delete(fileName);
            }
        }
    }
}
