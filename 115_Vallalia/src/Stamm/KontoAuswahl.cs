using System.Collections.Generic;

namespace Vallalia.Stamm
{
    /// <summary>
    /// Öffnet die Auswahl eines Kontos des Vorprogramms; gibt das gewählte Konto zurück, bei Abbruch null.
    /// </summary>
    public static class KontoAuswahl
    {
        public static Konto GetKonto(IEnumerable<Konto> konten)
        {
            using (var dlg = new KontoAuswahlForm(konten ?? new Konto[0]))
            {
                if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                    return dlg.SelectedKonto;
            }
            return null;
        }
    }
}
