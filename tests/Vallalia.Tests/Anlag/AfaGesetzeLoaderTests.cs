using System;
using System.Collections.Generic;
using Npgsql;
using Vallalia.Anlag.Lib;
using Vallalia.Data;
using Vallalia.Rechnungswesen;
using Xunit;

namespace Vallalia.Tests.Anlag
{
    /// <summary>
    /// The depreciation laws that the master-data update file (016's AfaArtenFile) is made from: 015's
    /// AfaLoader.LoadAfaGesetze reads every law that is not deleted with its depreciation types, their validities
    /// and each validity's tax calculation with its cycles, against the PostgreSQL server that VALLALIA_TEST_PG
    /// names (a database of its own; without the variable the test does nothing). AfaLoader.LoadZeitraumAfaBuchungen reads
    /// the postings of one period.
    /// </summary>
    public sealed class AfaGesetzeLoaderTests : IDisposable
    {
        private readonly string adminConnectionString = Environment.GetEnvironmentVariable("VALLALIA_TEST_PG");
        private readonly string database = "vallalia_test_" + Guid.NewGuid().ToString("N").Substring(0, 12);

        public AfaGesetzeLoaderTests()
        {
            if (adminConnectionString != null)
                Execute("CREATE DATABASE " + database);
        }

        [Fact]
        public void LawsComeWithTheirTypesValiditiesCalculationsAndCycles()
        {
            if (adminConnectionString == null)
                return;

            var server = new NpgsqlConnectionStringBuilder(adminConnectionString);
            using (var con = new VallaliaDbConnection(server.Host, server.Port, server.Username, server.Password ?? string.Empty, database))
            using (var pool = new ManagerPool("W:", con))
            {
                DateTime von = new DateTime(2020, 1, 1), bis = new DateTime(2022, 12, 31);
                var berechnungMan = pool.GetManager<AfaBerechnungEStGManager>();
                var berechnung = new AfaBerechnungEStG { Abschreibungsdauer = 10, Satz = 25m };
                berechnungMan.InsertNew(berechnung);
                var zyklus = new AfaBerechnungZyklus { ZyklusIndex = 1, ZyklusProzent = 25m };
                pool.GetManager<AfaBerechnungZyklusManager>().InsertNew(zyklus);
                berechnungMan.AddZyklen(von, bis, berechnung.Id, zyklus.Id);

                var gueltigkeit = new AfaArtGueltigkeit { AfaArtGueltigVon = von, AfaArtGueltigBis = bis, BerechnungEStG = berechnung };
                pool.GetManager<AfaArtGueltigkeitManager>().InsertNew(gueltigkeit);
                var art = new AfaArt { Bezeichnung = "degressiv" };
                pool.GetManager<AfaArtManager>().InsertNew(art);
                pool.GetManager<AfaArtManager>().AddGueltigkeiten(von, bis, art.Id, gueltigkeit.Id);

                var gesetzMan = pool.GetManager<AfaGesetzManager>();
                var gesetz = new AfaGesetz { Paragraph = "§ 7 Abs. 2 EStG" };
                gesetzMan.InsertNew(gesetz);
                gesetzMan.AddGesetzAfaArten(von, bis, gesetz.Id, art.Id);
                var aufgehoben = new AfaGesetz { Paragraph = "§ 7 Abs. 2 EStG alt" };
                gesetzMan.InsertNew(aufgehoben);
                gesetzMan.RemoveExisting(aufgehoben);

                List<AfaGesetz> gesetze = AfaLoader.LoadAfaGesetze(pool);

                AfaGesetz geladen = Assert.Single(gesetze);
                Assert.Equal("§ 7 Abs. 2 EStG", geladen.Paragraph);
                Assert.Equal(1, geladen.GesetzAfaArten.Count);
                AfaArt geladeneArt = geladen.GesetzAfaArten[0].Eigenschaft;
                Assert.Equal("degressiv", geladeneArt.Bezeichnung);
                Assert.Equal(1, geladeneArt.Gueltigkeiten.Count);
                AfaArtGueltigkeit geladeneGueltigkeit = geladeneArt.Gueltigkeiten[0].Eigenschaft;
                Assert.Equal(25m, geladeneGueltigkeit.BerechnungEStG.Satz);
                Assert.Equal(10, geladeneGueltigkeit.BerechnungEStG.Abschreibungsdauer);
                Assert.Null(geladeneGueltigkeit.BerechnungHGB);
                Assert.Equal(1, geladeneGueltigkeit.BerechnungEStG.Zyklen.Count);
                Assert.Equal(25m, geladeneGueltigkeit.BerechnungEStG.Zyklen[0].Eigenschaft.ZyklusProzent);
            }
        }

        [Fact]
        public void ThePostingsOfOnePeriodAreLoadedByThePeriodNumber()
        {
            if (adminConnectionString == null)
                return;

            var server = new NpgsqlConnectionStringBuilder(adminConnectionString);
            using (var con = new VallaliaDbConnection(server.Host, server.Port, server.Username, server.Password ?? string.Empty, database))
            using (var pool = new ManagerPool("W:", con))
            {
                // disposals of two assets as Abschreibung books them, in April and in May 2026
                var manager = pool.GetManager<AfaBuchungManager>();
                var april = new AfaBuchung { WirtschaftsgutId = 7, AfaBuchungsart = AfaWgBuchungsart.Abgang, Buchungsdatum = new DateTime(2026, 4, 30), ZeitraumNummer = 202604 };
                manager.InsertNew(april);
                manager.InsertNew(new AfaBuchung { WirtschaftsgutId = 8, AfaBuchungsart = AfaWgBuchungsart.Abgang, Buchungsdatum = new DateTime(2026, 5, 31), ZeitraumNummer = 202605 });

                var geladen = AfaLoader.LoadZeitraumAfaBuchungen(pool, 202604);

                Assert.Equal(april.Id, Assert.Single(geladen.Values).Id);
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
                using (var cmd = new NpgsqlCommand(sql, con))
                    cmd.ExecuteNonQuery();
            }
        }
    }
}
