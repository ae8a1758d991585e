using System.Windows.Forms;
using Vallalia.Common;

namespace Vallalia.Stamm
{
    /// <summary>
    /// Konten-Auswahldialog.
    /// </summary>
    public static class FibuKontenSelector
    {
        /// <summary>
        /// Zeigt den Kontenauswahldialog.
        /// </summary>
        /// <param name="owner">Übergeordnetes Fenster.</param>
        /// <param name="laufwerk">Name des Laufwerks.</param>
        /// <param name="mandant">Mandant, dessen Kontenplan geladen wird.</param>
        /// <returns>True, wenn die Eingabe via OK bestätigt wurde</returns>
        public static bool ShowSelectionDialog(IWin32Window owner, string laufwerk, int mandant, ISelection selection)
        {
            // Kontenplan 0 is passed and general ledger, debtor and creditor accounts are all
            // loaded.
            return ShowSelectionDialog(owner, laufwerk, mandant, 0, true, true, true, selection);
        }

        public static bool ShowSelectionDialog(IWin32Window owner, string laufwerk, int mandant, int kontenplan, bool loadSachkonten, bool loadDebitoren, bool loadKreditoren, ISelection selection)
        {
            // The dialog is disposed after closing, so results must reach the caller through the
            // selection object it was given.
            using (KontoSelectionDialog dialog = new KontoSelectionDialog(
                laufwerk, mandant, kontenplan, loadSachkonten, loadDebitoren, loadKreditoren, selection))
            {
                // Any result other than OK, including closing the window, counts as not confirmed.
                return dialog.ShowDialog(owner) == DialogResult.OK;
            }
        }
    }
}
