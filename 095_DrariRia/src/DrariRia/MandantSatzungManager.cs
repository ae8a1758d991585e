using System.Collections.Generic;
using System.Linq;
using Vallalia;
using Vallalia.Data;

namespace DrariRia
{
    /// <summary>
    /// Verwaltet die Satzungen der Mandanten (je mit Gültigkeitsbeginn).
    /// </summary>
    public class MandantSatzungManager : ManagerBase<MandantSatzung>
    {
        public MandantSatzungManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public MandantSatzungManager(ManagerPool pool)
            : base(pool)
        {
        }

        public MandantSatzungManager(string laufwerk, VallaliaDbConnection connection)
            : base(laufwerk, connection)
        {
        }

        /// <summary>
        /// Die Einträge des Mandanten, in der Reihenfolge ihrer Ids.
        /// </summary>
        internal List<MandantSatzung> LoadByMandant(long mandantId)
        {
            return LoadWhere("mandantid = @MandantId", mandantId).Values.OrderBy(x => x.Id).ToList();
        }
    }
}
