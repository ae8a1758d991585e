using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using Vallalia;
using Vallalia.Data;

namespace DrariRia
{
    /// <summary>
    /// Verwaltet die Firmen (Laden und Speichern).
    /// </summary>
    public class FirmaManager : ManagerBase<Firma>
    {
        public FirmaManager(ManagerPool pool)
            : base(pool)
        {
        }

        /// <summary>
        /// Lädt alle Firmen; gelöschte nur mit <paramref name="mitGeloeschten"/> (die Liste der Firmen blendet sie selbst aus).
        /// </summary>
        public FirmaCollection LoadFirmen(bool mitGeloeschten)
        {
            Dictionary<long, Firma> firmen = LoadList(null);
            if (mitGeloeschten)
            {
                var ids = new List<long>();
                using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(Connection, "SELECT id FROM " + TableName))
                {
                    while (reader.Read())
                        ids.Add(System.Convert.ToInt64(reader.GetValue(0)));
                }
                if (ids.Count > 0)
                    firmen = LoadList(ids);
            }
            return new FirmaCollection(firmen.Values.OrderBy(f => f.Id));
        }
    }
}
