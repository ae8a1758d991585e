// Aus den Aufrufern abgeleitet (BuchungUtils.CheckShowDialogIdNummer, Maske/BuchungIdNummerForm):
// der erste Stand enthält die Klasse nicht. Nur was die Aufrufer nutzen: Titel und Text, Show/Refresh/Close.
using System.Drawing;
using System.Windows.Forms;

namespace Vallalia.Rechnungswesen
{
    /// <summary>
    /// Kleines Hinweisfenster, das während einer länger dauernden Prüfung angezeigt wird.
    /// </summary>
    internal class ProgessForm : Form
    {
        private readonly Label textLabel;

        /// <summary>
        /// Erstellt eine neue Instanz.
        /// </summary>
        /// <param name="caption">Der Fenstertitel.</param>
        /// <param name="text">Der angezeigte Hinweistext.</param>
        internal ProgessForm(string caption, string text)
        {
            this.Text = caption;
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.ControlBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.ClientSize = new Size(320, 60);
            this.textLabel = new Label
            {
                Dock = DockStyle.Fill,
                TextAlign = ContentAlignment.MiddleCenter,
                Text = text
            };
            this.Controls.Add(this.textLabel);
        }
    }
}
