/*
 * Hosts the single WCF service object that the update client drives to install the MSI package
 * while it holds an update session. The client first calls ResumeSession, which reattaches the
 * session, records terminal-server and local-admin facts and always signals clientConnected, on
 * which Program waits before it waits again for installReady. StartInstall waits for the update
 * service and its process to stop and then runs InstallMsi on a background task. That task checks
 * for locked files through RestartManager, installs the package silently and turns Windows
 * Installer progress records into percentages for the client. Bye signals installReady and drops
 * the session; activeSession and the progress counters are shared by the WCF calls and the install
 * task.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.ServiceProcess;
using System.Threading;
using System.Threading.Tasks;

namespace Vallalia.Deployment
{
    /// <summary>
    /// Single instance mode makes every client call reach the object Program built, so
    /// activeSession and installTask carry over from ResumeSession through StartInstall to Bye.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, IncludeExceptionDetailInFaults = true)]
    sealed class MsiInstallerService : UpdateService, IMsiInstallerService
    {
        /// <summary>
        /// Set at the end of every ResumeSession call, whether it worked or not; it releases
        /// WaitForClient in Program.
        /// </summary>
        private ManualResetEvent clientConnected;
        /// <summary>
        /// Set only by Bye; WaitForInstallReady polls it.
        /// </summary>
        private ManualResetEvent installReady;
        /// <summary>
        /// Assigned by ResumeSession and cleared again on a failed resume, an abandoned session,
        /// Bye or Dispose.
        /// </summary>
        private UpdateSession activeSession;
        /// <summary>
        /// The update service and its process, which StartInstall both waits on before the package
        /// may replace files.
        /// </summary>
        private readonly ServiceController controller;
        private readonly Process serviceProcess;
        private readonly string msiName;
        /// <summary>
        /// Total ticks announced by Windows Installer; InstallMsi resets it to 0, Reset messages
        /// replace it and AddToTotal messages grow it.
        /// </summary>
        private int msiMax;
        /// <summary>
        /// Ticks done so far; together with msiMax it gives the percentage in UpdateMsiProgress.
        /// </summary>
        private int msiTicks;
        /// <summary>
        /// Non-null once an install was started, which lets StartInstall refuse a second start.
        /// </summary>
        private Task installTask;
        /// <summary>
        /// Last percentage sent, so the same value is not reported twice; InstallMsi does not reset
        /// it.
        /// </summary>
        private int msiPercent;

        internal MsiInstallerService(
            ServiceController controller,
            Process serviceProcess,
            string msiName,
            Action<string> logInfo,
            Action<string> logWarning,
            Action<string> logError
            )
            : base(logInfo, logWarning, logError)
        {
            clientConnected = new ManualResetEvent(false);
            installReady = new ManualResetEvent(false);
            this.controller = controller;
            this.serviceProcess = serviceProcess;
            this.msiName = msiName;
        }

        /// <summary>
        /// Set to 1 by failures in ResumeSession and StartInstall; InstallMsi never changes it, so
        /// a failed install reaches the client only through NotifyInstallComplete.
        /// </summary>
        public int ExitCode
        {
            get;
            private set;
        }

        #region IMsiInstallerService-Implementierung

        /// <summary>
        /// Stops WCF from disposing the returned session object after the reply, because the same
        /// object stays in activeSession for StartInstall, Bye and Dispose.
        /// </summary>
        [OperationBehavior(AutoDisposeParameters = false)]
        public UpdateSessionInfo ResumeSession(Guid sessionId, int clientId, out string error)
        {
            try
            {
                LogInformation($"Sitzung {sessionId} wird vom Client PID {clientId} fortgesetzt...", nameof(ResumeSession));

                // Bei der Hauptinstanz die Updatesperre fortsetzen
                activeSession = UpdateSession.Resume(clientId);
                // The lock is looked up by the client's process id alone; the requested session id
                // is only compared with it afterwards.
                if (activeSession == null)
                {
                    error = "Update-Sitzung konnte nicht fortgesetzt werden.";
                    LogError($"Updatesperre mit der Id {sessionId} wurde nicht gefunden.", nameof(ResumeSession));
                    ExitCode = 1;
                    return null;
                }

                // A different id fails the call with ExitCode 1, so Program ends without waiting
                // for an install.
                if (activeSession.SessionId != sessionId)
                {
                    error = "Ungültige Sitzungskennung.";
                    LogError($"Die Kennung der Updatesitzung {activeSession.SessionId} entspricht nicht der angeforderten {sessionId}.", nameof(ResumeSession));
                    ExitCode = 1;
                    return null;
                }

                // Informationen über die Windows-Version ergänzen.
                activeSession.IsTerminalServer = Win32.SessionManager.IsMultiUserTerminalServer;

                // Administrator-Mitgliedschaft ermitteln
                var identity = ServiceSecurityContext.Current.WindowsIdentity;
                // A missing Windows identity fails the resume, drops the session and sets ExitCode
                // to 1, so Program exits without waiting for an install.
                if (identity == null)
                {
                    error = "Ihr Benutzerkonto konnte nicht identifiziert werden.";
                    LogError(error, nameof(ResumeSession));
                    activeSession.Dispose();
                    activeSession = null;
                    ExitCode = 1;
                    return null;
                }

                try
                {
                    activeSession.IsUserLocalAdmin = Security.WindowsUserManager.IsUserMemberOfLocalAdmins(identity.User, true, identity.Name);
                }
                catch (Exception ex)
                {
                    // Any failure of the membership check counts as non-admin, which on a terminal
                    // server later blocks the install when files are in use.
                    activeSession.IsUserLocalAdmin = false;
                    LogWarning($"Administrator-Mitgliedschaft konnte nicht geprüft werden: {ex}\r\n{identity.Name} wird als nicht-Admin behandelt.", nameof(Security.WindowsUserManager.IsUserMemberOfLocalAdmins));
                }

                // Verhindern, dass der KeepAlive-Thread die Sperre auflöst, während der Client noch die Informationen abruft.
                activeSession.KeepAlive();

                error = null;
                LogInformation($"Sitzung {activeSession.SessionId} wurde vom Client wiederaufgenommen.", nameof(ResumeSession));
                // The client receives the live session object, returned as UpdateSessionInfo.
                return activeSession;
            }
            catch (Exception ex)
            {
                // An unexpected exception ends like the explicit failures: the session is dropped
                // and ExitCode becomes 1.
                error = "Update-Sitzung konnte nicht fortgesetzt werden: " + ex.Message;
                LogError(error, nameof(ResumeSession));
                activeSession?.Dispose();
                activeSession = null;
                ExitCode = 1;
                return null;
            }
            finally
            {
                // Set in finally so that WaitForClient in Program returns on every outcome;
                // Program then reads ExitCode to choose whether to wait for the install.
                clientConnected.Set();
            }
        }

        /// <summary>
        /// Requires a resumed session that is not abandoned and no earlier install; it blocks the
        /// WCF call while the update service stops, then starts InstallMsi and returns at once. An
        /// abandoned session is dropped without touching ExitCode, and WaitForInstallReady then
        /// finds activeSession null and returns 1.
        /// </summary>
        public bool StartInstall(out string error)
        {
            LogInformation("Installation wird vorbereitet...", nameof(StartInstall));
            if (activeSession == null)
            {
                error = "Es wurde keine Update-Sitzung gestartet.";
                LogError("Es wurde keine Update-Sitzung gestartet.", nameof(StartInstall));
                return false;
            }

            if (activeSession.IsAbandoned)
            {
                LogWarning($"Die maximale Laufzeit der Update-Sitzung {activeSession.SessionId} wurde überschritten.", nameof(StartInstall));
                activeSession.Dispose();
                activeSession = null;
                error = "Die maximale Laufzeit der Update-Sitzung wurde überschritten. Die Sitzung wurde verworfen.";
                return false;
            }

            if (installTask != null)
            {
                error = "Die Installation wurde bereits gestartet.";
                LogWarning(error, nameof(StartInstall));
                return false;
            }

            ReportProgress("Bitte warten, bis der vallalia.aspclient Updatedienst sich beendet hat...", -3);
            // The service has up to 30 s to reach Stopped, and then its process gets 10 s more to
            // exit, before files may be replaced; on a timeout ExitCode is 1 and installTask stays
            // null.
            if (!controller.WaitForStatusAsync(ServiceControllerStatus.Stopped, TimeSpan.FromSeconds(30)).Result)
            {
                error = "Der Dienst vallalia.aspclient.update hat sich nicht innerhalb von 30 Sekunden beendet.";
                LogError(error, nameof(StartInstall));
                ExitCode = 1;
                return false;
            }

            if (!serviceProcess.WaitForExit(10000))
            {
                error = "Der Dienst-Prozess hat sich nicht innerhalb von 10 Sekunden beendet.";
                LogError($"Der Dienst-Prozess mit der Id {serviceProcess.Id} hat sich nicht innerhalb von 20 Sekunden beendet.", nameof(StartInstall));
                ExitCode = 1;
                return false;
            }

            // Verhindern, dass der KeepAlive-Thread die Sperre auflöst, während der Client entsperrt wird.
            activeSession.KeepAlive();

            // This callback channel is captured by the install task and carries every later
            // progress report and the completion notice.
            var client = GetClient<IInstallerCallback>();
            client.ReportProgress("vallalia.aspclient wird aktualisiert...", 0);
            LogInformation("Installation wird gestartet...", nameof(StartInstall));
            // Running on the thread pool lets this call return true right away; the result reaches
            // the client only through NotifyInstallComplete.
            installTask = Task.Run(() => InstallMsi(client));
            error = null;
            return true;
        }

        /// <summary>
        /// The only place installReady is set; after it WaitForInstallReady returns ExitCode
        /// instead of polling on.
        /// </summary>
        public void Bye()
        {
            LogInformation($"Der Client hat sich verabschiedet. Sitzung {activeSession?.SessionId} wird beendet.", nameof(Bye));
            installReady?.Set();
            if (activeSession != null)
            {
                activeSession.Dispose();
                activeSession = null;
            }
        }

        #endregion IMsiInstallerService-Implementierung

        /// <summary>
        /// Polls every 500 ms and returns ExitCode once Bye has set the event, or 1 as soon as the
        /// session is gone or abandoned. A null installReady, as after Dispose, counts as
        /// signalled. Example: StartInstall drops an abandoned session, so the next poll sees
        /// activeSession null, the check null != false holds and 1 is returned.
        /// </summary>
        internal int WaitForInstallReady()
        {
            while (!(installReady?.WaitOne(500) ?? true))
            {
                if (activeSession?.IsAbandoned != false)
                    return 1;
            }
            return ExitCode;
        }

        /// <summary>
        /// True as soon as ResumeSession has run, false when the timeout passes first.
        /// </summary>
        internal bool WaitForClient(TimeSpan timeout) =>
            clientConnected.WaitOne(timeout);

        private void InstallMsi(IInstallerCallback client)
        {
            // The tick counters start from zero for this install; a Reset message from Windows
            // Installer sets them again.
            msiMax = 0;
            msiTicks = 0;
            try
            {
                client.ReportProgress("Die Installation von vallalia.aspclient wird initialisiert...", progress: -3);
                // Kept alive for the whole install and ended in finally on every path.
                activeSession.StartKeepAlive();
                if (!CheckFilesInUse(client))
                {
                    // Locked files end the install as cancelled, with no restart needed.
                    client.NotifyInstallComplete(false, true, false, "Dateien in Verwendung.");
                    return;
                }

                // Windows Installer writes a verbose log into a new temporary file in the log
                // directory.
                Microsoft.Deployment.WindowsInstaller.Installer.EnableLog(
                    Microsoft.Deployment.WindowsInstaller.InstallLogModes.Verbose,
                    IO.Path.CreateTempFileName(AppInfo.LogDirectory, "msi", ".log")
                    );

                // With the internal UI silent and the external handler below, Windows Installer
                // shows no window and all progress passes through the handler.
                Microsoft.Deployment.WindowsInstaller.Installer.SetInternalUI(Microsoft.Deployment.WindowsInstaller.InstallUIOptions.Silent);

                // Registered only for progress messages, so the handler normally sees Progress
                // records, turns them into percentages and acknowledges them with OK; a null
                // record or any other type gets None.
                Microsoft.Deployment.WindowsInstaller.Installer.SetExternalUI((messageType, messageRecord, buttons, icon, defaultButton) =>
                {
                    if (messageRecord == null)
                        return Microsoft.Deployment.WindowsInstaller.MessageResult.None;

                    if (messageType == Microsoft.Deployment.WindowsInstaller.InstallMessage.Progress)
                    {
                        ProcessProgressMessage(client, messageRecord);
                        return Microsoft.Deployment.WindowsInstaller.MessageResult.OK;
                    }

                    // FilesInUse-Nachricht wird bereits in CheckFilesInUse behandelt.
                    LogWarning(client, $"Unerwartete MSI-Message {messageType}.", nameof(InstallMsi));
                    return Microsoft.Deployment.WindowsInstaller.MessageResult.None;
                },
                    Microsoft.Deployment.WindowsInstaller.InstallLogModes.Progress
                    );

                var restartRequired = false;
                client.ReportProgress("vallalia.aspclient wird installiert...", 0);
                // Runs the install synchronously on this task. REBOOT=ReallySuppress keeps Windows
                // Installer from restarting the machine, and RebootRequired then tells whether a
                // restart is pending, which the client receives as rebootNeeded.
                Microsoft.Deployment.WindowsInstaller.Installer.InstallProduct(msiName, $"ACTION=INSTALL REBOOT=ReallySuppress ALLUSERS=1");
                if (Microsoft.Deployment.WindowsInstaller.Installer.RebootRequired)
                    restartRequired = true;

                LogInformation(client, $"MSI-Paket {msiName} wurde erfolgreich installiert. Neustart benötigt: {restartRequired}.", nameof(InstallMsi));
                // 100 is sent directly, not through UpdateMsiProgress, so it is reported even when
                // the ticks never reached the total.
                client.ReportProgress(null, 100);
                client.NotifyInstallComplete(true, false, restartRequired, null);
            }
            catch (Microsoft.Deployment.WindowsInstaller.InstallCanceledException)
            {
                LogWarning("Installation abgebrochen.", nameof(InstallMsi));
                client.ReportProgress("Installation abgebrochen.", 2);
                client.NotifyInstallComplete(false, true, false, "Installation abgebrochen.");
            }
            catch (Exception ex)
            {
                // This message goes through the inherited ReportProgress and not the client proxy,
                // while the log entry and the completion notice go to the client.
                ReportProgress(ex.Message, -4);
                LogError(client, $"Fehler bei der Installation: {ex}", nameof(InstallMsi));
                client.NotifyInstallComplete(false, false, false, "Fehler bei der Installation: " + ex.Message);
            }
            finally
            {
                // The handler is unregistered on every path, also after the early return for
                // locked files, so it no longer refers to this client once the task ends.
                Microsoft.Deployment.WindowsInstaller.Installer.SetExternalUI((Microsoft.Deployment.WindowsInstaller.ExternalUIRecordHandler)null, Microsoft.Deployment.WindowsInstaller.InstallLogModes.None);
                activeSession?.EndKeepAlive();
            }
        }

        /// <summary>
        /// Returns true to go on with the install and false to stop it. All files under the install
        /// directory are listed once; each round registers them with a fresh RestartManager session
        /// and returns true when no process holds them. Otherwise the client decides: OK or Ignore
        /// goes on (except for a non-admin on a multi-user terminal server), Abort or Retry checks
        /// again and Cancel stops. Any other answer matches no case, so the loop checks and asks
        /// again.
        /// </summary>
        private bool CheckFilesInUse(IInstallerCallback client)
        {
            try
            {
                if (!RestartManager.IsAvailable)
                {
                    LogError(client, $"Betriebssystem wird nicht unterstützt. RestartManager ist nicht verfügbar.", nameof(CheckFilesInUse));
                    return false;
                }

                var root = new DirectoryInfo(AppInfo.GetInstallDirectory());
                // The file list is taken before the loop, so files created while the client is
                // asked are not registered in later rounds.
                var allFiles = root.GetFiles("*", SearchOption.AllDirectories);
                while (true)
                {
                    client.ReportProgress("Dateizugriff wird überprüft...", progress: -3);
                    List<BlockingProcessInfo> lockingProcesses;
                    // Each round uses its own RestartManager session, disposed before the client
                    // is asked.
                    using (var rmsession = new RestartManager(
                        info => LogInformation(info, nameof(CheckFilesInUse)),
                        warning => LogWarning(warning, nameof(CheckFilesInUse))
                        )
                        )
                    {
                        rmsession.RegisterFiles(allFiles.Select(x => x.FullName));
                        lockingProcesses = rmsession.GetProcesses();
                    }
                    if (lockingProcesses.Count == 0)
                        return true;

                    // When the client cannot be reached this answer is Cancel, which ends the
                    // check with false.
                    var result = client.ShowFilesInUseDialog(lockingProcesses.ToArray());
                    switch (result)
                    {
                        case Microsoft.Deployment.WindowsInstaller.MessageResult.OK: // Beenden-Button
                        case Microsoft.Deployment.WindowsInstaller.MessageResult.Ignore: // Update-ohne-Beenden-Button
                            {
                                // Both answers let the install go on, unless this is a multi-user
                                // terminal server and the user is not a local administrator.
                                if (activeSession.IsTerminalServer && !activeSession.IsUserLocalAdmin)
                                {
                                    LogWarning(client, "Beenden der Prozessen mit RestartManager oder Neustart des Betriebssystems für den aktuellen Benutzer nicht erlaubt. Installation wird abgebrochen.", nameof(CheckFilesInUse));
                                    return false;
                                }
                                return true;
                            }
                        case Microsoft.Deployment.WindowsInstaller.MessageResult.Abort:
                        case Microsoft.Deployment.WindowsInstaller.MessageResult.Retry: // Beenden-erneut-versuchen-Button
                            continue;
                        case Microsoft.Deployment.WindowsInstaller.MessageResult.Cancel:
                            return false;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception makes the check fail, and InstallMsi then reports the install as
                // cancelled.
                LogError(client, ex.ToString(), nameof(CheckFilesInUse));
                client.ReportProgress("Fehler beim Prüfen der Dateien in Verwendung: " + ex.Message, -4);
                return false;
            }
        }

        /// <summary>
        /// Adds up Windows Installer ticks and reports the change as a percentage. The Style checks
        /// for Reset, Increment and AddToTotal always pass, because MsiProgressBarMessage sets
        /// Style only for Info and leaves it at ProgressReport otherwise. Example: Reset with 1000
        /// ticks gives max 1000 and ticks 0, Increment 250 gives 25 %, and AddToTotal 200 then
        /// gives 100 × 250 / 1200 = 20 % in integer division.
        /// </summary>
        private void ProcessProgressMessage(IInstallerCallback client, Microsoft.Deployment.WindowsInstaller.Record record)
        {
            var msg = new MsiProgressBarMessage(record);
            switch (msg.Type)
            {
                case MsiProgressBarMessage.MessageType.Reset:
                    if (msg.Style == MsiProgressBarMessage.ProgressStyle.ProgressReport)
                    {
                        msiMax = msg.TotalTicks;
                        msiTicks = 0;
                        UpdateMsiProgress(client);
                    }
                    break;
                case MsiProgressBarMessage.MessageType.Info:
                    if (msg.Style == MsiProgressBarMessage.ProgressStyle.ActionData)
                    {
                        // ActionData messages add the tick count given in the matching Info
                        // message each time they arrive.
                        msiTicks += msg.ActionDataTicks;
                        UpdateMsiProgress(client);
                    }
                    break;
                case MsiProgressBarMessage.MessageType.Increment:
                    // Increments of zero or less are ignored, so the count never goes backwards.
                    if (msg.Style == MsiProgressBarMessage.ProgressStyle.ProgressReport && msg.Ticks > 0)
                    {
                        msiTicks += msg.Ticks;
                        UpdateMsiProgress(client);
                    }
                    break;
                case MsiProgressBarMessage.MessageType.AddToTotal:
                    if (msg.Style == MsiProgressBarMessage.ProgressStyle.ProgressReport && msg.AddToTotal != 0)
                    {
                        msiMax += msg.AddToTotal;
                        UpdateMsiProgress(client);
                    }
                    break;
            }
        }

        /// <summary>
        /// Reads the Windows Installer files-in-use record as pairs of fields, process id at 2i+1
        /// and name at 2i+2, stopping at the first missing id. Example: FieldCount 5 gives 5 / 2 =
        /// 2 pairs in fields 1 to 4. Processes that can no longer be found are skipped; if none is
        /// left Retry is returned, otherwise the client's answer is mapped as in CheckFilesInUse,
        /// with unknown answers turned into Cancel.
        /// </summary>
        private Microsoft.Deployment.WindowsInstaller.MessageResult ProcessFilesInUse(IInstallerCallback client, Microsoft.Deployment.WindowsInstaller.Record record)
        {
            var fieldCount = record.FieldCount;
            var list = new List<Process>(fieldCount / 2);
            for (var i = 0; i < fieldCount / 2; i++)
            {
                var pid = record.GetNullableInteger(2 * i + 1);
                if (!pid.HasValue)
                    break;
                var processName = record.GetString(2 * i + 2);
                LogInformation(client, $"{pid} {processName} sollte beendet werden.", nameof(ProcessFilesInUse));
                try
                {
                    list.Add(Process.GetProcessById(pid.Value));
                }
                catch (Exception ex)
                {
                    LogWarning(client, $"Der Prozess {pid} konnte nicht ermittelt werden: {ex.Message}", nameof(ProcessFilesInUse));
                }
            }

            if (list.Count > 0)
            {
                var arr = list.Select(x => BlockingProcessInfo.FromProcess(x)).ToArray();
                var result = client.ShowFilesInUseDialog(arr);
                switch (result)
                {
                    case Microsoft.Deployment.WindowsInstaller.MessageResult.OK: // Beenden-Button
                    case Microsoft.Deployment.WindowsInstaller.MessageResult.Ignore: // Update ohne Beenden-Button
                        if (activeSession.IsTerminalServer && !activeSession.IsUserLocalAdmin)
                        {
                            LogWarning(client, "Beenden der Prozessen mit RestartManager oder Neustart des Betriebssystems für den aktuellen Benutzer nicht erlaubt. Installation wird abgebrochen.", nameof(ProcessFilesInUse));
                            result = Microsoft.Deployment.WindowsInstaller.MessageResult.Cancel;
                        }
                        break;
                    case Microsoft.Deployment.WindowsInstaller.MessageResult.Retry: // Beenden-erneut-versuchen-Button
                        break;
                    case Microsoft.Deployment.WindowsInstaller.MessageResult.Cancel: // Abbrechen-Button
                        break;
                    default:
                        LogWarning(client, $"Aktion {result} für die Liste der blockierenden Prozesse unbekannt. Installationi wird abgebrochen.", nameof(ProcessFilesInUse));
                        result = Microsoft.Deployment.WindowsInstaller.MessageResult.Cancel;
                        break;
                }
                return result;
            }
            else
            {
                LogWarning(client, $"Keines der Prozessen konnte gefunden werden.", nameof(ProcessFilesInUse));
                return Microsoft.Deployment.WindowsInstaller.MessageResult.Retry;
            }
        }

        private void UpdateMsiProgress(IProgressCallback client)
        {
            // Skipped while no total is known or the ticks are beyond it, which avoids a division
            // by zero and values above 100.
            if (msiMax > 0 && msiTicks <= msiMax)
            {
                var prozent = 100 * msiTicks / msiMax;
                if (prozent != msiPercent)
                {
                    msiPercent = prozent;
                    client.ReportProgress(null, prozent);
                }
            }
        }

        /// <summary>
        /// Each field is nulled after disposal, so a second call does nothing; WaitForInstallReady
        /// treats the null installReady as signalled.
        /// </summary>
        public void Dispose()
        {
            if (clientConnected != null)
            {
                clientConnected.Dispose();
                clientConnected = null;
            }
            if (installReady != null)
            {
                installReady.Dispose();
                installReady = null;
            }
            if (activeSession != null)
            {
                LogWarning($"Die Update-Sitzung {activeSession?.SessionId} wird verworfen.", nameof(Dispose));
                activeSession?.Dispose();
                activeSession = null;
            }
        }
    }
}
