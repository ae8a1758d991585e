/*
 * Collects locations, ignoring a second entry with the same positive Id, and enumerates them
 * ordered by StandortBezeichnung. Each successful Add clears isSorted, and the enumerator sorts
 * the stored list in place on its first step when the flag is clear, so repeated enumerations
 * without additions sort only once. Entries with Id 0 or below are always appended, even when
 * equal Ids are already present.
 */
using System;
using System.Collections.Generic;
using Vallalia.Data;
using Vallalia.Filter;
using Vallalia.Rechnungswesen;

namespace Vallalia.Anlag.Lib
{
    [Serializable]
    public class AfaAfaStandortCollection : IEnumerable<AfaAfaStandort>
    {
        private List<AfaAfaStandort> list;
        /// <summary>
        /// False whenever the list may be out of order; only Sort sets it.
        /// </summary>
        private Boolean isSorted = false;

        public AfaAfaStandortCollection()
        {
        }
        public void Add(AfaAfaStandort standort)
        {
            if (list == null) list = new List<AfaAfaStandort>();
            // wenns schon eine Id gibt die Liste aber einmal durchgehen ob diese nicht eh schon enthalten ist.
            if (standort.Id > 0)
            {
                if (!this.Exist(standort))
                {
                    list.Add(standort);
                    this.isSorted = false;
                }
            }
            else
            {
                list.Add(standort);
                this.isSorted = false;
            }
        }
        /// <summary>
        /// Überprüft ob das Objekt als Eintrag in der Liste schon existiert einzig überprüft wird die Id
        /// </summary>
        public Boolean Exist(AfaAfaStandort standort)
        {
            if (this.list == null || this.list.Count == 0) return false;
            // Matches on Id alone, so a different object with the same Id counts as already
            // present.
            return this.list.Exists(delegate(AfaAfaStandort f) { return f.Id == standort.Id; });
        }
        #region IEnumerable<AfaAfaStandort> Members

        public IEnumerator<AfaAfaStandort> GetEnumerator()
        {
            if (list == null) yield break;
            // Sorting happens on the first MoveNext, not when GetEnumerator is called.
            if (this.isSorted == false)
                Sort();
            foreach (AfaAfaStandort standort in list)
            {
                yield return standort;
            }
        }

        #endregion
        #region IEnumerable Members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        #endregion
        private void Sort()
        {
            if (list == null) return;
            list.Sort(delegate(AfaAfaStandort x, AfaAfaStandort y) { return x.StandortBezeichnung.CompareTo(y.StandortBezeichnung); });
            isSorted = true;
        }

    }
}
