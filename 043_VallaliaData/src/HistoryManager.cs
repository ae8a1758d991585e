using System;
using System.Collections.Generic;
using System.Data.Common;

namespace Vallalia.Data
{
    /// <summary>
    /// Reads the stored versions of an object from the history table of its entity
    /// (<see cref="ManagerBase{T}.StandardHistoryFromList"/>, written by managers with history).
    /// </summary>
    public class HistoryManager : ManagerBase
    {
        public HistoryManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public HistoryManager(ManagerPool pool)
            : base(pool)
        {
        }

        public HistoryManager(string laufwerk, VallaliaDbConnection connection)
            : base(laufwerk, connection)
        {
        }

        /// <summary>
        /// The versions of the object with the id, newest first; none if the entity has no history table.
        /// </summary>
        public IEnumerable<HistoryEntry<T>> LoadHistory<T, TManager>(long id) where T : BaseObject, new() where TManager : ManagerBase<T>
        {
            string table = ManagerBase<T>.StandardHistoryFromList;
            var result = new List<HistoryEntry<T>>();
            if (VallaliaDataConnector.ExecuteScalarLong(Connection, "SELECT COUNT(*) FROM information_schema.tables WHERE table_name = @Name", table) == 0)
                return result;
            string parent = table.Substring(0, table.Length - "history".Length) + "id";
            using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(Connection,
                "SELECT " + table + ".id, " + ManagerBase<T>.StandardHistoryFieldList + " FROM " + table + " WHERE " + parent + " = @Id ORDER BY id DESC", id))
            {
                while (reader.Read())
                {
                    var item = new T();
                    ManagerBase<T>.LoadFromHistoryReader(reader, item, 1);
                    result.Add(new HistoryEntry<T>(Convert.ToInt64(reader.GetValue(0)), item));
                }
            }
            return result;
        }
    }
}
