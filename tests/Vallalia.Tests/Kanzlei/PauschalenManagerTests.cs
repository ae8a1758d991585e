using System;
using System.Collections.Generic;
using Npgsql;
using Vallalia.Data;
using AbgerechnetePauschaleBase = Vallalia.Kanzlei.AbgerechnetePauschaleBase;
using Vallalia.Stamm.Kanzlei;
using PauschalenManager = Vallalia.Stamm.Kanzlei.PauschalenManager;
using Xunit;

namespace Vallalia.Tests.Kanzlei
{
    /// <summary>
    /// Flat-rate records (113 PauschalenManager, and 073's derived one for the billed ones) saved and loaded back
    /// against the PostgreSQL server that VALLALIA_TEST_PG names (a database of its own; without the variable the
    /// tests do nothing). The tables are the plainest form of the columns the managers name.
    /// </summary>
    public sealed class PauschalenManagerTests : IDisposable
    {
        private readonly string adminConnectionString = Environment.GetEnvironmentVariable("VALLALIA_TEST_PG");
        private readonly string database = "vallalia_test_" + Guid.NewGuid().ToString("N").Substring(0, 12);

        public PauschalenManagerTests()
        {
            if (adminConnectionString != null)
                Execute(adminConnectionString, "CREATE DATABASE " + database);
        }

        [Fact]
        public void SavedFlatRatesLoadBackWithArticleSplitAndUse()
        {
            if (adminConnectionString == null)
                return;

            using (var vorg = Open())
            {
                VallaliaDataConnector.ExecuteNonQuery(vorg, "INSERT INTO artikel (nummer, bezeichnung, art) VALUES (@n, @b, 4)", "P1", "Buchhaltung pauschal");

                var laufend = new PauschaleBase
                {
                    Adresscode = "MUSTER", Kundennummer = 10001, ArtikelNummer = "P1", FaelligAm = new DateTime(2026, 4, 1),
                    Intervall = PauschalenIntervall.Vierteljaehrlich, ZeitraumMethode = ZeitraumBerechnungsMethoden.NaechsterZeitraum,
                    MengenVerrechnung = MengenVerrechnungsMethoden.Ausweis, DefaultBetrag = 250m, Menge = 1m,
                    Abrechnung = PauschaleAbrechnungsform.AbRechnung, Text = "Finanzbuchhaltung", Rabatt = 5f,
                };
                laufend.ErloesAufteilung.Add(new PauschalenErloesAnteil(7, 60m));
                laufend.ErloesAufteilung.Add(new PauschalenErloesAnteil(8, 40m));
                var beendet = new PauschaleBase
                {
                    Adresscode = "ALT", ArtikelNummer = "P1", FaelligAm = new DateTime(2024, 1, 1), EndeDatum = new DateTime(2023, 12, 31),
                    Abrechnung = PauschaleAbrechnungsform.Rechnung, Intervall = PauschalenIntervall.Jaehrlich,
                };
                PauschalenManager.SaveNewPauschale(vorg, laufend);
                PauschalenManager.SaveNewPauschale(vorg, beendet);
                Assert.Equal(1, laufend.ID);
                Assert.Equal(2, beendet.ID);
                Assert.Throws<ArgumentException>(() => PauschalenManager.SaveNewPauschale(vorg, laufend));

                VallaliaDataConnector.ExecuteNonQuery(vorg, "INSERT INTO AbgerechnetePauschalen (ID, PauschaleID, Adresscode, FaelligAm, Betrag) VALUES (1, 1, @a, '2026-01-01', 250)", "MUSTER");

                // The active and article filters keep the given Access placeholders (?), which a database server does not bind.
                PauschalenListe<PauschaleBase> alle = PauschalenManager.LoadPauschalen<PauschaleBase>(vorg, false);
                Assert.True(alle.TryGetPauschale(1, out PauschaleBase geladen));
                Assert.Equal(10001u, geladen.Kundennummer);
                Assert.IsType<PauschalGebuehr>(geladen.Artikel);
                Assert.Equal(PauschaleAbrechnungsform.AbRechnung, geladen.Abrechnung);
                Assert.Equal(PauschalenIntervall.Vierteljaehrlich, geladen.Intervall);
                Assert.Equal(ZeitraumBerechnungsMethoden.NaechsterZeitraum, geladen.ZeitraumMethode);
                Assert.Equal(MengenVerrechnungsMethoden.Ausweis, geladen.MengenVerrechnung);
                Assert.Equal(new[] { 7u, 8u }, geladen.ErloesAufteilung.ConvertAll(a => a.SbNummer));
                Assert.True(geladen.InUse);

                Assert.True(alle.TryGetPauschale(2, out PauschaleBase alt));
                Assert.Equal(PauschaleAbrechnungsform.Rechnung, alt.Abrechnung);
                Assert.False(alt.InUse);
            }
        }

        [Fact]
        public void BilledFlatRatesAreReadByAddressAndDueDateWhateverTheCaseOfTheCode()
        {
            if (adminConnectionString == null)
                return;

            using (var vorg = Open())
            {
                VallaliaDataConnector.ExecuteNonQuery(vorg, "INSERT INTO AbgerechnetePauschalen (ID, PauschaleID, Adresscode, FaelligAm, Betrag, Abschlag) VALUES (1, 1, @a, '2026-01-31 10:00', 250, TRUE)", "MUSTER");
                VallaliaDataConnector.ExecuteNonQuery(vorg, "INSERT INTO AbgerechnetePauschalen (ID, PauschaleID, Adresscode, FaelligAm, Betrag) VALUES (2, 1, @a, '2026-02-01', 250)", "MUSTER");
                VallaliaDataConnector.ExecuteNonQuery(vorg, "INSERT INTO AbgerechnetePauschalen (ID, PauschaleID, Adresscode, FaelligAm, Betrag) VALUES (3, 2, @a, '2026-01-15', 90)", "ANDERE");

                List<AbgerechnetePauschaleBase> januar = global::Vallalia.Kanzlei.PauschalenManager.LoadAbgerechnetePauschalen<AbgerechnetePauschaleBase>(
                    vorg, new[] { "Muster" }, new DateTime(2026, 1, 1), new DateTime(2026, 1, 31, 8, 0, 0));
                AbgerechnetePauschaleBase einzige = Assert.Single(januar);
                Assert.Equal(1, einzige.Id);
                Assert.True(einzige.IsVorschuss);
                Assert.Equal(250m, einzige.Betrag);
            }
        }

        [Fact]
        public void BilledFlatRatesOfAYearAreReadWithTheirFlatRate()
        {
            if (adminConnectionString == null)
                return;

            using (var vorg = Open())
            {
                VallaliaDataConnector.ExecuteNonQuery(vorg, "INSERT INTO Pauschale (ID, Adresscode, Betrag1, Bezeichnung) VALUES (1, @a, 250, 'Finanzbuchhaltung')", "MUSTER");
                VallaliaDataConnector.ExecuteNonQuery(vorg, "INSERT INTO AbgerechnetePauschalen (ID, PauschaleID, Position, DatumVon, DatumBis, Betrag, Adresscode) VALUES (1, 1, 3, '2025-01-01', '2025-12-31', 250, @a)", "MUSTER");
                VallaliaDataConnector.ExecuteNonQuery(vorg, "INSERT INTO AbgerechnetePauschalen (ID, PauschaleID, Position, DatumVon, DatumBis, Betrag, Adresscode) VALUES (2, 1, 1, '2025-01-01', '2025-03-31', 60, @a)", "MUSTER");

                var jahr = new List<global::Vallalia.Kanzlei.AbgerechnetePauschale>(
                    global::Vallalia.Kanzlei.PauschalenManager.LoadAbgerechneteJahresPauschalen<global::Vallalia.Kanzlei.AbgerechnetePauschale>(vorg, 2025));
                var einzige = Assert.Single(jahr);
                Assert.Equal(1, einzige.Id);
                Assert.Equal(3, einzige.Position);
                Assert.Equal(250m, einzige.Betrag);
                Assert.Equal("Finanzbuchhaltung", einzige.Pauschale.Text);
            }
        }

        private VallaliaDbConnection Open()
        {
            var server = new NpgsqlConnectionStringBuilder(adminConnectionString) { Database = database };
            Execute(server.ConnectionString,
                "CREATE TABLE Pauschale (ID integer PRIMARY KEY, Adresscode varchar(20), NaechsterTermin timestamp, EndeDatum timestamp, " +
                "Betrag1 numeric(15,2), Betrag2 numeric(15,2), Betrag3 numeric(15,2), BetragDatum2 timestamp, BetragDatum3 timestamp, " +
                "Menge numeric(15,4), Kostenstelle integer, Kostentraeger integer, BankVerknuepfungID integer, RechnungLastschrift smallint, " +
                "Abbuchung boolean, Bezeichnung varchar(100), Kurztext varchar(100), Auftrag varchar(20), AbrechnungFuer varchar(50), " +
                "ManZRBeginn timestamp, Kundennummer varchar(20), Artikel varchar(20), Intervall smallint, Abrechnung smallint, " +
                "Festbetrag boolean, Mengeeingabe smallint, FesteMenge boolean, ErstelltAm timestamp, ErstelltVon integer, Rabatt real);" +
                "CREATE TABLE PauschalenErloesAufteilung (PauschaleID integer, SBNum integer, Prozent numeric(5,2));" +
                "CREATE TABLE AbgerechnetePauschalen (ID integer PRIMARY KEY, PauschaleID integer, ErstelltAm timestamp, ErstelltVon integer, " +
                "RechnungsNr integer, Firma integer, Position integer, DatumVon timestamp, DatumBis timestamp, Abschlag boolean, " +
                "AbschlagRechnung integer, Betrag numeric(15,2), Artikel varchar(20), Adresscode varchar(20), Auftrag varchar(20), " +
                "FaelligAm timestamp, Umlagebetrag numeric(15,2));" +
                "CREATE TABLE artikel (nummer varchar(20) PRIMARY KEY, bezeichnung varchar(100), art integer NOT NULL DEFAULT -1)");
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
                using (var cmd = con.CreateCommand())
                {
                    cmd.CommandText = sql;
                    cmd.ExecuteNonQuery();
                }
            }
        }
    }
}
