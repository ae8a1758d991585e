using System;
using System.Collections.Generic;
using System.Linq;
using Vallalia.Data;

namespace Vallalia.Rechnungswesen
{
    /// <summary>
    /// Manages the posting groups of the cost center tables (<see cref="KostenstellenTabelleGruppe"/>, table
    /// kostenstellentabellegruppe). Derived from its callers (SolmerexBuchhaltungManager).
    /// </summary>
    public class KostenstellenTabelleGruppeManager : ManagerBase<KostenstellenTabelleGruppe>
    {
        public KostenstellenTabelleGruppeManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public KostenstellenTabelleGruppeManager(ManagerPool pool)
            : base(pool)
        {
        }

        public KostenstellenTabelleGruppeManager(string laufwerk, VallaliaDbConnection connection)
            : base(laufwerk, connection)
        {
        }

        /// <summary>The group with the Id; <c>null</c> if there is none.</summary>
        public T LoadTabellenGruppe<T>(long id) where T : KostenstellenTabelleGruppe, new()
        {
            if (id <= 0)
                return null;
            return LoadWhere<T>(false, "id = @Id", id).Values.FirstOrDefault();
        }

        /// <summary>The Mandant's groups.</summary>
        public Dictionary<long, T> LoadTabellenGruppen<T>(long mandantId) where T : KostenstellenTabelleGruppe, new()
        {
            return LoadWhere<T>(false, "mandantid = @MandantId", mandantId);
        }

        /// <summary>Saves the groups (inserting new ones).</summary>
        public void SaveTabellenGruppen<T>(IEnumerable<T> gruppen) where T : KostenstellenTabelleGruppe
        {
            if (gruppen == null)
                throw new ArgumentNullException(nameof(gruppen));
            Save(gruppen.Cast<KostenstellenTabelleGruppe>().ToList());
        }
    }
}
