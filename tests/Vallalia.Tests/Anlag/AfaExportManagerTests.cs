using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using Vallalia.Anlag.Lib;
using Xunit;

namespace Vallalia.Tests.Anlag
{
    /// <summary>
    /// The asset list export of 015's AfaExportManager.Export: a semicolon-separated file with a header line and one row per
    /// asset, written into the folder the user picks.
    /// </summary>
    public class AfaExportManagerTests
    {
        [Fact]
        public void AnAssetWithoutTaxBookingsIsExportedUnderAnEnglishDateFormatWithEveryValueUnderItsHeader()
        {
            // the shelf "Regal" bought on 15.04.2026 on account 0490, no booking entered yet; fiscal year 2026
            var mandant = new AfaMandant { Nummer = 1001 };
            var zeitraum = new AfaZeitraum(1, new DateTime(2026, 1, 1), new DateTime(2026, 12, 31));
            mandant.AddAfaZeitraum(zeitraum, false);
            var wg = new AfaWirtschaftsgut { Id = 7, Nummer = 1, Bezeichnung = "Regal", Anschaffungsdatum = new DateTime(2026, 4, 15), BeginnAbschreibung = new DateTime(2026, 4, 15), StammMandant = mandant };
            var konto = new AfaWgKonto { Kontonummer = 490 };
            konto.AddAfaWg(new StichtagZuordnung<AfaWirtschaftsgut>(wg));
            var pos = new AfaWgPosition { Bezeichnung = "BGA" };
            pos.AddAfaWgKonto(new StichtagZuordnung<AfaWgKonto>(konto));
            var ziel = Path.Combine(Path.GetTempPath(), "afaexport_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(ziel);
            var culture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
            try
            {
                // exported for the whole year by a user whose short dates read 4/15/2026
                Assert.True(AfaExportManager.Export(mandant, new AfaWgPositionCollection(new[] { pos }), ziel, zeitraum, zeitraum.Ende, null, null));

                // the file lies in the chosen folder; after the two title lines the asset's row has a field for every header, each
                // field closed by a semicolon
                var zeilen = File.ReadAllLines(Assert.Single(Directory.GetFiles(ziel)), System.Text.Encoding.Default);
                var kopf = zeilen[2].Split(';');
                var werte = zeilen[3].Split(';');
                Assert.Equal(kopf.Length + 1, werte.Length);
                Assert.Equal("Regal", werte[Array.IndexOf(kopf, "Bezeichnung")]);
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
                Directory.Delete(ziel, true);
            }
        }
    }
}
