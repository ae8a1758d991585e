using System.Collections.Generic;
using System.Linq;
using Vallalia.Data;

namespace Vallalia.Rechnungswesen
{
    /// <summary>Verwaltet die abgegebenen UStVA-Meldungen (Tabelle ustvasecondmeldung).</summary>
    /// <remarks>Gebraucht von BuchungBilanzManager (Ergänzungszeitraum).</remarks>
    public class UStVASecondMeldungManager : ManagerBase<UStVASecondMeldung>
    {
        public UStVASecondMeldungManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public UStVASecondMeldungManager(ManagerPool pool)
            : base(pool)
        {
        }

        /// <summary>Die letzte Meldung des Mandanten im Jahr (höchster Zeitraum, dann jüngste), sonst null.</summary>
        public UStVASecondMeldung LoadLastMeldung(long mandantId, short jahr)
        {
            return LoadWhere("mandantid = @MandantId AND vajahr = @Jahr", mandantId, jahr).Values
                .OrderByDescending(m => m.VAZeitraum).ThenByDescending(m => m.Id).FirstOrDefault();
        }

        /// <summary>Die Meldungen des Mandanten im Jahr zur Meldeart, nach Zeitraum geordnet (für UStVASecondWerteManager).</summary>
        public List<UStVASecondMeldung> LoadListMeldungen(long mandantId, int jahr, UStVAFormularArt meldeart)
        {
            return LoadWhere("mandantid = @MandantId AND vajahr = @Jahr AND meldeart = @Meldeart", mandantId, (short)jahr, (int)meldeart).Values
                .OrderBy(m => m.VAZeitraum).ThenBy(m => m.Id).ToList();
        }
    }
}
