/*
 * Collection of weak entries that exposes only the items still alive. Entries whose Target reads
 * null count as dead; enumerating UnsafeLiveList yields the live items and compacts the backing
 * list in place, disposing dead entries. LiveList, LiveCount, CopyTo and Purge run that
 * enumeration to completion, while the WithoutPurge members and Contains only read Targets and
 * leave the list unchanged.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Vallalia.Common.OsTools.Annotations;

namespace Vallalia.Common.OsTools.Collections
{
    public sealed class WeakCollection<T> : IWeakCollection<T> where T : class
    {
        private readonly List<WeakReference<T>> _list;

        public WeakCollection()
        {
            _list = new List<WeakReference<T>>();
        }

        /// <summary>
        /// Copying into a list forces the compacting iterator to finish, so callers get a stable
        /// snapshot and the purge is completed.
        /// </summary>
        public IEnumerable<T> LiveList
        {
            get
            {
                var l = new List<T>(_list.Count);
                l.AddRange(UnsafeLiveList);
                return l;
            }
        }

        public IEnumerable<T> CompleteList => _list.Select(x => x.Target);

        public IEnumerable<T> LiveListWithoutPurge => CompleteList.Where(x => x != null);

        public int CompleteCount => _list.Count;
        public int DeadCount => CompleteList.Count(x => x == null);
        public int LiveCount => UnsafeLiveList.Count();
        public int LiveCountWithoutPurge => CompleteList.Count(x => x != null);
        int ICollection<T>.Count => LiveCount;
        bool ICollection<T>.IsReadOnly => false;

        /// <summary>
        /// Compacts in one pass with separate read and write positions; the trailing RemoveRange
        /// only runs if enumeration reaches the end. Example: a, dead, b moves b to index 1,
        /// disposes the dead entry and trims the list to a, b.
        /// </summary>
        private IEnumerable<T> UnsafeLiveList
        {
            get
            {
                var writeIndex = 0;
                var readIndex = 0;
                while (readIndex != _list.Count)
                {
                    var entry = _list[readIndex];
                    var item = entry.Target;
                    if (item != null)
                    {
                        yield return item;
                        if (readIndex != writeIndex)
                        {
                            _list[writeIndex] = _list[readIndex];
                        }
                        ++writeIndex;
                    }
                    else
                    {
                        entry.Dispose();
                    }
                    ++readIndex;
                }
                _list.RemoveRange(writeIndex, _list.Count - writeIndex);
            }
        }

        public void Add(T item)
        {
            _list.Add(new WeakReference<T>(item));
        }

        public bool Remove(T item)
        {
            for (var i = 0; i != _list.Count; i++)
            {
                WeakReference<T> weakReference = _list[i];
                // The class constraint makes this a reference comparison, and only the first
                // matching entry is removed.
                if (weakReference.Target != item)
                    continue;
                _list.RemoveAt(i);
                weakReference.Dispose();
                return true;
            }
            return false;
        }

        public void Purge()
        {
            if (UnsafeLiveList== null) return;
            // Pulls the enumerator until MoveNext returns false; the loop body is empty because
            // only the compaction side effect matters.
            using (var dingens = UnsafeLiveList.GetEnumerator())
            {
                do
                {   // nix
                } while (dingens.MoveNext());
            }
        }


        public void Dispose()
        {
            Clear();
        }

        public void Clear()
        {
            foreach (WeakReference<T> weakReference in _list)
                weakReference.Dispose();
            _list.Clear();
        }

        bool ICollection<T>.Contains(T item)
        {
            // Uses default equality over the current Targets without compacting.
            return LiveListWithoutPurge.Contains(item);
        }

        void ICollection<T>.CopyTo(T[] array, int arrayIndex)
        {
            var l = new List<T>(_list.Count);
            l.AddRange(UnsafeLiveList);
            l.CopyTo(array, arrayIndex);
        }
        IEnumerator<T> IEnumerable<T>.GetEnumerator()
        {
            return LiveList.GetEnumerator();
        }
        IEnumerator IEnumerable.GetEnumerator()
        {
            return ((IEnumerable<T>)this).GetEnumerator();
        }
    }
}
