using System.Collections.Generic;
using System.Data.Common;
using Vallalia;
using Vallalia.Data;

namespace DrariRia
{
    /// <summary>
    /// Verwaltet die Gemeinden (Tabelle der öffentlichen Einrichtungen).
    /// </summary>
    public class GemeindeManager : OeffEinrichtungManager
    {
        public GemeindeManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public GemeindeManager(ManagerPool pool)
            : base(pool)
        {
        }

        public GemeindeManager(string laufwerk, VallaliaDbConnection connection)
            : base(laufwerk, connection)
        {
        }

        /// <summary>Die Zeilen dieses Managers sind Objekte vom Typ <see cref="Gemeinde"/>.</summary>
        protected override OeffEinrichtung CreateObject(DbDataReader reader)
        {
            return new Gemeinde();
        }

        /// <summary>
        /// Lädt die Gemeinde-Objekte mit den <paramref name="ids"/> (keine: alle nicht gelöschten).
        /// </summary>
        public new Dictionary<long, Gemeinde> LoadList(IEnumerable<long> ids)
        {
            return LoadList<Gemeinde>(ids);
        }
    }
}
