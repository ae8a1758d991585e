using System;
using System.Security.Cryptography.X509Certificates;
using Vallalia.Applications;
using Vallalia.Data.Online;
using Vallalia.Data.Online.Repositories;
using Vallalia.Security;
using Vallalia.Stubs.OnlineServer;
using Vallalia.Web;
using Xunit;

namespace Vallalia.Tests.Online
{
    /// <summary>
    /// 047 SecurityRepository asks a client right through the Fibu service: the online stand-in grants what the account's
    /// rights for the client name and refuses the rest.
    /// </summary>
    public sealed class SecurityRepositoryOnlineTests : IDisposable
    {
        private readonly OnlineServerDatabase _database = new OnlineServerDatabase();
        private readonly OnlineServer _server;
        private readonly X509Certificate2 _certificate;

        public SecurityRepositoryOnlineTests()
        {
            if (_database.ConnectionString == null)
                return;
            _certificate = OnlineServer.CreateCertificate("127.0.0.1");
            _server = new OnlineServer(_certificate, _database.ConnectionString);
            _server.AddAccount(4711, "anna", "geheim");
            _server.AddPrivileges(4711, "anna", 12, "StartFibu");
            _server.Start();
        }

        public void Dispose()
        {
            _server?.Dispose();
            _database.Dispose();
        }

        [Fact]
        public void ClientRightIsGrantedOnlyWhereTheAccountHoldsIt()
        {
            if (_server == null)
                return;
            var environment = new AspEnvironment(4711, "anna", "geheim", _server.Port, _certificate.GetCertHashString(), "127.0.0.1");
            using (var factory = new OnlineDataFactory(DefaultApplicationModel.Register(ApplicationScenario.Online), environment))
            using (var repository = new SecurityRepository(factory))
            {
                Assert.True(repository.CheckPermission(MandantPrivilege.StartFibu, 12));
                Assert.False(repository.CheckPermission(MandantPrivilege.FibuErfassen, 12));
                Assert.False(repository.CheckPermission(MandantPrivilege.StartFibu, 13));
            }
        }
    }
}
