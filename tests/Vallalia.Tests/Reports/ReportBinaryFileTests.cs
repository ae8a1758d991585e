using System.IO;
using Vallalia.Rechnungswesen;
using Vallalia.Rechnungswesen.Design;
using Xunit;

namespace Vallalia.Tests.Reports
{
    /// <summary>
    /// Exporting a report design to a binary file (025 ReportBinaryFile) and reading it back: the design comes back,
    /// without the creating firm and the default header/footer, and the caller's report is left unchanged.
    /// </summary>
    public sealed class ReportBinaryFileTests
    {
        [Fact]
        public void ReportIsWrittenWithoutFirmAndReadBack()
        {
            var report = new ReportFibu { Bezeichnung = "BWA kurz", FibuType = ReportFibuTypes.BWA, ErstelltVonFirmaId = 7, DefaultHeaderId = 3 };
            string file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".rep");
            try
            {
                ReportBinaryFile.WriteReport(file, report);
                var read = Assert.IsType<ReportFibu>(ReportBinaryFile.ReadReport(file));

                Assert.Equal("BWA kurz", read.Bezeichnung);
                Assert.Equal(ReportFibuTypes.BWA, read.FibuType);
                Assert.Equal(0, read.ErstelltVonFirmaId);
                Assert.Equal(0, read.DefaultHeaderId);
                Assert.Equal(7, report.ErstelltVonFirmaId);
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
