using System;
using System.Collections.Generic;
using System.Linq;
using Vallalia.Data;

namespace Vallalia.Rechnungswesen
{
    /// <summary>
    /// Manages the cost center tables (<see cref="KostenstellenTabelle"/>, table kostenstellentabelle): the rows
    /// from which the table transfer postings of a Mandant's evaluation (Gliederung) are built.
    /// Derived from its callers (SolmerexBuchhaltungManager).
    /// </summary>
    public class KostenstellenTabelleManager : ManagerBase<KostenstellenTabelle>
    {
        public KostenstellenTabelleManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public KostenstellenTabelleManager(ManagerPool pool)
            : base(pool)
        {
        }

        public KostenstellenTabelleManager(string laufwerk, VallaliaDbConnection connection)
            : base(laufwerk, connection)
        {
        }

        /// <summary>The table row with the Id; <c>null</c> if there is none.</summary>
        public T LoadTabelle<T>(long id) where T : KostenstellenTabelle, new()
        {
            if (id <= 0)
                return null;
            return LoadWhere<T>(false, "id = @Id", id).Values.FirstOrDefault();
        }

        /// <summary>The Mandant's table rows for the evaluation (Gliederung).</summary>
        public Dictionary<long, T> LoadTabellen<T>(long mandantId, long gliederungId) where T : KostenstellenTabelle, new()
        {
            return LoadWhere<T>(false, "mandantid = @MandantId AND gliederungid = @GliederungId", mandantId, gliederungId);
        }

        /// <summary>Saves the table rows (inserting new ones).</summary>
        public void SaveTabellen<T>(IEnumerable<T> tabellen) where T : KostenstellenTabelle
        {
            if (tabellen == null)
                throw new ArgumentNullException(nameof(tabellen));
            Save(tabellen.Cast<KostenstellenTabelle>().ToList());
        }
    }
}
