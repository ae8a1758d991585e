using System.Collections.Generic;
using System.Linq;
using Vallalia;
using Vallalia.Data;

namespace DrariRia
{
    /// <summary>
    /// Verwaltet die Kundeninfo-Gruppen, die eine Person ausgeblendet hat (<see cref="KundeninfoGruppePersAus"/>).
    /// Aus den Aufrufern abgeleitet (EditPersonControl, EditKundeninfoPersonControl).
    /// </summary>
    public class KundeninfoGruppePersAusManager : ManagerBase<KundeninfoGruppePersAus>
    {
        public KundeninfoGruppePersAusManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public KundeninfoGruppePersAusManager(ManagerPool pool)
            : base(pool)
        {
        }

        /// <summary>Die nicht gelöschten ausgeblendeten Gruppen der Person, je Gruppen-Id (so schlagen die Aufrufer nach).</summary>
        public Dictionary<long, KundeninfoGruppePersAus> LoadPersonId(long personId)
        {
            var result = new Dictionary<long, KundeninfoGruppePersAus>();
            foreach (KundeninfoGruppePersAus aus in LoadWhere("personid = @personid", personId).Values.OrderBy(a => a.Id))
            {
                if (!result.ContainsKey(aus.KundeninfoGruppeId))
                    result.Add(aus.KundeninfoGruppeId, aus);
            }
            return result;
        }
    }
}
