using System;
using System.IO;
using System.Linq;
using DrariRia;
using Npgsql;
using Vallalia.Data;
using Vallalia.Rechnungswesen;
using Vallalia.Stamm;
using Xunit;

namespace Vallalia.Tests.Stamm
{
    /// <summary>
    /// The takeover of the personal accounts of the predecessor program (113 PersonenkontenSync.AccessToPostgre, as
    /// PersonenkontenListForm runs it): its client database (number 1) is redirected to the PostgreSQL server that
    /// VALLALIA_TEST_PG names; a second run updates the account in place and gives its bank connection the mandate.
    /// </summary>
    public sealed class PersonenkontenSyncTests : IDisposable
    {
        private const string Iban = "DE02120300000000202051";
        private readonly string adminConnectionString = Environment.GetEnvironmentVariable("VALLALIA_TEST_PG");
        private readonly string database = "vallalia_pks_" + Guid.NewGuid().ToString("N").Substring(0, 12);
        private readonly string laufwerk = Path.Combine(Path.GetTempPath(), "pks_" + Guid.NewGuid().ToString("N"));

        public PersonenkontenSyncTests()
        {
            Directory.CreateDirectory(laufwerk);
            if (adminConnectionString != null)
                Execute(adminConnectionString, "CREATE DATABASE " + database);
        }

        [Fact]
        public void AccountsAreTakenOverAndUpdatedOnTheSecondRun()
        {
            if (adminConnectionString == null)
                return;

            var server = new NpgsqlConnectionStringBuilder(adminConnectionString) { Database = database };
            Execute(server.ConnectionString, "CREATE TABLE kostenstellengruppen (gruppe int, bezeichnung text)");
            Execute(server.ConnectionString, "CREATE TABLE kostenstellen (kostenstellennummer int, bezeichnung text, buchungssperre boolean, kostenstellengruppe int, jahreswechsel boolean, beginnkostenstelle timestamp, endekostenstelle timestamp, fremdbezeichnung text, selektion text)");
            Execute(server.ConnectionString, "CREATE TABLE kostenträger (kostentraegernummer int, bezeichnung text, fremdbezeichnung text, buchungssperre boolean, kostentraegergruppe int, jahreswechsel boolean, beginnkostentraeger timestamp, endekostentraeger timestamp, selektion text)");
            ConnectionStringCache.AddConnectionString(new VallaliaDbKey(laufwerk, VallaliaDbTypEnum.Mand, 1, true),
                new VallaliaConnectionString(ServerTypes.PostgreSQL, server.Host, server.Port, MsSQLAuthTypes.UserPassword, server.Username, server.Password ?? string.Empty, database));

            var debitor = new PersKonto(10000) { Typ = PersKontenTyp.Debitor, Bezeichnung = "Muster GmbH", Bankleitzahl1 = 12030000, Kontonummer1 = 202051, IBAN1 = Iban };
            debitor.DebitorDaten = new DebitorDaten { EinzugAbbuchung = true, LastschriftArt = Vallalia.Stamm.LastschriftArten.Einzug };
            var debitoren = new PersKonten();
            debitoren.AddPersKonto(debitor);
            var kreditoren = new PersKonten();
            kreditoren.AddPersKonto(new PersKonto(70000) { Typ = PersKontenTyp.Kreditor, Bezeichnung = "Lieferant KG" });
            long[] nummern = { 10000, 70000, 99999 };

            long bankId;
            using (var con = Open(server))
            using (var pool = new ManagerPool(laufwerk, con))
            using (var conPool = new VallaliaConnectionPool(laufwerk))
            {
                var bank = new DrariRia.Bank { BLZ = 12030000, Name = "Testbank" };
                pool.GetManager<BankManager>().Save(bank);
                bankId = bank.Id;
                Assert.True(PersonenkontenSync.AccessToPostgre(pool, conPool, 7, 1, 1, nummern, debitoren, kreditoren, PersonenkontenSync.LoadBanken(pool)));
            }

            using (var con = Open(server))
            using (var pool = new ManagerPool(laufwerk, con))
            {
                var manager = pool.GetManager<PersonenkontenManager>();
                Debitor neu = Assert.Single(manager.LoadDebitoren(7));
                Assert.Equal("Muster GmbH", neu.CurrentDaten.BezeichnungFibu);
                Assert.Equal(Vallalia.LastschriftArten.BasisLastschrift, neu.CurrentDaten.LastschriftArt);
                manager.LoadPersonenkontodatenBankverbindungen(new[] { neu });
                Assert.Equal(Iban, neu.CurrentDaten.Bankverbindung1.IBAN);
                Assert.Equal(bankId, neu.CurrentDaten.Bankverbindung1.BankId);
                Assert.Equal("Lieferant KG", Assert.Single(manager.LoadKreditoren(7)).CurrentDaten.BezeichnungFibu);
            }

            // Zweiter Lauf: dasselbe Konto (kein zweites), neuer Name, die Mandatsreferenz geht an das Standard-Mandat.
            debitor.Bezeichnung = "Muster AG";
            debitor.DebitorDaten.MandatsReferenz = "M-1";
            using (var con = Open(server))
            using (var pool = new ManagerPool(laufwerk, con))
            using (var conPool = new VallaliaConnectionPool(laufwerk))
                Assert.True(PersonenkontenSync.AccessToPostgre(pool, conPool, 7, 1, 1, nummern, debitoren, kreditoren, PersonenkontenSync.LoadBanken(pool)));

            using (var con = Open(server))
            using (var pool = new ManagerPool(laufwerk, con))
            {
                var manager = pool.GetManager<PersonenkontenManager>();
                Debitor geaendert = Assert.Single(manager.LoadDebitoren(7));
                Assert.Equal("Muster AG", geaendert.CurrentDaten.BezeichnungFibu);
                manager.LoadPersonenkontodatenBankverbindungen(new[] { geaendert });
                DrariRia.Bankverbindung bv = geaendert.CurrentDaten.Bankverbindung1;
                pool.GetManager<BankverbindungManager>().LoadStandardSepaMandat(bv, false);
                Assert.Equal("M-1", bv.StandardSepaMandat.MandatsReferenz);
                Assert.Equal("CORE", bv.StandardSepaMandat.SequenceType);
            }
        }

        private VallaliaDbConnection Open(NpgsqlConnectionStringBuilder server)
        {
            return new VallaliaDbConnection(server.Host, server.Port, server.Username, server.Password ?? string.Empty, database);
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
