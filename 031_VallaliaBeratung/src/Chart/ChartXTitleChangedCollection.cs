/*
 * Holds ChartXTitleChanged entries, each wrapping one IChartXTitle, and looks them up by that
 * title's Nummer. Entries are added, cleared and removed only through internal members; searching
 * and enumeration are open to all callers. Each search by number stores the number in fNummer
 * before passing findNummer to the List method, which reads that field. Numbers are not checked on
 * Add, so a repeated number is only ever found at its first entry.
 */
using System;
using System.Collections.Generic;
using C1.Win.C1FlexGrid;

namespace Vallalia.Beratung.Chart
{
    /// <summary>
    /// Liste von geaenderten X-Titeln
    /// </summary>
    public sealed class ChartXTitleChangedCollection : IEnumerable<ChartXTitleChanged>
    {
        List<ChartXTitleChanged> list = new List<ChartXTitleChanged>();
        /// <summary>
        /// Search number read by findNummer; each lookup overwrites it before searching.
        /// </summary>
        int fNummer;

        public int Count
        {
            get { return list.Count; }
        }
        #region Internal ChartXTitleChangedCollection(), Add(), Clear(), RemoveAt()
        /// <summary>
        /// Konstruktor
        /// </summary>
        internal ChartXTitleChangedCollection()
        {
        }
        /// <summary>
        /// Hinzufuegen
        /// </summary>
        internal void Add(ChartXTitleChanged cxc)
        {
            list.Add(cxc);
        }
        /// <summary>
        /// Hinzufuegen
        /// </summary>
        internal ChartXTitleChanged Add(IChartXTitle cx)
        {
            ChartXTitleChanged cxc = new ChartXTitleChanged(cx);
            list.Add(cxc);
            // The same object that was added is returned, so changes made through it show up in
            // the list.
            return cxc;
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
            // Throws ArgumentOutOfRangeException when index is outside 0 to Count minus 1.
            list.RemoveAt(index);
        }
        #endregion
        #region Public Exists(), GetIndex()
        /// <summary>
        /// Spalte vorhanden?
        /// </summary>
        public bool Exists(IChartXTitle cx)
        {
            // A null title throws NullReferenceException when its Nummer is read.
            return Exists(cx.Nummer);
        }
        /// <summary>
        /// Spalte vorhanden?
        /// </summary>
        public bool Exists(int colNummer)
        {
            fNummer = colNummer;
            return list.Exists(findNummer);
        }
        /// <summary>
        /// Index lesen
        /// </summary>
        public int GetIndex(IChartXTitle cx)
        {
            return GetIndex(cx.Nummer);
        }
        /// <summary>
        /// Index lesen
        /// </summary>
        public int GetIndex(int colNummer)
        {
            fNummer = colNummer;
            // Yields -1 when no entry has this number.
            return list.FindIndex(findNummer);
        }
        /// <summary>
        /// Daten lesen
        /// </summary>
        public ChartXTitleChanged GetData(IChartXTitle cx)
        {
            return GetData(cx.Nummer);
        }
        /// <summary>
        /// Daten lesen
        /// </summary>
        public ChartXTitleChanged GetData(int colNummer)
        {
            fNummer = colNummer;
            // Yields null when nothing matches.
            return list.Find(findNummer);
        }
        /// <summary>
        /// Daten entfernen
        /// </summary>
        internal void Remove(IChartXTitle cx)
        {
            Remove(cx.Nummer);
        }
        /// <summary>
        /// Daten entfernen
        /// </summary>
        internal void Remove(int colNummer)
        {
            fNummer = colNummer;
            // Removes just the first entry with this number; when none exists, Find returns null
            // and the list stays as it was.
            list.Remove(list.Find(findNummer));
        }
        /// <summary>
        /// Pruefung auf NUMMER
        /// </summary>
        bool findNummer(ChartXTitleChanged cxc)
        {
            // Compares the wrapped title's Nummer, so two entries for titles with equal numbers
            // count as the same.
            return (cxc.XTitle.Nummer == fNummer);
        }
        #endregion
        #region Public GetEnumerator(), Private IEnumerable System.Collections.IEnumerable.GetEnumerator()
        /// <summary>
        /// Enumerator
        /// </summary>
        public IEnumerator<ChartXTitleChanged> GetEnumerator()
        {
            // The list must not change while this enumerator is in use, or its next MoveNext
            // throws InvalidOperationException.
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
