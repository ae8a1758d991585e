// Pending: rename to ManagerPoolTests.cs once 043's VallaliaDbConnection and ManagerPool build (they wait on the toolkit's
// DriveMappingCollection: Vallalia.IO.Path.GetUNCName/IsSubstedDrive, Vallalia.Net.NetworkHelper). Passed locally against .ci/run's cluster.
using System;
using System.Data.Common;
using Npgsql;
using Vallalia.Data;
using Xunit;

namespace Vallalia.Tests.Data
{
    /// <summary>
    /// The installation's PostgreSQL database opened through VallaliaDbConnection and shared by a ManagerPool, as the
    /// loaders do with <c>new ManagerPool(laufwerk, con)</c>. Each test gets a database of its own on the server that
    /// VALLALIA_TEST_PG names (.ci/run starts one); without that variable there is no server and the tests do nothing.
    /// </summary>
    public sealed class ManagerPoolTests : IDisposable
    {
        private readonly string adminConnectionString = Environment.GetEnvironmentVariable("VALLALIA_TEST_PG");
        private readonly string database = "vallalia_test_" + Guid.NewGuid().ToString("N").Substring(0, 12);

        public ManagerPoolTests()
        {
            if (adminConnectionString != null)
                Execute("CREATE DATABASE " + database);
        }

        private VallaliaDbConnection Open()
        {
            var server = new NpgsqlConnectionStringBuilder(adminConnectionString);
            return new VallaliaDbConnection(server.Host, server.Port, server.Username, server.Password ?? string.Empty, database);
        }

        /// <summary>
        /// A manager as the pool creates them: constructed with the pool, working through the pool's connection.
        /// </summary>
        public sealed class MandantenListe
        {
            private readonly ManagerPool pool;

            public MandantenListe(ManagerPool pool)
            {
                this.pool = pool;
            }

            public void Add(int nummer, string name)
            {
                VallaliaDataConnector.ExecuteNonQuery(pool.Connection, "INSERT INTO mandant (nummer, name) VALUES (@Nummer, @Name)", nummer, name);
            }

            public string Find(int nummer)
            {
                using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(pool.Connection, "SELECT name FROM mandant WHERE nummer = @Nummer", nummer))
                {
                    return reader.Read() ? VallaliaSQLValues.GetString(reader, 0) : null;
                }
            }
        }

        [Fact]
        public void ManagersOfAPoolShareItsConnectionAndTransaction()
        {
            if (adminConnectionString == null)
                return;

            using (VallaliaDbConnection con = Open())
            {
                Assert.Equal(ServerTypes.PostgreSQL, con.ServerType);
                VallaliaDataConnector.ExecuteNonQuery(con, "CREATE TABLE mandant (nummer integer PRIMARY KEY, name text)");

                using (var pool = new ManagerPool("W:", con))
                {
                    var liste = pool.GetManager<MandantenListe>();
                    Assert.Same(liste, pool.GetManager<MandantenListe>());
                    Assert.Same(con, pool.Connection);

                    liste.Add(20, "Müller & Söhne 'KG'");
                    using (VallaliaDbTransaction trans = pool.StartTransaction())
                    {
                        Assert.Null(pool.StartTransaction());
                        liste.Add(21, "Schmidt");
                        Assert.Equal("Schmidt", liste.Find(21));
                        trans.Rollback();
                    }
                    Assert.Null(liste.Find(21));
                    Assert.Equal("Müller & Söhne 'KG'", liste.Find(20));
                }

                // The pool leaves a connection it was given open.
                Assert.Equal(1, VallaliaDataConnector.ExecuteScalarInt(con, "SELECT COUNT(*) FROM mandant"));
            }
        }

        [Fact]
        public void PoolWithoutConnectionNeedsAConfiguredServerAndADisposedPoolRefusesWork()
        {
            if (adminConnectionString == null)
                return;

            string root = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "vallalia-pool-" + Guid.NewGuid().ToString("N"));
            string programm = System.IO.Path.Combine(root, "winhmd", "programm");
            System.IO.Directory.CreateDirectory(programm);
            System.IO.File.WriteAllText(System.IO.Path.Combine(programm, "vallalia.cfg"), "[Einstellungen]\r\n");
            try
            {
                var pool = new ManagerPool(root);
                var ex = Assert.Throws<InvalidOperationException>(() => pool.Connection);
                Assert.Contains("keine PostgreSQL-Datenbank", ex.Message);
                pool.Dispose();
                Assert.Throws<ObjectDisposedException>(() => pool.GetManager<MandantenListe>());
            }
            finally
            {
                System.IO.Directory.Delete(root, true);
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
                using (var cmd = con.CreateCommand())
                {
                    cmd.CommandText = sql;
                    cmd.ExecuteNonQuery();
                }
            }
        }
    }
}
