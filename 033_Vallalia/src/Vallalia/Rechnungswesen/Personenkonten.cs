/*
 * Holds bindable lists of personal accounts, debtors and creditors, with lookups by id, by number
 * and by instance. The lookup dictionaries are built lazily from the list's enumerator on first
 * use. They are discarded by the add, remove, replace, clear, filter and sort overrides and by
 * most item-change notifications, so the next lookup rebuilds them from the current contents.
 * Setting Auswertungsdatum stores the date and pushes it to each account the enumerator yields.
 * Debitor and Kreditor fix their account type and kind in their constructors.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Vallalia.ApplicationServices;
using Vallalia.ComponentModel;
using Vallalia.Framework;

namespace Vallalia.Rechnungswesen
{
    [Serializable]
    public class Debitoren : Personenkonten<Debitor>
    {
        public Debitoren() { }
    }

    [Serializable]
    public class Kreditoren : Personenkonten<Kreditor>
    {
        public Kreditoren() { }
    }


    /// <summary>
    /// Generic base list for personal accounts of type T, built on BindingListView.
    /// </summary>
    [Serializable]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class Personenkonten<T> : BindingListView<T> where T : Personenkonto
    {
        #region -- Fields --

        private DateTime auswertungsdatum;
        private KontenDates? kontenDate;

            /// <summary>
            /// Lookup caches that are not serialized. After deserialization they are null and are
            /// rebuilt on the next lookup.
            /// </summary>
            [NonSerialized]
            private Dictionary<long, T>? cacheKontenById;
            [NonSerialized]
            private Dictionary<string, T>? cacheKontenByNr;
            [NonSerialized]
            private Dictionary<Konto, object>? cacheKonten;

        #endregion

        #region -- Constructors --

        public Personenkonten()
        { }

        #endregion

        #region -- Properties --

        public DateTime Auswertungsdatum
        {
            get { return this.auswertungsdatum; }
            // Writes the date to each account the enumerator currently yields; accounts added
            // later do not receive it from this setter.
            set
            {
                this.auswertungsdatum = value;

                using (IEnumerator<T> enumerator = this.GetEnumerator())
                {
                    while (enumerator.MoveNext())
                    {
                        enumerator.Current.Auswertungsdatum = value;
                    }
                }
            }
        }

        /// <summary>
        /// Created on first access and kept afterwards.
        /// </summary>
        public KontenDates KontenDate
        {
            get { return this.kontenDate ?? (this.kontenDate = new KontenDates()); }
        }

        #endregion

        #region -- Public Methods --

        /// <summary>
        /// Gibt für die angegebene Kontennummer (Unique Index) das zugehörige Personenkonto aus.
        /// </summary>
        /// <param name="indexNr">Kontonummer (Unique Index).</param>
        /// <returns>Personenkonto.</returns>
        public T FindKontoByIdxNr(string indexNr)
        {
            // Returns default(T) when the number is unknown. A null number makes the dictionary
            // lookup throw ArgumentNullException.
            this.CheckSetCacheIdNrKto();
            this.cacheKontenByNr.TryGetValue(indexNr, out T res);
            return res;
        }

        /// <summary>
        /// Gibt für die angegebene Konto-Id das zugehörige Personenkonto aus.
        /// </summary>
        /// <param name="kontoId">Konto-Id.</param>
        /// <returns>Personenkonto.</returns>
        public T FindKontoById(long kontoId)
        {
            // Accounts with Id 0 are not in the id cache, so they can be found only by number.
            this.CheckSetCacheIdNrKto();
            this.cacheKontenById.TryGetValue(kontoId, out T res);
            return res;
        }

        /// <summary>
        /// Gibt für die angegebenen Konten-Ids die Kontendaten aus.
        /// </summary>
        /// <param name="kontenIds">IDs der Konten.</param>
        /// <returns>Konten.</returns>
        public Dictionary<long, T> FindKontenById(IEnumerable<long> kontenIds)
        {
            // Unknown ids are skipped and repeated ids are added once, so the result may hold
            // fewer entries than the input. An empty input gives an empty dictionary.
            this.CheckSetCacheIdNrKto();

            var res = new Dictionary<long, T>();

            foreach (long id in kontenIds)
            {
                if (this.cacheKontenById.TryGetValue(id, out T kto) && !res.ContainsKey(id))
                {
                    res.Add(id, kto);
                }
            }

            return res;
        }

        /// <summary>
        /// Schnellere Variante im Vergleich zur Contains-Methode von List{T}.
        /// </summary>
        /// <param name="konto">Das Konto, auf welches getestet werden soll.</param>
        public bool Contains(Konto konto)
        {
            // Uses a dictionary lookup instead of a linear search; matching depends on Konto's
            // equality and hash code.
            CheckSetCacheIdNrKto();
            return cacheKonten.ContainsKey(konto);
        }

        #endregion

        #region -- Events --

        /// <summary>
        /// Single entry point used by all list-changing overrides.
        /// </summary>
        private void ClearCache()
        {
            this.ClearCacheIdNrKto();
        }

        private void ClearCacheIdNrKto()
        {
            this.cacheKontenById = null;
            this.cacheKontenByNr = null;
            this.cacheKonten = null;
        }

        #endregion

        #region -- Helper Methods --

        private void CheckSetCacheIdNrKto()
        {
            // Rebuilds when any one of the three caches is missing, so a partial set of caches is
            // never used.
            if (this.cacheKontenById != null && this.cacheKontenByNr != null && this.cacheKonten != null) return;

            this.cacheKontenById = new Dictionary<long, T>();
            this.cacheKontenByNr = new Dictionary<string, T>();
            this.cacheKonten = new Dictionary<Konto, object>();

            try
            {
            using (IEnumerator<T> enumerator = this.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    T current = enumerator.Current;

                    // Id 0 is skipped. A repeated nonzero Id or a repeated Nummer makes Add throw
                    // ArgumentException.
                    if (current.Id != 0) cacheKontenById.Add(current.Id, current);
                    cacheKontenByNr.Add(current.Nummer, current);
                    cacheKonten.Add(current, null);
                }
            }
            }
            catch
            {
                // Drops the partly filled caches before rethrowing, so the next lookup retries the
                // build instead of using incomplete dictionaries.
                this.ClearCacheIdNrKto();
                throw;
            }
        }

        protected override void OnListChanged(ListChangedEventArgs e)
        {
            // Item changes to the Changed or Auswertungsdatum property (compared
            // case-insensitively) keep the caches. Other item or descriptor changes, and changes
            // reported without a property descriptor, clear them. Other change types pass through
            // here without clearing.
            if (e.PropertyDescriptor == null
                || (!string.Equals(e.PropertyDescriptor.Name, "Changed", StringComparison.OrdinalIgnoreCase)
                    && !string.Equals(e.PropertyDescriptor.Name, "Auswertungsdatum", StringComparison.OrdinalIgnoreCase)))
            {
                if (e.ListChangedType == ListChangedType.ItemChanged || e.ListChangedType == ListChangedType.PropertyDescriptorChanged)
                {
                    this.ClearCache();
                }
            }

            base.OnListChanged(e);
        }

        /// <summary>
        /// Each override below clears the caches before delegating, so a later lookup rebuilds from
        /// the new contents.
        /// </summary>
        protected override object AddNewCore()
        {
            this.ClearCache();

            return base.AddNewCore();
        }

        public override void AddRange(IEnumerable<T> collection)
        {
            ClearCache();
            base.AddRange(collection);
        }

        public override void AddRange(System.Collections.IEnumerable collection)
        {
            ClearCache();
            base.AddRange(collection);
        }

        /// <summary>
        /// Filtering and sorting also clear the caches, because the caches are built from what the
        /// enumerator yields.
        /// </summary>
        public override void ApplyCustomFilter(ICustomFilter filter)
        {
            this.ClearCache();

            base.ApplyCustomFilter(filter);
        }

        protected override void ApplyFilter(string? filter)
        {
            this.ClearCache();

            base.ApplyFilter(filter);
        }

        protected override void ApplySortCore(PropertyDescriptor prop, ListSortDirection direction)
        {
            this.ClearCache();

            base.ApplySortCore(prop, direction);
        }

        public override void CancelNew(int itemIndex)
        {
            this.ClearCache();

            base.CancelNew(itemIndex);
        }

        protected override void ClearItems()
        {
            this.ClearCache();

            base.ClearItems();
        }

        public override void EndNew(int itemIndex)
        {
            this.ClearCache();

            base.EndNew(itemIndex);
        }

        protected override void InsertItem(int index, T item)
        {
            this.ClearCache();

            base.InsertItem(index, item);
        }

        protected override void RemoveItem(int index)
        {
            this.ClearCache();

            base.RemoveItem(index);
        }

        protected override void RemoveSortCore()
        {
            this.ClearCache();

            base.RemoveSortCore();
        }

        protected override void SetItem(int index, T item)
        {
            this.ClearCache();

            base.SetItem(index, item);
        }

        #endregion
    }

    /// <summary>
    /// Sets the debtor type and kind, then resets Changed last so a new instance starts as
    /// unchanged.
    /// </summary>
    [Serializable]
    public class Debitor : Personenkonto
    {
        public Debitor()
        {
            this.Typ = KontenTypen.Debitor;
            this.Kontenart = Kontenarten.Debitor;
            this.Changed = false;
        }
    }

    /// <summary>
    /// Same pattern for creditors: type and kind first, then Changed is reset.
    /// </summary>
    [Serializable]
    public class Kreditor : Personenkonto
    {
        public Kreditor()
        {
            Typ = KontenTypen.Kreditor;
            Kontenart = Kontenarten.Kreditor;
            Changed = false;
        }
    }
}
