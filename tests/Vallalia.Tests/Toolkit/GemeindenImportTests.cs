using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using System.Threading;
using Vallalia.BankFinaGem.Loader;
using Xunit;

namespace Vallalia.Tests.Toolkit
{
    public class GemeindenImportTests
    {
        private static string TempDir()
        {
            var dir = Path.Combine(Path.GetTempPath(), "vallalia-gem-" + Guid.NewGuid());
            Directory.CreateDirectory(dir);
            return dir;
        }

        [Fact]
        public void AddisonRatesAreMergedIntoTheMasterData()
        {
            var dir = TempDir();
            var culture = Thread.CurrentThread.CurrentUICulture;
            var regional = Thread.CurrentThread.CurrentCulture;
            try
            {
                Thread.CurrentThread.CurrentUICulture = CultureInfo.GetCultureInfo("de-DE");
                Thread.CurrentThread.CurrentCulture = CultureInfo.GetCultureInfo("de-DE");
                var cells = Enumerable.Repeat("", 40).ToArray();
                cells[0] = "9162000"; cells[1] = "München"; cells[7] = "80331"; cells[8] = "München";
                cells[18] = "490"; cells[19] = "abc"; cells[20] = "480";
                var csv = Path.Combine(dir, "addison.csv");
                File.WriteAllText(csv, string.Join(";", cells) + "\r\n", Encoding.Default);

                var gemeinden = new Dictionary<uint, GemeindeAdresse>();
                var hebesaetze = new Dictionary<uint, GemeindeHebesaetze>();
                string message;
                var ok = new ImportManager(null, dir, false, null).ImportHebesaetzeAddison(csv, null, gemeinden, hebesaetze, out message);

                Assert.True(ok, message);
                Assert.Equal("09", gemeinden[9162000u].BundeslandNr);
                var saetze = hebesaetze[9162000u];
                Assert.Equal(490u, saetze.GetHebesatz(new GemeindeHebesatz { Ags = 9162000u, GueltigAbSet = new DateTime(2000, 1, 1) }).HebesatzGewerbe);
                Assert.Equal(480u, saetze.GetHebesatz(new GemeindeHebesatz { Ags = 9162000u, GueltigAbSet = new DateTime(2002, 1, 1) }).HebesatzGewerbe);
                Assert.False(saetze.ContainsSatz(new GemeindeHebesatz { Ags = 9162000u, GueltigAbSet = new DateTime(2001, 1, 1) }));

                // A short first record stops the import.
                File.WriteAllText(csv, "9162000;München\r\n", Encoding.Default);
                Assert.Throws<InvalidOperationException>(() => new ImportManager(null, dir, false, null).ImportHebesaetzeAddison(csv, null, gemeinden, hebesaetze, out message));
            }
            finally
            {
                Thread.CurrentThread.CurrentUICulture = culture;
                Thread.CurrentThread.CurrentCulture = regional;
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void AddisonMunicipalityOfMecklenburgWithPostcodeTwoIsInStateThirteen()
        {
            var dir = TempDir();
            var culture = Thread.CurrentThread.CurrentUICulture;
            var regional = Thread.CurrentThread.CurrentCulture;
            try
            {
                Thread.CurrentThread.CurrentUICulture = CultureInfo.GetCultureInfo("de-DE");
                Thread.CurrentThread.CurrentCulture = CultureInfo.GetCultureInfo("de-DE");
                var cells = Enumerable.Repeat("", 40).ToArray();
                cells[0] = "13074032"; cells[1] = "Grevesmühlen"; cells[7] = "23936"; cells[8] = "Grevesmühlen";
                cells[18] = "380";
                var csv = Path.Combine(dir, "addison.csv");
                File.WriteAllText(csv, string.Join(";", cells) + "\r\n", Encoding.Default);

                var gemeinden = new Dictionary<uint, GemeindeAdresse>();
                string message;
                Assert.True(new ImportManager(null, dir, false, null).ImportHebesaetzeAddison(csv, null, gemeinden, new Dictionary<uint, GemeindeHebesaetze>(), out message), message);
                Assert.Equal("13", gemeinden[13074032u].BundeslandNr);
            }
            finally
            {
                Thread.CurrentThread.CurrentUICulture = culture;
                Thread.CurrentThread.CurrentCulture = regional;
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void TaxOfficeXmlIsReportedAsReadAndKeepsEachOpeningTimeOnce()
        {
            var dir = TempDir();
            try
            {
                var xml = Path.Combine(dir, "gemfa.xml");
                File.WriteAllText(xml, "<Export xmlns=\"http://www.itzbund.de/GEMFA/Export/01\"><FinanzamtListe><Finanzamt BuFaNr=\"2241\" Name=\"Finanzamt Husum\">"
                    + "<OeffnungszeitListe><Oeffnungszeit>Mo 8-12 </Oeffnungszeit><Oeffnungszeit>Do 14-18</Oeffnungszeit></OeffnungszeitListe></Finanzamt></FinanzamtListe></Export>");

                Dictionary<uint, FinanzamtsDaten> finanzaemter;
                List<FinanzamtsDaten> ofds;
                Assert.True(new ImportManager(null, dir, false, null).ImportFADatenXml(xml, out finanzaemter, out ofds));
                Assert.Equal("Mo 8-12 Do 14-18", finanzaemter[2241u].Oeffnungszeiten);
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void AnOldUpdateFileIsTakenOverAndAFileHoldingAnotherTypeIsRefused()
        {
            var dir = TempDir();
            try
            {
                var saetze = new GemeindeHebesaetze();
                saetze.AddHebesatz(new GemeindeHebesatz { Ags = 9162000u, GueltigAbSet = new DateTime(2020, 1, 1), HebesatzGewerbe = 490 });
                var update = new StammdatenUpdate
                {
                    GemAdressen = new Dictionary<uint, GemeindeAdresse> { { 9162000u, new GemeindeAdresse { Ags = 9162000u, GemeindeName = "München" } } },
                    GemHebesaetze = new Dictionary<uint, GemeindeHebesaetze> { { 9162000u, saetze } },
                    Finanzaemter = new Dictionary<uint, FinanzamtsDaten> { { 2241u, new FinanzamtsDaten() } },
                    Banken = new Dictionary<BankKey, BankDaten> { { new BankKey(70050000u, "BYLADEMMXXX"), new BankDaten { Bezeichnung = "BayernLB" } } },
                    LetzteBereitstellung = new DateTime(2024, 1, 31),
                };
                var old = Path.Combine(dir, "alt.upd");
                using (var stream = File.Create(old))
                    new BinaryFormatter().Serialize(stream, update);

                var manager = new ImportManager(null, dir, true, old);
                Dictionary<uint, GemeindeAdresse> gemeinden = null;
                manager.UebernehmeGemeindeAdressenAlt(ref gemeinden);
                Assert.Equal("München", gemeinden[9162000u].GemeindeName);
                Dictionary<uint, GemeindeHebesaetze> hebesaetze = null;
                manager.UebernehmeHebesaetzeAlt(ref hebesaetze);
                Assert.Equal(490u, hebesaetze[9162000u].GetHebesatz(new GemeindeHebesatz { Ags = 9162000u, GueltigAbSet = new DateTime(2020, 1, 1) }).HebesatzGewerbe);

                using (var stream = File.Create(old))
                    new BinaryFormatter().Serialize(stream, new System.Collections.ArrayList { update });
                Assert.Throws<SerializationException>(() => new ImportManager(null, dir, true, old));
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }
    }
}
