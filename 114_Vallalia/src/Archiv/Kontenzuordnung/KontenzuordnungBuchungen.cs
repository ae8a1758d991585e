/*
 * Keeps the postings of an assignment in a hashtable keyed by each posting's GetKey text, so at
 * most one posting per period, kind and number is held. Add, Remove and Clear raise
 * KontenzuordnungBuchungChanged for subscribers inside the assembly. Enumeration yields the stored
 * postings in hashtable order.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Vallalia.Archiv.Kontenzuordnung
{
    #region Serializable KontenzuordnungBuchungen

    /// <summary>
    /// Liste der Buchungen für eine Kontenzuordnung
    /// </summary>
    [Serializable]
    public class KontenzuordnungBuchungen : IEnumerable, IEquatable<KontenzuordnungBuchungen>
    {
        /// <summary>
        /// KontenzuordnungChangedEventHandler occurs when properties are changed.
        /// </summary>
        [field: NonSerialized]
        internal event KontenzuordnungChangedEventHandler KontenzuordnungBuchungChanged;

        /// <summary>
        /// KontenzuordnungCollection
        /// </summary>
        internal KontenzuordnungBuchungen()
        {
            table = new Hashtable();
        }

        #region IKontenzuordnung Members

        #region AEnumerable Members

        public void Add(KontenzuordnungBuchung buchung)
        {
            if (buchung != null)
            {
                // A posting with the same key replaces the stored one instead of being added
                // twice. The event fires on every accepted Add, even when the new posting equals
                // the old one.
                if (table.ContainsKey(buchung.GetKey()))
                {
                    table.Remove(buchung.GetKey());
                }
                table.Add(buchung.GetKey(), buchung);
                OnKontenzuordnungBuchungChanged(System.EventArgs.Empty);
            }
            else
            {
                // Null input throws; Remove follows the same rule.
                throw new ArgumentException("KontenzuordnungBuchungen.Add:buchung darf nicht NULL sein!","buchung");
            }
        }

        public void Remove(KontenzuordnungBuchung buchung)
        {
            if (buchung != null)
            {
                // Removing a posting that is not stored does nothing and raises no event.
                if (table.ContainsKey(buchung.GetKey()))
                {
                    table.Remove(buchung.GetKey());
                    OnKontenzuordnungBuchungChanged(System.EventArgs.Empty);
                }
            }
            else
            {
                throw new ArgumentException("KontenzuordnungBuchung.Remove:buchung darf nicht NULL sein!", "buchung");
            }
        }

        public Int32 Count
        {
            get
            {
                return table.Count;
            }
        }

        internal void Clear()
        {
            table.Clear();
            // The event fires even if the table was already empty.
            OnKontenzuordnungBuchungChanged(System.EventArgs.Empty);
        }
        #endregion

        #region EventHandler
        protected void OnKontenzuordnungBuchungChanged(EventArgs e)
        {
            if (KontenzuordnungBuchungChanged != null)
            {
                KontenzuordnungBuchungChanged(this, e);
            }
        }
        #endregion

        #endregion

        #region IEnumerable Members
        public IEnumerator GetEnumerator()
        {
            // The values come in whatever order the hashtable yields, not in insertion order.
            return table.Values.GetEnumerator();
        }
        #endregion

        #region IEquatable<KontenzuordnungBuchungen> Members

        public bool Equals(KontenzuordnungBuchungen other)
        {
            if (other == null) return false;

            // Equal counts plus one key lookup per entry are enough, because keys are unique
            // within each table. A key the other table lacks makes the indexer return null, which
            // ends the comparison with false.
            if (table.Count != other.table.Count) return false;
            foreach (KontenzuordnungBuchung buchung in table.Values)
            {
                KontenzuordnungBuchung otherValue = other.table[buchung.GetKey()] as KontenzuordnungBuchung;
                if (otherValue == null) return false;

                if (!buchung.Equals(otherValue)) return false;
            }

            return true;
        }

        #endregion

        #region Object Members

        public override bool Equals(object obj)
        {
            return Equals(obj as KontenzuordnungBuchungen);
        }
        public override int GetHashCode()
        {
            // Summing the key hashes makes the result independent of order, so two tables with the
            // same keys get the same hash however they were filled. Overflow wraps silently inside
            // unchecked.
            int hash = table.Count;
            foreach (object key in table.Keys)
            {
                unchecked { hash += key.GetHashCode(); }
            }
            return hash;
        }

        #endregion

        #region Daten

        private System.Collections.Hashtable table;

        #endregion Daten

    }

    #endregion

}
