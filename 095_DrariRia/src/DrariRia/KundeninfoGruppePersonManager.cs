using System.Collections.Generic;
using System.Linq;
using Vallalia;
using Vallalia.Data;

namespace DrariRia
{
    /// <summary>
    /// Verwaltet die Kundeninfo-Gruppen, die einer Person zugeordnet sind (<see cref="KundeninfoGruppePerson"/>).
    /// Aus den Aufrufern abgeleitet (EditPersonControl, EditKundeninfoPersonExControl).
    /// </summary>
    public class KundeninfoGruppePersonManager : ManagerBase<KundeninfoGruppePerson>
    {
        public KundeninfoGruppePersonManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public KundeninfoGruppePersonManager(ManagerPool pool)
            : base(pool)
        {
        }

        /// <summary>
        /// Die Gruppenzuordnungen der Person nach <see cref="KundeninfoGruppePerson.Sortindex"/>, jede mit ihrer Gruppe (ohne Untergruppen).
        /// </summary>
        /// <param name="includeDeleted">Auch gelöschte Zuordnungen (guess: the callers pass false and still skip deleted ones).</param>
        public List<KundeninfoGruppePerson> LoadPersonId(long personId, bool includeDeleted)
        {
            List<KundeninfoGruppePerson> result = LoadWhere<KundeninfoGruppePerson>(includeDeleted, "personid = @personid", personId).Values
                .OrderBy(g => g.Sortindex).ThenBy(g => g.Id).ToList();
            long[] ids = result.Select(g => g.KundeninfoGruppeId).Where(id => id > 0).Distinct().ToArray();
            if (ids.Length > 0)
            {
                Dictionary<long, KundeninfoGruppe> gruppen = GetManager<KundeninfoGruppeManager>().LoadList(ids);
                foreach (KundeninfoGruppePerson zuordnung in result)
                {
                    if (gruppen.TryGetValue(zuordnung.KundeninfoGruppeId, out KundeninfoGruppe gruppe))
                    {
                        zuordnung.KundeninfoGruppe = gruppe;
                        zuordnung.Changed = false;
                    }
                }
            }
            return result;
        }
    }
}
