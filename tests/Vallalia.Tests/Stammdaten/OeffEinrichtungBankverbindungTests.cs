using System;
using System.Collections.Generic;
using System.Linq;
using DrariRia;
using DrariRia.Controls.Edit;
using Npgsql;
using Vallalia;
using Vallalia.ComponentModel;
using Vallalia.Data;
using Xunit;

namespace Vallalia.Tests.Stammdaten
{
    /// <summary>
    /// The edit panel of a public institution (EditOeffBaseControl): a bank account added to a tax office is saved with its
    /// assignment and shows again, with its bank, when the tax office is opened anew.
    /// </summary>
    public sealed class OeffEinrichtungBankverbindungTests : IDisposable
    {
        private readonly string adminConnectionString = Environment.GetEnvironmentVariable("VALLALIA_TEST_PG");
        private readonly string database = "vallalia_oe_" + Guid.NewGuid().ToString("N").Substring(0, 12);

        public OeffEinrichtungBankverbindungTests()
        {
            if (adminConnectionString != null)
                Execute("CREATE DATABASE " + database);
        }

        [Fact]
        public void BankAccountOfATaxOfficeIsSavedAndLoadedAgain()
        {
            if (adminConnectionString == null)
                return;

            using (VallaliaDbConnection con = Open())
            using (var pool = new ManagerPool("W:", con))
            {
                var bank = new Bank { Name = "Förde Sparkasse", BLZ = 21050170, BIC = "NOLADE21KIE" };
                pool.GetManager<BankManager>().InsertNew(bank);
                var finanzamt = new Finanzamt { Name = "Finanzamt Kiel" };
                pool.GetManager<FinanzamtManager>().InsertNew(finanzamt);

                using (var control = new EditOeffBaseControl())
                {
                    control.Init("W:", null, con);
                    control.SetOeffEinrichtung(finanzamt, pool);
                    // what the panel's "new bank account" button adds to the tax office (the bank-account editor beside
                    // the grid opens its own pool, which this build's sign-in check refuses)
                    var konto = new Bankverbindung { Bank = bank, Kontonummer = "12345", IBAN = "DE29210501700000012345", Kontoinhaber = "Finanzamt Kiel" };
                    finanzamt.AddBankverbindungen(konto, DateTime.MinValue, DateTime.MaxValue);

                    Assert.True(control.Save(new DataLayerService(pool), pool));
                }

                Finanzamt geladen = pool.GetManager<FinanzamtManager>().LoadList(new[] { finanzamt.Id })[finanzamt.Id];
                using (var control = new EditOeffBaseControl())
                {
                    control.Init("W:", null, con);
                    control.SetOeffEinrichtung(geladen, pool);
                }
                Bankverbindung gespeichert = Assert.Single((IEnumerable<Bankverbindung>)geladen.Bankverbindungen);
                Assert.Equal("DE29210501700000012345", gespeichert.IBAN);
                Assert.Equal("Förde Sparkasse", gespeichert.Bank.Name);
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
