using System;
using System.IO;
using System.Linq;
using System.Text;
using Vallalia.Fibu;
using Xunit;

namespace Vallalia.Tests.Fibu
{
    /// <summary>
    /// 087's ClearingFile: the statement file of a bank (MT940 lines :25:, :60F:, :61:, :62F:) read for the balances
    /// of its accounts, as GeldSaldenManager reads the files of a bank's folder.
    /// </summary>
    public class ClearingFileTests : IDisposable
    {
        private readonly string m_sDir = Path.Combine(Path.GetTempPath(), "clearing-" + Guid.NewGuid().ToString("N"));

        public ClearingFileTests() { Directory.CreateDirectory(m_sDir); }

        public void Dispose() { Directory.Delete(m_sDir, true); }

        [Fact]
        public void ABalanceInAWrongFormatIsAParseErrorOfTheFile()
        {
            var file = Path.Combine(m_sDir, "umsatz.sta");
            File.WriteAllLines(file, new[]
            {
                ":20:STARTUMS", ":25:37040044/0532013000", ":28C:245/1", ":60F:C261211EUR1000,00",
                ":61:2612121212DR120,00NMSCNONREF", ":86:005?00LASTSCHRIFT?20Miete", ":62F:C261312EUR880,00",
                ":20:STARTUMS", ":25:37040044/0532013000", ":28C:246/1", ":60F:C261213EUR880,00",
                ":61:2612141214CR20,00NTRFNONREF", ":86:166?00GUTSCHRIFT?20Rechnung 4711", ":62F:C261214EUR900,00",
            }, Encoding.ASCII);

            var clearing = new ClearingFile(file);

            Assert.Contains("Saldo im ungültigen Format: 'C261312EUR880,00'", clearing.ParseErrors);
            ClearingKonto konto = Assert.Single(clearing.Konten);
            Assert.Equal(2, konto.BeginSalden.Count);
            Assert.Equal(900m, Assert.Single(konto.EndSalden).Betrag);
        }
    }
}
