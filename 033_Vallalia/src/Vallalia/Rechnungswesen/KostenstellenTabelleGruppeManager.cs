using System;
using System.Collections.Generic;
using System.Linq;
using Vallalia.Data;

namespace Vallalia.Rechnungswesen
{
    /// <summary>
    /// Verwaltet die Buchungsgruppen der Kostenstellentabellen (<see cref="KostenstellenTabelleGruppe"/>, Tabelle
    /// kostenstellentabellegruppe). Für diesen Build aus den Aufrufern geschrieben (SolmerexBuchhaltungManager).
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

        /// <summary>Die Gruppe mit der Id; <c>null</c> ohne.</summary>
        public T LoadTabellenGruppe<T>(long id) where T : KostenstellenTabelleGruppe, new()
        {
            if (id <= 0)
                return null;
            return LoadWhere<T>(false, "id = @Id", id).Values.FirstOrDefault();
        }

        /// <summary>Die Gruppen des Mandanten.</summary>
        public Dictionary<long, T> LoadTabellenGruppen<T>(long mandantId) where T : KostenstellenTabelleGruppe, new()
        {
            return LoadWhere<T>(false, "mandantid = @MandantId", mandantId);
        }

        /// <summary>Speichert die Gruppen (neue legt es an).</summary>
        public void SaveTabellenGruppen<T>(IEnumerable<T> gruppen) where T : KostenstellenTabelleGruppe
        {
            if (gruppen == null)
                throw new ArgumentNullException(nameof(gruppen));
            Save(gruppen.Cast<KostenstellenTabelleGruppe>().ToList());
        }
    }
}
