/*
 * Opens article selection dialogs modally and turns their outcome into return values. True means
 * the caller should apply the result, and false means the dialog was cancelled. The multi-select
 * overload refills the caller's collections. The single-select and area-plus-article variants
 * treat DialogResult.No as an accepted choice of no article and return true with null.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Vallalia.Kanzlei;

namespace Vallalia.Stamm.Kanzlei
{
    /// <summary>
    /// Auswahldialog für Artikel
    /// </summary>
    public static class ArtikelSelector
    {
        /// <summary>
        /// Zeigt den Auswahldialog für mehrere Artikel an.
        /// </summary>
        public static bool ShowDialog(IWin32Window owner, List<ArtikelBase> alleArtikel, ICollection<string> selectedNummer, ICollection<ArtikelBase> selectedArtikel)
        {
            // Only alleArtikel is checked. selectedNummer also serves as the preselection and is
            // cleared and filled on OK, so it must not be null, while selectedArtikel may be.
            if (alleArtikel == null)
                throw new ArgumentNullException(nameof(alleArtikel));

            using (ArtikelSelectionDialog dlg = new ArtikelSelectionDialog(null, alleArtikel, selectedNummer))
            {
                if (dlg.ShowDialog(owner) == DialogResult.OK)
                {
                    // Clearing happens only on OK, so a cancelled dialog leaves the caller's
                    // previous selection untouched.
                    selectedNummer.Clear();

					if(selectedArtikel != null)
						selectedArtikel.Clear();

					// Both collections receive the same items in the order of dlg.Selection.
					foreach (ArtikelBase artikelBase in dlg.Selection)
					{
						selectedNummer.Add(artikelBase.Nummer);

						if (selectedArtikel != null)
							selectedArtikel.Add(artikelBase);
					}

					return true;
                }
            }

            return false;
        }

		/// <summary>
		/// Zeigt den Auswahldialog für einen Artikel an.
		/// </summary>
		public static bool ShowDialog(IWin32Window owner, string title, IEnumerable<ArtikelBase> alleArtikel, string preselectedNummer, out ArtikelBase selectedArtikel)
        {
            if (alleArtikel == null)
                throw new ArgumentNullException(nameof(alleArtikel));

            using (ArtikelSelectionDialog dlg = new ArtikelSelectionDialog(title, alleArtikel, preselectedNummer))
            {
                switch (dlg.ShowDialog(owner))
                {
                    case DialogResult.OK:
                        selectedArtikel = dlg.CurrentArtikel;
                        return true;
                    // No counts as a decision for no article: true with null, which differs from a
                    // cancel (false).
                    case DialogResult.No:
                        selectedArtikel = null;
                        return true;
                    default:
                        selectedArtikel = null;
                        return false;
                }
            }
        }

		/// <summary>
		/// Zeigt den Auswahldialog für Bereich und Artikel an.
		/// </summary>
		public static bool ShowDialogBereichSelection(IWin32Window owner, string laufwerk, string title, string preselectedNummer, int preselectedBereichsnummer, out ArtikelBase selectedArtikel, out int selectedBereichsnummer)
		{
			// Unlike the other overloads there is no null check here; the dialog gets the
			// preselected number, area and drive.
			using (BereichArtikelSelectionDialog dlg = new BereichArtikelSelectionDialog(title, preselectedNummer, preselectedBereichsnummer, laufwerk))
			{
				switch (dlg.ShowDialog(owner))
				{
					case DialogResult.OK:
						selectedArtikel = dlg.CurrentArtikel;
						selectedBereichsnummer = dlg.CurrentBereich.Nummer;
						return true;
					// On No and on cancel the area number is 0, so only the return value tells the
					// two apart.
					case DialogResult.No:
						selectedArtikel = null;
						selectedBereichsnummer = 0;
						return true;
					default:
						selectedArtikel = null;
						selectedBereichsnummer = 0;
						return false;
				}
			}
		}
	}
}
