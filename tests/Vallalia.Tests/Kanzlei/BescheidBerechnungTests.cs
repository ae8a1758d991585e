using System;
using System.Linq;
using Npgsql;
using Vallalia.Data;
using Vallalia.Kanzlei.Bescheide;
using Vallalia.Stamm.Kanzlei;
using Xunit;

namespace Vallalia.Tests.Kanzlei
{
    /// <summary>
    /// The status of a client's tax return kept through 073's BescheidManager.SetBerechnungStatus (update, else insert;
    /// None deletes) and read back with LoadBerechnungen, against the PostgreSQL server that VALLALIA_TEST_PG names
    /// (a database of its own; without the variable the test does nothing).
    /// </summary>
    public sealed class BescheidBerechnungTests : IDisposable
    {
        private readonly string adminConnectionString = Environment.GetEnvironmentVariable("VALLALIA_TEST_PG");
        private readonly string database = "vallalia_test_" + Guid.NewGuid().ToString("N").Substring(0, 12);

        public BescheidBerechnungTests()
        {
            if (adminConnectionString != null)
                Execute(adminConnectionString, "CREATE DATABASE " + database);
        }

        [Fact]
        public void StatusIsInsertedUpdatedAndDeletedPerClientYearAndTax()
        {
            if (adminConnectionString == null)
                return;

            var server = new NpgsqlConnectionStringBuilder(adminConnectionString) { Database = database };
            Execute(server.ConnectionString, "CREATE TABLE Berechnungen (Steuerart integer, Jahr integer, Mandant integer, BRStatus integer, Datum timestamp, SbNr integer)");
            using (var con = new VallaliaDbConnection(server.Host, server.Port, server.Username, server.Password ?? string.Empty, database))
            {
                BescheidManager.SetBerechnungStatus(con, 7, 42, 2024, Steuerfaelle.Einkommensteuer, SteuerBerechnung.ErkStatus.Geplant);
                BescheidManager.SetBerechnungStatus(con, 8, 42, 2024, Steuerfaelle.Einkommensteuer, SteuerBerechnung.ErkStatus.InArbeit);
                BescheidManager.SetBerechnungStatus(con, 7, 42, 2024, Steuerfaelle.Umsatzsteuer, SteuerBerechnung.ErkStatus.Geplant);
                BescheidManager.SetBerechnungStatus(con, 7, 43, 2024, Steuerfaelle.Einkommensteuer, SteuerBerechnung.ErkStatus.Geplant);

                var est = Assert.Single(BescheidManager.LoadBerechnungen("W:", con, 2024, 2024, new uint[] { 42 }, new[] { Steuerfaelle.Einkommensteuer }));
                Assert.Equal(SteuerBerechnung.ErkStatus.InArbeit, est.Status);
                Assert.Equal(8, est.SbNummer);

                BescheidManager.SetBerechnungStatus(con, 7, 42, 2024, Steuerfaelle.Einkommensteuer, SteuerBerechnung.ErkStatus.None);
                var rest = BescheidManager.LoadBerechnungen("W:", con, 2024, 2024, null, null).ToList();
                Assert.Equal(2, rest.Count);
                Assert.DoesNotContain(rest, b => b.Mandant == 42 && b.Steuerart == Steuerfaelle.Einkommensteuer);
            }
        }

        [Fact]
        public void LetterOfANoticeIsLinkedToThePostbookDocumentOfItsAttachment()
        {
            if (adminConnectionString == null)
                return;

            var server = new NpgsqlConnectionStringBuilder(adminConnectionString) { Database = database };
            Execute(server.ConnectionString, "CREATE TABLE Bescheide (ID integer, VZR double precision)");
            Execute(server.ConnectionString, "CREATE TABLE BescheidKorr (Datum timestamp, DocName varchar(100), TemplateName varchar(100), AnAdresscode varchar(20), "
                + "AnlageID integer, BereichNr integer, BescheidID integer, PbAttID integer)");
            Execute(server.ConnectionString, "CREATE TABLE Anlagen (ID integer, Pb integer, BelegID integer, Sachbearbeiter integer)");
            Execute(server.ConnectionString, "CREATE TABLE Postbuch (ID integer, Pb integer)");
            Execute(server.ConnectionString, "INSERT INTO Bescheide VALUES (1, 2024)");
            Execute(server.ConnectionString, "INSERT INTO BescheidKorr VALUES ('2025-02-03', 'Einspruch.docx', 'Einspruch', 'm100', 0, 1, 1, 10)");
            Execute(server.ConnectionString, "INSERT INTO Anlagen VALUES (10, 2, 77, 5)");
            Execute(server.ConnectionString, "INSERT INTO Postbuch VALUES (77, 2)");
            using (var con = new VallaliaDbConnection(server.Host, server.Port, server.Username, server.Password ?? string.Empty, database))
            {
                var brief = Assert.Single(BescheidManager.LoadKorrespondenz<BescheidBrief>(con, null, 2024, 2024));
                Assert.Equal(10, brief.PostbuchAttId);
                Assert.Equal(77, brief.BelegId);
                Assert.Equal(5, brief.SbNummer);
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
