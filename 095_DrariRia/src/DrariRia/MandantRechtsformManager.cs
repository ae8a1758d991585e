using System.Collections.Generic;
using System.Linq;
using Vallalia;
using Vallalia.Data;

namespace DrariRia
{
    /// <summary>
    /// Verwaltet Die Rechtsformen der Mandanten (je mit Gültigkeitsbeginn).
    /// </summary>
    public class MandantRechtsformManager : ManagerBase<MandantRechtsform>
    {
        public MandantRechtsformManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public MandantRechtsformManager(ManagerPool pool)
            : base(pool)
        {
        }

        public MandantRechtsformManager(string laufwerk, VallaliaDbConnection connection)
            : base(laufwerk, connection)
        {
        }

        /// <summary>
        /// Die Einträge des Mandanten, in der Reihenfolge ihrer Ids.
        /// </summary>
        internal List<MandantRechtsform> LoadByMandant(long mandantId)
        {
            return LoadWhere("mandantid = @MandantId", mandantId).Values.OrderBy(x => x.Id).ToList();
        }
    }
}
