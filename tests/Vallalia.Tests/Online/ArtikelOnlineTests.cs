using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using DrariRia;
using Vallalia.Applications;
using Vallalia.Data;
using Vallalia.Data.Faktura.Models;
using Vallalia.Data.Faktura.Online.Repositories;
using Vallalia.Data.Faktura.Repositories;
using Vallalia.Data.Online;
using Vallalia.FakturaLib;
using Vallalia.FakturaLib.Controls;
using Vallalia.Stubs.OnlineServer;
using Vallalia.Web;
using Xunit;

namespace Vallalia.Tests.Online
{
    /// <summary>
    /// 062's article list (ArtikelListControl) resolves 045 IArtikelRepository from the registered online data factory:
    /// 046 ArtikelRepository loads the client's article groups with their articles through the online stand-in;
    /// 062's ArtikelstammDialog saves an article through it once the article reports no error.
    /// Prices typed into the article editor (EditArtikelControl) are stored with the article through the same repository.
    /// </summary>
    public sealed class ArtikelOnlineTests : IDisposable
    {
        private readonly OnlineServerDatabase _database = new OnlineServerDatabase();
        private readonly OnlineServer _server;
        private readonly X509Certificate2 _certificate;
        private bool _registered;

        public ArtikelOnlineTests()
        {
            if (_database.ConnectionString == null)
                return;
            _certificate = OnlineServer.CreateCertificate("127.0.0.1");
            _server = new OnlineServer(_certificate, _database.ConnectionString);
            _server.AddAccount(4711, "anna", "geheim");
            _server.Start();
        }

        public void Dispose()
        {
            // a factory this test registered goes again, so that a later start in the process registers its own
            if (_registered)
                typeof(DataFactoryRegistrar).GetMethod("Unregister", Type.EmptyTypes).Invoke(null, null);
            _server?.Dispose();
            _database.Dispose();
        }

        /// <summary>
        /// The online data factory as the program registers it (once per process), with 046's repository added; the test's
        /// windows are then made under <see cref="Vallalia.Tests.Scan.ScanClientTests.ThisThreadsContext"/>.
        /// </summary>
        private void RegisterFactory()
        {
            var environment = new AspEnvironment(4711, "anna", "geheim", _server.Port, _certificate.GetCertHashString(), "127.0.0.1");
            var factory = (OnlineDataFactory)DataFactoryRegistrar.GetDataFactory(DataAccessType.Online);
            if (factory == null)
            {
                (factory = new OnlineDataFactory(DefaultApplicationModel.CurrentInstance ?? DefaultApplicationModel.Register(ApplicationScenario.Online), environment)).Register();
                _registered = true;
            }
            else
            {
                factory.Environment = environment;
                foreach (var service in new OnlineWebServiceCreator(environment).GetWebservices())
                    factory.RegisterWebservice(service);
            }
            factory.AddRepository(typeof(IArtikelRepository), typeof(ArtikelRepository));
            // the dialogs' background workers report on the test's thread, as under the program's Application.Run
            SynchronizationContext.SetSynchronizationContext(new Vallalia.Tests.Scan.ScanClientTests.ThisThreadsContext());
        }

        [Fact]
        public void TheArticleDialogRefusesAnArticleWithoutNumberAndSavesItWithOne()
        {
            if (_server == null)
                return;
            RegisterFactory();
            using (var repository = DataFactoryRegistrar.ResolveRepository<IArtikelRepository>())
                repository.SaveArtikelgruppe(new FakturaArtikelgruppeBase { MandantId = 12, Nummer = "1", Bezeichnung = "Beratung" });

            const BindingFlags privat = BindingFlags.NonPublic | BindingFlags.Instance;
            Func<object, string, object> feld = (o, name) => o.GetType().GetField(name, privat).GetValue(o);
            var meldungen = new List<string>();
            using (var umgebung = new RuntimeEnvironment(new Mandant { Id = 12, Nummer = 10012 }, 1, null, null, new FakturaPrivilege { ArtikelBearbeiten = true }, Modus.Online, null))
            using (var dialog = (Form)Activator.CreateInstance(typeof(RuntimeEnvironment).Assembly.GetType("Vallalia.FakturaLib.Dialogs.ArtikelstammDialog"), umgebung))
            using (var antworten = new System.Windows.Forms.Timer { Interval = 200 })
            {
                // the dialog's message boxes are noted and closed, so that the test ends
                antworten.Tick += (s, e) => Application.OpenForms.Cast<Form>().Where(f => f != dialog).ToList()
                    .ForEach(f => { meldungen.Add((string)f.GetType().GetField("msgbox_text", privat)?.GetValue(f) ?? f.Text); f.Close(); });
                antworten.Start();
                dialog.Show();
                var liste = (ArtikelListControl)feld(dialog, "artikelListControl");
                var grid = (C1FlexGrid)feld(liste, "artikelGrid");
                for (var i = 0; i < 600 && grid.Rows.Count == grid.Rows.Fixed; i++)
                {
                    Application.DoEvents();
                    Thread.Sleep(50);
                }
                grid.Row = grid.Rows.Fixed;
                ((ToolStripItem)feld(liste, "newToolStripButton")).PerformClick();
                var editor = feld(dialog, "editArtikelControl");
                Action<string, string> eingeben = (name, text) =>
                {
                    var box = (TextBox)feld(editor, name);
                    box.Focus();
                    box.Text = text;
                    dialog.SelectNextControl(box, true, true, true, true);
                };
                Func<string[]> gespeichert = () =>
                {
                    using (var repository = DataFactoryRegistrar.ResolveRepository<IArtikelRepository>())
                        return repository.LoadArtikelCollection(12, null).GetEnumerable().Select(a => a.DbData.Nummer + " " + a.DbData.Bezeichnung).ToArray();
                };

                eingeben("artikelbeschreibungTextBox", "Erstgespräch");
                ((ToolStripItem)feld(dialog, "saveArtikelToolStripButton")).PerformClick();
                Assert.Equal(new[] { "Überprüfen Sie Ihre Angaben." }, meldungen);
                Assert.Empty(gespeichert());

                eingeben("artikelnummerTextBox", "10");
                ((ToolStripItem)feld(dialog, "saveArtikelToolStripButton")).PerformClick();
                Assert.Single(meldungen);
                Assert.Equal(new[] { "10 Erstgespräch" }, gespeichert());
            }
        }

        [Fact]
        public void AnArticleOpenedFromTheListGoesBackUnaskedUntilChangedAndYesStoresTheChange()
        {
            if (_server == null)
                return;
            RegisterFactory();
            using (var repository = DataFactoryRegistrar.ResolveRepository<IArtikelRepository>())
            {
                var beratung = repository.SaveArtikelgruppe(new FakturaArtikelgruppeBase { MandantId = 12, Nummer = "1", Bezeichnung = "Beratung" });
                repository.SaveArtikel(new EinheitArtikel(new FakturaArtikelBase { MandantId = 12, Nummer = "10", Bezeichnung = "Erstgespräch", ArtikelgruppeId = beratung.Id }));
            }

            const BindingFlags privat = BindingFlags.NonPublic | BindingFlags.Instance;
            Func<object, string, object> feld = (o, name) => o.GetType().GetField(name, privat).GetValue(o);
            var meldungen = new List<string>();
            using (var umgebung = new RuntimeEnvironment(new Mandant { Id = 12, Nummer = 10012 }, 1, null, null, new FakturaPrivilege { ArtikelBearbeiten = true }, Modus.Online, null))
            using (var dialog = (Form)Activator.CreateInstance(typeof(RuntimeEnvironment).Assembly.GetType("Vallalia.FakturaLib.Dialogs.ArtikelstammDialog"), umgebung))
            using (var antworten = new System.Windows.Forms.Timer { Interval = 200 })
            {
                // the dialog's message boxes are noted and answered with their first button ("Ja" of a question), so that the test ends
                antworten.Tick += (s, e) => Application.OpenForms.Cast<Form>().Where(f => f != dialog).ToList().ForEach(f =>
                {
                    meldungen.Add((string)f.GetType().GetField("msgbox_text", privat)?.GetValue(f) ?? f.Text);
                    if (f.GetType().GetField("buttons", privat)?.GetValue(f) is Button[] knoepfe)
                        knoepfe[0].PerformClick();
                    f.Close();
                });
                antworten.Start();
                dialog.Show();
                var liste = (ArtikelListControl)feld(dialog, "artikelListControl");
                var grid = (C1FlexGrid)feld(liste, "artikelGrid");
                var seiten = (TabControl)feld(dialog, "artikelHiddenTabsTabControl");
                void Laden()
                {
                    for (var i = 0; i < 600 && (grid.Rows.Count < grid.Rows.Fixed + 2 || !liste.Enabled); i++)
                    {
                        Application.DoEvents();
                        Thread.Sleep(50);
                    }
                }
                void Oeffnen()
                {
                    Laden();
                    grid.Row = grid.Rows.Count - 1;
                    ((ToolStripItem)feld(liste, "editToolStripButton")).PerformClick();
                }
                void Zurueck()
                {
                    ((ToolStripItem)feld(dialog, "backArtikelToolStripButton")).PerformClick();
                    Laden();
                }

                Oeffnen();
                Assert.Same(feld(dialog, "editArtikelTabPage"), seiten.SelectedTab);
                Zurueck();
                Assert.Empty(meldungen);
                Assert.Same(feld(dialog, "artikelsearchTabPage"), seiten.SelectedTab);

                Oeffnen();
                var box = (TextBox)feld(feld(dialog, "editArtikelControl"), "artikelbeschreibungTextBox");
                box.Focus();
                box.Text = "Erstberatung";
                dialog.SelectNextControl(box, true, true, true, true);
                Zurueck();
                Assert.Equal(new[] { "Möchten Sie den Artikel speichern?" }, meldungen);
                Assert.Same(feld(dialog, "artikelsearchTabPage"), seiten.SelectedTab);
                using (var repository = DataFactoryRegistrar.ResolveRepository<IArtikelRepository>())
                    Assert.Equal(new[] { "10 Erstberatung" }, repository.LoadArtikelCollection(12, null).GetEnumerable().Select(a => a.DbData.Nummer + " " + a.DbData.Bezeichnung));
            }
        }

        [Fact]
        public void TheListShowsTheClientsGroupsWithTheirArticles()
        {
            if (_server == null)
                return;
            RegisterFactory();

            // two groups of client 12 with an article each, and an article of another client, saved as the article dialog saves them
            using (var repository = DataFactoryRegistrar.ResolveRepository<IArtikelRepository>())
            {
                var beratung = repository.SaveArtikelgruppe(new FakturaArtikelgruppeBase { MandantId = 12, Nummer = "1", Bezeichnung = "Beratung" });
                var buecher = repository.SaveArtikelgruppe(new FakturaArtikelgruppeBase { MandantId = 12, Nummer = "2", Bezeichnung = "Bücher" });
                repository.SaveArtikel(new EinheitArtikel(new FakturaArtikelBase { MandantId = 12, Nummer = "10", Bezeichnung = "Erstgespräch", ArtikelgruppeId = beratung.Id }));
                repository.SaveArtikel(new TextArtikel(new FakturaArtikelBase { MandantId = 12, Nummer = "20", Bezeichnung = "Steuerrecht", ArtikelgruppeId = buecher.Id }));
                repository.SaveArtikel(new TextArtikel(new FakturaArtikelBase { MandantId = 13, Nummer = "30", Bezeichnung = "Fremd" }));
            }

            using (var umgebung = new RuntimeEnvironment(new Mandant { Id = 12, Nummer = 10012 }, 1, null, null, new FakturaPrivilege { ArtikelBearbeiten = true }, Modus.Online, null))
            using (var fenster = new Form())
            using (var liste = new ArtikelListControl { Dock = DockStyle.Fill })
            using (var schliessen = new System.Windows.Forms.Timer { Interval = 200 })
            {
                // a message box shown on a failure is closed, so that the test ends
                schliessen.Tick += (s, e) => Application.OpenForms.Cast<Form>().Where(f => f != fenster).ToList().ForEach(f => f.Close());
                schliessen.Start();
                var grid = (C1FlexGrid)typeof(ArtikelListControl).GetField("artikelGrid", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(liste);
                fenster.Controls.Add(liste);
                fenster.Show();
                liste.Initialize(umgebung, (s, e) => { });
                liste.Display();
                for (var i = 0; i < 600 && !liste.Enabled; i++)
                {
                    Application.DoEvents();
                    Thread.Sleep(50);
                }

                Assert.Equal(new[] { "0 1 Beratung", "1 10 Erstgespräch", "0 2 Bücher", "1 20 Steuerrecht" },
                    Enumerable.Range(grid.Rows.Fixed, grid.Rows.Count - grid.Rows.Fixed)
                        .Select(r => grid.Rows[r].Node.Level + " " + grid.Rows[r]["Nummer"] + " " + grid.Rows[r]["Bezeichnung"]));
            }
        }

        [Fact]
        public void TheUnitMasterStoresTwoNewUnitsWithTheirOwnTextsAndShowsTheSelectedOnes()
        {
            if (_server == null)
                return;
            RegisterFactory();
            var typ = typeof(RuntimeEnvironment).Assembly.GetType("Vallalia.FakturaLib.Dialogs.MengenbezeichnungstammDialog");
            T Feld<T>(Form dialog, string name) => (T)typ.GetField(name, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(dialog);
            void Warten(Form dialog)
            {
                for (var i = 0; i < 600 && (!(Feld<BindingSource>(dialog, "bindingSource").DataSource is IList) || dialog.Cursor != Cursors.Default); i++)
                {
                    Application.DoEvents();
                    Thread.Sleep(50);
                }
            }

            // the dialog's background workers report on the window's thread, as under the program's Application.Run
            var kontext = SynchronizationContext.Current;
            SynchronizationContext.SetSynchronizationContext(new Vallalia.Tests.Scan.ScanClientTests.ThisThreadsContext());
            try
            {
                using (var umgebung = new RuntimeEnvironment(new Mandant { Id = 12, Nummer = 10012 }, 1, null, null, new FakturaPrivilege(), Modus.Online, null))
                using (var schliessen = new System.Windows.Forms.Timer { Interval = 200 })
                {
                    // a message box is closed, so that the test ends
                    schliessen.Tick += (s, e) => Application.OpenForms.Cast<Form>().Where(f => !typ.IsInstanceOfType(f)).ToList().ForEach(f => f.Close());
                    schliessen.Start();
                    using (var dialog = (Form)Activator.CreateInstance(typ, umgebung))
                    {
                        dialog.Show();
                        Warten(dialog);
                        foreach (var (bezeichnung, kurz) in new[] { ("Stunde", "Std."), ("Tag", "Tg.") })
                        {
                            Feld<ToolStripButton>(dialog, "newBezToolStripButton").PerformClick();
                            Feld<Control>(dialog, "bezExtendedTextBox").Text = bezeichnung;
                            Feld<Control>(dialog, "kurzbezExtendedTextBox").Text = kurz;
                            Feld<ToolStripButton>(dialog, "saveToolStripButton").PerformClick();
                            Warten(dialog);
                        }
                    }

                    using (var dialog = (Form)Activator.CreateInstance(typ, umgebung))
                    {
                        dialog.Show();
                        Warten(dialog);
                        var grid = Feld<C1FlexGrid>(dialog, "bezGrid");
                        Assert.Equal(new[] { "Stunde Std.", "Tag Tg." }, Enumerable.Range(grid.Rows.Fixed, grid.Rows.Count - grid.Rows.Fixed)
                            .Select(r => (FakturaMengenbezeichnung)grid.Rows[r].DataSource).Select(m => m.Bezeichnung + " " + m.Kurzbezeichnung));
                        grid.Select(grid.Rows.Count - 1, 0);
                        Assert.Equal("Tag Tg.", Feld<Control>(dialog, "bezExtendedTextBox").Text + " " + Feld<Control>(dialog, "kurzbezExtendedTextBox").Text);
                    }
                }
            }
            finally
            {
                SynchronizationContext.SetSynchronizationContext(kontext);
            }
        }

        [Fact]
        public void PricesTypedIntoTheEditorAreStoredAndTheListShowsTheOneValidToday()
        {
            if (_server == null)
                return;
            RegisterFactory();
            Artikelgruppe gruppe;
            using (var repository = DataFactoryRegistrar.ResolveRepository<IArtikelRepository>())
            {
                repository.SaveArtikelgruppe(new FakturaArtikelgruppeBase { MandantId = 12, Nummer = "1", Bezeichnung = "Beratung" });
                gruppe = repository.LoadArtikelgruppen(12).Single();
            }

            using (var umgebung = new RuntimeEnvironment(new Mandant { Id = 12, Nummer = 10012 }, 1, null, null, new FakturaPrivilege { ArtikelBearbeiten = true }, Modus.Online, null))
            using (var fenster = new Form())
            using (var editor = new EditArtikelControl())
            using (var liste = new ArtikelListControl())
            using (var schliessen = new System.Windows.Forms.Timer { Interval = 200 })
            {
                // a message box shown on a failure is closed, so that the test ends
                schliessen.Tick += (s, e) => Application.OpenForms.Cast<Form>().Where(f => f != fenster).ToList().ForEach(f => f.Close());
                schliessen.Start();
                T Feld<T>(object control, string name) => (T)control.GetType().GetField(name, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(control);
                fenster.Controls.Add(editor);
                fenster.Show();
                editor.Initialize(umgebung);
                editor.CreateNew(gruppe, ArtikelArt.Einheit);
                editor.Artikel.DbData.Nummer = "10";
                editor.Artikel.DbData.Bezeichnung = "Erstgespräch";
                // three prices typed into the price grid, the last one removed again
                var preise = Feld<C1FlexGrid>(editor, "artikelpreiseGrid");
                foreach (var (ab, betrag) in new[] { (DateTime.Today.AddDays(-1), 90m), (DateTime.Today.AddMonths(1), 120m), (DateTime.Today.AddDays(-2), 80m) })
                {
                    Feld<ToolStripButton>(editor, "addPreisToolStripButton").PerformClick();
                    preise[preise.Rows.Count - 1, "GueltigAb"] = ab;
                    preise[preise.Rows.Count - 1, "Betrag"] = betrag;
                }
                preise.Row = preise.Rows.Count - 1;
                Feld<ToolStripButton>(editor, "removePreisToolStripButton").PerformClick();
                ArtikelBase gespeichert;
                using (var repository = DataFactoryRegistrar.ResolveRepository<IArtikelRepository>())
                    gespeichert = repository.LoadArtikel(repository.SaveArtikel(editor.Artikel).DbData.Id);

                editor.Edit(gespeichert);
                Assert.Equal(new[] { DateTime.Today.AddDays(-1) + " 90", DateTime.Today.AddMonths(1) + " 120" },
                    Enumerable.Range(preise.Rows.Fixed, preise.Rows.Count - preise.Rows.Fixed).Select(r => preise[r, "GueltigAb"] + " " + ((decimal)preise[r, "Betrag"]).ToString("0")));

                fenster.Controls.Add(liste);
                liste.Initialize(umgebung, (s, e) => { });
                liste.Display();
                for (var i = 0; i < 600 && !liste.Enabled; i++)
                {
                    Application.DoEvents();
                    Thread.Sleep(50);
                }
                var artikel = Feld<C1FlexGrid>(liste, "artikelGrid");
                Assert.Equal(90m.ToString("C2"), artikel[artikel.Rows.Count - 1, "Einzelpreis"]);
            }
        }

        [Fact]
        public void PricesTypedIntoThePriceGridAreCommittedWithEnterAndTabAndDiscardedWithEscape()
        {
            if (_server == null)
                return;
            RegisterFactory();
            Artikelgruppe gruppe;
            using (var repository = DataFactoryRegistrar.ResolveRepository<IArtikelRepository>())
            {
                repository.SaveArtikelgruppe(new FakturaArtikelgruppeBase { MandantId = 12, Nummer = "1", Bezeichnung = "Beratung" });
                gruppe = repository.LoadArtikelgruppen(12).Single();
            }

            // dates are typed as a German user types them
            var kultur = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
            try
            {
                using (var umgebung = new RuntimeEnvironment(new Mandant { Id = 12, Nummer = 10012 }, 1, null, null, new FakturaPrivilege { ArtikelBearbeiten = true }, Modus.Online, null))
                using (var fenster = new Form())
                using (var editor = new EditArtikelControl { Dock = DockStyle.Fill })
                using (var schliessen = new System.Windows.Forms.Timer { Interval = 200 })
                {
                    // a message box shown on a failure is closed, so that the test ends
                    schliessen.Tick += (s, e) => Application.OpenForms.Cast<Form>().Where(f => f != fenster).ToList().ForEach(f => f.Close());
                    schliessen.Start();
                    T Feld<T>(object control, string name) => (T)control.GetType().GetField(name, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(control);
                    fenster.Controls.Add(editor);
                    fenster.Show();
                    editor.Initialize(umgebung);
                    editor.CreateNew(gruppe, ArtikelArt.Einheit);
                    editor.Artikel.DbData.Nummer = "10";
                    editor.Artikel.DbData.Bezeichnung = "Erstgespräch";
                    Feld<TabControl>(editor, "artikelTabControl").SelectedTab = Feld<TabPage>(editor, "preiseTabPage");
                    var preise = Feld<C1FlexGrid>(editor, "artikelpreiseGrid");
                    Feld<ToolStripButton>(editor, "addPreisToolStripButton").PerformClick();
                    Control Fokus(Control control) => control.Focused ? control : control.Controls.Cast<Control>().Select(Fokus).FirstOrDefault(c => c != null);
                    // keys as the message loop hands them to the focused control: Enter, Tab and Escape as key-down messages, the rest as characters
                    void Tasten(string tasten)
                    {
                        foreach (var zeichen in tasten)
                        {
                            var taste = zeichen == '\r' ? Keys.Enter : zeichen == '\t' ? Keys.Tab : zeichen == '\x1b' ? Keys.Escape : Keys.None;
                            var ziel = Fokus(fenster);
                            var nachricht = Message.Create(ziel.Handle, taste == Keys.None ? 0x102 : 0x100, (IntPtr)(taste == Keys.None ? zeichen : (int)taste), IntPtr.Zero);
                            if (!ziel.PreProcessMessage(ref nachricht))
                                typeof(Control).GetMethod("WndProc", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(ziel, new object[] { nachricht });
                            Application.DoEvents();
                        }
                    }
                    void Tippen(string spalte, string tasten)
                    {
                        preise.Focus();
                        preise.Select(preise.Rows.Count - 1, preise.Cols[spalte].Index);
                        Tasten(tasten);
                    }

                    // typing on the selected cell starts its editor; Enter and Tab commit, Escape discards
                    Tippen("Betrag", "90\r");
                    Tippen("GueltigAb", "15.06.2024\t");
                    Tippen("Betrag", "120\x1b");
                    // a date that is none is refused: the editor stays open with it until Escape
                    Tippen("GueltigAb", "31.02.2024\r");
                    Assert.Equal("31.02.2024", preise.Editor?.Text);
                    Tasten("\x1b");
                    Assert.Null(preise.Editor);

                    ArtikelBase gespeichert;
                    using (var repository = DataFactoryRegistrar.ResolveRepository<IArtikelRepository>())
                        gespeichert = repository.LoadArtikel(repository.SaveArtikel(editor.Artikel).DbData.Id);
                    editor.Edit(gespeichert);
                    Assert.Equal(new[] { new DateTime(2024, 6, 15) + " 90" },
                        Enumerable.Range(preise.Rows.Fixed, preise.Rows.Count - preise.Rows.Fixed).Select(r => preise[r, "GueltigAb"] + " " + ((decimal)preise[r, "Betrag"]).ToString("0")));
                }
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = kultur;
            }
        }
    }
}
