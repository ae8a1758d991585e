/*
 * GDI+ start-up settings: requested version, debug callback pointer and two suppression switches.
 */
namespace Vallalia.Kanzlei.Scan.Twain
{
    internal struct StartupInput
    {
        public int GdiplusVersion;
        public System.IntPtr DebugEventCallback;
        public bool SuppressBackgroundThread;
        public bool SuppressExternalCodecs;
    }
}
