using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Vallalia.Rechnungswesen
{
    /// <summary>
    /// Behandelt USt-VA-Logik
    /// </summary>
    public static class UStVAHandler
    {
        /// <summary>
        /// zeigt die UStVA-Korrektur und die 13b Dialoge an. Wenn diese nicht selektiert werden, so
        /// werden diese und alle länger zurückliegende Korrekturen abgebrochen!
        /// </summary>
        public static bool ShowDialog(IWin32Window owner, BuchungBilanz buchung, UStVABuchungsZusatz ustvadialoge,
            List<UStVAAbgabe> abgabeliste, out UStVAKorrektur korrekturstatus)
        {
            if (buchung == null) throw new ArgumentNullException("buchung");
            if (abgabeliste == null) throw new ArgumentNullException("abgabeliste");

            // Set before any early return so the out value is always assigned; a cancelled dialog
            // also reports OK.
            korrekturstatus = UStVAKorrektur.OK;
            // Other posting types show no dialogs, count as confirmed and report OK.
            if (buchung.Typ != BuchungBilanzTypen.Buchung)
                return true;

            // Deleted postings skip the 13b dialog but still get the correction dialog.
            if (!buchung.Geloescht && (ustvadialoge & UStVABuchungsZusatz.RC13B) != 0)
            {
                int i = buchung.UStVA13B;
                if (!UStVA13bDialog.ShowDialog(owner, ref i))
                    return false;
                buchung.UStVA13B = (short)i;
            }

            if ((ustvadialoge & UStVABuchungsZusatz.Korrektur) != 0)
            {
                UStVAKorrektur ustvakorrektur;
                // Cancelling here returns false, but a 13b value already set above stays on the
                // posting.
                if (!UStVAKorrekturDialog.ShowDialog(owner, buchung, abgabeliste, out ustvakorrektur))
                    return false;

                buchung.UStVAKorrekturStatus = ustvakorrektur;
                korrekturstatus = ustvakorrektur;

                // wenn korrigiert wird dann negativen Wert für Zeiterung zurückgeben
                if (buchung.UStVAZeitraum > 0)
                    buchung.UStVAZeitraum = 0 - buchung.UStVAZeitraum;
            }

            return true;
        }
    }
}
