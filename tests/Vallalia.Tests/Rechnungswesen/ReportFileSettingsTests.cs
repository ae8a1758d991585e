using System.Drawing.Printing;
using Vallalia.Rechnungswesen;
using Vallalia.Rechnungswesen.Design;
using Xunit;

namespace Vallalia.Tests.Rechnungswesen
{
    /// <summary>
    /// A report file's settings in an evaluation settings group are stored as one text and read back from it.
    /// </summary>
    public sealed class ReportFileSettingsTests
    {
        [Fact]
        public void SettingsAreReadBackFromTheStoredText()
        {
            var allowed = ReportFileAllowedTypes.Anfangsbestand | ReportFileAllowedTypes.Bilanz;
            var settings = new ReportFileSettings(null, allowed, new ReportArgumentsAfaESt());
            Assert.Equal(new[] { BuchungBilanzTypen.Anfangsbestand, BuchungBilanzTypen.Bilanz }, settings.WertHerkunftAllowedTypes);
            settings.WertHerkunft = BuchungBilanzTypen.Bilanz;
            settings.AlternateDokumentName = "Bilanz; 2025";
            settings.Watermark = "Entwurf";

            var read = new ReportFileSettings(null, allowed, new ReportArgumentsAfaESt());
            read.ParseBaseSettings(settings.CreateBaseSettings());

            Assert.Equal(BuchungBilanzTypen.Bilanz, read.WertHerkunft);
            Assert.Equal("Bilanz; 2025", read.AlternateDokumentName);
            Assert.Equal("Entwurf", read.Watermark);
        }

        [Fact]
        public void AReportsCustomPaperSizeIsReadBackFromTheStoredText()
        {
            var report = new ReportFibu { FibuType = ReportFibuTypes.Kontenliste };
            var settings = ReportManager.CreateSettings(report);
            settings.PaperKind = PaperKind.Custom;
            settings.PageWidth = 200;
            settings.PageHeight = 250;

            var read = ReportManager.CreateSettings(report);
            read.ParseBaseSettings(settings.CreateBaseSettings(true, true, true));

            Assert.Equal(PaperKind.Custom, read.PaperKind);
            Assert.Equal(200, read.PageWidth);
            Assert.Equal(250, read.PageHeight);
        }
    }
}
