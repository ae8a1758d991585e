/*
 * Stores postings in a Hashtable under their GetKey string, so each period, kind and number
 * combination appears at most once. Add, Remove and Clear raise KontenzuordnungBuchungChanged
 * after changing the table, and KontenzuordnungKonto listens to that event. The event field is not
 * serialized, so it holds no handlers after deserialization until something subscribes again.
 * Equality and hash code depend only on the keys and stored postings, not on insertion order.
 */
using System;
using System.Collections.Generic;
using System.Collections;

namespace Vallalia.Archiv.Kontenzuordnung
{
    [Serializable]
    public class KontenzuordnungBuchungen : IEnumerable, IEquatable<KontenzuordnungBuchungen>
    {
        private Hashtable table;

        [field: NonSerialized]
        internal event KontenzuordnungChangedEventHandler KontenzuordnungBuchungChanged;

        internal KontenzuordnungBuchungen()
        {
            table = new Hashtable();
        }

        /// <summary>
        /// A posting with an existing key replaces the stored one, because Hashtable.Add would
        /// throw on a duplicate key. The change event is raised for replacements too, and a null
        /// argument throws ArgumentException.
        /// </summary>
        public void Add(KontenzuordnungBuchung buchung)
        {
            if (buchung != null)
            {
                if (table.ContainsKey(buchung.GetKey()))
                {
                    table.Remove(buchung.GetKey());
                }

                table.Add(buchung.GetKey(), buchung);

                this.OnKontenzuordnungBuchungChanged(EventArgs.Empty);
            }
            else
            {
                throw (new ArgumentException("KontenzuordnungBuchungen.Add:buchung darf nicht NULL sein!", "buchung"));
            }
        }

        /// <summary>
        /// Looks the posting up by key, so any instance with the same three values removes the
        /// stored one. The event is raised only when something was actually removed.
        /// </summary>
        public void Remove(KontenzuordnungBuchung buchung)
        {
            if (buchung != null)
            {
                if (table.ContainsKey(buchung.GetKey()))
                {
                    table.Remove(buchung.GetKey());

                    this.OnKontenzuordnungBuchungChanged(EventArgs.Empty);
                }
            }
            else
            {
                throw (new ArgumentException("KontenzuordnungBuchung.Remove:buchung darf nicht NULL sein!", "buchung"));
            }
        }

        public int Count
        {
            get
            {
                return (table.Count);
            }
        }

        /// <summary>
        /// Raises the change event even when the table was already empty.
        /// </summary>
        internal void Clear()
        {
            table.Clear();

            this.OnKontenzuordnungBuchungChanged(EventArgs.Empty);
        }
        #region events

        protected void OnKontenzuordnungBuchungChanged(EventArgs e)
        {
            if (KontenzuordnungBuchungChanged != null)
            {
                KontenzuordnungBuchungChanged(this, e);
            }
        }
        #endregion

        public override bool Equals(object obj)
        {
            return (Equals(obj as KontenzuordnungBuchungen));
        }

        /// <summary>
        /// Starts from the count and adds each key's hash unchecked, so overflow wraps instead of
        /// throwing. The sum does not depend on order, which matches Equals.
        /// </summary>
        public override int GetHashCode()
        {
            int hash = table.Count;
            foreach (object key in table.Keys)
            {
                unchecked { hash += key.GetHashCode(); }
            }
            return (hash);
        }

        #region interface IEnumerable
        /// <summary>
        /// Yields the stored postings in Hashtable order, which is not insertion order.
        /// </summary>
        public System.Collections.IEnumerator GetEnumerator()
        {
            return (table.Values.GetEnumerator());
        }

        #endregion

        #region interface IEquatable<KontenzuordnungBuchungen>
        public bool Equals(KontenzuordnungBuchungen other)
        {
            if (other == null)
            {
                return (false);
            }

            if (this.table.Count != other.table.Count)
            {
                return (false);
            }

            foreach (KontenzuordnungBuchung b in this.table.Values)
            {
                // The Hashtable indexer returns null for a missing key, so a key absent from the
                // other set gives false rather than an exception.
                KontenzuordnungBuchung o = other.table[b.GetKey()] as KontenzuordnungBuchung;

                if (o == null)
                {
                    return (false);
                }

                if (!b.Equals(o))
                {
                    return (false);
                }
            }
            return (true);
        }
        #endregion
    }
}
