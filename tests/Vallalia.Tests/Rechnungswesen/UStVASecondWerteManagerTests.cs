using System;
using Npgsql;
using Vallalia.Data;
using Vallalia.Fibu.Voranmeldung.Models;
using Vallalia.Rechnungswesen;
using Vallalia.Rechnungswesen.UStVA;
using Xunit;

namespace Vallalia.Tests.Rechnungswesen
{
    /// <summary>
    /// The ZM values of a quarter that 088's UStVASecondWerteManager sums for the threshold of section 18a UStG, read from the
    /// UStVA entries of the bookings against the PostgreSQL server that VALLALIA_TEST_PG names (a database of its own;
    /// without the variable the test does nothing).
    /// </summary>
    public sealed class UStVASecondWerteManagerTests : IDisposable
    {
        private readonly string adminConnectionString = Environment.GetEnvironmentVariable("VALLALIA_TEST_PG");
        private readonly string database = "vallalia_test_" + Guid.NewGuid().ToString("N").Substring(0, 12);

        public UStVASecondWerteManagerTests()
        {
            if (adminConnectionString != null)
                Execute("CREATE DATABASE " + database);
        }

        [Fact]
        public void QuarterSumsTheLastEntryOfEachBookingAsAccountAndAsCounterAccount()
        {
            if (adminConnectionString == null)
                return;

            var server = new NpgsqlConnectionStringBuilder(adminConnectionString);
            using (var con = new VallaliaDbConnection(server.Host, server.Port, server.Username, server.Password ?? string.Empty, database))
            using (var pool = new ManagerPool("W:", con))
            {
                pool.GetManager<UStVASecondManager>().Save(new UStVASecond { MandantId = 7, AbJahr = 2024, UStVASecondIsActive = true });
                var buchungen = pool.GetManager<UStVASecondBuchungManager>();
                // Booking 101 was corrected: only its second entry (150) counts; 103 lies in July, outside the quarter.
                buchungen.Save(Eintrag(101, 1, 5, 500, 0, 100m, 0m));
                buchungen.Save(Eintrag(101, 2, 5, 500, 0, 150m, 0m));
                buchungen.Save(Eintrag(102, 1, 6, 0, 500, 0m, 40m));
                buchungen.Save(Eintrag(103, 1, 7, 500, 0, 999m, 0m));

                var quartal = new VaMeldezeitraum(UStVARhythmus.Quartal, new DateTime(2024, 4, 1), new DateTime(2024, 6, 30), 2024);
                var werte = UStVASecondWerteManager.UStVaSecond_LoadZMMeldezeitraumsWerte(pool, 7, new[] { (false, 500L) },
                    default(KontenwertArt), 2024, quartal, default(BuchungSearchDates));

                var wert = Assert.Single(werte);
                Assert.Equal(150m, wert.OK);
                Assert.Equal(40m, wert.IK);
            }
        }

        [Fact]
        public void AQuarterOfThePreviousYearSumsThatYearsEntries()
        {
            if (adminConnectionString == null)
                return;

            var server = new NpgsqlConnectionStringBuilder(adminConnectionString);
            using (var con = new VallaliaDbConnection(server.Host, server.Port, server.Username, server.Password ?? string.Empty, database))
            using (var pool = new ManagerPool("W:", con))
            {
                pool.GetManager<UStVASecondManager>().Save(new UStVASecond { MandantId = 7, AbJahr = 2023, UStVASecondIsActive = true });
                var buchungen = pool.GetManager<UStVASecondBuchungManager>();
                // November 2023 and November 2024 on the same account
                buchungen.Save(Eintrag(201, 1, 11, 500, 0, 70m, 0m, 2023));
                buchungen.Save(Eintrag(202, 1, 11, 500, 0, 900m, 0m));

                // the check of 2024 looks back at the fourth quarter of 2023
                var quartal = new VaMeldezeitraum(UStVARhythmus.Quartal, new DateTime(2023, 10, 1), new DateTime(2023, 12, 31), 2023);
                var werte = UStVASecondWerteManager.UStVaSecond_LoadZMMeldezeitraumsWerte(pool, 7, new[] { (false, 500L) },
                    default(KontenwertArt), 2024, quartal, default(BuchungSearchDates));

                Assert.Equal(70m, Assert.Single(werte).OK);
            }
        }

        private static UStVASecondBuchung Eintrag(long buchungId, int zaehler, short monat, long kontoId, long gkontoId, decimal betragKonto, decimal betragGegenkonto, short jahr = 2024)
        {
            return new UStVASecondBuchung
            {
                MandantId = 7, BuchungId = buchungId, Zaehler = zaehler, VAJahr = jahr, VAMonat = monat, Datum = new DateTime(jahr, monat, 10),
                KontoId = kontoId, GKontoId = gkontoId, BetragKonto = betragKonto, BetragGegenkonto = betragGegenkonto
            };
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
