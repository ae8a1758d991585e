using System.Collections.Generic;
using System.Linq;
using Vallalia;
using Vallalia.Data;

namespace DrariRia
{
    /// <summary>
    /// Verwaltet die Förderer der Mandanten (Tabelle <c>mandantfoerderer</c>).
    /// </summary>
    public class MandantFoerdererManager : ManagerBase<MandantFoerderer>
    {
        public MandantFoerdererManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public MandantFoerdererManager(ManagerPool pool)
            : base(pool)
        {
        }

        public MandantFoerdererManager(string laufwerk, VallaliaDbConnection connection)
            : base(laufwerk, connection)
        {
        }

        /// <summary>
        /// Die Einträge des Mandanten, in der Reihenfolge ihrer Ids.
        /// </summary>
        internal List<MandantFoerderer> LoadByMandant(long mandantId)
        {
            return LoadWhere("mandantid = @MandantId", mandantId).Values.OrderBy(x => x.Id).ToList();
        }
    }
}
