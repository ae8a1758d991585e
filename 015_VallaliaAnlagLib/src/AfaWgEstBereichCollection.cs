/*
 * Keeps areas in two stores: as plain objects in list, which enumeration sorts by
 * BereichsBezeichnung, and as StichtagZuordnung wrappers in stcol, which Remove flags as deleted.
 * Add writes to both stores and clears isSorted, so the next enumeration sorts list in place
 * before yielding. Wirtschaftsgueter follows that sorted order and flattens each area's assets
 * into one sequence. Before the first Add, Count is 0 and enumeration yields nothing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Vallalia.Anlag.Lib
{
    [Serializable]
    public class AfaWgEstBereichCollection : IEnumerable<AfaWgEstBereich>, ISupportInitialize
    {
        StichtagZuordnungCollection<AfaWgEstBereich> stcol;
        List<AfaWgEstBereich> list;
        /// <summary>
        /// Starts false, so the first enumeration after any Add sorts the list.
        /// </summary>
        bool isSorted;

        /// <summary>
        /// Yields areas in sorted name order and, within each area, its assets; areas flagged
        /// deleted by Remove still contribute their assets.
        /// </summary>
        public IEnumerable<AfaWirtschaftsgut> Wirtschaftsgueter
        {
            get
            {
                foreach (AfaWgEstBereich bereich in this)
                {
                    foreach (AfaWirtschaftsgut wg in bereich.Wirtschaftsgueter)
                    {
                        yield return wg;
                    }
                }
            }
        }

        #region System.ComponentModel.ISupportInitialize Member

        public void BeginInit()
        {
            // stcol is created by BeginInit or by the first Add, whichever comes first.
            if (stcol == null) stcol = new StichtagZuordnungCollection<AfaWgEstBereich>();
            stcol.BeginInit();
        }

        public void EndInit()
        {
            // Without a prior BeginInit or Add, stcol is null and this does nothing.
            if (stcol != null) stcol.EndInit();
        }

        #endregion System.ComponentModel.ISupportInitialize Member

        #region System.Collections.IEnumerable Member

        public IEnumerator<AfaWgEstBereich> GetEnumerator()
        {
            // Wenn kein Element in der Liste ist
            if (list == null) yield break;
            // Wenn nicht sortiert ist
            if (!isSorted) Sort();

            foreach (AfaWgEstBereich bereich in list)
            {
                yield return bereich;
            }
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        #endregion


        #region Methoden

        public void Add(StichtagZuordnung<AfaWgEstBereich> bereich)
        {
            // bei erstem Bereich
            if(list == null)
            {
                list = new List<AfaWgEstBereich>();
                if (stcol == null) stcol = new StichtagZuordnungCollection<AfaWgEstBereich>();
            }

            // Areas with a positive Id are deduplicated by Id: adding a second area with Id 7 is
            // silently ignored. Areas with Id 0 or less are always appended, so two new areas with
            // Id 0 both stay.
            if(bereich.Eigenschaft.Id > 0)
            {
                if (!this.Exist(bereich.Eigenschaft))
                {
                    list.Add(bereich.Eigenschaft);
                    stcol.Add(bereich);
                    this.isSorted = false;
                }
                // sonst nichts machen!
            }
            else
            {
                list.Add(bereich.Eigenschaft);
                stcol.Add(bereich);
                this.isSorted = false;
            }
        }

        public bool Exist(AfaWgEstBereich bereich)
        {
            if (this.list == null || this.list.Count == 0) return false;

            // Compares by Id only, not by reference.
            return this.list.Exists(f => f.Id == bereich.Id);
        }

        public int Count
        {
            get
            {
                if (this.list == null) return 0;
                return this.list.Count;
            }
        }

        public bool Remove(AfaWgEstBereich wgestBereich)
        {
            // Remove only marks the assignment and the area as deleted. Count and enumeration
            // still include the area. stcol is null before the first Add, so calling Remove first
            // returns false.
            if (stcol == null) return false;
            foreach (StichtagZuordnung<AfaWgEstBereich> stz in stcol)
            {
                // A stored area with a positive Id matches by Id, so a different instance with the
                // same Id is found; any other stored area matches only the same instance. Only the
                // first match is flagged.
                if (stz.Eigenschaft.Id > 0 ? stz.Eigenschaft.Id == wgestBereich.Id
                                           : ReferenceEquals(stz.Eigenschaft, wgestBereich))
                {
                   stz.Geloescht = true;
                   wgestBereich.Geloescht = true;
                    return true;
                }
            }
            return false;
        }

        private void Sort()
        {
            // wenn die Collection leer ist, dann nicht Sortieren!
            if (list == null) return;

            // List.Sort is not stable, so areas with equal names may change their relative order.
            this.list.Sort((AfaWgEstBereich x, AfaWgEstBereich y) =>
                                 x.BereichsBezeichnung.CompareTo(y.BereichsBezeichnung));
            this.isSorted = true;
        }

        #endregion Methoden

    }
}
