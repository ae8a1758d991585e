using System;
using System.Drawing;
using System.Runtime.InteropServices;
using Vallalia.Kanzlei.Scan;
using Vallalia.Kanzlei.Scan.Twain;
using Xunit;

namespace Vallalia.Tests.Scan
{
    /// <summary>
    /// Scanned pages: a TWAIN native transfer (a DIB in source memory) becomes a Bitmap (092 scan chain).
    /// </summary>
    public class ScanImageTests
    {
        [Fact]
        public void NativeTransferDibBecomesTopDownBitmap()
        {
            var memManager = TwainMemManager.FromIdentity(new Identity { SupportedGroups = 0x20000003 });
            var header = new BITMAPINFOHEADER
            {
                biSize = Marshal.SizeOf(typeof(BITMAPINFOHEADER)), biWidth = 2, biHeight = 2, biPlanes = 1,
                biBitCount = 24, biXPelsPerMeter = 11811, biYPelsPerMeter = 11811,
            };
            int size = header.biSize + header.Stride * 2;
            IntPtr handle = memManager.AllocMem(size);
            IntPtr p = memManager.LockMem(handle);
            Marshal.StructureToPtr(header, p, false);
            // Bottom-up DIB: the first row in memory is the bottom row (blue), then the top row (red); BGR order.
            byte[] bits = { 255, 0, 0, 255, 0, 0, 0, 0, 0, 0, 255, 0, 0, 255, 0, 0 };
            Marshal.Copy(bits, 0, p + header.biSize, bits.Length);
            memManager.UnlockMem(handle);

            using (var bitmap = ImageHelper.BitmapFormDibHandle(handle, memManager))
            {
                Assert.Equal(new Size(2, 2), bitmap.Size);
                Assert.Equal(Color.FromArgb(255, 0, 0).ToArgb(), bitmap.GetPixel(0, 0).ToArgb());
                Assert.Equal(Color.FromArgb(0, 0, 255).ToArgb(), bitmap.GetPixel(1, 1).ToArgb());
                Assert.Equal(300, Math.Round(bitmap.HorizontalResolution));
            }
        }
    }
}
