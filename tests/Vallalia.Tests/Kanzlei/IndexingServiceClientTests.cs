using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using System.ServiceModel.Description;
using System.Text;
using Vallalia.Config;
using Vallalia.IO;
using Vallalia.Kanzlei;
using Xunit;
using Path = System.IO.Path;

namespace Vallalia.Tests.Kanzlei
{
    /// <summary>
    /// The text extraction of IndexingServiceComClient.ProcessFile: the client built from the vallalia.cfg asks the
    /// service's manager endpoint whether it has a filter and for the plain text.
    /// </summary>
    public class IndexingServiceClientTests
    {
        [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, IncludeExceptionDetailInFaults = true)]
        private sealed class TextDienst : IIndexingServiceManager
        {
            public bool HasFilterForExtension(string extension) => extension == ".txt";
            public string GetPlainText(byte[] content, string extension) => Encoding.UTF8.GetString(content).Trim();

            public Version GetServiceVersion() => throw new NotSupportedException();
            public bool StartUpdate(Guid firmaKennung, string winhmdRootUnc, out string error) => throw new NotSupportedException();
            public bool GetLastUpdateResult(out bool rebootNeeded, out string error) => throw new NotSupportedException();
            public void CheckMappings(ref DriveMappingCollection mappings) => throw new NotSupportedException();
            public void RestartService(string adminPassHash) => throw new NotSupportedException();
            public void LoadStammInfo(ref VallaliaInstallConfig installConfig, out int? mandantCount, out int? bereichCount, out bool? pbExists) => throw new NotSupportedException();
            public Stream GetConfig() => throw new NotSupportedException();
            public Stream GetConfigStatus() => throw new NotSupportedException();
            public Stream GetDatabaseStatistics(string host, int port, string database) => throw new NotSupportedException();
            public Stream GetDocTypes() => throw new NotSupportedException();
            public Stream GetFileInfo(string fileName, Guid fileUUID) => throw new NotSupportedException();
            public Stream GetFilter() => throw new NotSupportedException();
            public Stream GetFilterStat() => throw new NotSupportedException();
            public string[] GetIndexableExtensions() => throw new NotSupportedException();
            public Stream GetProtocol() => throw new NotSupportedException();
            public Stream GetStatistics(bool includeDocStatistics) => throw new NotSupportedException();
            public Stream SaveConfig(IndexingServiceConfig config, string adminPassHash) => throw new NotSupportedException();
            public Stream CheckConfig(IndexingServiceConfig config) => throw new NotSupportedException();
            public Stream GetMdbInfos() => throw new NotSupportedException();
            public Stream GetFailedDocuments(PSQLDatabaseKey database, MdbInfo mdbInfo) => throw new NotSupportedException();
            public void StartIndexing(string host, int port, string database, long documentId) => throw new NotSupportedException();
            public int ChangeShareName(PSQLDatabaseKey database, string oldName, string newName, string adminPassHash) => throw new NotSupportedException();
            public void RemoveIndexedDocs(Stream filterInfos) => throw new NotSupportedException();
            public void StopAllWorker(string comment) => throw new NotSupportedException();
            public void StartAllWorker(string comment) => throw new NotSupportedException();
        }

        [Fact]
        public void TheConfiguredServiceExtractsTheTextOfAFileItHasAFilterFor()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();

            var root = Path.Combine(Path.GetTempPath(), "vallalia-idx-" + Guid.NewGuid());
            var programm = Path.Combine(root, "winhmd", "programm");
            Directory.CreateDirectory(programm);
            var file = Path.Combine(programm, "vallalia.cfg");
            File.WriteAllText(file, "[Einstellungen]\r\n");
            var cfg = new VallaliaCfg(file, true) { DocIndexingServer = "127.0.0.1", DocIndexingServicePort = port };
            Assert.True(cfg.DocIndexingConfigured);

            var address = IndexingServiceClient.GetServiceUri("127.0.0.1", port);
            var host = new ServiceHost(new TextDienst(), address);
            host.AddServiceEndpoint(typeof(IIndexingServiceManager), IndexingServiceClient.CreateClientBinding(), address);
            // Each call opens a session of its own. Mono's net.tcp listener can lose a connection that comes in while the
            // previous session's socket is closed but that session is still listed; with one session at a time it accepts
            // the next connection only once the previous session is gone.
            host.Description.Behaviors.Add(new ServiceThrottlingBehavior { MaxConcurrentSessions = 1 });
            host.Open();
            try
            {
                var client = new IndexingServiceClient(cfg);
                Assert.False(client.HasFilterForExtension(".pdf"));
                Assert.True(client.HasFilterForExtension(".txt"));
                Assert.Equal("Rechnung 4711 über 1.234,56 EUR", client.GetPlainText(Encoding.UTF8.GetBytes(" Rechnung 4711 über 1.234,56 EUR\r\n"), ".txt"));
            }
            finally
            {
                host.Abort();
                Directory.Delete(root, true);
            }
        }
    }
}
