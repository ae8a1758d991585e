using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Xml;
using Vallalia.Stubs.Portal;
using Vallalia.Tests.Deployment;
using Xunit;

namespace Vallalia.Tests.Scan
{
    /// <summary>
    /// The batch scan start (005_VallaliaKanzleiScan/src/Program.cs): seven positional arguments find the
    /// office's portal through the discovery script and lay out the stack folders under the given folder
    /// before the stack window opens; fewer arguments end the program at once.
    /// </summary>
    public class StapelscanStartTests
    {
        [Fact]
        public void SevenArgumentsLayOutTheStackFoldersAndFewerEndTheStart()
        {
            var root = Path.Combine(Path.GetTempPath(), "stapelscan-" + Guid.NewGuid().ToString("N"));
            using (var portal = new PortalServer(Path.Combine(root, "portal")))
            {
                portal.AddAccount(new PortalAccount { Portal = "kanzlei1", User = "10001", Password = "geheim", Mandant = "10001" });
                var exe = BuiltProgram.CopyToTemp(BuiltProgram.Find("005_VallaliaKanzleiScan", "Vallalia.Stapelscan.exe"));
                try
                {
                    SetDiscovery(exe + ".config", portal.DiscoveryAddress);
                    var home = Path.Combine(root, "home");
                    Directory.CreateDirectory(home);

                    var tooFew = BuiltProgram.Run(exe, "kanzlei1 10001 10001", setup: psi => psi.EnvironmentVariables["HOME"] = home, timeout: 30000);
                    Assert.Equal(0, tooFew.ExitCode);

                    var stacks = Path.Combine(root, "stapel");
                    var psiFull = new ProcessStartInfo("mono", "\"" + exe + "\" kanzlei1 10001 10001 sess1 \"" + stacks + "\" false 1000000")
                    {
                        UseShellExecute = false,
                        WorkingDirectory = Path.GetDirectoryName(exe),
                    };
                    psiFull.EnvironmentVariables["MONO_IOMAP"] = "all";
                    psiFull.EnvironmentVariables["HOME"] = home;
                    using (var p = Process.Start(psiFull))
                    {
                        try
                        {
                            var deadline = DateTime.UtcNow.AddSeconds(60);
                            while (DateTime.UtcNow < deadline && !p.HasExited && CountStackFolders(stacks) < 4)
                                Thread.Sleep(250);
                            Assert.False(p.HasExited, "the batch scan ended instead of opening its window");
                            Assert.Equal(4, CountStackFolders(stacks));
                        }
                        finally
                        {
                            if (!p.HasExited) p.Kill();
                        }
                    }
                }
                finally
                {
                    Directory.Delete(Path.GetDirectoryName(exe), true);
                    Directory.Delete(root, true);
                }
            }
        }

        private static int CountStackFolders(string stacks)
        {
            if (!Directory.Exists(stacks)) return 0;
            var count = 0;
            foreach (var dir in Directory.GetDirectories(stacks))
                count += Directory.GetDirectories(dir).Length;
            return count;
        }

        internal static void SetDiscovery(string configFile, string address)
        {
            var doc = new XmlDocument();
            doc.Load(configFile);
            var settings = doc.DocumentElement.SelectSingleNode("appSettings") ?? doc.DocumentElement.AppendChild(doc.CreateElement("appSettings"));
            var add = doc.CreateElement("add");
            add.SetAttribute("key", "PortalDiscovery");
            add.SetAttribute("value", address);
            settings.AppendChild(add);
            doc.Save(configFile);
        }
    }
}
