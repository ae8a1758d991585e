using System;
using System.Drawing;
using System.Linq;
using Npgsql;
using Vallalia.Bilanz.Auswertung2;
using Vallalia.Data;
using Vallalia.Rechnungswesen;
using Xunit;
using Bereich = Vallalia.Bilanz.Auswertung2.BilanzBereich;

namespace Vallalia.Tests.Bilanz
{
    /// <summary>
    /// The balance evaluation (032 Auswertung2.BilanzAuswertungManager, which 078's report blocks reach through
    /// AuswertungController) gives each position the area its outline opens, and the chosen areas keep only their
    /// positions; against the PostgreSQL server that VALLALIA_TEST_PG names (without the variable it does nothing).
    /// </summary>
    public sealed class BilanzAuswertungBereichTests : IDisposable
    {
        private readonly string adminConnectionString = Environment.GetEnvironmentVariable("VALLALIA_TEST_PG");
        private readonly string database = "vallalia_bab_" + Guid.NewGuid().ToString("N").Substring(0, 12);

        public BilanzAuswertungBereichTests()
        {
            if (adminConnectionString != null)
                Execute("CREATE DATABASE " + database);
        }

        [Fact]
        public void PositionsTakeTheAreaOfTheirOutlineAndTheChosenAreasKeepTheirs()
        {
            if (adminConnectionString == null)
                return;

            var server = new NpgsqlConnectionStringBuilder(adminConnectionString);
            using (var con = new VallaliaDbConnection(server.Host, server.Port, server.Username, server.Password ?? string.Empty, database))
            using (var pool = new ManagerPool("W:", con))
            {
                var wj = new DrariRia.Wirtschaftsjahr { Beginndatum = new DateTime(2026, 1, 1), Endedatum = new DateTime(2026, 12, 31), Status = WirtschaftsjahrStatus.Aktuell };
                var mandant = new DrariRia.Mandant { Nummer = 1001, Bezeichnung = "Müller GmbH", Person = new DrariRia.JuristischePerson() };
                mandant.Wirtschaftsjahre.Add(wj);
                mandant.WirtschaftsjahreLoaded = true;
                pool.GetManager<DrariRia.MandantManager>().SaveMandant(mandant);

                // an outline with its assets, liabilities and expenses parts, one position in each
                var gliederung = new Gliederung { Nummer = 20, Bezeichnung = "Bilanz", MandantId = mandant.Id };
                int nummer = 10;
                foreach (var (beginn, text) in new[] { (GliederungPositionstyp.BeginnAktiva, "Anlagevermögen"), (GliederungPositionstyp.BeginnPassiva, "Eigenkapital"), (GliederungPositionstyp.BeginnAufwand, "Mietaufwand") })
                {
                    gliederung.AddPosition(nummer++).AddDaten(wj.Beginndatum).Positionstyp = beginn;
                    gliederung.AddPosition(nummer++).AddDaten(wj.Beginndatum).Gliederungstext = text;
                }

                var einstellungen = new AuswertungsEinstellungen
                {
                    BilanzStichtag = wj.Endedatum, AuswertungsTyp = Auswertung.BilanzGliederung, BilanzBereich = Bereich.Aktiva | Bereich.Passiva,
                    Verdichtungsform = AuswertungsVerdichtung.MitKontenausweis, Style = new AuswertungPositionStyle("Arial", 10f, FontStyle.Regular),
                };
                using (var calc = new GliederungCalculator("W:", gliederung, mandant))
                {
                    BilanzAuswertung auswertung = BilanzAuswertungManager.GetAuswertung(pool, calc, einstellungen);
                    var positionen = auswertung.GetFlatList().Where(p => !string.IsNullOrEmpty(p.Bezeichnung)).ToList();
                    Assert.Equal(new[] { "Anlagevermögen", "Eigenkapital" }, positionen.Select(p => p.Bezeichnung));
                    Assert.Equal(new[] { Bereich.Aktiva, Bereich.Passiva }, positionen.Select(p => p.BilanzBereich).ToArray());
                }
            }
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
