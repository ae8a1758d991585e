namespace Vallalia.Stamm {
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;

    using Vallalia.ComponentModel;
    
    /// <summary>
    /// Stellt eine Liste von <see cref="Adresse"/>-Objekten bereit, die die Suche nach einem bestimmten <see cref="Adresse.Adresscode"/>
    /// zulässt.
    /// </summary>
    /// <typeparam name="T"><see cref="Adresse"/></typeparam>
    [Serializable]
    public class AdressenList<T> : BindingListView<T> where T : Adresse {
        /// <summary>
        /// Both indexes are built lazily on the first lookup and dropped on every change to the
        /// list. NonSerialized leaves them null after deserialization, so they are rebuilt on the
        /// next lookup.
        /// </summary>
        [NonSerialized]
        private Dictionary<string, T> acDict;
        [NonSerialized]
        private Dictionary<uint, T> nrDict;

        public AdressenList() : base(true) {}

        public AdressenList(int capacity) : base(capacity, true) {}

        public AdressenList(List<T> list) : base(list, true) {}

        public bool Contains(string adresscode) {
            if (this.acDict == null) {
                BuildAdresscodeDict();
            }
            // A null code throws ArgumentNullException from the dictionary.
            return this.acDict.ContainsKey(adresscode);
        }

        /// <summary>
        /// Versucht eine Adresse mit einem bestimmten Adresscode aus der Liste zu ermitteln.
        /// </summary>
        /// <param name="adresscode">Der zu suchende Adresscode.</param>
        /// <param name="adresse">Nach Rückkehr aus der Methode beinhaltet diese Parameter die gesuchte <see cref="Adresse"/>
        /// oder <see langword="null"/> wenn ein Fehler auftritt.</param>
        /// <returns><see langword="true"/> wenn eine Adresse gefunden wurde, ansonsten <see langword="false"/>.</returns>
        public bool TryGetAdresse(string adresscode, out T adresse) {
            if (this.acDict == null) {
                BuildAdresscodeDict();
            }
            return this.acDict.TryGetValue(adresscode, out adresse);
        }

        /// <summary>
        /// Versucht eine Adresse mit einer bestimmten Kundennummer aus der Liste zu ermitteln.
        /// </summary>
        /// <param name="kdNummer">Die zu suchende Kundennummer.</param>
        /// <param name="adresse">Nach Rückkehr aus der Methode beinhaltet diese Parameter die gesuchte <see cref="Adresse"/>
        /// oder <see langword="null"/> wenn ein Fehler auftritt.</param>
        /// <returns><see langword="true"/> wenn eine Adresse gefunden wurde, ansonsten <see langword="false"/>.</returns>
        public bool TryGetAdresse(int kdNummer, out T adresse) {
            if (this.nrDict == null) {
                BuildKdNrDict();
            }
            // A negative number wraps around in the cast. Example: -1 becomes 4294967295.
            return this.nrDict.TryGetValue((uint)kdNummer, out adresse);
        }

        /// <summary>
        /// Fügt mehrere Objekte am Ende der Liste hinzu.
        /// </summary>
        public override void AddRange(IEnumerable<T> collection) {
            // Each mutating override drops both indexes before calling base, so the next lookup
            // rebuilds them from the current items.
            this.acDict = null;
            this.nrDict = null;
            base.AddRange(collection);
        }

        public override void CancelNew(int itemIndex) {
            this.acDict = null;
            this.nrDict = null;
            base.CancelNew(itemIndex);
        }

        public override void EndNew(int itemIndex) {
            this.acDict = null;
            this.nrDict = null;
            base.EndNew(itemIndex);
        }

        public override void ApplyCustomFilter(ICustomFilter filter) {
            this.acDict = null;
            this.nrDict = null;
            base.ApplyCustomFilter(filter);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        protected override object AddNewCore() {
            this.acDict = null;
            this.nrDict = null;
            return base.AddNewCore();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        protected override void ClearItems() {
            this.acDict = null;
            this.nrDict = null;
            base.ClearItems();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        protected override void InsertItem(int index, T item) {
            this.acDict = null;
            this.nrDict = null;
            base.InsertItem(index, item);
        }

        protected override void SetItem(int index, T item) {
            this.acDict = null;
            this.nrDict = null;
            base.SetItem(index, item);
        }

        protected override void RemoveItem(int index) {
            this.acDict = null;
            this.nrDict = null;
            base.RemoveItem(index);
        }

        protected override void ApplyFilter(string filter) {
            this.acDict = null;
            this.nrDict = null;
            base.ApplyFilter(filter);
        }

        private void BuildAdresscodeDict() {
            // The index ignores case and skips addresses without a code. Where two items share a
            // code, the later item wins.
            this.acDict = new Dictionary<string, T>(((Collection<T>)this).Count, StringComparer.OrdinalIgnoreCase);
            foreach (T adresse in (Collection<T>)this) {
                if (!string.IsNullOrEmpty(adresse.Adresscode)) {
                    this.acDict[adresse.Adresscode] = adresse;
                }
            }
        }

        /// <summary>
        /// Erstellt einen internen Index der Kundennummern der Adressen.
        /// </summary>
        /// <exception cref="InvalidOperationException">Es ist mehrmals die selbe <see cref="Adresse.KdNummer"/>
        /// vergeben.</exception>
        public void BuildKdNrDict() {
            // KdNummer 0 means no number and is skipped. Because this method is public, it can
            // also be called on its own to check that numbers are unique.
            this.nrDict = new Dictionary<uint, T>(((Collection<T>)this).Count);
            foreach (T adresse in (Collection<T>)this) {
                if (adresse.KdNummer != 0) {
                    T existing;
                    if (this.nrDict.TryGetValue(adresse.KdNummer, out existing)) {
                        this.nrDict = null;
                        throw new InvalidOperationException(string.Format("Die Kundennummer {0} ist mehrmals vergeben: Adresscode {1} und Adresscode {2}", adresse.KdNummer, adresse.Adresscode, existing.Adresscode));
                    }
                    this.nrDict.Add(adresse.KdNummer, adresse);
                }
            }
        }
    }
}
