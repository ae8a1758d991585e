/*
 * Replaces the update service's files once the service has stopped, and is started with the
 * service's process id in its environment. Run first creates a global ready event, so a second run
 * at the same time fails. It then waits for the service and its process to end, copies the update
 * directory into the install directory, sets the event and starts the installer host, starting the
 * service itself only if that fails. Each step is logged to ServiceUpdate.log and to Trace.
 */
using Microsoft.Win32;
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Security.AccessControl;
using System.Security.Principal;
using System.ServiceProcess;
using System.Text;
using System.Threading;
using TimeoutException = System.ServiceProcess.TimeoutException;

namespace Vallalia.Deployment
{
	class Program
	{
		#region Methods

		/// <summary>
		/// Without a parsable process id nothing is done; any exception from Run, such as an
		/// existing ready event, ends up only in the trace.
		/// </summary>
		static void Main()
		{
			var pargs = ProgArgs.FromEnvironment();
			if (pargs == null)
			{
				Trace.TraceWarning("Falsche Argumente.");
				return;
			}

			try
			{
				Run(pargs);
			}
			catch(Exception uex)
			{
				Trace.TraceError(uex.ToString());
			}
		}

		private static void Run(ProgArgs pa)
		{
			var instDir = AppInfo.GetInstallDirectory();
			if (String.IsNullOrEmpty(instDir))
			{
				Trace.TraceError("Kein Installationsverzeichnis in der Registry gefunden.");
				return;
			}

			var updDir = Path.Combine(AppInfo.DataDirectory, AppInfo.UpdateDirName);
			Trace.TraceInformation("Update-Dienst wird aus {0} aktualisiert...", updDir);
			String fileName = Path.Combine(AppInfo.LogDirectory, "ServiceUpdate.log");
			// The log is opened in append mode with AutoFlush, so earlier runs are kept and each
			// line reaches the file at once.
			using (var logFile = new StreamWriter(fileName, true, Encoding.UTF8))
			{
				logFile.AutoFlush = true;

				logFile.WriteLine(new String('#', 40) + " " + DateTime.Now.ToShortDateString() + " " + new String('#', 40));
				logFile.WriteLine("Die Update-Komponenten werden aktualisiert aus " + updDir + "...");

				// Prefixes each message with the time and a type; if writing to the file fails,
				// the message still goes to the trace as an error.
				void log(String type, String message)
				{
					var now = DateTime.Now;
					message = now.ToLongTimeString() + " " + type + ": " + message;
					try
					{
						logFile.WriteLine(message);
						Trace.WriteLine(message);
					}
					catch (Exception uex)
					{
						Trace.TraceError("Fehler beim Schreiben in die Log-Datei {0}: {1}\r\n{2}", fileName, uex.Message, message);
					}
				}

				void logInfo(String text) => log("Info", text);
				void logError(String text) => log("Fehler", text);

				using (var readyEvent = CreateReadyEvent())
				{
					logFile.WriteLine("WaitHandle erstellt.");
					var svcCtl = GetServiceController();
					if (svcCtl == null)
					{
						log("Fehler", $"Der {AppInfo.ServiceDisplayName} wurde nicht gefunden.");
						return;
					}

					try
					{
						// If the service does not stop, nothing is copied and the event is never
						// set; the finally block still writes the closing line.
						if (!WaitForServiceExit(svcCtl, pa.ServiceProcessId, log))
							return;

						if (CopyFiles(updDir, instDir, log))
							log("Info", $"Neue Dienstkomponenten wurden erfolgreich installiert.");
						else
							log("Warnung", $"Nicht alle Dienstkomponenten konnten installiert werden.");

						// The event is set only after copying, whether or not every file was
						// copied, and before the installer host starts.
						readyEvent.Set();

						if (InstallerHost.Start(instDir, updDir, logInfo, logError))
							return;

						// Fallback: Dienst selbst in betrieb nehmen, das sollte aber nicht vorkommen
						try
						{
							log("Info", $"Der {AppInfo.ServiceDisplayName} wird gestartet...");
							svcCtl.Start();
							log("Info", $"Der {AppInfo.ServiceDisplayName} wurde gestartet.");
						}
						catch (Exception sex)
						{
							log("Fehler", $"Der {AppInfo.ServiceDisplayName} konnte nicht gestartet werden: {sex}.");
						}
					}
					finally
					{
						log("Info", "Dienst-Update beendet.");
						logFile.WriteLine(new String('=', 40) + " " + DateTime.Now.ToShortDateString() + " " + new String('=', 40));
					}
				}
			}
		}

		/// <summary>
		/// Manual reset and initially unsignalled: once set, it stays signalled for all waiters.
		/// </summary>
		private static EventWaitHandle CreateReadyEvent()
		{
			var sec = new EventWaitHandleSecurity();
			// The creator gets full control; authenticated users may only wait on the event, not
			// set or reset it.
			// Mono has no Windows user SIDs (WindowsIdentity.User is not implemented there) and
			// ignores the rules of a named event, so there the creator's rule is left out.
			SecurityIdentifier user = null;
			try { user = WindowsIdentity.GetCurrent().User; }
			catch (NotImplementedException) { }
			if (user != null)
				sec.AddAccessRule(new EventWaitHandleAccessRule(user, EventWaitHandleRights.FullControl, AccessControlType.Allow));
			sec.AddAccessRule(new EventWaitHandleAccessRule(new SecurityIdentifier(WellKnownSidType.AuthenticatedUserSid, null), EventWaitHandleRights.Synchronize, AccessControlType.Allow));
			// If the event already exists, some other process holds it and this security is not
			// applied, so this throws.
			var readyEvent = new EventWaitHandle(false, EventResetMode.ManualReset, AppInfo.SvcUpdateReadyEventName, out bool created, sec);
			if (!created)
				throw new InvalidOperationException($"WaitHandle {AppInfo.SvcUpdateReadyEventName} bereits vorhanden.");

			return readyEvent;
		}

		private static ServiceController GetServiceController()
		{
			try
			{
				return ServiceController.GetServices().FirstOrDefault(x => String.Equals(x.ServiceName, AppInfo.ServiceName, StringComparison.OrdinalIgnoreCase));
			}
			// Mono has no service control manager: the service list is not implemented there, so
			// the controller of the named service is taken as it is and its own calls fail below.
			catch (NotImplementedException)
			{
				return new ServiceController(AppInfo.ServiceName);
			}
		}

		/// <summary>
		/// Returns false only when the service or its process is still running after its 30-second
		/// wait, so the whole wait can last up to 60 seconds. A process id that no longer exists
		/// raises ArgumentException and counts as already exited. Any other lookup or wait error is
		/// logged as a warning and also counts as success.
		/// </summary>
		private static bool WaitForServiceExit(ServiceController ctl, Int32 processId, Action<String, String> log)
		{
			Process svcProcess;
			try { svcProcess = Process.GetProcessById(processId); }
			catch (ArgumentException) { svcProcess = null; }
			catch(Exception ex)
			{
				log("Warnung", $"Dienst-Prozess mit dem Id {processId} konnte nicht ermittelt werden: {ex}");
				svcProcess = null;
			}

			log("Info", $"Bitte warten, bis der {AppInfo.ServiceDisplayName} sich beendet hat...");

			if(ctl != null)
			{
				// WaitForStatus throws System.ServiceProcess.TimeoutException, which is the type
				// the alias at the top of the file makes this catch refer to.
				try{ ctl.WaitForStatus(ServiceControllerStatus.Stopped, TimeSpan.FromSeconds(30)); }
				catch(TimeoutException)
				{
					log("Fehler", $"Der {AppInfo.ServiceDisplayName} ist nach 30 Sekunden immer noch nicht beendet.");
					return false;
				}
				// Without a service control manager (Mono) only the process wait below applies.
				catch(NotImplementedException)
				{
					log("Warnung", $"Der Status des {AppInfo.ServiceDisplayName}es kann hier nicht abgefragt werden.");
				}
			}
			if (svcProcess == null)
				return true;

			using(svcProcess)
			{
				try
				{
					if (!svcProcess.HasExited && !svcProcess.WaitForExit(30000))
					{
						log("Fehler", $"Der Dienst-Prozess {processId} hat sich nicht innerhalb von 30 Sekunden beendet.");
						return false;
					}
					return true;
				}
				catch(Exception ex)
				{
					log("Warnung", $"Fehler beim Warten auf das Beenden des Dienst-Prozesses: {ex}");
					return true;
				}
			}
		}

		/// <summary>
		/// Copies each top-level file of updDir, without subfolders, over the same name in
		/// installDir, trying up to five times with 500 ms between tries. After a file's fifth
		/// failure it returns false at once and later files are not copied; three failures followed
		/// by a success count as success.
		/// </summary>
		private static Boolean CopyFiles(string updDir, string installDir, Action<String, String> log)
		{
			var di = new DirectoryInfo(updDir);
			foreach(var fi in di.GetFiles())
			{
				for(Int32 i = 0; i < 5; ++i)
				{
					try
					{

						// Schreibschutz entfernen
						var targetFile = new FileInfo(Path.Combine(installDir, fi.Name));
						if (targetFile.Exists && targetFile.Attributes.HasFlag(FileAttributes.ReadOnly))
							targetFile.Attributes = targetFile.Attributes ^ FileAttributes.ReadOnly;
						File.Copy(fi.FullName, targetFile.FullName, true);
						log("Info", "Datei " + fi.Name + " wurde nach " + installDir + " kopiert.");
					}
					catch (Exception copyEx)
					{
						if (i < 4)
						{
							log("Warnung", "Datei " + fi.FullName + " konnte nicht umkopiert werden: " + copyEx.Message);
							Thread.Sleep(500);
							continue;
						}
						else
						{
							log("Fehler", "Datei " + fi.FullName + " konnte nicht umkopiert werden: " + copyEx.Message);
							return false;
						}

					}
					// Reached only after a successful copy, leaving the retry loop for the next
					// file.
					break;
				}
			}

			return true;
		}

		#endregion
	}
}
