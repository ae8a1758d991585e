using System;
using System.Collections.Generic;
using Npgsql;
using Vallalia.Data;
using Vallalia.Rechnungswesen;
using Xunit;

namespace Vallalia.Tests.Rechnungswesen
{
    /// <summary>
    /// The account values of a client's fiscal year summed from its postings through BuchungBilanzManager.LoadKostenstellenwerte,
    /// against the PostgreSQL server that VALLALIA_TEST_PG names.
    /// </summary>
    public sealed class BuchungBilanzManagerKontenwerteTests : IDisposable
    {
        private readonly string adminConnectionString = Environment.GetEnvironmentVariable("VALLALIA_TEST_PG");
        private readonly string database = "vallalia_bbm_" + Guid.NewGuid().ToString("N").Substring(0, 12);

        public BuchungBilanzManagerKontenwerteTests()
        {
            if (adminConnectionString != null)
                Execute("CREATE DATABASE " + database);
        }

        [Fact]
        public void TheAccountValuesOfAFiscalYearAreSummedFromItsPostings()
        {
            if (adminConnectionString == null)
                return;

            var server = new NpgsqlConnectionStringBuilder(adminConnectionString);
            using (var con = new VallaliaDbConnection(server.Host, server.Port, server.Username, server.Password ?? string.Empty, database))
            using (var pool = new ManagerPool("W:", con))
            {
                var wj = new DrariRia.Wirtschaftsjahr { MandantId = 7, Beginndatum = new DateTime(2026, 1, 1), Endedatum = new DateTime(2026, 12, 31) };
                pool.GetManager<DrariRia.WirtschaftsjahrManager>().InsertNew(wj);
                var manager = pool.GetManager<BuchungBilanzManager>();
                // two postings of the year and one opening balance, with the value kinds postings are saved with
                foreach (var (betrag, art) in new[] { (119.00m, BuchungswertKennzeichen.JVZ), (50.00m, BuchungswertKennzeichen.JVZ), (30.00m, BuchungswertKennzeichen.EB) })
                {
                    manager.Save(new BuchungBilanz
                    {
                        MandantId = 7, WirtschaftsjahrId = wj.Id, Belegdatum = new DateTime(2026, 3, 31), Betrag = betrag,
                        SollHaben = SollHabenKennzeichen.Soll, Typ = BuchungBilanzTypen.Finanzbuchhaltung,
                        BetragTyp = art, KontoId = 4210, GKontoId = 1200,
                    });
                }

                Dictionary<long, BuchungBilanzKontenwert> werte = manager.LoadKostenstellenwerte(new long[] { 4210, 1200 }, null, null, 7,
                    new DateTime(2026, 1, 1), new DateTime(2026, 12, 31), BuchungBilanzTypen.Finanzbuchhaltung, false, System.Threading.CancellationToken.None);

                Assert.Equal(169.00m, werte[4210].JvzSoll);
                Assert.Equal(169.00m, werte[1200].JvzHaben);
                Assert.Equal(30.00m, werte[4210].EB);
                Assert.Equal(-30.00m, werte[1200].EB);
            }
        }

        [Fact]
        public void ABeforeLoadHandlersBookingCodesFilterTheAccountValues()
        {
            if (adminConnectionString == null)
                return;

            var server = new NpgsqlConnectionStringBuilder(adminConnectionString);
            using (var con = new VallaliaDbConnection(server.Host, server.Port, server.Username, server.Password ?? string.Empty, database))
            using (var pool = new ManagerPool("W:", con))
            {
                var wj = new DrariRia.Wirtschaftsjahr { MandantId = 7, Beginndatum = new DateTime(2026, 1, 1), Endedatum = new DateTime(2026, 12, 31) };
                pool.GetManager<DrariRia.WirtschaftsjahrManager>().InsertNew(wj);
                var manager = pool.GetManager<BuchungBilanzManager>();
                // one consolidation posting and one posting without a booking code
                foreach (var (betrag, code) in new[] { (119.00m, Buchungscodes.Konsolidierung), (50.00m, default(Buchungscodes)) })
                {
                    manager.Save(new BuchungBilanz
                    {
                        MandantId = 7, WirtschaftsjahrId = wj.Id, Belegdatum = new DateTime(2026, 3, 31), Betrag = betrag,
                        SollHaben = SollHabenKennzeichen.Soll, Typ = BuchungBilanzTypen.Finanzbuchhaltung,
                        BetragTyp = BuchungswertKennzeichen.JVZ, KontoId = 4210, GKontoId = 1200, Buchungscode = code,
                    });
                }

                // the handler asks for the consolidation postings only
                manager.BeforeLoadBuchungswerte += (sender, e) => e.Buchungscodes.Add(Buchungscodes.Konsolidierung);
                Dictionary<long, BuchungBilanzKontenwert> werte = manager.LoadKostenstellenwerte(new long[] { 4210 }, null, null, 7,
                    new DateTime(2026, 1, 1), new DateTime(2026, 12, 31), BuchungBilanzTypen.Finanzbuchhaltung, false, System.Threading.CancellationToken.None);

                Assert.Equal(119.00m, werte[4210].JvzSoll);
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
