/*
 * Starts a helper process that a waiting process signals through a named event. It requires
 * exactly one command-line argument, the name of an existing EventWaitHandle, and stops with a
 * trace message otherwise. It creates the remoting context, then sets and closes the event. It
 * then runs the message loop until the context exits. KeepAlive lets remote calls push back the
 * inactivity shutdown.
 */
using System;
using System.Diagnostics;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using System.Runtime.Serialization.Formatters;
using System.Threading;
using System.Windows.Forms;
using Vallalia.Reflection;

namespace Vallalia.Interop
{
	internal static class Program
	{
		internal static int MyProcId;
		private static RemotingAppContext appContext;
		private static bool isUserInteractive;

		/// <summary>
		/// Der Haupteinstiegspunkt für die Anwendung.
		/// </summary>
		[STAThread()]
		private static void Main()
		{
			isUserInteractive = Environment.UserInteractive;
			if (isUserInteractive)
			{
				Application.EnableVisualStyles();
				Application.SetCompatibleTextRenderingDefault(false);
			}

			string[] commandLineArgs = Environment.GetCommandLineArgs();
			EventWaitHandle ewh = null;
			ConsoleTraceListener ctl = new ConsoleTraceListener();
			Trace.Listeners.Add(ctl);
			// GetCommandLineArgs puts the executable path at index 0, so a length of 2 means
			// exactly one user argument, the event name.
			if (commandLineArgs.Length == 2)
			{
				string eventHandleName = commandLineArgs[1];
				try
				{
					ewh = EventWaitHandle.OpenExisting(eventHandleName, System.Security.AccessControl.EventWaitHandleRights.Modify);
				}
				catch (Exception ex)
				{
					Trace.TraceError("EventWaitHandle '{0}' cannot be opened: {1}", eventHandleName, ex.Message);
					return;
				}
			}
			else
			{
				Trace.TraceWarning("Invalid usage: no event name specified.");
				return;
			}

			try
			{
				MyProcId = Process.GetCurrentProcess().Id;
				appContext = new RemotingAppContext();
			}
			finally
			{
				// Because this is in finally, the event is signaled even when building
				// RemotingAppContext throws; that exception then still leaves Main.
				ewh.Set();
				ewh.Close();
			}

			using (new AssemblyResolver(true, true, Array.Empty<string>()))
			{
				using (new DbConnectionManager())
				{
					// Run returns after ExitThread; the DbConnectionManager is disposed first,
					// then the AssemblyResolver.
					Application.Run(appContext);
				}
			}
		}

		internal static void KeepAlive()
		{
			appContext.RestartTimer();
			GC.Collect();
		}
	}
}
