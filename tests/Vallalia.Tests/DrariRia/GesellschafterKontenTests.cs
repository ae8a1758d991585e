using System;
using DrariRia;
using DrariRia.Design;
using Npgsql;
using Vallalia;
using Vallalia.Data;
using Vallalia.Rechnungswesen;
using Xunit;

namespace Vallalia.Tests.DrariRiaParts
{
    /// <summary>
    /// A partner's accounts per kind, loaded through GesellschafterManager.LoadGesellschafterKonten and shown by
    /// GesellschafterKontenNewForm's binding helper in the numbers of the year's chart, and the client's profit
    /// distribution accounts (MandantGewinnverteilungForm) saved with the client, against the PostgreSQL server that
    /// VALLALIA_TEST_PG names.
    /// </summary>
    public sealed class GesellschafterKontenTests : IDisposable
    {
        private readonly string adminConnectionString = Environment.GetEnvironmentVariable("VALLALIA_TEST_PG");
        private readonly string database = "vallalia_gk_" + Guid.NewGuid().ToString("N").Substring(0, 12);

        public GesellschafterKontenTests()
        {
            if (adminConnectionString != null)
                Execute("CREATE DATABASE " + database);
        }

        [Fact]
        public void APartnersAccountsAreListedPerKindWithoutTheRemovedOnes()
        {
            if (adminConnectionString == null)
                return;

            var gesellschafter = new Gesellschafter { Id = 5 };
            using (VallaliaDbConnection con = Open())
            using (var pool = new ManagerPool("W:", con))
            {
                var plan = new Kontenplan { Nummer = 3, Bezeichnung = "SKR 03" };
                pool.GetManager<KontenplanManager>().SaveKontenplan(plan);
                Sachkonto kapitalA = Konto(plan, "0900"), kapitalB = Konto(plan, "0910"), gewinn = Konto(plan, "2000");
                pool.GetManager<SachkontenManager>().SaveSachkonten(new[] { kapitalA, kapitalB, gewinn });

                var konten = new KontoManager(pool);
                konten.Save(new GesellschafterKonto { GesellschafterId = 5, Kontoart = GesellschafterKontoart.KkeKommanditkapital, SachkontoId = kapitalB.Id });
                konten.Save(new GesellschafterKonto { GesellschafterId = 5, Kontoart = GesellschafterKontoart.KkeKommanditkapital, SachkontoId = kapitalA.Id });
                konten.Save(new GesellschafterKonto { GesellschafterId = 5, Kontoart = GesellschafterKontoart.Jahresueberschuss, SachkontoId = gewinn.Id });
                var entfernt = new GesellschafterKonto { GesellschafterId = 5, Kontoart = GesellschafterKontoart.Tantieme, SachkontoId = gewinn.Id };
                konten.Save(entfernt);
                konten.RemoveExisting(entfernt);
                konten.Save(new GesellschafterKonto { GesellschafterId = 6, Kontoart = GesellschafterKontoart.Restanteil, SachkontoId = gewinn.Id });

                pool.GetManager<GesellschafterManager>().LoadGesellschafterKonten(gesellschafter);
                Sachkonten alle = pool.GetManager<SachkontenManager>().LoadSachkontenMandant(7);
                var helper = new GesellschafterKontenNewForm.Helper(gesellschafter, alle, 3);

                Assert.True(gesellschafter.KontenLoaded);
                Assert.Equal("0910; 0900", helper.Kommanditkapital);
                Assert.Equal("2000", helper.Jahresueberschuss);
                Assert.Equal(string.Empty, helper.Tantieme);
                Assert.Equal(string.Empty, helper.Restanteil);
            }
        }

        [Fact]
        public void ProfitDistributionAccountsAreSavedWithTheClientAndLoadedBackPerList()
        {
            if (adminConnectionString == null)
                return;

            long mandantId;
            using (VallaliaDbConnection con = Open())
            using (var pool = new ManagerPool("W:", con))
            {
                var plan = new Kontenplan { Nummer = 3, Bezeichnung = "SKR 03" };
                pool.GetManager<KontenplanManager>().SaveKontenplan(plan);
                Sachkonto privatA = Konto(plan, "1800"), privatB = Konto(plan, "1810");
                pool.GetManager<SachkontenManager>().SaveSachkonten(new[] { privatA, privatB });

                var mandant = new Mandant { Nummer = 1001, Bezeichnung = "Müller KG" };
                mandant.Jahresueberschusskonten.Add(new MandantGewinnverteilungskonto { Konto = privatA, Prozent = 60m });
                mandant.Jahresueberschusskonten.Add(new MandantGewinnverteilungskonto { Konto = privatB, Prozent = 40m });
                mandant.Jahresueberschusskonten.Add(new MandantGewinnverteilungskonto { Konto = privatB, Prozent = 5m, Geloescht = true });
                mandant.Jahresfehlbetragkonten.Add(new MandantGewinnverteilungskonto { Konto = privatA, Prozent = 100m });
                mandant.JahresueberschusskontenLoaded = true;
                mandant.JahresfehlbetragkontenLoaded = true;
                pool.GetManager<MandantManager>().SaveMandant(mandant);
                mandantId = mandant.Id;

                // Removed in the dialog after it was stored: flagged deleted, it is gone on the next load.
                mandant.Jahresueberschusskonten[1].Geloescht = true;
                pool.GetManager<MandantManager>().SaveMandant(mandant);
            }

            using (VallaliaDbConnection con = Open())
            using (var pool = new ManagerPool("W:", con))
            {
                MandantManager manager = pool.GetManager<MandantManager>();
                Mandant mandant = manager.LoadMandant<Mandant>(mandantId);
                manager.LoadJahresueberschusskonten(mandant);
                manager.LoadJahresfehlbetragkonten(mandant);

                MandantGewinnverteilungskonto ueberschuss = Assert.Single(mandant.Jahresueberschusskonten);
                Assert.Equal("1800", ueberschuss.Konto.GetKontonummer(3));
                Assert.Equal(60m, ueberschuss.Prozent);
                Assert.Same(mandant, ueberschuss.Mandant);
                Assert.False(ueberschuss.Changed);
                MandantGewinnverteilungskonto fehlbetrag = Assert.Single(mandant.Jahresfehlbetragkonten);
                Assert.True(fehlbetrag.IsJahresfehlbetragkonto);
                Assert.Equal(100m, fehlbetrag.Prozent);
            }
        }

        private static Sachkonto Konto(Kontenplan plan, string nummer)
        {
            var konto = new Sachkonto { Nummer = nummer, MandantId = 7 };
            konto.SetKontonummer(plan, nummer);
            konto.AddDaten(new DateTime(2025, 1, 1)).BezeichnungFibu = "Konto " + nummer;
            return konto;
        }

        private sealed class KontoManager : ManagerBase<GesellschafterKonto>
        {
            public KontoManager(ManagerPool pool)
                : base(pool)
            {
            }
        }

        /// <summary>
        /// GesellschafterKapitalForm starts a new period from a copy of the last one, and the partner's snapshot for a
        /// reset is a copy too.
        /// </summary>
        [Fact]
        public void ACopyOfAPartnersCapitalKeepsThePaymentsToHim()
        {
            var kapital = new GesellschafterKapital { Tantieme = 2500m, GebrauchsueberlassungProzent = 4m };

            GesellschafterKapital kopie = kapital.Copy();

            Assert.Equal(2500m, kopie.Tantieme);
            Assert.Equal(4m, kopie.GebrauchsueberlassungProzent);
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
