using System;
using System.Diagnostics;

namespace Vallalia.Interop
{
    /// <summary>
    /// Creates objects that need a 32-bit process: in this process when it is one, else (with
    /// remoting) in the interop host Vallalia.Interop.X86Host.
    /// </summary>
    public sealed class X86Activator : HostActivator
    {
        private X86HostManager manager;

        public X86Activator() : this(IntPtr.Size == 8, null)
        {
        }

        public X86Activator(bool useRemoting, TraceSource traceSource) : base(useRemoting, traceSource)
        {
        }

        /// <summary>True when the host program lies beside this program.</summary>
        public static bool IsAvailable => HostExists(X86HostManager.ExeName);

        protected override bool HostStarted => manager != null;

        protected override MarshalByRefObject StartHost(TimeSpan timeout, out Process process) =>
            manager = X86HostManager.Start(timeout, out process);

        protected override object CreateInHost(Type type, object[] args) => manager.CreateInstance(type, args);

        protected override void CloseHost()
        {
            var m = manager;
            manager = null;
            m.Close();
        }
    }
}
