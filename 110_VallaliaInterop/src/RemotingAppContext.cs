/*
 * Hosts the IPC server. The constructor registers a channel named from the process id, with the
 * current user's name as authorized group. It publishes one RemotingManager at X86HostManager.Uri
 * and starts a one-shot timer. The timer ends the message loop unless RestartTimer is called again
 * within InactivityTimeout.
 */
using System;
using System.Collections;
using System.Diagnostics;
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
		internal const int InactivityTimeout = 1000 * 60; // 1 Minute
		private System.Threading.Timer timer;
		private readonly object syncRoot;
		private readonly RemotingManager manager;

		internal RemotingAppContext()
		{
			syncRoot = new object();
			var channelDict = new Hashtable();
			// Program.MyProcId must already be set when this constructor runs, since the channel
			// name is derived from it.
			channelDict.Add("portName", X86HostManager.GetChannelName(Program.MyProcId));
			using (var currentIdentity = WindowsIdentity.GetCurrent())
			{
				channelDict.Add("authorizedGroup", currentIdentity.Name);
			}
			var formatterProvider = new BinaryServerFormatterSinkProvider();
			formatterProvider.TypeFilterLevel = TypeFilterLevel.Full;
			ChannelServices.RegisterChannel(new IpcServerChannel(channelDict, formatterProvider), true);

			this.manager = new RemotingManager(this);
			RemotingServices.Marshal(this.manager, X86HostManager.Uri, typeof(RemotingManager));
			RestartTimer();
		}

		internal void RestartTimer()
		{
			// The lock keeps concurrent remote calls from creating two timers.
			lock (syncRoot)
			{
				if (timer == null)
					timer = new System.Threading.Timer(new TimerCallback(OnTimeoutTick));

				// A period of Infinite makes the timer fire once, after 60000 ms; each call moves
				// that deadline a full minute later.
				timer.Change(InactivityTimeout, Timeout.Infinite);
			}
		}

		private void OnTimeoutTick(object unused)
		{
			Trace.TraceError("Timeout in X86Host {0}, shutting down.", Program.MyProcId);
			// This runs on a thread-pool thread and ends Application.Run in Main.
			ExitThread();
		}
	}
}
