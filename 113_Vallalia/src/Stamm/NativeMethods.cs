/*
 * Declares kernel32 entry points for loading a native library, looking up an exported function in
 * it and freeing it again. LoadLibraryEx returns a SafeLibraryHandle, which GetProcAddress takes.
 * FreeLibrary takes a raw IntPtr and carries a reliability contract stating that it will not
 * corrupt state.
 */
using System;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using System.Security;

namespace Vallalia.Stamm
{
    internal static class NativeMethods
    {
        /// <summary>
        /// When passed to LoadLibraryEx with a full path, this flag makes Windows search for
        /// dependencies starting in that file's directory.
        /// </summary>
        internal const int LOAD_WITH_ALTERED_SEARCH_PATH = 0x00000008;

        [DllImport("kernel32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        internal static extern SafeLibraryHandle LoadLibraryEx(string libFilename, IntPtr reserved, int flags);

        [DllImport("kernel32.dll", CharSet = CharSet.Unicode)]
        [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
        [return: MarshalAs(UnmanagedType.Bool)]
        internal static extern bool FreeLibrary(IntPtr hModule);

        [DllImport("kernel32.dll", SetLastError = true)]
        internal static extern IntPtr GetProcAddress(SafeLibraryHandle hModule, string entryPoint);

    }
}
