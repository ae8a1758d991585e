/*
 * Loads the stored AfaAfaWgFoerdermittel rows, either for a whole Mandant grouped by
 * Wirtschaftsgut id or for a single Wirtschaftsgut, and returns them as plain lists. Both loaders
 * build a SELECT from the base manager's standard field and from lists and fill each object
 * between BeginInit and EndInit through LoadFromReader. They call LoadFoerderer for each object in
 * a second pass, after the reader has been disposed.
 */
using System.Collections.Generic;
using System.Data.Common;

using Vallalia.Data;
using Vallalia.Rechnungswesen;

namespace Vallalia.Anlag.Lib
{
    /// <summary>
    /// Verwaltet den Zugriff auf die Daten der Foerdermittel.
    /// </summary>
    public class AfaAfaWgFoerdermittelManager : WgFoerdermittelManager
    {
        /// <summary>
        /// Initialisiert eine neue Instanz der <see cref="AfaAfaWgFoerdermittelManager"/>-Klasse.
        /// </summary>
        /// <param name="laufwerk">Das Datenlaufwerk.</param>
        public AfaAfaWgFoerdermittelManager(string laufwerk) : base(laufwerk)
        {
        }

        public AfaAfaWgFoerdermittelManager(ManagerPool pool) : base(pool)
        {
        }

        /// <summary>
        /// Returns one list per Wirtschaftsgut id: if the rows have Wirtschaftsgut ids 7, 7 and 9,
        /// the result is {7: [a, b], 9: [c]}, with items in reader order. Wirtschaftsgüter with no
        /// rows get no key.
        /// </summary>
        public Dictionary<long, List<AfaAfaWgFoerdermittel>> LoadMandantenWirtschaftsgutFoerderMittel(long mandId, bool includeDeleted = false)
        {
            string sql = $"SELECT {WgFoerdermittelManager.StandardFieldList} FROM {WgFoerdermittelManager.StandardFromList} WHERE mandantid = {mandId}";
            if (!includeDeleted)
            {
                // Without includeDeleted, rows flagged geloescht are left out by the query itself.
                sql = sql + " AND geloescht = FALSE";
            }
            Dictionary<long, List<AfaAfaWgFoerdermittel>> dictFm = new Dictionary<long, List<AfaAfaWgFoerdermittel>>();
            AfaAfaWgFoerdermittel fm = null;
            List<AfaAfaWgFoerdermittel> fmList = null;
            using (DbDataReader dataReader = this.Connection.ExecuteReader(sql))
            {
                while (dataReader.Read())
                {
                    fm = new AfaAfaWgFoerdermittel();
                    fm.BeginInit();
                    LoadFromReader(dataReader, fm, 0);
                    fm.EndInit();

                    // The first row for a Wirtschaftsgut creates its list, and later rows for the
                    // same id are appended to it.
                    if (!dictFm.ContainsKey(fm.WirtschaftsgutId))
                    {
                        fmList = new List<AfaAfaWgFoerdermittel>();
                        fmList.Add(fm);
                        dictFm.Add(fm.WirtschaftsgutId, fmList);
                    }
                    else
                    {
                        dictFm[fm.WirtschaftsgutId].Add(fm);
                    }
                }
            }
            // Each object gets its Foerderer here rather than inside the read loop, so the reader
            // is already closed.
            foreach (System.Collections.Generic.KeyValuePair<long, List<AfaAfaWgFoerdermittel>> keyValue in dictFm)
            {
                foreach (AfaAfaWgFoerdermittel fr in keyValue.Value)
                {
                    LoadFoerderer(fr, true);
                }
            }
            return dictFm;
        }

        /// <summary>
        /// Returns an empty list when the Wirtschaftsgut has no matching rows.
        /// </summary>
        public List<AfaAfaWgFoerdermittel> LoadWirtschaftsgutFoerdermittel(long wgId, bool includeDeleted)
        {
            List<AfaAfaWgFoerdermittel> list = new List<AfaAfaWgFoerdermittel>();
            string sql = $"SELECT {WgFoerdermittelManager.StandardFieldList} FROM {WgFoerdermittelManager.StandardFromList} WHERE wirtschaftsgutid = {wgId}";
            if (!includeDeleted)
            {
                sql = sql + " AND geloescht = FALSE";
            }
            AfaAfaWgFoerdermittel fm = null;
            using (DbDataReader dataReader = this.Connection.ExecuteReader(sql))
            {
                while (dataReader.Read())
                {
                    fm = new AfaAfaWgFoerdermittel();
                    fm.BeginInit();
                    LoadFromReader(dataReader, fm, 0);
                    fm.EndInit();
                    list.Add(fm);
                }
            }
            foreach (AfaAfaWgFoerdermittel fr in list)
            {
                LoadFoerderer(fr, true);
            }
            return list;
        }
    }
}
