using System;
using DrariRia;
using Npgsql;
using Vallalia.Data;
using Vallalia.Rechnungswesen;
using Xunit;

namespace Vallalia.Tests.Fibu
{
    /// <summary>
    /// Whether a client is kept in vallalia.fibu on a date, and whether its activation is running, asked through
    /// FibuAktivChecker as the bookkeeping managers do, against the PostgreSQL server that VALLALIA_TEST_PG names.
    /// </summary>
    public sealed class FibuAktivCheckerTests : IDisposable
    {
        private readonly string adminConnectionString = Environment.GetEnvironmentVariable("VALLALIA_TEST_PG");
        private readonly string database = "vallalia_fa_" + Guid.NewGuid().ToString("N").Substring(0, 12);

        public FibuAktivCheckerTests()
        {
            if (adminConnectionString != null)
                Execute("CREATE DATABASE " + database);
        }

        [Fact]
        public void ClientIsActiveFromItsLowestActivatedFiscalYearAndWhileNoActivationRuns()
        {
            if (adminConnectionString == null)
                return;

            using (VallaliaDbConnection con = Open())
            using (var pool = new ManagerPool("W:", con))
            {
                var wj2024 = new Wirtschaftsjahr { Beginndatum = new DateTime(2024, 1, 1), Endedatum = new DateTime(2024, 12, 31), Status = WirtschaftsjahrStatus.Aktuell };
                var wj2025 = new Wirtschaftsjahr { Beginndatum = new DateTime(2025, 1, 1), Endedatum = new DateTime(2025, 12, 31), Status = WirtschaftsjahrStatus.Aktuell };
                var mandant = new Mandant { Nummer = 1001, Bezeichnung = "Müller GmbH", Person = new JuristischePerson() };
                mandant.Wirtschaftsjahre.Add(wj2024);
                mandant.Wirtschaftsjahre.Add(wj2025);
                mandant.WirtschaftsjahreLoaded = true;
                pool.GetManager<MandantManager>().SaveMandant(mandant);

                // Not activated: inactive on every date.
                Assert.False(FibuAktivChecker.IsActive(pool, mandant.Id, new DateTime(2025, 3, 1)));
                Assert.False(FibuAktivChecker.IsMandantActive(pool, mandant.Id, out _));

                pool.GetManager<MandantFibuAktivManager>().InsertNew(new MandantFibuAktiv
                {
                    MandantId = mandant.Id, WirtschaftsjahrNiedrigstId = wj2025.Id, VersionNr = MandantFibuAktiv.VersionDTSDokBelegZuord
                });

                Assert.True(FibuAktivChecker.IsActive(pool, mandant.Id, new DateTime(2025, 3, 1)));
                Assert.False(FibuAktivChecker.IsActive(pool, mandant.Id, new DateTime(2024, 6, 30)));
                Assert.True(FibuAktivChecker.IsActiveWithMNr(pool, 1001, new DateTime(2026, 1, 5)));
                Assert.True(FibuAktivChecker.IsActive(pool, wj2025.Id));
                Assert.False(FibuAktivChecker.IsActive(pool, wj2024));
                Assert.True(FibuAktivChecker.IsMandantActive(pool, mandant.Id, out MandantFibuAktiv aktiv));
                Assert.Equal(wj2025.Id, aktiv.WirtschaftsjahrNiedrigstId);

                // An activation lock on the client is reported with who holds it.
                Assert.False(FibuAktivChecker.IsActivationRunning(pool, mandant.Id, out ObjectLock none));
                Assert.Null(none);
                pool.GetManager<ObjectLockManager>().InsertNew(new ObjectLock
                {
                    LockType = ObjectLockType.VallaliaFibuActivation, ObjectId = mandant.Id, UserName = "anna", MachineName = "PC7"
                });
                Assert.True(FibuAktivChecker.IsActivationRunningWithMNr(pool, 1001, out ObjectLock running));
                Assert.Equal("anna", running.UserName);
                Assert.False(FibuAktivChecker.IsActivationContinuedRunning(pool, mandant.Id, out _));
            }
        }

        private VallaliaDbConnection Open()
        {
            var server = new NpgsqlConnectionStringBuilder(adminConnectionString);
            return new VallaliaDbConnection(server.Host, server.Port, server.Username, server.Password ?? string.Empty, database);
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
