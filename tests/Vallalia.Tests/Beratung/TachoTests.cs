using System;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Threading;
using Vallalia.Beratung.Tacho;
using Vallalia.Beratung.Tacho.Import;
using Xunit;

namespace Vallalia.Tests.Beratung
{
    public class TachoTests
    {
        private static string WriteExport(string folder, string values, byte[] pdf)
        {
            var file = Path.Combine(folder, "bm_20240305143000.bmexz");
            using (var zip = ZipFile.Open(file, ZipArchiveMode.Create))
            {
                if (values != null)
                {
                    using (var w = new StreamWriter(zip.CreateEntry(Importer.EntryValues).Open()))
                        w.Write(values);
                }
                if (pdf != null)
                {
                    using (var s = zip.CreateEntry(Importer.EntryPDF).Open())
                        s.Write(pdf, 0, pdf.Length);
                }
            }
            return file;
        }

        private static void InGerman(Action action)
        {
            var culture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = CultureInfo.GetCultureInfo("de-DE");
            try { action(); }
            finally { Thread.CurrentThread.CurrentCulture = culture; }
        }

        [Fact]
        public void DialValuesComeBackFromTheExport()
        {
            var folder = Path.Combine(Path.GetTempPath(), "vallalia-tacho-" + Guid.NewGuid());
            Directory.CreateDirectory(folder);
            try
            {
                InGerman(() =>
                {
                    var aufbau = new TachoAufbau { Stichtag = new DateTime(2024, 2, 29), LokalExport = true };
                    aufbau.Liquiditaet.Saldo = -30000.5m;
                    aufbau.Liquiditaet.Limit = 50000m;
                    aufbau.Ergebnis.AktJahr = 40000m;
                    aufbau.Ergebnis.Vorjahr = 80000m;
                    aufbau.Ergebnis.DisplayErgebnis = false;
                    aufbau.Aussenstaende.ForderungenAktJahr = 120000m;
                    aufbau.Aussenstaende.VerbindlichkeitenAktJahr = 80000m;
                    var temp = TachoIO.WriteString(aufbau);
                    var file = WriteExport(folder, File.ReadAllText(temp), new byte[] { 1, 2, 3 });
                    File.Delete(temp);

                    var export = new BMEXZFile(file);
                    var tabelle = Importer.StartImport(export.ExportFile);

                    Assert.True(export.IsValid);
                    Assert.Equal(new DateTime(2024, 3, 5, 14, 30, 0), export.ExportDateTime);
                    var werte = tabelle.TachoWerte;
                    Assert.Equal(new DateTime(2024, 2, 29), werte.Stichtag);
                    Assert.True(werte.LokalExport);
                    Assert.Equal(-30000.5m, werte.Liquiditaet.Saldo);
                    Assert.Equal(19999.5m, werte.Liquiditaet.Differenz);
                    Assert.Equal(40000m, werte.Ergebnis.AktJahr);
                    Assert.Equal(80000m, werte.Ergebnis.Vorjahr);
                    Assert.False(werte.Ergebnis.DisplayErgebnis);
                    Assert.Equal(40000m, werte.Aussenstaende.Differenz);
                    Assert.True(werte.Available);
                    Assert.Equal(new byte[] { 1, 2, 3 }, tabelle.PDF);
                });
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void BrokenExportsAreRefused()
        {
            var folder = Path.Combine(Path.GetTempPath(), "vallalia-tacho-" + Guid.NewGuid());
            Directory.CreateDirectory(folder);
            try
            {
                Assert.Throws<FileNotFoundException>(() => Importer.StartImport(Path.Combine(folder, "fehlt.bmexz")));
                var text = Path.Combine(folder, "werte.txt");
                File.WriteAllText(text, "[Liqui]");
                Assert.Throws<ArgumentException>(() => Importer.StartImport(text));
                var kaputt = Path.Combine(folder, "kaputt.bmexz");
                File.WriteAllText(kaputt, "kein zip");
                Assert.Throws<ArgumentException>(() => Importer.StartImport(kaputt));
                var ohneWerte = WriteExport(folder, null, new byte[] { 1 });
                Assert.Throws<ArgumentException>(() => Importer.StartImport(ohneWerte));
                Assert.False(new BMEXZFile(Path.Combine(folder, "bm_2024.bmexz")).IsValid);
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void DialSettingsAreStoredAndReadBack()
        {
            InGerman(() =>
            {
                var settings = new TachoSettings();
                settings.Liquiditaet.YellowProz = 25;
                settings.Ergebnis.UseManualVorjahr = true;
                settings.Ergebnis.Vorjahr = 1234.5m;
                settings.Aussenstaende.ForderungenVorjahr = -10m;
                try
                {
                    TachoSettingsManager.SaveSettings(settings);
                    var geladen = TachoSettingsManager.LoadSettings();

                    Assert.Equal(25, geladen.Liquiditaet.YellowProz);
                    Assert.True(geladen.Ergebnis.UseManualVorjahr);
                    Assert.Equal(1234.5m, geladen.Ergebnis.Vorjahr);
                    Assert.Equal(-10m, geladen.Aussenstaende.ForderungenVorjahr);
                    Assert.False(geladen.Aussenstaende.UseManualVorjahr);
                }
                finally
                {
                    Microsoft.Win32.Registry.CurrentUser.DeleteSubKeyTree(@"Software\vallalia\BeratungsManagerTacho", false);
                }
            });
        }

        [Fact]
        public void AmountsKeepTheirCentsUnderACultureWithADecimalPoint()
        {
            var culture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = CultureInfo.GetCultureInfo("en-US");
            try
            {
                var aufbau = new TachoAufbau { Stichtag = new DateTime(2024, 2, 29) };
                aufbau.Liquiditaet.Saldo = -30000.5m;
                aufbau.Aussenstaende.ForderungenAktJahr = 1234.75m;
                var temp = TachoIO.WriteString(aufbau);
                var werte = TachoIO.ReadString(File.ReadAllText(temp));
                File.Delete(temp);

                Assert.Equal(-30000.5m, werte.Liquiditaet.Saldo);
                Assert.Equal(1234.75m, werte.Aussenstaende.ForderungenAktJahr);
            }
            finally { Thread.CurrentThread.CurrentCulture = culture; }
        }

        [Fact]
        public void UnknownSectionsAndBadNumbersKeepTheDefaults()
        {
            InGerman(() =>
            {
                var werte = TachoIO.ReadString("L=5\r\n[Liqui]\r\nS=12,5\r\nD=0\r\n[Fremd]\r\nS=99\r\n[Erg]\r\nA=abc\r\n[Allg]\r\nS=20241332\r\n");

                Assert.Equal(12.5m, werte.Liquiditaet.Saldo);
                Assert.False(werte.Liquiditaet.DisplayLiquiditaet);
                Assert.Equal(0m, werte.Ergebnis.AktJahr);
                Assert.False(werte.LokalExport);
                Assert.Null(werte.Stichtag);
            });
        }
    }
}
