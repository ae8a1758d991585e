using System;
using System.Diagnostics;

namespace Vallalia.Interop
{
    /// <summary>
    /// The object that the 32-bit interop host (Vallalia.Interop.X86Host.exe) serves over IPC
    /// remoting: it creates objects in the host's process and keeps the host alive. A client starts
    /// the host with <see cref="Start"/>; the host ends itself when it is idle or closed.
    /// </summary>
    public abstract class X86HostManager : MarshalByRefObject
    {
        public const string ExeName = "Vallalia.Interop.X86Host.exe";

        /// <summary>The object URI under which the host serves its manager.</summary>
        public const string Uri = "X86HostManager.rem";

        /// <summary>The IPC port name of the host with the given process id.</summary>
        public static string GetChannelName(int processId) => "Vallalia.Interop.X86Host_" + processId;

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
        public static X86HostManager Start(TimeSpan timeout, out Process hostProcess) =>
            InteropHostStarter.Start<X86HostManager>(ExeName, GetChannelName, Uri, timeout, out hostProcess);

        /// <summary>The manager of a running host.</summary>
        public static X86HostManager Connect(int processId) =>
            InteropHostStarter.Connect<X86HostManager>(GetChannelName(processId), Uri);
    }
}
