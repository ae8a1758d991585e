using System;
using System.Linq;
using Npgsql;
using Vallalia.Data;
using Vallalia.Stamm;
using Xunit;

namespace Vallalia.Tests.Stamm
{
    /// <summary>
    /// A client is loaded from the client master (Mandanten with its accounting rows) of the organisation database.
    /// </summary>
    public sealed class MandantenManagerTests : IDisposable
    {
        private readonly string adminConnectionString = Environment.GetEnvironmentVariable("VALLALIA_TEST_PG");
        private readonly string database = "vallalia_mdt_" + Guid.NewGuid().ToString("N").Substring(0, 12);

        public MandantenManagerTests()
        {
            if (adminConnectionString != null)
                Execute(adminConnectionString, "CREATE DATABASE " + database);
        }

        [Fact]
        public void ClientIsLoadedWithItsAccountingSettings()
        {
            if (adminConnectionString == null)
                return;

            var db = new NpgsqlConnectionStringBuilder(adminConnectionString) { Database = database }.ConnectionString;
            // Columns the loader reads; those left NULL here may be of any type.
            Execute(db, "CREATE TABLE mandanten (mandantennummer double precision, mandantenname text, suchname text, "
                + Integers("laufwerk adresscode rechtsform portaltransfer sbstamm lizenzkennung passwort austritt bmstammdaten lizenznehmer attonserver "
                + "teilnahmebelegmaster bmdebitorenschluessel bmkeinfibufax erstanlage sachbearbeitererstanlage untermandantvon land") + ")");
            Execute(db, "CREATE TABLE mandantenrew (mandantennummer double precision, zeitraumfibu integer, ustzeitraum text, "
                + Integers("stellensachkonten zeitraumbilanz sammelkontodebitor sammelkontokreditor eurodifferenzkonto kontenrahmen versteuerung abschluss "
                + "standardgliederung ustberaterdaten ustscheckdruck ustfristverlaengerung kostenstellen kostentraeger mahnintervall1 mahnintervall2 "
                + "mahnintervall3 mahnintervall4 adressenarchiv anzkomerf anzkorerf belegnummerdatum2 belegnummerdatum2bilanz erfassungstextmehrzeilig "
                + "standardauswertung obligonummerfactoring oposdebitoren oposkreditoren opossachkonten solmerexwarnung etaxberaternr etaxmandantnr "
                + "edbilanz periodenbuchung bilanzierernichtnachhgb edbnrfibu edmnrfibu edbnrlohn edmnrlohn edbnrdivers edmnrdivers anlagpro "
                + "anzskontodaten afazugriff automatischegewinnverteilung archivdebitoren archivkreditoren ustidnr steuersperre usthauptbetrieb "
                + "steuerschluesseldebitor steuerschluesselkreditor") + ")");
            Execute(db, "CREATE TABLE mandantenrew2 (mandantennummer double precision, " + Integers("edpersonid creditoridentifier mabexflags") + ")");
            Execute(db, "INSERT INTO mandanten (mandantennummer, mandantenname, suchname) VALUES (7, 'Muster GmbH', 'MUSTER'), (8, 'Andere KG', 'ANDERE')");
            Execute(db, "INSERT INTO mandantenrew (mandantennummer, zeitraumfibu, ustzeitraum) VALUES (7, 3, 'V')");

            var server = new NpgsqlConnectionStringBuilder(adminConnectionString);
            using (var org = new VallaliaDbConnection(server.Host, server.Port, server.Username, server.Password ?? string.Empty, database))
            {
                MandantBase mandant = MandantenManager.LoadMandant(org, 7);
                Assert.Equal(7u, mandant.Nummer);
                Assert.Equal("Muster GmbH", mandant.Name);
                Assert.Equal(3u, mandant.Rechnungswesen.ZeitraumFibu);
                Assert.Equal(UStVaIntervall.Vierteljaehrlich, mandant.Rechnungswesen.UStVaIntervall);
                Assert.Null(MandantenManager.LoadMandant(org, 9));
            }
        }

        public void Dispose()
        {
            if (adminConnectionString != null)
                Execute(adminConnectionString, "DROP DATABASE IF EXISTS " + database + " WITH (FORCE)");
        }

        private static string Integers(string names)
        {
            return string.Join(", ", names.Split(' ').Select(n => n + " integer"));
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
