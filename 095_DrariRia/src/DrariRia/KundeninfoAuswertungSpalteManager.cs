using System.Collections.Generic;
using System.Linq;
using Vallalia;
using Vallalia.Data;

namespace DrariRia
{
    /// <summary>
    /// Manages the columns of the customer info evaluations (<see cref="KundeninfoAuswertungSpalte"/>, table
    /// <c>kundeninfoauswertungspalte</c>); written for the <see cref="KundeninfoAuswertungManager"/>.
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

        /// <summary>Loads the evaluation's columns not deleted, ordered by sort index.</summary>
        public List<KundeninfoAuswertungSpalte> LoadForAuswertung(long auswertungId)
        {
            return LoadWhere("auswertungid = @auswertungid", auswertungId).Values.OrderBy(s => s.Sortindex).ToList();
        }
    }
}
