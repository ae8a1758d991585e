/*
 * Static helpers for scanned pages: fitting a size into a bounding box, thresholding a bitmap to 1
 * bpp, finding a GDI+ encoder, removing pages from a multipage file, and turning a scanner DIB
 * handle into a Bitmap. ConvertToBitonal is the shared step: DeletePages uses it to keep bitonal
 * pages bitonal, and ImageManager calls it before CCITT4 encoding. DeletePages writes the kept
 * pages to a temp file through ImageManager.SaveMultipage and then swaps the files on disk.
 * BitmapFormDibHandle takes over the DIB handle and frees it through the given TwainMemManager on
 * every path, whether it succeeds or throws.
 */
using Vallalia.Drawing;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using Vallalia.Kanzlei.Scan.Twain;
using FileSystem = Vallalia.IO;

namespace Vallalia.Kanzlei.Scan
{
    static class ImageHelper
	{
 #region Image manipuliation

        /// <summary>
        /// Shrinks src to fit inside dest keeping the aspect ratio; the size is returned unchanged
        /// unless it exceeds dest in width or height.
        /// </summary>
        public static Size GetScaledSize(Size src, Size dest)
        {
            if (src.Width > dest.Width || src.Height > dest.Height)
            {
                // The smaller of the two ratios wins so that both sides fit; e.g. src 2000x1000
                // into dest 500x500 gives factors 0.25 and 0.5, so 0.25 is used and the result is
                // 500x250.
                float factor = Math.Min(1f * dest.Width / src.Width, 1f * dest.Height / src.Height);
                // Truncation rounds the scaled sides down; e.g. 333x100 into 100x100 gives a
                // factor of about 0.3003, and the height becomes 30.
                var nw = (int) Math.Truncate(factor*(src.Width - 0f));
                var nh = (int) Math.Truncate(factor*(src.Height - 0f));
                return new Size(nw, nh);
            }
            else
            {
                // Sizes that already fit are returned as they are, so a smaller image is never
                // enlarged.
                return src;
            }
        }

 #endregion

        /// <summary>
        /// Thresholds any bitmap into a new 1 bpp indexed bitmap with the same size and resolution:
        /// a pixel whose red, green and blue sum is above 500 (of at most 765) gets its bit set,
        /// and all other bits stay zero. The 32 bpp working copy is disposed at the end. When
        /// original is already 32 bpp ARGB, it is that working copy, so the caller's bitmap is
        /// disposed too and must not be used afterwards.
        /// </summary>
        public static Bitmap ConvertToBitonal(Bitmap original)
        {
            Bitmap source = null;
            // If original bitmap is not already in 32 BPP, ARGB format, then convert
            if (original.PixelFormat != PixelFormat.Format32bppArgb)
            {
                // Drawing onto a 32 bpp ARGB canvas gives every pixel the same 4-byte layout, so
                // the loop below can step by 4 whatever the input format was.
                source = new Bitmap(original.Width, original.Height, PixelFormat.Format32bppArgb);
                source.SetResolution(original.HorizontalResolution, original.VerticalResolution);
                using (Graphics g = Graphics.FromImage(source))
                {
                    g.DrawImageUnscaled(original, 0, 0);
                }
            }
            else
            {
                source = original;
            }

            // Lock source bitmap in memory
            BitmapData sourceData = source.LockBits(new Rectangle(0, 0,
                source.Width, source.Height),
                ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);

            // Copy image data to binary array
            int imageSize = sourceData.Stride * sourceData.Height;
            // A managed copy of the locked pixels lets the loop read by index, and lets the source
            // be unlocked before the destination is filled.
            var sourceBuffer = new byte[imageSize];
            Marshal.Copy(sourceData.Scan0, sourceBuffer, 0, imageSize);

            // Unlock source bitmap
            source.UnlockBits(sourceData);

            // Create destination bitmap
            var destinationBitmap = new Bitmap(source.Width,
                source.Height, PixelFormat.Format1bppIndexed);
            destinationBitmap.SetResolution(source.HorizontalResolution,
                source.VerticalResolution);

            // Lock destination bitmap in memory
            BitmapData destinationData = destinationBitmap.LockBits(
                new Rectangle(0, 0, destinationBitmap.Width,
                destinationBitmap.Height), ImageLockMode.WriteOnly,
                PixelFormat.Format1bppIndexed);

            // Create destination buffer            
            imageSize = destinationData.Stride *
                destinationData.Height;
            // Sized from the destination stride, so the padding at the end of each 1 bpp row is
            // included.
            byte[] destinationBuffer = new byte[imageSize];
            int sourceIndex = 0;
            int destinationIndex = 0;
            int pixelTotal = 0;
            byte destinationValue = 0;
            // pixelValue is the bit mask for the current pixel inside the output byte; it starts
            // at 128 because a 1 bpp row keeps its leftmost pixel in the high bit.
            int pixelValue = 128;
            int height = source.Height;
            int width = source.Width;
            int threshold = 500;
            for (int y = 0; y < height; y++)
            {
                // Each row starts at its own stride offset, so the row padding in either buffer is
                // skipped rather than read as pixels.
                sourceIndex = y * sourceData.Stride;
                destinationIndex = y * destinationData.Stride;
                destinationValue = 0;
                pixelValue = 128;

                for (int x = 0; x < width; x++)
                {
                    // Compute pixel brightness (i.e. total of Red, Green, and Blue values)
                    pixelTotal = sourceBuffer[sourceIndex] + sourceBuffer[sourceIndex + 1] + sourceBuffer[sourceIndex + 2];
                    // The first three bytes of a 32 bpp ARGB pixel are blue, green and red in
                    // memory; their order doesn't matter for the sum. E.g. sums of 600, 300 and
                    // 700 for the first three pixels set masks 128 and 32, so the byte becomes
                    // 160.
                    if (pixelTotal > threshold)
                    {
                        destinationValue += (byte)pixelValue;
                    }
                    // After the eighth pixel (mask 1), the full byte is stored and the mask
                    // restarts at 128 for the next byte.
                    if (pixelValue == 1)
                    {
                        destinationBuffer[destinationIndex] = destinationValue;
                        destinationIndex++;
                        destinationValue = 0;
                        pixelValue = 128;
                    }
                    else
                    {
                        pixelValue >>= 1;
                    }
                  
                    sourceIndex += 4;
                }
                // A row whose width isn't a multiple of 8 leaves a partial byte; e.g. width 10
                // stores one full byte, and then this byte with the last two pixels in its top
                // bits.
                if (pixelValue != 128)
                {
                    destinationBuffer[destinationIndex] = destinationValue;
                }
            }

            

            // Copy binary image data to destination bitmap
            Marshal.Copy(destinationBuffer, 0, destinationData.Scan0, imageSize);

            // Unlock destination bitmap
            destinationBitmap.UnlockBits(destinationData);

            // Dispose of source bitmap
            source.Dispose();
            source = null;
            GC.Collect();
            // Return 
            return destinationBitmap;
        }

        /// <summary>
        /// Returns the first installed GDI+ encoder whose FormatID equals the format's Guid, or
        /// null when none matches; several callers check for that null before saving.
        /// </summary>
        public static ImageCodecInfo GetCodec(ImageFormat format)
        {
            foreach (ImageCodecInfo codec in ImageCodecInfo.GetImageEncoders())
                if (codec.FormatID == format.Guid) return codec;
            return null;
        }

        /// <summary>
        /// Rewrites a multipage image file without the frames whose zero-based indices are in
        /// pages. Indices that match no frame are ignored, and duplicates have no extra effect. The
        /// original is moved to a new temp file rather than deleted, and the rebuilt file takes
        /// over its name.
        /// </summary>
        public static void DeletePages(string filename, List<int> pages)
        {
            // Image.FromFile keeps the file open until the image is disposed, which is why
            // loadedimage is disposed before the files are moved below.
            var loadedimage = Image.FromFile(filename);
            var otherpages = new List<Image>();

            var count = loadedimage.GetFrameCount(FrameDimension.Page);
            for (var i = 0; i < count; i++)
            {
                if (pages.Contains(i))
                    continue;
                loadedimage.SelectActiveFrame(FrameDimension.Page, i);
                // Each kept page is copied into its own bitmap, so the list holds separate frames;
                // a bitonal page stays bitonal.
                var pageCopy = new Bitmap(loadedimage);
                pageCopy.SetResolution(loadedimage.HorizontalResolution, loadedimage.VerticalResolution);
                // ConvertToBitonal returns a new bitmap, so for bitonal pages only its result goes
                // into the list.
                otherpages.Add(loadedimage.PixelFormat == PixelFormat.Format1bppIndexed ? ConvertToBitonal(pageCopy) : pageCopy);
            }

            var newfilename = FileSystem.Path.CreateTempFileName(Path.GetTempPath(), "hmdscan", ".tif");
            // When every page is deleted no new file is written, and the original is only moved
            // away.
            if (otherpages.Count > 0)
                ImageManager.SaveMultipage(otherpages, newfilename, ImageFormat.Tiff);
            // SaveMultipage disposes the first image itself; disposing the whole list here frees
            // the remaining pages.
            foreach (var savedPage in otherpages)
                savedPage.Dispose();

            loadedimage.Dispose();

            // The original moves out of the way first, because File.Move throws when the target
            // name already exists.
            File.Move(filename, FileSystem.Path.CreateTempFileName(Path.GetTempPath(), "hmdscan_orig", ".tif"));
            if (otherpages.Count > 0)
                File.Move(newfilename, filename);
        }

        /// <summary>
        /// Builds a Bitmap from a TWAIN DIB memory handle: header first, then palette, then pixel
        /// rows copied one line at a time. The nested finally blocks unlock the bitmap, unlock the
        /// DIB memory and free the handle, in that order, even when an exception is thrown, so the
        /// handle is used up by this call.
        /// </summary>
        internal static Bitmap BitmapFormDibHandle(IntPtr dibHandle, TwainMemManager memManager)
        {
            try
            {
                IntPtr pDib = memManager.LockMem(dibHandle);
                try
                {
                    var header = new BITMAPINFOHEADER();
                    Marshal.PtrToStructure(pDib, header);
                    header.VerifySupported();

                    // Pixel data follows the header and the palette, at 4 bytes per palette entry;
                    // e.g. a 256-entry palette moves the start 1024 bytes past the header.
                    IntPtr srcBits = pDib + Marshal.SizeOf(header) + header.PaletteSize * 4;
                    // A negative biHeight marks a top-down DIB, so its absolute value is the row
                    // count.
                    var img = new Bitmap(header.biWidth, Math.Abs(header.biHeight), header.PixelFormat);
                    img.SetResolution(header.DpiX, header.DpiY);

                    if (header.PaletteSize > 0)
                    {
                        var pal = img.Palette;
                        // A Bitmap's palette has a fixed length for its pixel format, so a DIB
                        // palette of any other length can't be copied and the scan is rejected.
                        if (header.PaletteSize != pal.Entries.Length)
                            throw new NotSupportedException(
                                $"Die Farbpalette des eingescannten Bildes hat {header.PaletteSize} Einträge, das Zielbild jedoch {pal.Entries.Length}.");

                        // Fill the palette.
                        IntPtr palette = pDib + Marshal.SizeOf(typeof(BITMAPINFOHEADER));
                        var pq = new RGBQUAD();
                        for (int i = 0; i < header.PaletteSize; i++)
                        {
                            Marshal.PtrToStructure(palette, pq);
                            // Only the colour bytes are used; Color.FromArgb with three components
                            // gives fully opaque entries.
                            pal.Entries[i] = Color.FromArgb(pq.rgbRed, pq.rgbGreen, pq.rgbBlue);
                            palette += 4; // sizeof(RGBQUAD));
                        }

                        // Image.Palette returns a copy, so the edited palette has to be assigned
                        // back to take effect.
                        img.Palette = pal;
                    }

                    var rect = new Rectangle(0, 0, img.Width, img.Height);
                    BitmapData bmd = img.LockBits(rect, ImageLockMode.WriteOnly, img.PixelFormat);
                    try
                    {
                        IntPtr srcp = srcBits;
                        IntPtr dstp = bmd.Scan0;
                        int srcStride = header.Stride;
                        int dstStride = bmd.Stride;

                        int srcInc;
                        if (header.IsBottomUp)
                        {
                            // positively biHeight for "bottom up" (= flip?) bitmaps
                            srcp += (bmd.Height - 1) * srcStride; // start at last line
                            // A bottom-up DIB stores the top row last, so reading from its last
                            // line backwards writes the image upright.
                            srcInc = -srcStride; // and decrement from there
                        }
                        else
                            srcInc = srcStride;

                        // Copy image data one line at a time.
                        for (int i = 0; i < bmd.Height; i++)
                        {
                            var scanLine = new byte[srcStride];
                            Marshal.Copy(srcp, scanLine, 0, srcStride);
                            // Only the shorter of the two strides is copied, so different row
                            // padding in the DIB and in GDI+ never writes past the destination
                            // row.
                            Marshal.Copy(scanLine, 0, dstp, Math.Min(dstStride, srcStride));
                            srcp += srcInc;
                            dstp += dstStride;
                        }
                    }
                    finally
                    {
                        img.UnlockBits(bmd);
                    }

                    return img;
                }
                finally
                {
                    memManager.UnlockMem(dibHandle);
                }
            }
            finally
            {
                memManager.FreeMem(dibHandle);
            }
        }
    }
}
