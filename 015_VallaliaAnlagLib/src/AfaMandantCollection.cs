/*
 * Keeps AfaMandant objects and hands them out ordered by Nummer. It refuses a second entry with
 * the same positive Id. The list is created on the first Add, so Count, Exist and enumeration
 * treat a never-filled collection as empty. Add clears isSorted, and enumeration sorts in place
 * only while that flag is clear, so sorting happens once after each batch of additions.
 */
using System;
using System.Collections.Generic;

namespace Vallalia.Anlag.Lib
{
    [Serializable]
    public class  AfaMandantCollection : IEnumerable<AfaMandant>
    {
        #region Field

        private List<AfaMandant> list;
        private bool isSorted;

        #endregion

        #region Konstructor
            
        public AfaMandantCollection()
        {
            
        }
        #endregion

        #region Methods (3)

        // Public Methods (3) 

        public void Add(AfaMandant mandant)
        {
            if (list == null)
                list = new List<AfaMandant>();

            // Entries with Id 0 or below skip the duplicate check, so two unsaved mandants with Id
            // 0 are both kept; a null mandant throws when Id is read.
            if (mandant.Id > 0)
            {
                if (!Exist(mandant))
                {
                    list.Add(mandant);
                    isSorted = false;
                }
            }
            else
            {
                list.Add(mandant);
                isSorted = false;
            }
        }

        public void AddRange(IEnumerable<AfaMandant> mandanten)
        {
            foreach (var mandant in mandanten)
            {
                Add(mandant);
            }
        }

        public bool Exist(AfaMandant mandant)
        {
            if (list == null || list.Count == 0)
                return false;

            return list.Exists(f => f.Id == mandant.Id);
        }
        #endregion Methods

        #region Properties

        public int Count
        {
            get
            {
                if (list == null)
                    return 0;

                return list.Count;
            }
        }

        #endregion

        #region Methods

        // Private Methods 
        /// <summary>
        /// sortiert die Mandanten nach Mandantennummer
        /// </summary>
        private void Sort()
        {
            if (list == null)
                return;

            // List.Sort is not stable, so mandants with equal Nummer may change their relative
            // order.
            list.Sort(delegate (AfaMandant x, AfaMandant y) { return x.Nummer.CompareTo(y.Nummer); });
            isSorted = true;
        }

        #endregion

        #region IEnumerable<AfaMandant> Members

        public IEnumerator<AfaMandant> GetEnumerator()
        {
            if (list == null)
                yield break;

            if (!isSorted)
                Sort();

            foreach (AfaMandant mandant in list)
            {
                yield return mandant;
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
}
