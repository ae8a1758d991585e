/*
 * Reads the version history of building data: one record per stored version of a given building
 * record, returned in id order. The id overload first loads the full record and yields an empty
 * list when none exists.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

using Vallalia.Data;
using Vallalia.Rechnungswesen;


namespace Vallalia.Anlag.Lib
{
    public class AfaGebDatenManager : WgGebDatenManager
    {
        public AfaGebDatenManager(string laufwerk) : base(laufwerk) { }
        public AfaGebDatenManager(ManagerPool pool) : base(pool) { }


        /// <summary>
        /// Requires a loaded parent; a null parent throws instead of returning an empty list.
        /// </summary>
        public List<AfaGebaeudedatenVersion> LoadGebDatenHistory(WgGebDaten parent)
        {
            if (parent == null)
            {
                throw new ArgumentNullException("parent");
            }

            // Uses the base manager's standard history field and table lists so the row layout
            // matches `LoadFromHistoryReader`.
            string sql = string.Concat("SELECT ", WgGebDatenManager.StandardHistoryFieldList,
                " FROM ", WgGebDatenManager.StandardHistoryFromList,
                " WHERE wggebdatenid = ", parent.Id.ToString(),
                " ORDER BY id");

            List<AfaGebaeudedatenVersion> retList = new List<AfaGebaeudedatenVersion>();
            AfaGebaeudedatenVersion obj = null;
            using (System.Data.Common.DbDataReader r = VallaliaDataConnector.ExecuteReader(Connection, System.Data.CommandBehavior.Default, sql))
            {
                while (r.Read())
                {
                    // Each row fills a fresh version object between `BeginInit` and `EndInit`, so
                    // the object sees the load as one initialization.
                    obj = new AfaGebaeudedatenVersion();
                    ((ISupportInitialize)(obj)).BeginInit();
                    WgGebDatenManager.LoadFromHistoryReader(r, obj, 0);
                    ((ISupportInitialize)(obj)).EndInit();
                    retList.Add(obj);
                }
            }
            return retList;
        }

        /// <summary>
        /// Without a matching record the result is an empty list rather than an exception.
        /// </summary>
        public List<AfaGebaeudedatenVersion> LoadGebDatenHistory(long gebDatenId)
        {
            WgGebDaten parent = (WgGebDaten)LoadFull<WgGebDaten>(gebDatenId);
            if (parent != null)
            {
                return this.LoadGebDatenHistory(parent);
            }
            else
            {
                return new List<AfaGebaeudedatenVersion>();
            }
        }
    }
}
