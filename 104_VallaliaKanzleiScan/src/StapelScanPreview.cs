using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace Vallalia.Kanzlei.Scan
{
    /// <summary>
    /// Vorschau einer Stapelscan-Seite in voller Größe; zeigt statt eines Bildes eine Meldung, wenn die Datei fehlt.
    /// </summary>
    internal class StapelScanPreview : UserControl
    {
        private readonly PictureBox _picture;
        private readonly Label _message;

        public StapelScanPreview()
        {
            _picture = new PictureBox { Dock = DockStyle.Fill, SizeMode = PictureBoxSizeMode.Zoom, BackColor = Color.White };
            _message = new Label { Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter, Visible = false };
            Controls.Add(_picture);
            Controls.Add(_message);
        }

        /// <summary>
        /// Die angezeigte Seite, null wenn die Vorschau leer ist.
        /// </summary>
        public StapelScanImage ScanImage { get; private set; }

        /// <summary>
        /// Es wird gerade eine Seite angezeigt.
        /// </summary>
        public bool IsPreview
        {
            get { return ScanImage != null; }
        }

        /// <summary>
        /// Zeigt die Seite an; null leert die Vorschau. Dateien, die kein Bild sind (PDF), werden mit ihrem Vorschaubild gezeigt.
        /// </summary>
        public void LoadScanImage(StapelScanImage image)
        {
            SetPicture(null);
            _message.Visible = false;
            ScanImage = image;
            if (image == null)
                return;

            Image picture = null;
            try
            {
                using (var stream = new FileStream(image.Path, FileMode.Open, FileAccess.Read))
                using (var loaded = Image.FromStream(stream))
                    picture = new Bitmap(loaded);
            }
            catch
            {
                if (image.Thumbnail != null)
                    picture = new Bitmap(image.Thumbnail);
            }
            SetPicture(picture);
        }

        /// <summary>
        /// Leert die Vorschau und zeigt die Meldung.
        /// </summary>
        public void Clear(string message)
        {
            LoadScanImage(null);
            _message.Text = message;
            _message.Visible = true;
            _message.BringToFront();
        }

        private void SetPicture(Image picture)
        {
            var old = _picture.Image;
            _picture.Image = picture;
            if (old != null)
                old.Dispose();
        }
    }
}
