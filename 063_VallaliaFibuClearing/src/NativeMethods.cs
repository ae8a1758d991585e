/*
 * Win32 imports from kernel32 for loading a DLL at run time, looking up an exported function by
 * name and unloading the module again.
 */
using System;
using System.Runtime.InteropServices;
using Vallalia.Stamm;

namespace Vallalia.Fibu.Clearing
{
    static class NativeMethods
    {
        /// <summary>
        /// With an absolute path, this LoadLibraryEx flag makes Windows search the DLL's own folder
        /// for its dependencies.
        /// </summary>
        internal const int LOAD_WITH_ALTERED_SEARCH_PATH = 0x00000008;

        [DllImport("kernel32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        internal static extern SafeLibraryHandle LoadLibraryEx(string libFilename, IntPtr reserved, Int32 flags);

        [DllImport("kernel32.dll", CharSet = CharSet.Unicode), System.Runtime.ConstrainedExecution.ReliabilityContract(System.Runtime.ConstrainedExecution.Consistency.WillNotCorruptState, System.Runtime.ConstrainedExecution.Cer.Success)]
        internal static extern bool FreeLibrary(IntPtr hModule);

        [DllImport("kernel32.dll", EntryPoint = "GetProcAddress", SetLastError = true)]
        internal static extern IntPtr GetProcAddress(SafeLibraryHandle hModule, string entryPoint);
    }
}
