using System;
using System.IO;
using System.Linq;
using Npgsql;
using Vallalia.Anlag.Lib;
using Vallalia.Data;
using Vallalia.Interop.Fibu;
using Vallalia.Rechnungswesen;
using Xunit;

namespace Vallalia.Tests.Anlag
{
    /// <summary>
    /// 015's postings into the client's bookkeeping through BuchenExtern, as BuchenInstanzCreator opens it for the origin a
    /// caller names, on a client database that starts empty on the test PostgreSQL server (VALLALIA_TEST_PG; without it the
    /// tests do nothing). The client's connection comes from the connection cache of the drive; the client is made as the
    /// program makes one (its id differs from its number).
    /// </summary>
    public sealed class AfaFibuBuchenExternTests : IDisposable
    {
        private readonly string adminConnectionString = Environment.GetEnvironmentVariable("VALLALIA_TEST_PG");
        private readonly string mandDatabase = "vallalia_mand_" + Guid.NewGuid().ToString("N").Substring(0, 12);
        private readonly string laufwerk = Path.Combine(Path.GetTempPath(), "afafibu_" + Guid.NewGuid().ToString("N"));
        private readonly DrariRia.Mandant stamm = new DrariRia.Mandant { Nummer = 1001, Bezeichnung = "Müller GmbH", Person = new DrariRia.JuristischePerson() };
        private readonly AfaMandant mandant;

        public AfaFibuBuchenExternTests()
        {
            Directory.CreateDirectory(laufwerk);
            if (adminConnectionString == null)
                return;
            Execute("CREATE DATABASE " + mandDatabase);
            var server = new NpgsqlConnectionStringBuilder(adminConnectionString);
            var mandConnectionString = new VallaliaConnectionString(ServerTypes.PostgreSQL,
                server.Host, server.Port, MsSQLAuthTypes.UserPassword, server.Username, server.Password ?? string.Empty, mandDatabase);
            ConnectionStringCache.AddConnectionString(new VallaliaDbKey(laufwerk, VallaliaDbTypEnum.Mand, 1001, true), mandConnectionString);
            // 015 also opens the client's bookkeeping database as Access (the program finds both through the drive)
            ConnectionStringCache.AddConnectionString(new VallaliaDbKey(laufwerk, VallaliaDbTypEnum.Access, 1001, true), mandConnectionString);

            // the client with fiscal year 2026 and its accounts: asset 0490, depreciation 4830, book loss on disposals 2310
            using (var mand = new VallaliaDbConnection(laufwerk, VallaliaDbTypEnum.Mand, 1001, false))
            using (var pool = new ManagerPool(laufwerk, mand))
            {
                var plan = new Kontenplan { Nummer = 3, Bezeichnung = "SKR 03" };
                pool.GetManager<KontenplanManager>().SaveKontenplan(plan);
                stamm.Wirtschaftsjahre.Add(new DrariRia.Wirtschaftsjahr { Kontenplan = plan, Beginndatum = new DateTime(2026, 1, 1), Endedatum = new DateTime(2026, 12, 31), Status = WirtschaftsjahrStatus.Aktuell });
                stamm.WirtschaftsjahreLoaded = true;
                pool.GetManager<DrariRia.MandantManager>().SaveMandant(stamm);
                pool.GetManager<SachkontenManager>().SaveSachkonten(new[] { "0490", "4830", "2310" }.Select(n =>
                {
                    var konto = new Sachkonto { Nummer = n, ArchivKz = ArchivKennzeichnen.Vallalia };
                    konto.SetKontonummer(plan, n);
                    konto.AddDaten(new DateTime(2025, 1, 1)).BezeichnungFibu = n;
                    return konto;
                }).ToArray());
                pool.GetManager<SachkontenManager>().ImportSachkontenMandant(stamm.Id);
            }
            mandant = new AfaMandant { Id = stamm.Id, Nummer = 1001, AfaAccessMandant = new AfaAccessMandant(new Vallalia.Stamm.Mandant(laufwerk, 1001)) };
        }

        [Theory]
        [InlineData(Buchungsarten.Auto, 1)] // AfaCalculator's export and its deletion
        [InlineData(Buchungsarten.BE, 1)] // AfaPositionenManager, the commercial view
        [InlineData(Buchungsarten.AuthAP, 1)] // AfaPositionenManager, the tax view
        [InlineData(Buchungsarten.Abschreibung, 1)] // Abschreibung's residual value after a disposal
        [InlineData(Buchungsarten.Manuell, 3)] // AfaCalculator's deletion
        [InlineData(Buchungsarten.AuthCP1, 3)] // AfaPositionenManager's memo value
        [InlineData(Buchungsarten.Korrektur, 3)] // Abschreibung's removal of a disposal
        [InlineData(Buchungsarten.Ergaenzung, 4)]
        [InlineData(Buchungsarten.Automatisch, 5)]
        [InlineData(Buchungsarten.GasCP2, 5)]
        [InlineData(Buchungsarten.Bilanz, 5)]
        public void TheCallersOriginsOfTheDepreciationGetAnInstanceWithTheirPostingType(Buchungsarten herkunft, short art)
        {
            if (adminConnectionString == null)
                return;

            // as the callers start: no instance yet, posting type and period unset or 1
            BuchenExtern buchen = null;
            short ba = 0;
            int zrNr = 0;
            using (var mand = new VallaliaDbConnection(laufwerk, VallaliaDbTypEnum.Mand, 1001, false))
            using (var pool = new ManagerPool(laufwerk, mand))
                BuchenInstanzCreator.CreateBuchenInstanz(pool, ref ba, ref buchen, herkunft, 7, ref zrNr, mandant);

            using (buchen)
            {
                Assert.NotNull(buchen);
                Assert.Equal(art, buchen.Buchungsart);
                Assert.Equal(7, buchen.Zeitraum);
                Assert.Equal(art, ba);
            }
        }

        [Fact]
        public void ATaxAndACommercialBalancePostingLandInTheirLedgersAndTheTaxOneIsReadBackUnderItsPostingType()
        {
            if (adminConnectionString == null)
                return;

            using (var mand = new VallaliaDbConnection(laufwerk, VallaliaDbTypEnum.Mand, 1001, false))
            using (var pool = new ManagerPool(laufwerk, mand))
            {
                // April's AfA of 200 (0490 to 4830) through the BA-5 instance of the tax view, then through the BA-4 instance
                var fehler = new string[0];
                var nummern = new[] { Buchungsarten.Automatisch, Buchungsarten.Ergaenzung }.Select(herkunft =>
                {
                    BuchenExtern buchen = null;
                    short ba = 0;
                    int zrNr = 0;
                    BuchenInstanzCreator.CreateBuchenInstanz(pool, ref ba, ref buchen, herkunft, 0, ref zrNr, mandant);
                    using (buchen)
                        return buchen.Buchen("betrag=200,00 sh=H sts=99 konto=0490 gegenkonto=4830 datum=30.04.2026 text='AfA 30.04.2026'", 90, ref fehler);
                }).ToArray();
                Assert.Empty(fehler);

                var buchungen = Buchungen(pool);
                Assert.Equal(BuchungBilanzTypen.Steuerbilanz, buchungen.Single(b => b.Nummer == nummern[0]).Typ);
                Assert.Equal(BuchungBilanzTypen.Handelsbilanz, buchungen.Single(b => b.Nummer == nummern[1]).Typ);
                Assert.Equal(nummern[0], Assert.Single(AccessDataManager.GetFibuAbschreibungsBuchungenAbDatum(mand, mandant, 5, 90, new DateTime(2026, 4, 1))).Erfassungsnummer);
                // the bookkeeping's values hold neither, the commercial balance's only the BA-4 posting
                decimal Haben(KontenwertArt art) => pool.GetManager<KontenwertManager>().LoadKontenwerte(null, stamm.Id, buchungen[0].WirtschaftsjahrId, art).Values.Sum(w => w.JvzHaben);
                Assert.Equal((0m, 200m), (Haben(KontenwertArt.Fibu), Haben(KontenwertArt.Bilanz)));
            }
        }

        [Fact]
        public void RemovingTheResidualValueOfADisposalTakesTheFullAccountingEntrysPostingOutOfTheBookkeeping()
        {
            if (adminConnectionString == null)
                return;

            using (var mand = new VallaliaDbConnection(laufwerk, VallaliaDbTypEnum.Mand, 1001, false))
            using (var pool = new ManagerPool(laufwerk, mand))
            {
                pool.GetManager<AfaBuchErfassungManager>().LoadList(new long[0]);
                // a full disposal on 30.09.2026 whose residual value of 11,000 the full accounting posted (0490 to 2310), its
                // entry number kept with the disposal as Abschreibung keeps it
                var wg = new AfaWirtschaftsgut { Nummer = 1, Bezeichnung = "Regal", BeginnAbschreibung = new DateTime(2026, 4, 15), Anschaffungsdatum = new DateTime(2026, 4, 15) };
                pool.GetManager<AfaWirtschaftsgutManager>().InsertNew(wg);
                var abgang = new AfaBuchung { WirtschaftsgutId = wg.Id, AfaBuchungsart = AfaWgBuchungsart.Abgang, Buchungsdatum = new DateTime(2026, 9, 30), Abgang = 12000m, AbgangRestbuchwert = 11000m, ZeitraumNummer = 7 };
                pool.GetManager<AfaBuchungManager>().InsertNew(abgang);
                var fehler = new string[0];
                int nummer;
                using (var buchen = new BuchenExtern(laufwerk, 1001, 1, new DateTime(2026, 9, 30)))
                    nummer = buchen.Buchen("betrag=11000,00 sh=H sts=99 konto=0490 gegenkonto=2310 datum=30.09.2026 text='Abgang RBW Regal'", 90, ref fehler);
                Assert.Empty(fehler);
                pool.GetManager<AfaAfaBuchErfassungManager>().InsertNew(new AfaAfaBuchErfassung { AfaBuchung = abgang, Buchungsherkunft = Buchungsarten.Vollbuchfuehrung, Erfassungsnummer = nummer, Zeitraumnummer = 7 });
                var buchung = Assert.Single(Buchungen(pool));
                Assert.Equal((stamm.Id, 11000m), (buchung.MandantId, buchung.Betrag));

                pool.GetManager<AfaWirtschaftsgutManager>().RemoveAbgangRBWBuchung(abgang, null, mandant, null);

                // the posting is out of the client's bookkeeping, its stored values back to 0, the entry unlinked
                Assert.Empty(Buchungen(pool));
                Assert.All(pool.GetManager<KontenwertManager>().LoadKontenwerte(null, stamm.Id, buchung.WirtschaftsjahrId, KontenwertArt.Fibu).Values,
                    w => Assert.Equal((0m, 0m), (w.JvzSoll, w.JvzHaben)));
                Assert.Empty(pool.GetManager<AfaAfaBuchErfassungManager>().LoadBuchungsHbErfassung<AfaAfaBuchErfassung>(abgang.Id));
            }
        }

        [Fact]
        public void DeletingTheExportFindsItsMonthlyAfaInTheClientsBookkeepingAndTakesItOut()
        {
            if (adminConnectionString == null)
                return;

            using (var mand = new VallaliaDbConnection(laufwerk, VallaliaDbTypEnum.Mand, 1001, false))
            using (var pool = new ManagerPool(laufwerk, mand))
            {
                // April's AfA of 200 as AfaCalculator.ExportFibuBuchungenDirekt posts it: through the BA-1 instance, 0490 to 4830
                BuchenExtern buchen = null;
                short ba = 0;
                int zrNr = 0;
                var fehler = new string[0];
                BuchenInstanzCreator.CreateBuchenInstanz(pool, ref ba, ref buchen, Buchungsarten.Auto, 0, ref zrNr, mandant);
                using (buchen)
                    buchen.Buchen("betrag=200,00 sh=H sts=99 konto=0490 gegenkonto=4830 datum=30.04.2026 text='AfA 30.04.2026' KeinSteuerbilanzWert=1 ", 90, ref fehler);
                Assert.Empty(fehler);
                var buchung = Assert.Single(Buchungen(pool));

                // AfaCalculator.ExportFibuBuchungenLoeschen from 01.04.2026: it reads the asset register's postings on the client's
                // connection and deletes each through the BA-1 instance of its period
                var fibu = Assert.Single(AccessDataManager.GetFibuAbschreibungsBuchungenAbDatum(mand, mandant, 1, 90, new DateTime(2026, 4, 1)));
                buchen = null;
                ba = 0;
                BuchenInstanzCreator.CreateBuchenInstanz(pool, ref ba, ref buchen, Buchungsarten.Auto, (int)fibu.ZrNr, ref zrNr, mandant);
                using (buchen)
                    buchen.Loeschen((int)fibu.Erfassungsnummer);

                // out of the journal, the totals list and the stored values
                Assert.Empty(Buchungen(pool));
                Assert.All(pool.GetManager<BuchungBilanzManager>().LoadKontenwerte(new long[0], stamm.Id, buchung.WirtschaftsjahrId, BuchungBilanzTypen.Finanzbuchhaltung).Values,
                    w => Assert.Equal((0m, 0m), (w.JvzSoll, w.JvzHaben)));
                Assert.All(pool.GetManager<KontenwertManager>().LoadKontenwerte(null, stamm.Id, buchung.WirtschaftsjahrId, KontenwertArt.Fibu).Values,
                    w => Assert.Equal((0m, 0m), (w.JvzSoll, w.JvzHaben)));
            }
        }

        [Fact]
        public void ALaterDepreciationStartSavedAsTheAssetEditorSavesItReversesTheEarlierMonthsAfaInTheClientsBookkeeping()
        {
            if (adminConnectionString == null)
                return;

            using (var mand = new VallaliaDbConnection(laufwerk, VallaliaDbTypEnum.Mand, 1001, false))
            using (var pool = new ManagerPool(laufwerk, mand))
            {
                AfaBuchungBilanzManagerTests.CreateTables(pool);
                stamm.Wirtschaftsjahre.ToList().ForEach(w => mandant.AddAfaZeitraum(new AfaZeitraum(w, false, false, false, false, false), false));
                mandant.SetAktuellesWirtschafsjahr(new DateTime(2026, 12, 31));
                pool.GetManager<AfaMandantManager>().LoadMandantenSachkonten(mandant);
                mandant.AfaAccessMandant.Mand.Anlagenbuchhaltung.KontoAfA = 4830;

                // the asset "Regal" bought on 15.04.2026 on account 0490, whose April AfA (200) the asset accounting posted
                // directly in both views
                DateTime von = new DateTime(2000, 1, 1), bis = new DateTime(2099, 12, 31);
                var pos = new AfaWgPosition { MandantId = stamm.Id, MandId = stamm.Id, Bezeichnung = "BGA", PositionsTyp = AfaPositionsTyp.Immateriell };
                pool.GetManager<AfaPositionenManager>().InsertNew(pos);
                var konto = new AfaWgKonto { Kontonummer = 490, SachkontoId = KontoId("0490") };
                pool.GetManager<WgKontoManager>().InsertNew(konto);
                pool.GetManager<AfaPositionenManager>().AddWgKonten(von, bis, pos.Id, konto.Id);
                var neu = new AfaWirtschaftsgut { Nummer = 1, Bezeichnung = "Regal", BeginnAbschreibung = new DateTime(2026, 4, 15), Anschaffungsdatum = new DateTime(2026, 4, 15) };
                pool.GetManager<AfaWirtschaftsgutManager>().InsertNew(neu);
                pool.GetManager<WgKontoManager>().AddWgListe(von, bis, konto.Id, neu.Id);
                var april = new DateTime(2026, 4, 30);
                pool.GetManager<AfaBuchungManager>().InsertNew(new AfaBuchung { WirtschaftsgutId = neu.Id, AfaBuchungsart = AfaWgBuchungsart.AfAHandelsbilanzDirekt, Buchungsherkunft = Buchungsarten.BE, Buchungsdatum = april, AfaLaufend = 200m, AfaGebucht = 200m });
                pool.GetManager<AfaBuchungEStGManager>().InsertNew(new AfaBuchungEStG { WirtschaftsgutId = neu.Id, AfaBuchungsart = AfaWgBuchungsart.AfaSb, Buchungsherkunft = Buchungsarten.AuthAP, Buchungsdatum = april, AfaLaufend = 200m, AfaGebucht = 200m });

                // the user moves the start of depreciation to 15.05.2026 in the asset editor and saves
                var positionen = pool.GetManager<AfaPositionenManager>().GetPositionen(mandant, GliederungsdatenEnum.Wirtschaftsgut);
                positionen.FindWirtschaftsgut(neu.Id).BeginnAbschreibung = new DateTime(2026, 5, 15);
                pool.GetManager<AfaPositionenManager>().SaveAfaWgPosition(positionen, null, null);

                // both views' April AfA reversed in the client's bookkeeping (0490 against 4830), the asset's entries gone
                var storno = Buchungen(pool);
                Assert.Equal(2, storno.Length);
                Assert.All(storno, x => Assert.Equal((stamm.Id, -200m, SollHabenKennzeichen.Haben, KontoId("0490"), KontoId("4830"), april, "Storno: Regal AfA 30.04.2026"),
                    (x.MandantId, x.Betrag, x.SollHaben, x.KontoId, x.GKontoId, x.Belegdatum, x.Zusatztext)));
                Assert.DoesNotContain(pool.GetManager<AfaBuchungManager>().LoadList(new long[0]).Values, x => x.AfaBuchungsart == AfaWgBuchungsart.AfAHandelsbilanzDirekt);
                Assert.DoesNotContain(pool.GetManager<AfaBuchungEStGManager>().LoadList(new long[0]).Values, x => x.AfaBuchungsart == AfaWgBuchungsart.AfaSb);
            }
        }

        [Fact]
        public void ADepreciationStartMovedToAMonthWithoutAfaIsSavedForAClientWithoutAStoredExportMethod()
        {
            if (adminConnectionString == null)
                return;

            using (var mand = new VallaliaDbConnection(laufwerk, VallaliaDbTypEnum.Mand, 1001, false))
            using (var pool = new ManagerPool(laufwerk, mand))
            {
                AfaBuchungBilanzManagerTests.CreateTables(pool);
                stamm.Wirtschaftsjahre.ToList().ForEach(w => mandant.AddAfaZeitraum(new AfaZeitraum(w, false, false, false, false, false), false));
                mandant.SetAktuellesWirtschafsjahr(new DateTime(2026, 12, 31));
                pool.GetManager<AfaMandantManager>().LoadMandantenSachkonten(mandant);
                mandant.AfaAccessMandant.Mand.Anlagenbuchhaltung.KontoAfA = 4830;

                // the asset "Regal" bought on 15.04.2026, depreciated from May on account 0490: the commercial view's AfA of the year
                // (1,600) and May's AfA (200), none in April
                DateTime von = new DateTime(2000, 1, 1), bis = new DateTime(2099, 12, 31);
                var pos = new AfaWgPosition { MandantId = stamm.Id, MandId = stamm.Id, Bezeichnung = "BGA", PositionsTyp = AfaPositionsTyp.Immateriell };
                pool.GetManager<AfaPositionenManager>().InsertNew(pos);
                var konto = new AfaWgKonto { Kontonummer = 490, SachkontoId = KontoId("0490") };
                pool.GetManager<WgKontoManager>().InsertNew(konto);
                pool.GetManager<AfaPositionenManager>().AddWgKonten(von, bis, pos.Id, konto.Id);
                var neu = new AfaWirtschaftsgut { Nummer = 1, Bezeichnung = "Regal", BeginnAbschreibung = new DateTime(2026, 5, 15), Anschaffungsdatum = new DateTime(2026, 4, 15) };
                pool.GetManager<AfaWirtschaftsgutManager>().InsertNew(neu);
                pool.GetManager<WgKontoManager>().AddWgListe(von, bis, konto.Id, neu.Id);
                pool.GetManager<AfaBuchungManager>().InsertNew(new AfaBuchung { WirtschaftsgutId = neu.Id, AfaBuchungsart = AfaWgBuchungsart.Abschreibung, Buchungsherkunft = Buchungsarten.BE, Buchungsdatum = new DateTime(2026, 12, 31), AfaLaufend = 1600m });
                pool.GetManager<AfaBuchungManager>().InsertNew(new AfaBuchung { WirtschaftsgutId = neu.Id, AfaBuchungsart = AfaWgBuchungsart.AfAHandelsbilanzDirekt, Buchungsherkunft = Buchungsarten.BE, Buchungsdatum = new DateTime(2026, 5, 31), AfaLaufend = 200m });

                // the user moves the start of depreciation to 15.04.2026 in the asset editor and saves
                var positionen = pool.GetManager<AfaPositionenManager>().GetPositionen(mandant, GliederungsdatenEnum.Wirtschaftsgut);
                positionen.FindWirtschaftsgut(neu.Id).BeginnAbschreibung = new DateTime(2026, 4, 15);
                pool.GetManager<AfaPositionenManager>().SaveAfaWgPosition(positionen, null, null);

                Assert.Equal(new DateTime(2026, 4, 15), pool.GetManager<AfaWirtschaftsgutManager>().LoadList(new[] { neu.Id })[neu.Id].BeginnAbschreibung);
            }
        }

        [Fact]
        public void AMemoValueChangedInTheAssetEditorPostsTheDifferenceOnTheAccountsOfTheExportedAfaInTheClientsBookkeeping()
        {
            if (adminConnectionString == null)
                return;

            using (var mand = new VallaliaDbConnection(laufwerk, VallaliaDbTypEnum.Mand, 1001, false))
            using (var pool = new ManagerPool(laufwerk, mand))
            {
                AfaBuchungBilanzManagerTests.CreateTables(pool);
                stamm.Wirtschaftsjahre.ToList().ForEach(w => mandant.AddAfaZeitraum(new AfaZeitraum(w, false, false, false, false, false), false));
                mandant.SetAktuellesWirtschafsjahr(new DateTime(2026, 12, 31));
                pool.GetManager<AfaMandantManager>().LoadMandantenSachkonten(mandant);

                // the low-value asset "Regal" on account 0490, written down to its memo value of 1 EUR on acquisition; the export
                // posted that AfA (1,199) through the BA-1 instance, 0490 to 4830, and linked the entry to the posting's number
                DateTime von = new DateTime(2000, 1, 1), bis = new DateTime(2099, 12, 31), april = new DateTime(2026, 4, 30);
                var pos = new AfaWgPosition { MandantId = stamm.Id, MandId = stamm.Id, Bezeichnung = "BGA", PositionsTyp = AfaPositionsTyp.Immateriell };
                pool.GetManager<AfaPositionenManager>().InsertNew(pos);
                var konto = new AfaWgKonto { Kontonummer = 490, SachkontoId = KontoId("0490") };
                pool.GetManager<WgKontoManager>().InsertNew(konto);
                pool.GetManager<AfaPositionenManager>().AddWgKonten(von, bis, pos.Id, konto.Id);
                var neu = new AfaWirtschaftsgut { Nummer = 1, Bezeichnung = "Regal", BeginnAbschreibung = april, Anschaffungsdatum = april, ErinnerungswertHGB = AfaErinnerungswert.man1Eur };
                pool.GetManager<AfaWirtschaftsgutManager>().InsertNew(neu);
                pool.GetManager<WgKontoManager>().AddWgListe(von, bis, konto.Id, neu.Id);
                BuchenExtern buchen = null;
                short ba = 0;
                int zrNr = 0;
                var fehler = new string[0];
                int nummer;
                BuchenInstanzCreator.CreateBuchenInstanz(pool, ref ba, ref buchen, Buchungsarten.Auto, 0, ref zrNr, mandant);
                using (buchen)
                    nummer = buchen.Buchen("betrag=1199,00 sh=H sts=99 konto=0490 gegenkonto=4830 datum=30.04.2026 text='AfA 30.04.2026' KeinSteuerbilanzWert=1 ", 90, ref fehler);
                Assert.Empty(fehler);
                pool.GetManager<AfaBuchungManager>().InsertNew(new AfaBuchung { WirtschaftsgutId = neu.Id, AfaBuchungsart = AfaWgBuchungsart.AnschaffungErstmaligeAnschaffung,
                    Buchungsherkunft = Buchungsarten.Auto, Buchungsdatum = april, AHK = 1200m, AfaLaufend = 1199m, AfaGebucht = 1199m, BuchwertAktuell = 1m, Erfassungsnummer = nummer });

                // in the asset editor the user picks "0,00 EUR" and saves
                var positionen = pool.GetManager<AfaPositionenManager>().GetPositionen(mandant, GliederungsdatenEnum.Wirtschaftsgut);
                positionen.FindWirtschaftsgut(neu.Id).ErinnerungswertHGB = AfaErinnerungswert.man0Eur;
                pool.GetManager<AfaPositionenManager>().SaveAfaWgPosition(positionen, null, null);

                // the memo value of 1 EUR is posted beside the export, on its accounts, under the client's id
                var korrektur = Assert.Single(Buchungen(pool), b => b.Nummer != nummer);
                Assert.Equal((stamm.Id, 1m, SollHabenKennzeichen.Haben, KontoId("0490"), KontoId("4830"), april, "AfA 30.04.2026"),
                    (korrektur.MandantId, korrektur.Betrag, korrektur.SollHaben, korrektur.KontoId, korrektur.GKontoId, korrektur.Belegdatum, korrektur.Zusatztext));
            }
        }

        private long KontoId(string nummer) => mandant.Sachkonten.Single(k => k.Nummer == nummer).Id;

        private static BuchungBilanzBase[] Buchungen(ManagerPool pool) =>
            pool.GetManager<BuchungBilanzBaseManager>().LoadList(new long[0]).Values.Where(b => !b.Geloescht).ToArray();

        public void Dispose()
        {
            ConnectionStringCache.Clear();
            Directory.Delete(laufwerk, true);
            if (adminConnectionString == null)
                return;
            NpgsqlConnection.ClearAllPools();
            Execute("DROP DATABASE IF EXISTS " + mandDatabase + " WITH (FORCE)");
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
