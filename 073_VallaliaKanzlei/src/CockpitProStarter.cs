/*
 * Starts the process-manager executable with command-line switches that select a process, a
 * position, a client, a person or a view. It can then block until the started process signals a
 * named event whose name ends with its process id. The executable path is resolved once, on first
 * use. Every public Start method builds an argument string and hands it to StartProcess, which
 * owns the launch and the wait.
 */
using System;
using System.Diagnostics;
using System.Threading;

namespace Vallalia.Kanzlei
{
	public static class CockpitProStarter
	{
		private static readonly object syncRoot = new object();
		private const string ReadyEventName = "{EC09DA77-6AD3-467E-9B66-B1C33FB02715}";
		private static string exeName;

		public static string ExeName
		{
			get
			{
				// The inner null check under the lock stops two threads from both building the
				// path. The outer check avoids taking the lock once the path is set.
				if (exeName == null)
				{
					lock (syncRoot)
					{
						if (exeName == null)
							exeName = System.IO.Path.Combine(Vallalia.Config.Winmenue.LocalAssemblyDir, "Vallalia.ProzessManager.exe");
					}
				}

				return exeName;
			}
		}

#pragma warning disable CS0618

		[CLSCompliant(false)]
		public static void Start(string adresscode, int bereichNr, uint mandantNr, int waitTimeOut)
		{
			StartProcess(GetArgString((int)mandantNr, adresscode, bereichNr), waitTimeOut);
		}
		
		public static void Start(Guid prozessId, int waitTimeOut)
		{
			StartProcess(GetArgString(prozessId), waitTimeOut);
		}

		public static void Start(Guid prozessGuid, Guid positionGuid, int waitTimeOut)
		{
			StartProcess("/prozess:" + prozessGuid + " /jumpto:" + positionGuid, waitTimeOut);
		}

		public static void Start(Guid prozessGuid, Guid positionGuid, long pluginDokumentId, int waitTimeOut)
		{
			StartProcess("/prozess:" + prozessGuid + " /jumpto:" + positionGuid + " /jumptoplugindokument:" + pluginDokumentId, waitTimeOut);
		}

		public static void Start(long prozessId, int waitTimeOut)
		{
			StartProcess("/prozessid:" + prozessId.ToString(), waitTimeOut);
		}

		public static void Start(long personId, long mandantId, int waitTimeOut)
		{
			// Exactly one id must be positive. For example, personId 0 and mandantId 5 yields
			// /mandantid:5, while 3 and 5, or 0 and 0, throw.
			if (personId < 1 && mandantId < 1)
				throw new ArgumentException("PersonId oder Mandantid muss angegeben werden.");
			if (personId > 0 && mandantId > 0)
				throw new ArgumentException("Es darf nicht PersonId und MandantId angegeben werden.");

			StartProcess((mandantId > 0) ? $"/mandantid:{mandantId}" : $"/personid:{personId}", waitTimeOut);
		}

		public static void StartAuswertung(int waitTimeOut)
		{
			StartProcess("/auswertung", waitTimeOut);
		}

		public static void StartArchiv(int waitTimeOut)
		{
			StartProcess("/archiv", waitTimeOut);
		}

		public static void StartFunktionen(int waitTimeOut)
		{
			StartProcess("/funktionen", waitTimeOut);
		}


		[CLSCompliant(false)]
		public static void StartESTpro(uint mandantNr, string adresscode, int bereichNr, int veranlagungsjahr, int waitTimeOut)
		{
			// The address code is wrapped in quotes, as in GetArgString, so it stays one argument.
			StartProcess(
				string.Format(@"/mandant:{0} /adresse:""{1}"" /bereich:{2} /est:{3}", mandantNr, adresscode, bereichNr, veranlagungsjahr), waitTimeOut);
		}

		public static string GetArgString(Guid prozessId)
		{
			return "/prozess:" + prozessId;
		}

		public static string GetArgString(int mandantNr, string adresscode, int bereichNr)
		{
			return "/mandant:" + mandantNr + " /adresse:\"" + adresscode + "\" /bereich:" + bereichNr;
		}

		private static void StartProcess(string parameter, int waitTimeOut)
		{
			using (Process process = Process.Start(ExeName, parameter))
			{
				try
				{
					// Waits only for a positive timeout in milliseconds or for -1, which WaitOne
					// treats as infinite. A value of 0 or any other negative returns right after
					// launch. The caller cannot tell whether the wait ended by signal or by
					// timeout.
					if (process != null && (waitTimeOut > 0 || waitTimeOut == -1))
					{
						using (EventWaitHandle readyEvent = CreateWaitHandle(process.Id))
							readyEvent.WaitOne(waitTimeOut);
					}
				}
				catch (InvalidOperationException)
				{
				}
				catch (PlatformNotSupportedException)
				{
				}
			}
		}

		/// <summary>
		/// Opens the manual-reset event if it already exists, or creates it otherwise, so the wait
		/// works whichever side reaches it first. The name is the GUID constant followed by the
		/// process id; for example, id 4120 appends 4120.
		/// </summary>
		private static EventWaitHandle CreateWaitHandle(int processId)
		{
			bool created;
			return new EventWaitHandle(false, EventResetMode.ManualReset, ReadyEventName + processId, out created);
		}
	}
}
