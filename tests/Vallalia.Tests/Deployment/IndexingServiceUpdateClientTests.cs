using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using System.Threading.Tasks;
using Vallalia.Config;
using Vallalia.Deployment;
using Vallalia.IO;
using Vallalia.Kanzlei;
using Xunit;

namespace Vallalia.Tests.Deployment
{
    public class IndexingServiceUpdateClientTests
    {
        /// <summary>
        /// The manager endpoint of an indexing service of an older version, which updates itself when asked.
        /// </summary>
        [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, IncludeExceptionDetailInFaults = true)]
        private sealed class AlterDienst : IIndexingServiceManager
        {
            internal readonly List<string> Log = new List<string>();
            private Version version = new Version(1, 0, 5, 0);

            public Version GetServiceVersion() => version;

            public bool StartUpdate(Guid firmaKennung, string winhmdRootUnc, out string error)
            {
                Log.Add("StartUpdate " + winhmdRootUnc);
                version = IndexingServiceClient.ServiceLibVersion;
                error = null;
                return true;
            }

            public bool GetLastUpdateResult(out bool rebootNeeded, out string error)
            {
                Log.Add("GetLastUpdateResult");
                rebootNeeded = true;
                error = null;
                return true;
            }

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
            public string GetPlainText(byte[] content, string extension) => throw new NotSupportedException();
            public Stream GetProtocol() => throw new NotSupportedException();
            public Stream GetStatistics(bool includeDocStatistics) => throw new NotSupportedException();
            public bool HasFilterForExtension(string extension) => throw new NotSupportedException();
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
        public async Task AnOlderServiceIsUpdatedAndTheReconnectedServiceReportsTheRebootAndThenNeedsNoUpdate()
        {
            int port;
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();

            var dienst = new AlterDienst();
            var address = IndexingServiceClient.GetServiceUri("127.0.0.1", port);
            var host = new ServiceHost(dienst, address);
            host.AddServiceEndpoint(typeof(IIndexingServiceManager), IndexingServiceClient.CreateClientBinding(), address);
            host.Open();
            try
            {
                var client = new UpdateClient("127.0.0.1", port);
                var (success, reboot) = await client.PerformUpdate(Guid.NewGuid(), @"\\server\vallalia");
                Assert.True(success);
                Assert.True(reboot);
                Assert.Equal(new[] { @"StartUpdate \\server\vallalia", "GetLastUpdateResult" }, dienst.Log);

                Assert.Equal((false, false), await new UpdateClient("127.0.0.1", port).PerformUpdate());
            }
            finally
            {
                host.Abort();
            }
        }
    }
}
