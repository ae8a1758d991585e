using System;
using System.Linq;
using Npgsql;
using Vallalia.Data;
using Vallalia.Rechnungswesen;
using Xunit;

namespace Vallalia.Tests.Rechnungswesen
{
    /// <summary>
    /// One personal account loaded by its id with its dated terms (PersonenkontenManager.LoadPersonenkonto, as
    /// Editor.ShowDialogPersonkonto loads it for PersonenkontoForm), against the PostgreSQL server that VALLALIA_TEST_PG names.
    /// </summary>
    public sealed class PersonenkontenManagerTests : IDisposable
    {
        private readonly string adminConnectionString = Environment.GetEnvironmentVariable("VALLALIA_TEST_PG");
        private readonly string database = "vallalia_pk_" + Guid.NewGuid().ToString("N").Substring(0, 12);

        public PersonenkontenManagerTests()
        {
            if (adminConnectionString != null)
                Execute("CREATE DATABASE " + database);
        }

        [Fact]
        public void APersonalAccountIsLoadedByIdWithItsTerms()
        {
            if (adminConnectionString == null)
                return;

            long kreditorId;
            using (VallaliaDbConnection con = Open())
            using (var pool = new ManagerPool("W:", con))
            {
                var debitor = new Debitor { Nummer = "10000", MandantId = 7 };
                var kreditor = new Kreditor { Nummer = "70000", MandantId = 7 };
                pool.GetManager<PersonenkontenManager>().Save(debitor);
                pool.GetManager<PersonenkontenManager>().Save(kreditor);
                Personenkontodaten daten = kreditor.AddDaten(new DateTime(2025, 1, 1));
                daten.Nettotage = 14;
                pool.GetManager<PersonenkontodatenManager>().Save(daten);
                kreditorId = kreditor.Id;
            }

            using (VallaliaDbConnection con = Open())
            using (var pool = new ManagerPool("W:", con))
            {
                var manager = pool.GetManager<PersonenkontenManager>();
                Personenkonto konto = manager.LoadPersonenkonto(kreditorId);
                Assert.IsType<Kreditor>(konto);
                Assert.Equal("70000", konto.Nummer);
                Assert.True(konto.DatenLoaded);
                konto.Auswertungsdatum = new DateTime(2025, 6, 30);
                Assert.Equal(14, konto.CurrentDaten.Nettotage);
                Assert.Null(manager.LoadPersonenkonto(kreditorId + 1000));
            }
        }

        /// <summary>
        /// PersonenkontoForm's save: the account with its terms (a removed period is marked deleted), the number check
        /// against the other accounts of the client, and the bank connections of the terms loaded back.
        /// </summary>
        [Fact]
        public void APersonalAccountIsSavedWithItsTermsAndItsNumberIsChecked()
        {
            if (adminConnectionString == null)
                return;

            long debitorId, bankId;
            using (VallaliaDbConnection con = Open())
            using (var pool = new ManagerPool("W:", con))
            {
                var bank = new DrariRia.Bankverbindung { IBAN = "DE02120300000000202051" };
                pool.GetManager<DrariRia.BankverbindungManager>().Save(bank);
                bankId = bank.Id;
                var debitor = new Debitor { Nummer = "10000", MandantId = 7 };
                debitor.AddDaten(new DateTime(2024, 1, 1)).Nettotage = 10;
                Personenkontodaten daten = debitor.AddDaten(new DateTime(2025, 1, 1));
                daten.Nettotage = 14;
                daten.Bankverbindung1Id = bankId;
                var manager = pool.GetManager<PersonenkontenManager>();
                manager.SavePersonenkonto(debitor);
                debitorId = debitor.Id;

                Assert.False(manager.ExistsPersonenkontoNummer(debitor));
                Assert.True(manager.ExistsPersonenkontoNummer(new Kreditor { Nummer = "10000", MandantId = 7 }));
                Assert.False(manager.ExistsPersonenkontoNummer(new Kreditor { Nummer = "10000", MandantId = 8 }));
            }

            using (VallaliaDbConnection con = Open())
            using (var pool = new ManagerPool("W:", con))
            {
                var manager = pool.GetManager<PersonenkontenManager>();
                Personenkonto konto = manager.LoadPersonenkonto(debitorId);
                Assert.Equal(2, konto.Daten.Count);
                manager.LoadPersonenkontodatenBankverbindungen(new[] { konto });
                Personenkontodaten neueste = konto.Daten.Single(d => d.Nettotage == 14);
                Assert.Equal(bankId, neueste.Bankverbindung1.Id);
                Assert.Null(neueste.Bankverbindung2);

                Assert.True(konto.RemoveDaten(konto.Daten.Single(d => d.Nettotage == 10)));
                manager.SavePersonenkonto(konto);
            }

            using (VallaliaDbConnection con = Open())
            using (var pool = new ManagerPool("W:", con))
                Assert.Equal(14, pool.GetManager<PersonenkontenManager>().LoadPersonenkonto(debitorId).Daten.Single().Nettotage);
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
