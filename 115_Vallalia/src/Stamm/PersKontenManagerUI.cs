using System;
using System.Windows.Forms;
using Vallalia.Stamm;

namespace Vallalia.Stamm
{
    [CLSCompliant(false)]
    public static class PersKontenManagerUI
    {
        /// <summary>
        /// Ruft ein Dialogfenster zur Auswahl eines Debitoren Kontos auf
        /// </summary>
        /// <param name="owner">Eigentuemer</param>
        /// <param name="selected">Ausgewaehltes Konto</param>
        /// <returns>True: Es wurde ein Konto ausgewaehlt<br>False: Es wurde kein Konto ausgewaehlt</br></returns>
        public static bool ShowDialogDebitorenAuswahl(IWin32Window owner, string vallaliaLw, uint mandant, ref ulong selected)
        {
            return ShowDialogAuswahl(owner, vallaliaLw, mandant, PersKontenTyp.Debitor, false, ref selected);
        }
        /// <summary>
        /// Ruft ein Dialogfenster zur Auswahl eines Kreditoren Kontos auf
        /// </summary>
        /// <param name="owner">Eigentuemer</param>
        /// <param name="selected">Ausgewaehltes Konto</param>
        /// <returns>True: Es wurde ein Konto ausgewaehlt<br>False: Es wurde kein Konto ausgewaehlt</br></returns>
        public static bool ShowDialogKreditorenAuswahl(IWin32Window owner, string vallaliaLw, uint mandant, ref ulong selected)
        {
            return ShowDialogAuswahl(owner, vallaliaLw, mandant, PersKontenTyp.Kreditor, false, ref selected);
        }
        /// <summary>
        /// Ruft ein Dialogfenster zur Auswahl einer Debitoren- oder Kreditorenkontos auf
        /// </summary>
        /// <param name="owner">Eigentuemer</param>
        /// <param name="selected">Ausgewaehltes Konto</param>
        /// <returns>True: Es wurde ein Konto ausgewaehlt<br>False: Es wurde kein Konto ausgewaehlt</br></returns>
        public static bool ShowDialog(IWin32Window owner, string vallaliaLw, uint mandant, ref ulong selected)
        {
            return ShowDialogAuswahl(owner, vallaliaLw, mandant, PersKontenTyp.Debitor, true, ref selected);
        }

        /// <summary>
        /// With both set, the type passed is Debitor, but the dialog is expected to offer creditor
        /// accounts too.
        /// </summary>
        private static bool ShowDialogAuswahl(IWin32Window owner, string vallaliaLw, uint mandant, PersKontenTyp kontenTyp, bool both, ref ulong selected)
        {
            // The using block disposes the form after it closes, so Selected must be read before
            // leaving it.
            using (FormPerskontoAuswahl fka = new FormPerskontoAuswahl(vallaliaLw, mandant, kontenTyp, both, selected))
            {
                // Any result other than OK, including Cancel or closing the window, leaves
                // selected unchanged and returns false.
                if (fka.ShowDialog(owner) == DialogResult.OK)
                {
                    // On OK only the first entry is taken; this assumes the dialog returns at
                    // least one account, otherwise indexing throws.
                    selected = fka.Selected[0];
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Ruft ein Dialogfenster zur Auswahl von Debitoren- oder Kreditorenkontos auf
        /// </summary>
        /// <param name="owner">Eigentuemer</param>
        /// <param name="selected">Ausgewaehlte Konten</param>
        /// <returns>True: Es wurden ein oder mehrere Konten ausgewaehlt<br>False: Es wurde kein Konto ausgewaehlt</br></returns>
        public static bool ShowDialog(IWin32Window owner, string vallaliaLw, uint mandant, ref ulong[] selected)
        {
            // The current array is passed in so the dialog can preselect those accounts.
            using (FormPerskontoAuswahl fka = new FormPerskontoAuswahl(vallaliaLw, mandant, PersKontenTyp.Debitor, true, selected))
            {
                if (fka.ShowDialog(owner) == DialogResult.OK)
                {
                    // The array from the dialog replaces the caller's reference rather than being
                    // copied into it.
                    selected = fka.Selected;
                    return true;
                }
                return false;
            }
        }
    }
}
