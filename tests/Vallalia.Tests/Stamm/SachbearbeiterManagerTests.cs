using System;
using System.Linq;
using Npgsql;
using Vallalia.Data;
using Vallalia.Stamm.Sachbearbeiter;
using Xunit;

namespace Vallalia.Tests.Stamm
{
    /// <summary>
    /// The office's clerks are listed from the organisation database: former clerks are left out, and a deputy who left is not linked while the clerk keeps his number.
    /// </summary>
    public sealed class SachbearbeiterManagerTests : IDisposable
    {
        private readonly string adminConnectionString = Environment.GetEnvironmentVariable("VALLALIA_TEST_PG");
        private readonly string database = "vallalia_sb_" + Guid.NewGuid().ToString("N").Substring(0, 12);

        public SachbearbeiterManagerTests()
        {
            if (adminConnectionString != null)
                Execute(adminConnectionString, "CREATE DATABASE " + database);
        }

        [Fact]
        public void CurrentClerksAreLoadedWithTheirDeputies()
        {
            if (adminConnectionString == null)
                return;

            var db = new NpgsqlConnectionStringBuilder(adminConnectionString) { Database = database }.ConnectionString;
            Execute(db, "CREATE TABLE sachbearbeiter (nummer integer, kurzbezeichnung text, adresscode text, abteilung integer, nebenstelle text, "
                + "kostenstelle double precision, kostentraeger double precision, eintrittsdatum timestamp, austrittsdatum timestamp, "
                + "kanzleiinhaber boolean, teamleiter boolean, passwort text, vsatzintern integer, verrechnungssatz integer, vertretung integer, "
                + "anmeldung boolean, keinezeiterfassung boolean, mapiadresse text, eurodatabenutzerkennung text, suchname text)");
            Execute(db, "INSERT INTO sachbearbeiter (nummer, kurzbezeichnung, vertretung, austrittsdatum) VALUES "
                + "(1, 'MM', 2, NULL), (2, 'KS', 1, NULL), (3, 'AB', 1, '2001-06-30'), (4, 'CD', 3, NULL)");

            var server = new NpgsqlConnectionStringBuilder(adminConnectionString);
            using (var org = new VallaliaDbConnection(server.Host, server.Port, server.Username, server.Password ?? string.Empty, database))
            {
                var current = SachbearbeiterManager.LoadAll<Sachbearbeiter>(org, true);
                Assert.Equal(new uint[] { 1, 2, 4 }, current.Select(s => s.Nummer).ToArray());
                Assert.Equal("KS", current[0].Vertreter.Kurzbezeichnung);
                Assert.Equal(3u, current[2].NummerVertreter);

                Assert.Equal(4, SachbearbeiterManager.LoadAll<Sachbearbeiter>(org, false).Count);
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
