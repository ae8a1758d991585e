using System.Runtime.InteropServices;

namespace Vallalia.Kanzlei.Scan.Twain
{
    /// <summary>
    /// TW_PENDINGXFERS: number of transfers the source still holds after a transfer was ended.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 2)]
    internal class PendingXfers
    {
        public short Count;
        public int EOJ;
    }
}
