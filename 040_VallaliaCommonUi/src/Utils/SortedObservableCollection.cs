/*
 * Keeps an ObservableCollection<T> sorted: every add goes through InsertItem, which finds the slot
 * with Compare (a binary search that falls back to a linear scan) using the comparer delegate, or
 * T.CompareTo times the direction sign when no delegate is set. Setting Comparer re-sorts the
 * existing items in place while _suppressNotification holds back CollectionChanged, then raises
 * one Reset and Reordered. Update syncs the contents with a list under the same flag and ends with
 * the same two notifications.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using Vallalia.Common.OsTools.Diagnostics;

namespace Vallalia.Common.Ui.Utils
{
    /// <summary>
    /// A sorted observable collection. All items that will be added to it will be inserted in a sorted position.
    /// THIS IS NOT FOR ITEMS THAT THEIR KEY CAN BE CHANGED!
    /// The ctor supports a bool parameter indicating if the sorting order should be descending or ascending (default is ascending).
    /// And it supports a comparer delegate that can be changed at runtime.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public sealed class SortedObservableCollection<T> : ObservableCollection<T> where T : IComparable<T>
    {
        /// <summary>
        /// Raised after Reorder or Update, following their Reset notification.
        /// </summary>
        public event EventHandler Reordered;

        /// <summary>
        /// While true, OnCollectionChanged drops events so batch work ends with a single Reset;
        /// only CollectionChanged is held back.
        /// </summary>
        private bool _suppressNotification;
        /// <summary>
        /// When null, CompareItems uses T.CompareTo with _descending; when set, _descending is
        /// ignored.
        /// </summary>
        private Func<T, T, int> _comparer;
        /// <summary>
        /// Sign multiplier, 1 for ascending or -1 for descending.
        /// </summary>
        private readonly int _descending;

        #region Constructors

        public SortedObservableCollection(IEnumerable<T> collection, bool descending = false) : this(descending)
        {
            foreach (var item in collection)
            {
                // The index passed is ignored because InsertItem computes the sorted slot, so
                // input order does not matter.
                InsertItem(0, item);
            }
        }

        public SortedObservableCollection(List<T> list, bool descending = false) : this(descending)
        {
            foreach (var item in list)
            {
                InsertItem(0, item);
            }
        }

        public SortedObservableCollection(bool descending = false)
        {
            _descending = descending ? -1 : 1;
        }

        /// <summary>
        /// Chains to the comparer constructor so _comparer is set before items are inserted; a null
        /// comparer falls back to ascending CompareTo.
        /// </summary>
        public SortedObservableCollection(IEnumerable<T> collection, Func<T, T, int> comparer) : this(comparer)
        {
            foreach (var item in collection)
            {
                InsertItem(0, item);
            }
        }

        public SortedObservableCollection(List<T> list, Func<T, T, int> comparer) : this(comparer)
        {
            foreach (var item in list)
            {
                InsertItem(0, item);
            }
        }

        public SortedObservableCollection(Func<T, T, int> comparer) : this(false)
        {
            _comparer = comparer;
        }

        #endregion

        #region Overrides

        public Func<T, T, int> Comparer
        {
            get { return _comparer; }
            // Re-sorts and notifies even if the new value equals the old one.
            set
            {
                _comparer = value;
                Reorder();
            }
        }

        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            if (_suppressNotification == false)
            {
                base.OnCollectionChanged(e);
            }
        }

        /// <summary>
        /// Reached by Add, SetItem, the constructors and base Insert; the incoming index is always
        /// replaced.
        /// </summary>
        protected override void InsertItem(int index, T item)
        {
            if (Count == 0)
            {
                base.InsertItem(0, item);
                return;
            }

            // Example, ascending [1,3,5,7] adding 4: Compare(4,0,3) takes index 1, 4 > 3,
            // index+high = 4 < 100, so SearchIndexByIteration(1,3) stops at i = 2 where 4 < 5,
            // giving [1,3,4,5,7].
            index = Compare(item, 0, Count - 1);
            base.InsertItem(index, item);
        }

        /// <summary>
        /// Compare an item to the collection's items, and return the designated index.
        /// </summary>
        /// <param name="item"></param>
        /// <param name="lowIndex"></param>
        /// <param name="highIndex"></param>
        /// <returns></returns>
        private int Compare(T item, int lowIndex, int highIndex)
        {
            // Index 0 means the range is [0,0] or [0,1], so a direct scan is used.
            var index = (lowIndex + highIndex) / 2;
            
            if (index == 0)
            {
                return SearchIndexByIteration(lowIndex, highIndex, item);
            }

            var compareResult = CompareItems(item, this[index]);
            // Item sorts before the midpoint; small index sums or a range that can no longer
            // shrink switch to the scan.
            if (compareResult < 0)
            {
                //I do this so the binary search will not degenerate to a linear search.
                if (lowIndex + index < 100 || index == (lowIndex + index) / 2)
                {
                    return SearchIndexByIteration(lowIndex, index, item);
                }
                return Compare(item, lowIndex, index);
            }

            if (compareResult == 0)
            {
                // An equal item goes before the existing one here, whereas the scan places equal
                // items after their matches.
                return index;
            }

            if (index + highIndex < 100 || index == (index + highIndex) / 2)
            {
                return SearchIndexByIteration(index, highIndex, item);
            }
            return Compare(item, index, highIndex);
        }

        private int CompareItems(T item1, T item2)
        {
            if (_comparer != null)
            {
                return _comparer(item1, item2);
            }

            return item1.CompareTo(item2) * _descending;
        }

        /// <summary>
        /// Returns the first position whose item compares greater than the new one; Count means
        /// append.
        /// </summary>
        private int SearchIndexByIteration(int lowIndex, int highIndex, T item)
        {
            for (var i = lowIndex; i <= highIndex; i++)
            {
                if (CompareItems(item, this[i]) < 0)
                {
                    return i;
                }
            }

            return Count;
        }

        /// <summary>
        /// Reorder the collection items after the comparer was changed.
        /// </summary>
        private void Reorder()
        {
            using (new AutoStopwatch(this, 10, "Reorder"))
            {
                _suppressNotification = true;

                //Reorder the collection
                using (new AutoStopwatch(this, 10, "Reorder - Inner"))
                {
                    // Bubble sort: n shrinks to the last swap position, since everything after it
                    // is already ordered, and the loop ends after a pass with no swap.
                    var n = Count;
                    while (n != 0)
                    {
                        var newn = 0;
                        for (var i = 1; i < n; i++)
                        {
                            if (CompareItems(this[i - 1], this[i]) > 0)
                            {
                                // base.Move is needed because this class's Move throws; each
                                // move's event is swallowed by the flag.
                                base.Move(i - 1, i);
                                newn = i;
                            }
                        }

                        n = newn;
                    }
                }

                _suppressNotification = false;
                // The flag is cleared first so this Reset reaches subscribers.
                OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));

                Reordered?.Invoke(this, new EventArgs());
            }
        }

        /// <summary>
        /// The item at index stays and the new item is inserted at its sorted slot, so Count grows
        /// by one.
        /// </summary>
        protected override void SetItem(int index, T item)
        {
            InsertItem(index, item);
        }

        private const string InsertErrorMessage =
            "Inserting and moving an item using an explicit index are not support by sorted observable collection";

        /// <summary>
        /// new hides the base method only for calls typed as this class; calls through
        /// Collection&lt;T&gt; or IList&lt;T&gt; reach InsertItem, which ignores the index.
        /// </summary>
        [Obsolete(InsertErrorMessage)]
        public new void Insert(int index, T item)
        {
            throw new NotSupportedException(InsertErrorMessage);
        }

        [Obsolete(InsertErrorMessage)]
        public new void Move(int oldIndex, int newIndex)
        {
            throw new NotSupportedException(InsertErrorMessage);
        }

        #endregion

        #region New functions

        public void Update(List<T> items)
        {
            _suppressNotification = true;

            // Walks backwards so removals do not shift indices still to visit.
            for (var i = Count - 1; i >= 0; i--)
            {
                if (!items.Contains(this[i]))
                {
                    Remove(this[i]);
                }
            }

            foreach (var item in items)
            {
                // An item repeated in items is added once, since Contains finds it the second
                // time.
                if (!Contains(item))
                {
                    Add(item);
                }
            }

            _suppressNotification = false;
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
            Reordered?.Invoke(this, new EventArgs());
        }

        #endregion
    }
}
