using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Threading;
using Vallalia.Kanzlei.Scan;
using Xunit;

namespace Vallalia.Tests.Scan
{
    /// <summary>
    /// Scanned pages as the scan chain keeps them: page files in the temp folder (092 ScanTempFileManager, written
    /// by ImageManager.CreateTiff as the WIA scan does), joined into one multi-page TIFF for the batch scan
    /// (VallaliaStapelScan's TIFF output: ImageManager.GetMultipageTiff over LibTiff).
    /// </summary>
    public class ScanTempFileTests
    {
        [Fact]
        public void ScannedPageFilesAreJoinedIntoOneTiff()
        {
            var first = ScanTempFileManager.GetTempFilePath();
            Thread.Sleep(20);
            var second = ScanTempFileManager.GetTempFilePath();
            Assert.NotEqual(first, second);
            string joined = null;
            try
            {
                using (var page = new Bitmap(64, 32, PixelFormat.Format1bppIndexed))
                    ImageManager.CreateTiff(page, first);
                using (var page = new Bitmap(48, 16, PixelFormat.Format1bppIndexed))
                    ImageManager.CreateTiff(page, second);

                joined = ImageManager.GetMultipageTiff(new[] { first, second });
                using (var image = Image.FromFile(joined))
                {
                    Assert.Equal(2, image.GetFrameCount(FrameDimension.Page));
                    image.SelectActiveFrame(FrameDimension.Page, 1);
                    Assert.Equal(48, image.Width);
                }
            }
            finally
            {
                foreach (var f in new[] { first, second, joined })
                    if (f != null && File.Exists(f)) File.Delete(f);
            }
        }
    }
}
