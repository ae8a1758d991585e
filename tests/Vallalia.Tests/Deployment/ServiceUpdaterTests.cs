using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace Vallalia.Tests.Deployment
{
    public class ServiceUpdaterTests
    {
        [Fact]
        public void AfterTheServiceProcessEndedItCopiesTheUpdateFolderIntoTheInstallFolder()
        {
            var exe = BuiltProgram.Find("021_VallaliaDeployment", "Vallalia.ASPClient.ServiceUpdater.exe");
            var temp = Path.Combine(Path.GetTempPath(), "vallalia-" + Guid.NewGuid().ToString("N"));
            var installDir = Path.Combine(temp, "install");
            // The updater reads its install folder from HKLM; Mono keeps that hive in the folder MONO_REGISTRY_PATH names.
            var regKey = Path.Combine(temp, "registry", "LocalMachine", "software", "vallalia", "asp.client");
            // The update folder is the program's own place under the common application data.
            var updDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "vallalia-software", "vallalia.aspclient", "Update");
            Directory.CreateDirectory(installDir);
            Directory.CreateDirectory(regKey);
            File.WriteAllText(Path.Combine(regKey, "values.xml"), "<values><value name=\"InstallDir\" type=\"string\">" + installDir + "</value></values>");
            if (Directory.Exists(updDir))
                Directory.Delete(updDir, true);
            Directory.CreateDirectory(updDir);
            File.WriteAllText(Path.Combine(installDir, "Vallalia.ASPClient.Update.exe"), "alt");
            File.WriteAllText(Path.Combine(updDir, "Vallalia.ASPClient.Update.exe"), "neu");
            File.WriteAllText(Path.Combine(updDir, "Vallalia.ASPClient.UpdateLib.dll"), "neu");
            (int ExitCode, string Output) run(int servicePid) => BuiltProgram.Run(exe, "", setup: psi =>
            {
                psi.EnvironmentVariables["HACSU\tServiceProcessId"] = servicePid.ToString();
                psi.EnvironmentVariables["MONO_REGISTRY_PATH"] = Path.Combine(temp, "registry");
                psi.EnvironmentVariables["MONO_TRACE_LISTENER"] = "Console.Out";
            });
            try
            {
                // A service process that still runs keeps its files locked: nothing is copied.
                var running = run(Process.GetCurrentProcess().Id);
                Assert.Contains("hat sich nicht innerhalb von 30 Sekunden beendet", running.Output);
                Assert.Equal("alt", File.ReadAllText(Path.Combine(installDir, "Vallalia.ASPClient.Update.exe")));

                int pid;
                using (var service = Process.Start(new ProcessStartInfo("true") { UseShellExecute = false }))
                {
                    service.WaitForExit();
                    pid = service.Id;
                }
                // It then hands on to the installer host, whose built files lie in the install folder.
                var host = BuiltProgram.Find("019_VallaliaDeployment", "Vallalia.ASPClient.InstallerHost.exe");
                foreach (var name in new[] { "Vallalia.ASPClient.InstallerHost.exe", "Vallalia.dll", "Vallalia.Stubs.dll" })
                    File.Copy(Path.Combine(Path.GetDirectoryName(host), name), Path.Combine(installDir, name));
                var stopped = run(pid);
                Assert.Contains("Neue Dienstkomponenten wurden erfolgreich installiert.", stopped.Output);
                Assert.Contains("Vallalia.ASPClient.InstallerHost.exe wurde aus dem Parent-Prozess", stopped.Output);
                Assert.Equal("neu", File.ReadAllText(Path.Combine(installDir, "Vallalia.ASPClient.Update.exe")));
                Assert.Equal("neu", File.ReadAllText(Path.Combine(installDir, "Vallalia.ASPClient.UpdateLib.dll")));
            }
            finally
            {
                Directory.Delete(temp, true);
                Directory.Delete(updDir, true);
            }
        }
    }
}
