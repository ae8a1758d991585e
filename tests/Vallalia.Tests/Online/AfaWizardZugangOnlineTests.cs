using System;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;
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
    /// The asset wizard (068 AfaBuchungMainForm, opened by BuchungMaskeManagement.CheckShowDialogAnlag) of a
    /// commercial-balance posting on the asset account 0420 against the online stand-in: "Zugang" and "Buchen" open the
    /// asset dialog (AfaWebWirtschaftsgutDialog) with the service's draft new asset, for the position "Maschinen".
    /// </summary>
    public sealed class AfaWizardZugangOnlineTests : IDisposable
    {
        private readonly OnlineServerDatabase _database = new OnlineServerDatabase();
        private readonly OnlineServer _server;
        private readonly X509Certificate2 _certificate;
        private readonly long _mandantId, _anlageId, _bankId;

        public AfaWizardZugangOnlineTests()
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
                // tax key 99 (depreciation postings) of the program's own archive
                var sts99 = new Steuerschluessel { Nummer = 99, ArchivKz = ArchivKennzeichnen.Vallalia };
                sts99.AddDaten(new DateTime(2000, 1, 1));
                pool.GetManager<SteuerschluesselManager>().SaveSteuerschluessel(new[] { sts99 });
                var plan = new Kontenplan { Nummer = 3, Bezeichnung = "SKR 03" };
                pool.GetManager<KontenplanManager>().SaveKontenplan(plan);
                var jahr = new Wirtschaftsjahr { Kontenplan = plan, Beginndatum = new DateTime(2026, 1, 1), Endedatum = new DateTime(2026, 12, 31), Status = WirtschaftsjahrStatus.Aktuell };
                var mandant = new Mandant { Nummer = 10042, Bezeichnung = "Mueller Bau GmbH", Person = new JuristischePerson() };
                mandant.Wirtschaftsjahre.Add(jahr);
                mandant.WirtschaftsjahreLoaded = true;
                pool.GetManager<MandantManager>().SaveMandant(mandant);
                _mandantId = mandant.Id;
                pool.GetManager<MandantFibuAktivManager>().InsertNew(new MandantFibuAktiv { MandantId = mandant.Id, WirtschaftsjahrNiedrigstId = jahr.Id, WirtschaftsjahrHoechstId = jahr.Id });
                pool.GetManager<SachkontenManager>().SaveSachkonten(new[] { "0420", "1200" }.Select(n =>
                {
                    var konto = new Sachkonto { Nummer = n, ArchivKz = ArchivKennzeichnen.Vallalia, Funktion = n == "0420" ? Kontenfunktionen.Anlagevermoegen : Kontenfunktionen.Sachkonto };
                    konto.SetKontonummer(plan, n);
                    konto.AddDaten(new DateTime(2025, 1, 1)).BezeichnungFibu = n == "0420" ? "Technische Anlagen und Maschinen" : "Bank";
                    return konto;
                }).ToArray());
                pool.GetManager<SachkontenManager>().ImportSachkontenMandant(mandant.Id);
                var konten = pool.GetManager<SachkontenManager>().LoadSachkontenMandant(mandant.Id);
                (_anlageId, _bankId) = (konten.Single(k => k.Nummer == "0420").Id, konten.Single(k => k.Nummer == "1200").Id);

                // the position "Maschinen" with the account 0420, no asset on it yet
                DateTime von = new DateTime(2000, 1, 1), bis = new DateTime(2099, 12, 31);
                var pos = new AfaWgPosition { MandantId = mandant.Id, MandId = mandant.Id, Bezeichnung = "Maschinen", PositionsTyp = AfaPositionsTyp.Maschine };
                pool.GetManager<AfaPositionenManager>().InsertNew(pos);
                var wgKonto = new AfaWgKonto { Kontonummer = 420, SachkontoId = _anlageId };
                pool.GetManager<WgKontoManager>().InsertNew(wgKonto);
                pool.GetManager<AfaPositionenManager>().AddWgKonten(von, bis, pos.Id, wgKonto.Id);

                // one AfA kind, degressive then linear, whose useful life is entered per asset
                var hgb = new AfaBerechnungHGB { ErstesJahr = AfaErstesJahr.Zeitanteilig, Folgejahre = ArtenAfa.WechselDegLin };
                pool.GetManager<AfaBerechnungHGBManager>().InsertNew(hgb);
                var estg = new AfaBerechnungEStG { ErstesJahr = AfaErstesJahr.Zeitanteilig, Folgejahre = ArtenAfa.WechselDegLin };
                pool.GetManager<AfaBerechnungEStGManager>().InsertNew(estg);
                var gueltigkeit = new AfaArtGueltigkeit { AfaArtGueltigVon = von, AfaArtGueltigBis = bis, BerechnungHGB = hgb, BerechnungEStG = estg };
                pool.GetManager<AfaArtGueltigkeitManager>().InsertNew(gueltigkeit);
                var art = new AfaArt { Bezeichnung = "degressiv/linear" };
                pool.GetManager<AfaArtManager>().InsertNew(art);
                pool.GetManager<AfaArtManager>().AddGueltigkeiten(von, bis, art.Id, gueltigkeit.Id);
                var gesetz = new AfaGesetz { Paragraph = "§ 7 EStG" };
                pool.GetManager<AfaGesetzManager>().InsertNew(gesetz);
                pool.GetManager<AfaGesetzManager>().AddGesetzAfaArten(von, bis, gesetz.Id, art.Id);
            }
            _server.Start();
        }

        public void Dispose()
        {
            _server?.Dispose();
            _database.Dispose();
        }

        [Fact]
        public void ZugangAndBuchenOpenTheAssetDialogWithTheDraftAssetWhichKeepsAMissingUsefulLifeOpen()
        {
            if (_server == null)
                return;
            WindowsFormsSynchronizationContext.AutoInstall = false;
            System.Threading.SynchronizationContext.SetSynchronizationContext(null);
            var env = new AspEnvironment(4711, "anna", "geheim", _server.Port, _certificate.GetCertHashString(), "127.0.0.1");
            using (var fibu = FibuClientService.Create(env))
            using (var opos = OposClientService.Create(env))
            using (var documents = new DocumentClient(env))
            {
                Assert.True(fibu.LoadMandantAndWirtschaftsjahre(_mandantId, out var mandant, out var jahre));
                var management = new BuchungManagement(fibu, opos, documents, mandant, jahre.Single(), (s, b) => { });
                var neu = management.CreateNew(BuchungBilanzTypen.Handelsbilanz, BuchungswertKennzeichen.JVZ, null, false, false);
                (neu.KontoId, neu.GKontoId, neu.Betrag, neu.Belegdatum, neu.Zusatztext) = (_anlageId, _bankId, 2000m, new DateTime(2026, 5, 4), "Drehbank");
                var maske = (BuchungMaskeManagement)management.CreateMaskeManagement(null, new BuchungMaskeKeys(), neu);
                maske.SaveBuchung();

                // the user's steps, each once its window is there
                string bezeichnung = null, marker = null;
                bool gebucht = false, artGewaehlt = false, okOhneMonate = false, offenGeblieben = false, abgebrochen = false;
                T Find<T>(Control c, string name) where T : Control => (T)c.Controls.Find(name, true).Single();
                var anlag = Drive(() => maske.CheckShowDialogAnlag(maske.BuchungHaupt, false), forms =>
                {
                    var wizard = forms.OfType<AfaBuchungMainForm>().SingleOrDefault();
                    var dialog = forms.OfType<AfaWebWirtschaftsgutDialog>().SingleOrDefault();
                    var selector = forms.OfType<AfaGliederungsAfaArtSelectorForm>().SingleOrDefault();
                    var control = All(wizard).OfType<AfaWebBuchungControl>().FirstOrDefault();
                    if (!gebucht && control?.AfaContainer != null && control.Parent != null)
                    {
                        gebucht = true;
                        var combo = All(control).OfType<ComboBox>().Single();
                        combo.SelectedItem = AfaWgBuchungsart.Zugang;
                        var buchen = All(control).OfType<Button>().Single(b => b.Text == "Buchen");
                        control.BeginInvoke((Action)buchen.PerformClick);
                    }
                    else if (selector != null)
                    {
                        var list = All(selector).OfType<ListView>().Single();
                        list.Items[0].Selected = true;
                        selector.DialogResult = DialogResult.OK;
                    }
                    else if (dialog != null && !artGewaehlt)
                    {
                        artGewaehlt = true;
                        bezeichnung = Find<TextBox>(dialog, "allgHBBezeichnungTextBox").Text;
                        dialog.BeginInvoke((Action)Find<Button>(dialog, "allgHBAfaArtButton").PerformClick);
                    }
                    else if (dialog != null && !okOhneMonate)
                    {
                        okOhneMonate = true;
                        dialog.BeginInvoke((Action)Find<Button>(dialog, "okButton").PerformClick);
                    }
                    else if (dialog != null && !offenGeblieben)
                    {
                        offenGeblieben = true;
                        var errors = (ErrorProvider)typeof(AfaWebWirtschaftsgutDialog).GetField("errorProvider", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(dialog);
                        marker = errors.GetError(Find<TextBox>(dialog, "allgHBAfaMonateTextBox")) + errors.GetError(Find<TextBox>(dialog, "allgAfaMonateTextBox"));
                        dialog.BeginInvoke((Action)Find<Button>(dialog, "abbrechenButton").PerformClick);
                    }
                    else if (wizard != null && dialog == null && offenGeblieben)
                    {
                        abgebrochen = true;
                        wizard.DialogResult = DialogResult.Cancel;
                    }
                });

                Assert.True(abgebrochen);
                Assert.Equal("Drehbank", bezeichnung);
                Assert.True(okOhneMonate && offenGeblieben);
                Assert.StartsWith("Bitte geben Sie die AfA-Monate an", marker);
                // cancelled, the booking stays open (the mask then removes the new posting)
                Assert.Equal(BooleanDefaultable.False, anlag);
            }
        }

        [Fact]
        public void TheAssetDialogFilledInAndOkdSavesTheNewAssetInThePositionAndLinksThePosting()
        {
            if (_server == null)
                return;
            WindowsFormsSynchronizationContext.AutoInstall = false;
            System.Threading.SynchronizationContext.SetSynchronizationContext(null);
            var env = new AspEnvironment(4711, "anna", "geheim", _server.Port, _certificate.GetCertHashString(), "127.0.0.1");
            using (var fibu = FibuClientService.Create(env))
            using (var opos = OposClientService.Create(env))
            using (var documents = new DocumentClient(env))
            {
                Assert.True(fibu.LoadMandantAndWirtschaftsjahre(_mandantId, out var mandant, out var jahre));
                var management = new BuchungManagement(fibu, opos, documents, mandant, jahre.Single(), (s, b) => { });
                var neu = management.CreateNew(BuchungBilanzTypen.Handelsbilanz, BuchungswertKennzeichen.JVZ, null, false, false);
                (neu.KontoId, neu.GKontoId, neu.Betrag, neu.Belegdatum, neu.Zusatztext) = (_anlageId, _bankId, 2000m, new DateTime(2026, 5, 4), "Drehbank");
                var maske = (BuchungMaskeManagement)management.CreateMaskeManagement(null, new BuchungMaskeKeys(), neu);
                maske.SaveBuchung();

                // Zugang, Buchen, in the asset dialog the AfA kind and a useful life of 60 months, OK; a message box
                // (the service's fault) is noted and closed
                string meldung = null;
                int schritt = 0;
                T Find<T>(Control c, string name) where T : Control => (T)c.Controls.Find(name, true).Single();
                var anlag = Drive(() => maske.CheckShowDialogAnlag(maske.BuchungHaupt, false), forms =>
                {
                    var wizard = forms.OfType<AfaBuchungMainForm>().SingleOrDefault();
                    var dialog = forms.OfType<AfaWebWirtschaftsgutDialog>().SingleOrDefault();
                    var selector = forms.OfType<AfaGliederungsAfaArtSelectorForm>().SingleOrDefault();
                    var box = forms.FirstOrDefault(f => f != wizard && f != dialog && f != selector);
                    var control = All(wizard).OfType<AfaWebBuchungControl>().FirstOrDefault();
                    if (box != null)
                    {
                        box.BeginInvoke((Action)(() =>
                        {
                            meldung = string.Join(" ", All(box).Select(c => c.Text));
                            box.DialogResult = DialogResult.OK;
                        }));
                    }
                    else if (schritt == 0 && control?.AfaContainer != null && control.Parent != null)
                    {
                        schritt = 1;
                        All(control).OfType<ComboBox>().Single().SelectedItem = AfaWgBuchungsart.Zugang;
                        control.BeginInvoke((Action)All(control).OfType<Button>().Single(b => b.Text == "Buchen").PerformClick);
                    }
                    else if (selector != null)
                    {
                        All(selector).OfType<ListView>().Single().Items[0].Selected = true;
                        selector.DialogResult = DialogResult.OK;
                    }
                    else if (schritt == 1 && dialog != null)
                    {
                        schritt = 2;
                        dialog.BeginInvoke((Action)Find<Button>(dialog, "allgHBAfaArtButton").PerformClick);
                    }
                    else if (schritt == 2 && dialog != null)
                    {
                        schritt = 3;
                        Find<TextBox>(dialog, "allgHBAfaMonateTextBox").Text = "60";
                        dialog.BeginInvoke((Action)Find<Button>(dialog, "okButton").PerformClick);
                    }
                });

                Assert.Null(meldung);
                // the wizard finished: the asset is in the position's account 0420, its first commercial posting is the
                // acquisition of the posting, which stays
                Assert.Equal(BooleanDefaultable.True, anlag);
                using (var con = new NpgsqlConnection(_database.ConnectionString))
                {
                    con.Open();
                    var sql = "SELECT w.bezeichnung, w.afamonatehgb, b.afabuchungsart, b.bilanzbuchungid, k.sachkontoid, (SELECT geloescht FROM buchungbilanzbase WHERE id = @id) " +
                              "FROM wirtschaftsgut w JOIN afabuchung b ON b.wirtschaftsgutid = w.id JOIN wgkontowgliste l ON l.wglisteid = w.id JOIN wgkonto k ON k.id = l.wgkontoid";
                    using (var cmd = new NpgsqlCommand(sql, con))
                    {
                        cmd.Parameters.AddWithValue("id", maske.BuchungHaupt.Id);
                        using (var r = cmd.ExecuteReader())
                        {
                            Assert.True(r.Read());
                            Assert.Equal(("Drehbank", 60, (int)AfaWgBuchungsart.AnschaffungOhneAfa, maske.BuchungHaupt.Id, _anlageId, false),
                                (r.GetString(0), r.GetInt32(1), r.GetInt32(2), r.GetInt64(3), r.GetInt64(4), r.GetBoolean(5)));
                            Assert.False(r.Read());
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Shows the wizard through <paramref name="show"/> while a timer on the window's thread takes the user's steps on
        /// the open windows. The steps have three minutes; then every window still open is cancelled, again each second
        /// until the wizard has closed, since it refuses to close while it loads its bookings. This runs on a pool thread,
        /// so it also reaches a window of another thread (a message box of the in-process stand-in while the window's
        /// thread waits for its reply), and the test ends whatever the load.
        /// </summary>
        private static T Drive<T>(Func<T> show, Action<System.Collections.Generic.List<Form>> step)
        {
            var ende = DateTime.Now.AddMinutes(3);
            // windows an earlier test left open are not the wizard's
            var vorher = Application.OpenForms.Cast<Form>().ToList();
            var timer = new Timer { Interval = 300 };
            timer.Tick += (s, e) =>
            {
                // an online call made under the WinForms synchronization context may not return under Mono (README)
                System.Threading.SynchronizationContext.SetSynchronizationContext(null);
                if (DateTime.Now < ende)
                    step(Application.OpenForms.Cast<Form>().Except(vorher).ToList());
            };
            void CancelAll(object state)
            {
                if (DateTime.Now < ende)
                    return;
                try
                {
                    foreach (var form in Application.OpenForms.Cast<Form>().Except(vorher).Reverse().ToList())
                        if (form.IsHandleCreated)
                            form.BeginInvoke((Action)(() => form.DialogResult = DialogResult.Cancel));
                }
                catch (Exception)
                {
                    // the list changed while it was read: next second
                }
            }
            using (new System.Threading.Timer(CancelAll, null, 1000, 1000))
            {
                timer.Start();
                try
                {
                    return show();
                }
                finally
                {
                    timer.Dispose();
                }
            }
        }

        private static System.Collections.Generic.IEnumerable<Control> All(Control c)
        {
            if (c == null)
                yield break;
            foreach (Control k in c.Controls)
            {
                yield return k;
                foreach (var x in All(k))
                    yield return x;
            }
        }
    }
}
