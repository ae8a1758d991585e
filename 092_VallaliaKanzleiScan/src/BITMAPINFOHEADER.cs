using System;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace Vallalia.Kanzlei.Scan
{
    /// <summary>
    /// BITMAPINFOHEADER at the start of the DIB that a TWAIN native transfer hands over, with the
    /// values ImageHelper.BitmapFormDibHandle derives from it.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal class BITMAPINFOHEADER
    {
        private const int BI_RGB = 0;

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
        /// Number of RGBQUAD entries after the header: biClrUsed, or the full table of an indexed format.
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

        /// <summary>Horizontal resolution in dots per inch (the header holds pixels per metre).</summary>
        public float DpiX => biXPelsPerMeter * 0.0254f;

        /// <summary>Vertical resolution in dots per inch.</summary>
        public float DpiY => biYPelsPerMeter * 0.0254f;

        /// <summary>Bytes per row; DIB rows are padded to whole 32-bit words.</summary>
        public int Stride => ((biWidth * biBitCount + 31) / 32) * 4;

        /// <summary>A positive height marks a DIB whose first row in memory is the bottom row.</summary>
        public bool IsBottomUp => biHeight > 0;

        /// <summary>
        /// Only uncompressed DIBs of the pixel formats above can be copied into a Bitmap.
        /// </summary>
        public void VerifySupported()
        {
            if (biCompression != BI_RGB)
                throw new NotSupportedException($"Komprimierte Bilddaten (Kompression {biCompression}) werden nicht unterstützt.");
            if (PixelFormat == PixelFormat.Undefined)
                throw new NotSupportedException($"Eine Farbtiefe von {biBitCount} Bit wird nicht unterstützt.");
        }
    }
}
