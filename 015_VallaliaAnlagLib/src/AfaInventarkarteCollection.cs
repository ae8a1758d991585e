/*
 * Holds AfaInventarkarte objects, skips any card whose WirtschaftsgutNummer is already present,
 * and enumerates them in ascending WirtschaftsgutNummer order. The backing list is created only on
 * the first Add, so Count, Exists and enumeration treat a missing list as empty. Add clears the
 * sorted flag, and enumeration sorts the list in place only while that flag is false, so repeated
 * enumeration with no new cards skips the sort.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Vallalia.Anlag.Lib 
{
    [global::System.Serializable]
    public class AfaInventarkarteCollection : IEnumerable<AfaInventarkarte>
    {
        private List<AfaInventarkarte> list;        
        /// <summary>
        /// True once Sort has run and no card has been added since; GetEnumerator reads it to
        /// decide whether to sort again.
        /// </summary>
        private bool isSorted;

        public AfaInventarkarteCollection()
        {
        }

        public void Add(AfaInventarkarte karte)
        {
            if (this.list == null)
            {
                this.list = new List<AfaInventarkarte>();
            }
            // A second card with the same WirtschaftsgutNummer is dropped without error. The first
            // card stays, and the sorted flag is left as it was.
            if (!this.Exists(karte))
            {
                this.list.Add(karte);
                this.isSorted = false;
            }
        }

        public bool Exists(AfaInventarkarte karte)
        {
			if (this.list == null)
			{
				return false;
			}
			return this.list.Exists((AfaInventarkarte find) => find.WirtschaftsgutNummer == karte.WirtschaftsgutNummer);
        }

        public int Count
        {
			get
            {
                if (this.list == null)
                {
                    return 0;
                }
                return this.list.Count;
            }
        }

        private void Sort()
        {
            if (this.list == null)
            {
                return;
            }

            // Sorts the list itself, not a copy, so the stored order changes and later
            // enumerations can reuse it.
            this.list.Sort((AfaInventarkarte x, AfaInventarkarte y) => x.WirtschaftsgutNummer.CompareTo(y.WirtschaftsgutNummer));

            this.isSorted = true;
        }

        public IEnumerator<AfaInventarkarte> GetEnumerator()
        {
            if (list == null)
            {
                yield break;
            }
            if (!this.isSorted)
            {
                this.Sort();
            }
            foreach (AfaInventarkarte karte in this.list)
            {
                yield return karte;
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }
    }
}
