using System;
using System.IO;
using System.Linq;
using DrariRia.Update.Konten;
using Npgsql;
using Vallalia.Data;
using Vallalia.Rechnungswesen;
using Xunit;
using FileData = DrariRia.Update.Konten.Data;

namespace Vallalia.Tests.Update
{
    /// <summary>
    /// The chart-of-accounts update of the master-data updater, as MainForm runs it: the Kontendatei (KontenFile) is read and
    /// KontenImporter.StartImport gets its data with the ticked chart numbers; the account already in the archive is updated
    /// in place and the new one is created with its number in that chart.
    /// </summary>
    public sealed class KontenImportTests : IDisposable
    {
        private readonly string adminConnectionString = Environment.GetEnvironmentVariable("VALLALIA_TEST_PG");
        private readonly string database = "vallalia_konten_" + Guid.NewGuid().ToString("N").Substring(0, 12);
        private readonly string laufwerk = Path.Combine(Path.GetTempPath(), "konten_" + Guid.NewGuid().ToString("N"));

        public KontenImportTests()
        {
            Directory.CreateDirectory(laufwerk);
            if (adminConnectionString != null)
                Execute("CREATE DATABASE " + database);
        }

        private static FileData.SachkontoDaten Konto(FileData.Kontenplan plan, string nummer, string bezeichnung, string info, string erweitert = "")
        {
            var konto = new FileData.SachkontoDaten(nummer, default(Kontenfachbereiche), new DateTime(2020, 1, 1), DateTime.MaxValue, false,
                Kontenarten.Undefiniert, default(Kontenfunktionen), false, info, false, 0, false, default(Kontenklassen),
                default(KontenGegenstandswerte), default(KontenGegenstandswerte), false, default(KKEEntwicklungsarten), false, true);
            konto.Sachkontodaten.Add(new FileData.SachkontoDatenZeitraumsdaten(konto, new DateTime(2020, 1, 1), bezeichnung, bezeichnung, string.Empty,
                null, null, 0m, default(Kontenzuordnung), default(Kontenzuordnung), false, null, false, default(Steuerbereiche), null, null, null, null, null,
                string.Empty, null, 0m, default(SachkontoUmbKontotyp), false, null, null, default(KontenVerdichtung), null, erweitert, string.Empty, string.Empty, false));
            konto.Konten.Add(plan, nummer);
            return konto;
        }

        [Fact]
        public void TheFileUpdatesTheStoredAccountAndCreatesTheNewOneInTheChart()
        {
            if (adminConnectionString == null)
                return;

            // Ein Kontenplan ohne Lizenzprogramm braucht keine Lizenz (Kontenplan.IsValidKontenplan).
            var datas = new KontenFileDatas();
            var plan = new FileData.Kontenplan(3, "SKR 03", 4, 0, 0, 0);
            datas.Kontenplaene.Add(plan.Nummer, plan);
            datas.Sachkonten.Add("1200", Konto(plan, "1200", "Bank", "neu"));
            var forderung = Konto(plan, "1400", "Forderungen", "neu");
            datas.Sachkonten.Add("1400", forderung);
            var davon = new FileData.DavonPosition(1, "davon Restlaufzeit > 1 Jahr", default(Anzeigebereiche), default(RechtsformGroessenklassen), string.Empty,
                default(BooleanDefaultable), new System.Collections.Generic.Dictionary<string, string>());
            datas.DavonPositionen.Add(davon.Nummer, davon);
            forderung.Sachkontodaten[0].DavonPositionen.Add(davon);
            var sts = new FileData.Steuerschluessel(9);
            sts.Steuerschluesseldaten.Add(new FileData.SteuerschluesselZeitraumsdaten(new DateTime(2020, 1, 1), default(Steuerbereiche), "USt 19 %", 19m, 0m, null, null, null, null, null, new long[0]));
            datas.Steuerschluessel.Add(sts.Nummer, sts);
            forderung.Sachkontodaten[0].Steuerschluessel = sts;
            string file = Path.Combine(laufwerk, "konten.dat");
            using (var writer = new KontenFile(file, FileMode.Create, FileAccess.Write, FileShare.None))
                writer.Save(datas);

            var server = new NpgsqlConnectionStringBuilder(adminConnectionString);
            using (var con = new VallaliaDbConnection(server.Host, server.Port, server.Username, server.Password ?? string.Empty, database))
            using (var pool = new ManagerPool(laufwerk, con))
            {
                var kontenplan = new Kontenplan { Nummer = 3, Bezeichnung = "SKR 03", Stellen = 4 };
                pool.GetManager<KontenplanManager>().SaveKontenplan(kontenplan);
                var alt = new Sachkonto { Nummer = "1200", ArchivKz = ArchivKennzeichnen.Vallalia, Konteninfo = "alt" };
                alt.AddDaten(new DateTime(2020, 1, 1)).BezeichnungFibu = "Bankkonto alt";
                alt.SetKontonummer(kontenplan, "1200");
                pool.GetManager<SachkontenManager>().SaveSachkonten(new[] { alt });

                using (var reader = new KontenFile(file, FileMode.Open, FileAccess.Read, FileShare.Read))
                    pool.GetManager<KontenImporter>().StartImport(reader.GetContentData(), new long[] { 3 });

                Sachkonten konten = pool.GetManager<SachkontenManager>().LoadSachkontenArchiv(ArchivKennzeichnen.Vallalia);
                Assert.Equal(new[] { "1200", "1400" }, konten.Cast<Sachkonto>().Where(k => !k.Geloescht).Select(k => k.Nummer));
                Sachkonto bank = konten.FindKontoByIdxNr("1200");
                Assert.Equal(alt.Id, bank.Id);
                Assert.Equal("neu", bank.Konteninfo);
                Assert.Equal("Bank", Assert.Single(bank.Daten).BezeichnungFibu);
                Assert.Equal("1200", bank.GetKontonummer(3));
                Sachkonto forderungen = konten.FindKontoByIdxNr("1400");
                Assert.Equal("Forderungen", Assert.Single(forderungen.Daten).BezeichnungFibu);
                Assert.Equal("1400", forderungen.GetKontonummer(3));
                Assert.Equal(kontenplan.Id, forderungen.FindKontozuordnung(3).KontenplanId);
                Sachkontodaten daten = forderungen.Daten.Single();
                Assert.Equal(pool.GetManager<SteuerschluesselManager>().LoadSteuerschluessel(ArchivKennzeichnen.Vallalia)[9].Id, daten.SteuerschluesselId);
                pool.GetManager<SachkontenManager>().LoadSachkontodatenDavonPositionen(new[] { forderungen });
                Assert.Equal(1, Assert.Single(daten.DavonPositionen.Cast<DavonPositionen>()).DavonNr);

                // Das Kanzlei-Archiv erhält die Konten als Kopien, die auf die Vallalia-Konten verweisen.
                Sachkonto kanzlei = pool.GetManager<SachkontenManager>().LoadSachkontenArchiv(ArchivKennzeichnen.Kanzlei).FindKontoByIdxNr("1400");
                Assert.Equal(forderungen.Id, kanzlei.ArchivKontoId);
                Assert.Equal("1400", kanzlei.GetKontonummer(3));
            }
        }

        [Fact]
        public void TheExtendedAccountNameOfTheFileIsStored()
        {
            if (adminConnectionString == null)
                return;

            var datas = new KontenFileDatas();
            var plan = new FileData.Kontenplan(3, "SKR 03", 4, 0, 0, 0);
            datas.Kontenplaene.Add(plan.Nummer, plan);
            datas.Sachkonten.Add("1200", Konto(plan, "1200", "Bank", "neu", "Bank Girokonto"));
            string file = Path.Combine(laufwerk, "konten.dat");
            using (var writer = new KontenFile(file, FileMode.Create, FileAccess.Write, FileShare.None))
                writer.Save(datas);

            var server = new NpgsqlConnectionStringBuilder(adminConnectionString);
            using (var con = new VallaliaDbConnection(server.Host, server.Port, server.Username, server.Password ?? string.Empty, database))
            using (var pool = new ManagerPool(laufwerk, con))
            {
                pool.GetManager<KontenplanManager>().SaveKontenplan(new Kontenplan { Nummer = 3, Bezeichnung = "SKR 03", Stellen = 4 });

                using (var reader = new KontenFile(file, FileMode.Open, FileAccess.Read, FileShare.Read))
                    pool.GetManager<KontenImporter>().StartImport(reader.GetContentData(), new long[] { 3 });

                Sachkonto bank = pool.GetManager<SachkontenManager>().LoadSachkontenArchiv(ArchivKennzeichnen.Vallalia).FindKontoByIdxNr("1200");
                Assert.Equal("Bank Girokonto", Assert.Single(bank.Daten).KontobezeichnungErweitert);
            }
        }

        [Fact]
        public void ANewChartIsLinkedToTheNewSimilarChartOfTheFile()
        {
            if (adminConnectionString == null)
                return;

            var datas = new KontenFileDatas();
            var skr03 = new FileData.Kontenplan(3, "SKR 03", 4, 0, 0, 0);
            var skr04 = new FileData.Kontenplan(4, "SKR 04", 4, 3, 0, 0);
            datas.Kontenplaene.Add(skr03.Nummer, skr03);
            datas.Kontenplaene.Add(skr04.Nummer, skr04);
            datas.Sachkonten.Add("1200", Konto(skr03, "1200", "Bank", "neu"));
            string file = Path.Combine(laufwerk, "konten.dat");
            using (var writer = new KontenFile(file, FileMode.Create, FileAccess.Write, FileShare.None))
                writer.Save(datas);

            var server = new NpgsqlConnectionStringBuilder(adminConnectionString);
            using (var con = new VallaliaDbConnection(server.Host, server.Port, server.Username, server.Password ?? string.Empty, database))
            using (var pool = new ManagerPool(laufwerk, con))
            {
                using (var reader = new KontenFile(file, FileMode.Open, FileAccess.Read, FileShare.Read))
                    pool.GetManager<KontenImporter>().StartImport(reader.GetContentData(), new long[] { 3, 4 });

                var plaene = pool.GetManager<SachkontenManager>().LoadKontenplaene();
                Assert.NotEqual(0, plaene[3].Id);
                Assert.Equal(plaene[3].Id, plaene[4].AehnlichKontenplanId);
            }
        }

        public void Dispose()
        {
            Directory.Delete(laufwerk, true);
            if (adminConnectionString == null)
                return;
            NpgsqlConnection.ClearAllPools();
            Execute("DROP DATABASE IF EXISTS " + database + " WITH (FORCE)");
        }

        private void Execute(string sql)
        {
            using (var con = new NpgsqlConnection(adminConnectionString))
            {
                con.Open();
                using (var cmd = con.CreateCommand())
                {
                    cmd.CommandText = sql;
                    cmd.ExecuteNonQuery();
                }
            }
        }
    }
}
