using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using Vallalia;
using Vallalia.Data;

namespace DrariRia
{
    /// <summary>
    /// Verwaltet die Standardfreigaben einer Firma für andere Firmen. Eine gespeicherte, nicht gelöschte Freigabe ist aktiv.
    /// </summary>
    public class StandardFirmafreigabeManager : ManagerBase<StandardFirmafreigabe>
    {
        public StandardFirmafreigabeManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public StandardFirmafreigabeManager(ManagerPool pool)
            : base(pool)
        {
        }

        /// <summary>Lädt die gespeicherten Freigaben der Firma, auch die gelöschten (inaktiven).</summary>
        public List<StandardFirmafreigabe> LoadFreigaben(long firmaId)
        {
            var ids = new List<long>();
            using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(Connection, "SELECT id FROM " + TableName + " WHERE firmaid = @firmaid", firmaId))
            {
                while (reader.Read())
                    ids.Add(Convert.ToInt64(reader.GetValue(0)));
            }
            return ids.Count == 0 ? new List<StandardFirmafreigabe>() : LoadList(ids).Values.OrderBy(f => f.Id).ToList();
        }
    }
}
