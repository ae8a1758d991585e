using System;
using System.IO;
using Npgsql;
using Vallalia.ApplicationServices;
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
    /// server that VALLALIA_TEST_PG names, without it the test does nothing. A file attached to an entry through
    /// VorgangAttachmentCreator is found again through the entry's attachments with its name and content.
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
                Leistungstyp beratung = CreateBeratung(vorg);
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

        [Fact]
        public void AnEntryWithAnEmptyOrderCodeIsCreatedWithoutOrder()
        {
            if (adminConnectionString == null)
                return;

            var server = new NpgsqlConnectionStringBuilder(adminConnectionString);
            using (var vorg = new VallaliaDbConnection(server.Host, server.Port, server.Username, server.Password ?? string.Empty, database))
            {
                VorgangStatus status = VorgangStatus.Offen;
                LeaErfassungBase lea = VorgangManager.CreateVorgang<LeaErfassungBase>(vorg, new Adresse { Adresscode = "10001" },
                    new Sachbearbeiter { Nummer = 4 }, CreateBeratung(vorg), new DateTime(2026, 3, 2), TimeSpan.FromMinutes(30), 0m, null,
                    string.Empty, MonatJahr.Empty, ref status, null, "Telefonat", 0m, default(Zehntel), 0m, 0, false, false, out bool _, laufwerk: null);

                Assert.Equal(string.Empty, lea.Auftragscode);
                Assert.Equal(1, vorg.ExecuteScalarInt("SELECT COUNT(*) FROM Vorgänge WHERE ID = @ID", lea.Id));
            }
        }

        [Fact]
        public void NoAttachmentsAreLoadedForAnEmptyListOfEntries()
        {
            if (adminConnectionString == null)
                return;

            var server = new NpgsqlConnectionStringBuilder(adminConnectionString);
            using (var vorg = new VallaliaDbConnection(server.Host, server.Port, server.Username, server.Password ?? string.Empty, database))
            {
                Assert.Empty(VorgangManager.LoadAttachments<VorgangAttachment>(vorg, 1, new int[0]));
            }
        }

        [Fact]
        public void AttachedFileIsFoundAgainWithItsNameAndContent()
        {
            if (adminConnectionString == null)
                return;

            // A drive whose area 1 (its folder of task databases exists) keeps its task database on the test database, and so
            // do the central and address databases, under the drive names the pool asks for. (A redirect file hmdvorg.mdb.srv
            // would say the same; its user and password are encoded by the licence module, which this machine lacks.)
            var server = new NpgsqlConnectionStringBuilder(adminConnectionString);
            string laufwerk = Path.Combine(Path.GetTempPath(), "vorgatt_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(laufwerk, "winhmd", "daten", "vorgang"));
            var cs = new VallaliaConnectionString(ServerTypes.PostgreSQL, server.Host, server.Port, MsSQLAuthTypes.UserPassword,
                server.Username, server.Password ?? string.Empty, database);
            ConnectionStringCache.AddConnectionString(new VallaliaDbKey(laufwerk, VallaliaDbTypEnum.Org, 0, true), cs);
            ConnectionStringCache.AddConnectionString(new VallaliaDbKey(laufwerk, VallaliaDbTypEnum.Vorg, 1, true), cs);
            // the area's central drive as DbInfoManager.LoadBereiche reads it
            string zentral = laufwerk + Path.VolumeSeparatorChar + Path.DirectorySeparatorChar;
            ConnectionStringCache.AddConnectionString(new VallaliaDbKey(zentral, VallaliaDbTypEnum.Adr, 0, true), cs);
            string datei = Path.Combine(laufwerk, "Vollmacht.txt");
            File.WriteAllText(datei, "Vollmacht für das Finanzamt");
            try
            {
                using (var vorg = new VallaliaDbConnection(server.Host, server.Port, server.Username, server.Password ?? string.Empty, database))
                {
                    VallaliaDataConnector.ExecuteNonQuery(vorg, "CREATE TABLE VorgangsBereiche (ID integer, Bezeichnung varchar(50), Laufwerk varchar(255), "
                        + "ZentralLaufwerk varchar(255))");
                    VallaliaDataConnector.ExecuteNonQuery(vorg, "INSERT INTO VorgangsBereiche VALUES (1, 'Kanzlei', @lw, @zlw)", laufwerk, laufwerk);
                    VallaliaDataConnector.ExecuteNonQuery(vorg, "CREATE TABLE Adressen (Adresscode varchar(15), MdNummer double precision, NummerKz varchar(20))");
                    VallaliaDataConnector.ExecuteNonQuery(vorg, "INSERT INTO Adressen VALUES ('10001', 7, NULL)");
                    VorgangStatus status = VorgangStatus.Offen;
                    int vorgangId = VorgangManager.CreateVorgang<LeaErfassungBase>(vorg, new Adresse { Adresscode = "10001" },
                        new Sachbearbeiter { Nummer = 4 }, CreateBeratung(vorg), new DateTime(2026, 3, 2), TimeSpan.FromMinutes(30), 0m, null, null,
                        MonatJahr.Empty, ref status, null, "Vollmacht erhalten", 0m, default(Zehntel), 0m, 0, false, false, out bool _, laufwerk: null).Id;

                    // no clerk signed in: the attachment is written with clerk 0
                    using (var creator = new VorgangAttachmentCreator(laufwerk, 1, false))
                        Assert.Equal(1, creator.AddAttachment(vorgangId, datei).GetAwaiter().GetResult());

                    VorgangAttachment anhang = Assert.Single(VorgangManager.LoadAttachments<VorgangAttachment>(laufwerk, 1, new[] { vorgangId }));
                    Assert.Equal("Vollmacht.txt", anhang.Name);
                    Assert.True(anhang.Compressed);
                    string kopie = AttachmentManager.SaveToTempFile(laufwerk, anhang);
                    Assert.Equal("Vollmacht für das Finanzamt", File.ReadAllText(kopie));
                    File.Delete(kopie);
                    Assert.Equal(1, vorg.ExecuteScalarInt("SELECT AnzahlAnlagen FROM Vorgänge WHERE ID = @ID", vorgangId));
                }
            }
            finally
            {
                Directory.Delete(laufwerk, true);
            }
        }

        [Fact]
        public void AnEntryLoadsWithItsFullText()
        {
            if (adminConnectionString == null)
                return;

            var server = new NpgsqlConnectionStringBuilder(adminConnectionString);
            using (var vorg = new VallaliaDbConnection(server.Host, server.Port, server.Username, server.Password ?? string.Empty, database))
            {
                VorgangStatus status = VorgangStatus.Offen;
                int id = VorgangManager.CreateVorgang<LeaErfassungBase>(vorg, new Adresse { Adresscode = "10001" }, new Sachbearbeiter { Nummer = 4 },
                    CreateBeratung(vorg), new DateTime(2026, 3, 2), TimeSpan.FromMinutes(30), 0m, null, null, MonatJahr.Empty, ref status, null,
                    "Jahresabschluss besprochen", 0m, default(Zehntel), 0m, 0, false, false, out bool _, laufwerk: null).Id;
                // the full text as the entry's hidden attachment of type 0 keeps it (UTF-16)
                string text = "Jahresabschluss 2025 besprochen: Rückstellungen für Prozesskosten, Abschreibung des Firmenwagens, "
                    + "Termin für die Bilanzbesprechung im März.";
                VallaliaDataConnector.ExecuteNonQuery(vorg, "INSERT INTO VorgangAnlage (ID, VorgangID, Typ, Anlage) VALUES (1, @id, 0, @anlage)",
                    id, System.Text.Encoding.Unicode.GetBytes(text));

                Assert.Equal(text, VorgangManager.LoadVorgang<LeaErfassungBase>(vorg, id, true).Text);
            }
        }

        private static Leistungstyp CreateBeratung(VallaliaDbConnection vorg)
        {
            LeaManager.LoadAll(vorg);
            VallaliaDataConnector.ExecuteNonQuery(vorg, "INSERT INTO lea (id, bezeichnung, zeiteingabe, zeiterforderlich, aufwandberechnung) "
                + "VALUES (21, 'Beratung', TRUE, TRUE, @methode)", (int)LeistungAufwandMethoden.ZeitXSbSatzIntern);
            Assert.True(LeaManager.LoadAll(vorg).TryGetLea(21, out Leistungstyp beratung));
            return beratung;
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
