/*
 * Holds the change records of assets in a list created on first use, and yields them ordered by
 * GeaendertAb. Records with a positive Id are kept unique by Id, while records without one are
 * always appended. Removal only marks records as changed and deleted, so they stay in the list.
 * The full enumeration still returns them, while GetChangesOfWirtschaftsgut skips them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Vallalia.Rechnungswesen;

namespace Vallalia.Anlag.Lib
{
    [Serializable]
    public class AfaWirtschaftsgutChangesCollection : IEnumerable<AfaWirtschaftsgutChanges>
    {
        private List<AfaWirtschaftsgutChanges> list;
        /// <summary>
        /// Cleared by every Add that appends a record, so the next enumeration sorts again.
        /// </summary>
        private bool isSorted;                             

        public AfaWirtschaftsgutChangesCollection()
        {             
        }

        public void Add(AfaWirtschaftsgutChanges changes)
        {
            if(list == null)
            {
                list = new List<AfaWirtschaftsgutChanges>();
            }
            // Ids of zero or less are not checked for duplicates, so the same unsaved record can
            // be added twice.
            if(changes.Id > 0)
            {
                if(!Exist(changes))
                {
                    list.Add(changes);
                    isSorted = false;
                }
            }
            else
            {
                list.Add(changes);
                isSorted = false;
            }
        }

        public void AddRange(IEnumerable<AfaWirtschaftsgutChanges> changes)
        {
            if (list == null)
            {
                list = new List<AfaWirtschaftsgutChanges>();
            }
            foreach(AfaWirtschaftsgutChanges change in changes)
            {
                Add(change);
            }            
        }

        /// <summary>
        /// Marks every entry with the same Id as Changed and Geloescht without removing it. For a
        /// record with Id 0, this marks all entries whose Id is 0.
        /// </summary>
        internal void Remove(AfaWirtschaftsgutChanges change)
        {
            if(list == null)
            {
                return;
            }
            foreach(AfaWirtschaftsgutChanges item in list)
            {
                if(item.Id == change.Id)
                {
                    item.Changed = true;
                    item.Geloescht = true;
                }
            }
        }

        public bool Exist(AfaWirtschaftsgutChanges changes)
        {
            if(list == null || list.Count == 0)
            {
                return false;
            }

            return list.Exists(f => f.Id == changes.Id);
        }

        public void Clear()
        {
            if(list == null)
            {
                return;
            }
            list.Clear();
        }

        public int Count
        {
            get 
            {
                if (list == null)
                {
                    return 0;
                }
                return list.Count; 
            }
        }        

        /// <summary>
        /// Iterates the list in its current order, which is date order only if an earlier full
        /// enumeration has sorted it. Deleted records are skipped.
        /// </summary>
        public IEnumerable<AfaWirtschaftsgutChanges> GetChangesOfWirtschaftsgut(long wgId)
        {
            if(list == null)
            {
                yield break;
            }

            foreach(AfaWirtschaftsgutChanges item in list)
            {
                if(item.ChangedWirtschaftsgutId == wgId && item.Geloescht == false)
                {
                    yield return item;
                }
            }
        }

        private void Sort()
        {
            if(list == null)
            {
                return;
            }
            // List.Sort is unstable, so records with equal GeaendertAb may change their relative
            // order.
            list.Sort((x,y)=>x.GeaendertAb.CompareTo(y.GeaendertAb));
            isSorted = true;
        }

        #region IEnumerable<AfaWirtschaftsgutChanges> Members

        public IEnumerator<AfaWirtschaftsgutChanges> GetEnumerator()
        {
            if(list == null)
            {
                yield break;
            }
            // The list is sorted in place, so afterwards GetChangesOfWirtschaftsgut also sees the
            // records in date order.
            if(isSorted == false)
            {
                Sort();
            }
            foreach(AfaWirtschaftsgutChanges item in list)
            {
                yield return item;
            }
        }

        #endregion

        #region IEnumerable Members

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        #endregion
    }
}
