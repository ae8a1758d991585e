using System;
using System.Linq;
using Npgsql;
using Vallalia.Data;
using Vallalia.Rechnungswesen;
using Xunit;

namespace Vallalia.Tests.Rechnungswesen
{
    /// <summary>
    /// A chart of accounts with its archive accounts saved, loaded and searched by number, and the accounts taken over by
    /// a client, through the Rechnungswesen managers, against the PostgreSQL server that VALLALIA_TEST_PG names.
    /// </summary>
    public sealed class SachkontenManagerTests : IDisposable
    {
        private readonly string adminConnectionString = Environment.GetEnvironmentVariable("VALLALIA_TEST_PG");
        private readonly string database = "vallalia_sk_" + Guid.NewGuid().ToString("N").Substring(0, 12);

        public SachkontenManagerTests()
        {
            if (adminConnectionString != null)
                Execute("CREATE DATABASE " + database);
        }

        [Fact]
        public void AChartWithItsAccountsIsLoadedAndSearched()
        {
            if (adminConnectionString == null)
                return;

            using (VallaliaDbConnection con = Open())
            using (var pool = new ManagerPool("W:", con))
            {
                var plan = new Kontenplan { Nummer = 3, Bezeichnung = "SKR 03" };
                pool.GetManager<KontenplanManager>().SaveKontenplan(plan);
                pool.GetManager<SachkontenManager>().SaveSachkonten(new[]
                {
                    Archivkonto(plan, "1000", "Kasse", Kontenfunktionen.Kasse),
                    Archivkonto(plan, "1200", "Bank", Kontenfunktionen.Bank),
                    Archivkonto(plan, "4210", "Miete", Kontenfunktionen.Undefiniert),
                });
            }

            using (VallaliaDbConnection con = Open())
            using (var pool = new ManagerPool("W:", con))
            {
                var plan = pool.GetManager<KontenplanManager>().LoadKontenplanByNr(3);
                Assert.Equal("SKR 03", plan.Bezeichnung);
                Assert.Equal(new[] { "1000", "1200", "4210" }, pool.GetManager<KontenplanManager>().LoadKontenplanKontonummern(plan));

                var manager = pool.GetManager<SachkontenManager>();
                Sachkonten archiv = manager.LoadSachkontenArchiv(ArchivKennzeichnen.Vallalia);
                archiv.Auswertungsdatum = new DateTime(2025, 6, 30);
                Assert.Equal(3, archiv.Count);
                Sachkonto bank = archiv.FindKontoByPlan(3, "1200");
                Assert.Equal("Bank", bank.BezeichnungFibu);
                Assert.Null(archiv.FindKontoByPlan(3, "1300"));
                Assert.Equal(new[] { bank.Id }, manager.FindKontoIdWithFunction(0, Kontenfunktionen.Bank, 3, ArchivKennzeichnen.Vallalia));

                // A client takes the archive accounts over and finds them under the chart's numbers.
                const long mandantId = 41;
                Assert.False(manager.ExistsSachkontenMandant(mandantId));
                Assert.Equal(3, manager.ImportSachkontenMandant(mandantId).Count);
                Assert.Empty(manager.ImportSachkontenMandant(mandantId));
                Sachkonten eigene = manager.LoadSachkontenMandant(mandantId);
                manager.LoadKontenzuordnungen(eigene);
                long eigeneBank = manager.FindKontoIdWithKontonummer(mandantId, 3, ArchivKennzeichnen.None, new[] { "1200", "9999" }.ToList()).Single().Value;
                Assert.Equal(bank.Id, eigene.FindKontoById(eigeneBank).ArchivKontoId);
                Assert.Equal(eigeneBank, manager.LoadMandantenArchivKonto(mandantId, bank.Id));
                Assert.Equal("1200", eigene.FindKontoById(eigeneBank).GetKontonummer(3));
            }
        }

        [Fact]
        public void ABalanceSheetOutlineWithItsAccountsIsImportedAndTakenOverByAClient()
        {
            if (adminConnectionString == null)
                return;

            const long mandantId = 42;
            using (VallaliaDbConnection con = Open())
            using (var pool = new ManagerPool("W:", con))
            {
                var plan = new Kontenplan { Nummer = 3, Bezeichnung = "SKR 03" };
                pool.GetManager<KontenplanManager>().SaveKontenplan(plan);
                Sachkonto kasse = Archivkonto(plan, "1000", "Kasse", Kontenfunktionen.Kasse);
                Sachkonto bank = Archivkonto(plan, "1200", "Bank", Kontenfunktionen.Bank);
                pool.GetManager<SachkontenManager>().SaveSachkonten(new[] { kasse, bank });

                var gliederung = new Gliederung { Nummer = 10, Bezeichnung = "Bilanz", Typ = Gliederungstyp.Bilanz };
                foreach (var position in new[] { new { Nummer = 100, Konto = kasse }, new { Nummer = 200, Konto = bank } })
                {
                    GliederungPositionDaten daten = gliederung.AddPosition(position.Nummer).AddDaten(new DateTime(2025, 1, 1));
                    daten.Kontenzuordnung = true;
                    daten.AddKonto(position.Konto);
                }
                pool.GetManager<GliederungManager>().ImportGliederung(gliederung, ArchivKennzeichnen.Vallalia);
            }

            using (VallaliaDbConnection con = Open())
            using (var pool = new ManagerPool("W:", con))
            {
                var manager = pool.GetManager<GliederungManager>();
                Gliederung archiv = manager.LoadGliederung(10, 0);
                Assert.Equal(new[] { 100, 200 }, archiv.GetPositionen().Select(p => p.Nummer));
                Assert.Equal("1200", archiv.FindPosition(200).CurrentDaten.Konten.Single().Nummer);
                Assert.Single(manager.LoadListArchiv(ArchivKennzeichnen.Vallalia));

                // Taken over by a client, the positions point at the client's own copies of the accounts.
                pool.GetManager<SachkontenManager>().ImportSachkontenMandant(mandantId);
                manager.ImportGliederung(archiv, mandantId);
                Gliederung eigene = manager.LoadGliederung(10, mandantId);
                var konto = (Sachkonto)eigene.FindPosition(200).CurrentDaten.Konten.Single();
                Assert.Equal(mandantId, konto.MandantId);
                Assert.Equal(archiv.FindPosition(200).CurrentDaten.Konten.Single().Id, konto.ArchivKontoId);
            }
        }

        [Fact]
        public void NewArchiveAccountsAndNumbersAreTakenOverAgainButNoDeletedCopy()
        {
            if (adminConnectionString == null)
                return;

            const long mandantId = 43;
            const SachkontenManager.ReImportPossibleTypes beides =
                SachkontenManager.ReImportPossibleTypes.NeueKonten | SachkontenManager.ReImportPossibleTypes.NeueKontonummern;
            using (VallaliaDbConnection con = Open())
            using (var pool = new ManagerPool("W:", con))
            {
                var manager = pool.GetManager<SachkontenManager>();
                var skr03 = new Kontenplan { Nummer = 3, Bezeichnung = "SKR 03" };
                pool.GetManager<KontenplanManager>().SaveKontenplan(skr03);
                Sachkonto bank = Archivkonto(skr03, "1200", "Bank", Kontenfunktionen.Bank);
                manager.SaveSachkonten(new[] { Archivkonto(skr03, "1000", "Kasse", Kontenfunktionen.Kasse), bank });
                manager.ImportSachkontenMandant(mandantId);
                Assert.Equal(SachkontenManager.ReImportPossibleTypes.None, manager.ReImportSachkontenPossible(mandantId));

                // The archive gains an account and a chart in which the bank has a number; the client drops its cash account.
                var skr04 = new Kontenplan { Nummer = 4, Bezeichnung = "SKR 04" };
                pool.GetManager<KontenplanManager>().SaveKontenplan(skr04);
                manager.SaveSachkonto(Archivkonto(skr03, "4210", "Miete", Kontenfunktionen.Undefiniert));
                bank = manager.LoadSachkonto(bank.Id);
                bank.SetKontonummer(skr04, "1800");
                manager.SaveSachkonto(bank);
                manager.RemoveSachkonten(manager.LoadSachkontenMandant(mandantId).Where(k => k.Nummer == "1000"));
                Assert.Equal(beides, manager.ReImportSachkontenPossible(mandantId));

                manager.ReImportSachkonten(mandantId, beides);
                Assert.Equal(SachkontenManager.ReImportPossibleTypes.None, manager.ReImportSachkontenPossible(mandantId));
                Sachkonten eigene = manager.LoadSachkontenMandant(mandantId);
                manager.LoadKontenzuordnungen(eigene);
                Assert.Equal(new[] { "1200", "4210" }, eigene.Select(k => k.Nummer).OrderBy(n => n));
                Assert.Equal("1800", eigene.Single(k => k.Nummer == "1200").GetKontonummer(4));
                Assert.Equal("1200", eigene.Single(k => k.Nummer == "1200").GetKontonummer(3));
            }
        }

        [Fact]
        public void ADavonPositionKeepsItsTextsInOtherLanguages()
        {
            if (adminConnectionString == null)
                return;

            long id;
            using (VallaliaDbConnection con = Open())
            using (var pool = new ManagerPool("W:", con))
            {
                var position = new DavonPositionen { DavonNr = 7, DavonText = "davon Forderungen" };
                position.DavonTextLanguages["en"] = "thereof receivables";
                position.DavonTextLanguages["fr"] = "dont créances";
                pool.GetManager<SachkontenManager>().SaveDavonPosition(position);
                id = position.Id;
            }

            using (VallaliaDbConnection con = Open())
            using (var pool = new ManagerPool("W:", con))
            {
                var manager = pool.GetManager<SachkontenManager>();
                DavonPositionen position = manager.LoadDavonPosition(id);
                manager.LoadDavonPositionenLanguages(new[] { position }, false);
                Assert.Equal("thereof receivables", position.GetDavonText(System.Globalization.CultureInfo.GetCultureInfo("en")));
                // An edited text is changed and a dropped language is deleted on the next save.
                position.DavonTextLanguages["EN"] = "of which receivables";
                position.DavonTextLanguages.Remove("fr");
                manager.SaveDavonPosition(position);
            }

            using (VallaliaDbConnection con = Open())
            using (var pool = new ManagerPool("W:", con))
            {
                var manager = pool.GetManager<SachkontenManager>();
                var positionen = manager.LoadDavonPositionen();
                manager.LoadDavonPositionenLanguages(positionen.Values, false);
                Assert.Equal(new[] { "en" }, positionen[7].DavonTextLanguages.Keys);
                Assert.Equal("of which receivables", positionen[7].DavonTextLanguages["en"]);
            }
        }

        private static Sachkonto Archivkonto(Kontenplan plan, string nummer, string bezeichnung, Kontenfunktionen funktion)
        {
            var konto = new Sachkonto { Nummer = nummer, ArchivKz = ArchivKennzeichnen.Vallalia, Funktion = funktion };
            konto.SetKontonummer(plan, nummer);
            konto.AddDaten(new DateTime(2025, 1, 1)).BezeichnungFibu = bezeichnung;
            return konto;
        }

        private VallaliaDbConnection Open()
        {
            var server = new NpgsqlConnectionStringBuilder(adminConnectionString);
            return new VallaliaDbConnection(server.Host, server.Port, server.Username, server.Password ?? string.Empty, database);
        }

        public void Dispose()
        {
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
