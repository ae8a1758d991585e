/*
 * Entry point of the installer host: it reads the calling update service's process id from an
 * environment variable, creates a global ready event, finds the update service and hosts
 * MsiInstallerService on a named pipe. It waits up to 60 s for the client to resume its session,
 * then until the client says goodbye, and returns 0, 1 or 2 as the process exit code. Once the
 * service has been found, the finally block runs on every path: it deletes the update lock,
 * restarts the update service and hands the Update data folder to SelfCleaner.
 */
using System;
using Vallalia.Diagnostics;
using System.Reflection;
using System.Diagnostics;
using System.ServiceProcess;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Threading;
using System.IO;
using System.ServiceModel;

namespace Vallalia.Deployment
{
    class Program
    {
        static int Main()
        {
            // The variable name is used exactly as written; a missing or non-numeric value ends
            // with 1 before any log listener is added.
            var pidString = Environment.GetEnvironmentVariable("HACSU\tServiceProcessId", EnvironmentVariableTarget.Process);
            if (string.IsNullOrEmpty(pidString) || !int.TryParse(pidString, out var svcPid))
            {
                Console.Error.WriteLine("Kein Dienst-Prozess-Id angegeben.");
                return 1;
            }

            var listener = new LogFileTraceListener(AppInfo.LogDirectory, 120);
            Trace.Listeners.Add(listener);
            // CreateReadyEvent throws when the named event already exists, so only one host at a
            // time holds it.
            using (var ready = CreateReadyEvent())
            using (listener)
            {
                Trace.TraceInformation(Assembly.GetExecutingAssembly().Location + " gestartet.");

                Process svcProcess;
                ServiceController controller;
                try
                {
                    svcProcess = Process.GetProcessById(svcPid);
                    // The event is set on success and on failure alike, so a process waiting on it
                    // is released either way; it stays open until Main returns.
                    ready.Set();
                    Trace.TraceInformation($"Aufrufer: {svcProcess.Id} {svcProcess.ProcessName}.");
                }
                catch (Exception ex)
                {
                    Trace.TraceError($"Ungültiger Dienst-Prozess-Id {svcPid}: {ex.Message}");
                    ready.Set();
                    return 1;
                }

                try
                {
                    // "." names the local machine.
                    controller = ServiceProcess.ServiceHelper.FindService(".", "vallalia.aspclient.update");
                    if (controller == null)
                    {
                        Trace.TraceError("Der Dienst vallalia.aspclient.update wurde auf dem lokalen Rechner nicht gefunden.");
                        return 1;
                    }
                }
                catch (Exception ex)
                {
                    Trace.TraceError($"Fehler beim Abfragen des Dienstes vallalia.aspclient.update: {ex}");
                    return 1;
                }

                try
                {
                    var msi = Path.Combine(AppInfo.DataDirectory, AppInfo.LocalMsiName);
                    if (!File.Exists(msi))
                    {
                        Trace.TraceError($"Installationspaket {msi} nicht gefunden.");
                        // 2 marks a missing package, apart from 1 for all other failures; the
                        // finally block still restarts the service.
                        return 2;
                    }
                    using (var service = StartServiceHost(controller, svcProcess, msi,
                        info => Trace.TraceInformation(info),
                        warning => Trace.TraceWarning(warning),
                        error => Trace.TraceError(error)
                        ))
                    {
                        // SingletonInstance is the object StartServiceHost passed to the host, so
                        // the cast returns that MsiInstallerService.
                        var impl = service.SingletonInstance as MsiInstallerService;
                        Trace.TraceInformation("MsiInstallerService ist under net.pipe://localhost/264246E5-7E4F-467E-BE81-47094EDB50D7 erreichbar. Warten auf den Update-Client...");

                        if (!impl.WaitForClient(TimeSpan.FromSeconds(60)))
                        {
                            Trace.TraceError("Es hat sich kein Client innerhalb von 60 Sekunden verbunden. Installation abgebrochen.");
                            return 1;
                        }

                        // A non-zero value here comes from a failed ResumeSession, and no install
                        // is waited for.
                        var exitCode = impl.ExitCode;
                        if (exitCode != 0)
                            return exitCode;

                        // Blocks until Bye arrives or the session is lost or abandoned.
                        return impl.WaitForInstallReady();
                    }
                }
                catch (Exception ex)
                {
                    Trace.TraceError(ex.ToString());
                    return 1;
                }
                finally
                {
                    // Also runs after the early returns inside the try, for example when the
                    // package is missing, so the update service is started again in every case.
                    UpdateLock.Delete();

                    Trace.TraceInformation("Der Dienst vallalia.aspclient.update wird gestartet...");
                    try
                    {
                        // Result blocks for up to 60 s while the service starts; failures are only
                        // logged and do not change the exit code.
                        if (controller.StartAsync(TimeSpan.FromSeconds(60)).Result)
                            Trace.TraceInformation("Der Dienst vallalia.aspclient.update wurde gestartet.");
                        else Trace.TraceError("Der Dienst vallalia.aspclient.update konnte nicht innerhalb von 60 Sekunden gestartet werden.");
                    }
                    catch (Exception ex)
                    {
                        Trace.TraceError($"Der Dienst vallalia.aspclient.update konnte nicht gestartet werden: {ex}");
                    }

                    Trace.TraceInformation("Installation beendet. Aufräumen der temporären Dateien wird gestartet.");
                    SelfCleaner.StartDeleteDirectory(Path.Combine(AppInfo.DataDirectory, "Update"));
                }
            }
        }

        /// <summary>
        /// Creates the manual-reset, initially unsignalled named event in the Global namespace, so
        /// processes in other Windows sessions see it too. Authenticated users may only wait on it
        /// (Synchronize), while the current user, when known, has full control. If the name already
        /// exists an exception is thrown instead of returning the handle.
        /// </summary>
        static EventWaitHandle CreateReadyEvent()
        {
            // Mono has no Windows user SIDs (WindowsIdentity.User is not implemented there) and
            // ignores the rules of a named event, so there the current user's rule is left out.
            SecurityIdentifier user = null;
            try { user = WindowsIdentity.GetCurrent().User; }
            catch (NotImplementedException) { }
            var es = new EventWaitHandleSecurity();
            if (user != null)
                es.AddAccessRule(
                    new EventWaitHandleAccessRule(
                    user,
                    EventWaitHandleRights.FullControl,
                    AccessControlType.Allow
                            )
                        );
            var auSid = new SecurityIdentifier(WellKnownSidType.AuthenticatedUserSid, null);
            es.AddAccessRule(
                new EventWaitHandleAccessRule(
                    auSid,
                    EventWaitHandleRights.Synchronize,
                    AccessControlType.Allow
                    )
                );

            bool createdNew;
            var result = new EventWaitHandle(false, EventResetMode.ManualReset, "Global\\InstHostReady_{6AC5DE3A-314C-4C1F-BE43-A69295EAA0EA}", out createdNew, es);
            if (!createdNew)
            {
                throw new InvalidOperationException("WaitHandle Global\\InstHostReady_{6AC5DE3A-314C-4C1F-BE43-A69295EAA0EA} bereits vorhanden.");
            }
            return result;
        }

        /// <summary>
        /// Builds the service object and its endpoint and opens the host before returning, so the
        /// client can connect while Main waits.
        /// </summary>
        static ServiceHost StartServiceHost(
            ServiceController ctl,
            Process svcProcess,
            string msi,
            Action<string> logInfo,
            Action<string> logWarning,
            Action<string> logError
            )
        {
            var msgProc = new MsiInstallerService(ctl, svcProcess, msi, logInfo, logWarning, logError);
            var address = ServiceAddress.Map("net.pipe://localhost/264246E5-7E4F-467E-BE81-47094EDB50D7");
            var host = new ServiceHost(msgProc, address);
            // The deployment transport the update client connects through (ServiceAddress); where
            // it carries no Windows identity, ResumeSession refuses the session.
            var binding = ServiceAddress.CreateBinding();
            // The long receive and send timeouts keep the channel alive during the install and
            // allow callbacks such as the files-in-use question to wait up to 30 minutes for the
            // user.
            binding.ReceiveTimeout = TimeSpan.FromMinutes(30);
            binding.SendTimeout = TimeSpan.FromMinutes(30);
            binding.CloseTimeout = TimeSpan.FromMinutes(2.5);
            binding.OpenTimeout = TimeSpan.FromMinutes(1.5);
            host.AddServiceEndpoint(typeof(IMsiInstallerService), binding, address);
            host.Open();
            return host;
        }
    }
}
