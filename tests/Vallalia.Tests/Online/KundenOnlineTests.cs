using System;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using DrariRia;
using Npgsql;
using Vallalia.Applications;
using Vallalia.Data;
using Vallalia.Data.Faktura.Models;
using Vallalia.Data.Faktura.Online.Repositories;
using Vallalia.Data.Faktura.Repositories;
using Vallalia.Data.Online;
using Vallalia.FakturaLib;
using Vallalia.FakturaLib.Controls;
using Vallalia.FakturaLib.Dialogs;
using Vallalia.Rechnungswesen;
using Vallalia.Stubs.OnlineServer;
using Vallalia.Web;
using Xunit;

namespace Vallalia.Tests.Online
{
    /// <summary>
    /// 062's customer list (KundenListControl) and customer editor (EditKundeDialog) resolve 045 IKundenRepository from the
    /// registered online data factory: 046 KundenRepository loads the client's debtors and saves an edited customer through
    /// the online stand-in.
    /// </summary>
    public sealed class KundenOnlineTests : IDisposable
    {
        private readonly OnlineServerDatabase _database = new OnlineServerDatabase();
        private readonly OnlineServer _server;
        private readonly X509Certificate2 _certificate;
        private bool _registered;

        public KundenOnlineTests()
        {
            if (_database.ConnectionString == null)
                return;
            _certificate = OnlineServer.CreateCertificate("127.0.0.1");
            _server = new OnlineServer(_certificate, _database.ConnectionString);
            _server.AddAccount(4711, "anna", "geheim");
            var db = new NpgsqlConnectionStringBuilder(_database.ConnectionString);
            using (var pool = new ManagerPool("W:", new VallaliaDbConnection(db.Host, db.Port, db.Username, db.Password ?? "", db.Database)))
            {
                // two debtors of client 12 with their persons, as the person and account editors save them
                foreach (var (nummer, vorname, name) in new[] { ("10000", "Anna", "Korn"), ("10001", "Otto", "Berg") })
                {
                    var person = new NatuerlichePerson();
                    (person.Daten.Eigenschaft.Vorname1, person.Daten.Eigenschaft.Name1) = (vorname, name);
                    pool.GetManager<PersonManager>().SavePerson(person);
                    var debitor = new Debitor { Nummer = nummer, Kundennummer = nummer, MandantId = 12 };
                    var daten = debitor.AddDaten(DateTime.MinValue);
                    (daten.BezeichnungFibu, daten.PersonId) = (name, person.Id);
                    pool.GetManager<PersonenkontenManager>().SavePersonenkonto(debitor);
                }
            }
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

        [Fact]
        public void TheEditorSavesTheChangedNameToTheListsRow()
        {
            if (_server == null)
                return;
            // the online data factory as the program registers it (once per process), with 046's repository added as the
            // signature check finds none by itself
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
            factory.AddRepository(typeof(IKundenRepository), typeof(KundenRepository));

            using (var umgebung = new RuntimeEnvironment(new Mandant { Id = 12, Nummer = 10012 }, 1, null, null, new FakturaPrivilege { ArtikelBearbeiten = true }, Modus.Online, null))
            using (var fenster = new Form())
            using (var liste = new KundenListControl { Dock = DockStyle.Fill })
            using (var schliessen = new System.Windows.Forms.Timer { Interval = 200 })
            {
                // a message box shown on a failure is closed, so that the test ends
                schliessen.Tick += (s, e) => Application.OpenForms.Cast<Form>().Where(f => f != fenster).ToList().ForEach(f => f.Close());
                schliessen.Start();
                var grid = (C1FlexGrid)typeof(KundenListControl).GetField("kundenGrid", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(liste);
                // the invoicing window's part: it opens the editor on the customer to edit and hands the saved one back to the list
                liste.EditKunde += (s, e) =>
                {
                    using (var editor = new EditKundeDialog(umgebung, e.Kunde))
                    {
                        var person = (NatuerlichePerson)editor.Controls.OfType<PropertyGrid>().Single().SelectedObject;
                        person.Daten.Eigenschaft.Name1 = "Bergmann";
                        person.AddKontakte(new Kontakt { Art = Kontaktarten.Telefon, Nummer = "0431 987" }, DateTime.MinValue, DateTime.MaxValue);
                        editor.Show(fenster);
                        editor.AcceptButton.PerformClick();
                        if (editor.DialogResult == DialogResult.OK)
                            liste.SetNewKundenreference(editor.Kunde);
                    }
                };
                fenster.Controls.Add(liste);
                fenster.Show();
                liste.Initialize(umgebung, (s, e) => { });
                Func<string[]> namen = () => Enumerable.Range(grid.Rows.Fixed, grid.Rows.Count - grid.Rows.Fixed).Select(r => grid.Rows[r]["KdNr"] + " " + grid.Rows[r]["Name"]).ToArray();

                Anzeigen(liste);
                Assert.Equal(new[] { "10000 Anna Korn", "10001 Otto Berg" }, namen());
                grid.Select(grid.Rows.Fixed + 1, 0, true);
                liste.Controls.OfType<ToolStrip>().Single().Items["editToolStripButton"].PerformClick();
                Assert.Equal(new[] { "10000 Anna Korn", "10001 Otto Bergmann" }, namen());

                Anzeigen(liste);
                Assert.Equal(new[] { "10000 Anna Korn", "10001 Otto Bergmann" }, namen());
                Assert.Equal(new[] { "0431 987" }, ((Kunde)grid.Rows[grid.Rows.Fixed + 1].UserData).PersonDbData.Kontakte
                    .Cast<StichtagZuordnung<Kontakt>>().Select(k => k.Eigenschaft.Nummer));
            }
        }

        [Fact]
        public void ASearchSelectsTheFirstMatchingCustomer()
        {
            if (_server == null)
                return;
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
            factory.AddRepository(typeof(IKundenRepository), typeof(KundenRepository));

            using (var umgebung = new RuntimeEnvironment(new Mandant { Id = 12, Nummer = 10012 }, 1, null, null, new FakturaPrivilege(), Modus.Online, null))
            using (var fenster = new Form())
            using (var liste = new KundenListControl { Dock = DockStyle.Fill })
            {
                fenster.Controls.Add(liste);
                fenster.Show();
                liste.Initialize(umgebung, (s, e) => { });
                Anzeigen(liste);

                // the user types "Berg" into the search box; the search runs once typing pauses
                var suche = (Vallalia.Common.Controls.SearchPanel)typeof(KundenListControl).GetField("searchPanel", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(liste);
                suche.Text = "Berg";
                for (var i = 0; i < 40 && liste.SelectedKunde?.Kundennummer != "10001"; i++)
                {
                    Application.DoEvents();
                    Thread.Sleep(50);
                }

                Assert.Equal("10001", liste.SelectedKunde?.Kundennummer);
            }
        }

        /// <summary>Shows the list and waits until it has loaded (at most half a minute).</summary>
        private static void Anzeigen(KundenListControl liste)
        {
            // the list's background worker reports on the window's thread, as under the program's Application.Run
            SynchronizationContext.SetSynchronizationContext(new Vallalia.Tests.Scan.ScanClientTests.ThisThreadsContext());
            liste.Display();
            for (var i = 0; i < 600 && !liste.Enabled; i++)
            {
                Application.DoEvents();
                Thread.Sleep(50);
            }
            Assert.True(liste.Enabled);
        }
    }
}
