/*
 * Keeps a list of ChartSerieChanged entries, each wrapping one IChartSerie, and finds them by that
 * series' Nummer. Internal members let the owning chart code add, clear and remove entries, while
 * lookups and enumeration are public. Every lookup by number first writes the wanted number into
 * fNummer and then hands findNummer to the List search, so that field must be set before each
 * search. Add does not check for an existing number, so with duplicates every search sees only the
 * first entry.
 */
using System;
using System.Collections.Generic;

namespace Vallalia.Beratung.Chart
{
    /// <summary>
    /// Liste von geaenderten Serien
    /// </summary>
    public sealed class ChartSerieChangedCollection : IEnumerable<ChartSerieChanged>
    {
        List<ChartSerieChanged> list = new List<ChartSerieChanged>();
        /// <summary>
        /// Number that findNummer compares against; it holds whatever value the most recent lookup
        /// stored.
        /// </summary>
        int fNummer;

        public int Count
        {
            get { return list.Count; }
        }

        /// <summary>
        /// Indexer
        /// </summary>
        public ChartSerieChanged this[int index]
        {
            // Throws ArgumentOutOfRangeException for an index below 0 or at or above Count.
            get { return list[index]; }
        }
        #region Internal ChartSerieChangedCollection(), Add(), Clear(), RemoveAt()
        /// <summary>
        /// Konstruktor
        /// </summary>
        internal ChartSerieChangedCollection()
        {
        }
        /// <summary>
        /// Hinzufuegen
        /// </summary>
        internal void Add(ChartSerieChanged csc)
        {
            list.Add(csc);
        }
        /// <summary>
        /// Hinzufuegen
        /// </summary>
        internal ChartSerieChanged Add(IChartSerie cs)
        {
            // Returns the new entry so the caller works with the same object that the list now
            // holds.
            ChartSerieChanged csc = new ChartSerieChanged(cs);
            list.Add(csc);
            return csc;
        }
        /// <summary>
        /// Liste loeschen
        /// </summary>
        internal void Clear()
        {
            list.Clear();
        }
        /// <summary>
        /// Eintrag loeschen
        /// </summary>
        internal void RemoveAt(int index)
        {
            list.RemoveAt(index);
        }
        #endregion
        #region Public Exists(), GetIndex()
        /// <summary>
        /// Serie vorhanden?
        /// </summary>
        public bool Exists(IChartSerie cs)
        {
            // Reads cs.Nummer, so a null series throws NullReferenceException here.
            return Exists(cs.Nummer);
        }
        /// <summary>
        /// Serie vorhanden?
        /// </summary>
        public bool Exists(int serieNummer)
        {
            fNummer = serieNummer;
            return list.Exists(findNummer);
        }
        /// <summary>
        /// Index lesen
        /// </summary>
        public int GetIndex(IChartSerie cs)
        {
            return GetIndex(cs.Nummer);
        }
        /// <summary>
        /// Index lesen
        /// </summary>
        public int GetIndex(int serieNummer)
        {
            fNummer = serieNummer;
            // Returns the position of the first match, or -1 if no entry has this number.
            return list.FindIndex(findNummer);
        }
        /// <summary>
        /// Daten lesen
        /// </summary>
        public ChartSerieChanged GetData(IChartSerie cs)
        {
            return GetData(cs.Nummer);
        }
        /// <summary>
        /// Daten lesen
        /// </summary>
        public ChartSerieChanged GetData(int serieNummer)
        {
            fNummer = serieNummer;
            // Returns null when no entry carries this number.
            return list.Find(findNummer);
        }
        /// <summary>
        /// Daten entfernen
        /// </summary>
        internal void Remove(IChartSerie cs)
        {
            Remove(cs.Nummer);
        }
        /// <summary>
        /// Daten entfernen
        /// </summary>
        internal void Remove(int serieNummer)
        {
            fNummer = serieNummer;
            // Only the first match is removed; for an unknown number Find yields null and nothing
            // is removed.
            list.Remove(list.Find(findNummer));
        }
        /// <summary>
        /// Pruefung auf NUMMER
        /// </summary>
        bool findNummer(ChartSerieChanged csc)
        {
            // Matches on the Nummer of the wrapped series, not on the entry object itself.
            return (csc.Serie.Nummer == fNummer);
        }
        #endregion
        #region Public GetEnumerator(), Private IEnumerable System.Collections.IEnumerable.GetEnumerator()
        /// <summary>
        /// Enumerator
        /// </summary>
        public IEnumerator<ChartSerieChanged> GetEnumerator()
        {
            // Changing the list while this enumerator is in use makes its next MoveNext throw
            // InvalidOperationException.
            return list.GetEnumerator();
        }
        /// <summary>
        /// Enumerator
        /// </summary>
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return list.GetEnumerator();
        }
        #endregion
    }
}
