using System.Windows.Forms;
using C1.C1Preview;
using C1.Win.C1Preview;

namespace Vallalia.Rechnungswesen.Kassenbuch
{
    /// <summary>
    /// Druckvorschau der Kassenbuch-Listen: zeigt das erzeugte Dokument mit der Vorschau (Drucken, Export) an.
    /// </summary>
    internal sealed class DruckenForm : Form
    {
        private readonly C1PrintPreviewControl previewControl;

        public DruckenForm(C1PrintDocument document, string titel)
        {
            previewControl = new C1PrintPreviewControl { Dock = DockStyle.Fill, Name = "previewControl" };
            Controls.Add(previewControl);
            Text = titel;
            Icon = Images.vallaliaIcon;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            WindowState = FormWindowState.Maximized;
            previewControl.Document = document;
        }
    }
}
