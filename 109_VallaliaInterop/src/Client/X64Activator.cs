using System;
using System.Diagnostics;

namespace Vallalia.Interop
{
    /// <summary>
    /// Creates objects that need a 64-bit process: in this process when it is one, else (with
    /// remoting) in the interop host Vallalia.Interop.X64Host.
    /// </summary>
    public sealed class X64Activator : HostActivator
    {
        private X64HostManager manager;

        public X64Activator() : this(IntPtr.Size == 4, null)
        {
        }

        public X64Activator(bool useRemoting, TraceSource traceSource) : base(useRemoting, traceSource)
        {
        }

        /// <summary>True when the host program lies beside this program.</summary>
        public static bool IsAvailable => HostExists(X64HostManager.ExeName);

        protected override bool HostStarted => manager != null;

        protected override MarshalByRefObject StartHost(TimeSpan timeout, out Process process) =>
            manager = X64HostManager.Start(timeout, out process);

        protected override object CreateInHost(Type type, object[] args) => manager.CreateInstance(type, args);

        protected override void CloseHost()
        {
            var m = manager;
            manager = null;
            m.Close();
        }
    }
}
