/*
 * Offers two static helpers that open a modal BereichLeistungSelectionDialog in either
 * Leistungstyp or Leistungsgruppe mode with a preselected Nummer and Bereichsnummer. Each helper
 * turns the dialog result into a bool and out values.
 */
using System.Windows.Forms;

using Vallalia.Controls;
using C1.Win.C1FlexGrid;
using Vallalia.Stamm.Kanzlei;
using Vallalia.Connector;
using Vallalia.OpenConnectorLib.Providers.Dtos.Kanzlei;

namespace Vallalia.Kanzlei
{
    public static class LeistungsSelector
    {
        /// <summary>
        /// On OK, returns true with the chosen Leistungstyp and its Bereich number. On No, returns
        /// true with null and 0. On any other result, returns false with null and 0. Callers tell
        /// an explicit "none" choice apart from a chosen one by the null.
        /// </summary>
        public static bool ShowDialogBereichSelection(IWin32Window owner, string laufwerk, string title, 
            int preselectedNummer, int preselectedBereichsnummer, 
            out Leistungstyp selectedArtikel, out int selectedBereichsnummer)
        {
            // The using block keeps the dialog alive while its properties are read, then disposes
            // it.
            using (BereichLeistungSelectionDialog dialog = new BereichLeistungSelectionDialog(laufwerk, title, preselectedNummer, preselectedBereichsnummer, BereichLeistungSelectionDialog.Selection.Leistungstyp))
            {
                switch  (dialog.ShowDialog(owner))
                {
                    case System.Windows.Forms.DialogResult.OK:
                        selectedArtikel = dialog.CurrentLeistungstyp;
                        selectedBereichsnummer = dialog.CurrentBereich.Nummer;
                        return true;
                    // No counts as a completed choice of nothing, not as an abort.
                    case System.Windows.Forms.DialogResult.No:
                        selectedArtikel = null;
                        selectedBereichsnummer = 0;
                        return true;
                    // Cancel and every other result reach this branch.
                    default:
                        selectedArtikel = null;
                        selectedBereichsnummer = 0;
                        return false;
                }
            }
        }

        /// <summary>
        /// Maps results exactly like ShowDialogBereichSelection, but opens the dialog in group mode
        /// and reads CurrentLeistungsgruppe.
        /// </summary>
        public static bool ShowDialogBereichGruppeSelection(IWin32Window owner, string laufwerk, string title,
            int preselectedNummer, int preselectedBereichsnummer,
            out Leistungsgruppe selectedLeistungsgruppe, out int selectedBereichsnummer)
        {
            using (BereichLeistungSelectionDialog dialog = new BereichLeistungSelectionDialog(laufwerk, title, preselectedNummer, preselectedBereichsnummer,BereichLeistungSelectionDialog.Selection.Leistungsgruppe))
            {
                switch (dialog.ShowDialog(owner))
                {
                    case System.Windows.Forms.DialogResult.OK:
                        selectedLeistungsgruppe = dialog.CurrentLeistungsgruppe;
                        // On OK, the Bereich number is read from CurrentBereich.
                        selectedBereichsnummer = dialog.CurrentBereich.Nummer;
                        return true;
                    case System.Windows.Forms.DialogResult.No:
                        selectedLeistungsgruppe = null;
                        selectedBereichsnummer = 0;
                        return true;
                    default:
                        selectedLeistungsgruppe = null;
                        selectedBereichsnummer = 0;
                        return false;
                }
            }
        }
    }
}
