using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Npgsql;
using Vallalia.Data;
using Vallalia.Stamm;
using Xunit;

namespace Vallalia.Tests.Stamm
{
    /// <summary>
    /// 113's AdressenSynchronizer, called as its COM caller does through IAdressenSynchronizer: the VAT id of a client's
    /// address and of the client (MandantenREW.UStIDNr) are brought together, against the address and organisation
    /// databases that the drive names on the PostgreSQL server of VALLALIA_TEST_PG (without it the test does nothing).
    /// </summary>
    public sealed class AdressenSynchronizerTests : IDisposable
    {
        private readonly string adminConnectionString = Environment.GetEnvironmentVariable("VALLALIA_TEST_PG");
        private readonly string database = "vallalia_adrsync_" + Guid.NewGuid().ToString("N").Substring(0, 12);
        private readonly string laufwerk = Path.Combine(Path.GetTempPath(), "adrsync_" + Guid.NewGuid().ToString("N"));

        public AdressenSynchronizerTests()
        {
            Directory.CreateDirectory(laufwerk);
            if (adminConnectionString != null)
                Execute(adminConnectionString, "CREATE DATABASE " + database);
        }

        [Fact]
        public void TheValidOrChosenIdIsTakenOverByTheOtherSide()
        {
            if (adminConnectionString == null)
                return;

            var server = new NpgsqlConnectionStringBuilder(adminConnectionString) { Database = database };
            string db = server.ConnectionString;
            // The columns the loaders read; those left NULL here may be of any type.
            Execute(db, "CREATE TABLE adressen (adresscode text, name text, mdnummer integer, idnummer text, "
                + Columns("vorname berufbranche strassehausnummer postleitzahl ort nummerkz land bundesland lastschrift abbuchung kanzleigruppe anrede "
                + "titel titel2 titel3 titel4 postleitzahlpostfach postfach abteilung position geburtsdatum sbzugeordnet briefanrede briefanrede2 "
                + "rglandkennung familienstand edbilling etlnummer rgemail cckonto gruendung erstanlage erstanlagesachbearbeiter letzteÄnderung "
                + "letzteÄnderungSachbearbeiter mandatsreferenz "
                + "datumsignatur geburtsname elsterstrasse elsterhausnummer elsterhausnummerzusatz elsteradresszusatz nragenturfarbeit fullservice "
                + "erechnung adressinfo mfg noergedbillingmail ergedbmailwithatt steuerbefreiung selektion1 selektion2 nettotage tageskonto1 "
                + "tageskonto2 tageskonto3 tageskonto4 prozentskonto1 prozentskonto2 prozentskonto3 prozentskonto4 rabatt preisgruppe rgfax "
                + "unserekundennummer") + ")");
            Execute(db, "INSERT INTO adressen (adresscode, name, mdnummer, idnummer) VALUES ('MUSTER', 'Muster GmbH', 7, 'DE136695976'), "
                + "('ANDERE', 'Andere KG', 8, 'DE12345678'), ('DRITTE', 'Dritte AG', 9, 'DE136695976')");
            var cs = new VallaliaConnectionString(ServerTypes.PostgreSQL, server.Host, server.Port, MsSQLAuthTypes.UserPassword, server.Username, server.Password ?? string.Empty, database);
            ConnectionStringCache.AddConnectionString(new VallaliaDbKey(laufwerk, VallaliaDbTypEnum.Adr, 0, true), cs);
            ConnectionStringCache.AddConnectionString(new VallaliaDbKey(laufwerk, VallaliaDbTypEnum.Org, 0, true), cs);
            // the organisation database's connection creates the client master's tables
            using (var org = new VallaliaDbConnection(laufwerk, VallaliaDbTypEnum.Org, false))
            {
                VallaliaDataConnector.ExecuteNonQuery(org, "INSERT INTO mandanten (mandantennummer, mandantenname, adresscode) VALUES (7, 'Muster GmbH', 'MUSTER'), (8, 'Andere KG', 'ANDERE'), (9, 'Dritte AG', 'DRITTE')");
                VallaliaDataConnector.ExecuteNonQuery(org, "INSERT INTO mandantenrew (mandantennummer, ustidnr) VALUES (7, NULL), (8, 'DE811907980'), (9, 'DE811907980')");
            }

            IAdressenSynchronizer sync = new AdressenSynchronizer();
            // the client has none: the valid id of its address is taken over; a second run finds both equal
            Assert.True(sync.Synchronize(laufwerk, "MUSTER", 7));
            Assert.Equal("DE136695976", Scalar(db, "SELECT ustidnr FROM mandantenrew WHERE mandantennummer = 7"));
            Assert.False(sync.Synchronize(laufwerk, "MUSTER", 7));
            // the address's id is too short: the valid one of the client replaces it
            Assert.True(sync.Synchronize(laufwerk, "ANDERE", 8));
            Assert.Equal("DE811907980", Scalar(db, "SELECT idnummer FROM adressen WHERE adresscode = 'ANDERE'"));
            Assert.Equal("DE811907980", Scalar(db, "SELECT ustidnr FROM mandantenrew WHERE mandantennummer = 8"));
            // an address that names another client is left alone
            Assert.False(sync.Synchronize(laufwerk, "MUSTER", 8));

            // both valid and different: the choice dialog is confirmed as it opens (the address's id is preselected)
            var timer = new Timer { Interval = 200 };
            timer.Tick += (s, e) =>
            {
                foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "IdnummerSelectionForm").ToList())
                    form.DialogResult = DialogResult.OK;
            };
            timer.Start();
            try
            {
                Assert.True(sync.Synchronize(laufwerk, "DRITTE", 9));
            }
            finally
            {
                timer.Dispose();
            }
            Assert.Equal("DE136695976", Scalar(db, "SELECT ustidnr FROM mandantenrew WHERE mandantennummer = 9"));
        }

        public void Dispose()
        {
            ConnectionStringCache.Clear();
            Directory.Delete(laufwerk, true);
            if (adminConnectionString == null)
                return;
            NpgsqlConnection.ClearAllPools();
            Execute(adminConnectionString, "DROP DATABASE IF EXISTS " + database + " WITH (FORCE)");
        }

        private static string Columns(string names)
        {
            return string.Join(", ", names.Split(' ').Select(n => n + " integer"));
        }

        private static object Scalar(string connectionString, string sql)
        {
            using (var con = new NpgsqlConnection(connectionString))
            {
                con.Open();
                using (var cmd = new NpgsqlCommand(sql, con))
                    return cmd.ExecuteScalar();
            }
        }

        private static void Execute(string connectionString, string sql)
        {
            using (var con = new NpgsqlConnection(connectionString))
            {
                con.Open();
                using (var cmd = new NpgsqlCommand(sql, con))
                    cmd.ExecuteNonQuery();
            }
        }
    }
}
