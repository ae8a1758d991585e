using System;
using System.ComponentModel;
using System.Net;
using Vallalia.Config;
using Xunit;

namespace Vallalia.Tests.Common
{
    public class IndexingServiceConfigTests
    {
        [Fact]
        public void ErrorListsWhatTheAdminMustStillEnter()
        {
            var config = new IndexingServiceConfig { AllowRemoteAdmin = true };

            string error = config.Error;

            Assert.Contains("Keine Installationen angegeben.", error);
            Assert.Contains("Kein Arbeitsverzeichnis hinterlegt.", error);
            Assert.Contains("nur in Verbindung mit einem Kennwort", error);
            Assert.DoesNotContain("TCP-Portnummer", error);
        }

        [Fact]
        public void ServicePortIsValidUpTo65535()
        {
            var config = new IndexingServiceConfig { ServicePort = 65535 };
            Assert.Equal(string.Empty, ((IDataErrorInfo)config)["ServicePort"]);

            config.ServicePort = 65536;
            Assert.NotEqual(string.Empty, ((IDataErrorInfo)config)["ServicePort"]);
        }

        [Fact]
        public void AProxyGivenAsHostAndPortIsReachedOverHttp()
        {
            var config = new IndexingServiceConfig();
            config.ProxySettings.Active = true;
            config.ProxySettings.Address = "proxy.kanzlei.local:3128";

            var proxy = ((IWebProxy)config.ProxySettings).GetProxy(new Uri("http://update.example/"));

            Assert.Equal("http", proxy.Scheme);
            Assert.Equal("proxy.kanzlei.local", proxy.Host);
            Assert.Equal(3128, proxy.Port);
        }
    }
}
