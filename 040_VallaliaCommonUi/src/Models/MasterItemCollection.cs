/*
 * An ObservableCollection of T that also exposes itself as IList<IMasterItem>, so code that knows
 * only IMasterItem can read and change it while change notifications still come from the one
 * underlying collection. Writes through the IMasterItem view cast to T and throw for items of
 * another type, while Contains and Remove return false for them.
 */
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Vallalia.Common.Ui.Interfaces;

namespace Vallalia.Common.Ui.Models
{
    public class MasterItemCollection<T>: ObservableCollection<T>, IList<IMasterItem> where T:IMasterItem
    {
        public MasterItemCollection()
        {
        }
        public MasterItemCollection(List<T> list)
            : base(list)
        {
        }
        public MasterItemCollection(IEnumerable<T> collection)
            : base(collection)
        {
        }

        public T FirstOrDefault()
        {
            // Reads index 0 directly instead of enumerating; an empty collection returns
            // default(T).
            return Count > 0 ? this[0] : default(T);
        }

        public T FirstOrDefault(System.Func<T, bool> predicate)
        {
            return Enumerable.FirstOrDefault(this, predicate);
        }

        #region Explicit interface implementation for IList<IMasterItem>
        IMasterItem IList<IMasterItem>.this[int index]
        {
            get => this[index];
            set => this[index] = (T)value;
        }

        bool ICollection<IMasterItem>.IsReadOnly => ((ICollection<T>)this).IsReadOnly;

        void ICollection<IMasterItem>.Add(IMasterItem item)
        {
            Add((T)item);
        }
        bool ICollection<IMasterItem>.Contains(IMasterItem item)
        {
            return item is T d && Contains(d);
        }
        /// <summary>
        /// Uses the non-generic ICollection.CopyTo, which copies the T items into the IMasterItem
        /// array.
        /// </summary>
        void ICollection<IMasterItem>.CopyTo(IMasterItem[] array, int arrayIndex)
        {
            ((ICollection)this).CopyTo(array, arrayIndex);
        }
        int IList<IMasterItem>.IndexOf(IMasterItem item)
        {
            // The non-generic IList.IndexOf returns -1 for an item that is not a T.
            return ((IList)this).IndexOf(item);
        }
        /// <summary>
        /// The non-generic IList.Insert throws ArgumentException for an item that is not a T.
        /// </summary>
        void IList<IMasterItem>.Insert(int index, IMasterItem item)
        {
            ((IList)this).Insert(index, item);
        }
        bool ICollection<IMasterItem>.Remove(IMasterItem item)
        {
            return item is T d && Remove(d);
        }
        IEnumerator<IMasterItem> IEnumerable<IMasterItem>.GetEnumerator()
        {
            foreach(var item in this)
            {
                yield return item;
            }
        }
        #endregion
    }
}
