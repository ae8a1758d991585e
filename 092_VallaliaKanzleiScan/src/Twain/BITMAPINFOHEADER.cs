using System;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace Vallalia.Kanzlei.Scan.Twain
{
    /// <summary>
    /// The header of a device-independent bitmap (DIB) as a TWAIN source hands it over in native
    /// transfer; the palette and the pixel rows follow it in memory.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 2)]
    internal class BITMAPINFOHEADER
    {
        public int biSize;
        public int biWidth;
        public int biHeight;
        public short biPlanes;
        public short biBitCount;
        public int biCompression;
        public int biSizeImage;
        public int biXPelsPerMeter;
        public int biYPelsPerMeter;
        public int biClrUsed;
        public int biClrImportant;

        /// <summary>
        /// Number of palette entries: biClrUsed when set, else the full palette of 1, 4 and 8 bits per pixel.
        /// </summary>
        public int PaletteSize
        {
            get
            {
                if (biClrUsed != 0)
                    return biClrUsed;
                return biBitCount <= 8 ? 1 << biBitCount : 0;
            }
        }

        public PixelFormat PixelFormat
        {
            get
            {
                switch (biBitCount)
                {
                    case 1: return PixelFormat.Format1bppIndexed;
                    case 4: return PixelFormat.Format4bppIndexed;
                    case 8: return PixelFormat.Format8bppIndexed;
                    case 24: return PixelFormat.Format24bppRgb;
                    case 32: return PixelFormat.Format32bppRgb;
                    default: return PixelFormat.Undefined;
                }
            }
        }

        public float DpiX => biXPelsPerMeter * 0.0254f;

        public float DpiY => biYPelsPerMeter * 0.0254f;

        /// <summary>
        /// Bytes per pixel row; DIB rows are padded to 4 bytes.
        /// </summary>
        public int Stride => ((biWidth * biBitCount + 31) / 32) * 4;

        /// <summary>
        /// A positive height means the last row in memory is the top of the image.
        /// </summary>
        public bool IsBottomUp => biHeight > 0;

        /// <summary>
        /// Only uncompressed (BI_RGB) DIBs of 1, 4, 8, 24 or 32 bits per pixel can be copied into a bitmap.
        /// </summary>
        public void VerifySupported()
        {
            if (biCompression != 0)
                throw new NotSupportedException($"Das eingescannte Bild ist komprimiert ({biCompression}).");
            if (PixelFormat == PixelFormat.Undefined)
                throw new NotSupportedException($"Das eingescannte Bild hat {biBitCount} Bit je Pixel.");
        }
    }
}
