using System;
using System.Linq;
using Npgsql;
using Vallalia.Data;
using Vallalia.Stamm;
using Vallalia.Util;
using Xunit;

namespace Vallalia.Tests.Stamm
{
    /// <summary>
    /// The accounts of one kind are read from a client's account table (Sachkonten) of the older database layout,
    /// as the legacy client code lists its bank accounts: kind code, account class and tax area come from the stored short codes.
    /// </summary>
    public sealed class KontenManagerTests : IDisposable
    {
        private readonly string adminConnectionString = Environment.GetEnvironmentVariable("VALLALIA_TEST_PG");
        private readonly string database = "vallalia_kt_" + Guid.NewGuid().ToString("N").Substring(0, 12);

        public KontenManagerTests()
        {
            if (adminConnectionString != null)
                Execute(adminConnectionString, "CREATE DATABASE " + database);
        }

        [Fact]
        public void BankAccountsOfAClientAreReadWithClassAndTaxArea()
        {
            if (adminConnectionString == null)
                return;

            var db = new NpgsqlConnectionStringBuilder(adminConnectionString) { Database = database }.ConnectionString;
            Execute(db, "CREATE TABLE sachkonten (kontonummer double precision, unterkontovon integer, kontobezeichnungfibu text, kontobezeichnungbilanz text, "
                + "kontenart text, kontenzuordnung text, davonpositionen text, steuerbereich text, steuerschluessel integer, suchname text, selektion text, "
                + "fremdbezeichnungfibu text, fremdbezeichnungbilanz text, zusatztext text, oposfreigabe boolean, stammkostenstelle double precision, "
                + "stammkostentraeger double precision, kontolfdafa bigint, kontosonderafa bigint, textbaustein bigint, beginnkonto timestamp, endekonto timestamp, "
                + "buchungssperre boolean, info text, kontenklasse text, gegenstandswert43 integer, gegenstandswert integer, kontenzuordnung43 text, "
                + "jahreswechsel boolean, privatkonto boolean, konsolidierungskonto bigint, kontoebwert bigint, kontoautomatischeumbuchung bigint, "
                + "kontofoerdermittel bigint, interimskonto bigint, kontonettoumbuchung bigint, nettoumbuchungprozent numeric, kontovorsteuerumbuchung bigint, "
                + "vorsteuerumbuchungprozent numeric, kontobruttoumbuchung bigint, bruttoumbuchungprozent numeric, abstimmen boolean, verdichtung text, verdichtungskonto bigint)");
            Execute(db, "INSERT INTO sachkonten (kontonummer, kontobezeichnungfibu, kontenart, steuerbereich, kontenklasse) VALUES "
                + "(1200, 'Bank', 'b', 'v', '1'), (1000, 'Kasse', 'k', NULL, '1')");

            var server = new NpgsqlConnectionStringBuilder(adminConnectionString);
            using (var con = new VallaliaDbConnection(server.Host, server.Port, server.Username, server.Password ?? string.Empty, database))
            {
                Vallalia.Stamm.Konto bank = KontenManager.GetMandantKontenByArt(con, VallaliaKontenArt.Bank).Single();
                Assert.Equal(1200UL, bank.Nummer);
                Assert.Equal(KontoArtEnum.Bank, bank.KontoArt.Enum);
                Assert.Equal(Kontenklassen.Klasse1, bank.Kontenklasse);
                Assert.Equal(Steuerbereiche.VST, bank.Steuerbereich);
            }
        }

        public void Dispose()
        {
            if (adminConnectionString != null)
                Execute(adminConnectionString, "DROP DATABASE IF EXISTS " + database + " WITH (FORCE)");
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
