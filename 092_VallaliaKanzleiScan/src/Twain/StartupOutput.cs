/*
 * Receives the hook and unhook function pointers produced at start-up.
 */
namespace Vallalia.Kanzlei.Scan.Twain
{
    internal struct StartupOutput
    {
        public System.IntPtr hook;
        public System.IntPtr unhook;
    }
}
