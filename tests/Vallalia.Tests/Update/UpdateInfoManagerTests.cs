using System;
using DrariRia.Update;
using Npgsql;
using Vallalia.Data;
using Xunit;

namespace Vallalia.Tests.Update
{
    /// <summary>
    /// The update records per area the version of the file it imported (UpdateInfoManager.SaveUpdateVersion) and reads
    /// it back to decide whether a newer file needs importing (LoadUpdateVersion): a second save updates the row.
    /// </summary>
    public sealed class UpdateInfoManagerTests : IDisposable
    {
        private readonly string adminConnectionString = Environment.GetEnvironmentVariable("VALLALIA_TEST_PG");
        private readonly string database = "vallalia_ui_" + Guid.NewGuid().ToString("N").Substring(0, 12);

        public UpdateInfoManagerTests()
        {
            if (adminConnectionString != null)
                Execute("CREATE DATABASE " + database);
        }

        [Fact]
        public void SavedVersionIsReadBackAndASecondSaveUpdatesIt()
        {
            if (adminConnectionString == null)
                return;

            var server = new NpgsqlConnectionStringBuilder(adminConnectionString);
            using (var con = new VallaliaDbConnection(server.Host, server.Port, server.Username, server.Password ?? string.Empty, database))
            using (var pool = new ManagerPool("W:", con))
            {
                // the table exists in an installation; here the entity's manager creates it
                pool.GetManager<UpdateInfoBaseManager>().LoadList(new long[0]);
                var manager = new UpdateInfoManager(pool);

                Assert.Equal(new Version(), manager.LoadUpdateVersion((int)UpdateInfoProg.Banken));
                manager.SaveUpdateVersion((int)UpdateInfoProg.Banken, new Version(1, 2));
                manager.SaveUpdateVersion((int)UpdateInfoProg.Banken, new Version(1, 3));

                Assert.Equal(new Version(1, 3), manager.LoadUpdateVersion((int)UpdateInfoProg.Banken));
                Assert.Single(pool.GetManager<UpdateInfoBaseManager>().LoadList(new long[0]));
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
