using System;
using System.Drawing;

namespace Vallalia.Kanzlei.Scan
{
    /// <summary>
    /// Passes the scanned image and its file path to event handlers.
    /// </summary>
    [Serializable()]
    public class ImageScannedEventArgs : EventArgs
    {
        private readonly Image _image;
        private readonly string _path;

        public ImageScannedEventArgs(Image img, string path)
        {
            _image = img;
            _path = path;
        }

        /// <summary>
        /// Ein Bild ohne Datei (der Fernscan liefert die Bilder über den Kanal, 093 RemoteScanControllers).
        /// </summary>
        public ImageScannedEventArgs(Image img) : this(img, null)
        {
        }

        public Image Image
        {
            get { return _image; }
        }

        public string Path
        {
            get { return _path; }
        }
    }
}
