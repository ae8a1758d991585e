using System;
using System.Runtime.InteropServices;

namespace Vallalia.Kanzlei.Scan.Twain
{
    /// <summary>
    /// Allocates, locks and frees the memory handles that are exchanged with the TWAIN data source
    /// (capability containers, native transfer DIBs). Handles are Windows global memory (GHND),
    /// which the data source manager expects from a TWAIN 1.x application and accepts from a
    /// 2.x one; a manager that offers its own memory entry points (DF_DSM2) is not asked for them.
    /// Where kernel32 does not exist (Mono on Linux), process heap memory stands in, and a handle
    /// is its own pointer.
    /// </summary>
    internal sealed class TwainMemManager
    {
        private const int DF_DSM2 = 0x10000000;

        private readonly bool useGlobalMemory;

        private TwainMemManager(bool useGlobalMemory)
        {
            this.useGlobalMemory = useGlobalMemory;
        }

        /// <summary>
        /// The memory manager for the application identity after MSG_OPENDSM.
        /// </summary>
        internal static TwainMemManager FromIdentity(Identity appIdentity)
        {
            if (appIdentity == null)
                throw new ArgumentNullException("appIdentity");

            if ((appIdentity.SupportedGroups & DF_DSM2) != 0)
                System.Diagnostics.Trace.TraceInformation("TwainMemManager: DSM 2.x, Speicher wird global angelegt.");

            return new TwainMemManager(Environment.OSVersion.Platform == PlatformID.Win32NT);
        }

        internal IntPtr AllocMem(int size)
        {
            if (useGlobalMemory)
            {
                IntPtr handle = GlobalAlloc(GlobalMemoryFlag.GHND, new UIntPtr((uint)size));
                if (handle == IntPtr.Zero)
                    throw new OutOfMemoryException();
                return handle;
            }

            IntPtr ptr = Marshal.AllocHGlobal(size);
            // GHND zeroes the memory; the heap memory is zeroed the same way.
            for (int i = 0; i < size; i++)
                Marshal.WriteByte(ptr, i, 0);
            return ptr;
        }

        internal IntPtr LockMem(IntPtr handle)
        {
            if (useGlobalMemory)
                return GlobalLock(handle);
            return handle;
        }

        internal void UnlockMem(IntPtr handle)
        {
            if (useGlobalMemory)
                GlobalUnlock(handle);
        }

        internal void FreeMem(IntPtr handle)
        {
            if (useGlobalMemory)
                GlobalFree(handle);
            else
                Marshal.FreeHGlobal(handle);
        }

        [DllImport("kernel32.dll", ExactSpelling = true)]
        private static extern IntPtr GlobalAlloc(GlobalMemoryFlag flags, UIntPtr size);

        [DllImport("kernel32.dll", ExactSpelling = true)]
        private static extern IntPtr GlobalLock(IntPtr handle);

        [DllImport("kernel32.dll", ExactSpelling = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool GlobalUnlock(IntPtr handle);

        [DllImport("kernel32.dll", ExactSpelling = true)]
        private static extern IntPtr GlobalFree(IntPtr handle);
    }
}
