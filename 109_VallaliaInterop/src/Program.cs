/*
 * Starts the host process. It requires exactly one argument naming an existing event, builds the
 * remoting context, and then sets that event so whoever created it can continue. It then runs the
 * Windows Forms message loop for that context inside an AssemblyResolver scope and a
 * DbConnectionManager scope, so the pool is released when the loop ends. KeepAlive is the shared
 * hook that remote calls use to restart the inactivity timer.
 */
using Vallalia.Reflection;
using System;
using System.Diagnostics;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using System.Runtime.Serialization.Formatters;
using System.Threading;
using System.Windows.Forms;
using System.Security.AccessControl;

namespace Vallalia.Interop
{
    internal static class Program
    {
        /// <summary>
        /// Set before the context is built, because RemotingAppContext derives its channel name
        /// from this id.
        /// </summary>
        internal static int MyProcId;
        private static RemotingAppContext appContext;
        private static bool isUserInteractive;

        [STAThread]
        private static void Main()
        {
            isUserInteractive = Environment.UserInteractive;
            if (isUserInteractive)
            {
                // aktuelle Look'n'Feels benutzen.
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);
            }

            var args = Environment.GetCommandLineArgs();
            EventWaitHandle readyEvent = null;

            // alle Warnungen/Fehler ausgeben
            var traceListener = new ConsoleTraceListener();
            traceListener.Filter = new EventTypeFilter(SourceLevels.Warning);
            Trace.Listeners.Add(traceListener);

            #region read command line and open ready event

            // GetCommandLineArgs puts the executable path at index 0, so a length of 2 means
            // exactly one user argument; any other count ends Main without signalling.
            if (args.Length == 2)
            {
                // zweites Argument ist der Name des Ready-Ereignisses.
                var readyEventName = args[1];
                try
                {
                    // Only Modify rights are requested, which is what Set needs.
                    readyEvent = EventWaitHandle.OpenExisting(readyEventName, EventWaitHandleRights.Modify);
                }
                catch (Exception ex)
                {
                    Trace.TraceError("EventWaitHandle '{0}' cannot be opened: {1}", readyEventName, ex.Message);
                    return;
                }
            }
            else
            {
                Trace.TraceWarning("Invalid usage: no event name specified.");
                return;
            }

            #endregion

            // The event is set in finally so the waiting side is released even if building the
            // context throws; that exception still propagates and Main ends before the message
            // loop.
            try
            {
                MyProcId = Process.GetCurrentProcess().Id;
                appContext = new RemotingAppContext();
            }
			finally
            {
                // Quelle ist bereit.
                readyEvent.Set();
                readyEvent.Close();
            }

            using (var resolver = new AssemblyResolver(true, true, Array.Empty<string>()))
            {
                using (new DbConnectionManager())
                {
                    // Blocks until ExitThread is called on the context by Close or the inactivity
                    // timer; the DbConnectionManager is then disposed first, then the resolver.
                    Application.Run(appContext);
                }
            }
        }

		/// <summary>
		/// Called on every remote request; it assumes appContext was already assigned in Main.
		/// </summary>
		internal static void KeepAlive()
		{
			appContext.RestartTimer();
            GC.Collect();
		}
	}
}
