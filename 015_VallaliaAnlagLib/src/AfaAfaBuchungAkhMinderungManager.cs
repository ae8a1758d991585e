/*
 * Loads reduction records for one or several Wirtschaftsgut ids and groups them in a dictionary
 * keyed by id. Both overloads build the SELECT from the inherited StandardFieldList and
 * StandardFromList and optionally exclude rows flagged geloescht. Each row becomes a new record
 * filled between BeginInit and EndInit. Only after the reader has been closed is LoadBuchungHb and
 * LoadBuchungSb called with false for every record. The single-id overload files every row under
 * the passed id, while the multi-id overload uses each row's own WirtschaftsgutId.
 */
using System;
using System.Collections.Generic;
using Vallalia.Rechnungswesen;
using Vallalia.Data;
using System.Data;
using System.Data.Common;

namespace Vallalia.Anlag.Lib
{
    public class AfaAfaBuchungAkhMinderungManager: AfaBuchungAkhMinderungManager
    {
        public AfaAfaBuchungAkhMinderungManager(String laufwerk)
            : base(laufwerk)
        {
        }

        public AfaAfaBuchungAkhMinderungManager(ManagerPool pool)
            : base(pool)
        {
        }
        /// <summary>
        /// Loading methode für AfaAfaBuchungAkhMinderung
        /// </summary>
        public Dictionary<Int64,List<AfaAfaBuchungAkhMinderung>> LoadAfaAfaBuchungAkhMinderungen( Int64 wgId, Boolean includeDeleted)
        {
            // Maps each Wirtschaftsgut id to its reduction records; an id whose query returns no
            // rows gets no key at all, so callers see an empty dictionary rather than an empty
            // list.
            Dictionary<Int64, List<AfaAfaBuchungAkhMinderung>> items = new Dictionary<Int64, List<AfaAfaBuchungAkhMinderung>>();

            String sql = "SELECT " + StandardFieldList + " FROM " + StandardFromList + " WHERE wirtschaftsgutid= " + wgId.ToString(); 
            if (!includeDeleted)
                sql += " AND geloescht = false";

            AfaAfaBuchungAkhMinderung item = null;
            List<AfaAfaBuchungAkhMinderung> list = null;
            using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(Connection, CommandBehavior.Default, sql))
            {
                while (reader.Read())
                {
                    item = new AfaAfaBuchungAkhMinderung();
                    item.BeginInit();
                    LoadFromReader(reader, item, 0);
                    item.EndInit();

                    // Every row is filed under the passed wgId rather than the row's own
                    // WirtschaftsgutId; the first row creates the list and later rows append to
                    // it, so three matching rows give one key with a three-element list. The
                    // TryGetValue branch runs only when the key exists, so it always finds the
                    // list.
                    if (!items.ContainsKey(wgId))
                    {
                        list = new List<AfaAfaBuchungAkhMinderung>();
                        list.Add(item);
                        items.Add(wgId, list);
                    }
                    else
                    {
                        if (items.TryGetValue(wgId, out list))
                            list.Add(item);
                    }
                }
            }
            // Runs after the reader's using block has closed it; each record then gets
            // LoadBuchungHb and LoadBuchungSb called with false.
            foreach (List<AfaAfaBuchungAkhMinderung> itemList in items.Values)
            {
                foreach (AfaAfaBuchungAkhMinderung i in itemList)
                {
                    LoadBuchungHb(i, false);
                    LoadBuchungSb(i, false);
                }
            }
            return items;
        }
        /// <summary>
        /// Loading methode für AfaAfaBuchungAkhMinderung
        /// </summary>
        public Dictionary<Int64, List<AfaAfaBuchungAkhMinderung>> LoadAfaAfaBuchungAkhMinderungen(IEnumerable<Int64> wgIds, Boolean includeDeleted)
        {
            Dictionary<Int64, List<AfaAfaBuchungAkhMinderung>> items = new Dictionary<Int64, List<AfaAfaBuchungAkhMinderung>>();

            // The id list for the IN clause is rendered by VallaliaDbUtils.JoinCollection for
            // ServerTypes.MSSQL.
            String sql = "SELECT " + StandardFieldList + " FROM " + StandardFromList + " WHERE wirtschaftsgutid in ( " + VallaliaDbUtils.JoinCollection(wgIds, ServerTypes.MSSQL) + ")";
            if (!includeDeleted)
                sql += " AND geloescht = false";

            AfaAfaBuchungAkhMinderung item = null;
            List<AfaAfaBuchungAkhMinderung> list = null;

            using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(Connection, CommandBehavior.Default, sql))
            {
                while (reader.Read())
                {
                    item = new AfaAfaBuchungAkhMinderung();
                    item.BeginInit();
                    LoadFromReader(reader, item, 0);
                    item.EndInit();

                    // Grouping here uses each row's WirtschaftsgutId: for ids 5 and 9 with rows
                    // read in order 5, 9, 5, the result maps 5 to two records and 9 to one, each
                    // list keeping reader order.
                    if (!items.ContainsKey(item.WirtschaftsgutId))
                    {
                        list = new List<AfaAfaBuchungAkhMinderung>();
                        list.Add(item);
                        items.Add(item.WirtschaftsgutId, list);
                    }
                    else
                    {
                        if (items.TryGetValue(item.WirtschaftsgutId, out list))
                            list.Add(item);
                    }
                }
            }
            foreach (List<AfaAfaBuchungAkhMinderung> itemList in items.Values)
            {
                foreach (AfaAfaBuchungAkhMinderung i in itemList)
                {
                    LoadBuchungHb(i, false);
                    LoadBuchungSb(i, false);
                }
            }
            return items;
        }
    }
}
