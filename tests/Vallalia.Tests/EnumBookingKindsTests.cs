using System;
using System.Collections.Generic;
using Npgsql;
using Vallalia.Data;
using Vallalia.Rechnungswesen;
using Xunit;

namespace Vallalia.Tests
{
    /// <summary>
    /// A ledger account's transfer type (SachkontoUmbKontotyp) stored as a number in the PostgreSQL server that
    /// VALLALIA_TEST_PG names, read back by SachkontenManager and shown by 087's balance comparison (BalanceIndex).
    /// </summary>
    public sealed class EnumBookingKindsTests : IDisposable
    {
        private readonly string adminConnectionString = Environment.GetEnvironmentVariable("VALLALIA_TEST_PG");
        private readonly string database = "vallalia_umb_" + Guid.NewGuid().ToString("N").Substring(0, 12);

        public EnumBookingKindsTests()
        {
            if (adminConnectionString != null)
                Execute(adminConnectionString, "CREATE DATABASE " + database);
        }

        [Fact]
        public void AStoredTransferTypeTwoShowsAsNetto()
        {
            if (adminConnectionString == null)
                return;

            using (VallaliaDbConnection con = Open())
            using (var pool = new ManagerPool("W:", con))
            {
                var plan = new Kontenplan { Nummer = 3, Bezeichnung = "SKR 03" };
                pool.GetManager<KontenplanManager>().SaveKontenplan(plan);
                var konto = new Sachkonto { Nummer = "4900", ArchivKz = ArchivKennzeichnen.Vallalia, Funktion = Kontenfunktionen.Undefiniert };
                konto.SetKontonummer(plan, "4900");
                konto.AddDaten(new DateTime(2025, 1, 1)).BezeichnungFibu = "Sonstige Aufwendungen";
                pool.GetManager<SachkontenManager>().SaveSachkonten(new[] { konto });
            }
            // 2 is Netto in the first commit's numbering of the type.
            Execute(new NpgsqlConnectionStringBuilder(adminConnectionString) { Database = database }.ConnectionString, "UPDATE kontodaten SET umbkontotyp = 2");

            using (VallaliaDbConnection con = Open())
            using (var pool = new ManagerPool("W:", con))
            {
                Sachkonten archiv = pool.GetManager<SachkontenManager>().LoadSachkontenArchiv(ArchivKennzeichnen.Vallalia);
                archiv.Auswertungsdatum = new DateTime(2025, 6, 30);
                var balances = new BalanceIndexe(0, ArchivKennzeichnen.Vallalia, archiv, new SortedDictionary<int, Steuerschluessel>(), new Dictionary<int, DavonPositionen>(), null, 3, null, null,
                    DisconnectedSachkontoProperties.None, DisconnectedSachkontodatenProperties.UmbKontoTyp, DisconnectedSachkontodatenExProperties.None, BalanceIndexColumnType.None, null, null);
                var index = new BalanceIndex(balances, archiv.FindKontoByPlan(3, "4900"), new Vallalia.Stamm.Konto(4900), null);

                Assert.Equal("Netto", index.GetDisplayValue(DisconnectedSachkontodatenProperties.UmbKontoTyp, false));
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
            Execute(adminConnectionString, "DROP DATABASE IF EXISTS " + database + " WITH (FORCE)");
        }

        private static void Execute(string connectionString, string sql)
        {
            using (var con = new NpgsqlConnection(connectionString))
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
