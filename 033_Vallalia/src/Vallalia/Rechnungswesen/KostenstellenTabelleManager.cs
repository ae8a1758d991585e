using System;
using System.Collections.Generic;
using System.Linq;
using Vallalia.Data;

namespace Vallalia.Rechnungswesen
{
    /// <summary>
    /// Verwaltet die Kostenstellentabellen (<see cref="KostenstellenTabelle"/>, Tabelle kostenstellentabelle): die Zeilen,
    /// nach denen die Tabellenumbuchungen einer Auswertung (Gliederung) des Mandanten gebildet werden.
    /// Für diesen Build aus den Aufrufern geschrieben (SolmerexBuchhaltungManager).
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

        /// <summary>Die Tabellenzeile mit der Id; <c>null</c> ohne.</summary>
        public T LoadTabelle<T>(long id) where T : KostenstellenTabelle, new()
        {
            if (id <= 0)
                return null;
            return LoadWhere<T>(false, "id = @Id", id).Values.FirstOrDefault();
        }

        /// <summary>Die Tabellenzeilen des Mandanten zur Auswertung (Gliederung).</summary>
        public Dictionary<long, T> LoadTabellen<T>(long mandantId, long gliederungId) where T : KostenstellenTabelle, new()
        {
            return LoadWhere<T>(false, "mandantid = @MandantId AND gliederungid = @GliederungId", mandantId, gliederungId);
        }

        /// <summary>Speichert die Tabellenzeilen (neue legt es an).</summary>
        public void SaveTabellen<T>(IEnumerable<T> tabellen) where T : KostenstellenTabelle
        {
            if (tabellen == null)
                throw new ArgumentNullException(nameof(tabellen));
            Save(tabellen.Cast<KostenstellenTabelle>().ToList());
        }
    }
}
