using System;
using System.IO;
using System.Linq;
using System.Text;
using Vallalia.Fibu.Clearing;
using Vallalia.Fibu.Clearing.DTAUS;
using Xunit;

namespace Vallalia.Tests.Payments
{
    /// <summary>The DTAUS clearing file of 063_VallaliaFibuClearing, built as DTAUSExport builds it (one A record,
    /// a C record per payment, the E record with the sums), written and read back through Dtaus.GetAsciiFromDtaus.</summary>
    public class DtausClearingTests : IDisposable
    {
        private readonly string m_sDir = Path.Combine(Path.GetTempPath(), "dtaus-" + Guid.NewGuid().ToString("N"));

        public DtausClearingTests() { Directory.CreateDirectory(m_sDir); }

        public void Dispose() { Directory.Delete(m_sDir, true); }

        [Fact]
        public void CreditTransferClearingFileIsWrittenAndReadBack()
        {
            var dtaus = new Dtaus("Steuerbüro Müller", 37040044, 532013000, KennzeichenDTAUS.Gutschrift, new DateTime(2026, 12, 15));
            string[] lines = null;
            Assert.True(dtaus.Add("Erika Muster", "Rechnung 4711 vom 01.12.2026 Honorar Jahresabschluss", ref lines, 12030000, 202051, 125040, 0));
            Assert.Equal(new[] { "Rechnung 4711 vom 01.12.202", "6 Honorar Jahresabschluss" }, lines);
            Assert.True(dtaus.Add("Max Mustermann", "R 4712", ref lines, 50010517, 137075030, 9960, 0));
            string content = dtaus.GetDTAUSString();

            Assert.Equal(0, content.Length % 128);
            Assert.StartsWith("0128AGK37040044", content);
            Assert.Equal(new[] { "2", "135000", "62040517", "137277081" }, dtaus.GetDTAUSE());

            var file = Path.Combine(m_sDir, "DTAUS0");
            File.WriteAllText(file, content, Encoding.ASCII);
            var ascii = Path.Combine(m_sDir, "dtaus.csv");
            File.WriteAllText(ascii, string.Empty);
            Assert.True(new Dtaus().GetAsciiFromDtaus(file, ascii, false, true));

            var read = File.ReadAllLines(ascii).Select(l => l.Split(';')).ToList();
            Assert.Equal(3, read.Count);
            Assert.Equal(new[] { "12030000", "202051", "ERIKA MUSTER", "51", "37040044", "532013000", "STEUERBUERO MUELLER" },
                read[0].Skip(1).Take(7).Select(s => s.Trim()));
            Assert.Equal("15.12.2026", read[0][8]);
            Assert.Equal("6 HONORAR JAHRESABSCHLUSS", read[0][10].Trim());
            Assert.Equal("137075030", read[1][2]);
            Assert.Equal(new[] { "62040517", "2", "137277081", "135000" }, read[2]);
        }
    }
}
