/*
 * A BindingList<T> that adds multi-column sorting, filtering and bulk operations for data binding.
 * Filters work by snapshot: each filter pushes a copy of the current items onto filterStack and
 * replaces the live list with the matches, so filters nest and are undone by restoring a popped
 * copy. While any filter is active, inserts and removals are also applied to every copy, so a
 * restored list reflects them, and the list reports itself read-only. The stored sort descriptions
 * are re-applied after each insert, filter and restore, and bulk operations switch off ListChanged
 * events and raise a single reset at the end.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Diagnostics;
using System.Reflection;

namespace Vallalia.ComponentModel
{
    [Serializable]
    public class BindingListView<T> : BindingList<T>, IBindingListView, IBindingList
    {
        /// <summary>
        /// Active property sort descriptions, or null when unsorted or after a sort by comparer.
        /// The field is not serialized, so a deserialized list reports no sort.
        /// </summary>
        [NonSerialized]
        private ListSortDescriptionCollection sorts;

        /// <summary>
        /// Text of the last filter set through Filter; it is cleared only once the filter stack is
        /// empty.
        /// </summary>
        private string filter;

        /// <summary>
        /// One entry of the filter stack: the items as they were before a filter, together with the
        /// filter text or description that produced the next state.
        /// </summary>
        [Serializable]
        internal class FilterBackupList
        {
            private List<T> list;
            private string filterName;
            internal FilterBackupList(List<T> currentList, string filterName)
            {
                list = currentList;
                this.filterName = filterName;
            }

            public List<T> List
            {
                get { return list; }
            }

            public string FilterName
            {
                get { return filterName; }
            }
        }

        /// <summary>
        /// Snapshots in push order; the top is the state before the latest filter, the bottom the
        /// state before the first. Its count decides ReadOnly and IsFiltered.
        /// </summary>
        private readonly Stack<FilterBackupList> filterStack;

        public BindingListView()
            : this(0)
        {
        }

        public BindingListView(bool useStableSort)
            : this(0)
        {
            UseStableSort = useStableSort;
        }

        public BindingListView(int capacity)
            : this(capacity, false)
        {
        }

        public BindingListView(int capacity, bool useStableSort)
            : this(new List<T>(capacity), useStableSort)
        {
        }

        public BindingListView(List<T> list)
            : this(list, false)
        {
        }

        /// <summary>
        /// Every other constructor ends here. The given list becomes the backing store, so List and
        /// Items refer to it.
        /// </summary>
        public BindingListView(List<T> list, bool useStableSort)
            : base(list)
        {
            filterStack = new Stack<FilterBackupList>();
            UseStableSort = useStableSort;
        }

        public virtual bool ReadOnly
        {
            // True whenever a filter is active. SetItem and the IBindingList AllowNew and
            // AllowRemove answers follow it.
            get { return (filterStack.Count > 0); }
        }

        public virtual bool IsFiltered
        {
            get { return (filterStack.Count > 0); }
        }

        public virtual string LastFilterDescription
        {
            // Filter text or custom-filter description of the topmost filter, or null when
            // unfiltered.
            get { return (filterStack.Count > 0) ? filterStack.Peek().FilterName : null; }
        }

        public virtual void AddRange(IEnumerable<T> collection)
        {
            AddRange((IEnumerable)collection);
        }

        public virtual void AddRange(IEnumerable collection)
        {
            if (collection == null)
            {
                throw new ArgumentNullException("collection");
            }

            ICollection coll = collection as ICollection;
            // When the count is known, the capacity is raised once to the final size rather than
            // growing during the loop.
            if (coll != null)
            {
                int count = Items.Count + coll.Count;
                if (count > List.Capacity)
                {
                    List.Capacity = count;
                }
            }

            // Events are suppressed only if they were on, so a caller that already turned them off
            // gets no reset at the end.
            bool needToRaiseListChanged = RaiseListChangedEvents;
            if (needToRaiseListChanged)
            {
                RaiseListChangedEvents = false;
            }

            foreach (T item in collection)
            {
                // Calls base.InsertItem directly, so the per-item re-sort in InsertItem is
                // skipped. The item is copied into the backups here, and all lists are sorted
                // once below.
                base.InsertItem(this.Count, item);
                foreach (FilterBackupList list in filterStack)
                {
                    list.List.Add(item);
                }
            }

            // One sort per list after all items are added; when unsorted, the new items stay
            // appended in their given order.
            if (sorts != null)
            {
                List.Sort(new PropertyListComparer(sorts));
                foreach (FilterBackupList list in filterStack)
                {
                    list.List.Sort(new PropertyListComparer(sorts));
                }
            }

            if (needToRaiseListChanged)
            {
                RaiseListChangedEvents = true;
                ResetBindings();
            }
        }

        public interface ICustomFilter
        {
            bool Include(T item);

            string Description { get; }
        }

        /// <summary>
        /// Filters by an arbitrary predicate. Description becomes the stack entry's name and is
        /// what LastFilterDescription returns; the filter field is left unchanged.
        /// </summary>
        public virtual void ApplyCustomFilter(ICustomFilter filter)
        {
            if (filter == null)
            {
                throw new ArgumentNullException("filter");
            }

            // An empty list pushes no snapshot, so IsFiltered stays as it was.
            if (this.Items.Count == 0)
            {
                return;
            }

            // Snapshot of the current items; the live list is then rebuilt from the matches,
            // keeping their order.
            List<T> backup = AddBackupList(filter.Description);

            bool restoreListChanged = RaiseListChangedEvents;
            RaiseListChangedEvents = false;

            Items.Clear();
            List.AddRange(backup.FindAll(filter.Include));

            if (sorts != null)
            {
                ApplySort(sorts);
            }

            if (restoreListChanged)
            {
                RaiseListChangedEvents = true;
                ResetBindings();
            }
        }

        /// <summary>
        /// Sorts by T's default comparer. Like the other comparer sorts, it drops the stored
        /// descriptions, so IsSorted turns false and later inserts keep their index.
        /// </summary>
        public virtual void Sort()
        {
            IComparer<T> comparer = Comparer<T>.Default;

            // With UseStableSort the comparer is wrapped in StableComparer<T> together with the
            // list.
            if (UseStableSort)
            {
                comparer = new StableComparer<T>(comparer, List);
            }

            List.Sort(comparer);

            sorts = null;
            if (RaiseListChangedEvents)
            {
                ResetBindings();
            }
        }

        public virtual void Sort(IComparer<T> comparer)
        {
            if (UseStableSort)
            {
                comparer = new StableComparer<T>(comparer, List);
            }

            List.Sort(comparer);

            sorts = null;
            if (RaiseListChangedEvents)
            {
                ResetBindings();
            }
        }

        public virtual void Sort(Comparison<T> comparison)
        {
            if (UseStableSort)
            {
                StableComparer<T> comparer = new StableComparer<T>(comparison, List);
                List.Sort(comparer);
            }
            else
            {
                List.Sort(comparison);
            }

            sorts = null;
            if (RaiseListChangedEvents)
            {
                ResetBindings();
            }
        }

        /// <summary>
        /// Sorts by a property found through GetProperty. Unlike the comparer overloads, this goes
        /// through ApplySort, so the sort is stored and applied to later inserts. An unknown name
        /// throws MissingMemberException.
        /// </summary>
        public virtual void Sort(string propertyName, ListSortDirection direction)
        {
            PropertyDescriptor prop = GetProperty(propertyName);

            if (prop == null)
            {
                throw new MissingMemberException("Ein Eigenschaft mit dem Namen " + propertyName + " wurde nicht gefunden.");
            }

            ApplySort(new ListSortDescriptionCollection(new ListSortDescription[] { new ListSortDescription(prop, direction) }));
        }

        public virtual bool Exists(Predicate<T> match)
        {
            return List.Exists(match);
        }

        public virtual T Find(Predicate<T> match)
        {
            return List.Find(match);
        }

        public virtual List<T> FindAll(Predicate<T> match)
        {
            return List.FindAll(match);
        }

        public int FindIndex(Predicate<T> match)
        {
            return List.FindIndex(match);
        }

        /// <summary>
        /// Removes each listed item via Remove, so RemoveItem also takes it out of every filter
        /// snapshot; items that are not present are skipped. Events are batched into one reset.
        /// </summary>
        public void RemoveAll(IEnumerable<T> items)
        {
            if (items == null)
            {
                throw new ArgumentNullException("items");
            }

            bool raiseListChanged = RaiseListChangedEvents;
            if (raiseListChanged)
            {
                RaiseListChangedEvents = false;
            }

            foreach (T item in items)
            {
                Remove(item);
            }

            if (raiseListChanged)
            {
                RaiseListChangedEvents = true;
                ResetBindings();
            }
        }

        /// <summary>
        /// Matches are collected from the live list only, so filtered-out items are kept; returns
        /// the number of matches.
        /// </summary>
        public virtual int RemoveAll(Predicate<T> match)
        {
            if (match == null)
            {
                throw new ArgumentNullException("match");
            }

            List<T> items = FindAll(match);

            if (items.Count > 0)
            {
                RemoveAll(items);
            }

            return items.Count;
        }

        public void ForEach(Action<T> action)
        {
            List.ForEach(action);
        }

        [DefaultValue(false)]
        public virtual bool UseStableSort { get; set; }

        /// <summary>
        /// Items cast to List&lt;T&gt;, which holds because every constructor passes a
        /// List&lt;T&gt; to the base.
        /// </summary>
        protected List<T> List
        {
            get { return (List<T>)Items; }
        }

        /// <summary>
        /// Stack enumeration starts at the most recent push, so this returns the snapshot taken
        /// just before the latest filter, or the live list when there is no filter.
        /// </summary>
        protected List<T> OrigList
        {
            get
            {
                foreach (FilterBackupList list in filterStack)
                {
                    return list.List;
                }

                return List;
            }
        }

        protected override void ClearItems()
        {
            // Dropping the snapshots first also ends any filter, so ReadOnly turns false.
            filterStack.Clear();
            base.ClearItems();
        }

        /// <summary>
        /// When sorted, the item is placed at index and the whole list is re-sorted, so index does
        /// not decide its final position; events are held back and one reset is raised in place of
        /// ItemAdded. Unsorted inserts raise the base event as usual.
        /// </summary>
        protected override void InsertItem(int index, T item)
        {
            // Sortierte Liste
            bool raiseChanged = false;
            PropertyListComparer comparer = null;
            if (sorts != null)
            {
                raiseChanged = RaiseListChangedEvents;
                if (raiseChanged)
                {
                    RaiseListChangedEvents = false;
                }

                comparer = new PropertyListComparer(sorts);
            }

            base.InsertItem(index, item);

            if (sorts != null)
            {
                List.Sort(comparer);
            }

            // Gesicherte Liste(n)
            foreach (FilterBackupList list in filterStack)
            {
                // Each snapshot gets the item appended and re-sorted, so removing the filter later
                // still shows it.
                list.List.Add(item);
                if (sorts != null)
                {
                    list.List.Sort(comparer);
                }
            }

            if ((sorts != null) && (raiseChanged))
            {
                RaiseListChangedEvents = true;
                ResetBindings();
            }
        }

        protected override void RemoveItem(int index)
        {
            // Before removing, the same item is taken out of every snapshot; List.Remove drops
            // only the first equal entry in each.
            if (filterStack.Count > 0)
            {
                T item = Items[index];
                foreach (FilterBackupList list in filterStack)
                {
                    list.List.Remove(item);
                }
            }

            base.RemoveItem(index);
        }


        /// <summary>
        /// Refused while filtered. Replacing an item clears the stored sort, so the list then
        /// counts as unsorted.
        /// </summary>
        protected override void SetItem(int index, T item)
        {
            CheckReadOnly();
            base.SetItem(index, item);
            sorts = null;
        }

        /// <summary>
        /// Linear search by property value using Equals; returns the first matching index in the
        /// live list, or -1.
        /// </summary>
        protected override int FindCore(PropertyDescriptor prop, object key)
        {
            for (int i = 0; i < Items.Count; i++)
            {
                T item = Items[i];
                if (Equals(prop.GetValue(item), key))
                {
                    return i;
                }
            }
            return -1;
        }

        #region Sort Implementation
        protected override bool SupportsSortingCore
        {
            get { return true; }
        }

        protected override bool SupportsSearchingCore
        {
            get { return true; }
        }

        protected override bool IsSortedCore
        {
            get { return (sorts != null) && (sorts.Count > 0); }
        }

        /// <summary>
        /// Binding code sees only the first description as the sort direction and property; further
        /// descriptions act as tie-breakers in PropertyListComparer.
        /// </summary>
        protected override ListSortDirection SortDirectionCore
        {
            get
            {
                if ((sorts != null) && (sorts.Count > 0))
                {
                    return sorts[0].SortDirection;
                }
                return ListSortDirection.Ascending;
            }
        }

        protected override PropertyDescriptor SortPropertyCore
        {
            get
            {
                if ((sorts != null) && (sorts.Count > 0))
                {
                    return sorts[0].PropertyDescriptor;
                }
                return null;
            }
        }

        /// <summary>
        /// Forgets the sort without reordering, so the items keep their current order.
        /// </summary>
        protected override void RemoveSortCore()
        {
            sorts = null;
        }

        protected override void ApplySortCore(PropertyDescriptor prop, ListSortDirection direction)
        {
            ApplySort(new ListSortDescriptionCollection(new ListSortDescription[] { new ListSortDescription(prop, direction) }));
        }
        #endregion

        #region Filter Implementation
        public virtual bool SupportsFiltering
        {
            get { return true; }
        }

        /// <summary>
        /// Pops down to the bottom snapshot and restores it, giving back the list as it was before
        /// the first filter, with the inserts and removals made since then applied.
        /// </summary>
        public virtual void RemoveFilter()
        {
            if (filterStack.Count == 0)
            {
                return;
            }

            while (filterStack.Count > 1)
            {
                filterStack.Pop();
            }

            RestoreList(filterStack.Pop());
            filter = null;
        }

        /// <summary>
        /// Undoes only the most recent filter; the filter text is cleared once no filter is left,
        /// and LastFilterDescription then names the next filter down.
        /// </summary>
        public virtual void RemoveLastFilter()
        {
            if (filterStack.Count > 0)
            {
                RestoreList(filterStack.Pop());
                if (filterStack.Count == 0)
                {
                    filter = null;
                }
            }
        }

        public virtual string Filter
        {
            get { return filter; }
            // No filter (null, as Mono's BindingSource hands it in when it has none) removes the filter.
            set { if (value == null) RemoveFilter(); else ApplyFilter(value); }
        }
        #endregion

        #region BindingListView<T> Members
        public virtual bool SupportsAdvancedSorting
        {
            get { return true; }
        }

        /// <summary>
        /// The descriptions are stored even when the list has fewer than two items, so later
        /// inserts sort by them. A reset is raised only when a sort actually ran, and null or an
        /// empty collection stops sorting without reordering.
        /// </summary>
        public virtual void ApplySort(ListSortDescriptionCollection sorts)
        {
            this.sorts = sorts;
            if ((sorts != null) && (sorts.Count > 0) && (List.Count > 1))
            {
                IComparer<T> comparer = new PropertyListComparer(sorts);
                if (UseStableSort)
                {
                    comparer = new StableComparer<T>(comparer, List);
                }
                List.Sort(comparer);

                if (RaiseListChangedEvents)
                {
                    ResetBindings();
                }
            }
        }

        public virtual ListSortDescriptionCollection SortDescriptions
        {
            get { return sorts; }
            protected set { sorts = value; }
        }

        /// <summary>
        /// Accepts only the form Name=value. Example: "Status = 'Open'" splits at the first '='
        /// into propertyName "Status" and value "Open", with quotes and spaces trimmed from the
        /// value. The property is looked up on type T, and errors throw before any snapshot is
        /// pushed.
        /// </summary>
        protected virtual void ApplyFilter(string filter)
        {
            if (filter == null)
            {
                throw new ArgumentNullException("filter");
            }

            int idx = filter.IndexOf('=');
            if (idx == -1)
            {
                throw new ArgumentException(string.Format("Filter ungültig: {0}", filter));
            }

            string propertyName = filter.Substring(0, idx).Trim();
            string value = filter.Substring(idx + 1, filter.Length - idx - 1).Trim(new char[] { '\'', '"', ' ' });

            PropertyDescriptor prop = TypeDescriptor.GetProperties(typeof(T))[propertyName];
            if (prop == null)
            {
                throw new ArgumentException(string.Format("Filter ungültig, Eigenschaft {0} nicht gefunden.", propertyName));
            }

            List<T> backup = AddBackupList(filter);

            bool restoreListChanged = RaiseListChangedEvents;
            RaiseListChangedEvents = false;
            Items.Clear();

            // The text is converted with the property's converter and compared by Equals. Example:
            // for an int property, "5" becomes 5 and keeps items whose value is 5. Text the
            // converter rejects leaves the list empty, but the filter still counts as applied.
            if (prop.Converter.IsValid(value))
            {
                object typedValue = prop.Converter.ConvertFrom(value);

                foreach (T item in backup)
                {
                    if (Equals(prop.GetValue(item), typedValue))
                    {
                        Items.Add(item);
                    }
                }
            }

            this.filter = filter;

            if (sorts != null)
            {
                ApplySort(sorts);
            }

            if (restoreListChanged)
            {
                RaiseListChangedEvents = true;
                ResetBindings();
            }
        }

        /// <summary>
        /// Searches the snapshots, which hold the items as they were before each filter, including
        /// those still visible; returns false when unfiltered.
        /// </summary>
        public virtual bool ExistsFilteredOut(Predicate<T> match)
        {
            foreach (FilterBackupList list in filterStack)
            {
                if (list.List.Exists(match))
                {
                    return true;
                }
            }

            return false;
        }
        #endregion

        /// <summary>
        /// Prefers the first non-null item's properties so that per-instance descriptors are found,
        /// and falls back to type T's properties for an empty or all-null list. An empty name
        /// throws and an unknown one returns null.
        /// </summary>
        protected PropertyDescriptor GetProperty(string propertyName)
        {
            if (string.IsNullOrEmpty(propertyName))
            {
                throw new ArgumentException("Kein Eigenschaftenname angegeben.");
            }

            object item = null;

            foreach (T t in List)
            {
                if (t != null)
                {
                    item = t;
                    break;
                }
            }

            PropertyDescriptorCollection baseProperties;
            if (item == null)
            {
                baseProperties = TypeDescriptor.GetProperties(typeof(T));
            }
            else
            {
                baseProperties = TypeDescriptor.GetProperties(item);
            }

            return baseProperties[propertyName];
        }

        /// <summary>
        /// Rebuilds the live list from a snapshot and re-applies the stored sort with events off,
        /// then raises one reset if events were on.
        /// </summary>
        private void RestoreList(FilterBackupList list)
        {
            bool raiseListChanged = RaiseListChangedEvents;
            RaiseListChangedEvents = false;

            Items.Clear();
            List.AddRange(list.List);

            if (sorts != null)
            {
                ApplySort(sorts);
            }

            if (raiseListChanged)
            {
                RaiseListChangedEvents = raiseListChanged;
                ResetBindings();
            }
        }

        /// <summary>
        /// The copy is taken from the current live items, which may already be filtered, so nested
        /// filters narrow the list step by step.
        /// </summary>
        private List<T> AddBackupList(string filterName)
        {
            var backup = new List<T>(Items);
            filterStack.Push(new FilterBackupList(backup, filterName));
            return backup;
        }

        /// <summary>
        /// Compares by each sort description in turn: the first non-zero result wins and is negated
        /// for Descending, and equal items compare as 0 up front.
        /// </summary>
        private class PropertyListComparer : IComparer<T>
        {
            private ListSortDescriptionCollection sorts;

            internal PropertyListComparer(ListSortDescriptionCollection sorts)
            {
                this.sorts = sorts;
            }

            int IComparer<T>.Compare(T x, T y)
            {
                if (Equals(x, y))
                {
                    return 0;
                }

                // Reference check
                if (ReferenceEquals(x, y))
                {
                    return 0;
                }

                int result = 0;
                foreach (ListSortDescription prop in sorts)
                {
                    object valueX = prop.PropertyDescriptor.GetValue(x);
                    object valueY = prop.PropertyDescriptor.GetValue(y);

                    IComparable ic1 = valueX as IComparable;
                    IComparable ic2 = valueY as IComparable;

                    // Neither value implements IComparable: equal references give 0, otherwise
                    // their string forms are compared ignoring case in the current culture, with
                    // null counting as an empty string. Example: null against an object whose
                    // ToString is "a" compares "" with "a" and gives a negative result.
                    if ((ic1 == null) && (ic2 == null))
                    {
                        if (valueX == valueY)
                        {
                            result = 0;
                        }
                        else
                        {
                            result = StringComparer.CurrentCultureIgnoreCase.Compare(valueX + "", valueY + "");
                        }
                    }
                    else
                    {
                        // If either value is IComparable, Comparer.Default decides, which places
                        // null before any value.
                        result = Comparer.Default.Compare(valueX, valueY);
                    }

                    if (result != 0)
                    {
                        if (prop.SortDirection == ListSortDirection.Ascending)
                        {
                            return result;
                        }
                        else
                        {
                            return -result;
                        }
                    }
                }

                return result;

            }
        }

        /// <summary>
        /// Matches BindingList&lt;T&gt;'s non-public HookPropertyChanged(T) so it can be bound by
        /// reflection in OnDeserialized.
        /// </summary>
        private delegate void HookItemInvoker(T item);

        /// <summary>
        /// New items and removals are disallowed through IBindingList while a filter is active.
        /// </summary>
        bool IBindingList.AllowNew
        {
            get { return (!ReadOnly); }
        }

        bool IBindingList.AllowRemove
        {
            get { return (!ReadOnly); }
        }

        private void CheckReadOnly()
        {
            if (ReadOnly)
            {
                throw new InvalidOperationException("Die Liste ist schreibgeschützt.");
            }
        }

        [OnDeserialized]
        private void OnDeserialized(StreamingContext context)
        {
            // If the method is not found, no item is hooked and only a trace error is written.
            MethodInfo mi = typeof(BindingList<T>).GetMethod("HookPropertyChanged", BindingFlags.Instance | BindingFlags.NonPublic, null, new Type[] { typeof(T) }, null);
            if (mi != null)
            {
                HookItemInvoker invoker = (HookItemInvoker)Delegate.CreateDelegate(typeof(HookItemInvoker), this, mi);
                // The bottom backup holds every live and backed-up item, so each item is hooked
                // once.
                FilterBackupList bottom = null;
                foreach (var filter in filterStack)
                {
                    bottom = filter;
                }

                foreach (T item in (bottom != null) ? bottom.List : List)
                {
                    invoker(item);
                }
            }
            else
            {
                Trace.TraceError("Methode HookPropertyChanged nicht gefunden. Deserialisierung von {0} nicht vollständig!", GetType());
            }
        }
    }

}
