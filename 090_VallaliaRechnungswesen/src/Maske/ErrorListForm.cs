using System.Windows.Forms;

namespace Vallalia.Rechnungswesen.Maske
{
    /// <summary>
    /// Window of the booking mask's input errors. BuchungMaskeControl keeps it and closes it when
    /// the mask is reset; nothing in the first commit opens or fills it.
    /// </summary>
    internal sealed class ErrorListForm : Form
    {
    }
}
