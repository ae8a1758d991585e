/*
 * Starts a helper process from the update directory and waits until it signals through a global
 * named event that it is ready. Start copies the listed host components from the install directory
 * over any existing copies, then launches the first one with the caller's process id in an
 * environment variable. It polls for the event before waiting on it, and every failure is logged
 * through logError and turned into false.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Security.AccessControl;
using System.Threading;
using IO = System.IO;

namespace Vallalia.Deployment
{
	static class InstallerHost
	{
		const String hostReadyEventName = "Global\\InstHostReady_{6AC5DE3A-314C-4C1F-BE43-A69295EAA0EA}";
		/// <summary>
		/// A copy failure returns false before anything is started, and files copied up to that
		/// point stay in updDir.
		/// </summary>
		internal static bool Start(string installDir, string updDir, Action<String> logInfo, Action<String>logError)
		{
			string hostApp;

			try
			{
				foreach (var i in AppInfo.InstallerHostComponents)
				{
					var srcFile = Path.Combine(installDir, i);
					var destFile = Path.Combine(updDir, i);
					global::System.IO.File.Copy(srcFile, destFile, true);
					logInfo?.Invoke("Datei kopiert: " + srcFile + " -> " + destFile);
				}
			}
			catch(Exception ex)
			{
				logError?.Invoke("Fehler beim Umkopieren der Hostanwendung: " + ex.Message);
				return false;
			}

			hostApp = Path.Combine(updDir, AppInfo.InstallerHostComponents[0]);
			var pid = Process.GetCurrentProcess().Id;
			var psi = new ProcessStartInfo(hostApp) { UseShellExecute = false, CreateNoWindow = true, WorkingDirectory = updDir };
			psi.EnvironmentVariables[AppInfo.ServiceProcessIdEnvToken] = pid.ToString();

			try
			{
				var p = Process.Start(psi);
				// The process is not awaited; only its handle is released, and readiness comes
				// from the event.
				p?.Dispose();
				logInfo?.Invoke($"{hostApp} wurde aus dem Parent-Prozess {pid} gestartet.");

				using (var readyEvent = OpenReadyHandle())
				{
					if (readyEvent == null)
					{
						logError?.Invoke(AppInfo.InstallerHostComponents[0] + " hat nicht innerhalb von 30 Sekunden seine Bereitschaft signalisiert.");
						return false;
					}

					logInfo?.Invoke("Warten, bist " + AppInfo.InstallerHostComponents[0] + " die Initialisierung abgeschlossen hat.");
					// Opening the event and waiting for its signal are two separate waits, so the
					// host may take up to 60 seconds in all.
					if (!readyEvent.WaitOne(TimeSpan.FromSeconds(30)))
					{
						logError?.Invoke(AppInfo.InstallerHostComponents[0] + " hat nicht innerhalb von 30 Sekunden die Initialisierung abgeschlossen.");
						return false;
					}
				}

				logInfo?.Invoke("Initialisierung von " + AppInfo.InstallerHostComponents[0] + " abgeschlossen.");

				return true;
			}
			catch(Exception ex)
			{
				logError?.Invoke($"Konnte {hostApp} nicht starten: {ex}");
				return false;
			}
		}

		/// <summary>
		/// Polls 60 times at 500 ms, about 30 seconds, because the event may not exist yet right
		/// after the host starts; returns null if it never appears.
		/// </summary>
		private static EventWaitHandle OpenReadyHandle()
		{
			for (int i = 0; i < 60; ++i)
			{
				if (EventWaitHandle.TryOpenExisting(hostReadyEventName, EventWaitHandleRights.Synchronize, out EventWaitHandle eh))
					return eh;
				Thread.Sleep(500);
			}

			// Timeout!
			return null;
		}
	}
}
