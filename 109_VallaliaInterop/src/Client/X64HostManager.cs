using System;
using System.Diagnostics;

namespace Vallalia.Interop
{
    /// <summary>
    /// The object that the 64-bit interop host (Vallalia.Interop.X64Host.exe) serves over IPC
    /// remoting: it creates objects in the host's process and keeps the host alive. A client starts
    /// the host with <see cref="Start"/>; the host ends itself when it is idle or closed.
    /// </summary>
    public abstract class X64HostManager : MarshalByRefObject
    {
        public const string ExeName = "Vallalia.Interop.X64Host.exe";

        /// <summary>The object URI under which the host serves its manager.</summary>
        public const string Uri = "X64HostManager.rem";

        /// <summary>The IPC port name of the host with the given process id.</summary>
        public static string GetChannelName(int processId) => "Vallalia.Interop.X64Host_" + processId;

        /// <summary>Ends the host.</summary>
        public abstract void Close();

        /// <summary>Creates an object of the type in the host's process; it must be remotable.</summary>
        public abstract object CreateInstance(Type type, params object[] args);

        /// <summary>Restarts the host's idle timer.</summary>
        public abstract void KeepAlive();

        public T CreateInstance<T>(params object[] args) => (T)CreateInstance(typeof(T), args);

        /// <summary>
        /// Starts the host from this program's folder, waits for its ready event and connects to it.
        /// </summary>
        public static X64HostManager Start(TimeSpan timeout, out Process hostProcess) =>
            InteropHostStarter.Start<X64HostManager>(ExeName, GetChannelName, Uri, timeout, out hostProcess);

        /// <summary>The manager of a running host.</summary>
        public static X64HostManager Connect(int processId) =>
            InteropHostStarter.Connect<X64HostManager>(GetChannelName(processId), Uri);
    }
}
