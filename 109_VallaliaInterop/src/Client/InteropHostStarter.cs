using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using System.Threading;

namespace Vallalia.Interop
{
    /// <summary>
    /// Starts an interop host program from this program's folder with the name of a ready event,
    /// waits until the host has set it and hands back the host's manager object over IPC remoting.
    /// </summary>
    internal static class InteropHostStarter
    {
        private static readonly object sync = new object();
        private static bool clientChannelRegistered;

        internal static T Start<T>(string exeName, Func<int, string> channelName, string uri, TimeSpan timeout, out Process hostProcess) where T : class
        {
            var readyEventName = "Vallalia.Interop.Ready_" + Guid.NewGuid().ToString("N");
            using (var readyEvent = new EventWaitHandle(false, EventResetMode.ManualReset, readyEventName))
            {
                var exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, exeName);
                hostProcess = Process.Start(new ProcessStartInfo(exe, readyEventName) { UseShellExecute = false, CreateNoWindow = true });
                var handles = new WaitHandle[] { readyEvent, new ProcessWaitHandle(hostProcess) };
                var signalled = WaitHandle.WaitAny(handles, timeout);
                if (signalled != 0)
                {
                    var message = signalled == WaitHandle.WaitTimeout
                        ? $"{exeName} hat sich nicht innerhalb von {timeout.TotalSeconds:0} Sekunden bereit gemeldet."
                        : $"{exeName} wurde beendet, bevor er sich bereit gemeldet hat (Exit-Code {hostProcess.ExitCode}).";
                    if (signalled == WaitHandle.WaitTimeout)
                        try { hostProcess.Kill(); } catch (InvalidOperationException) { }
                    throw new InvalidOperationException(message);
                }
            }
            return Connect<T>(channelName(hostProcess.Id), uri);
        }

        internal static T Connect<T>(string channelName, string uri) where T : class
        {
            lock (sync)
            {
                if (!clientChannelRegistered)
                {
                    ChannelServices.RegisterChannel(new IpcClientChannel(), false);
                    clientChannelRegistered = true;
                }
            }
            return (T)Activator.GetObject(typeof(T), "ipc://" + channelName + "/" + uri);
        }

        /// <summary>Signalled when the process ends.</summary>
        private sealed class ProcessWaitHandle : WaitHandle
        {
            internal ProcessWaitHandle(Process process)
            {
                SafeWaitHandle = new Microsoft.Win32.SafeHandles.SafeWaitHandle(process.Handle, false);
            }
        }
    }
}
