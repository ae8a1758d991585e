using System;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using DrariRia;
using Npgsql;
using Vallalia.Data;
using Vallalia.Data.Online.WebDocument;
using Vallalia.Lizenzen;
using Vallalia.Rechnungswesen;
using Vallalia.Stubs.OnlineServer;
using Vallalia.Web;
using Xunit;

namespace Vallalia.Tests.Online
{
    /// <summary>
    /// The booking window's start as BuchungForm.OnShown runs it (068 BuchungManagement over FibuClientService) against
    /// the online stand-in: its licence check refuses; behind it a posting saved as the mask saves it
    /// (BuchungMaskeManagement.SaveBuchung) is numbered by the project's booking manager and shows on its account.
    /// </summary>
    public sealed class BuchungOnlineTests : IDisposable
    {
        private readonly OnlineServerDatabase _database = new OnlineServerDatabase();
        private readonly OnlineServer _server;
        private readonly X509Certificate2 _certificate;
        private readonly long _jahrId;

        public BuchungOnlineTests()
        {
            if (_database.ConnectionString == null)
                return;
            _certificate = OnlineServer.CreateCertificate("127.0.0.1");
            _server = new OnlineServer(_certificate, _database.ConnectionString);
            _server.AddAccount(4711, "anna", "geheim");
            _server.AddMandant(12, 10012, "Bäckerei Korn");
            _server.AddPrivileges(4711, "anna", 12, "StartFibu", "FibuErfassen");
            var db = new NpgsqlConnectionStringBuilder(_database.ConnectionString);
            using (var con = new VallaliaDbConnection(db.Host, db.Port, db.Username, db.Password ?? "", db.Database))
            using (var pool = new ManagerPool("W:", con))
            {
                var jahr = new Wirtschaftsjahr { MandantId = 12, Beginndatum = new DateTime(2026, 1, 1), Endedatum = new DateTime(2026, 12, 31) };
                pool.GetManager<WirtschaftsjahrManager>().InsertNew(jahr);
                _jahrId = jahr.Id;
                pool.GetManager<MandantFibuAktivManager>().InsertNew(new MandantFibuAktiv { MandantId = 12, WirtschaftsjahrNiedrigstId = jahr.Id, WirtschaftsjahrHoechstId = jahr.Id });
            }
            _server.Start();
        }

        public void Dispose()
        {
            _server?.Dispose();
            _database.Dispose();
        }

        [Fact]
        public void PostingSavedBehindTheLicenceCheckShowsOnItsAccount()
        {
            if (_server == null)
                return;
            var environment = new AspEnvironment(4711, "anna", "geheim", _server.Port, _certificate.GetCertHashString(), "127.0.0.1");
            using (var fibu = FibuClientService.Create(environment))
            using (var opos = OposClientService.Create(environment))
            using (var documents = new DocumentClient(environment))
            {
                Assert.True(fibu.LoadMandantPrivileges(12).StartFibu);
                Assert.True(fibu.LoadMandantAndWirtschaftsjahre(12, out var mandant, out var jahre));
                var management = new BuchungManagement(fibu, opos, documents, mandant, jahre.Single(), (status, buchung) => { });
                Assert.True(management.IsFibuMaskeAktiv);
                Assert.NotEqual(LicenseCheckResult.Lizensiert, fibu.CheckLicenceNewErfassung(12, new DateTime(2026, 3, 2)));

                var gespeichert = fibu.SaveBuchung(management.ActiveFirmaId, new BuchungBilanz
                {
                    MandantId = 12, WirtschaftsjahrId = _jahrId, Typ = BuchungBilanzTypen.Finanzbuchhaltung, BetragTyp = BuchungswertKennzeichen.JVZ,
                    KontoId = 1200, GKontoId = 8400, Belegdatum = new DateTime(2026, 3, 2), Betrag = 119m, SollHaben = SollHabenKennzeichen.Soll, Belegnummer = "R-17"
                });
                Assert.NotEqual(0, gespeichert.Id);
                Assert.Equal(1, gespeichert.Nummer);

                var zeilen = fibu.LoadBuchungenSeparat(12, jahre.Single().Beginndatum, jahre.Single().Endedatum, BuchungBilanzTypen.Finanzbuchhaltung,
                    new BuchungswertKennzeichen[0], new long[] { 1200 }, false, false);
                Assert.Equal("R-17", Assert.Single(zeilen[1200]).Belegnummer);
            }
        }
    }
}
