using System.Linq;
using Vallalia;
using Vallalia.Data;

namespace DrariRia
{
    /// <summary>
    /// Verwaltet die Fusionen der Mandanten (Tabelle <c>fusion</c>): mit welcher juristischen Person ein Mandant fusioniert ist.
    /// </summary>
    public class FusionManager : ManagerBase<Fusion>
    {
        public FusionManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public FusionManager(ManagerPool pool)
            : base(pool)
        {
        }

        /// <summary>
        /// Die (nicht gelöschte) Fusion des Mandanten mit ihrer Fusionsperson; <c>null</c>, wenn es keine gibt.
        /// </summary>
        public Fusion LoadFusioniertePerson(long mandantId)
        {
            Fusion fusion = LoadWhere("mandantid = @mandantid", mandantId).Values.OrderBy(f => f.Id).FirstOrDefault();
            if (fusion == null)
                return null;
            if (fusion.FusionMitId > 0)
                fusion.FusionMit = GetManager<PersonManager>().LoadPerson(fusion.FusionMitId) as JuristischePerson;
            fusion.FusionMitLoaded = true;
            fusion.Changed = false;
            return fusion;
        }
    }
}
