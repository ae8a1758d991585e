using System;
using System.Collections.Generic;
using System.Linq;
using DrariRia;
using Npgsql;
using Vallalia.Data;
using Xunit;

namespace Vallalia.Tests.DrariRiaParts
{
    /// <summary>
    /// The customer-info sync (113 KundeninfoSyncManager): the person values of the fields linked to a company's
    /// customer-info types, loaded, set and saved through the DrariRia managers, against the PostgreSQL server that
    /// VALLALIA_TEST_PG names; and the sync refusing to run without a signed-in clerk.
    /// </summary>
    public sealed class KundeninfoSyncTests : IDisposable
    {
        private readonly string adminConnectionString = Environment.GetEnvironmentVariable("VALLALIA_TEST_PG");
        private readonly string database = "vallalia_kis_" + Guid.NewGuid().ToString("N").Substring(0, 12);

        public KundeninfoSyncTests()
        {
            if (adminConnectionString != null)
                Execute("CREATE DATABASE " + database);
        }

        [Fact]
        public void ThePersonValuesOfTheLinkedFieldsAreLoadedAndSaved()
        {
            if (adminConnectionString == null)
                return;

            const long firmaId = 5, personId = 7;
            long branche, umsatz, fremd;
            using (VallaliaDbConnection con = Open())
            using (var pool = new ManagerPool("W:", con))
            {
                pool.GetManager<KundeninfoWertManager>().LoadList(new[] { 0L });
                branche = InsertWert(con, "Branche", KundeninfoDatentyp.Text);
                umsatz = InsertWert(con, "Umsatz", KundeninfoDatentyp.Numerisch);
                fremd = InsertWert(con, "Fremd", KundeninfoDatentyp.Text);
                pool.GetManager<KundeninfoWertSyncManager>().Save(new[]
                {
                    new KundeninfoWertSync { FirmaId = firmaId, KundeninfoTypId = 11, KundeninfoWertId = branche },
                    new KundeninfoWertSync { FirmaId = firmaId, KundeninfoTypId = 12, KundeninfoWertId = umsatz },
                    new KundeninfoWertSync { FirmaId = firmaId + 1, KundeninfoTypId = 11, KundeninfoWertId = fremd },
                });
                // A value the person had and that was deleted.
                var alt = new KundeninfoWertPerson { PersonId = personId, KundeninfoWertId = branche, WertText = "Handel" };
                var manager = pool.GetManager<KundeninfoWertPersonManager>();
                manager.Save(alt);
                manager.RemoveExisting(alt);
            }

            using (VallaliaDbConnection con = Open())
            using (var pool = new ManagerPool("W:", con))
            {
                Dictionary<KundeninfoWert, KundeninfoWertPerson> kwps = pool.GetManager<KundeninfoWertSyncManager>().Load(personId, new List<long> { 11, 12 }, firmaId);
                Assert.Equal(new[] { "Branche", "Umsatz" }, kwps.Keys.Select(k => k.Bezeichnung).OrderBy(b => b));
                KundeninfoWert brancheWert = kwps.Keys.Single(k => k.Id == branche);
                Assert.Equal(11L, brancheWert.SyncInformation.KundeninfoTypId);
                Assert.True(kwps[brancheWert].Geloescht);
                Assert.Equal("Handel", kwps[brancheWert].WertText);
                KundeninfoWert umsatzWert = kwps.Keys.Single(k => k.Id == umsatz);
                Assert.Null(kwps[umsatzWert]);

                // As the sync sets them: the deleted value comes back, the missing one is added.
                kwps[brancheWert].WertText = "Dienstleistung";
                kwps[brancheWert].Geloescht = false;
                kwps[umsatzWert] = new KundeninfoWertPerson { PersonId = personId, KundeninfoWert = umsatzWert, WertNumerisch = 1234.5m };
                pool.GetManager<KundeninfoWertPersonManager>().Save(kwps.Values.Where(v => v.Changed).ToList());

                var wert = new KundeninfoWert { Id = umsatz };
                pool.GetManager<KundeninfoWertManager>().LoadSyncInformation(wert);
                Assert.Equal(12L, wert.SyncInformation.KundeninfoTypId);
            }

            using (VallaliaDbConnection con = Open())
            using (var pool = new ManagerPool("W:", con))
            {
                var kwps = pool.GetManager<KundeninfoWertSyncManager>().Load(personId, new List<long> { 11, 12 }, firmaId);
                KundeninfoWertPerson brancheWert = kwps.Single(p => p.Key.Id == branche).Value;
                Assert.False(brancheWert.Geloescht);
                Assert.Equal("Dienstleistung", brancheWert.Wert);
                Assert.Equal(1234.5m, kwps.Single(p => p.Key.Id == umsatz).Value.WertNumerisch);
            }
        }

        [Fact]
        public void TheSyncRefusesToRunWithoutASignedInClerk()
        {
            if (adminConnectionString == null)
                return;

            using (VallaliaDbConnection con = Open())
            using (var pool = new ManagerPool("W:", con))
            {
                Assert.Throws<Vallalia.Security.AccessDeniedException>(() => new KundeninfoSyncManager(null, pool, null));
            }
        }

        private static long InsertWert(VallaliaDbConnection con, string bezeichnung, KundeninfoDatentyp datentyp)
        {
            return VallaliaDataConnector.ExecuteScalarLong(con, "INSERT INTO kundeninfowert (bezeichnung, datentyp) VALUES (@bezeichnung, @datentyp) RETURNING id",
                bezeichnung, (int)datentyp);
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
