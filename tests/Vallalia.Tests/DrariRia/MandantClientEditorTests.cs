using System;
using DrariRia;
using Npgsql;
using Vallalia;
using Vallalia.Data;
using Vallalia.Rechnungswesen;
using Xunit;

namespace Vallalia.Tests.DrariRiaParts
{
    /// <summary>
    /// Jobs of the client editor's dialogs through the managers written for them, against the PostgreSQL server that
    /// VALLALIA_TEST_PG names: the income-tax persons by year (AbweichendeEstPersonForm) and the OSS filing range that
    /// bounds the OSS dates (MandantFibuDialog).
    /// </summary>
    public sealed class MandantClientEditorTests : IDisposable
    {
        private readonly string adminConnectionString = Environment.GetEnvironmentVariable("VALLALIA_TEST_PG");
        private readonly string database = "vallalia_ce_" + Guid.NewGuid().ToString("N").Substring(0, 12);

        public MandantClientEditorTests()
        {
            if (adminConnectionString != null)
                Execute("CREATE DATABASE " + database);
        }

        [Fact]
        public void TheYearsIncomeTaxPersonsAreSavedReplacedAndRemoved()
        {
            if (adminConnectionString == null)
                return;

            using (VallaliaDbConnection con = Open())
            using (var pool = new ManagerPool("W:", con))
            {
                MandantManager manager = pool.GetManager<MandantManager>();
                NatuerlichePerson anna = Person("Anna"), bernd = Person("Bernd");
                var mandant = new Mandant { Nummer = 1001, Bezeichnung = "Müller, Anna", Person = anna };
                manager.SaveMandant(mandant);
                manager.SaveMandant(new Mandant { Nummer = 1002, Bezeichnung = "Müller, Bernd", Person = bernd });
                manager.SaveEstPerson(mandant, anna, new DateTime(2020, 1, 1));
                var neu = new StichtagZuordnung<NatuerlichePerson> { GueltigAb = new DateTime(2023, 1, 1), GueltigBis = DateTime.MaxValue };
                neu.Eigenschaft = bernd;
                manager.SaveEstPersonen(mandant.Id, new[] { neu });

                StichtagZuordnungCollection<NatuerlichePerson> alle = manager.LoadAllEstPerson(mandant.Id, DateTime.MaxValue);
                Assert.Equal(2, alle.Count);
                Assert.Equal(anna.Id, alle[0].Eigenschaft.Id);
                Assert.Equal(bernd.Id, alle[1].Eigenschaft.Id);
                // Only the assignments that start by the cut-off.
                Assert.Single(manager.LoadAllEstPerson(mandant.Id, new DateTime(2021, 12, 31)));

                alle[0].GueltigAb = new DateTime(2019, 1, 1);
                manager.SaveEstPersonen(mandant.Id, new[] { alle[0] });
                manager.RemoveEstPerson(alle[1].Id);

                alle = manager.LoadAllEstPerson(mandant.Id, DateTime.MaxValue);
                Assert.Single(alle);
                Assert.Equal(anna.Id, alle[0].Eigenschaft.Id);
                Assert.Equal(new DateTime(2019, 1, 1), alle[0].GueltigAb);
            }
        }

        [Fact]
        public void TheOssRangeRunsFromTheFirstToTheLastFiledQuarter()
        {
            if (adminConnectionString == null)
                return;

            using (VallaliaDbConnection con = Open())
            using (var pool = new ManagerPool("W:", con))
            {
                var mandant = new Mandant { Nummer = 1001, Bezeichnung = "Müller, Anna", Person = Person("Anna") };
                pool.GetManager<MandantManager>().SaveMandant(mandant);
                OssMeldungManager manager = pool.GetManager<OssMeldungManager>();
                manager.Save(new OssMeldung { Mandant = mandant, Jahr = 2022, Quartal = 4 });
                Assert.Null(manager.LoadFirstAndLastOssMeldungen(mandant.Id + 1));
                manager.Save(new OssMeldung { Mandant = mandant, Jahr = 2021, Quartal = 3 });
                manager.Save(new OssMeldung { Mandant = mandant, Jahr = 2023, Quartal = 1, Geloescht = true });

                var range = manager.LoadFirstAndLastOssMeldungen(mandant.Id).Value;
                Assert.Equal(new DateTime(2021, 7, 1), range.beginn);
                Assert.Equal(new DateTime(2022, 12, 31), range.ende);
                Assert.Equal("3. Quartal 2021", range.beginnMonat);
            }
        }

        private static NatuerlichePerson Person(string vorname)
        {
            var person = new NatuerlichePerson();
            person.Daten.Eigenschaft.Name1 = "Müller";
            person.Daten.Eigenschaft.Vorname1 = vorname;
            return person;
        }

        private VallaliaDbConnection Open()
        {
            var server = new NpgsqlConnectionStringBuilder(adminConnectionString);
            return new VallaliaDbConnection(server.Host, server.Port, server.Username, server.Password ?? string.Empty, database);
        }

        public void Dispose()
        {
            if (adminConnectionString != null)
            {
                NpgsqlConnection.ClearAllPools();
                Execute("DROP DATABASE IF EXISTS " + database + " WITH (FORCE)");
            }
        }

        private void Execute(string sql)
        {
            using (var con = new NpgsqlConnection(adminConnectionString))
            {
                con.Open();
                using (var cmd = new NpgsqlCommand(sql, con))
                    cmd.ExecuteNonQuery();
            }
        }
    }
}
