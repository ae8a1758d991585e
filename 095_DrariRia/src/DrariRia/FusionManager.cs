using System.Linq;
using Vallalia;
using Vallalia.Data;

namespace DrariRia
{
    /// <summary>
    /// Manages the clients' mergers (table <c>fusion</c>): which legal person a client has merged with.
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
        /// The client's (not deleted) merger with its merger person; <c>null</c> if there is none.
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
