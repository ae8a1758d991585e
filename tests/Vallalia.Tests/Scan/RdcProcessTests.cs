using System;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using Vallalia.Kanzlei.Scan;
using Vallalia.Kanzlei.Scan.Portal.Connection;
using Xunit;

namespace Vallalia.Tests.Scan
{
    /// <summary>
    /// The RDP file a remote desktop session starts mstsc with (RdcProcess writes it before the relay is asked for):
    /// a new file, and one an earlier version wrote, let mstsc warn when the server's identity cannot be verified.
    /// </summary>
    public class RdcProcessTests
    {
        [Fact]
        public void TheRdpFileWarnsWhenTheServerCannotBeVerified()
        {
            var folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "vallalia-rdp-" + Guid.NewGuid().ToString("N"))).FullName;
            try
            {
                const BindingFlags flags = BindingFlags.Instance | BindingFlags.NonPublic;
                var ts = new TerminalServer("Kanzlei Müller", "ts1.kanzlei.de", "10.0.0.5", "Windows Server", "3391");
                var rdc = (RdcProcess)FormatterServices.GetUninitializedObject(typeof(RdcProcess));
                var neu = Path.Combine(folder, "neu.rdp");
                typeof(RdcProcess).GetMethod("CreateNewRdpFile", flags).Invoke(rdc, new object[] { ts, 0, false, neu });
                Assert.Contains("authentication level:i:2", File.ReadAllLines(neu));

                // a file of an earlier version, which connected without a warning, is brought in line
                var alt = Path.Combine(folder, "alt.rdp");
                File.WriteAllText(alt, File.ReadAllText(neu).Replace("authentication level:i:2", "authentication level:i:0"));
                typeof(RdcProcess).GetMethod("CheckRdpSettings", flags).Invoke(rdc, new object[] { ts, 0, false, alt });
                var lines = File.ReadAllLines(alt);
                Assert.Contains("authentication level:i:2", lines);
                Assert.Contains("server port:i:3391", lines);
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }
    }
}
