using System.Collections.Generic;
using System.Linq;
using Vallalia.Data;

namespace Vallalia.Rechnungswesen
{
    /// <summary>Die Gruppen der Kostenstellen und Kostenträger (Tabelle kostenstellengruppe), für <see cref="KostenstelleManager"/>.</summary>
    public class KostenstellengruppeManager : ManagerBase<Kostenstellengruppe>
    {
        public KostenstellengruppeManager(ManagerPool pool)
            : base(pool)
        {
        }

        /// <summary>Die Gruppen des Mandanten nach Nummer.</summary>
        internal SortedDictionary<long, Kostenstellengruppe> LoadMandant(long mandantId, bool istKtr)
        {
            var result = new SortedDictionary<long, Kostenstellengruppe>();
            foreach (Kostenstellengruppe gruppe in LoadWhere("mandantid = @MandantId AND istktr = @IstKtr", mandantId, istKtr).Values.OrderBy(g => g.Id))
            {
                if (!result.ContainsKey(gruppe.Nummer))
                    result.Add(gruppe.Nummer, gruppe);
            }
            return result;
        }
    }
}
