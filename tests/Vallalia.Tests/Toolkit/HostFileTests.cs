using System;
using System.IO;
using System.Linq;
using Vallalia.Messaging;
using Xunit;

namespace Vallalia.Tests.Toolkit
{
    public class HostFileTests
    {
        [Fact]
        public void ActiveHostsAreReadFromTheHostsFolderAndBrokenFilesRemoved()
        {
            var root = Path.Combine(Path.GetTempPath(), "vallalia-hosts-" + Guid.NewGuid());
            // The central data folder's name ends in \winhmd\daten (one name on this file system).
            var dataDir = Path.Combine(root, "x\\winhmd\\daten");
            var hosts = Path.Combine(dataDir, "Hosts");
            Directory.CreateDirectory(hosts);
            try
            {
                File.WriteAllText(Path.Combine(hosts, "10.0.0.7_4711.1234"), "PC07\r\nmeier\r\nFibu\r\n");
                File.WriteAllText(Path.Combine(hosts, "10.0.0.8_4712.99"), "PC08\r\nnur zwei Zeilen\r\n");
                File.WriteAllText(Path.Combine(hosts, "kein-host.txt"), "PC09\r\nx\r\ny\r\n");

                var host = Assert.Single(HostFile.GetHosts(dataDir).ToList());
                Assert.Equal("tcp://10.0.0.7:4711", host.Url);
                Assert.Equal(1234, host.ProcessId);
                Assert.Equal("PC07", host.MachineName);
                Assert.Equal("meier", host.UserName);
                Assert.Equal("Fibu", host.Name);
                Assert.Equal(new[] { "10.0.0.7_4711.1234" }, Directory.GetFiles(hosts).Select(Path.GetFileName).ToArray());

                Assert.Throws<ArgumentException>(() => HostFile.GetHosts(root).ToList());
            }
            finally
            {
                Directory.Delete(root, true);
            }
        }
    }
}
