using System;
using System.Collections.Generic;

namespace Vallalia.Anlag.Lib
{
    /// <summary>
    /// Zeitliche Kostenaufteilung des gesamten Sofortabzuges bzw. der mehrjaehrlichen Verteilung
    /// </summary>
    [Serializable]
    public class AfaIabCollection : IEnumerable<AfaAfaIab>
    {
        // innere Liste
        internal readonly List<AfaAfaIab> lst;

        public AfaIabCollection()
        {
            lst = new List<AfaAfaIab>();
        }

        #region public void Add(AfaAfaIab iab)

        /// <summary>
        /// Fügt der aktuellen Liste ein Objekt vom Typ Sofortabzug hinzu.
        /// </summary>
        /// <param name="iab">Objekt vom Typ AfaAfaIab (Sofortabzug)</param>
        public void Add(AfaAfaIab iab)
        {
            // Entries with an Id already in the list are dropped; entries with Id 0 are always
            // added.
            if (!this.Exist(iab))
            {
                lst.Add(iab);
            }
        }

        public void AddRange(IEnumerable<AfaAfaIab> iabs)
        {
            foreach (AfaAfaIab iab in iabs)
            {
                this.Add(iab);
            }
        }

        #endregion

        /// <summary>
        /// Eventuell voruebergenden Eintrag finden
        /// </summary>
        /// <param name="iab">Sofortabzug</param>
        /// <returns>True, bei vorhandenem Eintrag, False, wenn nicht gefunden</returns>
        public bool Exist(AfaAfaIab iab)
        {
            // Id 0 marks an entry that is not yet saved, so it never counts as a duplicate.
            if (iab.Id == 0)
            {
                return false;
            }

            return lst.Exists(delegate(AfaAfaIab find)
                {
                    return find.Id == iab.Id;
                });
        }
       
        #region IEnumerable<AfaAfaIab> Member

        public IEnumerator<AfaAfaIab> GetEnumerator()
        {
            foreach (AfaAfaIab item in lst)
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
