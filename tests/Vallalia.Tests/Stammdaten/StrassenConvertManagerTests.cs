using System;
using DrariRia;
using Npgsql;
using Vallalia;
using Vallalia.Data;
using Xunit;

namespace Vallalia.Tests.Stammdaten
{
    /// <summary>
    /// The street conversion of a person (StrassenConvertManager, opened by the person editor): a stored street address
    /// that holds the house number in the street text is split into street, number and suffix and saved.
    /// </summary>
    public sealed class StrassenConvertManagerTests : IDisposable
    {
        private readonly string adminConnectionString = Environment.GetEnvironmentVariable("VALLALIA_TEST_PG");
        private readonly string database = "vallalia_sc_" + Guid.NewGuid().ToString("N").Substring(0, 12);

        public StrassenConvertManagerTests()
        {
            if (adminConnectionString != null)
                Execute("CREATE DATABASE " + database);
        }

        [Fact]
        public void StreetWithHouseNumberIsSplitAndSaved()
        {
            if (adminConnectionString == null)
                return;

            long personId;
            using (VallaliaDbConnection con = Open())
            using (var pool = new ManagerPool("W:", con))
            {
                var person = new NatuerlichePerson();
                person.Daten.Eigenschaft.Name1 = "Lorenz";
                person.SetAnschriftWohnort(new StrassenAnschrift { Strasse = "Straße des 17. Juni 12 b", PLZ = "10623", Ort = "Berlin" }, DateTime.MinValue, DateTime.MaxValue);
                pool.GetManager<PersonManager>().SavePerson(person);
                personId = person.Id;
            }

            using (VallaliaDbConnection con = Open())
            using (var pool = new ManagerPool("W:", con))
            {
                Person person = pool.GetManager<PersonManager>().LoadPerson(personId);
                new StrassenConvertManager("W:").ConvertPerson(pool, person);
            }

            using (VallaliaDbConnection con = Open())
            using (var pool = new ManagerPool("W:", con))
            {
                var manager = pool.GetManager<NatuerlichePersonManager>();
                var person = Assert.IsType<NatuerlichePerson>(manager.LoadPerson(personId));
                manager.LoadAnschriftWohnort(person, false);
                StrassenAnschrift anschrift = person.AnschriftWohnort.Eigenschaft;
                Assert.Equal("Straße des 17. Juni", anschrift.Strasse);
                Assert.Equal("12", anschrift.Hausnummer);
                Assert.Equal("b", anschrift.HausnummerZusatz);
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
                using (var cmd = new NpgsqlCommand(sql, con))
                    cmd.ExecuteNonQuery();
            }
        }
    }
}
