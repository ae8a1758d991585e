using System;
using System.IO;
using System.Runtime.Serialization;
using Vallalia.Rechnungswesen;
using Vallalia.Rechnungswesen.Design;
using Vallalia.Tests.Toolkit;
using Xunit;

namespace Vallalia.Tests.Reports
{
    /// <summary>
    /// Exporting a report design to a binary file (025 ReportBinaryFile) and reading it back: the design comes back,
    /// without the creating firm and the default header/footer, and the caller's report is left unchanged; a report file
    /// that holds a type of no report is refused.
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

        [Fact]
        public void AReportFileReadsBackAndAFileHoldingAnotherTypeIsRefused()
        {
            var reportFile = new ReportFile { Bezeichnung = "Kontenblatt", ErstelltVonFirmaId = 7 };
            string file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".rep");
            try
            {
                ReportBinaryFile.WriteReportFile(file, reportFile);
                Assert.Equal("Kontenblatt", ReportBinaryFile.ReadReportFile(file).Bezeichnung);

                ForeignContentFile.Write(file, "RepBinFile", new Uri("http://example.invalid/"));
                Assert.Throws<SerializationException>(() => ReportBinaryFile.ReadReport(file));
                Assert.Throws<SerializationException>(() => ReportBinaryFile.ReadReportFile(file));
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
