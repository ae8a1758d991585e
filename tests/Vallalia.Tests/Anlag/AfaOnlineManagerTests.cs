using System;
using System.Linq;
using DrariRia;
using Npgsql;
using Vallalia.Anlag.Lib;
using Vallalia.Anlag.Lib.Web;
using Vallalia.Data;
using Vallalia.Rechnungswesen;
using Xunit;

namespace Vallalia.Tests.Anlag
{
    /// <summary>
    /// 015's AfaOnlineManager driven as the online asset wizard drives it (068 AfaWebBuchungControl through the service's
    /// GetAfaBuchungBilanzContainer): postings of the commercial balance on the asset account 0420, saved as the mask saves
    /// them, against the PostgreSQL server that VALLALIA_TEST_PG names (a database of its own; without it nothing runs).
    /// </summary>
    public sealed class AfaOnlineManagerTests : IDisposable
    {
        private readonly string adminConnectionString = Environment.GetEnvironmentVariable("VALLALIA_TEST_PG");
        private readonly string database = "vallalia_online_" + Guid.NewGuid().ToString("N").Substring(0, 12);

        public AfaOnlineManagerTests()
        {
            if (adminConnectionString != null)
                Execute("CREATE DATABASE " + database);
        }

        [Fact]
        public void TheWizardsNewAssetCostsThePostingsAmountAndASaleOfItStoresTheProceeds()
        {
            if (adminConnectionString == null)
                return;

            var server = new NpgsqlConnectionStringBuilder(adminConnectionString);
            using (var con = new VallaliaDbConnection(server.Host, server.Port, server.Username, server.Password ?? string.Empty, database))
            using (var pool = new ManagerPool("W:", con))
            {
                AfaBuchungBilanzManagerTests.CreateTables(pool);
                var sts99 = new Steuerschluessel { Nummer = 99, ArchivKz = ArchivKennzeichnen.Vallalia };
                sts99.AddDaten(new DateTime(2000, 1, 1));
                pool.GetManager<SteuerschluesselManager>().SaveSteuerschluessel(new[] { sts99 });
                // the client with its bookkeeping active in 2026 and the accounts asset 0420, bank 1200, disposals 8800
                var plan = new Kontenplan { Nummer = 3, Bezeichnung = "SKR 03" };
                pool.GetManager<KontenplanManager>().SaveKontenplan(plan);
                var wj = new Wirtschaftsjahr { Kontenplan = plan, Beginndatum = new DateTime(2026, 1, 1), Endedatum = new DateTime(2026, 12, 31), Status = WirtschaftsjahrStatus.Aktuell };
                var stamm = new Mandant { Nummer = 10042, Bezeichnung = "Mueller Bau GmbH", Person = new JuristischePerson() };
                stamm.Wirtschaftsjahre.Add(wj);
                stamm.WirtschaftsjahreLoaded = true;
                pool.GetManager<MandantManager>().SaveMandant(stamm);
                pool.GetManager<MandantFibuAktivManager>().InsertNew(new MandantFibuAktiv { MandantId = stamm.Id, WirtschaftsjahrNiedrigstId = wj.Id, WirtschaftsjahrHoechstId = wj.Id });
                var funktionen = new[] { Kontenfunktionen.Anlagevermoegen, Kontenfunktionen.Sachkonto, Kontenfunktionen.Abbau_Anlagevermoegen };
                pool.GetManager<SachkontenManager>().SaveSachkonten(new[] { "0420", "1200", "8800" }.Select((n, i) =>
                {
                    var konto = new Sachkonto { Nummer = n, ArchivKz = ArchivKennzeichnen.Vallalia, Funktion = funktionen[i] };
                    konto.SetKontonummer(plan, n);
                    konto.AddDaten(new DateTime(2025, 1, 1)).BezeichnungFibu = n;
                    return konto;
                }).ToArray());
                pool.GetManager<SachkontenManager>().ImportSachkontenMandant(stamm.Id);
                var konten = pool.GetManager<SachkontenManager>().LoadSachkontenMandant(stamm.Id);
                long KontoId(string nummer) => konten.Single(k => k.Nummer == nummer).Id;

                // the position "Maschinen" with the account 0420 and one AfA kind, linear over 60 months
                DateTime von = new DateTime(2000, 1, 1), bis = new DateTime(2099, 12, 31);
                var pos = new AfaWgPosition { MandantId = stamm.Id, MandId = stamm.Id, Bezeichnung = "Maschinen", PositionsTyp = AfaPositionsTyp.Maschine };
                pool.GetManager<AfaPositionenManager>().InsertNew(pos);
                var wgKonto = new AfaWgKonto { Kontonummer = 420, SachkontoId = KontoId("0420") };
                pool.GetManager<WgKontoManager>().InsertNew(wgKonto);
                pool.GetManager<AfaPositionenManager>().AddWgKonten(von, bis, pos.Id, wgKonto.Id);
                var hgb = new AfaBerechnungHGB { ErstesJahr = AfaErstesJahr.Zeitanteilig, Abschreibungsdauer = 60, Folgejahre = ArtenAfa.Linear };
                pool.GetManager<AfaBerechnungHGBManager>().InsertNew(hgb);
                var estg = new AfaBerechnungEStG { ErstesJahr = AfaErstesJahr.Zeitanteilig, Abschreibungsdauer = 60, Folgejahre = ArtenAfa.Linear };
                pool.GetManager<AfaBerechnungEStGManager>().InsertNew(estg);
                var gueltigkeit = new AfaArtGueltigkeit { AfaArtGueltigVon = von, AfaArtGueltigBis = bis, BerechnungHGB = hgb, BerechnungEStG = estg };
                pool.GetManager<AfaArtGueltigkeitManager>().InsertNew(gueltigkeit);
                var art = new AfaArt { Bezeichnung = "linear" };
                pool.GetManager<AfaArtManager>().InsertNew(art);
                pool.GetManager<AfaArtManager>().AddGueltigkeiten(von, bis, art.Id, gueltigkeit.Id);
                var gesetz = new AfaGesetz { Paragraph = "§ 253 HGB" };
                pool.GetManager<AfaGesetzManager>().InsertNew(gesetz);
                pool.GetManager<AfaGesetzManager>().AddGesetzAfaArten(von, bis, gesetz.Id, art.Id);

                // a posting calculated and saved as the mask saves it; the wizard's container of it, and each wizard call
                AfaBuchungBilanzContainer Buchung(string konto, string gegenkonto, decimal betrag, SollHabenKennzeichen sollHaben, DateTime datum)
                {
                    var buchung = new BuchungBilanz { MandantId = stamm.Id, WirtschaftsjahrId = wj.Id, Belegdatum = datum, Betrag = betrag, SollHaben = sollHaben,
                        Typ = BuchungBilanzTypen.Handelsbilanz, BetragTyp = BuchungswertKennzeichen.JVZ, KontoId = KontoId(konto), GKontoId = KontoId(gegenkonto), Zusatztext = "Drehbank" };
#pragma warning disable CS0618
                    pool.GetManager<BuchungBilanzManager>().Berechnung(buchung, datum);
#pragma warning restore CS0618
                    pool.GetManager<BuchungBilanzManager>().SaveBuchungBilanz(buchung);
                    return new AfaBuchungBilanzContainer(stamm.Id, new AfaBuchungBilanz(buchung, plan), wj) { MandNr = stamm.Nummer, MandBez = stamm.Bezeichnung };
                }
                AfaBuchungBilanzContainer Aufruf(AfaBuchungBilanzContainer container)
                {
                    using (var manager = new AfaOnlineManager())
                        return manager.GetContainer(pool, container);
                }
                AfaBuchungBilanzContainer Buchen(AfaBuchungBilanzContainer container, AfaWgBuchungsart art, long wgId)
                {
                    var pkw = container.MoeglichePkw.First(p => p.PositionId == pos.Id && p.WirtschaftsgutId == wgId);
                    (container.SelectedPosKtoWg, container.SelWgId, container.SelPosId, container.SelectedBuchungsart, container.Buchen) = (pkw, wgId, pos.Id, art, true);
                    return Aufruf(container);
                }

                // 3,000 on 0420 on 04.05.: "Zugang" on the account gives the draft new asset; the asset dialog's kind, OK
                var neu = Buchen(Aufruf(Buchung("0420", "1200", 3000m, SollHabenKennzeichen.Soll, new DateTime(2026, 5, 4))), AfaWgBuchungsart.Zugang, 0);
                (neu.NewCreatedWg.AfaArtHGBId, neu.NewCreatedWg.AfaMonateHGB, neu.NewCreatedWg.AfaArtId, neu.NewCreatedWg.AfaMonate, neu.SaveNewWg) = (art.Id, 60, art.Id, 60, true);
                Assert.True(Aufruf(neu).BuchungAbeschlossen);
                var anschaffung = Assert.Single(pool.GetManager<AfaBuchungManager>().LoadList(new long[0]).Values);
                Assert.Equal((3000m, 3000m), (anschaffung.AHK, anschaffung.BuchwertAktuell));

                // sold for 5,000 on 30.09. (0420 credited against 8800): the wizard opens again, "Abgang" of the asset
                var verkauf = Buchen(Aufruf(Buchung("0420", "8800", 5000m, SollHabenKennzeichen.Haben, new DateTime(2026, 9, 30))), AfaWgBuchungsart.Abgang, anschaffung.WirtschaftsgutId);
                Assert.True(verkauf.BuchungAbeschlossen);
                var abgang = Assert.Single(pool.GetManager<AfaBuchungManager>().LoadList(new long[0]).Values, b => b.AfaBuchungsart == AfaWgBuchungsart.Abgang);
                // May to August depreciated (4 x 50), the rest of the cost goes out; the proceeds are the posting's
                Assert.Equal((3000m, 200m, 2800m, 5000m), (abgang.Abgang, abgang.AfaLaufend, abgang.AbgangRestbuchwert, abgang.AufwandErtrag));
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
