using System.Collections.Generic;
using System.Linq;
using Vallalia.Data;

namespace Vallalia.Rechnungswesen
{
    /// <summary>
    /// Loads the valuation differences of deferred taxes (table latentesteuernwerte). Written for
    /// <see cref="LatenteSteuernManager.LoadLatenteSteuern"/>.
    /// </summary>
    public class LatenteSteuernWerteManager : ManagerBase<LatenteSteuernWerte>
    {
        public LatenteSteuernWerteManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public LatenteSteuernWerteManager(ManagerPool pool)
            : base(pool)
        {
        }

        public LatenteSteuernWerteManager(string laufwerk, VallaliaDbConnection connection)
            : base(laufwerk, connection)
        {
        }

        /// <summary>The values (not deleted) of the deferred taxes with the id, ordered by id.</summary>
        public List<LatenteSteuernWert> LoadByLatenteSteuern(long latenteSteuernId)
        {
            return LoadWhere<LatenteSteuernWert>(false, "latentesteuernid = @LatenteSteuernId", latenteSteuernId).Values
                .OrderBy(x => x.Id).ToList();
        }
    }
}
