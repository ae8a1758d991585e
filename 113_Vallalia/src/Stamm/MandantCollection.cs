/*
 * Keeps clients in a list for order and index access, and in a dictionary keyed by Nummer for
 * lookup. The collection serves as an IList<T>, an IList and an IDictionary<uint, T> at once. Each
 * mutating member updates both stores. Adding or inserting goes through CheckItem, which rejects
 * null and numbers already present. The dictionary key is the Nummer an item had when it was
 * stored.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Vallalia.Stamm
{
    [Serializable, System.Diagnostics.DebuggerDisplay("{Count}")]
    public class MandantCollection<T> : IList<T>, IList, IDictionary<uint, T> where T : MandantBase, new()
    {
        private readonly List<T> list;
        private readonly Dictionary<uint, T> dict;

        public MandantCollection()
            : this(0)
        {
        }

        public MandantCollection(int capacity)
        {
            list = new List<T>(capacity);
            dict = new Dictionary<uint, T>(capacity);
        }

        /// <summary>
        /// Dictionary.Add throws on a second item with the same Nummer; this constructor does not
        /// call CheckItem.
        /// </summary>
        public MandantCollection(IEnumerable<T> items)
        {
            list = new List<T>(items);
            dict = new Dictionary<uint, T>(list.Count);
            foreach (var item in items)
            {
                dict.Add(item.Nummer, item);
            }
        }


        #region IList<T> members and methods

        public void Add(T mandant)
        {
            // Checked before either store changes, so a rejected item leaves both unchanged.
            CheckItem(mandant);
            list.Add(mandant);
            dict[mandant.Nummer] = mandant;
        }

        public void Clear()
        {
            list.Clear();
            dict.Clear();
        }

        [CLSCompliant(false)]
        public bool Contains(uint nummer)
        {
            return dict.ContainsKey(nummer);
        }

        public int Count => list.Count;

        public bool Remove(T item)
        {
            bool result = list.Remove(item);
            // The dictionary entry is removed only if the list held the item; the null check
            // prevents reading Nummer from null.
            if (result && item != null)
            {
                dict.Remove(item.Nummer);
            }
            return result;
        }

        [CLSCompliant(false)]
        public bool Remove(uint nummer)
        {
            if (dict.TryGetValue(nummer, out T item))
            {
                list.Remove(item);
                dict.Remove(nummer);
                return true;
            }
            return false;
        }

        [CLSCompliant(false)]
        public T GetMandant(uint nummer)
        {
            if (this.TryGetValue(nummer, out T m))
            {
                return m;
            }
            return null;
        }

        [CLSCompliant(false)]
        public bool TryGetValue(uint nummer, out T mandant)
        {
            return dict.TryGetValue(nummer, out mandant);
        }

        public List<T> FindAll(Predicate<T> match)
        {
            return list.FindAll(match);
        }

        int IList<T>.IndexOf(T item)
        {
            return list.IndexOf(item);
        }

        void IList<T>.Insert(int index, T item)
        {
            CheckItem(item);
            list.Insert(index, item);
            dict[item.Nummer] = item;
        }

        void IList<T>.RemoveAt(int index)
        {
            // Reads the item before removing it, because its Nummer is needed to drop the
            // dictionary entry.
            var item = list[index];
            list.RemoveAt(index);
            dict.Remove(item.Nummer);
        }

        T IList<T>.this[int index] {
            get => list[index];

            // Swapping in a different object also moves the dictionary entry. A new number that
            // already belongs to another client is rejected.
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException(nameof(value));
                }
                var oldValue = list[index];

                // Assigning the same object is a no-op. A different object with the same number
                // passes the check: its old entry is removed and then re-added for the new object.
                if (!ReferenceEquals(oldValue, value))
                {
                    if (value.Nummer != oldValue.Nummer && dict.ContainsKey(value.Nummer))
                    {
                        throw new ArgumentException($"Ein Mandant mit der Nummer {value.Nummer} befindet sich bereits in der Auflistung.");
                    }
                    list[index] = value;
                    dict.Remove(oldValue.Nummer);
                    dict[value.Nummer] = value;
                }
            }
        }
        #endregion

        #region ICollection<T> members and methods
        /// <summary>
        /// Matches by number, not by identity, so a different object with the same Nummer counts as
        /// contained.
        /// </summary>
        bool ICollection<T>.Contains(T item)
        {
            if (item == null)
            {
                return false;
            }
            return dict.ContainsKey(item.Nummer);
        }

        void ICollection<T>.CopyTo(T[] array, int arrayIndex)
        {
            list.CopyTo(array, arrayIndex);
        }

        bool ICollection<T>.IsReadOnly => false;

        #endregion

        #region IEnumerable<T> members and methods
        public IEnumerator<T> GetEnumerator()
        {
            return list.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        #endregion

        #region IList members and methods
        int IList.Add(object value)
        {
            this.CheckType(value);
            Add(value as T);
            // The item was appended at the end, so Count - 1 is its index.
            return Count - 1;
        }

        void IList.Clear()
        {
            Clear();
        }

        bool IList.Contains(object value)
        {
            // A value that is not a T becomes null here, and the Contains it calls then returns
            // false.
            return ((IList<T>)this).Contains(value as T);
        }

        int IList.IndexOf(object value)
        {
            return ((IList)list).IndexOf(value);
        }

        void IList.Insert(int index, object value)
        {
            this.CheckType(value);
            ((IList<T>)this).Insert(index, value as T);
        }

        bool IList.IsFixedSize => false;

        bool IList.IsReadOnly => false;

        void IList.Remove(object value)
        {
            // A value that is not a T becomes null; Remove(null) finds nothing in the list and
            // returns false.
            Remove(value as T);
        }

        void IList.RemoveAt(int index)
        {
            ((IList<T>)this).RemoveAt(index);
        }

        object IList.this[int index] {
            get => ((IList<T>)this)[index];

            // A value that is not a T becomes null and is rejected with ArgumentNullException, not
            // with a type error.
            set => ((IList<T>)this)[index] = value as T;
        }
        #endregion

        #region ICollection members
        void ICollection.CopyTo(Array array, int index)
        {
            ((ICollection)list).CopyTo(array, index);
        }

        bool ICollection.IsSynchronized => false;

        object ICollection.SyncRoot => null;
        #endregion

        #region IDictionary<uint, T> members and methods
        void IDictionary<uint, T>.Add(uint key, T value)
        {
            // The key is ignored: the value is filed under its own Nummer, so Add(3, x) with
            // x.Nummer 8 stores x under 8.
            Add(value);
        }

        bool IDictionary<uint, T>.ContainsKey(uint key)
        {
            return dict.ContainsKey(key);
        }

        ICollection<uint> IDictionary<uint, T>.Keys => dict.Keys;

        ICollection<T> IDictionary<uint, T>.Values => dict.Values;

        T IDictionary<uint, T>.this[uint key] {
            get => dict[key];

            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException(nameof(value));
                }
                // Example: key 3 and a value with Nummer 8. This throws if another client already
                // holds 8. Otherwise the client under 3 is removed and the value is appended under
                // 8, so it moves to the end of the list.
                if (value.Nummer != key && dict.ContainsKey(value.Nummer))
                {
                    throw new ArgumentException($"Ein Mandant mit der Nummer {value.Nummer} befindet sich bereits in der Auflistung.");
                }
                if (dict.TryGetValue(key, out T old))
                {
                    Remove(old);
                }
                Add(value);
            }
        }
        #endregion

        #region ICollection<KeyValuePair<uint, T>> members and methods
        void ICollection<KeyValuePair<uint, T>>.Add(KeyValuePair<uint, T> item)
        {
            // The pair's key is ignored, as in the dictionary Add above.
            Add(item.Value);
        }

        bool ICollection<KeyValuePair<uint, T>>.Contains(KeyValuePair<uint, T> item)
        {
            // Delegates to the dictionary's own pair lookup, which needs both the key and the
            // stored value to match.
            return ((ICollection<KeyValuePair<uint, T>>)dict).Contains(item);
        }

        void ICollection<KeyValuePair<uint, T>>.CopyTo(KeyValuePair<uint, T>[] array, int arrayIndex)
        {
            ((ICollection<KeyValuePair<uint, T>>)dict).CopyTo(array, arrayIndex);
        }

        bool ICollection<KeyValuePair<uint, T>>.Remove(KeyValuePair<uint, T> item)
        {
            // Only the value is used; the pair's key is not compared.
            return Remove(item.Value);
        }

        bool ICollection<KeyValuePair<uint, T>>.IsReadOnly => false;
        #endregion

        #region IEnumerable<KeyValuePair<uint, T>> members and methods
        IEnumerator<KeyValuePair<uint, T>> IEnumerable<KeyValuePair<uint, T>>.GetEnumerator()
        {
            // Enumerates in dictionary order, which can differ from the list order used by the
            // other enumerator.
            return dict.GetEnumerator();
        }
        #endregion

        private void CheckType(object value)
        {
            if (!(value is T))
            {
                throw new ArgumentException($"Dieser Auflistung können nur Elemente vom Typ {typeof(T)} hinzugefügt werden.");
            }
        }

        private void CheckItem(T item)
        {
            if (item == null)
            {
                throw new ArgumentNullException(nameof(item));
            }
            if (dict.ContainsKey(item.Nummer))
            {
                throw new ArgumentException($"Ein Mandant mit der Nummer {item.Nummer} befindet sich bereits in der Auflistung.");
            }
        }
    }
}
