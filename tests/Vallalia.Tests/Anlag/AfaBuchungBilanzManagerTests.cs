using System;
using Npgsql;
using Vallalia.Anlag.Lib;
using Vallalia.Data;
using Vallalia.Rechnungswesen;
using Xunit;

namespace Vallalia.Tests.Anlag
{
    /// <summary>
    /// The year-end depreciation posting of 015's AfaBuchungBilanzManager.GenerateAbschreibung, against the PostgreSQL
    /// server that VALLALIA_TEST_PG names (a database of its own; without the variable the test does nothing).
    /// </summary>
    public sealed class AfaBuchungBilanzManagerTests : IDisposable
    {
        private readonly string adminConnectionString = Environment.GetEnvironmentVariable("VALLALIA_TEST_PG");
        private readonly string database = "vallalia_test_" + Guid.NewGuid().ToString("N").Substring(0, 12);

        public AfaBuchungBilanzManagerTests()
        {
            if (adminConnectionString != null)
                Execute("CREATE DATABASE " + database);
        }

        [Fact]
        public void AKeyDateOutsideTheFiscalYearsIsRefusedOnceTaxKey99IsFound()
        {
            if (adminConnectionString == null)
                return;

            var server = new NpgsqlConnectionStringBuilder(adminConnectionString);
            using (var con = new VallaliaDbConnection(server.Host, server.Port, server.Username, server.Password ?? string.Empty, database))
            using (var pool = new ManagerPool("W:", con))
            {
                // tables that loading the positions reads with its own SQL (a manager creates its table on first use)
                pool.GetManager<WgFoerdermittelManager>().LoadList(new long[0]);
                pool.GetManager<AfaGesetzManager>().LoadList(new long[0]);
                pool.GetManager<AfaAfaWirtschaftsgutIabManager>().LoadList(new long[0]);
                pool.GetManager<AfaWgFremdkapitalzinsenManager>().LoadList(new long[0]);
                // tax key 99 (depreciation postings) as the program's own archive holds it
                pool.GetManager<SteuerschluesselManager>().InsertNew(new Steuerschluessel { Nummer = 99, ArchivKz = ArchivKennzeichnen.Vallalia });

                var wj = new DrariRia.Wirtschaftsjahr { MandantId = 7, Beginndatum = new DateTime(2026, 1, 1), Endedatum = new DateTime(2026, 12, 31) };
                var mandant = new AfaMandant { Id = 7 };
                mandant.Sachkonten.Add(new Sachkonto { Id = 4830 });
                mandant.AddAfaZeitraum(new AfaZeitraum(wj, false, false, false, false, false), false);

                // the posting looks for tax key 99 among the keys of all archives, then for the fiscal year of the key date
                var ex = Assert.Throws<Exception>(() => pool.GetManager<AfaBuchungBilanzManager>()
                    .GenerateAbschreibung("W:", mandant, 3, new DateTime(2027, 12, 31), null, null));
                Assert.Contains("Stichtag", ex.Message);
            }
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
                using (var cmd = new NpgsqlCommand(sql, con))
                    cmd.ExecuteNonQuery();
            }
        }
    }
}
