using System;
using Npgsql;

namespace Vallalia.Tests.Online
{
    /// <summary>
    /// A database of its own for the online server stand-in of one test class, on the server that VALLALIA_TEST_PG
    /// names (.ci/run starts one), dropped afterwards; without that variable there is none and the tests do nothing.
    /// </summary>
    public sealed class OnlineServerDatabase : IDisposable
    {
        private readonly string adminConnectionString = Environment.GetEnvironmentVariable("VALLALIA_TEST_PG");
        private readonly string database = "vallalia_online_" + Guid.NewGuid().ToString("N").Substring(0, 12);

        public OnlineServerDatabase()
        {
            if (adminConnectionString == null)
                return;
            Execute("CREATE DATABASE " + database);
            ConnectionString = new NpgsqlConnectionStringBuilder(adminConnectionString) { Database = database }.ConnectionString;
        }

        /// <summary>The connection string the server is handed, or null without a server.</summary>
        public string ConnectionString { get; }

        public void Dispose()
        {
            if (ConnectionString == null)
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
