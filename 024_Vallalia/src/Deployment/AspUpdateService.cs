/*
 * WCF service object that runs one client-initiated update at a time. A client opens a session,
 * hands over an MSI through a memory-mapped file, and then either the service's own components are
 * updated or the installer host is launched. The single service instance keeps the current session
 * in activeSession. Each operation after StartUpdateSession validates the caller's session id
 * through CheckActiveSession, which also refreshes the keep-alive and drops abandoned sessions.
 * The expected order is StartUpdateSession, then PrepareUpdate, then StartInstaller, with Bye
 * ending or keeping the session.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.MemoryMappedFiles;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Security.Cryptography.X509Certificates;
using System.ServiceModel;
using System.Threading.Tasks;

using Vallalia.ASPClient.UpdateLib;
using Vallalia.ServiceProcess;
using Vallalia.Win32;

using Microsoft.Deployment.WindowsInstaller;
using Microsoft.Deployment.WindowsInstaller.Package;

namespace Vallalia.Deployment
{
    /// <summary>
    /// InstanceContextMode.Single makes every call share this object, which is what lets
    /// activeSession carry state from one operation to the next.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, IncludeExceptionDetailInFaults = true)]
    internal sealed class AspUpdateService : UpdateService, IAspUpdateService, IDisposable
    {
        private readonly UpdateServiceHost serviceHost;
        /// <summary>
        /// The one session being served, or null when idle; an abandoned session is disposed before
        /// it is replaced.
        /// </summary>
        private UpdateSession activeSession;

        /// <summary>
        /// Routes the base class's info, warning and error callbacks to the host's logging methods.
        /// </summary>
        internal AspUpdateService(UpdateServiceHost serviceHost)
            : base(a => serviceHost.LogInfo(a), a => serviceHost.LogWarning(a), a => serviceHost.LogError(a))
        {
            this.serviceHost = serviceHost;
        }

        #region Public service methods

        /// <summary>
        /// AutoDisposeParameters=false stops WCF from disposing the session objects that pass
        /// through this operation, since the returned session lives on in activeSession.
        /// </summary>
        [OperationBehavior(AutoDisposeParameters = false)]
        public UpdateSessionInfo StartUpdateSession(int clientProcessId, Guid resumeSession, out string error)
        {
            if (activeSession != null)
            {
                // A client that reconnects with the current session id takes that session over.
                // The session is re-bound to the new client process and its keep-alive is
                // refreshed; no new session is created.
                if (resumeSession == activeSession.SessionId)
                {
                    // Update-Sitzung wurde vom Client wieder aufgegriffen.
                    error = null;
                    activeSession.ClientProcess = Process.GetProcessById(clientProcessId);
                    activeSession.KeepAlive();
                    return activeSession;
                }

                // Another caller may replace the running session only after it is abandoned;
                // otherwise that caller gets the busy message.
                if (activeSession.IsAbandoned)
                {
                    // Sperre wurde verlassen, alte Sitzung verwerfen.
                    LogWarning($"Update-Sitzung {activeSession.SessionId}, gestartet um {activeSession.StartTime} wird abgebrochen.");
                    activeSession.Dispose();
                    activeSession = null;
                }
                else
                {
                    error = "Die Aktualisierung der Komponenten läuft bereits. Bitte warten Sie eine Minute und versuchen Sie es erneut.";
                    return null;
                }
            }

            var sn = UpdateSession.CreateNew(clientProcessId);
            // A null from CreateNew is answered with the same busy message as a running session.
            if (sn == null)
            {
                error = "Die Aktualisierung der Komponenten läuft bereits. Bitte warten Sie eine Minute und versuchen Sie es erneut.";
                return null;
            }

            try
            {
                sn.CreateMemoryMappedFile();
            }
            catch (Exception xc)
            {
                // Failure to set up the shared memory returns null, with the exception message in
                // error.
                error = "Die Update-Sitzung konnte nicht initialisiert werden: " + xc.Message;
                LogError(xc);
                return null;
            }

            LogInformation($"Update-Sitzung {sn.SessionId} erstellt.");
            // sn is set to null once activeSession owns it, so the finally block disposes the new
            // session only on the early-return or exception paths.
            try
            {
                // Clears the update directory before a new session begins, keeping only the lock
                // file.
                UpdateManager.CleanUpUpdateDirectory(true);
                error = null;

                // Checked after the cleanup; a client that has already gone away gets null, with
                // error left null.
                if (sn.HasClientExited)
                {
                    LogWarning("Der Client hat sich verabschiedet. Sitzung wird abgebrochen.");
                    return null;
                }

                activeSession = sn;
                sn = null;
                return activeSession;
            }
            finally
            {
                sn?.Dispose();
            }
        }

        /// <summary>
        /// Copies size bytes from the session's memory-mapped file to LocalMsiName and checks the
        /// file's trust and publisher. It then compares each listed component's version in the
        /// package with the installed file. Newer or missing components are extracted into the
        /// update directory and trigger a self-update; otherwise the caller can go on to
        /// StartInstaller.
        /// </summary>
        [OperationBehavior(AutoDisposeParameters = false)]
        public bool PrepareUpdate(ref UpdateSessionInfo session, long size, out string error)
        {
            if (session == null)
            {
                error = "Keine Update-Sitzung angegeben.";
                return false;
            }

            if (!CheckActiveSession(session.SessionId, out error))
                return false;

            // Optimierung: Die Sitzungsinformationen mit den eventuell korrigierten Daten des akuellen
            // Updates aktualisieren.
            session = activeSession;

            // A null mapping means the session's shared memory is already gone, so no package can
            // be read.
            if (activeSession.MemoryMappedFile == null)
            {
                error = "Die Updatesitzung wurde bereits verworfen.";
                return false;
            }

            var dest = AppInfo.LocalMsiName;
            try
            {
                // Reads exactly size bytes from offset 0; File.Create truncates any package left
                // by an earlier session.
                using (var src = activeSession.MemoryMappedFile.CreateViewStream(0, size, MemoryMappedFileAccess.Read))
                using (var dst = File.Create(dest))
                    src.CopyTo(dst);

                LogInformation($"Installationspaket wurde nach {dest} mit einer Größe von {size:N0} Bytes kopiert.");
            }
            catch (Exception xc)
            {
                error = "Das Installationsdatei konnte nicht zum Dienst üebrtragen werden.";
                LogError($"MSI-Datei konnte nicht zum Dienst übertragen werden: {xc}");
                return false;
            }

            try
            {
                ReportProgress("Integrität der Installationsdatei wird überprüft...", 25);
                // First check: the trust verdict for the file; any result other than Success
                // aborts.
                var res = WinTrust.VerifySignature(dest);
                if (res != WinTrust.VerifyResult.Success)
                {
                    error = $"Die Installationsdatei konnte nicht verifiziert werden: {res}. Installation abgebrochen.";
                    return false;
                }

                ReportProgress("Digitale Signatur der Installationsdatei wird überprüft...", 50);
                try
                {
                    // Second check: the signer's subject must contain the publisher text, compared
                    // case-insensitively. For example, a subject "CN=Other Ltd" gives IndexOf -1,
                    // and the package is refused.
                    var cert = X509Certificate.CreateFromSignedFile(dest);
                    if (cert.Subject.IndexOf("vallalia-software", StringComparison.OrdinalIgnoreCase) < 0)
                    {
                        error = $"Der Herausgeber der Installationsdatei ist unbekannt: {cert.Subject}";
                        return false;
                    }
                }
                catch (global::System.Security.Cryptography.CryptographicException xc) when (xc.HResult == unchecked((int)0x80092009))
                {
                    // This specific HRESULT gets its own message for an unsigned file; all other
                    // cryptographic failures go to the general handler below.
                    error = $"Die Installationsdatei {dest} hat keine digitale Signatur.";
                    LogWarning(error);
                    return false;
                }
                catch (global::System.Security.Cryptography.CryptographicException xc)
                {
                    error = $"Die digitale Signatur der Installationsdatei {dest} konnte nicht überprüft werden: {xc.Message}";
                    LogWarning(error);
                    return false;
                }

                ReportProgress("Neue Updatekomponenten werden gesucht...", 60);
                // Neue Binaries extrahieren
                using (var msi = new InstallPackage(dest, DatabaseOpenMode.ReadOnly))
                {
                    // Files are extracted below WorkingDirectory, which is why the path checked
                    // next adds the package's install subfolder.
                    msi.WorkingDirectory = UpdateManager.UpdateDirectory;
                    msi.ExtractFiles(new[] { "UpdateComponents.xml" });
                    var cmpFile = Path.Combine(UpdateManager.UpdateDirectory, @"Vallalia\ASP.Client", "UpdateComponents.xml");
                    if (!File.Exists(cmpFile))
                    {
                        error = "Das Installationspaket beinhaltet nicht die erforderliche Komponentenliste.";
                        return false;
                    }

                    // Each entry maps a package file id (Key) to a target file name (Value); an id
                    // that appears in several groups is yielded only once.
                    var cmpList = ComponentList.FromXml(cmpFile);
                    var list = new List<KeyValuePair<string, string>>();
                    foreach (var cmp in cmpList.GetAllComponents())
                    {
                        // Any listed component missing from the package's File table (null
                        // version) fails the whole preparation.
                        var ver = msi.GetFileVersion(cmp.Key);
                        if (ver == null)
                        {
                            LogError($"Die erforderliche Dienst-Komponente {cmp.Key}|{cmp.Value} wurde im Installationspaket nicht gefunden.");
                            error = "Das Installationspaket enthält nicht alle erforderlichen Komponenten.";
                            return false;
                        }

                        var inst = UpdateManager.GetInstalledVersion(cmp.Value);
                        if (inst == null || ver > inst)
                        {
                            LogInformation($"Neue Version der Datei {cmp.Value} gefunden: {ver}, installiert: {inst}");
                            list.Add(cmp);
                        }
                    }

                    if (list.Count > 0)
                    {
                        // Setting this flag makes StartInstaller refuse to run in this session.
                        activeSession.UpdateNeeded = true;
                        ReportProgress("Neue Update-Komponenten werden extrahiert...", 75);
                        LogInformation($"{list.Count} neue Update-Komponenten werden extrahiert...");
                        msi.ExtractFiles(list.Select(x => x.Key).ToList());
                        // Die extrahierten Dateien ins Update-Verzeichnis des Dienstes verschieben.
                        foreach (var cmp in list)
                        {
                            var src = Path.Combine(UpdateManager.UpdateDirectory, @"Vallalia\ASP.Client", cmp.Value);
                            if (!File.Exists(src))
                            {
                                LogError($"Die Datei {cmp.Value} wurde nicht aus dem Installationspaket extrahiert.");
                                error = $"Die Datei {cmp.Value} wurde nicht aus dem Installationspaket extrahiert.";
                                return false;
                            }

                            var dst = Path.Combine(UpdateManager.UpdateDirectory, cmp.Value);
                            // File.Move throws when the target already exists, so this step
                            // depends on the update directory having been emptied at session
                            // start.
                            File.Move(src, dst);
                            LogInformation($"Datei {dst} für die Aktualisierung bereitgestellt.");
                        }
                    }
                }

                // Removes the extracted folder tree but keeps the component files that were moved
                // to the top level.
                UpdateManager.CleanUpUpdateDirectory(false);

                ReportProgress(null, 100);
                // session refers to activeSession at this point, so this reads the flag set above.
                if (session.UpdateNeeded)
                {
                    ReportProgress("Der vallalia.aspclient Updatedienst wird aktualisiert...", -3);
                    // Der Dienst wird hier beendet, _nachdem_ wir die Antwort gesendet haben.
                    if (!UpdateManager.StartSelfUpdate(ProcessId))
                    {
                        error = "Die Aktualisierung der Update-Komponenten konnte nicht gestartet werden.";
                        return false;
                    }

                    // KeepLock keeps the update lock after the session ends. Stop runs on a
                    // separate delayed task, so this call can return its reply first.
                    activeSession.KeepLock = true;
                    _ = Task.Delay(500).ContinueWith(a => Task.Run(serviceHost.Stop));
                }

                error = null;
                return true;
            }
            catch (Exception xc)
            {
                error = "Fehler bei der Überprüfung der Installationsdatei: " + xc.Message;
                LogError(xc);
                return false;
            }
        }

        /// <summary>
        /// Refuses to run while a component self-update is pending. Otherwise it launches the
        /// installer host with the install and update directories and captures any error text
        /// through the callback for the reply.
        /// </summary>
        public bool StartInstaller(Guid sessionId, out string error)
        {
            if (!CheckActiveSession(sessionId, out error))
                return false;

            if (activeSession.UpdateNeeded)
            {
                error = "Es ist eine Aktualisierung der Aupdate-Komponenten benötigt. Installation kann nicht gestartet werden.";
                return false;
            }

            string err = null;
            if (!InstallerHost.Start(UpdateManager.InstallDirectory, UpdateManager.UpdateDirectory,
                a => LogInformation(a), a => err = a))
            {
                error = "Die Installation konnte nicht gestartet werden:\r\n" + err;
                return false;
            }

            activeSession.KeepLock = true;
            _ = Task.Delay(500).ContinueWith(a => Task.Run(serviceHost.Stop));
            return true;
        }

        /// <summary>
        /// keepSession decides whether disposing the session releases its lock (false) or leaves it
        /// held (true); the reference is cleared in both cases.
        /// </summary>
        public void Bye(bool keepSession)
        {
            if (activeSession == null)
            {
                LogInformation("Update-Client getrennt.");
                return;
            }

            activeSession.KeepLock = keepSession;
            activeSession.Dispose();
            if (!keepSession)
            {
                LogInformation($"Updatesitzung {activeSession.SessionId} wurde beendet.");
            }
            else
            {
                LogInformation($"Updatesitzung {activeSession.SessionId} wird aufrechterhalten.");
            }

            activeSession = null;
        }

        /// <summary>
        /// Shared guard for the id-based operations: it passes only when a session exists, the id
        /// matches and the session is not abandoned. An abandoned session is disposed and cleared
        /// right here. CallerMemberName tags the warnings with the calling operation's name.
        /// </summary>
        private bool CheckActiveSession(Guid sessionId, out string error, [CallerMemberName] string methodName = null)
        {
            if (activeSession == null)
            {
                error = "Es wurde keine Update-Sitzung gestartet.";
                LogWarning("Es wurde keine Update-Sitzung gestartet.", methodName);
                return false;
            }

            if (activeSession.SessionId != sessionId)
            {
                error = "Es wurde keine Updatesitzung mit der angegebenen Kennung gestartet.";
                LogWarning($"Sitzungskennung {sessionId} ist ungültig.", methodName);
                return false;
            }

            if (activeSession.IsAbandoned)
            {
                LogWarning($"Die Update-Sitzung {activeSession.SessionId}, gestartet am {activeSession.StartTime} wird verworfen.", methodName);
                error = "Die Update-Sitzung ist abgelaufen.";
                activeSession.Dispose();
                activeSession = null;
                return false;
            }

            error = null;
            // A successful check counts as client activity and refreshes the session's keep-alive.
            activeSession.KeepAlive();
            return true;
        }
        #endregion

        #region IDisposable implementation

        /// <summary>
        /// Gibt die Ressourcen des Dienstobjekts frei. 
        /// </summary>
        public void Dispose() => activeSession?.Dispose();
        #endregion
    }
}
