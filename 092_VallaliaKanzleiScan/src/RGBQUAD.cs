using System.Runtime.InteropServices;

namespace Vallalia.Kanzlei.Scan
{
    /// <summary>
    /// One palette entry of a DIB (blue, green, red, reserved).
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal class RGBQUAD
    {
        public byte rgbBlue;
        public byte rgbGreen;
        public byte rgbRed;
        public byte rgbReserved;
    }
}
