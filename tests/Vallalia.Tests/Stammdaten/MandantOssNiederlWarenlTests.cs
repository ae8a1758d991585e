using System;
using System.Linq;
using DrariRia;
using Npgsql;
using Vallalia.Data;
using Vallalia.Rechnungswesen;
using Xunit;

namespace Vallalia.Tests.Stammdaten
{
    /// <summary>
    /// A client's OSS branches and warehouses as MandantOssNiederlWarenlForm loads them (with their addresses) and checks
    /// them against the OSS postings before a validity change or a removal, and a person's changed tax-liability period as
    /// EditPersonSteuernControl saves it, against the PostgreSQL server that VALLALIA_TEST_PG names.
    /// </summary>
    public sealed class MandantOssNiederlWarenlTests : IDisposable
    {
        private readonly string adminConnectionString = Environment.GetEnvironmentVariable("VALLALIA_TEST_PG");
        private readonly string database = "vallalia_oss_" + Guid.NewGuid().ToString("N").Substring(0, 12);

        public MandantOssNiederlWarenlTests()
        {
            if (adminConnectionString != null)
                Execute("CREATE DATABASE " + database);
        }

        [Fact]
        public void BranchesAreLoadedWithTheirAddressAndTheirPostingsBoundTheValidity()
        {
            if (adminConnectionString == null)
                return;

            using (VallaliaDbConnection con = Open())
            using (var pool = new ManagerPool("W:", con))
            {
                var mandant = new Mandant { Nummer = 2001, Bezeichnung = "Handel GmbH", Person = new JuristischePerson() };
                pool.GetManager<MandantManager>().SaveMandant(mandant);
                var anschrift = new StrassenAnschrift { Strasse = "Keizersgracht", Hausnummer = "12", Ort = "Amsterdam" };
                pool.GetManager<AnschriftManager>().InsertNew(anschrift);
                var niederlManager = pool.GetManager<OssNiederlWarenlManager>();
                var zweite = new OssNiederlWarenl { MandantId = mandant.Id, Nummer = 2, Handelsname = "Lager Wien" };
                var erste = new OssNiederlWarenl { MandantId = mandant.Id, Nummer = 1, Handelsname = "Filiale Amsterdam", AnschriftId = anschrift.Id };
                var fremde = new OssNiederlWarenl { MandantId = mandant.Id + 1, Nummer = 1, Handelsname = "fremd" };
                niederlManager.InsertNew(zweite);
                niederlManager.InsertNew(erste);
                niederlManager.InsertNew(fremde);

                var geladen = new Mandant { Id = mandant.Id };
                pool.GetManager<MandantManager>().LoadOSSNiederlWarenl(geladen);
                Assert.True(geladen.OSSNiederlWarenlLoaded);
                Assert.Equal(new[] { "Filiale Amsterdam", "Lager Wien" }, geladen.OSSNiederlWarenl.Select(x => x.Handelsname));
                Assert.Equal("Keizersgracht", geladen.OSSNiederlWarenl[0].Anschrift.Strasse);
                Assert.Same(geladen, geladen.OSSNiederlWarenl[0].Mandant);

                // Without postings an entry may be changed or removed freely.
                Assert.False(niederlManager.ExistsOssBuchung(erste.Id, default, out _, out _));

                var buchungen = pool.GetManager<BuchungBilanzBaseManager>();
                var meldungen = pool.GetManager<BuchungSondermeldungOSSManager>();
                foreach (DateTime belegdatum in new[] { new DateTime(2026, 9, 30), new DateTime(2026, 3, 15) })
                {
                    var buchung = new BuchungBilanz { MandantId = mandant.Id, Belegdatum = belegdatum, Betrag = 100m };
                    buchungen.InsertNew(buchung);
                    meldungen.InsertNew(new BuchungSondermeldungOSS { BuchungId = buchung.Id, NiederWarenlObjId = erste.Id });
                }

                Assert.True(niederlManager.ExistsOssBuchung(erste.Id, default, out DateTime erste_, out DateTime letzte));
                Assert.Equal(new DateTime(2026, 3, 15), erste_);
                Assert.Equal(new DateTime(2026, 9, 30), letzte);
                Assert.False(niederlManager.ExistsOssBuchung(zweite.Id, default, out _, out _));
            }
        }

        [Fact]
        public void ChangedTaxLiabilityPeriodIsStoredOnItsAssignment()
        {
            if (adminConnectionString == null)
                return;

            using (VallaliaDbConnection con = Open())
            using (var pool = new ManagerPool("W:", con))
            {
                var person = new NatuerlichePerson();
                person.Daten.Eigenschaft.Name1 = "Berger";
                PersonManager manager = pool.GetManager<PersonManager>();
                manager.SavePerson(person);
                var steuerpflicht = new Vallalia.Steuern.Steuerpflicht { Steuerart = Steuerarten.EinkommensteuerZusammenveranlagung };
                pool.GetManager<Vallalia.Steuern.SteuerpflichtManager>().InsertNew(steuerpflicht);
                long zuordnungId = manager.AddSteuerpflichten(new DateTime(2020, 1, 1), DateTime.MaxValue, person.Id, steuerpflicht.Id);

                var zuordnung = manager.LoadAllSteuerpflichten(person.Id, DateTime.Today).Single();
                zuordnung.GueltigBis = new DateTime(2025, 12, 31);
                manager.ModifySteuerpflichten(zuordnung);

                var gespeichert = manager.LoadAllSteuerpflichten(person.Id, DateTime.Today).Single();
                Assert.Equal(zuordnungId, gespeichert.Id);
                Assert.Equal(new DateTime(2020, 1, 1), gespeichert.GueltigAb);
                Assert.Equal(new DateTime(2025, 12, 31), gespeichert.GueltigBis);
                Assert.Equal(Steuerarten.EinkommensteuerZusammenveranlagung, gespeichert.Eigenschaft.Steuerart);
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
