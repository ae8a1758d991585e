/*
 * Reads the stored version history of a WgKfzDaten record into AfaFahrzeugdatenVersion objects,
 * using the connection and the history field and table lists inherited from the base manager. The
 * id overload first loads the full record and then hands it to the object overload. That overload
 * returns one version object per matching row, in id order, each filled between BeginInit and
 * EndInit.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;

using Vallalia.Data;
using Vallalia.Rechnungswesen;

namespace Vallalia.Anlag.Lib
{
    public class AfaKfzDatenManager : WgKfzDatenManager
    {
        public AfaKfzDatenManager(String laufwerk)
            : base(laufwerk)
        {
        }

        public AfaKfzDatenManager(ManagerPool pool)
            : base(pool)
        {
        }

        public List<AfaFahrzeugdatenVersion> LoadKfzDatenHistory(WgKfzDaten parent)
        {
            if (parent == null)
            {
                // A null parent is an error here, whereas the id overload returns an empty list
                // when no record is found.
                throw new ArgumentNullException("parent");
            }

            // Only rows whose wgkfzdatenid equals the parent's Id are read, and ORDER BY id fixes
            // the order of the returned list.
            string selectText = "SELECT " + StandardHistoryFieldList + " FROM " + StandardHistoryFromList + " WHERE wgkfzdatenid = " + parent.Id.ToString() + " ORDER BY id";

            List<AfaFahrzeugdatenVersion> l = new List<AfaFahrzeugdatenVersion>();
            AfaFahrzeugdatenVersion o = null;  

            using (DbDataReader dr = VallaliaDataConnector.ExecuteReader(this.Connection, CommandBehavior.Default, selectText))
            {
                while (dr.Read())
                {
                    o = new AfaFahrzeugdatenVersion();
                    o.BeginInit();
                    LoadFromHistoryReader(dr, o);
                    o.EndInit();

                    l.Add(o);
                }
            }

            return l;
        }

        public List<AfaFahrzeugdatenVersion> LoadKfzDatenHistory(long kfzDatenId)
        {
            WgKfzDaten kfzMerkmale = LoadFull<WgKfzDaten>(kfzDatenId);

            // When LoadFull gives null for the id, no history query runs at all.
            if (kfzMerkmale != null)
            {
                return LoadKfzDatenHistory(kfzMerkmale);
            }
            else
            {
                //eine leere Liste zurueckgeben
                return new List<AfaFahrzeugdatenVersion>();
            }
        }
    }
}
