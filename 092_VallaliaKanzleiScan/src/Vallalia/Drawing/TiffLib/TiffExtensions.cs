using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using System.Runtime.InteropServices;
using BitMiracle.LibTiff.Classic;

namespace Vallalia.Drawing.TiffLib
{
    /// <summary>
    /// Writes pages into a TIFF opened with LibTiff: bitonal pages as CCITT group 4, other pages as
    /// JPEG; copies pages between files without recompressing them.
    /// </summary>
    internal static class TiffExtensions
    {
        // Tags of a page that describe its image data; a raw copy of the strips needs them all.
        private static readonly TiffTag[] PageTags =
        {
            TiffTag.IMAGEWIDTH, TiffTag.IMAGELENGTH, TiffTag.BITSPERSAMPLE, TiffTag.SAMPLESPERPIXEL,
            TiffTag.COMPRESSION, TiffTag.PHOTOMETRIC, TiffTag.FILLORDER, TiffTag.ROWSPERSTRIP,
            TiffTag.PLANARCONFIG, TiffTag.XRESOLUTION, TiffTag.YRESOLUTION, TiffTag.RESOLUTIONUNIT,
            TiffTag.T4OPTIONS, TiffTag.T6OPTIONS, TiffTag.PREDICTOR, TiffTag.ORIENTATION,
            TiffTag.JPEGTABLES, TiffTag.YCBCRSUBSAMPLING, TiffTag.REFERENCEBLACKWHITE, TiffTag.COLORMAP,
            TiffTag.EXTRASAMPLES, TiffTag.SAMPLEFORMAT
        };

        internal static TiffErrors RegisterErrorHandler(Tiff tiff)
        {
            return new TiffErrors(tiff);
        }

        /// <summary>
        /// Copies the tags of the current page of source to the current page of destination.
        /// </summary>
        internal static void CopyTags(Tiff source, Tiff destination)
        {
            foreach (TiffTag tag in PageTags)
            {
                FieldValue[] values = source.GetField(tag);
                if (values != null)
                    destination.SetField(tag, values.Select(v => v.Value).ToArray());
            }
        }

        /// <summary>
        /// Copies the compressed strips of the current page as they are.
        /// </summary>
        internal static void CopyStrips(Tiff source, Tiff destination)
        {
            if (source.IsTiled())
                throw new TiffException("Gekachelte Tiff-Dateien werden nicht unterstützt.");

            int count = source.NumberOfStrips();
            for (int strip = 0; strip < count; strip++)
            {
                int size = (int)source.RawStripSize(strip);
                byte[] buffer = new byte[size];
                int read = source.ReadRawStrip(strip, buffer, 0, size);
                if (read < 0 || destination.WriteRawStrip(strip, buffer, read) < 0)
                    throw new TiffException("Der Streifen " + strip + " konnte nicht kopiert werden.");
            }
        }

        /// <summary>
        /// Writes a 1 bpp bitmap as the current page, compressed as CCITT group 4.
        /// </summary>
        internal static void AddFax4Page(Tiff tiff, Bitmap bitmap)
        {
            if (bitmap.PixelFormat != PixelFormat.Format1bppIndexed)
                throw new ArgumentException("Nur Schwarzweißbilder (1 bpp) werden als Fax G4 gespeichert.", "bitmap");

            // A set bit is palette entry 1; it is white unless the palette starts with white.
            Color[] palette = bitmap.Palette.Entries;
            bool zeroIsWhite = palette.Length > 0 && palette[0].GetBrightness() > 0.5f;

            SetPageTags(tiff, bitmap, 1, 1);
            tiff.SetField(TiffTag.COMPRESSION, BitMiracle.LibTiff.Classic.Compression.CCITTFAX4);
            tiff.SetField(TiffTag.PHOTOMETRIC, zeroIsWhite ? Photometric.MINISWHITE : Photometric.MINISBLACK);
            tiff.SetField(TiffTag.FILLORDER, FillOrder.MSB2LSB);
            tiff.SetField(TiffTag.ROWSPERSTRIP, bitmap.Height);

            WriteRows(tiff, bitmap, PixelFormat.Format1bppIndexed, (bitmap.Width + 7) / 8, null);
        }

        /// <summary>
        /// Writes a bitmap as the current page in RGB, compressed as JPEG with the given quality.
        /// </summary>
        internal static void AddJpegPage(Tiff tiff, Bitmap bitmap, int jpegQuality)
        {
            SetPageTags(tiff, bitmap, 8, 3);
            tiff.SetField(TiffTag.COMPRESSION, BitMiracle.LibTiff.Classic.Compression.JPEG);
            tiff.SetField(TiffTag.JPEGQUALITY, Math.Max(1, Math.Min(100, jpegQuality)));
            tiff.SetField(TiffTag.PHOTOMETRIC, Photometric.YCBCR);
            tiff.SetField(TiffTag.JPEGCOLORMODE, JpegColorMode.RGB);
            tiff.SetField(TiffTag.ROWSPERSTRIP, 16);

            // GDI+ keeps pixels as BGR; the page wants RGB.
            WriteRows(tiff, bitmap, PixelFormat.Format24bppRgb, bitmap.Width * 3, row =>
            {
                for (int x = 0; x < row.Length; x += 3)
                {
                    byte b = row[x];
                    row[x] = row[x + 2];
                    row[x + 2] = b;
                }
            });
        }

        private static void SetPageTags(Tiff tiff, Bitmap bitmap, int bitsPerSample, int samplesPerPixel)
        {
            tiff.SetField(TiffTag.IMAGEWIDTH, bitmap.Width);
            tiff.SetField(TiffTag.IMAGELENGTH, bitmap.Height);
            tiff.SetField(TiffTag.BITSPERSAMPLE, bitsPerSample);
            tiff.SetField(TiffTag.SAMPLESPERPIXEL, samplesPerPixel);
            tiff.SetField(TiffTag.PLANARCONFIG, PlanarConfig.CONTIG);
            tiff.SetField(TiffTag.XRESOLUTION, bitmap.HorizontalResolution);
            tiff.SetField(TiffTag.YRESOLUTION, bitmap.VerticalResolution);
            tiff.SetField(TiffTag.RESOLUTIONUNIT, ResUnit.INCH);
        }

        private static void WriteRows(Tiff tiff, Bitmap bitmap, PixelFormat format, int rowBytes, Action<byte[]> convert)
        {
            Bitmap source = bitmap.PixelFormat == format ? bitmap : bitmap.Clone(new Rectangle(0, 0, bitmap.Width, bitmap.Height), format);
            try
            {
                BitmapData data = source.LockBits(new Rectangle(0, 0, source.Width, source.Height), ImageLockMode.ReadOnly, format);
                try
                {
                    byte[] row = new byte[rowBytes];
                    for (int y = 0; y < source.Height; y++)
                    {
                        Marshal.Copy(data.Scan0 + y * data.Stride, row, 0, rowBytes);
                        convert?.Invoke(row);
                        if (!tiff.WriteScanline(row, y))
                            throw new TiffException("Die Zeile " + y + " konnte nicht geschrieben werden.");
                    }
                }
                finally
                {
                    source.UnlockBits(data);
                }
            }
            finally
            {
                if (!ReferenceEquals(source, bitmap))
                    source.Dispose();
            }
        }
    }
}
