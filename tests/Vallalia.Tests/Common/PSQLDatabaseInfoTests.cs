using System;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using Vallalia.Config;
using Vallalia.ServiceProcess;
using Xunit;

namespace Vallalia.Tests.Common
{
    public class PSQLDatabaseInfoTests
    {
        // Die vallalia.cfg muss nicht vorhanden sein; ihr Ort bestimmt das winhmd-Verzeichnis.
        private static VallaliaInstallConfig Install(string root, string winhmd)
        {
            return new VallaliaInstallConfig(Path.Combine(root, winhmd, "programm", "vallalia.cfg"));
        }

        [Fact]
        public void TheSnapshotArrivesWithItsCountersAndInstalls()
        {
            var root = Path.Combine(Path.GetTempPath(), "vallalia-psql-" + Guid.NewGuid());
            var config = Install(root, "winhmd");
            config.ProcessPostbuchAtt = false;
            var sent = new PSQLDatabaseInfo(new PSQLInstanceInfo("dbhost", 5433), "kanzlei")
            {
                Status = InstanceWorkerStatus.Running | InstanceWorkerStatus.Warnings,
                IndexedDocCount = 4711,
                AverageDocSize = 1234.5m
            };
            sent.AddInstallInfo(config, null, null).Mandanten.IndexedAttachmentCount = 17;

            PSQLDatabaseInfo received;
            var formatter = new BinaryFormatter();
            using (var stream = new MemoryStream())
            {
                formatter.Serialize(stream, sent);
                stream.Position = 0;
                received = (PSQLDatabaseInfo)formatter.Deserialize(stream);
            }

            Assert.Equal("dbhost", received.Instance.Host);
            Assert.Equal(sent.Status, received.Status);
            Assert.Equal(4711, received.IndexedDocCount);
            Assert.Equal(1234.5m, received.AverageDocSize);
            var install = Assert.Single(received.InstallInfos);
            Assert.Equal(config.WinhmdDirectory, install.WinhmdDirectory);
            Assert.Equal(17, install.Mandanten.IndexedAttachmentCount);
            Assert.Null(install.Postbuch);
        }

        [Fact]
        public void CopyToPairsInstallsByDirectoryIgnoringCaseAndReportsOnesWithoutPartner()
        {
            var root = Path.Combine(Path.GetTempPath(), "vallalia-psql-" + Guid.NewGuid());
            var instance = new PSQLInstanceInfo("dbhost", 5433);
            var source = new PSQLDatabaseInfo(instance, "kanzlei") { IndexedDocCount = 4711 };
            source.AddInstallInfo(Install(root, "winhmd"), null, null).Vorgangsbereiche.FailedAttachmentCount = 3;
            var destination = new PSQLDatabaseInfo(instance, "kanzlei");
            destination.AddInstallInfo(Install(root, "WINHMD"), null, null);
            destination.AddInstallInfo(Install(Path.Combine(root, "andere"), "winhmd"), null, null);

            Assert.False(source.CopyTo(destination));

            Assert.Equal(4711, destination.IndexedDocCount);
            Assert.Equal(3, destination.InstallInfos.First().Vorgangsbereiche.FailedAttachmentCount);
        }
    }
}
