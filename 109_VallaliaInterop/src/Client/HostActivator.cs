using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;

namespace Vallalia.Interop
{
    /// <summary>
    /// The work of the X64/X86 activators: objects are created in this process, or, with remoting,
    /// in the interop host that is started at the first call and closed on Dispose.
    /// </summary>
    public abstract class HostActivator : IActivator
    {
        private static readonly TimeSpan StartTimeout = TimeSpan.FromSeconds(30);
        private readonly TraceSource traceSource;
        private Process hostProcess;
        private bool disposed;

        protected HostActivator(bool useRemoting, TraceSource traceSource)
        {
            RemotingActive = useRemoting;
            this.traceSource = traceSource;
        }

        public bool RemotingActive { get; }

        /// <summary>Starts the host and returns its manager.</summary>
        protected abstract MarshalByRefObject StartHost(TimeSpan timeout, out Process process);

        protected abstract object CreateInHost(Type type, object[] args);

        protected abstract void CloseHost();

        protected abstract bool HostStarted { get; }

        protected static bool HostExists(string exeName) => File.Exists(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, exeName));

        public T CreateInstance<T>(params object[] args)
        {
            if (disposed)
                throw new ObjectDisposedException(GetType().Name);

            if (!RemotingActive)
            {
                try
                {
                    return (T)Activator.CreateInstance(typeof(T), BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, args, null);
                }
                catch (TargetInvocationException ex) when (ex.InnerException != null)
                {
                    throw ex.InnerException;
                }
            }

            if (!HostStarted)
            {
                StartHost(StartTimeout, out hostProcess);
                traceSource?.TraceEvent(TraceEventType.Information, 0, "Interop-Host {0} gestartet.", hostProcess.Id);
            }
            return (T)CreateInHost(typeof(T), args);
        }

        public void Dispose()
        {
            if (disposed)
                return;
            disposed = true;
            if (HostStarted)
            {
                try
                {
                    CloseHost();
                }
                catch (Exception ex)
                {
                    // The host ends by itself when it stays idle.
                    traceSource?.TraceEvent(TraceEventType.Warning, 0, "Interop-Host konnte nicht beendet werden: {0}", ex.Message);
                }
            }
            hostProcess?.Dispose();
            hostProcess = null;
        }
    }
}
