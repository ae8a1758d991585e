using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace Vallalia.Stapelscan.V2.Models
{
    /// <summary>
    /// Der Eintrag eines Dokuments im Stapel: die Datei mit ihrem Vorschaubild.
    /// </summary>
    internal class StackDocumentItem : IDisposable
    {
        public StackDocumentItem(StackDocument documentParent, int thumbnailSize)
        {
            DocumentParent = documentParent;
            var ext = Path.GetExtension(DocumentPath).ToLower();
            IsTiff = ext == ".tif" || ext == ".tiff";
            ThumbnailResize(thumbnailSize);
        }

        public StackDocument DocumentParent { get; }

        public string DocumentPath => DocumentParent.DocumentPath;

        public string Name => Path.GetFileName(DocumentPath);

        public bool IsTiff { get; }

        /// <summary>
        /// Das Pixelformat der TIFF-Datei (erste Seite); bei anderen Dateien Undefined.
        /// </summary>
        public PixelFormat TiffPixelFormat { get; private set; } = PixelFormat.Undefined;

        /// <summary>
        /// Seitenzahl der TIFF-Datei; bei anderen Dateien 1.
        /// </summary>
        public int PageCount { get; private set; } = 1;

        /// <summary>
        /// Vorschaubild der ersten Seite; bei PDF-Dateien null.
        /// </summary>
        public Image Thumbnail { get; private set; }

        /// <summary>
        /// Erstellt das Vorschaubild in der neuen Größe (längste Seite).
        /// </summary>
        public void ThumbnailResize(int size)
        {
            if (!IsTiff)
                return;
            using (var stream = new FileStream(DocumentPath, FileMode.Open, FileAccess.Read))
            using (var image = Image.FromStream(stream))
            {
                TiffPixelFormat = image.PixelFormat;
                PageCount = image.GetFrameCount(FrameDimension.Page);
                var scale = size > 0 ? Math.Min((double)size / image.Width, (double)size / image.Height) : 1;
                var thumbnail = new Bitmap(image, Math.Max(1, (int)(image.Width * scale)), Math.Max(1, (int)(image.Height * scale)));
                Thumbnail?.Dispose();
                Thumbnail = thumbnail;
            }
        }

        /// <summary>
        /// Nimmt das Dokument aus seinem Stapel.
        /// </summary>
        public void Remove()
        {
            DocumentParent.CategoryParent.RemoveDocument(DocumentParent);
        }

        public void Dispose()
        {
            Thumbnail?.Dispose();
            Thumbnail = null;
        }
    }
}
