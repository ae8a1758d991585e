using System;
using Npgsql;
using Vallalia.Data;
using Vallalia.Rechnungswesen;
using Vallalia.Rechnungswesen.Mahnwesen;
using Xunit;

namespace Vallalia.Tests.Rechnungswesen
{
    /// <summary>
    /// The dunning run of a client: the open items due for their next reminder level, loaded through 088's
    /// Mahnwesen.MahnungManager against the PostgreSQL server that VALLALIA_TEST_PG names (a database of its own;
    /// without the variable the test does nothing).
    /// </summary>
    public sealed class MahnungLoadTests : IDisposable
    {
        private readonly string adminConnectionString = Environment.GetEnvironmentVariable("VALLALIA_TEST_PG");
        private readonly string database = "vallalia_test_" + Guid.NewGuid().ToString("N").Substring(0, 12);

        public MahnungLoadTests()
        {
            if (adminConnectionString != null)
                Execute(adminConnectionString, "CREATE DATABASE " + database);
        }

        [Fact]
        public void DueItemsGetTheNextLevelAndItsFee()
        {
            if (adminConnectionString == null)
                return;

            var server = new NpgsqlConnectionStringBuilder(adminConnectionString) { Database = database };
            Execute(server.ConnectionString,
                "CREATE TABLE konto (id bigint, nummer varchar(20), mandantid bigint, typ integer, geloescht boolean DEFAULT FALSE);" +
                "CREATE TABLE personenkonto (id bigint, kundennummer varchar(20));" +
                "CREATE TABLE kontodaten (id bigint, kontoid bigint, gueltigab date, bezeichnungfibu varchar(40), selektion varchar(20), geloescht boolean DEFAULT FALSE);" +
                "CREATE TABLE personenkontodaten (id bigint, mahnsperre boolean, mhngohnezinsen boolean, mhngohnegebuehr boolean, personid bigint, geloescht boolean DEFAULT FALSE);" +
                "CREATE TABLE oposbeleg (id bigint, kontoid bigint, mandantid bigint, belegnummer varchar(20), selektion varchar(20), ismahnsperre boolean DEFAULT FALSE, geloescht boolean DEFAULT FALSE);" +
                "CREATE TABLE oposzahlungsplan (id bigint, oposbelegid bigint, mahnzaehler smallint, rechnungsdatum date, faelligkeitsdatum date, zahlplandatum date, geloescht boolean DEFAULT FALSE);" +
                "CREATE TABLE oposbuchung (id bigint, oposzahlungsplanid bigint, rechnungsbetrag numeric, zahlungsbetrag numeric, skontobetrag numeric, geloescht boolean DEFAULT FALSE);" +
                "CREATE TABLE mahnungsdruck (id bigint, belegid bigint, mzaehler integer, mahndatum timestamp, pdfausdruckid bigint, geloescht boolean DEFAULT FALSE);" +
                // debtor 10001 (reminders allowed) and debtor 10002 (reminders blocked), both of client 7
                "INSERT INTO konto VALUES (1, '10001', 7, 1), (2, '10002', 7, 1);" +
                "INSERT INTO personenkonto VALUES (1, 'K1'), (2, 'K2');" +
                "INSERT INTO kontodaten VALUES (11, 1, '2020-01-01', 'Müller', ''), (12, 2, '2020-01-01', 'Schmidt', '');" +
                "INSERT INTO personenkontodaten VALUES (11, FALSE, FALSE, FALSE, 5), (12, TRUE, FALSE, FALSE, 6);" +
                // R-1 due since May, never reminded; R-2 paid; R-3 reminded once on 25 June; R-9 on the blocked account
                "INSERT INTO oposbeleg VALUES (100, 1, 7, 'R-1', ''), (101, 1, 7, 'R-2', ''), (102, 1, 7, 'R-3', ''), (200, 2, 7, 'R-9', '');" +
                "INSERT INTO oposzahlungsplan VALUES (1000, 100, 0, '2026-04-15', '2026-05-01', NULL), (1010, 101, 0, '2026-04-15', '2026-05-01', NULL)," +
                " (1020, 102, 1, '2026-04-01', '2026-04-15', NULL), (2000, 200, 0, '2026-04-15', '2026-05-01', NULL);" +
                "INSERT INTO oposbuchung VALUES (1, 1000, 119, 0, 0), (2, 1010, 50, 48, 2), (3, 1020, 80, 30, 0), (4, 2000, 60, 0, 0);" +
                "INSERT INTO mahnungsdruck VALUES (1, 102, 1, '2026-06-25', 0)");

            var parameter = new MahnParameter
            {
                MandantId = 7,
                Mahnstufe1 = true,
                Mahnstufe2 = true,
                Mahnintervall1 = 14,
                Mahnintervall2 = 14,
                MitMahngebuehr1 = true,
                MahngebuehrBetrag1 = 5m,
            };

            using (var con = new VallaliaDbConnection(server.Host, server.Port, server.Username, server.Password ?? string.Empty, database))
            using (var pool = new ManagerPool("W:", con))
            using (var manager = new MahnungManager(pool))
            {
                var mahnungen = manager.LoadMahnungenByKontenIds(parameter, new DateTime(2026, 6, 30), null);

                MahnungKonto konto = Assert.Single(mahnungen.Values);
                Assert.Equal("10001", konto.Kontonummer);
                MahnungBeleg beleg = Assert.Single(konto.Belege.Values);
                Assert.Equal("R-1", beleg.Belegnummer);
                Assert.Equal(1, beleg.Mahnstufe);
                Assert.Equal(119m, beleg.Rest);
                Assert.Equal(5m, beleg.Mahngebuehr);

                // on 10 July the interval of R-3's second level (14 days from 25 June) has passed as well
                var spaeter = manager.LoadMahnungenByKontenIds(parameter, new DateTime(2026, 7, 10), null);
                Assert.Equal(new[] { "R-1", "R-3" }, new System.Collections.Generic.List<string>(spaeter[1].Belege.Keys).ToArray());
                Assert.Equal(2, spaeter[1].Belege["R-3"].Mahnstufe);
                Assert.Equal(new DateTime(2026, 6, 25), spaeter[1].Belege["R-3"].LetzteMahnDatum);
            }
        }

        [Fact]
        public void TheRemindersPrintedForTheChosenAccountsAreListed()
        {
            if (adminConnectionString == null)
                return;

            var server = new NpgsqlConnectionStringBuilder(adminConnectionString) { Database = database };
            Execute(server.ConnectionString,
                "CREATE TABLE konto (id bigint, nummer varchar(20), mandantid bigint, typ integer, geloescht boolean DEFAULT FALSE);" +
                "CREATE TABLE kontodaten (id bigint, kontoid bigint, gueltigab date, bezeichnungfibu varchar(40), selektion varchar(20), geloescht boolean DEFAULT FALSE);" +
                "CREATE TABLE personenkontodaten (id bigint, geloescht boolean DEFAULT FALSE);" +
                "CREATE TABLE oposbeleg (id bigint, kontoid bigint, mandantid bigint, belegnummer varchar(20), geloescht boolean DEFAULT FALSE);" +
                "CREATE TABLE mahnungsdruck (id bigint, belegid bigint, mzaehler integer, mahndatum timestamp, pdfausdruckid bigint, geloescht boolean DEFAULT FALSE);" +
                // debtors 10001 and 10002 of client 7, each reminded once for one invoice
                "INSERT INTO konto VALUES (1, '10001', 7, 1), (2, '10002', 7, 1);" +
                "INSERT INTO kontodaten VALUES (11, 1, '2020-01-01', 'Müller', ''), (12, 2, '2020-01-01', 'Schmidt', '');" +
                "INSERT INTO personenkontodaten VALUES (11), (12);" +
                "INSERT INTO oposbeleg VALUES (100, 1, 7, 'R-1'), (200, 2, 7, 'R-9');" +
                "INSERT INTO mahnungsdruck VALUES (1, 100, 1, '2026-06-25', 0), (2, 200, 1, '2026-06-26', 0)");

            using (var con = new VallaliaDbConnection(server.Host, server.Port, server.Username, server.Password ?? string.Empty, database))
            using (var pool = new ManagerPool("W:", con))
            using (var manager = new MahnungManager(pool))
            {
                MahnungsdruckSimple druck = Assert.Single(manager.LoadMahnungsdrucke(7, new long[] { 1 }).Values);
                Assert.Equal("R-1", druck.OposBelegNr);
                Assert.Equal(new DateTime(2026, 6, 25), druck.Mahndatum);
            }
        }

        public void Dispose()
        {
            if (adminConnectionString == null)
                return;
            NpgsqlConnection.ClearAllPools();
            Execute(adminConnectionString, "DROP DATABASE IF EXISTS " + database + " WITH (FORCE)");
        }

        private static void Execute(string connectionString, string sql)
        {
            using (var con = new NpgsqlConnection(connectionString))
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
