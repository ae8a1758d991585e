using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using DrariRia;
using Newtonsoft.Json;
using Npgsql;
using Vallalia.Data;
using Vallalia.Data.Online.WebDocument;
using Vallalia.Lizenzen;
using Vallalia.Rechnungswesen;
using Vallalia.Rechnungswesen.Kassenbuch;
using Vallalia.Stubs.OnlineServer;
using Vallalia.Web;
using vallalia.TorderelTransfer.TorderelUnternehmenOnline.Dialogs;
using vallalia.TorderelTransfer.TorderelUnternehmenOnline.Models;
using Xunit;

namespace Vallalia.Tests.Online
{
    /// <summary>
    /// The online cash book as FibuWindowManager.ShowKassenbuch opens it (068 KasseManagement over FibuClientService)
    /// against the online stand-in: the client's cash account comes from its ledger accounts, the licence check refuses,
    /// and behind it the settings and two entries are saved and give the day's receipts, expenses and next document number;
    /// a cash report with its movements and history, an entry's documents and the Torderel export as 090's cash-book forms
    /// call them.
    /// </summary>
    public sealed class KasseOnlineTests : IDisposable
    {
        private readonly OnlineServerDatabase _database = new OnlineServerDatabase();
        private readonly OnlineServer _server;
        private readonly X509Certificate2 _certificate;
        private long _kasseId;

        public KasseOnlineTests()
        {
            if (_database.ConnectionString == null)
                return;
            _certificate = OnlineServer.CreateCertificate("127.0.0.1");
            _server = new OnlineServer(_certificate, _database.ConnectionString);
            _server.AddAccount(4711, "anna", "geheim");
            _server.AddMandant(12, 10012, "Bäckerei Korn");
            _server.AddPrivileges(4711, "anna", 12, "StartKasse", "StartKassenbuch");
            var db = new NpgsqlConnectionStringBuilder(_database.ConnectionString);
            using (var con = new VallaliaDbConnection(db.Host, db.Port, db.Username, db.Password ?? "", db.Database))
            using (var pool = new ManagerPool("W:", con))
            {
                pool.GetManager<WirtschaftsjahrManager>().InsertNew(new Wirtschaftsjahr { MandantId = 12, Beginndatum = new DateTime(2026, 1, 1), Endedatum = new DateTime(2026, 12, 31) });
                var kasse = new Sachkonto { MandantId = 12, Nummer = "1000", Funktion = Kontenfunktionen.Kasse };
                pool.GetManager<SachkontenManager>().InsertNew(kasse);
                _kasseId = kasse.Id;
            }
            _server.Start();
        }

        public void Dispose()
        {
            _server?.Dispose();
            _database.Dispose();
        }

        [Fact]
        public void CashEntriesAreSavedBehindTheLicenceCheckAndGiveTheDaysTotals()
        {
            if (_server == null)
                return;
            var environment = new AspEnvironment(4711, "anna", "geheim", _server.Port, _certificate.GetCertHashString(), "127.0.0.1");
            var tag = new DateTime(2026, 3, 2);
            using (var fibu = FibuClientService.Create(environment))
            using (var documents = new DocumentClient(environment))
            {
                Assert.True(fibu.LoadMandantAndWirtschaftsjahre(12, out var mandant, out var jahre));
                var kasse = new KasseManagement(fibu, documents, mandant, jahre, null, null);
                kasse.ReloadSachkonten();
                Assert.Equal(KassePrivilegeEnum.StartKasse, kasse.GetKassePrivilegeInt());
                Assert.False(kasse.CheckLicenceNewKassenkontoInt(12, out var refused));
                Assert.NotEqual(LicenseCheckResult.Lizensiert, refused);

                // The cash accounts the choice offers (AuswahlKassenkonto).
                var kassenkonto = kasse.Sachkonten.Values.Single(k => k.Funktion == Kontenfunktionen.Kasse);
                Assert.Equal(_kasseId, kassenkonto.Id);
                kasse.BelegenBuchungsgrundlagenKassenkonto(kassenkonto);
                Assert.False(kasse.EinstellungenInitialized);
                kasse.SaveKasseEinstellungenInt(false);
                kasse.Datum = tag;
                foreach (var (betrag, einnahme, text) in new[] { (250m, true, "Tageseinnahme"), (11.90m, false, "Porto") })
                    kasse.SaveKasseBuchungInt(new KassenBuchung
                    {
                        MandantId = 12, KontoId = _kasseId, Datum = tag, Beleg = kasse.GetNaechsteBelegnummer(tag), Betrag = betrag, Einnahme = einnahme, Buchungstext = text
                    }, false);

                var wieder = new KasseManagement(fibu, documents, mandant, jahre, null, null);
                wieder.ReloadSachkonten();
                wieder.BelegenBuchungsgrundlagenKassenkonto(wieder.Sachkonten[_kasseId]);
                Assert.True(wieder.EinstellungenInitialized);
                wieder.Datum = tag;
                wieder.BelegenBuchungsgrundlagenZuDatum();
                Assert.Equal(250m, wieder.Einnahmen);
                Assert.Equal(11.90m, wieder.Ausgaben);
                Assert.Equal(new[] { "Tageseinnahme", "Porto" }, wieder.GetBuchungenFuerDatum(tag).Select(b => b.Buchungstext));
                Assert.Equal(3, wieder.GetNaechsteBelegnummer(tag));
                Assert.Equal(new[] { tag }, wieder.GetBebuchteTage());
            }
        }

        [Fact]
        public void ACashReportWithTwoMovementsIsSavedChangedAndReadBackWithItsHistory()
        {
            if (_server == null)
                return;
            var tag = new DateTime(2026, 3, 2);
            // As ErfassenKassenberichtForm.Speichern: the report, then its movements under the report's id.
            Run(kasse =>
            {
                var bericht = kasse.SaveKassenBerichtInt(new KassenBericht { MandantId = 12, KontoId = _kasseId, WirtschaftsjahrId = kasse.Wirtschaftsjahr.Id, Datum = tag, Schein50 = 4 });
                kasse.SaveKassenBerichtBewegungenInt(tag, new List<KassenBerichtBewegung>
                {
                    new KassenBerichtBewegung { KassenberichtId = bericht.Id, Zaehler = 1, Art = KassenberichtBewegung.Betriebsausgaben, Betrag = 11.90m, Bewegungstext = "Porto" },
                    new KassenBerichtBewegung { KassenberichtId = bericht.Id, Zaehler = 2, Art = KassenberichtBewegung.Bareinlagen, Betrag = 100m, Bewegungstext = "Einlage" },
                });
            });
            // Opened again (BelegenDaten works on clones) and changed: the count and the first movement's amount.
            Run(kasse =>
            {
                Assert.True(kasse.TryGetKassenbericht(tag, out var bericht));
                var bewegungen = kasse.GetCloneKassenBerichtBewegungen(kasse.GetKassenBerichtBewegungen(bericht));
                bericht.Schein50 = 5;
                kasse.SaveKassenBerichtInt(bericht);
                bewegungen[0].Betrag = 12.50m;
                kasse.SaveKassenBerichtBewegungenInt(tag, bewegungen);
            });
            Run(kasse =>
            {
                Assert.True(kasse.TryGetKassenbericht(tag, out var bericht));
                Assert.Equal(1, bericht.KorrekturCount);
                Assert.Equal(new[] { 12.50m, 100m }, kasse.GetKassenBerichtBewegungen(bericht).Select(b => b.Betrag));
                // KorrekturuebersichtDialog: the current version first, the original last.
                Assert.Equal(new short[] { 5, 4 }, kasse.LoadKassenBerichtHistory(12, bericht.Id).Select(b => b.Schein50));
                // Its column "Korrektur am - von": the change that made the current version.
                Assert.NotEqual(DateTime.MinValue, kasse.LoadKassenBerichtHistory(12, bericht.Id).First().GeaendertAm);
            });
        }

        [Fact]
        public void AFileDroppedOnACashEntryIsListedWithItAndInItsMonthUntilRemoved()
        {
            if (_server == null)
                return;
            var tag = new DateTime(2026, 3, 2);
            var datei = Path.Combine(Path.GetTempPath(), "quittung-" + Guid.NewGuid().ToString("N") + ".txt");
            File.WriteAllText(datei, "Porto 11,90");
            try
            {
                // As ErfassenKassenbuchForm's drop of a file on the entry.
                Run(kasse => kasse.AddFileToKasseBuchungInt(SaveBuchungen(kasse, tag, (11.90m, false, "Porto")).Single(), datei));
                Run(kasse =>
                {
                    var buchung = kasse.GetBuchungenFuerDatum(tag).Single();
                    Assert.Equal(1, buchung.DokumenteCount);
                    var dokument = Assert.Single(kasse.LoadKasseBuchungDokumente(12, buchung.Id));
                    Assert.Equal("Porto 11,90", Encoding.UTF8.GetString(dokument.Chunks));
                    // KassenbuchungDokumenteForm's preview.
                    string vorschau = null;
                    var geladen = new System.Threading.ManualResetEventSlim();
                    kasse.AsyncLoadDokumentContent(12, dokument.Id, (stream, zustand) => { vorschau = new StreamReader(stream).ReadToEnd(); geladen.Set(); }, null);
                    Assert.True(geladen.Wait(30000));
                    Assert.Equal("Porto 11,90", vorschau);
                    var monat = Assert.Single(kasse.LoadKasseDokumente(12, _kasseId, kasse.Wirtschaftsjahr.Beginndatum, kasse.Wirtschaftsjahr.Endedatum));
                    Assert.Equal("März 2026", monat.Key);
                    Assert.Equal(dokument.Id, Assert.Single(monat.Value).Id);
                    // KassenbuchungDokumenteForm's remove.
                    kasse.RemoveDokumentFromKasseBuchungInt(buchung, dokument.Id);
                    Assert.Empty(kasse.LoadKasseBuchungDokumente(12, buchung.Id));
                    Assert.Empty(kasse.LoadKasseDokumente(12, _kasseId, kasse.Wirtschaftsjahr.Beginndatum, kasse.Wirtschaftsjahr.Endedatum));
                });
                Run(kasse => Assert.Equal(0, kasse.GetBuchungenFuerDatum(tag).Single().DokumenteCount));
            }
            finally
            {
                File.Delete(datei);
            }
        }

        [Fact]
        public void TheTorderelExportIsACashLedgerOfTheChosenEntriesAndTheSendsLogIsReadBack()
        {
            if (_server == null)
                return;
            var tag = new DateTime(2026, 3, 2);
            Run(kasse =>
            {
                var buchungen = SaveBuchungen(kasse, tag, (250m, true, "Tageseinnahme"), (11.90m, false, "Porto"));
                // An expense split into two parts, saved as ErfassenKassenbuchForm.SpeichernErfassung saves it; the dialog's
                // choice (ExportBuchungen) holds a split entry's parts, not the entry.
                var aufgeteilt = new KassenBuchung { MandantId = 12, KontoId = _kasseId, Datum = tag, Beleg = kasse.GetNaechsteBelegnummer(tag), Betrag = 100m, Buchungstext = "Einkauf" };
                foreach (var betrag in new[] { 60m, 40m })
                {
                    var teil = aufgeteilt.CreateTeilbuchung();
                    teil.Betrag = betrag;
                    aufgeteilt.AddTeilbuchung(teil);
                }
                aufgeteilt.UpdateTeilbuchungen();
                buchungen.AddRange(kasse.SaveKasseBuchungInt(aufgeteilt, false).Teilbuchungen);
                // As KasseTorderelManager.SendBuchungen unpacks the export: document.xml names the ledger file.
                using (var zip = new ZipArchive(kasse.ExportKasseBuchungen(12, buchungen.Select(b => b.Id).ToArray(), 4711, 10012, false)))
                {
                    var archiv = XDocument.Load(zip.GetEntry("document.xml").Open());
                    Assert.Equal(new[] { "4711", "10012" }, archiv.Descendants().Where(e => e.Name.LocalName == "consultantNumber" || e.Name.LocalName == "clientNumber").Select(e => e.Value));
                    var ledger = XDocument.Load(zip.GetEntry(archiv.Descendants().Single(e => e.Name.LocalName == "extension").Attribute("datafile").Value).Open());
                    Assert.Equal(new[] { "250.00", "-11.90", "-60.00", "-40.00" }, ledger.Descendants().Where(e => e.Name.LocalName == "amount").Select(e => e.Value));
                }
                // As TorderelExportDialog.onlineButton_Click keeps the send's log, its entries as JSON.
                var eintraege = new List<DxsoProtocolEntry>
                {
                    new DxsoProtocolEntry { Time = tag.AddHours(9), Type = "info", Text = "Kassenbuch 03/2026 übertragen" },
                    new DxsoProtocolEntry { Time = tag.AddHours(9.5), Type = "info", Text = "Verarbeitung abgeschlossen" }
                };
                Assert.NotEqual(0, kasse.SaveKasseDxsoExport(buchungen, new Dxso
                {
                    ClientId = "10012", DxsoJobId = "job-1", Status = DxsoJobStatus.DataTransferSuccessfully, LastUpdate = DateTime.Now, ProtocolEntriesJson = JsonConvert.SerializeObject(eintraege)
                }).Id);
            });
            // The log button of an exported entry or part (buchungGrid_CellButtonClick); the parts are rows under their entry.
            Run(kasse =>
            {
                var geladen = kasse.GetBuchungenFuerDatum(tag);
                Assert.All(geladen.SelectMany(b => b.Teilbuchungen), t => Assert.True(t.IsTeilbuchung));
                foreach (var buchung in geladen.Where(b => !b.ContainsTeilbuchungen).Concat(geladen.SelectMany(b => b.Teilbuchungen)))
                {
                    Assert.NotNull(buchung.ExportiertAm);
                    Assert.Equal("job-1", kasse.LoadKasseDxso(12, buchung.TorderelOnlineLogId).DxsoJobId);
                }
                // The log as the button shows it: the log with its created date, its entries and status without a click.
                var dxso = kasse.LoadKasseDxso(12, geladen[0].TorderelOnlineLogId);
                dxso.ProtocolEntries = JsonConvert.DeserializeObject<List<DxsoProtocolEntry>>(dxso.ProtocolEntriesJson);
                using (var kdm = new KasseTorderelManager(4711, 10012))
                using (var dialog = new ProtokollDialog(kdm, new List<Dxso> { dxso }))
                {
                    var protokolle = (C1FlexGrid)dialog.Controls.Find("protokollGrid", true)[0];
                    var eintraege = (C1FlexGrid)dialog.Controls.Find("dxsoGrid", true)[0];
                    dialog.Show();
                    for (var i = 0; i < 200 && protokolle.Rows.Count == protokolle.Rows.Fixed; i++)
                    {
                        Application.DoEvents();
                        Thread.Sleep(20);
                    }
                    Assert.Equal(DateTime.Today, ((DateTime)protokolle[protokolle.Row, "ErstelltAm"]).Date);
                    Assert.Equal(new[] { "info Kassenbuch 03/2026 übertragen", "info Verarbeitung abgeschlossen" },
                        Enumerable.Range(eintraege.Rows.Fixed, eintraege.Rows.Count - eintraege.Rows.Fixed).Select(r => eintraege[r, "Type"] + " " + eintraege[r, "Text"]));
                    Assert.Equal(tag.AddHours(9), eintraege[eintraege.Rows.Fixed, "Time"]);
                    Assert.Equal("data transfer (dxso-job) has been processed successfully", dialog.Controls.Find("dxsoStatusTextBox", true)[0].Text);
                }
                // closed without a change: the button saves the log again only when it is marked changed
                Assert.False(dxso.Changed);
            });
        }

        /// <summary>Runs the job on the cash book as FibuWindowManager.ShowKassenbuch opens it, on the client's cash account.</summary>
        private void Run(Action<KasseManagement> job)
        {
            var environment = new AspEnvironment(4711, "anna", "geheim", _server.Port, _certificate.GetCertHashString(), "127.0.0.1");
            using (var fibu = FibuClientService.Create(environment))
            using (var documents = new DocumentClient(environment))
            {
                Assert.True(fibu.LoadMandantAndWirtschaftsjahre(12, out var mandant, out var jahre));
                var kasse = new KasseManagement(fibu, documents, mandant, jahre, null, null);
                kasse.ReloadSachkonten();
                kasse.BelegenBuchungsgrundlagenKassenkonto(kasse.Sachkonten[_kasseId]);
                job(kasse);
            }
        }

        private List<KassenBuchung> SaveBuchungen(KasseManagement kasse, DateTime tag, params (decimal Betrag, bool Einnahme, string Text)[] buchungen)
        {
            kasse.Datum = tag;
            return buchungen.Select(b => kasse.SaveKasseBuchungInt(new KassenBuchung
            {
                MandantId = 12, KontoId = _kasseId, Datum = tag, Beleg = kasse.GetNaechsteBelegnummer(tag), Betrag = b.Betrag, Einnahme = b.Einnahme, Buchungstext = b.Text
            }, false)).ToList();
        }
    }
}
