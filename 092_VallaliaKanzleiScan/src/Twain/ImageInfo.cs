using System.Runtime.InteropServices;

namespace Vallalia.Kanzlei.Scan.Twain
{
    /// <summary>
    /// TW_IMAGEINFO: what a TWAIN source reports about the image about to be transferred. The
    /// resolutions are TWAIN fixed-point numbers (whole part and 1/65536 fraction).
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 2)]
    internal struct ImageInfo
    {
        private short xResolutionWhole;
        private ushort xResolutionFrac;
        private short yResolutionWhole;
        private ushort yResolutionFrac;
        public int ImageWidth;
        public int ImageLength;
        public short SamplesPerPixel;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public short[] BitsPerSample;
        public short BitsPerPixel;
        public ushort Planar;
        public short PixelType;
        public ushort Compression;

        public float XResolution => xResolutionWhole + xResolutionFrac / 65536f;

        public float YResolution => yResolutionWhole + yResolutionFrac / 65536f;
    }
}
