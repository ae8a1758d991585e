/*
 * Writes warnings, info and errors both to the trace listeners and to a shared log file. Before
 * the first message of the process, it writes the product name and version.
 */
using System;
using System.Windows.Forms;
using Vallalia.Config;
using Vallalia.Diagnostics;

namespace Vallalia.Anlag.Lib
{
	public static class VallaliaAnlagLogger
	{
		#region private fields

		private static readonly LogFile logFile;
		private static bool appLogged;

		#endregion

		#region constructor

		static VallaliaAnlagLogger()
		{
			// The log file lives on the central drive and is created once, before the first use of
			// any method.
			logFile = new LogFile(Winmenue.ZentralesLaufwerk, "vallalia.anlag", 30, 160);
		}

		#endregion

		#region public methods

		public static bool LogWarning(string format, params object[] args)
		{
			string msg;
			// A format string that does not match its arguments, such as "{0}" with none, is
			// logged as given instead of throwing.
			try
			{
				msg = String.Format(format, args);
			}
			catch
			{
				msg = format;
			}
			LogApp();
			System.Diagnostics.Trace.TraceWarning(msg);
			return logFile.LogEntry(LogEntryType.Warning, msg);
		}

		public static bool LogInfo(string format, params object[] args)
		{
			string msg;
			try
			{
				msg = String.Format(format, args);
			}
			catch
			{
				msg = format;
			}
			LogApp();
			System.Diagnostics.Trace.TraceInformation(msg);
			return logFile.LogEntry(LogEntryType.Info, msg);
		}

		public static bool LogError(string format, params object[] args)
		{
			string msg;
			try
			{
				msg = String.Format(format, args);
			}
			catch
			{
				msg = format;
			}
			LogApp();
			System.Diagnostics.Trace.TraceError(msg);
			return logFile.LogEntry(LogEntryType.Error, msg);
		}

		private static void LogApp()
		{
			// Checked before and again inside the lock, so that concurrent first calls write the
			// header only once.
			if (appLogged)
			{
				return;
			}

			lock (logFile)
			{
				if (appLogged)
				{
					return;
				}
				logFile.LogInfo(Application.ProductName + " Version " + Application.ProductVersion);
				logFile.Flush();
				appLogged = true;
			}
		}

		#endregion
	}
}
