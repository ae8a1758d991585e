using System;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using Vallalia.Applications;
using Vallalia.Data;
using Vallalia.Data.Online;
using Vallalia.Data.Online.Repositories;
using Vallalia.Data.Repositories;
using Vallalia.Environments.Builders.Online;
using Vallalia.Stubs.OnlineServer;
using Vallalia.Web;
using Xunit;

namespace Vallalia.Tests.Online
{
    /// <summary>
    /// The online data factory as the bookkeeping start registers it (ConfigureOnlineDataFactory), its repositories
    /// talking to the online server stand-in over HTTPS with the environment's pinned certificate and credentials.
    /// </summary>
    public class OnlineDataFactoryTests : IDisposable
    {
        private readonly OnlineServer _server;
        private readonly X509Certificate2 _certificate;
        private readonly OnlineServerDatabase _database = new OnlineServerDatabase();

        public OnlineDataFactoryTests()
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
            _server?.Dispose();
            _database.Dispose();
        }

        private AspEnvironment Environment(string password) =>
            new AspEnvironment(4711, "anna", password, _server.Port, _certificate.GetCertHashString(), "127.0.0.1");

        [Fact]
        public void SettingsAndLocksGoThroughTheOnlineServer()
        {
            if (_server == null)
                return;
            // The start registers the factory once per process, as the program does.
            var configuration = new VallaliaOnlineBuilderConfiguration { IgnoreUiConfigurations = true };
            var context = new VallaliaOnlineApplicationBuilderContext(configuration, Environment("geheim"));
            new VallaliaOnlineApplicationBuilder(configuration, context).ConfigureOnlineDataFactory(context);
            var factory = DataFactoryRegistrar.GetDataFactory(DataAccessType.Online);
            Assert.IsType<OnlineDataFactory>(factory);
            factory.AddRepository(typeof(IConfigRepository), typeof(ConfigRepository));
            factory.AddRepository(typeof(IOsToolsRepository), typeof(OsToolsRepository));
            using (var config = factory.ResolveRepository<IConfigRepository>())
            {
                Assert.True(config.Read(12L, "Fibu", "Maske", "Kompakt", true));
                config.Write(12L, "Fibu", "Maske", "Kompakt", false);
                Assert.False(config.Read(12L, "Fibu", "Maske", "Kompakt", true));
                Assert.True(config.Read(13L, "Fibu", "Maske", "Kompakt", true));
                Assert.Throws<NotImplementedException>(() => config.Read(12L, "Fibu", "Maske", "Breite", 5));
            }

            // The start then opens the online session (068 Program): registered on the server, destroyed at the end.
            var session = OnlineSession.Register();
            Assert.True(SpinWait.SpinUntil(() => _server.Sessions.Contains(session.SessionId), TimeSpan.FromSeconds(20)));
            OnlineSession.Destroy();
            Assert.True(SpinWait.SpinUntil(() => !_server.Sessions.Contains(session.SessionId), TimeSpan.FromSeconds(20)));

            _server.AddAccount(4711, "bernd", "auch");
            using (var tools = factory.ResolveRepository<IOsToolsRepository>())
            using (var held = tools.GetLock(@"\\kanzlei\fibu\0012.mdb", "Fibu"))
            using (var other = new OnlineDataFactory(factory.ApplicationModel, new AspEnvironment(4711, "bernd", "auch", _server.Port, _certificate.GetCertHashString(), "127.0.0.1")))
            using (var otherTools = new OsToolsRepository(other))
            {
                Assert.True(held.IsLocked);
                var refused = otherTools.GetLock(@"\\kanzlei\fibu\0012.mdb", "Kasse");
                Assert.False(refused.IsLocked);
                Assert.Contains("anna", refused.LockedText);
            }

            // An account's locks end with its logout.
            using (var other = new OnlineDataFactory(factory.ApplicationModel, new AspEnvironment(4711, "bernd", "auch", _server.Port, _certificate.GetCertHashString(), "127.0.0.1")))
                Assert.True(new OsToolsRepository(other).GetLock(@"\\kanzlei\fibu\0013.mdb", "Kasse").IsLocked);
            using (var tools = factory.ResolveRepository<IOsToolsRepository>())
                Assert.True(tools.GetLock(@"\\kanzlei\fibu\0013.mdb", "Fibu").IsLocked);
        }

        [Fact]
        public void WrongPasswordIsRefused()
        {
            if (_server == null)
                return;
            using (var factory = new OnlineDataFactory(DefaultApplicationModel.Register(ApplicationScenario.Online), Environment("falsch")))
            using (var config = new ConfigRepository(factory))
                Assert.Contains("401", Assert.ThrowsAny<Exception>(() => config.Read(12L, "Fibu", "Maske", "Kompakt", true)).Message);
        }
    }
}
