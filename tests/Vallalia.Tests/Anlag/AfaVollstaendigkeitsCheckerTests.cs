using System;
using System.IO;
using System.Linq;
using Npgsql;
using Vallalia.Anlag.Lib;
using Vallalia.Data;
using Vallalia.Rechnungswesen;
using Xunit;

namespace Vallalia.Tests.Anlag
{
    /// <summary>
    /// 015's AfaVollstaendigkeitsChecker over several asset accounts at once, on a client database that starts empty on the
    /// test PostgreSQL server (VALLALIA_TEST_PG; without it the test does nothing), reached through the drive's connection cache.
    /// </summary>
    public sealed class AfaVollstaendigkeitsCheckerTests : IDisposable
    {
        private readonly string adminConnectionString = Environment.GetEnvironmentVariable("VALLALIA_TEST_PG");
        private readonly string mandDatabase = "vallalia_mand_" + Guid.NewGuid().ToString("N").Substring(0, 12);
        private readonly string laufwerk = Path.Combine(Path.GetTempPath(), "afavollst_" + Guid.NewGuid().ToString("N"));

        public AfaVollstaendigkeitsCheckerTests()
        {
            Directory.CreateDirectory(laufwerk);
            if (adminConnectionString == null)
                return;
            Execute("CREATE DATABASE " + mandDatabase);
            var server = new NpgsqlConnectionStringBuilder(adminConnectionString);
            ConnectionStringCache.AddConnectionString(new VallaliaDbKey(laufwerk, VallaliaDbTypEnum.Mand, 1001, true), new VallaliaConnectionString(ServerTypes.PostgreSQL,
                server.Host, server.Port, MsSQLAuthTypes.UserPassword, server.Username, server.Password ?? string.Empty, mandDatabase));
        }

        [Fact]
        public void APostingTheAssetsDoNotHoldMarksOnlyItsOwnAccountIncomplete()
        {
            if (adminConnectionString == null)
                return;

            using (var mand = new VallaliaDbConnection(laufwerk, VallaliaDbTypEnum.Mand, 1001, false))
            using (var pool = new ManagerPool(laufwerk, mand))
            {
                // the client (a BilMoG year 2026) with its asset on 0490, and a second asset bought the same day on 0480
                var (stamm, wj, mandant, _, _, anlage, _) = AfaBuchungBilanzManagerTests.CreateAsset(pool, bilmog: true);
                mandant.AfaAccessMandant = new AfaAccessMandant(new Vallalia.Stamm.Mandant(laufwerk, 1001));
                DateTime von = new DateTime(2000, 1, 1), bis = new DateTime(2099, 12, 31);
                var positionen = pool.GetManager<AfaPositionenManager>().GetPositionen(mandant, GliederungsdatenEnum.Wirtschaftsgut);
                var zweites = mandant.Sachkonten.Single(k => k.Nummer == "0480");
                var konto = new AfaWgKonto { Kontonummer = 480, SachkontoId = zweites.Id };
                pool.GetManager<WgKontoManager>().InsertNew(konto);
                pool.GetManager<AfaPositionenManager>().AddWgKonten(von, bis, positionen.First().Id, konto.Id);
                var wg = new AfaWirtschaftsgut { Nummer = 2, Bezeichnung = "Schrank", BeginnAbschreibung = new DateTime(2026, 4, 15), Anschaffungsdatum = new DateTime(2026, 4, 15) };
                pool.GetManager<AfaWirtschaftsgutManager>().InsertNew(wg);
                pool.GetManager<WgKontoManager>().AddWgListe(von, bis, konto.Id, wg.Id);
                pool.GetManager<AfaBuchungManager>().InsertNew(new AfaBuchung { WirtschaftsgutId = wg.Id, AfaBuchungsart = AfaWgBuchungsart.Anschaffung, Buchungsdatum = new DateTime(2026, 4, 15), AHK = 6000m, AHKUrspruenglich = 6000m, BuchwertAktuell = 6000m });

                // the user's commercial balance posting on 0490 that no asset holds
                pool.GetManager<BuchungBilanzManager>().SaveBuchungBilanz(new[] { new BuchungBilanz { MandantId = stamm.Id, WirtschaftsjahrId = wj.Id, Belegdatum = new DateTime(2026, 6, 30), Betrag = 500m,
                    SollHaben = SollHabenKennzeichen.Soll, Typ = BuchungBilanzTypen.Handelsbilanz, BetragTyp = BuchungswertKennzeichen.JVZ, KontoId = anlage, GKontoId = KontoId(mandant, "2310"), Quelle = Buchungsquellen.Dialogerfassung } });

                positionen = pool.GetManager<AfaPositionenManager>().GetPositionen(mandant, GliederungsdatenEnum.Wirtschaftsgut);
                using (var accessConPool = new VallaliaConnectionPool(laufwerk))
                {
                    var status = new AfaVollstaendigkeitsChecker(laufwerk, mandant, new DateTime(2026, 12, 31)).CheckVollstaendigkeit(pool, accessConPool,
                        new[] { mandant.Sachkonten.Single(k => k.Id == anlage), zweites }, BetrachtungBilanz.Handelsbilanz, positionen);

                    Assert.False(status[anlage]);
                    Assert.True(status[zweites.Id]);
                }
            }
        }

        private static long KontoId(AfaMandant mandant, string nummer) => mandant.Sachkonten.Single(k => k.Nummer == nummer).Id;

        public void Dispose()
        {
            ConnectionStringCache.Clear();
            Directory.Delete(laufwerk, true);
            if (adminConnectionString == null)
                return;
            NpgsqlConnection.ClearAllPools();
            Execute("DROP DATABASE IF EXISTS " + mandDatabase + " WITH (FORCE)");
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
