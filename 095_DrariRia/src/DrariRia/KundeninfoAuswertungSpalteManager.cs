using System.Collections.Generic;
using System.Linq;
using Vallalia;
using Vallalia.Data;

namespace DrariRia
{
    /// <summary>
    /// Verwaltet die Spalten der Kundeninfo-Auswertungen (<see cref="KundeninfoAuswertungSpalte"/>, Tabelle
    /// <c>kundeninfoauswertungspalte</c>); geschrieben für den <see cref="KundeninfoAuswertungManager"/>.
    /// </summary>
    public class KundeninfoAuswertungSpalteManager : ManagerBase<KundeninfoAuswertungSpalte>
    {
        public KundeninfoAuswertungSpalteManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public KundeninfoAuswertungSpalteManager(ManagerPool pool)
            : base(pool)
        {
        }

        /// <summary>Lädt die nicht gelöschten Spalten der Auswertung, nach Sortindex geordnet.</summary>
        public List<KundeninfoAuswertungSpalte> LoadForAuswertung(long auswertungId)
        {
            return LoadWhere("auswertungid = @auswertungid", auswertungId).Values.OrderBy(s => s.Sortindex).ToList();
        }
    }
}
