/*
 * A bindable list of date-ranged assignments, each wrapping a T, that can be read either as the
 * assignments or as the wrapped T values. Lookups by reference date return the first entry whose
 * range contains the date, preferring entries not marked deleted. Bulk removal of expired entries
 * goes straight to the inner list and is announced with a single Reset notification. BeginInit and
 * EndInit switch change notifications off and on around bulk initialization.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using Vallalia.Text;
using System.Security.Cryptography;
using Vallalia.ComponentModel;

namespace Vallalia {
    [Serializable]
    [TypeConverter("Vallalia.ComponentModel.StichtagZuordnungCollectionConverter, DrariRia.Design, Version=1.0.0.0, Culture=neutral, PublicKeyToken=3d2226e8d0d9d6a8")]
    [Editor("Vallalia.ComponentModel.Design.StichtagZuordnungEditor, DrariRia.Design, Version=1.0.0.0, Culture=neutral, PublicKeyToken=3d2226e8d0d9d6a8", typeof(System.Drawing.Design.UITypeEditor))]
    [RefreshProperties(RefreshProperties.All)]
    public class StichtagZuordnungCollection<T> : BindingListView<StichtagZuordnung<T>>, System.Collections.Generic.IEnumerable<T>, System.Collections.IEnumerable, IStichtagZuordnungCollection, System.Collections.ICollection, ISupportInitialize where T : BaseObject 
    {
        private readonly bool readOnly;

        public StichtagZuordnungCollection() {
        }

        private StichtagZuordnungCollection(bool isReadOnly)
        {
            readOnly = isReadOnly;
        }

        /// <summary>
        /// Shared instance built through the private constructor with readOnly set, so ReadOnly
        /// reports true whatever the base list says.
        /// </summary>
        public static readonly StichtagZuordnungCollection<T> Empty = new StichtagZuordnungCollection<T>(true);

        public override bool ReadOnly
        {
            get
            {
                return readOnly || base.ReadOnly;
            }
        }

        //for internal use only.
        internal StichtagZuordnungCollection(List<StichtagZuordnung<T>> items) : base(items) { }

        internal void RemoveOutOfDate(DateTime stichtag)
        {
            bool someRemoved = false;
            // RemoveAll on the inner list raises no per-item events, so the flag records whether
            // anything went and a single Reset with index -1 follows only in that case.
            base.List.RemoveAll(zo =>
            {
                bool remOne = !zo.IsGueltig(stichtag);
                if (remOne) someRemoved = true;
                return remOne;
            });
            if (someRemoved)
                OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, -1));
        }

        public StichtagZuordnung<T> GetItemByStichtag(DateTime stichtag)
        {
            return GetItemByStichtag(stichtag, false);
        }

        public StichtagZuordnung<T> GetItemByStichtag(DateTime stichtag, bool includeDeleted)
        {
            // OrderBy is stable and sorts false before true, so non-deleted entries are checked
            // first in list order and the first inclusive range match wins. With includeDeleted, a
            // deleted entry is returned only when no non-deleted one matches; otherwise the result
            // is null.
            foreach (StichtagZuordnung<T> entry in base.List.OrderBy(a => a.Geloescht))
            {
                if (!includeDeleted && entry.Geloescht)
                    continue;
                if (stichtag >= entry.GueltigAb && stichtag <= entry.GueltigBis)
                    return entry;
            }
            return null;
        }

        internal void SortByGueltigkeit()
        {
            // List.Sort is not stable, so entries with equal GueltigAb may change places, and no
            // ListChanged event is raised here.
            base.List.Sort(new Comparison<StichtagZuordnung<T>>((x, y) => DateTime.Compare(x.GueltigAb, y.GueltigAb)));
        }



        #region IEnumerable<T> Members

        System.Collections.Generic.IEnumerator<T> System.Collections.Generic.IEnumerable<T>.GetEnumerator() {
            // Every entry is yielded, deleted ones included, as its Eigenschaft.
            foreach (var item in base.List)
                yield return item.Eigenschaft;
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
          // The cast selects the collection's own enumerator, so non-generic enumeration yields
          // StichtagZuordnung<T> entries, not T.
          return ((System.Collections.ObjectModel.Collection<StichtagZuordnung<T>>) this).GetEnumerator();
        }

        #endregion

        #region IStichtagZuordnungCollection Members

        public int NonDeletedCount
        {
            get
            {
                int itemsCount = 0;
                foreach (IStichtagZuordnung item in List)
                {
                    if (!((IStichtagZuordnung)item).Geloescht)
                        ++itemsCount;
                }
                return itemsCount;
            }
        }

        System.Collections.Generic.IEnumerable<IStichtagZuordnung> IStichtagZuordnungCollection.Zuordnungen {
            get {
                foreach (IStichtagZuordnung item in List)
                    yield return item;
            }
        }

        bool IStichtagZuordnungCollection.Contains(IStichtagZuordnung zuordnung) {
            return ((System.Collections.IList)List).Contains(zuordnung);
        }

        bool IStichtagZuordnungCollection.Remove(IStichtagZuordnung zuordnung) {
            // The as cast turns an entry of another implementation into null before Remove is
            // called.
            return Remove(zuordnung as StichtagZuordnung<T>);
        }

        void IStichtagZuordnungCollection.Add(IStichtagZuordnung item) {
            // A direct cast, so an entry of another implementation throws InvalidCastException.
            Add((StichtagZuordnung<T>)item);
        }

        int IStichtagZuordnungCollection.IndexOf(IStichtagZuordnung item) {
            return IndexOf(item as StichtagZuordnung<T>);
        }

        #endregion

        public void BeginInit() {
            // EndInit only re-enables events and raises no Reset, so changes made in between are
            // never announced.
            RaiseListChangedEvents = false;
        }
        public void EndInit() {
            RaiseListChangedEvents = true;
        }
    }
}
