// Stands in for the managed WIA 2 scanning library the code imports as Primary.Wia (class ManagedWIA). No scanner
// is attached here: FindScanner finds a scanner only when the WIA device manager lists it, which it does not.
using System;
using System.Collections.Generic;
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

            /// <summary>Scans from the given source; the result lists one file a page. No paper can be fed here, so it is empty.</summary>
            public Task<List<ImageFile>> ScanAsync(Common.WiaSourceType sourceType = Common.WiaSourceType.Flatbed)
                => Task.FromResult(new List<ImageFile>());

            public void Dispose() { }
        }
    }
}
