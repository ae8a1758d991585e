/*
 * Holds and persists AfaWerteSpeicher entries, each identified by Id and classified by a numeric
 * WertTyp. The collection keeps entries in insertion order, ignores a second entry with the same
 * positive Id, and offers lookups by type, while ItemChanged reports whether any entry is new (Id
 * 0) or marked Changed. The manager loads entries per mandant or per target value and writes a
 * collection back through SaveWerte, which uses the same new-or-changed test to choose between
 * InsertNew and UpdateExisting. The generic loaders are iterators, so their query runs and their
 * reader stays open only while the caller enumerates.
 */
using System;
using System.Collections.Generic;
using Vallalia.Data;
using System.Data;
using System.Data.Common;
using Vallalia.Filter;
using Vallalia.Rechnungswesen;

namespace Vallalia.Anlag.Lib
{
    [Serializable]
    public class AfaAfaWerteSpeicherCollection : IEnumerable<AfaWerteSpeicher>
    {
        /// <summary>
        /// Created on the first add; while it is null, lookups return false, null or an empty
        /// sequence, and Count is 0.
        /// </summary>
        private List<AfaWerteSpeicher> list;
        /// <summary>
        /// Überprüfung ob eine Änderung stattgefunden hat!
        /// </summary>
        public Boolean ItemChanged
        {
            get
            {
                foreach (AfaWerteSpeicher speicher in this)
                {
                    // True as soon as one entry has not been saved yet (Id 0) or was edited; an
                    // empty collection gives false.
                    if (speicher.Changed || speicher.Id == 0)
                        return true;
                }

                return false;
            }
        }
        public void AddAfaWerteSpeicher(AfaWerteSpeicher wert)
        {
            if (list == null) list = new List<AfaWerteSpeicher>();
            // wenns schon eine Id gibt die Liste aber einmal durchgehen ob diese nicht eh schon enthalten ist.
            if (wert.Id > 0)
            {

                // An entry with a positive Id is dropped if one with the same Id is present;
                // entries with Id 0 or below are always appended, so several unsaved entries can
                // coexist.
                if (!this.Exists(wert))
                {
                    this.list.Add(wert);
                }

            }
            else
                list.Add(wert);
        }
        public void AddAfaWerteSpeicherRange(IEnumerable<AfaWerteSpeicher> werte)
        {
            if (list == null) list = new List<AfaWerteSpeicher>();
            // Each element goes through AddAfaWerteSpeicher, so for duplicates by positive Id,
            // both against the list and within werte itself, only the first is kept.
            foreach (AfaWerteSpeicher speicher in werte)
            {
                this.AddAfaWerteSpeicher(speicher);
            }
        }
        /// <summary>
        /// Überschreibt die bise Liste
        /// </summary>
        /// <param name="werte"></param>
        public void RefreshWerteSpeicher(IEnumerable<AfaWerteSpeicher> werte)
        {
            // Replaces the content: after clearing, werte is added with the same Id check, so the
            // list ends up as werte minus later repeats of a positive Id. Entries removed here are
            // no longer seen by SaveWerte.
            if (list == null)
                list = new List<AfaWerteSpeicher>();
            else
                list.Clear();
            foreach (AfaWerteSpeicher speicher in werte)
            {
                this.AddAfaWerteSpeicher(speicher);
            }
        }
        /// <summary>
        /// Überprüft ob das AfaWertSpeicher Objekt in der Liste schon existiert einzig überprüft wird die Id
        /// </summary>
        public Boolean Exists(AfaWerteSpeicher wert)
        {
            if (this.list == null || this.list.Count == 0) return false;
            return this.list.Exists(delegate(AfaWerteSpeicher f) { return f.Id == wert.Id; });
        }
        /// <summary>
        /// Überprüft ob das AfaWertSpeicher Objekt in der Liste schon existiert einzig überprüft wird der Typ
        /// </summary>
        public Boolean Exists(Int16 typ)
        {
            if (this.list == null || this.list.Count == 0) return false;
            // Compares the raw Int16 WertTyp, whereas GetWertByType takes the enum and casts it.
            return this.list.Exists(delegate(AfaWerteSpeicher f) { return f.WertTyp == typ; });
        }

        public void Clear()
        {
            if (list == null) return;
            this.list.Clear();
        }

        #region Properties
        public Int32 Count
        {
            get
            {
                if (list == null) return 0;
                return list.Count;
            }
        }

        #endregion

        public AfaWerteSpeicher GetWertByType(AfaWerteSpeicherWerteTyp typ)
        {    //der erste TreffeR
            // Returns the first match in insertion order; later entries of the same type are
            // ignored.
            if (this.list == null) return null;
            foreach (AfaWerteSpeicher speicher in list)
            {
                if (speicher.WertTyp == (Int16)typ)
                {
                    return speicher;
                }
            }
            return null;
        }

        /// <summary>
        /// Gibt je gesuchtem Typ den ersten gefundenen WerteSpeicher zurück. Typen ohne WerteSpeicher fehlen im Ergebnis.
        /// </summary>
        /// <param name="typen">Typen der gesuchten WerteSpeicher</param>
        /// <returns></returns>
        public Dictionary<Int16, AfaWerteSpeicher> GetWerteByType(IEnumerable<AfaWerteSpeicherWerteTyp> typen)
        {    //der erste TreffeR
            // A collection that never received an entry yields null here, whereas one with entries
            // but no matches yields an empty dictionary, so callers must handle both.
            if (this.list == null) return null;

            Dictionary<Int16, AfaWerteSpeicher> items = new Dictionary<Int16, AfaWerteSpeicher>();

            foreach (AfaWerteSpeicherWerteTyp typ in typen)
            {
                foreach (AfaWerteSpeicher speicher in this.list)
                {
                    if (speicher.WertTyp == (Int16)typ)
                    {
                        // Keeps only the first entry per type: with two type-3 entries A then B,
                        // the result maps 3 to A. A type listed twice in typen is simply looked up
                        // again.
                        if (!items.ContainsKey((Int16)typ))
                            items.Add((Int16)typ, speicher);
                        //weiterer im normalfall nur einen geben AfaWertSpeicher pro Typ
                    }
                }


            }



            return items;
        }

        /// <summary>
        /// Lazy iterator returning all matches of a type in list order; the list is read while the
        /// caller enumerates.
        /// </summary>
        public IEnumerable<AfaWerteSpeicher> GetWerteByType(AfaWerteSpeicherWerteTyp typ)
        {
            if (this.list == null) yield break;
            foreach (AfaWerteSpeicher speicher in list)
            {
                if (speicher.WertTyp == (Int16)typ)
                {
                    yield return speicher;
                }
            }
        }

        public AfaWerteSpeicher GetVollstaendigkeit(DateTime von, DateTime bis)
        {

            DateTime dat = DateTime.MinValue;
            foreach (AfaWerteSpeicher speicher in this.GetWerteByType(AfaWerteSpeicherWerteTyp.AnlagVollstaendig))
            {
                // WertString is parsed as a date with DateTime.TryParse, and entries that do not
                // parse are skipped. Both bounds are inclusive and compared with their time of
                // day, so a parsed value later in the day than bis falls outside, and the first
                // match in list order is returned.
                if (DateTime.TryParse(speicher.WertString, out dat))
                {
                    if (von <= dat && dat <= bis)
                    {
                        return speicher;
                    }
                }
            }
            return null;
        }
        #region IEnumerable<AfaWerteSpeicher> Members

        public IEnumerator<AfaWerteSpeicher> GetEnumerator()
        {
            if (list == null) yield break;
            foreach (AfaWerteSpeicher speicher in list)
            {
                yield return speicher;
            }
        }

        #endregion

        #region IEnumerable Members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        #endregion
    }
    public class AfaAfaWerteSpeicherManager : AfaWerteSpeicherManager
    {
        public AfaAfaWerteSpeicherManager(String laufwerk)
            : base(laufwerk)
        {
        }

        public AfaAfaWerteSpeicherManager(ManagerPool pool)
            : base(pool)
        {
        }
        /// <summary>
        /// The SELECT runs on the first MoveNext, and the reader stays open until enumeration ends
        /// or the enumerator is disposed; each row becomes a new T filled between BeginInit and
        /// EndInit.
        /// </summary>
        public IEnumerable<T> LoadMandantenWerteSpeicher<T>(Int64 mandantId, Boolean includeDeleted) where T : AfaWerteSpeicher,new()
        {
            String sql = "SELECT " + StandardFieldList + " FROM " + StandardFromList + " WHERE mandantid = " + mandantId.ToString();
            if (!includeDeleted)
                sql += " AND geloescht = false";

            using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(Connection, CommandBehavior.SingleResult, sql))
            {
                while (reader.Read())
                {
                    T afaWertSpeicher = new T();
                    afaWertSpeicher.BeginInit();
                    LoadFromReader(reader, afaWertSpeicher, 0);
                    afaWertSpeicher.EndInit();
                    yield return afaWertSpeicher;
                }
            }
        }
       
        public AfaWerteSpeicher LoadWerteSpeicher(Int64 mandantId, AfaWerteSpeicherWerteTyp typ)
        {
            String sql = "SELECT " + StandardFieldList + " FROM " + StandardFromList
                + " WHERE mandantid = " + mandantId.ToString()
                + " AND werttyp=" + ((Int16)typ).ToString();

            // If several rows match, the loop overwrites speicher, so the last row read is
            // returned; with no rows the result is null. Unlike the other loaders, this query has
            // no geloescht filter.
            AfaWerteSpeicher speicher = null;
            using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(Connection, CommandBehavior.SingleResult, sql))
            {
                while (reader.Read())
                {
                    speicher = new AfaWerteSpeicher();
                    LoadFromReader(reader, speicher, 0);
                    // Resets Changed after filling, so SaveWerte leaves this entry alone until it
                    // is edited, as long as its Id is not 0.
                    speicher.Changed = false;

                }
            }
            return speicher;
        }

        public IEnumerable<T> LoadZielMandantenWerteSpeicher<T>(Int64 mandantId, Boolean includeDeleted, AfaWerteSpeicherWerteTyp typ) where T : AfaWerteSpeicher,new()
        {
            // Selects entries whose WertLong equals the given mandantId and whose type matches,
            // rather than filtering on the mandantid column.
            String sql = "SELECT " + StandardFieldList + " FROM " + StandardFromList 
                + " WHERE WertLong = " + mandantId
                + " AND werttyp=" + (( Int32)typ).ToString();
            if (!includeDeleted)
                sql += " AND geloescht = false";

            using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(Connection, CommandBehavior.SingleResult, sql))
            {
                while (reader.Read())
                {
                    T afaWertSpeicher = new T();
                    afaWertSpeicher.BeginInit();
                    LoadFromReader(reader, afaWertSpeicher, 0);
                    afaWertSpeicher.EndInit();
                    yield return afaWertSpeicher;
                }
            }
        }
        /// <summary>
        /// Saved die änderungen der übergebenen Liste
        /// </summary>
        /// <param name="werteSpeicherCollection"></param>
        public void SaveWerte(AfaAfaWerteSpeicherCollection werteSpeicherCollection)
        {
            foreach (AfaWerteSpeicher speicher in werteSpeicherCollection)
            {
                // Entries with Id 0 are inserted, entries that have an Id and are marked Changed
                // are updated, and unchanged saved entries are skipped.
                if (speicher.Changed || speicher.Id == 0)
                {
                    if (speicher.Id == 0)
                        InsertNew(speicher);
                    else
                        UpdateExisting(speicher);
                }
            }
        }
    }
}
