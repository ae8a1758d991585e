using System;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using DrariRia;
using Npgsql;
using Vallalia.Anlag.Lib;
using Vallalia.Data;
using Vallalia.Data.Online.WebDocument;
using Vallalia.Rechnungswesen;
using Vallalia.Rechnungswesen.Anlag;
using Vallalia.Rechnungswesen.Maske;
using Vallalia.Stubs.OnlineServer;
using Vallalia.Web;
using Xunit;

namespace Vallalia.Tests.Online
{
    /// <summary>
    /// The account sheet's search (074 GlobaleSucheModel.Suchen through 068 KontoblattDataModel.Search), the asset wizard's
    /// container (068 AfaWebBuchungControl.Initialize), the cash book's net-to-gross key (KasseManagement.CalcBruttobetrag)
    /// and cost-centre lookups (GetKostenstellenTraeger) and the foreign VAT id check (BuchungManagement) against the
    /// online stand-in, on a client with the asset account 0490 holding the asset "Regal".
    /// </summary>
    public sealed class SucheOnlineTests : IDisposable
    {
        private readonly OnlineServerDatabase _database = new OnlineServerDatabase();
        private readonly OnlineServer _server;
        private readonly X509Certificate2 _certificate;
        private readonly long _mandantId, _jahrId, _anlageId, _bankId, _stsId;

        public SucheOnlineTests()
        {
            if (_database.ConnectionString == null)
                return;
            _certificate = OnlineServer.CreateCertificate("127.0.0.1");
            _server = new OnlineServer(_certificate, _database.ConnectionString);
            _server.AddAccount(4711, "anna", "geheim");
            var db = new NpgsqlConnectionStringBuilder(_database.ConnectionString);
            using (var con = new VallaliaDbConnection(db.Host, db.Port, db.Username, db.Password ?? "", db.Database))
            using (var pool = new ManagerPool("W:", con))
            {
                Anlag.AfaBuchungBilanzManagerTests.CreateTables(pool);
                var plan = new Kontenplan { Nummer = 3, Bezeichnung = "SKR 03" };
                pool.GetManager<KontenplanManager>().SaveKontenplan(plan);
                var jahr = new Wirtschaftsjahr { Kontenplan = plan, Beginndatum = new DateTime(2026, 1, 1), Endedatum = new DateTime(2026, 12, 31), Status = WirtschaftsjahrStatus.Aktuell };
                var mandant = new Mandant { Nummer = 1001, Bezeichnung = "Müller GmbH", Person = new JuristischePerson(), UStId = "DE123456789" };
                mandant.Wirtschaftsjahre.Add(jahr);
                mandant.WirtschaftsjahreLoaded = true;
                pool.GetManager<MandantManager>().SaveMandant(mandant);
                (_mandantId, _jahrId) = (mandant.Id, jahr.Id);
                pool.GetManager<MandantFibuAktivManager>().InsertNew(new MandantFibuAktiv { MandantId = mandant.Id, WirtschaftsjahrNiedrigstId = jahr.Id, WirtschaftsjahrHoechstId = jahr.Id });
                pool.GetManager<SachkontenManager>().SaveSachkonten(new[] { "0490", "1200" }.Select(n =>
                {
                    var konto = new Sachkonto { Nummer = n, ArchivKz = ArchivKennzeichnen.Vallalia, Funktion = n == "0490" ? Kontenfunktionen.Anlagevermoegen : Kontenfunktionen.Sachkonto };
                    konto.SetKontonummer(plan, n);
                    konto.AddDaten(new DateTime(2025, 1, 1)).BezeichnungFibu = n == "0490" ? "BGA" : "Bank";
                    return konto;
                }).ToArray());
                pool.GetManager<SachkontenManager>().ImportSachkontenMandant(mandant.Id);
                var konten = pool.GetManager<SachkontenManager>().LoadSachkontenMandant(mandant.Id);
                (_anlageId, _bankId) = (konten.Single(k => k.Nummer == "0490").Id, konten.Single(k => k.Nummer == "1200").Id);

                // the position "BGA" with the account 0490 and the asset "Regal" on it
                DateTime von = new DateTime(2000, 1, 1), bis = new DateTime(2099, 12, 31);
                var pos = new AfaWgPosition { MandantId = mandant.Id, MandId = mandant.Id, Bezeichnung = "BGA", PositionsTyp = AfaPositionsTyp.BGAusstattung };
                pool.GetManager<AfaPositionenManager>().InsertNew(pos);
                var wgKonto = new AfaWgKonto { Kontonummer = 490, SachkontoId = _anlageId };
                pool.GetManager<WgKontoManager>().InsertNew(wgKonto);
                pool.GetManager<AfaPositionenManager>().AddWgKonten(von, bis, pos.Id, wgKonto.Id);
                var wg = new AfaWirtschaftsgut { Nummer = 1, Bezeichnung = "Regal", Anschaffungsdatum = new DateTime(2026, 4, 15), BeginnAbschreibung = new DateTime(2026, 4, 15) };
                pool.GetManager<AfaWirtschaftsgutManager>().InsertNew(wg);
                pool.GetManager<WgKontoManager>().AddWgListe(von, bis, wgKonto.Id, wg.Id);
                pool.GetManager<AfaBuchungManager>().InsertNew(new AfaBuchung { WirtschaftsgutId = wg.Id, AfaBuchungsart = AfaWgBuchungsart.Anschaffung, Buchungsdatum = new DateTime(2026, 4, 15), AHK = 1200m, BuchwertAktuell = 1200m });
                pool.GetManager<AfaBuchungEStGManager>().InsertNew(new AfaBuchungEStG { WirtschaftsgutId = wg.Id, AfaBuchungsart = AfaWgBuchungsart.Anschaffung, Buchungsdatum = new DateTime(2026, 4, 15), AHK = 1200m, BuchwertAktuell = 1200m, ZeitraumEst = 2026 });

                // cost centres 10 and 20, cost unit 7; the tax key 9 (19 %)
                foreach (var (nummer, ktr) in new[] { (10L, false), (20L, false), (7L, true) })
                    pool.GetManager<KostenstelleManager>().InsertNew(new Kostenstelle { MandantId = mandant.Id, Nummer = nummer, IstKtr = ktr });
                var sts = new Steuerschluessel { Nummer = 9, ArchivKz = ArchivKennzeichnen.Vallalia };
                var daten = sts.AddDaten(new DateTime(2020, 1, 1));
                daten.Steuerbereich = Steuerbereiche.VST;
                daten.Steuersatz = 19m;
                pool.GetManager<SteuerschluesselManager>().SaveSteuerschluessel(new[] { sts });
                _stsId = sts.Id;

                foreach (var (datum, betrag, beleg, text) in new[]
                         {
                             (new DateTime(2026, 2, 3), 50m, "R-1", "Mehl"), (new DateTime(2026, 3, 4), 119m, "R-2", "Mehl und Zucker"),
                             (new DateTime(2026, 4, 5), 119m, "K-3", "Zucker")
                         })
                    pool.GetManager<BuchungBilanzManager>().SaveBuchungBilanz(new BuchungBilanz
                    {
                        MandantId = mandant.Id, WirtschaftsjahrId = jahr.Id, Typ = BuchungBilanzTypen.Finanzbuchhaltung, BetragTyp = BuchungswertKennzeichen.JVZ,
                        KontoId = _bankId, GKontoId = _anlageId, Belegdatum = datum, Betrag = betrag, SollHaben = SollHabenKennzeichen.Soll, Belegnummer = beleg, Zusatztext = text
                    });
            }
            _server.Start();
        }

        public void Dispose()
        {
            _server?.Dispose();
            _database.Dispose();
        }

        private FibuClientService Fibu() =>
            FibuClientService.Create(new AspEnvironment(4711, "anna", "geheim", _server.Port, _certificate.GetCertHashString(), "127.0.0.1"));

        [Fact]
        public void TheGlobalSearchFindsThePostingsOfTheTextAndAmount()
        {
            if (_server == null)
                return;
            using (var fibu = Fibu())
            using (var model = new KontoblattDataModel(fibu, new Mandant { Id = _mandantId }, 0, ""))
            {
                // as GlobaleSucheModel.Suchen sends it: "enthält" Mehl, amount "zwischen" 100 and 200, the rest without filter
                var treffer = model.Search(_mandantId, _jahrId, " ", DateTime.MinValue, DateTime.MinValue, "b", 100m, 200m, "s", "R", " ", "", "c", "zucker");
                Assert.Equal(new[] { "R-2" }, treffer.Select(b => b.Belegnummer));
                treffer = model.Search(_mandantId, 0, "g", new DateTime(2026, 3, 1), DateTime.MinValue, " ", 0m, 0m, " ", "", " ", "", "w", "*zucker");
                Assert.Equal(new[] { "K-3", "R-2" }, treffer.Select(b => b.Belegnummer).OrderBy(x => x));
            }
        }

        [Fact]
        public void TheAssetWizardOfAPostingOnTheAssetAccountOffersItsAsset()
        {
            if (_server == null)
                return;
            // the control made below would install the WinForms synchronization context, under which an online call may not
            // return under Mono (README)
            System.Windows.Forms.WindowsFormsSynchronizationContext.AutoInstall = false;
            System.Threading.SynchronizationContext.SetSynchronizationContext(null);
            using (var fibu = Fibu())
            using (var opos = OposClientService.Create(new AspEnvironment(4711, "anna", "geheim", _server.Port, _certificate.GetCertHashString(), "127.0.0.1")))
            using (var documents = new DocumentClient(new AspEnvironment(4711, "anna", "geheim", _server.Port, _certificate.GetCertHashString(), "127.0.0.1")))
            {
                Assert.True(fibu.LoadMandantAndWirtschaftsjahre(_mandantId, out var mandant, out var jahre));
                var management = new BuchungManagement(fibu, opos, documents, mandant, jahre.Single(), (status, buchung) => { });
                var neu = management.CreateNew(BuchungBilanzTypen.Handelsbilanz, BuchungswertKennzeichen.JVZ, null, false, false);
                neu.KontoId = _anlageId;
                neu.GKontoId = _bankId;
                neu.Betrag = 800m;
                neu.Belegdatum = new DateTime(2026, 5, 2);
                neu.Zusatztext = "Regal";
                var maske = (BuchungMaskeManagement)management.CreateMaskeManagement(null, new BuchungMaskeKeys(), neu);

                // as AfaBuchungMainForm.OnShown and AfaWebBuchungControl.Initialize load it
                var control = new AfaWebBuchungControl();
                control.Initialize(maske, new AfaBuchungBilanz(maske.Buchung, maske.Wirtschaftsjahr.Kontenplan));
                Assert.Equal("Müller GmbH", control.AfaContainer.MandBez);
                Assert.Contains(control.AfaContainer.MoeglichePkw, p => p.WirtschaftsgutBezeichnung == "Regal");
                Assert.NotEmpty(control.AfaContainer.MoeglicheBuchungsarten);
            }
        }

        [Fact]
        public void TheCashBooksGrossKeyAndCostCentresAnswer()
        {
            if (_server == null)
                return;
            using (var fibu = Fibu())
            {
                // as KasseManagement.CalcBruttobetrag builds the posting
                var buchung = new BuchungBilanzBase { MandantId = _mandantId, WirtschaftsjahrId = _jahrId, SteuerschluesselId = _stsId, Belegdatum = new DateTime(2026, 5, 2), KontoId = _bankId };
                Assert.Equal(119m, fibu.BerechnungBrutto(100m, buchung));
                Assert.Null(fibu.BerechnungBrutto(0m, buchung));
                Assert.Equal(new long[] { 10, 20 }, fibu.GetKostenstellenTraeger(_mandantId, false).Select(k => k.Nummer));
                Assert.Equal(new long[] { 7 }, fibu.GetKostenstellenTraeger(_mandantId, true).Select(k => k.Nummer));
            }
        }

        [Fact]
        public void TheForeignVatIdCheckConfirmsNothing()
        {
            if (_server == null)
                return;
            using (var fibu = Fibu())
            {
                Assert.False(fibu.PruefenUStIdNummerAuslaendisch(_mandantId, "ATU12345678", 0, out var text, out var ergebnis, out var pdf, out var inhalt));
                Assert.Contains("nicht erreichbar", text);
                Assert.Null(inhalt);
                Assert.False(fibu.PruefenUStIdNummerAuslaendisch(_mandantId, "XX1", 0, out text, out ergebnis, out pdf, out inhalt));
                Assert.StartsWith("Ungültige", text);
            }
        }
    }
}
