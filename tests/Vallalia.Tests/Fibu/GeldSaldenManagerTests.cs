using System;
using System.Collections.Generic;
using System.IO;
using Npgsql;
using Vallalia.Data;
using Vallalia.Fibu;
using Xunit;

namespace Vallalia.Tests.Fibu
{
    /// <summary>
    /// The bank balances of a client (GeldSaldenManager.LoadSalden): the account values of the period plus the clearing
    /// entries not yet posted, read from the client tables of the older database layout.
    /// </summary>
    public sealed class GeldSaldenManagerTests : IDisposable
    {
        private readonly string adminConnectionString = Environment.GetEnvironmentVariable("VALLALIA_TEST_PG");
        private readonly string database = "vallalia_gs_" + Guid.NewGuid().ToString("N").Substring(0, 12);
        private readonly string rewPath = Path.Combine(Path.GetTempPath(), "vallalia_gs_" + Guid.NewGuid().ToString("N"));

        public GeldSaldenManagerTests()
        {
            if (adminConnectionString != null)
                Execute(adminConnectionString, "CREATE DATABASE " + database);
            Directory.CreateDirectory(rewPath);
        }

        [Fact]
        public void BankBalanceAddsThePeriodsAccountValuesAndTheUnpostedClearingEntries()
        {
            if (adminConnectionString == null)
                return;

            var db = new NpgsqlConnectionStringBuilder(adminConnectionString) { Database = database }.ConnectionString;
            Execute(db, "CREATE TABLE sachkonten (kontonummer double precision, kontobezeichnungfibu text, kontenart text, interimskonto bigint)");
            Execute(db, "CREATE TABLE clearing (kontonummer double precision, bankleitzahl integer, bankkontonummer bigint, clearingdaten text, dateiextension text, "
                + "iban text, interimdeb bigint, interimkred bigint, lastschriftpfad text, ueberweisungpfad text, absender text, absender2 text, ausgabeformat integer)");
            Execute(db, "CREATE TABLE clearingbuchungen (bankleitzahl integer, kontonummer bigint, kzsollhaben text, datum timestamp, betrag numeric, "
                + "betragverbucht numeric, kzgeloescht boolean, sammelpos integer)");
            Execute(db, "CREATE TABLE kontenwerte (kontonummer double precision, wirtschaftsjahr integer, monat integer, ebwert numeric, pvzsoll numeric, pvzhaben numeric)");
            Execute(db, "INSERT INTO sachkonten VALUES (1200, 'Bank', 'b', 0), (1000, 'Kasse', 'k', 0)");
            Execute(db, "INSERT INTO clearing (kontonummer, bankleitzahl, bankkontonummer, ausgabeformat) VALUES (1200, 37040044, 532013000, 0)");
            // January and February count; March lies after the key date, the cash account is no bank account
            Execute(db, "INSERT INTO kontenwerte VALUES (1200, 2025, 1, 1000, 500, 200), (1200, 2025, 2, 0, 300, 100), (1200, 2025, 3, 0, 999, 0), "
                + "(1000, 2025, 1, 50, 0, 0)");
            // an unposted credit of 80 (of which 30 posted already) and a deleted one
            Execute(db, "INSERT INTO clearingbuchungen VALUES (37040044, 532013000, 'S', '2025-02-10', 80, 30, false, NULL), "
                + "(37040044, 532013000, 'S', '2025-02-11', 1000, 0, true, NULL)");

            var server = new NpgsqlConnectionStringBuilder(adminConnectionString);
            using (var con = new VallaliaDbConnection(server.Host, server.Port, server.Username, server.Password ?? string.Empty, database))
            {
                SortedDictionary<ulong, GeldSaldo> salden = GeldSaldenManager.LoadSalden<GeldSaldo>("W:", con, rewPath, new ulong[] { 1200 },
                    new DateTime(2025, 1, 1), new DateTime(2025, 2, 28), out List<string> messages);

                GeldSaldo bank = Assert.Single(salden.Values);
                Assert.Equal(1200UL, bank.Kontonummer);
                // 1000 + 500 - 200 + 300 - 100 from the account values, 80 - 30 from clearing
                Assert.Equal(1550m, bank.Saldo);
                Assert.Equal(new DateTime(2025, 2, 10), bank.LetzterAbruf);
                Assert.Empty(messages);
            }
        }

        [Fact]
        public void APartlyPostedDebitEntryLowersTheBankBalanceByItsOpenAmountOnly()
        {
            if (adminConnectionString == null)
                return;

            var db = new NpgsqlConnectionStringBuilder(adminConnectionString) { Database = database }.ConnectionString;
            Execute(db, "CREATE TABLE sachkonten (kontonummer double precision, kontobezeichnungfibu text, kontenart text, interimskonto bigint);"
                + "CREATE TABLE clearing (kontonummer double precision, bankleitzahl integer, bankkontonummer bigint, clearingdaten text, dateiextension text, "
                + "iban text, interimdeb bigint, interimkred bigint, lastschriftpfad text, ueberweisungpfad text, absender text, absender2 text, ausgabeformat integer);"
                + "CREATE TABLE clearingbuchungen (bankleitzahl integer, kontonummer bigint, kzsollhaben text, datum timestamp, betrag numeric, "
                + "betragverbucht numeric, kzgeloescht boolean, sammelpos integer);"
                + "CREATE TABLE kontenwerte (kontonummer double precision, wirtschaftsjahr integer, monat integer, ebwert numeric, pvzsoll numeric, pvzhaben numeric);"
                + "INSERT INTO sachkonten VALUES (1200, 'Bank', 'b', 0);"
                + "INSERT INTO clearing (kontonummer, bankleitzahl, bankkontonummer, ausgabeformat) VALUES (1200, 37040044, 532013000, 0);"
                // a debit of 100, of which 30 are posted already
                + "INSERT INTO clearingbuchungen VALUES (37040044, 532013000, 'H', '2025-02-10', 100, 30, false, NULL)");

            var server = new NpgsqlConnectionStringBuilder(adminConnectionString);
            using (var con = new VallaliaDbConnection(server.Host, server.Port, server.Username, server.Password ?? string.Empty, database))
            {
                SortedDictionary<ulong, GeldSaldo> salden = GeldSaldenManager.LoadSalden<GeldSaldo>("W:", con, rewPath, new ulong[] { 1200 },
                    new DateTime(2025, 1, 1), new DateTime(2025, 2, 28), out List<string> messages);

                Assert.Equal(-70m, Assert.Single(salden.Values).Saldo);
            }
        }

        public void Dispose()
        {
            Directory.Delete(rewPath, true);
            if (adminConnectionString != null)
            {
                NpgsqlConnection.ClearAllPools();
                Execute(adminConnectionString, "DROP DATABASE IF EXISTS " + database + " WITH (FORCE)");
            }
        }

        private static void Execute(string connectionString, string sql)
        {
            using (var con = new NpgsqlConnection(connectionString))
            {
                con.Open();
                using (var cmd = new NpgsqlCommand(sql, con))
                    cmd.ExecuteNonQuery();
            }
        }
    }
}
