using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using Vallalia.Kanzlei.Scan;
using Vallalia.Kanzlei.Scan.Twain;
using Xunit;

namespace Vallalia.Tests.Scan
{
    /// <summary>
    /// Scanned pages: a TWAIN native transfer (a DIB in source memory) becomes a Bitmap (092 scan chain); the
    /// scan control keeps a bitonal copy of each page (ImageHelper.ConvertToBitonal); the merge window (093
    /// DocumentMergeWindow) shows each page file in a SelectablePictureBox and joins the chosen pages with
    /// ImageManager.GetMultipageTiff; the scan control builds the TIFF of the pages it shows.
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

        [Fact]
        public void TheBitonalCopyOfAColourScanKeepsRedTextBlack()
        {
            // A colour page as the TWAIN transfer gives it (300 dpi); the scan control keeps its bitonal copy
            // (ImageManager.CloneImage converts the page with ConvertToBitonal).
            var scan = new Bitmap(16, 8, PixelFormat.Format32bppArgb);
            scan.SetResolution(300, 300);
            using (var g = Graphics.FromImage(scan))
            {
                g.Clear(Color.White);
                g.FillRectangle(Brushes.Red, 0, 0, 8, 8);
            }
            using (var copy = ImageHelper.ConvertToBitonal(scan))
            {
                Assert.Equal(PixelFormat.Format1bppIndexed, copy.PixelFormat);
                Assert.Equal(Color.Black.ToArgb(), copy.GetPixel(2, 2).ToArgb());
                Assert.Equal(Color.White.ToArgb(), copy.GetPixel(12, 2).ToArgb());
            }
        }

        [Fact]
        public void ASingleColourPageChosenInTheMergeWindowIsSavedAsTiff()
        {
            var page = Path.Combine(Path.GetTempPath(), "mergepage-" + Guid.NewGuid().ToString("N") + ".png");
            string merged = null;
            try
            {
                using (var bmp = new Bitmap(20, 10, PixelFormat.Format24bppRgb))
                {
                    using (var g = Graphics.FromImage(bmp))
                        g.Clear(Color.SteelBlue);
                    bmp.Save(page, ImageFormat.Png);
                }
                using (var image = Image.FromFile(page, true))
                    merged = ImageManager.GetMultipageTiff(new[] { image });

                var head = new byte[4];
                using (var f = File.OpenRead(merged))
                    f.Read(head, 0, 4);
                Assert.True((head[0] == 0x49 && head[1] == 0x49 && head[2] == 42) || (head[0] == 0x4D && head[1] == 0x4D && head[3] == 42),
                    "no TIFF header: " + BitConverter.ToString(head));
            }
            finally
            {
                foreach (var f in new[] { page, merged })
                    if (f != null && File.Exists(f)) File.Delete(f);
            }
        }

        [Fact]
        public void PagesLoadedAfterTheTiffWasBuiltGetATiffOfTheirOwn()
        {
            // LoadImage(file) reaches the same pages through ImageManager.CloneImage, whose Bitmap copy has no
            // resolution under libgdiplus; the fullscreen dialog's LoadImages hands the pages in as they are.
            string first = null, second = null;
            try
            {
                using (var control = new ScanControl())
                {
                    control.LoadImages(new[] { new Bitmap(20, 10) });
                    first = control.GetScanImage();
                    control.LoadImages(new[] { new Bitmap(30, 15) });
                    second = control.GetScanImage();
                }

                using (var tiff = Image.FromFile(second))
                    Assert.Equal(new Size(30, 15), tiff.Size);
            }
            finally
            {
                foreach (var f in new[] { first, second })
                    if (f != null && File.Exists(f)) File.Delete(f);
            }
        }

        [Fact]
        public void AMostlyBlackBlackAndWhitePageIsTakenForASeparatorSheet()
        {
            var page = Path.Combine(Path.GetTempPath(), "mergesheet-" + Guid.NewGuid().ToString("N") + ".png");
            try
            {
                // A black-and-white scan of a coloured separator sheet: 70 % black, the rest white.
                using (var bmp = new Bitmap(200, 200, PixelFormat.Format1bppIndexed))
                {
                    var data = bmp.LockBits(new Rectangle(0, 0, 200, 200), ImageLockMode.WriteOnly, PixelFormat.Format1bppIndexed);
                    var row = new byte[data.Stride];
                    for (var x = 140; x < 200; x++)
                        row[x / 8] |= (byte)(0x80 >> (x % 8));
                    for (var y = 0; y < 200; y++)
                        Marshal.Copy(row, 0, data.Scan0 + y * data.Stride, row.Length);
                    bmp.UnlockBits(data);
                    bmp.Save(page, ImageFormat.Png);
                }

                using (var box = new SelectablePictureBox { Image = Image.FromFile(page, true), FileName = page })
                    Assert.True(box.TrennBlatt);
            }
            finally
            {
                if (File.Exists(page)) File.Delete(page);
            }
        }
    }
}
