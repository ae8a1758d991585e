using System.Collections.Generic;
using System.Linq;
using Vallalia;
using Vallalia.Data;

namespace DrariRia
{
    /// <summary>
    /// Verwaltet Die Freigaben der Mandanten für die Firmen.
    /// </summary>
    public class MandantFirmenManager : ManagerBase<MandantFirmen>
    {
        public MandantFirmenManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public MandantFirmenManager(ManagerPool pool)
            : base(pool)
        {
        }

        public MandantFirmenManager(string laufwerk, VallaliaDbConnection connection)
            : base(laufwerk, connection)
        {
        }

        /// <summary>
        /// Die Einträge des Mandanten, in der Reihenfolge ihrer Ids.
        /// </summary>
        internal List<MandantFirmen> LoadByMandant(long mandantId)
        {
            return LoadWhere("mandantid = @MandantId", mandantId).Values.OrderBy(x => x.Id).ToList();
        }
    }
}
