using System.Runtime.InteropServices;
using Vallalia.Kanzlei.Scan.Twain.Dials;

namespace Vallalia.Kanzlei.Scan.Twain
{
    /// <summary>
    /// TW_IMAGEINFO: size, resolution and format of the image the source is about to transfer.
    /// The resolutions are TW_FIX32 in the structure and read as float.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 2)]
    internal class ImageInfo
    {
        private TW_FIX32 xResolution;
        private TW_FIX32 yResolution;
        public int ImageWidth;
        public int ImageLength;
        public short SamplesPerPixel;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public short[] BitsPerSample = new short[8];
        public short BitsPerPixel;
        public short Planar;
        public short PixelType;
        public short Compression;

        public float XResolution => xResolution.Value;

        public float YResolution => yResolution.Value;
    }
}
