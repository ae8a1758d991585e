/*
 * Loads the non-deleted rows of one Mandant into dictionaries that are keyed and ordered by
 * Nummer, split by the IstKtr column. LoadKostenstellenMandant takes rows where IstKtr is false or
 * null, and LoadKostentraegerMandant takes rows where it is true. Both follow the same steps:
 * check the id, build the query from the inherited field and table lists, fill a new
 * AfaKostenstelle per row through LoadFromReader between BeginInit and EndInit, and add it under
 * its Nummer.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using Vallalia.Data;
using Vallalia.Rechnungswesen;

namespace Vallalia.Anlag.Lib
{
    public class AfaKostenstellenManager : KostenstelleManager
    {
        public AfaKostenstellenManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public AfaKostenstellenManager(ManagerPool pool)
            : base(pool)
        {
        }

        public SortedDictionary<long, AfaKostenstelle> LoadKostenstellenMandant(Int64 mandantId)
        {
            // Zero and negative ids are rejected before any query runs.
            if (mandantId <= 0)
            {
                throw new ArgumentException("Keine oder ungültige Mandanten-Id angegeben.", "mandantId");
            }

            string commandText = "SELECT " + StandardFieldList + " FROM " + StandardFromList +
                                 " WHERE geloescht = FALSE AND (IstKtr=False OR IstKtr is null)  AND  mandantid = " + mandantId;

            SortedDictionary<long, AfaKostenstelle> d = new SortedDictionary<long, AfaKostenstelle>();
            AfaKostenstelle o = null;

            using (DbDataReader dr = VallaliaDataConnector.ExecuteReader(this.Connection, commandText))
            {
                while (dr.Read())
                {
                    o = new AfaKostenstelle();
                    o.BeginInit();
                    LoadFromReader(dr, o);
                    o.EndInit();

                    // The object was created without a wrapped record, so Nummer is the base
                    // value. SortedDictionary.Add throws on a duplicate key, so two rows with the
                    // same Nummer end the load with an exception; the using block still disposes
                    // the reader.
                    d.Add(o.Nummer, o);
                }
            }
            return d;
        }

        public SortedDictionary<long, AfaKostenstelle> LoadKostentraegerMandant(Int64 mandantId)
        {
            if (mandantId <= 0)
            {
                throw new ArgumentException("Keine oder ungültige Mandanten-Id angegeben.", "mandantId");
            }

            string commandText = "SELECT " + StandardFieldList + " FROM " + StandardFromList +
                                 " WHERE geloescht = FALSE AND IstKtr=True AND mandantid = " + mandantId;

            SortedDictionary<long, AfaKostenstelle> d = new SortedDictionary<long, AfaKostenstelle>();
            AfaKostenstelle o = null;

            using (DbDataReader dr = VallaliaDataConnector.ExecuteReader(this.Connection, commandText))
            {
                while (dr.Read())
                {
                    o = new AfaKostenstelle();
                    o.BeginInit();
                    LoadFromReader(dr, o);
                    o.EndInit();

                    d.Add(o.Nummer, o);
                }
            }
            return d;
        }
    }
}
