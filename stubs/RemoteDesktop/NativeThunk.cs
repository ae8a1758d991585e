// Part of the remote-desktop client stand-in: the client hands a plug-in native function pointers and calls the
// plug-in's callbacks through native pointers. The runtime here maps a pointer made from a managed delegate back to
// that delegate (and its own type), so each pointer that crosses between the two sides goes through a small native
// jump stub (x86-64: jmp [rip+0]; arm64: ldr x16 / br x16; then the target), as a native client's pointers would.
using System;
using System.Runtime.InteropServices;

namespace RemoteDesktop
{
    internal static class NativeThunk
    {
        [DllImport("libc", SetLastError = true)]
        private static extern IntPtr mmap(IntPtr addr, UIntPtr length, int prot, int flags, int fd, IntPtr offset);

        /// <summary>A native pointer that jumps to target (a fresh page each, so no stale instruction cache).</summary>
        internal static IntPtr To(IntPtr target)
        {
            byte[] code;
            if (RuntimeInformation.ProcessArchitecture == Architecture.Arm64)
                code = new byte[] { 0x50, 0x00, 0x00, 0x58, 0x00, 0x02, 0x1F, 0xD6 }; // ldr x16, #8; br x16
            else if (RuntimeInformation.ProcessArchitecture == Architecture.X64)
                code = new byte[] { 0xFF, 0x25, 0, 0, 0, 0 }; // jmp [rip+0]
            else
                return target;
            // PROT_READ|PROT_WRITE|PROT_EXEC, MAP_PRIVATE|MAP_ANONYMOUS
            IntPtr stub = mmap(IntPtr.Zero, (UIntPtr)4096, 7, 0x22, -1, IntPtr.Zero);
            if (stub == new IntPtr(-1))
                throw new InvalidOperationException("mmap failed: " + Marshal.GetLastWin32Error());
            Marshal.Copy(code, 0, stub, code.Length);
            Marshal.WriteIntPtr(stub, code.Length, target);
            return stub;
        }

        internal static IntPtr To(Delegate target)
        {
            return To(Marshal.GetFunctionPointerForDelegate(target));
        }

        internal static T Delegate<T>(IntPtr native) where T : class
        {
            return Marshal.GetDelegateForFunctionPointer(To(native), typeof(T)) as T;
        }
    }
}
