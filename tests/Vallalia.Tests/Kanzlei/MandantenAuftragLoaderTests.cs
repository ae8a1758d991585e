using System;
using Npgsql;
using Vallalia.Data;
using Vallalia.Stamm.Kanzlei;
using Xunit;

namespace Vallalia.Tests.Kanzlei
{
    /// <summary>
    /// A client's order is loaded from the work database with its standard order, status and assigned clerks.
    /// </summary>
    public sealed class MandantenAuftragLoaderTests : IDisposable
    {
        private readonly string adminConnectionString = Environment.GetEnvironmentVariable("VALLALIA_TEST_PG");
        private readonly string database = "vallalia_auftr_" + Guid.NewGuid().ToString("N").Substring(0, 12);

        public MandantenAuftragLoaderTests()
        {
            if (adminConnectionString != null)
                Execute(adminConnectionString, "CREATE DATABASE " + database);
        }

        [Fact]
        public void ClientOrderIsLoadedWithStandardOrderStatusAndClerks()
        {
            if (adminConnectionString == null)
                return;

            var db = new NpgsqlConnectionStringBuilder(adminConnectionString) { Database = database }.ConnectionString;
            Execute(db, "CREATE TABLE auftrag (auftragscode text, bezeichnung text, halbfertigerlaubt boolean, siegelliste boolean, "
                + "autotodos boolean, vorgstatusabgerechnet text)");
            Execute(db, "CREATE TABLE mandantauftrag (adresscode text, auftrag text, vzr real, status text, halbfertig boolean)");
            Execute(db, "CREATE TABLE auftragsb (auftrag text, adresscode text, vzr real, sb integer, stunden numeric, planbeginn timestamp)");
            Execute(db, "INSERT INTO auftrag VALUES ('JA', 'Jahresabschluss', true, false, false, 'A'), ('EST', 'Einkommensteuer', false, false, false, NULL)");
            Execute(db, "INSERT INTO mandantauftrag VALUES ('MUELLER', 'JA', 2023.01, 'F', false), ('MUELLER', 'JA', 2022.01, 'A', false)");
            Execute(db, "INSERT INTO auftragsb VALUES ('JA', 'MUELLER', 2023.01, 3, 2.5, '2024-03-01'), ('JA', 'MUELLER', 2023.01, 5, 4, NULL), "
                + "('JA', 'MUELLER', 2022.01, 7, 1, NULL)");

            var server = new NpgsqlConnectionStringBuilder(adminConnectionString);
            using (var vorg = new VallaliaDbConnection(server.Host, server.Port, server.Username, server.Password ?? string.Empty, database))
            {
                var auftrag = AuftragManager.LoadMandantenAuftrag<MandantenAuftrag>(vorg, "mueller", "ja", new MonatJahr(2023, 1));
                Assert.Equal("MUELLER", auftrag.Adresscode);
                Assert.Equal("Jahresabschluss", auftrag.Bezeichnung);
                Assert.Equal(VorgangStatus.Fertig, auftrag.DefinedStatus);
                Assert.Equal(new uint[] { 3, 5 }, new[] { auftrag.Sachbearbeiter[0].Nummer, auftrag.Sachbearbeiter[1].Nummer });
                Assert.Equal(6.5m, auftrag.Planstunden);

                Assert.Null(AuftragManager.LoadMandantenAuftrag<MandantenAuftrag>(vorg, "MUELLER", "EST", new MonatJahr(2023, 1)));
            }
        }

        public void Dispose()
        {
            if (adminConnectionString != null)
                Execute(adminConnectionString, "DROP DATABASE IF EXISTS " + database + " WITH (FORCE)");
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
