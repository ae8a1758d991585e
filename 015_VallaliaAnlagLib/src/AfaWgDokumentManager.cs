/*
 * Loads the document records attached to assets (Wirtschaftsgüter), using SQL built from the base
 * class's standard field and table lists and filtered by asset id or document id. Each row is read
 * into a new object between BeginInit and EndInit. Soft-deleted rows are excluded unless the
 * caller asks for them.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using Vallalia.Connector;
using Vallalia.Kanzlei;
using Vallalia.Data;

namespace Vallalia.Anlag.Lib
{
    public class AfaWgDokumentManager : Vallalia.Rechnungswesen.WgDokumentManager
    {
        public AfaWgDokumentManager(string laufwerk) : base(laufwerk)
        {
        }
        public AfaWgDokumentManager(ManagerPool pool) : base(pool)
        {
        }
        /// <summary>
        /// Copies the lazy generic overload into a list first, so its reader is closed before the
        /// base LoadDokument fills in the linked Dokument objects for the whole list.
        /// </summary>
        public List<AfaWgDokument> LoadWirtschaftsgutDokumente(long wgId, bool included)
        {
            List<AfaWgDokument> list = new List<AfaWgDokument>(LoadWirtschaftsgutDokumente<AfaWgDokument>(wgId, included));
            LoadDokument<Vallalia.Kanzlei.Dokument>(list, null);
            return list;
        }
        /// <summary>
        /// Iterator: the query runs only when enumeration starts, and the reader stays open until
        /// enumeration ends or the enumerator is disposed. The type parameter T lets callers load
        /// subclasses of AfaWgDokument.
        /// </summary>
        public IEnumerable<T> LoadWirtschaftsgutDokumente<T>(long wgId, bool includeDeleted) where T : AfaWgDokument, new()
        {
            string sql = "SELECT " + StandardFieldList + " FROM " + StandardFromList + " WHERE wirtschaftsgutid = " + wgId.ToString();
            if (includeDeleted == false)
            {
                sql += " AND geloescht = false";
            }

            using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(Connection, CommandBehavior.SingleResult, sql))
            {
                while (reader.Read())
                {
                    T doc = new T();

                    // BeginInit and EndInit bracket the field loading, so the object receives the
                    // values as its initial state.
                    doc.BeginInit();
                    LoadFromReader(reader, doc);
                    doc.EndInit();

                    yield return doc;
                }
            }
        }
        /// <summary>
        /// Groups the rows by WirtschaftsgutId using one query. An asset without matching documents
        /// gets no key, so callers need TryGetValue or ContainsKey rather than the indexer.
        /// </summary>
        public Dictionary<long, List<AfaWgDokument>> LoadWirtschaftsgueterDokumente(IEnumerable<long> wgIds, bool includeDeleted)
        {
            Dictionary<long, List<AfaWgDokument>> dic = new Dictionary<long, List<AfaWgDokument>>();

            string sql = "SELECT " + StandardFieldList + " FROM " + StandardFromList + " WHERE wirtschaftsgutid in (" + VallaliaDbUtils.JoinCollection(wgIds) + ")";
            if (!includeDeleted)
            {
                sql += " AND geloescht = false";
            }

            using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(Connection, CommandBehavior.SingleResult, sql))
            {
                while (reader.Read())
                {
                    AfaWgDokument doc = new AfaWgDokument();

                    doc.BeginInit();
                    LoadFromReader(reader, doc);
                    doc.EndInit();

                    if (!dic.ContainsKey(doc.WirtschaftsgutId))
                    {
                        dic.Add(doc.WirtschaftsgutId, new List<AfaWgDokument> { doc });
                    }
                    else
                    {
                        dic[doc.WirtschaftsgutId].Add(doc);
                    }                    
                }
            }

            return dic;
        }

        public AfaWgDokument LoadDokument(long dokumentId)
        {
            string sql = "SELECT " + StandardFieldList + " FROM " + StandardFromList + " WHERE DokumentId = " + dokumentId.ToString();
            AfaWgDokument doc = null;

            using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(Connection, CommandBehavior.SingleResult, sql))
            {
                // When several rows match, the loop keeps overwriting doc, so the last row read is
                // returned. When no row matches, the result is null.
                while (reader.Read())
                {
                    doc = new AfaWgDokument();

                    doc.BeginInit();
                    LoadFromReader(reader, doc);
                    doc.EndInit();
                }
            }

            return doc;
        }
    }
}
