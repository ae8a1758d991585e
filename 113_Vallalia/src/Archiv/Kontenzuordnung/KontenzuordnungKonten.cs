/*
 * Holds accounts in a Hashtable keyed by account number, so there is at most one account per
 * number. The collection subscribes to each stored account's change event and re-raises it as
 * KontoChanged with the original sender. Its own Add and Remove raise KontoChanged with the
 * collection as sender, so a listener can use the sender to tell a membership change from a change
 * inside an account. Whenever an account leaves the table, through replacement or removal, its
 * subscription is removed first, so a departed account stops forwarding.
 */
using System;
using System.Collections.Generic;
using System.Collections;

namespace Vallalia.Archiv.Kontenzuordnung
{
    [Serializable]
    public class KontenzuordnungKonten : IEnumerable, IEquatable<KontenzuordnungKonten>
    {
        private Hashtable table;

        [field: NonSerialized]
        internal event KontenzuordnungChangedEventHandler KontoChanged;

        internal KontenzuordnungKonten()
        {
            table = new Hashtable();
        }

        public void Add(KontenzuordnungKonto konto)
        {
            if (konto==null)
            {
                throw (new ArgumentException("KontenzuordnungKonten.Add: konto darf nicht NULL sein!", "konto"));
            }
            // The stored instance is unsubscribed before it is dropped. If the same instance is
            // added again, it is unsubscribed and then subscribed again, so it never holds two
            // subscriptions.
            if (table.ContainsKey(konto.Kontonummer))
            {
                (table[konto.Kontonummer] as KontenzuordnungKonto).KontenzuordnungKontoChanged -= new KontenzuordnungChangedEventHandler(konto_KontenzuordnungKontoChanged);
                table.Remove(konto.Kontonummer);
            }

            table.Add(konto.Kontonummer, konto);
            // Subscribes after storing, so changes inside the account reach KontoChanged until it
            // is replaced or removed.
            konto.KontenzuordnungKontoChanged += new KontenzuordnungChangedEventHandler(konto_KontenzuordnungKontoChanged);

            this.OnKontenzuordnungKontoChanged(System.EventArgs.Empty);
        }

        public void Remove(KontenzuordnungKonto konto)
        {
            if (konto == null)
            {
                throw (new ArgumentException("KontenzuordnungKonten.Remove: konto darf nicht NULL sein!", "konto"));
            }

            // Removes whatever account is stored under this number, even if it is a different
            // instance from the argument.
            this.Remove(konto.Kontonummer);
        }

        [CLSCompliant(false)]
        public void Remove(UInt64 kontoNummer)
        {
            // An unknown number is ignored and raises no event.
            if (table.ContainsKey(kontoNummer))
            {
                (table[kontoNummer] as KontenzuordnungKonto).KontenzuordnungKontoChanged -= new KontenzuordnungChangedEventHandler(konto_KontenzuordnungKontoChanged);
                table.Remove(kontoNummer);
                this.OnKontenzuordnungKontoChanged(System.EventArgs.Empty);
            }
        }

        [CLSCompliant(false)]
        public KontenzuordnungKonto GetKonto(UInt64 kontoNummer)
        {
            // Returns null for an unknown number, because the Hashtable indexer returns null for a
            // missing key; ExistKonto can be used to check first.
            return ((KontenzuordnungKonto)table[kontoNummer]);
        }

        [CLSCompliant(false)]
        public bool ExistKonto(UInt64 kontoNummer)
        {
            return (table.ContainsKey(kontoNummer));
        }

        public int Count
        {
            get
            {
                return (table.Count);
            }
        }
        #region events

        /// <summary>
        /// Raises KontoChanged with the collection itself as sender; Add and Remove use this path.
        /// </summary>
        protected void OnKontenzuordnungKontoChanged(EventArgs e)
        {
            this.OnKontenzuordnungKontoChanged(this, e);
        }

        private void OnKontenzuordnungKontoChanged(object sender, EventArgs e)
        {
            if (KontoChanged != null)
            {
                KontoChanged(sender, e);
            }
        }

        /// <summary>
        /// Forwards an account's change with that account's sender unchanged, rather than the
        /// collection.
        /// </summary>
        private void konto_KontenzuordnungKontoChanged(object sender, EventArgs e)
        {
            this.OnKontenzuordnungKontoChanged(sender, e);
        }
        #endregion

        public override bool Equals(object obj)
        {
            return (Equals(obj as KontenzuordnungKonten));
        }

        /// <summary>
        /// Uses the same order-independent, wrapping key sum as KontenzuordnungBuchungen, with the
        /// account numbers as keys.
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
        public System.Collections.IEnumerator GetEnumerator()
        {
            return (table.Values.GetEnumerator());
        }

        #endregion

        #region interface IEquatable<KontenzuordnungKonten>
        /// <summary>
        /// Matches accounts by number and compares each pair with KontenzuordnungKonto.Equals, so
        /// number, share and posting list must all agree.
        /// </summary>
        public bool Equals(KontenzuordnungKonten other)
        {
            if (other == null)
            {
                return (false);
            }

            if (this.table.Count != other.table.Count)
            {
                return (false);
            }

            foreach (KontenzuordnungKonto b in this.table.Values)
            {
                KontenzuordnungKonto o = other.table[b.Kontonummer] as KontenzuordnungKonto;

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
