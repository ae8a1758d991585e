using System;
using System.Runtime.InteropServices;

namespace Vallalia.Kanzlei.Scan.Twain
{
    /// <summary>
    /// Memory for TWAIN containers and transferred images: moveable blocks of the Windows global heap
    /// (GHND), locked for access. The manager of an opened data source manager is got from the
    /// application's identity.
    /// </summary>
    internal sealed class TwainMemManager
    {
        private TwainMemManager()
        {
        }

        /// <summary>
        /// The memory manager for the application that opened the data source manager; the global heap
        /// serves every identity.
        /// </summary>
        public static TwainMemManager FromIdentity(Identity appIdentity)
        {
            if (appIdentity == null)
                throw new ArgumentNullException(nameof(appIdentity));
            return new TwainMemManager();
        }

        public IntPtr AllocMem(int size)
        {
            var handle = GlobalAlloc(GlobalMemoryFlag.GHND, new UIntPtr((uint)size));
            if (handle == IntPtr.Zero)
                throw new OutOfMemoryException();
            return handle;
        }

        public IntPtr LockMem(IntPtr handle)
        {
            return GlobalLock(handle);
        }

        public void UnlockMem(IntPtr handle)
        {
            GlobalUnlock(handle);
        }

        public void FreeMem(IntPtr handle)
        {
            GlobalFree(handle);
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
