using System;
using Npgsql;
using Vallalia.Data;
using Vallalia.Kanzlei;
using Vallalia.Stamm;
using Vallalia.Stamm.Kanzlei;
using Xunit;
using Sachbearbeiter = Vallalia.Stamm.Sachbearbeiter.Sachbearbeiter;

namespace Vallalia.Tests.Kanzlei
{
    /// <summary>
    /// A task entry (Vorgang) is created through VorgangManager.CreateVorgang on a task database on PostgreSQL, whose
    /// tables the manager creates, and is found again with its time, effort and text; on a fresh database on the
    /// server that VALLALIA_TEST_PG names, without it the test does nothing.
    /// </summary>
    public sealed class VorgangCreateTests : IDisposable
    {
        private readonly string adminConnectionString = Environment.GetEnvironmentVariable("VALLALIA_TEST_PG");
        private readonly string database = "vallalia_test_" + Guid.NewGuid().ToString("N").Substring(0, 12);

        public VorgangCreateTests()
        {
            if (adminConnectionString != null)
                Execute("CREATE DATABASE " + database);
        }

        [Fact]
        public void CreatedEntryIsFoundAgainWithItsTimeAndEffort()
        {
            if (adminConnectionString == null)
                return;

            var server = new NpgsqlConnectionStringBuilder(adminConnectionString);
            using (var vorg = new VallaliaDbConnection(server.Host, server.Port, server.Username, server.Password ?? string.Empty, database))
            {
                LeaManager.LoadAll(vorg);
                VallaliaDataConnector.ExecuteNonQuery(vorg, "INSERT INTO lea (id, bezeichnung, zeiteingabe, zeiterforderlich, aufwandberechnung) "
                    + "VALUES (21, 'Beratung', TRUE, TRUE, @methode)", (int)LeistungAufwandMethoden.ZeitXSbSatzIntern);
                Assert.True(LeaManager.LoadAll(vorg).TryGetLea(21, out Leistungstyp beratung));
                var adresse = new Adresse { Adresscode = "10001" };
                var sb = new Sachbearbeiter { Nummer = 4, StdSatzIntern = 80m };

                VorgangStatus status = VorgangStatus.Offen;
                LeaErfassungBase first = VorgangManager.CreateVorgang<LeaErfassungBase>(vorg, adresse, sb, beratung, new DateTime(2026, 3, 2),
                    TimeSpan.FromMinutes(90), 0m, null, null, MonatJahr.Empty, ref status, "Herr Berg", "Jahresabschluss besprochen", 0m,
                    default(Zehntel), 0m, 0, false, false, out bool _, laufwerk: null);
                LeaErfassungBase second = VorgangManager.CreateVorgang<LeaErfassungBase>(vorg, adresse, sb, beratung, new DateTime(2026, 3, 3),
                    TimeSpan.FromMinutes(30), 0m, null, null, MonatJahr.Empty, ref status, null, "Rückfrage", 0m,
                    default(Zehntel), 0m, 0, false, false, out bool _, laufwerk: null);

                Assert.Equal(120m, first.Aufwand);
                Assert.Equal(first.Id + 1, second.Id);
                using (var reader = VallaliaDataConnector.ExecuteReader(vorg,
                    "SELECT Adresscode, SachbearbNr, Status, KurzInfo, GesamtBetrag, Zeit FROM Vorgänge WHERE ID = @ID", first.Id))
                {
                    Assert.True(reader.Read());
                    Assert.Equal("10001", reader.GetString(0));
                    Assert.Equal(4, reader.GetInt32(1));
                    Assert.Equal(((char)VorgangStatus.Offen).ToString(), reader.GetString(2));
                    Assert.Equal("Jahresabschluss besprochen", reader.GetString(3));
                    Assert.Equal(120m, reader.GetDecimal(4));
                    Assert.Equal(TimeSpan.FromMinutes(90), reader.GetDateTime(5) - Vallalia.Kanzlei.NullDate.Value);
                }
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
