/*
 * Reads the version history of land-parcel data: one object per stored version row of a parcel
 * record, ordered by id. Construction goes through the base manager with either a drive path or a
 * manager pool. The id overload loads the full record first and returns an empty list if it does
 * not exist.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;

using Vallalia.Data;
using Vallalia.Rechnungswesen;

namespace Vallalia.Anlag.Lib
{
    public class AfaGrStueckDatenManager : WgGrStueckDatenManager
    {
        public AfaGrStueckDatenManager(string laufwerk) : base(laufwerk) { }
        public AfaGrStueckDatenManager(ManagerPool pool) : base(pool) { }

        /// <summary>
        /// A null parent throws; otherwise every history row whose parcel-data id equals the
        /// parent's id becomes one version.
        /// </summary>
        public List<AfaGrStueckdatenVersion> LoadGrStueckDatenHistory(WgGrStueckDaten parent)
        {
            if (parent == null)
            {
                throw new ArgumentNullException("parent");
            }

            string sql = string.Concat("SELECT ", WgGrStueckDatenManager.StandardHistoryFieldList,
                " FROM ", WgGrStueckDatenManager.StandardHistoryFromList,
                " WHERE wggrstueckdatenid = ", parent.Id.ToString(),
                " ORDER BY id");

            List<AfaGrStueckdatenVersion> retList = new List<AfaGrStueckdatenVersion>();
            AfaGrStueckdatenVersion obj = null;
            // The reader is disposed by the `using` block even if loading a row throws.
            using (System.Data.Common.DbDataReader r = VallaliaDataConnector.ExecuteReader(Connection, System.Data.CommandBehavior.Default, sql))
            {
                while (r.Read())
                {
                    // Each version is filled inside `BeginInit`/`EndInit`, so the whole row load
                    // counts as a single initialization.
                    obj = new AfaGrStueckdatenVersion();
                    ((ISupportInitialize)(obj)).BeginInit();
                    WgGrStueckDatenManager.LoadFromHistoryReader(r, obj, 0);
                    ((ISupportInitialize)(obj)).EndInit();
                    retList.Add(obj);
                }
            }
            return retList;
        }

        /// <summary>
        /// Returns an empty list when no parcel record exists for the id.
        /// </summary>
        public List<AfaGrStueckdatenVersion> LoadGrStueckDatenHistory(long grStueckDatenId)
        {
            WgGrStueckDaten parent = (WgGrStueckDaten)LoadFull<WgGrStueckDaten>(grStueckDatenId);
            if (parent != null)
            {
                return this.LoadGrStueckDatenHistory(parent);
            }
            else
            {
                return new List<AfaGrStueckdatenVersion>();
            }
        }
    }
}
