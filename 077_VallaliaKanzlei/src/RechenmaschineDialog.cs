// Aus dem Aufrufer abgeleitet (090 Kommentare/KommentareForm, Tippstreifen eines Kommentars):
// der erste Stand enthält die Klasse nicht. Der Dialog zeigt die vorhandene RechenmaschineControl und gibt
// bei OK den Tippstreifen (den Verlauf der Rechenmaschine) als Bild zurück.
using System.Drawing;
using System.Windows.Forms;
using Vallalia.Kanzlei.Text20;

namespace Vallalia.Kanzlei
{
    /// <summary>
    /// Dialog mit der Rechenmaschine; liefert den Tippstreifen als Bild.
    /// </summary>
    public class RechenmaschineDialog : Form
    {
        private readonly RechenmaschineControl rechenmaschineControl;

        /// <summary>
        /// Erstellt eine neue Instanz.
        /// </summary>
        /// <param name="laufwerk">Das Zentrallaufwerk für die Rechenmaschine, null ohne Laufwerk.</param>
        public RechenmaschineDialog(string laufwerk)
        {
            this.Text = "Rechenmaschine";
            this.ShowInTaskbar = false;
            this.MinimizeBox = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.ClientSize = new Size(420, 480);

            this.rechenmaschineControl = new RechenmaschineControl { Dock = DockStyle.Fill };
            if (!string.IsNullOrEmpty(laufwerk))
                this.rechenmaschineControl.Initialize(laufwerk);

            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 34 };
            var cancelButton = new Button { Text = "Abbrechen", DialogResult = DialogResult.Cancel };
            var okButton = new Button { Text = "Übernehmen", DialogResult = DialogResult.OK };
            buttons.Controls.Add(cancelButton);
            buttons.Controls.Add(okButton);
            this.CancelButton = cancelButton;

            this.Controls.Add(this.rechenmaschineControl);
            this.Controls.Add(buttons);
        }

        /// <summary>
        /// Der Tippstreifen (Verlauf der Rechenmaschine) als Bild.
        /// </summary>
        public Bitmap Rechenstreifen
        {
            get
            {
                var found = this.rechenmaschineControl.Controls.Find("verlaufGrid", true);
                Control verlauf = found.Length > 0 ? found[0] : this.rechenmaschineControl;
                var bmp = new Bitmap(System.Math.Max(1, verlauf.Width), System.Math.Max(1, verlauf.Height));
                verlauf.DrawToBitmap(bmp, new Rectangle(0, 0, bmp.Width, bmp.Height));
                return bmp;
            }
        }
    }
}
