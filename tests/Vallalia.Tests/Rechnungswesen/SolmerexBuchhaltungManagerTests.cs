using System;
using System.Linq;
using DrariRia;
using Npgsql;
using Vallalia.Data;
using Vallalia.Rechnungswesen;
using Vallalia.Rechnungswesen.Kostenstellen;
using Xunit;

namespace Vallalia.Tests.Rechnungswesen
{
    /// <summary>
    /// The cost-centre bookkeeping through SolmerexBuchhaltungManager (its tables and table groups), against the
    /// PostgreSQL server that VALLALIA_TEST_PG names.
    /// </summary>
    public sealed class SolmerexBuchhaltungManagerTests : IDisposable
    {
        private readonly string adminConnectionString = Environment.GetEnvironmentVariable("VALLALIA_TEST_PG");
        private readonly string database = "vallalia_kst_" + Guid.NewGuid().ToString("N").Substring(0, 12);

        public SolmerexBuchhaltungManagerTests()
        {
            if (adminConnectionString != null)
                Execute("CREATE DATABASE " + database);
        }

        [Fact]
        public void TheTablesOfAReportComeBackWithTheirCostCentreNumbers()
        {
            if (adminConnectionString == null)
                return;

            using (var con = OpenConnection())
            using (var pool = new ManagerPool("W:", con))
            using (var manager = new SolmerexBuchhaltungManager(pool))
            {
                var mandant = SaveMandant(pool);
                var kostenstellen = pool.GetManager<KostenstelleManager>();
                var verwaltung = new Kostenstelle { Nummer = 100, Bezeichnung = "Verwaltung", MandantId = mandant.Id };
                var werkstatt = new Kostenstelle { Nummer = 200, Bezeichnung = "Werkstatt", MandantId = mandant.Id };
                kostenstellen.SaveKostenstelleTraeger(verwaltung);
                kostenstellen.SaveKostenstelleTraeger(werkstatt);

                DateTime stichtag = new DateTime(2026, 6, 30);
                manager.SaveTabellen(new[]
                {
                    new SolmerexTabelle { MandantId = mandant.Id, GliederungId = 7, Nummer = 1, Prozent = 40m, QuelleSolmeRexId = verwaltung.Id, ZielSolmeRexId = werkstatt.Id },
                    new SolmerexTabelle { MandantId = mandant.Id, GliederungId = 8, Nummer = 2, Prozent = 10m, QuelleSolmeRexId = werkstatt.Id, ZielSolmeRexId = verwaltung.Id },
                }, stichtag);

                var tabelle = manager.LoadTabellen(mandant.Id, stichtag, 7).Values.Single();

                Assert.Equal(40m, tabelle.Prozent);
                Assert.Equal("100", tabelle.DisplayQuelleSolmeRexNr);
                Assert.Equal("200", tabelle.DisplayZielSolmeRexNr);
                Assert.Equal(tabelle.Id, manager.LoadTabelle(tabelle.Id, stichtag).Id);
            }
        }

        [Fact]
        public void TheGroupSearchRanksTheExactNumberFirstAndCountsTheTablesUsingAGroup()
        {
            if (adminConnectionString == null)
                return;

            using (var con = OpenConnection())
            using (var pool = new ManagerPool("W:", con))
            using (var manager = new SolmerexBuchhaltungManager(pool))
            {
                var mandant = SaveMandant(pool);
                var miete = new SolmerexTabelleGruppe { MandantId = mandant.Id, Nummer = 7, Bezeichnung = "Miete" };
                var nebenkosten = new SolmerexTabelleGruppe { MandantId = mandant.Id, Nummer = 70, Bezeichnung = "Mietnebenkosten" };
                var personal = new SolmerexTabelleGruppe { MandantId = mandant.Id, Nummer = 3, Bezeichnung = "Personal 7" };
                manager.SaveTabellenGruppen(new[] { miete, nebenkosten, personal });
                manager.SaveTabellen(new[] { new SolmerexTabelle { MandantId = mandant.Id, GliederungId = 7, Nummer = 1, BuchungsgruppeId = miete.Id } }, new DateTime(2026, 6, 30));

                // "7": the number itself, then numbers starting with 7, then names containing it
                var treffer = manager.SearchTabellenGruppe(mandant.Id, "7", 10, true);
                Assert.Equal(new[] { "7", "70", "3" }, treffer.Select(x => x.Number));
                Assert.Equal("Miete", treffer[0].Name);
                Assert.Equal(new int?[] { 1, 0, 0 }, treffer.Select(x => x.AnzahlVerwendung));

                Assert.Equal(new[] { "Miete", "Mietnebenkosten" }, manager.SearchTabellenGruppe(mandant.Id, "miet", 10, false).Select(x => x.Name));
            }
        }

        private VallaliaDbConnection OpenConnection()
        {
            var server = new NpgsqlConnectionStringBuilder(adminConnectionString);
            return new VallaliaDbConnection(server.Host, server.Port, server.Username, server.Password ?? string.Empty, database);
        }

        private static Mandant SaveMandant(ManagerPool pool)
        {
            var wj = new Wirtschaftsjahr { Beginndatum = new DateTime(2026, 1, 1), Endedatum = new DateTime(2026, 12, 31), Status = WirtschaftsjahrStatus.Aktuell };
            var mandant = new Mandant { Nummer = 1001, Bezeichnung = "Müller GmbH", Person = new JuristischePerson() };
            mandant.Wirtschaftsjahre.Add(wj);
            mandant.WirtschaftsjahreLoaded = true;
            pool.GetManager<MandantManager>().SaveMandant(mandant);
            return mandant;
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
