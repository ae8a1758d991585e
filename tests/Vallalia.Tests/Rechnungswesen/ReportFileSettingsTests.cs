using Vallalia.Rechnungswesen;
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
    }
}
