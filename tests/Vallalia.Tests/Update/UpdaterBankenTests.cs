using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using DrariRia;
using DrariRia.Update;
using DrariRia.Update.Banken;
using Npgsql;
using Vallalia.BankFinaGem.Loader;
using Vallalia.Data;
using Vallalia.Serialization;
using Vallalia.Tests.Toolkit;
using Xunit;

namespace Vallalia.Tests.Update
{
    /// <summary>
    /// The bank update of the master-data updater, as MainForm runs it: the update file (BfgBinaryFile) is read into a
    /// StammdatenUpdate and Updater.Update writes its banks; a stored bank of the update's sort-code range that the file
    /// no longer holds is deleted and logged.
    /// </summary>
    public sealed class UpdaterBankenTests : IDisposable
    {
        private readonly string adminConnectionString = Environment.GetEnvironmentVariable("VALLALIA_TEST_PG");
        private readonly string database = "vallalia_bank_" + Guid.NewGuid().ToString("N").Substring(0, 12);
        private readonly string laufwerk = Path.Combine(Path.GetTempPath(), "bank_" + Guid.NewGuid().ToString("N"));

        // Schreibt die Datei so, wie MainForm sie liest.
        private sealed class UpdateWriter : BfgBinaryFile
        {
            public UpdateWriter(string fileName)
                : base(fileName, FileMode.Create, FileAccess.ReadWrite, FileShare.None)
            {
            }

            public void Save(StammdatenUpdate update)
            {
                using (Stream stream = GetContentStream(true))
                    new BinaryFormatter().Serialize(stream, update);
            }
        }

        public UpdaterBankenTests()
        {
            Directory.CreateDirectory(laufwerk);
            if (adminConnectionString != null)
                Execute("CREATE DATABASE " + database);
        }

        [Fact]
        public void TheFileWritesItsBanksAndDeletesTheMissingOne()
        {
            if (adminConnectionString == null)
                return;

            var update = new StammdatenUpdate { Banken = new Dictionary<BankKey, BankDaten>() };
            update.Banken.Add(new BankKey(10020030, "BELADEBEXXX"), new BankDaten
            {
                Bankleitzahl = "10020030", BIC = "BELADEBEXXX", Bezeichnung = "Landesbank Berlin", Kurzbezeichnung = "LBB", PLZ = "10889", Ort = "Berlin",
                Merkmal = "1", PAN = "", Pruefzifferberechnungsmethode = "09", Datensatznummer = "000123", Aenderungskennzeichen = "A",
                Bankleitzahlloeschung = "0", NachfolgeBankleitzahl = "00000000", IbanRegel = "000000",
            });
            string file = Path.Combine(laufwerk, "bank.hbf");
            using (var writer = new UpdateWriter(file))
                writer.Save(update);

            var server = new NpgsqlConnectionStringBuilder(adminConnectionString);
            using (var con = new VallaliaDbConnection(server.Host, server.Port, server.Username, server.Password ?? string.Empty, database))
            using (var pool = new ManagerPool(laufwerk, con))
            {
                var alt = new Bank { BLZ = 37040044, BIC = "COBADEFFXXX" };
                ((OeffEinrichtung)alt).Name = "Commerzbank";
                pool.GetManager<BankManager>().InsertNew(alt);

                StammdatenUpdate su;
                using (var reader = new BfgBinaryFile(file, FileMode.Open, FileAccess.Read, FileShare.Read))
                    su = new BinaryFormatter { Binder = new AllowedTypesBinder() }.Deserialize(reader.GetContentData(), StammdatenUpdateHeaderHandler.HeaderHandlerDelegate()) as StammdatenUpdate;
                new Updater(pool).Update(su, Updater.StammdatenBereiche.Banken, out List<string> errors);

                Assert.Empty(errors);
                var banken = pool.GetManager<BankManager>().LoadList(new long[0]).Values.ToList();
                Bank neu = Assert.Single(banken);
                Assert.Equal(10020030, neu.BLZ);
                Assert.Equal("Landesbank Berlin", ((OeffEinrichtung)neu).Name);
                Assert.Equal(123, neu.DatensatzNummer);
                pool.GetManager<BankManager>().LoadStrAnschrift<StrassenAnschrift>(banken);
                Assert.Equal("Berlin", neu.StrAnschrift.Ort);
                Assert.True(pool.GetManager<BankManager>().LoadList(new[] { alt.Id })[alt.Id].Geloescht);
                Assert.Contains("37040044", File.ReadAllText(Directory.GetFiles(laufwerk, "bank.log", SearchOption.AllDirectories).Single()));
            }
        }

        [Fact]
        public void AStoredBankWithoutBicThatTheFileNoLongerHoldsIsDeleted()
        {
            if (adminConnectionString == null)
                return;

            var update = new StammdatenUpdate { Banken = new Dictionary<BankKey, BankDaten>() };
            update.Banken.Add(new BankKey(10020030, "BELADEBEXXX"), new BankDaten
            {
                Bankleitzahl = "10020030", BIC = "BELADEBEXXX", Bezeichnung = "Landesbank Berlin", Kurzbezeichnung = "LBB", PLZ = "10889", Ort = "Berlin",
                Merkmal = "1", PAN = "", Pruefzifferberechnungsmethode = "09", Datensatznummer = "000123", Aenderungskennzeichen = "A",
                Bankleitzahlloeschung = "0", NachfolgeBankleitzahl = "00000000", IbanRegel = "000000",
            });
            string file = Path.Combine(laufwerk, "bank.hbf");
            using (var writer = new UpdateWriter(file))
                writer.Save(update);

            var server = new NpgsqlConnectionStringBuilder(adminConnectionString);
            using (var con = new VallaliaDbConnection(server.Host, server.Port, server.Username, server.Password ?? string.Empty, database))
            using (var pool = new ManagerPool(laufwerk, con))
            {
                var alt = new Bank { BLZ = 37040044, BIC = null };
                ((OeffEinrichtung)alt).Name = "Sparkasse";
                pool.GetManager<BankManager>().InsertNew(alt);

                StammdatenUpdate su;
                using (var reader = new BfgBinaryFile(file, FileMode.Open, FileAccess.Read, FileShare.Read))
                    su = new BinaryFormatter { Binder = new AllowedTypesBinder() }.Deserialize(reader.GetContentData(), StammdatenUpdateHeaderHandler.HeaderHandlerDelegate()) as StammdatenUpdate;
                new Updater(pool).Update(su, Updater.StammdatenBereiche.Banken, out List<string> errors);

                Assert.Empty(errors);
                Assert.True(pool.GetManager<BankManager>().LoadList(new[] { alt.Id })[alt.Id].Geloescht);
            }
        }

        [Fact]
        public void TheBankFileReadsTheBanksOfTheUpdateAndRefusesAnotherType()
        {
            var update = new StammdatenUpdate { Banken = new Dictionary<BankKey, BankDaten>() };
            update.Banken.Add(new BankKey(10020030, "BELADEBEXXX"), new BankDaten { Bankleitzahl = "10020030", BIC = "BELADEBEXXX", Bezeichnung = "Landesbank Berlin" });
            string file = Path.Combine(laufwerk, "bank.hbf");
            using (var writer = new UpdateWriter(file))
                writer.Save(update);
            using (var reader = new BankenFile(file, FileMode.Open, FileAccess.Read, FileShare.Read))
                Assert.Equal("Landesbank Berlin", reader.GetContentData().Values.Single().Bezeichnung);

            using (var writer = new UpdateWriter(file))
                ForeignContentFile.Write(writer, new Uri("http://localhost/"));
            using (var reader = new BankenFile(file, FileMode.Open, FileAccess.Read, FileShare.Read))
                Assert.Throws<SerializationException>(() => reader.GetContentData());
        }

        [Fact]
        public void TheBanksTheBankFileWritesAreReadBackByItAndByTheUpdate()
        {
            var update = new StammdatenUpdate { Banken = new Dictionary<BankKey, BankDaten>() };
            update.Banken.Add(new BankKey(10020030, "BELADEBEXXX"), new BankDaten { Bankleitzahl = "10020030", BIC = "BELADEBEXXX", Bezeichnung = "Landesbank Berlin" });
            string file = Path.Combine(laufwerk, "bank.hbf");
            using (var writer = new BankenFile(file, FileMode.Create, FileAccess.ReadWrite, FileShare.None))
            {
                writer.SetContentData(update);
                writer.Save();
            }

            using (var reader = new BankenFile(file, FileMode.Open, FileAccess.Read, FileShare.Read))
                Assert.Equal("Landesbank Berlin", reader.GetContentData().Values.Single().Bezeichnung);
            using (var reader = new BfgBinaryFile(file, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                var su = new BinaryFormatter { Binder = new AllowedTypesBinder() }.Deserialize(reader.GetContentData(), StammdatenUpdateHeaderHandler.HeaderHandlerDelegate()) as StammdatenUpdate;
                Assert.Equal("Landesbank Berlin", su.Banken.Values.Single().Bezeichnung);
            }
        }

        public void Dispose()
        {
            Directory.Delete(laufwerk, true);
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
