/*
 * Hosts the remoting endpoint. The constructor registers an IPC server channel whose port name
 * comes from the process id, publishes a RemotingManager under X64HostManager.Uri, and starts a
 * one-shot inactivity timer. Each RestartTimer call pushes the deadline back by InactivityTimeout;
 * if the deadline passes, the context exits its message loop.
 */
using System;
using System.Collections;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using System.Runtime.Serialization.Formatters;
using System.Security.Principal;
using System.Threading;
using System.Windows.Forms;

namespace Vallalia.Interop
{
    internal sealed class RemotingAppContext : ApplicationContext
    {
		/// <summary>
		/// Milliseconds, so one minute without a keep-alive before shutdown.
		/// </summary>
		internal static readonly int InactivityTimeout = 60000;
		readonly object syncRoot;
        readonly RemotingManager manager;
        System.Threading.Timer timer;

        internal RemotingAppContext()
		{
			syncRoot = new object();

			Hashtable properties = new Hashtable();
            properties.Add("portName", X64HostManager.GetChannelName(Program.MyProcId));
            // The current account name is used as the authorized group, restricting channel
            // connections to that identity.
            properties.Add("authorizedGroup", WindowsIdentity.GetCurrent().Name);

            BinaryServerFormatterSinkProvider serverProv = new BinaryServerFormatterSinkProvider();
            // Full level lets the binary formatter deserialize the Type and argument objects that
            // CreateInstance receives.
            serverProv.TypeFilterLevel = TypeFilterLevel.Full;

            ChannelServices.RegisterChannel(new IpcServerChannel(properties, serverProv), true);

			manager = new RemotingManager(this);
			RemotingServices.Marshal(manager, X64HostManager.Uri, typeof(RemotingManager));

			RestartTimer();
		}

        #region internal code

		#region event methods

		internal void RestartTimer()
		{
			lock (syncRoot)
			{
				// Created lazily under the lock so concurrent callers share one timer.
				if (timer == null)
				{
					timer = new System.Threading.Timer(new TimerCallback(OnTimeoutTick));
				}

				// An infinite period makes the timer one-shot; a call at 50 s moves the deadline
				// to 110 s.
				timer.Change(InactivityTimeout, Timeout.Infinite);
			}
		}

		private void OnTimeoutTick(object unused)
		{
			System.Diagnostics.Trace.TraceError("Timeout in X86Host {0}, shutting down.", Program.MyProcId);
			// Runs on a thread-pool thread; ExitThread ends Application.Run in Main.
			ExitThread();
		}

		#endregion event methods

		#endregion internal code
	}
}
