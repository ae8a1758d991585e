using System.Runtime.InteropServices;

namespace Vallalia.Kanzlei.Scan.Twain
{
    /// <summary>
    /// A palette entry of a device-independent bitmap.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    internal class RGBQUAD
    {
        public byte rgbBlue;
        public byte rgbGreen;
        public byte rgbRed;
        public byte rgbReserved;
    }
}
