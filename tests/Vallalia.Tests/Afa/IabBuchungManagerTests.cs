using System;
using System.Collections.Generic;
using System.Linq;
using Npgsql;
using Vallalia.Anlag.Lib;
using Vallalia.Data;
using Vallalia.Rechnungswesen;
using Xunit;

namespace Vallalia.Tests.Afa
{
    /// <summary>
    /// The bookings of an investment deduction (IAB) saved through 015's AfaAfaIabBuchungManager and loaded back per
    /// asset link, in date order, with the balance posting they were booked with; against the PostgreSQL server that
    /// VALLALIA_TEST_PG names (a database of its own; without the variable the test does nothing).
    /// </summary>
    public sealed class IabBuchungManagerTests : IDisposable
    {
        private readonly string adminConnectionString = Environment.GetEnvironmentVariable("VALLALIA_TEST_PG");
        private readonly string database = "vallalia_afa_" + Guid.NewGuid().ToString("N").Substring(0, 12);

        public IabBuchungManagerTests()
        {
            if (adminConnectionString != null)
                Execute("CREATE DATABASE " + database);
        }

        [Fact]
        public void BookingsOfALinkComeBackInDateOrderWithTheirPostingAndDeletedOnesOnlyOnRequest()
        {
            if (adminConnectionString == null)
                return;

            var server = new NpgsqlConnectionStringBuilder(adminConnectionString);
            using (var con = new VallaliaDbConnection(server.Host, server.Port, server.Username, server.Password ?? string.Empty, database))
            using (var pool = new ManagerPool("W:", con))
            {
                var posting = new BuchungBilanz { MandantId = 7, Nummer = 42, Betrag = 4000m };
                pool.GetManager<BuchungBilanzBaseManager>().Save(posting);

                var manager = pool.GetManager<AfaAfaIabBuchungManager>();
                var hinzurechnung = new AfaAfaIabBuchung { Wg_IabId = 5, IabBuchungsart = AfaIabBuchungsart.IabHinzurechnung, Buchungsdatum = new DateTime(2026, 6, 30), BetragManuell = 4000m, BilanzBuchungId = posting.Id };
                var abzug = new AfaAfaIabBuchung { Wg_IabId = 5, IabBuchungsart = AfaIabBuchungsart.IabAbzug, Buchungsdatum = new DateTime(2025, 12, 31), BetragManuell = 4000m, VbErfassungsnummer = 17 };
                var minderung = new AfaAfaIabBuchung { Wg_IabId = 5, IabBuchungsart = AfaIabBuchungsart.Minderung, Buchungsdatum = new DateTime(2026, 7, 1), BetragManuell = 4000m };
                var buchungen = new AfaAfaIabBuchungCollection();
                buchungen.AddRange(new[] { hinzurechnung, abzug, minderung, new AfaAfaIabBuchung { Wg_IabId = 6, Buchungsdatum = new DateTime(2026, 1, 1) } });
                Assert.True(manager.SaveBuchungen(buchungen, null, null));
                Assert.True(abzug.Id > 0);

                minderung.Geloescht = true;
                manager.SaveBuchungen(buchungen, null, null);

                List<AfaAfaIabBuchung> geladen = manager.GetIabBuchungCollection(new long[] { 5 }, false).ToList();
                Assert.Equal(new[] { abzug.Id, hinzurechnung.Id }, geladen.Select(b => b.Id));
                Assert.Equal(17L, geladen[0].Erfassungnummer);
                Assert.Equal(posting.Id, geladen[1].BilanzBuchung.Id);
                Assert.Equal(42L, geladen[1].Erfassungnummer);
                Assert.Equal(3, manager.GetIabBuchungCollection(new long[] { 5 }, true).Count);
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
