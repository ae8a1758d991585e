/*
 * List wrapper for report objects. It sorts them with one of two comparers and marks an already
 * printed number so it is not printed again.
 */
using System;
using System.Collections.Generic;

namespace Vallalia.Anlag.Lib
{
    [Serializable]
    public class AfaIabBerichtsObjectCollection : IEnumerable<AfaIabBerichtsObject>
    {
        private readonly List<AfaIabBerichtsObject> lst;

        public AfaIabBerichtsObjectCollection()
        {
            lst = new List<AfaIabBerichtsObject>();
        }

        public void Add(AfaIabBerichtsObject wgIab)
        {
            lst.Add(wgIab);
        }

        public void AddRange(IEnumerable<AfaIabBerichtsObject> wgiabs)
        {
            foreach (AfaIabBerichtsObject wgiab in wgiabs)
            {
                this.Add(wgiab);
            }
        }

        /// <summary>
        /// Defaults to the IAB report comparer.
        /// </summary>
        public void Sort(bool asc, bool sortByNumber)
        {
            this.Sort(asc, sortByNumber, true);
        }

        public void Sort(bool asc, bool sortByNumber, bool iabauswertung)
        {
            if (lst == null)
            {
                return;
            }

            if (iabauswertung)
            {
                AfaIabAuswertungComparer sortIabErg = new AfaIabAuswertungComparer(asc, sortByNumber);
                lst.Sort(sortIabErg);
                return;
            }

            // When iabauswertung is false, AfaWirtschaftsgutIabAuswertungComparer is used with the
            // same direction and key flags.
            AfaWirtschaftsgutIabAuswertungComparer sortIabWg = new AfaWirtschaftsgutIabAuswertungComparer(asc, sortByNumber);
            lst.Sort(sortIabWg);
        }

        /// <summary>
        /// Besides answering the question, this changes state: the first object whose Nummer
        /// matches gets ShowNumber set to false, so a check-then-print sequence prints that number
        /// only once. Later objects with the same Nummer are left untouched.
        /// </summary>
        public bool ExistsNumber(long nummer)
        {
            AfaIabBerichtsObject treffer = lst.Find(delegate(AfaIabBerichtsObject find)
            {
                return find.Nummer == nummer;
            });

            if (treffer == null)
            {
                return false;
            }

            treffer.ShowNumber = false; // Neue Nummer schon einmal gedruckt, nicht ausdrucken
            return true;
        }

        #region IEnumerable<AfaIabBerichtsObject> Member

        /// <summary>
        /// Iterates the inner list directly, so adding items during enumeration makes List&lt;T&gt;
        /// throw InvalidOperationException.
        /// </summary>
        public IEnumerator<AfaIabBerichtsObject> GetEnumerator()
        {
            foreach (AfaIabBerichtsObject item in lst)
            {
                yield return item;
            }
        }

        #endregion

        #region IEnumerable Member

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        #endregion
    }
}
