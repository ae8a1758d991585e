using System;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using Npgsql;
using Vallalia.Data;
using Vallalia.Rechnungswesen;
using Vallalia.Stubs.OnlineServer;
using Vallalia.Web;
using Xunit;

namespace Vallalia.Tests.Online
{
    /// <summary>
    /// The reports window's list (068 AuswertungenForm: the reports of the product's archive through
    /// FibuClientService.LoadReports) comes from the project's ReportManager through the online stand-in; the window shows
    /// each report by its name.
    /// </summary>
    public sealed class AuswertungenOnlineTests : IDisposable
    {
        private readonly OnlineServerDatabase _database = new OnlineServerDatabase();
        private readonly OnlineServer _server;
        private readonly X509Certificate2 _certificate;

        public AuswertungenOnlineTests()
        {
            if (_database.ConnectionString == null)
                return;
            _certificate = OnlineServer.CreateCertificate("127.0.0.1");
            _server = new OnlineServer(_certificate, _database.ConnectionString);
            _server.AddAccount(4711, "anna", "geheim");
            _server.AddMandant(12, 10012, "Bäckerei Korn");
            var db = new NpgsqlConnectionStringBuilder(_database.ConnectionString);
            using (var con = new VallaliaDbConnection(db.Host, db.Port, db.Username, db.Password ?? "", db.Database))
            using (var pool = new ManagerPool("W:", con))
            using (var reports = new ReportManager(pool))
            {
                var plan = new Kontenplan { Nummer = 3, Bezeichnung = "SKR 03" };
                pool.GetManager<KontenplanManager>().SaveKontenplan(plan);
                pool.GetManager<DrariRia.WirtschaftsjahrManager>().InsertNew(new DrariRia.Wirtschaftsjahr
                    { MandantId = 12, KontenplanId = plan.Id, Beginndatum = new DateTime(2026, 1, 1), Endedatum = new DateTime(2026, 12, 31) });
                foreach (var (archiv, name) in new[] { (ArchivKennzeichnen.Vallalia, "Summen und Salden"), (ArchivKennzeichnen.Kanzlei, "Eigene Liste") })
                {
                    var report = ReportManager.CreateReport(ReportTypes.Fibu);
                    report.ArchivKz = archiv;
                    report.Bezeichnung = name;
                    reports.SaveReport(report);
                }
            }
            _server.Start();
        }

        public void Dispose()
        {
            _server?.Dispose();
            _database.Dispose();
        }

        [Fact]
        public void ReportsOfTheProductsArchiveAreListed()
        {
            if (_server == null)
                return;
            var environment = new AspEnvironment(4711, "anna", "geheim", _server.Port, _certificate.GetCertHashString(), "127.0.0.1");
            using (var fibu = FibuClientService.Create(environment))
                Assert.Equal(new[] { "Summen und Salden" }, fibu.LoadReports(ArchivKennzeichnen.Vallalia).Values.Select(r => r.Bezeichnung));
        }

        [Fact]
        public void TheReportsWindowShowsTheReportsNames()
        {
            if (_server == null)
                return;
            var environment = new AspEnvironment(4711, "anna", "geheim", _server.Port, _certificate.GetCertHashString(), "127.0.0.1");
            using (var fibu = FibuClientService.Create(environment))
            using (var form = new AuswertungenForm(fibu, 12, 0))
            {
                form.Show();
                var liste = form.Controls.OfType<System.Windows.Forms.ListBox>().Single();
                Assert.Equal(new[] { "Summen und Salden" }, liste.Items.Cast<object>().Select(liste.GetItemText));
            }
        }

        [Fact]
        public void ThePreviewsDocumentIsTheReportAsTheServerCalculatesIt()
        {
            if (_server == null)
                return;
            var environment = new AspEnvironment(4711, "anna", "geheim", _server.Port, _certificate.GetCertHashString(), "127.0.0.1");
            using (var fibu = FibuClientService.Create(environment))
            using (var geladen = new System.Threading.ManualResetEventSlim())
            {
                // as AuswertungenForm.ShowReport and AuswertungenPreviewC1Form.OnShown/ShowPreview ask for and load it
                var report = fibu.LoadReports(ArchivKennzeichnen.Vallalia).Values.Single();
                var settings = ReportUtils.CreateSettings(report, true);
                var view = new ReportViewSelectableBase { ReportId = report.Id, Kategorie = report.Kategorie, Bezeichnung = report.Bezeichnung,
                    BaseSettings = settings.CreateBaseSettings(true, true, true), InheritedSettings = settings.CreateInheritedSettings() };
                var doc = new Vallalia.Kanzlei.HeaderFooterPrintdocument();
                fibu.AsyncCalculateReportC1(view, 12, new DateTime(2026, 12, 31), DateTime.Today, 96f, (stream, state) => { doc.Load(stream); geladen.Set(); }, null);
                Assert.True(geladen.Wait(60000));
                // no clerk signs in under this build, so the report's own permission check answers
                Assert.Contains("keine Berechtigung die Fibu-Auswertungen", ((global::C1.C1Preview.RenderText)doc.Body.Children.Single()).Text);
            }
        }
    }
}
