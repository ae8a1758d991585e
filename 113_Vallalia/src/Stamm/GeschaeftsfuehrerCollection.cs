using System;
using System.Collections.Generic;

namespace Vallalia.Stamm
{
    /// <summary>
    /// Collection aller Geschäftsführer
    /// </summary>
    [Serializable]
    public class GeschaeftsfuehrerCollection : System.Collections.Generic.IEnumerable<Vallalia.Stamm.Geschaeftsfuehrer>
    {
        /// <summary>
        /// Insertion order is kept. GeschaeftsfuehrerManager adds rows ordered by Nummer, so the
        /// list is sorted by number when loaded.
        /// </summary>
        private readonly List<Geschaeftsfuehrer> list = new List<Geschaeftsfuehrer>();
        /// <summary>
        /// Holds the number searched for by GetIndex, because the findNummer predicate takes only
        /// the element.
        /// </summary>
        private int fNummer;

        /// <summary>
        /// Anzahl aller Geschäftsführer
        /// </summary>
        public int Count
        {
            get
            {
                return list.Count;
            }
        }

        /// <summary>
        /// Zugriff auf einen Geschäftsführer per Index in der Collection
        /// </summary>
        /// <param name="index">Index der Collection (Zeile)</param>
        /// <returns>Geschäftsführer</returns>
        public Geschaeftsfuehrer this[int index]
        {
            get
            {
                return list[index];
            }
        }

        /// <summary>
        /// Einfügen eines Geschäftsführers in die Collection
        /// </summary>
        /// <param name="geschaeftsfuehrer">Geschäftsführer</param>
        public void Add(Geschaeftsfuehrer geschaeftsfuehrer)
        {
            this.list.Add(geschaeftsfuehrer);
        }

        /// <summary>
        /// Löscht alle Geschäftsführer aus der Collection
        /// </summary>
        public void Clear()
        {
            this.list.Clear();
        }

        /// <summary>
        /// Löschen eines Geschäftsführers per Index
        /// </summary>
        /// <param name="index">Index der Collection (Zeile)</param>
        public void RemoveAt(int index)
        {
            this.list.RemoveAt(index);
        }


        /// <summary>
        /// Findet den Index eines Geschäftsführers anhand seiner Nummer
        /// </summary>
        /// <param name="GeschaeftsfuehrerNummer"></param>
        /// <returns>Index des Geschäftsführers</returns>
        public int GetIndex(int GeschaeftsfuehrerNummer)
        {
            // Returns the first match, or -1 if no director has this number. Callers must check
            // for -1 before using the indexer.
            fNummer = GeschaeftsfuehrerNummer;
            return this.list.FindIndex(findNummer);
        }

        private bool findNummer(Geschaeftsfuehrer data)
        {
            return this.fNummer == data.Nummer;
        }


        #region IEnumerable Members

        /// <summary>
        /// Interactive Enumeration
        /// </summary>
        /// <returns>enumerator</returns>
        public IEnumerator<Vallalia.Stamm.Geschaeftsfuehrer> GetEnumerator()
        {
            return this.list.GetEnumerator();
        }
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this.list.GetEnumerator();
        }


        #endregion
    }
}
