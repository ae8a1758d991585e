using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DrariRia;
using DrariRia.Controls.Edit;
using Npgsql;
using Vallalia;
using Vallalia.Data;
using Xunit;

namespace Vallalia.Tests.DrariRiaParts
{
    /// <summary>
    /// A client's holdings (MandantBestaendeManager, behind MdBestandSelectionForm and the holdings editor): loans with
    /// their interest intervals and special repayments, and land plots, saved and loaded back, against the PostgreSQL
    /// server that VALLALIA_TEST_PG names.
    /// </summary>
    public sealed class MandantBestaendeTests : IDisposable
    {
        private readonly string adminConnectionString = Environment.GetEnvironmentVariable("VALLALIA_TEST_PG");
        private readonly string database = "vallalia_mb_" + Guid.NewGuid().ToString("N").Substring(0, 12);

        public MandantBestaendeTests()
        {
            if (adminConnectionString != null)
                Execute("CREATE DATABASE " + database);
        }

        [Fact]
        public void LoansAndLandPlotsOfAClientAreSavedAndLoadedBack()
        {
            if (adminConnectionString == null)
                return;

            using (VallaliaDbConnection con = Open())
            using (var pool = new ManagerPool("W:", con))
            {
                var mandant = new Mandant { Id = 7 };
                MandantBestaende bestaende = MandantBestaendeManager.Load(pool, mandant);
                MdBestandDarlehen darlehen = bestaende.AddNewDarlehen();
                darlehen.Bezeichnung = "Baudarlehen";
                darlehen.Art = MdBestandDarlehenart.ZinsTilgung;
                darlehen.Darlehensumme = 100000m;
                MdBestandZinsintervall zins = darlehen.Zinsintervall.AddZinsintervall();
                zins.DatumAb = new DateTime(2024, 1, 1);
                zins.DatumBis = new DateTime(2028, 12, 31);
                zins.Prozentsatz = 3.5m;
                MdBestandSondertilgung sonder = darlehen.Sondertilgung.AddSondertilgung();
                sonder.Stichtag = new DateTime(2025, 6, 30);
                sonder.Betrag = 5000m;
                bestaende.AddNewGrundstueck().Bezeichnung = "Bauplatz";
                Assert.True(bestaende.Changed);

                MandantBestaendeManager.Save(pool, bestaende);
                MandantBestaende geladen = MandantBestaendeManager.Load(pool, mandant);

                MdBestandDarlehen d = geladen.Darlehen.Single();
                Assert.Equal("Baudarlehen", d.Bezeichnung);
                Assert.Equal(MdBestandDarlehenart.ZinsTilgung, d.Art);
                Assert.Equal(100000m, d.Darlehensumme);
                Assert.Equal(3.5m, d.Zinsintervall.FindZinsintervall(new DateTime(2026, 3, 1)).Prozentsatz);
                Assert.Null(d.Zinsintervall.FindZinsintervall(new DateTime(2029, 1, 1)));
                Assert.Equal(5000m, d.Sondertilgung.FindAllSondertilgungen(new DateTime(2025, 6, 1), new DateTime(2025, 6, 30)).Single().Betrag);
                Assert.Equal("Bauplatz", geladen.Grundstueck.Single().Bezeichnung);
                Assert.False(geladen.Changed);
            }
        }

        [Fact]
        public void ASavedIntervalAndSpecialRepaymentRemovedInTheLoanEditorStayRemovedAfterSaving()
        {
            if (adminConnectionString == null)
                return;

            using (VallaliaDbConnection con = Open())
            using (var pool = new ManagerPool("W:", con))
            {
                var mandant = new Mandant { Id = 7, PersonLoaded = true, WirtschaftsjahreLoaded = true };
                MandantBestaende bestaende = MandantBestaendeManager.Load(pool, mandant);
                MdBestandDarlehen neu = bestaende.AddNewDarlehen();
                neu.Bezeichnung = "Baudarlehen";
                neu.Zinsintervall.AddZinsintervall().Prozentsatz = 3.5m;
                neu.Sondertilgung.AddSondertilgung().Betrag = 5000m;
                MandantBestaendeManager.Save(pool, bestaende);

                bestaende = MandantBestaendeManager.Load(pool, mandant);
                MdBestandDarlehen darlehen = bestaende.Darlehen.Single();
                darlehen.Mandant = mandant;
                darlehen.MandantLoaded = true;
                using (var control = new EditMdBestandDarlehenControl())
                {
                    control.Display(darlehen);
                    foreach (string button in new[] { "removeZeitintervallToolStripButton", "removePlanSondertilgungToolStripButton" })
                        ((ToolStripItem)typeof(EditMdBestandDarlehenControl).GetField(button, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(control)).PerformClick();
                }
                MandantBestaendeManager.Save(pool, bestaende);

                MdBestandDarlehen geladen = MandantBestaendeManager.Load(pool, mandant).Darlehen.Single();
                Assert.Empty(geladen.Zinsintervall);
                Assert.Empty(geladen.Sondertilgung);
            }
        }

        [Fact]
        public void AnInsuranceWithoutEndDateIsValidAndANegativePremiumIsReported()
        {
            var versicherung = new MdBestandVersicherung { Beginn = new DateTime(2024, 1, 1) };
            Assert.Equal(string.Empty, versicherung.Error);

            versicherung.Jahrespraemie = -1m;
            Assert.NotEqual(string.Empty, versicherung.Error);
        }

        [Fact]
        public void ARepaymentPlanEndsWhenTheLoanIsPaidOff()
        {
            var mandant = new Mandant { Id = 7, PersonLoaded = true, WirtschaftsjahreLoaded = true };
            var darlehen = new MdBestandDarlehen { Mandant = mandant, MandantLoaded = true, Art = MdBestandDarlehenart.ZinsTilgung, Darlehensumme = 100000m,
                Tilgungsprozentsatz = 3m, Beginndatum = new DateTime(2024, 1, 1), Laufzeit = 3, Laufzeitart = MdBestandLaufzeitart.Jahre };

            var tilgungen = TilgungsdarlehenManager.LoadPlanungTilgungsdarlehenCollection(darlehen, "W:").Where(i => i.Typ == DarlehenItemTyp.Tilgung).ToList();

            Assert.Equal(34, tilgungen.Count);
            Assert.Equal(1000m, tilgungen.Last().Betrag);
            Assert.Equal(0m, tilgungen.Last().Restbetrag);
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
