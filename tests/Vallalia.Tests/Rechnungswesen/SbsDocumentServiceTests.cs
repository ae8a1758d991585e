using System;
using System.IO;
using System.Text;
using Vallalia.Rechnungswesen.SBSTransfer;
using Xunit;

namespace Vallalia.Tests.Rechnungswesen
{
    /// <summary>
    /// A booking transfer file of version C (file name starting with LWC, 250-character lines) is read from the
    /// full path a file dialog gives, with its fields at the version C positions.
    /// </summary>
    public sealed class SbsDocumentServiceTests
    {
        [Fact]
        public void AVersionCFileIsReadFromItsFullPath()
        {
            string verzeichnis = Path.Combine(Path.GetTempPath(), "vallalia_sbs_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(verzeichnis);
            try
            {
                string zeile = "24" + "03" + "1" + "000012345" + "000008400" + "150324" + "0000042" + "000001200"
                    + "Miete Maerz".PadRight(25) + "0000000000000010" + "0000000000000000" + "000000000" + "0" + "000000" + "E"
                    + new string(' ', 131);
                string file = Path.Combine(verzeichnis, "LWC00001.TXT");
                File.WriteAllText(file, zeile + "\r\n", Encoding.ASCII);

                var items = SbsDocumentService.ReadFile(file, Encoding.ASCII, null);

                var item = Assert.Single(items);
                Assert.Equal(1200L, item.KontoNr);
                Assert.Equal(8400L, item.GegenKontoNr);
                Assert.Equal(123.45m, item.Betrag);
                Assert.Equal(SollHabenKennzeichen.Haben, item.SollHaben);
                Assert.Equal("00000042", item.BelegNummer);
                Assert.Equal(10L, item.KostenStelleNr);
                Assert.Equal("Miete Maerz", item.BuchungText);
                Assert.Equal(new DateTime(2024, 3, 15), item.BelegDatum);
                Assert.False(item.HasErrorDefault);
            }
            finally
            {
                Directory.Delete(verzeichnis, true);
            }
        }
    }
}
