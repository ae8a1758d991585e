using System.Collections.Generic;
using System.Linq;
using Vallalia;
using Vallalia.Data;

namespace DrariRia
{
    /// <summary>
    /// Verwaltet die Werte (Felder) der Kundeninformationsgruppen.
    /// </summary>
    public class KundeninfoWertManager : ManagerBase<KundeninfoWert>
    {
        public KundeninfoWertManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public KundeninfoWertManager(ManagerPool pool)
            : base(pool)
        {
        }

        /// <summary>Lädt die nicht gelöschten Werte einer Gruppe, nach <see cref="KundeninfoWert.Sortindex"/> geordnet.</summary>
        public List<KundeninfoWert> LoadWerte(long gruppeId)
        {
            return LoadWhere("kundeninfogruppeid = @gruppeid", gruppeId).Values.OrderBy(w => w.Sortindex).ToList();
        }
    }
}
