using System;
using System.Drawing;

namespace Vallalia.Kanzlei.Scan
{
    /// <summary>
    /// Eine Seite im Stapelscan: die Bilddatei, ihr Vorschaubild und die Art der Seite
    /// (Dokument, Rückseite oder Trennblatt).
    /// </summary>
    internal class StapelScanImage : IDisposable
    {
        private Image _thumbnail;

        /// <param name="path">Die Bilddatei (TIFF, JPEG, PDF ...).</param>
        /// <param name="thumbnail">Das Vorschaubild; es gehört danach diesem Objekt.</param>
        public StapelScanImage(string path, Image thumbnail)
        {
            Path = path;
            _thumbnail = thumbnail;
            ImageType = StapelScanImageTypeEnum.Document;
        }

        /// <summary>
        /// Wird ausgelöst, wenn ein neues Vorschaubild gesetzt wurde.
        /// </summary>
        public event EventHandler<EventArgs> ThumbnailChanged;

        /// <summary>
        /// Vollständiger Pfad der Bilddatei.
        /// </summary>
        public string Path { get; private set; }

        /// <summary>
        /// Dateiname der Bilddatei ohne Verzeichnis.
        /// </summary>
        public string Name
        {
            get { return System.IO.Path.GetFileName(Path); }
        }

        public Image Thumbnail
        {
            get { return _thumbnail; }
            set
            {
                if (ReferenceEquals(_thumbnail, value)) return;
                var old = _thumbnail;
                _thumbnail = value;
                if (old != null) old.Dispose();
                ThumbnailChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public StapelScanImageTypeEnum ImageType { get; set; }

        /// <summary>
        /// Die Seite wurde in dieser Sitzung hinzugefügt.
        /// </summary>
        public bool IsNew { get; set; }

        public void Dispose()
        {
            if (_thumbnail != null)
            {
                _thumbnail.Dispose();
                _thumbnail = null;
            }
        }
    }
}
