using System;
using System.Collections.Generic;
using Npgsql;
using Vallalia.Anlag.Lib;
using Vallalia.Data;
using Vallalia.Rechnungswesen;
using Xunit;

namespace Vallalia.Tests.Anlag
{
    /// <summary>
    /// The reductions of an asset's acquisition cost (AHK-Minderungen) saved and loaded per asset through 015's
    /// AfaAfaBuchungAkhMinderungManager, with their commercial (HB) and tax (SB) bookings, against the PostgreSQL server
    /// that VALLALIA_TEST_PG names (a database of its own per test; without the variable the test does nothing).
    /// </summary>
    public sealed class AkhMinderungManagerTests : IDisposable
    {
        private readonly string adminConnectionString = Environment.GetEnvironmentVariable("VALLALIA_TEST_PG");
        private readonly string database = "vallalia_test_" + Guid.NewGuid().ToString("N").Substring(0, 12);

        public AkhMinderungManagerTests()
        {
            if (adminConnectionString != null)
                Execute("CREATE DATABASE " + database);
        }

        [Fact]
        public void ReductionsOfAnAssetComeBackWithTheirBookingsAndDeletedOnesOnlyOnRequest()
        {
            if (adminConnectionString == null)
                return;

            var server = new NpgsqlConnectionStringBuilder(adminConnectionString);
            using (var con = new VallaliaDbConnection(server.Host, server.Port, server.Username, server.Password ?? string.Empty, database))
            using (var pool = new ManagerPool("W:", con))
            {
                var hb = new AfaBuchung { AHK = 12000m, AHKAbzugsbetrag = 2500m, AfaLaufend = 950m, MonateRestnutzung = 60 };
                pool.GetManager<AfaBuchungManager>().InsertNew(hb);
                var sb = new AfaBuchungEStG { AHK = 12000m };
                pool.GetManager<AfaBuchungEStGManager>().InsertNew(sb);

                var manager = pool.GetManager<AfaAfaBuchungAkhMinderungManager>();
                var zuschuss = new AfaAfaBuchungAkhMinderung { Betrag = 2500m, GrundAhkAbzug = AfaGrundAhkAbzug.Zuschuss, WirtschaftsgutId = 7, BuchungHb = hb, BuchungSb = sb };
                manager.InsertNew(zuschuss);
                var storniert = new AfaAfaBuchungAkhMinderung { Betrag = 300m, GrundAhkAbzug = AfaGrundAhkAbzug.Ruecklage, WirtschaftsgutId = 7 };
                manager.InsertNew(storniert);
                manager.RemoveExisting(storniert);
                manager.InsertNew(new AfaAfaBuchungAkhMinderung { Betrag = 80m, GrundAhkAbzug = AfaGrundAhkAbzug.IAB, WirtschaftsgutId = 8 });

                Dictionary<long, List<AfaAfaBuchungAkhMinderung>> geladen = manager.LoadAfaAfaBuchungAkhMinderungen(7, false);
                AfaAfaBuchungAkhMinderung minderung = Assert.Single(Assert.Single(geladen).Value);
                Assert.Equal(zuschuss.Id, minderung.Id);
                Assert.Equal(2500m, minderung.Betrag);
                Assert.Equal(AfaGrundAhkAbzug.Zuschuss, minderung.GrundAhkAbzug);
                Assert.True(minderung.IsValid);
                Assert.False(minderung.Changed);
                Assert.Equal(hb.Id, minderung.BuchungHb.Id);
                Assert.Equal(2500m, minderung.BuchungHb.AHKAbzugsbetrag);
                Assert.Equal(60, minderung.BuchungHb.MonateRestnutzung);
                Assert.Equal(sb.Id, minderung.BuchungSb.Id);

                Assert.Equal(2, manager.LoadAfaAfaBuchungAkhMinderungen(7, true)[7].Count);
                Assert.Empty(manager.LoadAfaAfaBuchungAkhMinderungen(9, true));
            }
        }

        [Fact]
        public void AReductionNeedsAnAmountAndAReason()
        {
            Assert.False(new AfaAfaBuchungAkhMinderung { Betrag = 0m, GrundAhkAbzug = AfaGrundAhkAbzug.Zuschuss }.IsValid);
            Assert.False(new AfaAfaBuchungAkhMinderung { Betrag = 100m, GrundAhkAbzug = AfaGrundAhkAbzug.Kein }.IsValid);
            Assert.True(new AfaAfaBuchungAkhMinderung { Betrag = -100m, GrundAhkAbzug = AfaGrundAhkAbzug.Ersatz }.IsValid);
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
