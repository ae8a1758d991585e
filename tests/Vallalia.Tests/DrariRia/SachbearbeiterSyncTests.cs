using System;
using System.Collections.Generic;
using System.Linq;
using DrariRia;
using Npgsql;
using Vallalia.Data;
using Xunit;
using AlterSachbearbeiter = Vallalia.Stamm.Sachbearbeiter.Sachbearbeiter;

namespace Vallalia.Tests.DrariRiaParts
{
    /// <summary>
    /// The clerk import of the firm editor (095 SachbearbeiterSyncManager, opened through ImportSBDialog): the office's
    /// clerks become clerks of the standard firm, against the PostgreSQL server that VALLALIA_TEST_PG names.
    /// </summary>
    public sealed class SachbearbeiterSyncTests : IDisposable
    {
        private readonly string adminConnectionString = Environment.GetEnvironmentVariable("VALLALIA_TEST_PG");
        private readonly string database = "vallalia_sbs_" + Guid.NewGuid().ToString("N").Substring(0, 12);

        public SachbearbeiterSyncTests()
        {
            if (adminConnectionString != null)
                Execute("CREATE DATABASE " + database);
        }

        [Fact]
        public void ClerksWithATakenOverAddressAreImportedOnce()
        {
            if (adminConnectionString == null)
                return;

            var server = new NpgsqlConnectionStringBuilder(adminConnectionString);
            using (var con = new VallaliaDbConnection(server.Host, server.Port, server.Username, server.Password ?? string.Empty, database))
            using (var pool = new ManagerPool("W:", con))
            {
                var sync = pool.GetManager<SachbearbeiterSyncManager>();
                Assert.Equal(DateTime.MinValue, sync.GetLastImportDate());
                pool.GetManager<AdresseToPersonManager>().Save(new AdresseToPerson { Adresscode = "SB1", PersonId = 41, ImportFirmaId = pool.StandardFirmaId });

                var alte = new List<AlterSachbearbeiter> { Alt(1, "AB", "SB1"), Alt(2, "CD", "SB2") };
                Assert.Equal(new uint[] { 1 }, sync.Import(alte, out List<AlterSachbearbeiter> ohnePerson));
                Assert.Equal(2u, ohnePerson.Single().Nummer);
                DateTime erste = sync.GetLastImportDate();
                Assert.NotEqual(DateTime.MinValue, erste);

                SBFirmen firma = pool.GetManager<SBFirmenManager>().LoadForFirma(pool.StandardFirmaId).Single();
                Assert.Equal(1, firma.SbNrFirma);
                Sachbearbeiter sb = pool.GetManager<SachbearbeiterManager>().LoadList(new[] { firma.SachbearbeiterId }).Values.Single();
                Assert.Equal(41L, sb.PersonId);
                Assert.Equal("AB", sb.Initialen);

                // A second run leaves the clerk with that number as it is.
                Assert.Empty(sync.Import(alte, out ohnePerson));
                Assert.Single(pool.GetManager<SBFirmenManager>().LoadForFirma(pool.StandardFirmaId));
                Assert.True(sync.GetLastImportDate() >= erste);
            }
        }

        private static AlterSachbearbeiter Alt(uint nummer, string kurz, string adresscode)
        {
            return new AlterSachbearbeiter { Nummer = nummer, Kurzbezeichnung = kurz, Adresscode = adresscode };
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
