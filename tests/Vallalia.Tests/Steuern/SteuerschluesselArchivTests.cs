using System;
using System.IO;
using System.Linq;
using Npgsql;
using Vallalia.Anlag.Lib;
using Vallalia.Data;
using Vallalia.Rechnungswesen;
using Vallalia.Rechnungswesen.Sondermeldungen;
using Xunit;

namespace Vallalia.Tests.Steuern
{
    /// <summary>
    /// The readers of the tax keys in force find the keys the program stores (098 KontenImporter.SaveSteuerschluessel:
    /// archive mark Vallalia), on a new database of the PostgreSQL server that VALLALIA_TEST_PG names (without the
    /// variable the tests do nothing).
    /// </summary>
    public sealed class SteuerschluesselArchivTests : IDisposable
    {
        private readonly string adminConnectionString = Environment.GetEnvironmentVariable("VALLALIA_TEST_PG");
        private readonly string database = "vallalia_sts_" + Guid.NewGuid().ToString("N").Substring(0, 12);

        public SteuerschluesselArchivTests()
        {
            if (adminConnectionString != null)
                Execute("CREATE DATABASE " + database);
        }

        [Fact]
        public void AStoredOssPostingLoadedBackFindsItsKeyInTheOssCheck()
        {
            if (adminConnectionString == null)
                return;

            var server = new NpgsqlConnectionStringBuilder(adminConnectionString);
            using (var con = new VallaliaDbConnection(server.Host, server.Port, server.Username, server.Password ?? string.Empty, database))
            using (var pool = new ManagerPool("W:", con))
            {
                // a client with fiscal year 2024 and two accounts; the OSS key 50 as the program stores its keys
                var plan = new Kontenplan { Nummer = 3, Bezeichnung = "SKR 03" };
                pool.GetManager<KontenplanManager>().SaveKontenplan(plan);
                var wj = new DrariRia.Wirtschaftsjahr { Kontenplan = plan, Beginndatum = new DateTime(2024, 1, 1), Endedatum = new DateTime(2024, 12, 31), Status = WirtschaftsjahrStatus.Aktuell };
                var mandant = new DrariRia.Mandant { Nummer = 1001, Bezeichnung = "Müller GmbH", Person = new DrariRia.JuristischePerson() };
                mandant.Wirtschaftsjahre.Add(wj);
                mandant.WirtschaftsjahreLoaded = true;
                pool.GetManager<DrariRia.MandantManager>().SaveMandant(mandant);
                pool.GetManager<SachkontenManager>().SaveSachkonten(new[] { "1200", "8400" }.Select(n =>
                {
                    var konto = new Sachkonto { Nummer = n, ArchivKz = ArchivKennzeichnen.Vallalia };
                    konto.SetKontonummer(plan, n);
                    konto.AddDaten(new DateTime(2020, 1, 1)).BezeichnungFibu = n;
                    return konto;
                }).ToArray());
                pool.GetManager<SachkontenManager>().ImportSachkontenMandant(mandant.Id);
                var konten = pool.GetManager<SachkontenManager>().LoadSachkontenMandant(mandant.Id);
                var oss = new Steuerschluessel { Nummer = 50, ArchivKz = ArchivKennzeichnen.Vallalia };
                oss.AddDaten(new DateTime(2020, 1, 1)).Steuerbereich = Steuerbereiche.OSS;
                pool.GetManager<SteuerschluesselManager>().SaveSteuerschluessel(new[] { oss });

                // a posting with that key, stored and loaded back with its key's id only
                var manager = pool.GetManager<BuchungBilanzManager>();
                manager.SaveBuchungBilanz(new[] { new BuchungBilanz { MandantId = mandant.Id, WirtschaftsjahrId = wj.Id, Belegdatum = new DateTime(2024, 8, 3),
                    Betrag = 100m, SollHaben = SollHabenKennzeichen.Soll, Typ = BuchungBilanzTypen.Finanzbuchhaltung, BetragTyp = BuchungswertKennzeichen.JVZ,
                    KontoId = konten.Single(k => k.Nummer == "1200").Id, GKontoId = konten.Single(k => k.Nummer == "8400").Id, SteuerschluesselId = oss.Id, Buchungscode = Buchungscodes.Keine } });
                BuchungBilanz buchung = manager.LoadBuchungenBilanz(mandant.Id, wj.Id, BuchungBilanzTypen.Finanzbuchhaltung, null, false, false).Values.Single();

                using (var generator = new OSSGeneratorInternal(manager))
                {
                    Assert.False(generator.IsOSSBuchung(buchung, out string error));
                    // the key is found and its tax area read: the check goes on to the client's VAT id
                    Assert.Equal(oss.Id, buchung.Steuerschluessel?.Id);
                    Assert.StartsWith("Bitte hinterlegen Sie für den Mandanten 1001 zuerst die USt-IdNr.", error);
                }
            }
        }

        [Fact]
        public void ALaterDepreciationStartSavedForAClientWithTheBookingMaskActiveFindsKey99AndReversesTheEarlierTaxAfa()
        {
            if (adminConnectionString == null)
                return;

            // the client's database found through the drive, as 015 opens it
            string laufwerk = Path.Combine(Path.GetTempPath(), "stsarchiv_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(laufwerk);
            var server = new NpgsqlConnectionStringBuilder(adminConnectionString);
            ConnectionStringCache.AddConnectionString(new VallaliaDbKey(laufwerk, VallaliaDbTypEnum.Mand, 1001, true), new VallaliaConnectionString(ServerTypes.PostgreSQL,
                server.Host, server.Port, MsSQLAuthTypes.UserPassword, server.Username, server.Password ?? string.Empty, database));
            try
            {
                using (var mand = new VallaliaDbConnection(laufwerk, VallaliaDbTypEnum.Mand, 1001, false))
                using (var pool = new ManagerPool(laufwerk, mand))
                {
                    Anlag.AfaBuchungBilanzManagerTests.CreateTables(pool);
                    // key 99 as the program stores it; the client with fiscal year 2026, its booking mask active, and accounts 0490 and 4830
                    var sts99 = new Steuerschluessel { Nummer = 99, ArchivKz = ArchivKennzeichnen.Vallalia };
                    sts99.AddDaten(new DateTime(2000, 1, 1));
                    pool.GetManager<SteuerschluesselManager>().SaveSteuerschluessel(new[] { sts99 });
                    var plan = new Kontenplan { Nummer = 3, Bezeichnung = "SKR 03" };
                    pool.GetManager<KontenplanManager>().SaveKontenplan(plan);
                    var wj = new DrariRia.Wirtschaftsjahr { Kontenplan = plan, Beginndatum = new DateTime(2026, 1, 1), Endedatum = new DateTime(2026, 12, 31), Status = WirtschaftsjahrStatus.Aktuell, FibuMaskeAktiv = true };
                    var stamm = new DrariRia.Mandant { Nummer = 1001, Bezeichnung = "Müller GmbH", Person = new DrariRia.JuristischePerson() };
                    stamm.Wirtschaftsjahre.Add(wj);
                    stamm.WirtschaftsjahreLoaded = true;
                    pool.GetManager<DrariRia.MandantManager>().SaveMandant(stamm);
                    pool.GetManager<SachkontenManager>().SaveSachkonten(new[] { "0490", "4830" }.Select(n =>
                    {
                        var konto = new Sachkonto { Nummer = n, ArchivKz = ArchivKennzeichnen.Vallalia };
                        konto.SetKontonummer(plan, n);
                        konto.AddDaten(new DateTime(2025, 1, 1)).BezeichnungFibu = n;
                        return konto;
                    }).ToArray());
                    pool.GetManager<SachkontenManager>().ImportSachkontenMandant(stamm.Id);
                    var mandant = new AfaMandant { Id = stamm.Id, Nummer = 1001 };
                    mandant.AddAfaZeitraum(new AfaZeitraum(wj, false, false, false, false, true), false);
                    mandant.SetAktuellesWirtschafsjahr(new DateTime(2026, 12, 31));
                    pool.GetManager<AfaMandantManager>().LoadMandantenSachkonten(mandant);
                    long KontoId(string nummer) => mandant.Sachkonten.Single(k => k.Nummer == nummer).Id;
                    mandant.KZLaufendeAfAId = KontoId("4830");

                    // the asset "Regal" bought on 15.04.2026 on account 0490, its April AfA (200) taken directly in the tax view
                    DateTime von = new DateTime(2000, 1, 1), bis = new DateTime(2099, 12, 31), april = new DateTime(2026, 4, 30);
                    var pos = new AfaWgPosition { MandantId = stamm.Id, MandId = stamm.Id, Bezeichnung = "BGA", PositionsTyp = AfaPositionsTyp.Immateriell };
                    pool.GetManager<AfaPositionenManager>().InsertNew(pos);
                    var wgKonto = new AfaWgKonto { Kontonummer = 490, SachkontoId = KontoId("0490") };
                    pool.GetManager<WgKontoManager>().InsertNew(wgKonto);
                    pool.GetManager<AfaPositionenManager>().AddWgKonten(von, bis, pos.Id, wgKonto.Id);
                    var wg = new AfaWirtschaftsgut { Nummer = 1, Bezeichnung = "Regal", BeginnAbschreibung = new DateTime(2026, 4, 15), Anschaffungsdatum = new DateTime(2026, 4, 15) };
                    pool.GetManager<AfaWirtschaftsgutManager>().InsertNew(wg);
                    pool.GetManager<WgKontoManager>().AddWgListe(von, bis, wgKonto.Id, wg.Id);
                    pool.GetManager<AfaBuchungEStGManager>().InsertNew(new AfaBuchungEStG { WirtschaftsgutId = wg.Id, AfaBuchungsart = AfaWgBuchungsart.ABSCHREIBUNG_DIREKT, Buchungsherkunft = Buchungsarten.Manuell, Buchungsdatum = april, AfaLaufend = 200m, AfaGebucht = 200m });

                    // the user moves the start of depreciation to 15.05.2026 in the asset editor and saves
                    var positionen = pool.GetManager<AfaPositionenManager>().GetPositionen(mandant, GliederungsdatenEnum.Wirtschaftsgut);
                    positionen.FindWirtschaftsgut(wg.Id).BeginnAbschreibung = new DateTime(2026, 5, 15);
                    pool.GetManager<AfaPositionenManager>().SaveAfaWgPosition(positionen, null, null);

                    // April's tax AfA reversed with key 99 (0490 against 4830)
                    var storno = Assert.Single(pool.GetManager<BuchungBilanzBaseManager>().LoadList(new long[0]).Values.Where(b => !b.Geloescht));
                    Assert.Equal((sts99.Id, -200m, KontoId("0490"), KontoId("4830"), april), (storno.SteuerschluesselId, storno.Betrag, storno.KontoId, storno.GKontoId, storno.Belegdatum));
                }
            }
            finally
            {
                ConnectionStringCache.Clear();
                Directory.Delete(laufwerk, true);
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
