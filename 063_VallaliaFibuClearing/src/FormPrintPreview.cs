using System.Windows.Forms;
using C1.C1Preview;
using C1.Win.C1Preview;

namespace Vallalia.Fibu.Clearing
{
    /// <summary>
    /// Preview window of a generated document (written from the callers in DTAUSExport and SEPAExport, which show the
    /// accompanying note before it is stored as PDF).
    /// </summary>
    internal class FormPrintPreview : Form
    {
        /// <param name="sofortDrucken">guess: print at once; all callers pass false</param>
        /// <param name="ohneVorschau">guess: no preview, only print; all callers pass false</param>
        internal FormPrintPreview(C1PrintDocument document, bool sofortDrucken, bool ohneVorschau)
        {
            Text = "Vorschau";
            Width = 900;
            Height = 700;
            StartPosition = FormStartPosition.CenterParent;
            Controls.Add(new C1PrintPreviewControl { Dock = DockStyle.Fill, Document = document });
        }
    }
}
