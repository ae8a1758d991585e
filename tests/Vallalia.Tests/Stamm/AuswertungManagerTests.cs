using System;
using System.Collections.Generic;
using System.Linq;
using Npgsql;
using Vallalia.Data;
using Vallalia.Stamm;
using Vallalia.Stamm.Gliederungen;
using Xunit;

namespace Vallalia.Tests.Stamm
{
    /// <summary>
    /// The stored evaluations of a client's accounting database (AuswertungBezeichnung, Gliederung, GliederungBwa,
    /// GliederungBil) read and written through 113's AuswertungManager, against the PostgreSQL server that
    /// VALLALIA_TEST_PG names (a database of its own; without the variable the tests do nothing).
    /// </summary>
    public sealed class AuswertungManagerTests : IDisposable
    {
        private readonly string adminConnectionString = Environment.GetEnvironmentVariable("VALLALIA_TEST_PG");
        private readonly string database = "vallalia_aw_" + Guid.NewGuid().ToString("N").Substring(0, 12);

        public AuswertungManagerTests()
        {
            if (adminConnectionString == null)
                return;
            Execute(adminConnectionString, "CREATE DATABASE " + database);
            string db = new NpgsqlConnectionStringBuilder(adminConnectionString) { Database = database }.ConnectionString;
            Execute(db, "CREATE TABLE auswertungbezeichnung (auswertung integer, art integer, bezeichnung text, kontenplan integer, kontenpruefung integer, "
                + "gzkapital integer, gzjahresfehlbetrag integer, gzjahresueberschuss integer, abschluss text, solmerexstandard boolean, bilmog boolean, korrespgliederung integer)");
            Execute(db, "CREATE TABLE gliederung (auswertung integer, id integer, gliederungsnummer integer, gliederungsposition integer, gliederungstext text, "
                + "zuordnungsart smallint, zuordnungskrit text, textid text, xbrlid text, suchname text, alternativtext1 text, alternativtext2 text)");
            Execute(db, "CREATE TABLE gliederungbwa (auswertung integer, gliederungsnummer integer, vorzeichenwechsel boolean, druckarttextschriftart text, "
                + "druckarttextschriftgroesse real, druckarttexteigenschaft smallint, druckartwertschriftart text, druckartwertschriftgroesse real, "
                + "druckartwerteigenschaft smallint, wert text, zeilenichtdrucken boolean, zeilezwingenddrucken boolean, rechenformel text, numerierung integer, "
                + "einrueckungincm numeric, folgetext text, leerzeilenvorposition integer, leerzeilennachposition integer, linievorposition text, "
                + "linienachposition text, kennzeichen100prozent boolean)");
            Execute(db, "CREATE TABLE gliederungbil (auswertung integer, gliederungsnummer integer, numerierung integer, bilanzbereich smallint, summenzeile text, "
                + "formel boolean, kennzeichen100prozent boolean, verdichtung boolean, davonpositionen boolean, gliederungswechsel integer, folgetext text, "
                + "rechenformel text, nichtweiternummerieren boolean, vorzeichenwechsel boolean, zusatzauswertung text, druckarttextschriftart text, "
                + "druckarttextschriftgroesse real, druckarttexteigenschaft smallint, druckartwertschriftart text, druckartwertschriftgroesse real, "
                + "druckartwerteigenschaft smallint, leerzeilengruppenverdichtnach integer, leerzeilengruppenverdichtvor integer, leerzeilenhauptverdichtnach integer, "
                + "leerzeilenhauptverdichtvor integer, leerzeilenohneverdichtungnach integer, leerzeilenohneverdichtungvor integer, nummerierungunterdruecken boolean, "
                + "rfwertinsummeakpas boolean, wertausgruppensumme integer, wertausrf integer)");
            Execute(db, "CREATE TABLE kontenzuordnunggliederung (auswertung integer, gliederungszeile integer, kontonummer bigint, wechselkonto boolean, ordnungszahl integer)");
            Execute(db, "CREATE TABLE gliederunginfotexte (auswertung integer, zeilenid integer, infotext text)");

            // a BWA (Art 1) and a balance sheet (Art 2)
            Execute(db, "INSERT INTO auswertungbezeichnung VALUES (5, 1, 'Kurz-BWA', 3, 1, 0, 0, 0, 'A', false, false, 0), "
                + "(7, 2, 'Bilanz HGB', 3, 0, 40, 0, 0, 'G', false, true, 0)");
            Execute(db, "INSERT INTO gliederung (auswertung, id, gliederungsnummer, gliederungstext, zuordnungsart, zuordnungskrit, textid) VALUES "
                + "(5, 11, 2, 'Rohertrag', 0, NULL, '1020'), (5, 10, 1, 'Umsatzerlöse', 3, '8000-8999', '1010'), "
                + "(7, 1, 1, 'Aktiva', 0, NULL, ''), (7, 2, 2, 'Anlagevermögen', 0, NULL, ''), (7, 3, 3, 'Sachanlagen', 0, NULL, ''), "
                + "(7, 4, 4, 'Umlaufvermögen', 0, NULL, ''), (7, 5, 5, 'Passiva', 0, NULL, ''), (7, 6, 6, 'Eigenkapital', 0, NULL, ''), "
                + "(7, 99998, 7, 'Summe GuV 1', 0, NULL, ''), (7, 99999, 8, 'Summe GuV 2', 0, NULL, '')");
            Execute(db, "INSERT INTO gliederungbwa (auswertung, gliederungsnummer, vorzeichenwechsel, wert, rechenformel, linienachposition) VALUES "
                + "(5, 10, true, 'JVZ ohne EB-Wert', NULL, 'doppelt nur Werte'), (5, 11, false, 'Rechenzeile', '[10]', NULL)");
            Execute(db, "INSERT INTO gliederungbil (auswertung, gliederungsnummer, numerierung, summenzeile) VALUES "
                + "(7, 1, 0, 'Beginn Aktiva'), (7, 2, 1, ''), (7, 3, 2, ''), (7, 4, 1, ''), (7, 5, 0, 'Beginn Passiva'), (7, 6, 1, 'Zwischensumme'), "
                + "(7, 99998, 0, 'Summe GuV'), (7, 99999, 0, 'Summe GuV')");
            Execute(db, "INSERT INTO gliederunginfotexte VALUES (7, 6, 'Gezeichnetes Kapital')");
        }

        [Fact]
        public void BwaIsLoadedWithItsLinesAndATextIdMappingIsSavedBack()
        {
            if (adminConnectionString == null)
                return;

            using (var con = Open())
            {
                AuswertungBase kopf = Assert.Single(AuswertungManager.LoadBWAAuswertungen<AuswertungBase>(con));
                Assert.Equal(5u, kopf.Nummer);

                AuswertungBWA bwa = AuswertungManager.GetBWAAuswertung(con, (MandantBase)null, 5);
                Assert.Equal("Kurz-BWA", bwa.Bezeichnung);
                Assert.Equal(AbschlussArt.Bilanzierer, bwa.AbschlussArt);
                Assert.Equal(new uint[] { 10, 11 }, bwa.Positionen.Select(p => p.ID).ToArray());
                PositionBWA umsatz = bwa.Positionen.GetID(10);
                Assert.True(umsatz.Vorzeichenwechsel);
                Assert.Equal(ZuordnungsArt.Kontenbereich, umsatz.Zuordnungsart);
                Assert.Equal(BWALinienTyp.DoppeltNurWerte, PositionBWA.GetLinienTyp(umsatz.LinienachPosition));
                Assert.Equal(BWAZeilenArt.Rechenzeile, bwa.Positionen.GetID(11).ZeilenArt);

                // the TextID mapping of a line, as the mapping form saves it
                bwa.Positionen.GetID(11).TextID = "1030";
                bwa.Bezeichnung = "BWA kurz";
                AuswertungManager.SetBwaAuswertung(con, bwa);

                AuswertungBWA neu = AuswertungManager.GetBWAAuswertung(con, (MandantBase)null, 5);
                Assert.Equal("BWA kurz", neu.Bezeichnung);
                Assert.True(neu.Positionen.TryGetBWAIDs("1030", out List<int> ids));
                Assert.Equal(new[] { 11 }, ids);
                Assert.False(neu.Positionen.TryGetBWAIDs("1020", out ids));
            }
        }

        [Fact]
        public void BalanceSheetIsLoadedWithItsAreasAndTotalLines()
        {
            if (adminConnectionString == null)
                return;

            using (var con = Open())
            {
                Assert.Equal(new uint[] { 7 }, AuswertungManager.LoadBilanzAuswertungen<AuswertungBase>(con).Select(a => a.Nummer).ToArray());

                AuswertungBilanz bilanz = AuswertungManager.GetBilanzAuswertung(con, (MandantBase)null, 7);
                Assert.True(bilanz.BilMoG);
                Assert.Equal(AbschlussArt.VierDreiRechner, bilanz.AbschlussArt);
                // the capital line 40 does not exist, so it is dropped
                Assert.Equal(0u, bilanz.GZKapital);
                Assert.True(bilanz.HasBothGuVSummenzeilen);

                PositionBilanzCollection pos = bilanz.Positionen;
                Assert.Equal(BilanzBereich.AKTIVA, pos.GetID(4).BilanzBereich);
                Assert.Equal(BilanzBereich.PASSIVA, pos.GetID(6).BilanzBereich);
                Assert.Equal(BilanzSummenzeile.ZWISCHENSUMME, pos.GetID(6).Summenzeile);
                Assert.Equal("Gezeichnetes Kapital", pos.GetID(6).Infotext);
                Assert.Same(pos.GetID(1), pos.GetBeginnAktiva());
                Assert.Equal(new uint[] { 2, 4 }, pos.GetChildrens(pos.GetID(1)).Select(p => p.ID).ToArray());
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
