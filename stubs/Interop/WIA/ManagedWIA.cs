// Stands in for the managed WIA 2 scanning library the code imports as Primary.Wia (class ManagedWIA). FindScanner
// finds a scanner when the WIA device manager lists it (the stand-in flatbed scanner); a flatbed scan delivers one
// page, an A4 page at 150 dpi with a printed line, as a PNG file in the temp folder. There is no feeder.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace Primary.Wia
{
    public static class ManagedWIA
    {
        /// <summary>The window handle scan dialogs are owned by (0: the desktop).</summary>
        public static long WindowHandle { get; set; }

        public static class Common
        {
            public enum WiaSourceType { Flatbed, Feeder, Duplex }
        }

        /// <summary>A file a scan produced.</summary>
        public class ImageFile
        {
            public ImageFile(string fileName) { FileName = fileName; }

            public string FileName { get; }

            /// <summary>The extension of the file, with its dot (".tif").</summary>
            public string GetFileExtension() => Path.GetExtension(FileName);
        }

        /// <summary>A scanner found by its WIA device ID.</summary>
        public sealed class Scanner : IDisposable
        {
            private Scanner(string deviceId) { DeviceId = deviceId; }

            public string DeviceId { get; }

            /// <summary>The scanner with the given device ID, or null when the device manager lists none.</summary>
            public static Scanner FindScanner(string deviceId)
            {
                var manager = new Vallalia.Interop.Wia.DeviceManagerClass();
                var found = manager.DeviceInfos.Cast<Vallalia.Interop.Wia.DeviceInfo>()
                    .Any(i => i.DeviceID == deviceId && i.Type == Vallalia.Interop.Wia.WiaDeviceType.ScannerDeviceType);
                return found ? new Scanner(deviceId) : null;
            }

            /// <summary>Scans from the given source; the result lists one file a page: the page on the flatbed,
            /// none from the feeder, which this scanner does not have.</summary>
            public Task<List<ImageFile>> ScanAsync(Common.WiaSourceType sourceType = Common.WiaSourceType.Flatbed)
            {
                var pages = new List<ImageFile>();
                if (sourceType != Common.WiaSourceType.Flatbed)
                    return Task.FromResult(pages);
                var fileName = Path.Combine(Path.GetTempPath(), "wia" + Guid.NewGuid().ToString("N") + ".png");
                using (var page = new Bitmap(1240, 1754))
                {
                    page.SetResolution(150, 150);
                    using (var g = Graphics.FromImage(page))
                    using (var font = new Font(FontFamily.GenericSansSerif, 28))
                    {
                        g.Clear(Color.White);
                        using (var pen = new Pen(Color.Black, 6))
                            g.DrawRectangle(pen, 90, 90, 1060, 1574);
                        g.DrawString("Beleg " + DateTime.Now.ToString("dd.MM.yyyy HH:mm:ss"), font, Brushes.Black, 150, 150);
                    }
                    page.Save(fileName, ImageFormat.Png);
                }
                pages.Add(new ImageFile(fileName));
                return Task.FromResult(pages);
            }

            public void Dispose() { }
        }
    }
}
