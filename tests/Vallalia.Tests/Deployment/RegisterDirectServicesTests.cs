using System;
using System.Collections;
using System.Configuration.Install;
using System.Diagnostics;
using System.IO;
using Vallalia.RegisterDirectServices;
using Xunit;

namespace Vallalia.Tests.Deployment
{
    /// <summary>
    /// Runs alone: the installer walks all processes, and on Mono (which reads a process name
    /// only when asked) the name of one that ends meanwhile throws.
    /// </summary>
    [CollectionDefinition(nameof(ProcessWalk), DisableParallelization = true)]
    public class ProcessWalk
    {
    }

    [Collection(nameof(ProcessWalk))]
    public class RegisterDirectServicesTests
    {
        /// <summary>
        /// Mono's Installer.Install does not call OnBeforeInstall, as InstallUtil on Windows does;
        /// this calls it the same way.
        /// </summary>
        private sealed class InstallUtilRun : InstallerDirectServices
        {
            internal void BeforeInstall()
            {
                // A process of the machine that ends during the walk is Mono's race, not the
                // installer's: the walk is repeated then.
                for (var attempt = 1; ; attempt++)
                {
                    try
                    {
                        OnBeforeInstall(new Hashtable());
                        return;
                    }
                    catch (InvalidOperationException) when (attempt < 5)
                    {
                    }
                }
            }
        }

        [Fact]
        public void InstallEndsRunningRemoteDesktopClientsFirst()
        {
            // A process named like the remote-desktop client: a copy of sleep called mstsc.
            var dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            var mstsc = Path.Combine(dir, "mstsc");
            File.Copy("/bin/sleep", mstsc);
            Process.Start("chmod", "+x \"" + mstsc + "\"").WaitForExit();
            var client = Process.Start(new ProcessStartInfo(mstsc, "120") { UseShellExecute = false });
            try
            {
                using (var installer = new InstallUtilRun { Context = new InstallContext() })
                    installer.BeforeInstall();

                Assert.True(client.WaitForExit(10000));
            }
            finally
            {
                if (!client.HasExited)
                    client.Kill();
                Directory.Delete(dir, true);
            }
        }
    }
}
