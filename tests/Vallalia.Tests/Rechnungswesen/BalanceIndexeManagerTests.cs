using System;
using Npgsql;
using Vallalia.Data;
using Vallalia.Rechnungswesen;
using Xunit;
using StammKonto = Vallalia.Stamm.Konto;

namespace Vallalia.Tests.Rechnungswesen
{
    /// <summary>
    /// 087's BalanceIndexeManager comparing the older program's accounts with an archive's accounts saved through the
    /// Rechnungswesen managers, against the PostgreSQL server that VALLALIA_TEST_PG names, and its placeholder conversion.
    /// </summary>
    public sealed class BalanceIndexeManagerTests : IDisposable
    {
        private readonly string adminConnectionString = Environment.GetEnvironmentVariable("VALLALIA_TEST_PG");
        private readonly string database = "vallalia_bi_" + Guid.NewGuid().ToString("N").Substring(0, 12);

        public BalanceIndexeManagerTests()
        {
            if (adminConnectionString != null)
                Execute("CREATE DATABASE " + database);
        }

        [Fact]
        public void OnlyAnAccountWhoseOlderSettingsDifferIsLeftToAlign()
        {
            if (adminConnectionString == null)
                return;

            using (VallaliaDbConnection con = Open())
            using (var pool = new ManagerPool("W:", con))
            {
                var plan = new Kontenplan { Nummer = 3, Bezeichnung = "SKR 03" };
                pool.GetManager<KontenplanManager>().SaveKontenplan(plan);
                var baustein = new BuchungTextbaustein { Suchname = "Kasse", Bausteintext = "Kasse |am|", VbId = 7 };
                pool.GetManager<BuchungTextbausteinManager>().SaveBaustein(baustein);
                Sachkonto kasse = Archivkonto(plan, "1000", "Kasse", out Sachkontodaten kasseDaten);
                kasseDaten.TextbausteinId = baustein.Id;
                pool.GetManager<SachkontenManager>().SaveSachkonten(new[] { kasse, Archivkonto(plan, "1200", "Bank", out _) });
            }

            using (VallaliaDbConnection con = Open())
            using (var pool = new ManagerPool("W:", con))
            {
                Sachkonten archiv = pool.GetManager<SachkontenManager>().LoadSachkontenArchiv(ArchivKennzeichnen.Vallalia);
                archiv.Auswertungsdatum = new DateTime(2025, 6, 30);
                var vbKonten = new Vallalia.Stamm.Konten();
                vbKonten.AddKonto(VbKonto(1000, "Kasse", 7));
                vbKonten.AddKonto(VbKonto(1200, "Bank Sparkasse", 0));
                vbKonten.AddKonto(VbKonto(1300, "ohne Gegenstück", 0));

                BalanceIndexe balances = BalanceIndexeManager.LoadBalance("W:", pool, 0, ArchivKennzeichnen.Vallalia, archiv, vbKonten, null, 3);

                BalanceIndex bank = Assert.Single(balances);
                Assert.Equal("1200", bank.PgKonto.GetKontonummer(3));
                Assert.Equal("Kasse", archiv.FindKontoByPlan(3, "1000").CurrentDaten.Textbaustein.Suchname);
            }
        }

        [Fact]
        public void AdjacentPlaceholdersAreAllReplaced()
        {
            Assert.Equal("Zeitraum #901(NEIN, 0, 0, \"MM.yyyy\")#-#901(NEIN, 0, -1, \"MM.yyyy\")# |xy|",
                BalanceIndexeManager.ModifyVbTextbausteinText("Zeitraum |am|-|vm| |xy|"));
        }

        private static Sachkonto Archivkonto(Kontenplan plan, string nummer, string bezeichnung, out Sachkontodaten daten)
        {
            var konto = new Sachkonto { Nummer = nummer, ArchivKz = ArchivKennzeichnen.Vallalia, Funktion = Kontenfunktionen.Undefiniert };
            konto.SetKontonummer(plan, nummer);
            daten = konto.AddDaten(new DateTime(2025, 1, 1));
            daten.BezeichnungFibu = bezeichnung;
            return konto;
        }

        /// <summary>An account of the older program as its loader fills it (no balance-sheet assignment read).</summary>
        private static StammKonto VbKonto(ulong nummer, string bezeichnung, long textbausteinId)
        {
            return new StammKonto(nummer)
            {
                BezeichnungFibu = bezeichnung,
                TextbausteinId = textbausteinId,
                KontoZuordnungOrg = Vallalia.Stamm.KontoZuordnung.FromKuerzel(string.Empty),
                KontoZuordnungOrg43 = Vallalia.Stamm.KontoZuordnung.FromKuerzel(string.Empty),
            };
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
