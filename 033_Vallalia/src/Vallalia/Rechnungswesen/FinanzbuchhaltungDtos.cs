/*
 * Holds lightweight copies of ledger accounts (SachkontoSimple) and personal accounts
 * (PersonenkontoSimple), list types that index them for lookup, search parameter and result
 * carriers, and a per-account balance record. CreateSimple copies the needed values out of a full
 * account object. Custom ISerializable code writes only fields that differ from their empty or
 * default value and, on reading, checks which names are present before fetching them. Each list
 * builds its lookup dictionaries lazily on the first Find call and discards them before every
 * change to its contents, filter or sort, so the next lookup rebuilds them from the current items.
 */
using Vallalia.Data;
using System;
using System.Collections.Generic;
using System.Data;
using System.Runtime.Serialization;

namespace Vallalia.Rechnungswesen
{
    /// <summary>
    /// Ledger-account snapshot that carries two numbers: Indexnummer, the account's own number, and
    /// Kontonummer, which CreateSimple resolves for one chart of accounts and which may be empty or
    /// "0". DisplayNummer and ComparableText choose between them.
    /// </summary>
    [Serializable]
    public class SachkontoSimple : ISerializable, IKontoSimple
    {
        /// <summary>
        /// These backing fields are what GetObjectData writes and the serialization constructor
        /// restores, each under a short key. BilanzGuv, BilanzGuv43 and the two dates are
        /// auto-properties and go through their properties instead.
        /// </summary>
        private long id;
        private string indexnummer;
        private string kontonummer;
        private string bezeichnungFibu;
        private string bezeichnungJAB;
        private string bezeichnungFremd;
        private string bezeichnungFremdJAB;
        private Kontenfunktionen funktion;
        private long mandantId;

        public SachkontoSimple()
        {
        }

        public long Id
        {
            get { return id; }
            set { id = value; }
        }

        public string Indexnummer
        {
            get { return indexnummer; }
            set { indexnummer = value; }
        }

        public string Kontonummer
        {
            get { return kontonummer; }
            set { kontonummer = value; }
        }

        public string BezeichnungFibu
        {
            get { return bezeichnungFibu; }
            set { bezeichnungFibu = value; }
        }

        public string BezeichnungJAB
        {
            get { return bezeichnungJAB; }
            set { bezeichnungJAB = value; }
        }

        public string BezeichnungFremd
        {
            get { return bezeichnungFremd; }
            set { bezeichnungFremd = value; }
        }

        public string BezeichnungFremdJAB
        {
            get { return bezeichnungFremdJAB; }
            set { bezeichnungFremdJAB = value; }
        }

        public Kontenfunktionen Funktion
        {
            get { return funktion; }
            set { funktion = value; }
        }

        /// <summary>
        /// Taken from the account's CurrentDaten in CreateSimple and serialized as its int value
        /// under "bilguv".
        /// </summary>
        public Kontenzuordnung BilanzGuv
        {
            get;
            set;
        }

        public Kontenzuordnung BilanzGuv43
        {
            get;
            set;
        }

        public long MandantId
        {
            get { return mandantId; }
            set { mandantId = value; }
        }

        /// <summary>
        /// Both dates are written only when later than NullDate.Value. When absent from the stream
        /// they stay at default(DateTime).
        /// </summary>
        public DateTime BeginnKonto { get; set; }
        public DateTime EndeKonto { get; set; }

        #region IKonto

        /// <summary>
        /// Kontonummer "4711" gives "4711". Null, empty or "0" falls back to the Indexnummer in
        /// parentheses, so Indexnummer "123" gives "(123)". A null Indexnummer gives "()", because
        /// String.Concat treats null as empty.
        /// </summary>
        public string DisplayNummer
        {
            get
            {
                if (!String.IsNullOrEmpty(Kontonummer)
                    && Kontonummer != "0")
                {
                    return Kontonummer;
                }
                return String.Concat("(", Indexnummer, ")");
            }
        }

        /// <summary>
        /// Always Sachkonto. Unlike PersonenkontoSimple, this type stores no type field, and
        /// nothing about it is serialized.
        /// </summary>
        public KontenTypen Typ
        {
            get { return KontenTypen.Sachkonto; }
        }

        /// <summary>
        /// Uses the same test as DisplayNummer, but falls back to BezeichnungFibu instead of the
        /// bracketed Indexnummer. An account without a usable Kontonummer therefore compares by its
        /// name.
        /// </summary>
        public string ComparableText
        {
            get
            {
                if (!String.IsNullOrEmpty(this.Kontonummer)
                    && this.Kontonummer != "0")
                {
                    return this.Kontonummer;
                }
                return this.BezeichnungFibu;
            }
        }
        /// <summary>
        /// These four flags are computed on each read from Funktion, so they change whenever
        /// Funktion is set and need no serialization of their own.
        /// </summary>
        public bool IsStatistikKonto { get => Funktion.IsStatistikKonto(); }
        public bool IsEbVortragKonto { get => Funktion.IsEbVortragKonto(); }
        public bool IsGeldkonto { get => Funktion.IsGeldkonto(); }
        public bool IsSondermeldungKonto { get => Funktion.IsSondermeldungKonto(); }

        #endregion

        /// <summary>
        /// Throws ArgumentNullException when konto or its CurrentDaten is null, so a returned
        /// snapshot always has BilanzGuv values taken from a current data record. The Kontonummer
        /// depends on kontenplanNummer: the same account can show different numbers for different
        /// charts of accounts.
        /// </summary>
        public static SachkontoSimple CreateSimple(Sachkonto konto, long kontenplanNummer)
        {
            if (konto == null)
            {
                throw new ArgumentNullException("konto");
            }

            var current = konto.CurrentDaten;

            if (current == null)
            {
                throw new ArgumentNullException("CurrentDaten");
            }

            // Indexnummer comes from konto.Nummer, while Kontonummer is looked up through
            // GetKontonummer for the given chart of accounts.
            var simpleKonto = new SachkontoSimple()
            {
                Id = konto.Id,
                Kontonummer = konto.GetKontonummer(kontenplanNummer),
                Indexnummer = konto.Nummer,
                BezeichnungFibu = konto.BezeichnungFibu,
                BezeichnungJAB = konto.BezeichnungJAB,
                BezeichnungFremd = konto.BezeichnungFremd,
                BezeichnungFremdJAB = konto.BezeichnungFremdJAB,
                Funktion = konto.Funktion,
                BilanzGuv = current.BilanzGuv,
                BilanzGuv43 = current.BilanzGuv43,
                MandantId = konto.MandantId,
                BeginnKonto = konto.BeginnKonto,
                EndeKonto = konto.EndeKonto
            };
            return simpleKonto;
        }

        #region ISerializable

        /// <summary>
        /// Mirror of GetObjectData. Only "id" and "idxnr" are read unconditionally. Every other
        /// value is fetched only when its name was written, and a missing name leaves the field at
        /// its default.
        /// </summary>
        protected SachkontoSimple(SerializationInfo info, StreamingContext context) : this()
        {
            // These two keys must be present in the stream. SerializationInfo.GetInt64 and
            // GetString throw SerializationException for a name that is missing.
            id = info.GetInt64("id");
            indexnummer = info.GetString("idxnr");
            // Collected once into a set so that each of the following presence checks is a hash
            // lookup rather than a new walk over the stream entries.
            var serializationMembers = new HashSet<string>(GetSerializationMembers(info));

            if (serializationMembers.Contains("ktonr"))
            {
                this.kontonummer = info.GetString("ktonr");
            }
            if (serializationMembers.Contains("bezfibu"))
            {
                this.bezeichnungFibu = info.GetString("bezfibu");
            }
            if (serializationMembers.Contains("bezjab"))
            {
                this.bezeichnungJAB = info.GetString("bezjab");
            }
            if (serializationMembers.Contains("bezfr"))
            {
                this.bezeichnungFremd = info.GetString("bezfr");
            }
            if (serializationMembers.Contains("bezfrjab"))
            {
                this.bezeichnungFremdJAB = info.GetString("bezfrjab");
            }
            if (serializationMembers.Contains("fkt"))
            {
                // Enum values travel as int and are cast back here. Any int is accepted, even one
                // with no named Kontenfunktionen member.
                this.funktion = (Kontenfunktionen)info.GetInt32("fkt");
            }
            if (serializationMembers.Contains("mandid"))
            {
                this.mandantId = info.GetInt64("mandid");
            }
            if (serializationMembers.Contains("bilguv"))
            {
                BilanzGuv = (Kontenzuordnung)info.GetInt32("bilguv");
            }
            if (serializationMembers.Contains("bilguv43"))
            {
                BilanzGuv43 = (Kontenzuordnung)info.GetInt32("bilguv43");
            }
            if (serializationMembers.Contains("beginKto"))
            {
                BeginnKonto = info.GetDateTime("beginKto");
            }
            if (serializationMembers.Contains("endKto"))
            {
                EndeKonto = info.GetDateTime("endKto");
            }
        }

        /// <summary>
        /// Keeps the stream small by omitting values equal to their empty or default form. Example:
        /// Kontonummer "" is not written, so it comes back as null rather than "".
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("id", this.id);
            // Written even when null, because the constructor reads this key without a presence
            // check.
            info.AddValue("idxnr", this.indexnummer);
            if (!String.IsNullOrEmpty(this.kontonummer))
            {
                info.AddValue("ktonr", this.kontonummer);
            }
            if (!String.IsNullOrEmpty(this.bezeichnungFibu))
            {
                info.AddValue("bezfibu", this.bezeichnungFibu);
            }
            if (!String.IsNullOrEmpty(this.bezeichnungJAB))
            {
                info.AddValue("bezjab", this.bezeichnungJAB);
            }
            if (!String.IsNullOrEmpty(this.bezeichnungFremd))
            {
                info.AddValue("bezfr", this.bezeichnungFremd);
            }
            if (!String.IsNullOrEmpty(this.bezeichnungFremdJAB))
            {
                info.AddValue("bezfrjab", this.bezeichnungFremdJAB);
            }
            if (this.funktion != Kontenfunktionen.Undefiniert)
            {
                info.AddValue("fkt", (int)this.funktion);
            }
            // Only positive ids are written. A mandantId of 0 or below comes back as 0 after a
            // round trip.
            if (this.mandantId > 0)
            {
                info.AddValue("mandid", this.mandantId);
            }
            if (this.BilanzGuv != Kontenzuordnung.Undefiniert)
            {
                info.AddValue("bilguv", (int)this.BilanzGuv);
            }
            if (this.BilanzGuv43 != Kontenzuordnung.Undefiniert)
            {
                info.AddValue("bilguv43", (int)this.BilanzGuv43);
            }
            // The comparison is strict, so a date equal to NullDate.Value is omitted and restored
            // as default(DateTime).
            if (BeginnKonto > NullDate.Value)
            {
                info.AddValue("beginKto", BeginnKonto);
            }
            if (EndeKonto > NullDate.Value)
            {
                info.AddValue("endKto", EndeKonto);
            }
        }

        /// <summary>
        /// Walks the SerializationInfo entries and collects their names, so the constructor can
        /// test for a name before calling a Get method that would throw. A null info throws
        /// ArgumentNullException.
        /// </summary>
        private static List<string> GetSerializationMembers(SerializationInfo info)
        {
            if (info == null)
            {
                throw new ArgumentNullException("info");
            }
            var result = new List<string>();
            var enumerator = info.GetEnumerator();
            while (enumerator.MoveNext())
            {
                var currentValue = enumerator.Current;
                result.Add(currentValue.Name);
            }
            return result;
        }
        #endregion
    }

    /// <summary>
    /// Personal-account snapshot with a single Nummer, a stored account type and the id of its
    /// collective account. It serializes with the same omit-if-default scheme as SachkontoSimple,
    /// using its own key names.
    /// </summary>
    [Serializable]
    public class PersonenkontoSimple : ISerializable, IKontoSimple
    {
        private long id;
        private string nummer;
        private string bezeichnungFibu;
        /// <summary>
        /// Stored and serialized, unlike SachkontoSimple.Typ, so the snapshot keeps whatever type
        /// CreateSimple copied from the source account.
        /// </summary>
        private KontenTypen typ;
        private long sammelKontoId;
        private long mandantId;

        public PersonenkontoSimple()
        {
        }

        public long Id
        {
            get { return id; }
            set { id = value; }
        }

        public string Nummer
        {
            get { return nummer; }
            set { nummer = value; }
        }

        public string BezeichnungFibu
        {
            get { return bezeichnungFibu; }
            set { bezeichnungFibu = value; }
        }

        public KontenTypen Typ
        {
            get { return typ; }
            set { typ = value; }
        }

        public long SammelKontoId
        {
            get { return sammelKontoId; }
            set { sammelKontoId = value; }
        }

        public long MandantId
        {
            get { return mandantId; }
            set { mandantId = value; }
        }

        public DateTime BeginnKonto { get; set; }
        public DateTime EndeKonto { get; set; }

        #region IKonto
        /// <summary>
        /// Returns Nummer unchanged, with no fallback, so a null Nummer gives null.
        /// </summary>
        public string DisplayNummer
        {
            get { return this.Nummer; }
        }

        #endregion

        /// <summary>
        /// Only konto is null-checked. CurrentDaten is dereferenced directly for SammelKontoId, so
        /// callers must pass an account whose CurrentDaten is set.
        /// </summary>
        public static PersonenkontoSimple CreateSimple(Personenkonto konto)
        {
            if (konto == null)
            {
                throw new ArgumentNullException("konto");
            }

            var simpleKonto = new PersonenkontoSimple()
            {
                Id = konto.Id,
                Nummer = konto.Nummer,
                BezeichnungFibu = konto.BezeichnungFibu,
                Typ = konto.Typ,
                SammelKontoId = konto.CurrentDaten.SammelKontoId,
                MandantId = konto.MandantId,
                BeginnKonto = konto.BeginnKonto,
                EndeKonto = konto.EndeKonto
            };
            return simpleKonto;
        }

        #region ISerializable

        /// <summary>
        /// "id", "nr" and "typ" are read unconditionally and must be in the stream. The rest is
        /// restored only when present.
        /// </summary>
        protected PersonenkontoSimple(SerializationInfo info, StreamingContext context) : this()
        {
            id = info.GetInt64("id");
            nummer = info.GetString("nr");
            typ = (KontenTypen)info.GetInt32("typ");
            var serializationMembers = new HashSet<string>(GetSerializationMembers(info));

            if (serializationMembers.Contains("samktoid"))
            {
                this.sammelKontoId = info.GetInt64("samktoid");
            }
            if (serializationMembers.Contains("bezfibu"))
            {
                this.bezeichnungFibu = info.GetString("bezfibu");
            }
            if (serializationMembers.Contains("mandid"))
            {
                this.mandantId = info.GetInt64("mandid");
            }
            if (serializationMembers.Contains("beginKto"))
            {
                BeginnKonto = info.GetDateTime("beginKto");
            }
            if (serializationMembers.Contains("endKto"))
            {
                EndeKonto = info.GetDateTime("endKto");
            }
        }

        /// <summary>
        /// "typ" is always written as int, even for a zero value. "samktoid" and "mandid" are
        /// written only when positive, so 0 or a negative id restores as 0.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("id", this.id);
            info.AddValue("nr", this.nummer);
            info.AddValue("typ", (int)this.typ);
            if (this.sammelKontoId > 0)
            {
                info.AddValue("samktoid", this.sammelKontoId);
            }
            if (!String.IsNullOrEmpty(this.bezeichnungFibu))
            {
                info.AddValue("bezfibu", this.bezeichnungFibu);
            }
            if (this.mandantId > 0)
            {
                info.AddValue("mandid", this.mandantId);
            }
            if (BeginnKonto > NullDate.Value)
            {
                info.AddValue("beginKto", BeginnKonto);
            }
            if (EndeKonto > NullDate.Value)
            {
                info.AddValue("endKto", EndeKonto);
            }
        }

        /// <summary>
        /// Same name collection as in SachkontoSimple: it lets the constructor test which optional
        /// keys exist before reading them.
        /// </summary>
        private static List<string> GetSerializationMembers(SerializationInfo info)
        {
            if (info == null)
            {
                throw new ArgumentNullException("info");
            }
            var result = new List<string>();
            var enumerator = info.GetEnumerator();
            while (enumerator.MoveNext())
            {
                var currentValue = enumerator.Current;
                result.Add(currentValue.Name);
            }
            return result;
        }
        #endregion
    }

    /// <summary>
    /// Bindable list of ledger-account snapshots with id, index-number and account-number lookups.
    /// Those lookups are served from dictionaries built on demand and invalidated by every mutating
    /// override below.
    /// </summary>
    [Serializable]
    public class SachkontoSimpleList : Vallalia.ComponentModel.BindingListView<SachkontoSimple>
    {
        /// <summary>
        /// The three caches are NonSerialized, so a deserialized list starts with them null and
        /// CheckSetCache rebuilds them on the first lookup.
        /// </summary>
        [NonSerialized]
        private Dictionary<long, SachkontoSimple> cacheKontenById;

        [NonSerialized]
        private Dictionary<string, SachkontoSimple> cacheKontenByIdxNr;

        [NonSerialized]
        private Dictionary<string, List<SachkontoSimple>> cacheKontenByKtoNr;
        /// <summary>
        /// Not NonSerialized, so the lazily created KontenDates instance travels with the list when
        /// it is serialized.
        /// </summary>
        private KontenDates kontenDate;

        public SachkontoSimpleList()
        {
        }

        /// <summary>
        /// A null sequence is treated as empty. The items are copied into a new List before they
        /// are passed to the base class.
        /// </summary>
        public SachkontoSimpleList(IEnumerable<SachkontoSimple> list)
            : base(new List<SachkontoSimple>(list ?? new SachkontoSimple[0]))
        {
        }

        /// <summary>
        /// Created on first access and then reused, so every caller sees and changes the same
        /// instance.
        /// </summary>
        public KontenDates KontenDate => kontenDate ?? (kontenDate = new KontenDates());

        /// <summary>
        /// Null or empty input returns null without building the caches. Several accounts may share
        /// a Kontonummer; the first one in item order at cache build time is returned. "0" is an
        /// ordinary key here, unlike in DisplayNummer.
        /// </summary>
        public SachkontoSimple FindKontoByKtoNr(string kontonummer)
        {
            if (String.IsNullOrEmpty(kontonummer))
            {
                return null;
            }
            CheckSetCache();
            List<SachkontoSimple> konten;
            if (cacheKontenByKtoNr.TryGetValue(kontonummer, out konten)
                && konten.Count > 0)
            {
                return konten[0];
            }
            return null;
        }

        /// <summary>
        /// The cache is keyed by Indexnummer. A null indexNr makes Dictionary.TryGetValue throw
        /// ArgumentNullException, and an unknown one returns null.
        /// </summary>
        public SachkontoSimple FindKontoByIdxNr(string indexNr)
        {
            CheckSetCache();
            SachkontoSimple result;
            cacheKontenByIdxNr.TryGetValue(indexNr, out result);
            return result;
        }

        /// <summary>
        /// Items with Id 0 are never put in the id cache, so looking up 0 always returns null, even
        /// when such items are in the list.
        /// </summary>
        public SachkontoSimple FindKontoById(long kontoId)
        {
            CheckSetCache();
            SachkontoSimple result;
            cacheKontenById.TryGetValue(kontoId, out result);
            return result;
        }

        /// <summary>
        /// Unknown ids are skipped and repeated ids are added once. Input {5, 5, 9}, where only 5
        /// is cached, gives a single entry for 5. kontenIds must not be null, because foreach would
        /// throw on it.
        /// </summary>
        public Dictionary<long, SachkontoSimple> FindKontenById(IEnumerable<long> kontenIds)
        {
            CheckSetCache();
            var result = new Dictionary<long, SachkontoSimple>();
            foreach (long kontoId in kontenIds)
            {
                SachkontoSimple konto;
                if (cacheKontenById.TryGetValue(kontoId, out konto))
                {
                    if (!result.ContainsKey(kontoId))
                    {
                        result.Add(kontoId, konto);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Dropping all three references together keeps the all-or-nothing check in CheckSetCache
        /// valid.
        /// </summary>
        private void ClearCache()
        {
            cacheKontenById = null;
            cacheKontenByIdxNr = null;
            cacheKontenByKtoNr = null;
        }

        /// <summary>
        /// Builds the caches in one pass over the items. A failure leaves all of them null, so the
        /// next call retries from scratch instead of using a partial index.
        /// </summary>
        private void CheckSetCache()
        {
            // All three are assigned and cleared together. If any one of them is null, all are
            // rebuilt.
            if (cacheKontenById != null
                && cacheKontenByIdxNr != null
                && cacheKontenByKtoNr != null)
            {
                return;
            }
            cacheKontenById = new Dictionary<long, SachkontoSimple>();
            cacheKontenByIdxNr = new Dictionary<string, SachkontoSimple>();
            cacheKontenByKtoNr = new Dictionary<string, List<SachkontoSimple>>();
            try
            {
            // The cast binds the call to Collection<T>.GetEnumerator, so the indexed items are
            // those held by that base collection.
            using (var enumerator = ((System.Collections.ObjectModel.Collection<SachkontoSimple>)this).GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    var konto = enumerator.Current;
                    // A duplicate non-zero Id makes Add throw ArgumentException, which the catch
                    // below turns into cleared caches and a rethrow.
                    if (konto.Id != 0)
                    {
                        cacheKontenById.Add(konto.Id, konto);
                    }
                    // Indexnummer is keyed without a null check: a null Indexnummer throws
                    // ArgumentNullException, and two items sharing an Indexnummer throw
                    // ArgumentException from Add, and the half-built caches are dropped again.
                    cacheKontenByIdxNr.Add(konto.Indexnummer, konto);
                    // Accounts with a null or empty Kontonummer stay out of the number cache and
                    // can only be found by id or index number.
                    if (!String.IsNullOrEmpty(konto.Kontonummer))
                    {
                        List<SachkontoSimple> konten;
                        if (!cacheKontenByKtoNr.TryGetValue(konto.Kontonummer, out konten))
                        {
                            cacheKontenByKtoNr.Add(konto.Kontonummer, konten = new List<SachkontoSimple>());
                        }
                        konten.Add(konto);
                    }
                }
            }
            }
            catch
            {
                // Removes the half-filled dictionaries before rethrowing, keeping the invariant
                // that the caches are either complete or null.
                ClearCache();
                throw;
            }
        }

        #region BindingListView<SachkontoSimple>

        /// <summary>
        /// Only item edits and property-descriptor changes are handled here. Additions, removals,
        /// filters and sorts are already invalidated by the dedicated overrides before the base
        /// class raises its event.
        /// </summary>
        protected override void OnListChanged(System.ComponentModel.ListChangedEventArgs e)
        {
            switch (e.ListChangedType)
            {
                case System.ComponentModel.ListChangedType.ItemChanged:
                case System.ComponentModel.ListChangedType.PropertyDescriptorChanged:
                    ClearCache();
                    break;
            }
            base.OnListChanged(e);
        }

        /// <summary>
        /// Each of these overrides clears the caches before delegating, so any lookup made after
        /// the change rebuilds from the new contents rather than returning removed, replaced or
        /// stale entries.
        /// </summary>
        protected override object AddNewCore()
        {
            ClearCache();
            return base.AddNewCore();
        }

        public override void AddRange(IEnumerable<SachkontoSimple> collection)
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
        /// Filtering and sorting are treated like edits and also force a rebuild on the next
        /// lookup.
        /// </summary>
        public override void ApplyCustomFilter(Vallalia.ComponentModel.BindingListView<SachkontoSimple>.ICustomFilter filter)
        {
            ClearCache();
            base.ApplyCustomFilter(filter);
        }

        protected override void ApplyFilter(string filter)
        {
            ClearCache();
            base.ApplyFilter(filter);
        }

        protected override void ApplySortCore(System.ComponentModel.PropertyDescriptor prop, System.ComponentModel.ListSortDirection direction)
        {
            ClearCache();
            base.ApplySortCore(prop, direction);
        }

        public override void CancelNew(int itemIndex)
        {
            ClearCache();
            base.CancelNew(itemIndex);
        }

        protected override void ClearItems()
        {
            ClearCache();
            base.ClearItems();
        }

        public override void EndNew(int itemIndex)
        {
            ClearCache();
            base.EndNew(itemIndex);
        }

        protected override void InsertItem(int index, SachkontoSimple item)
        {
            ClearCache();
            base.InsertItem(index, item);
        }

        protected override void RemoveItem(int index)
        {
            ClearCache();
            base.RemoveItem(index);
        }

        protected override void RemoveSortCore()
        {
            ClearCache();
            base.RemoveSortCore();
        }

        protected override void SetItem(int index, SachkontoSimple item)
        {
            ClearCache();
            base.SetItem(index, item);
        }
        #endregion
    }

    /// <summary>
    /// Bindable list of personal-account snapshots with the same on-demand, invalidate-on-change
    /// caching as SachkontoSimpleList, but with two caches: one by Id and one by Nummer.
    /// </summary>
    [Serializable]
    public class PersonenkontoSimpleList : Vallalia.ComponentModel.BindingListView<PersonenkontoSimple>
    {
        [NonSerialized]
        private Dictionary<long, PersonenkontoSimple> cacheKontenById;

        /// <summary>
        /// Keyed by PersonenkontoSimple.Nummer. This is the dictionary that FindKontoByIdxNr reads.
        /// </summary>
        [NonSerialized]
        private Dictionary<string, PersonenkontoSimple> cacheKontenByNr;
        private KontenDates kontenDate;

        public PersonenkontoSimpleList()
        {
        }

        public PersonenkontoSimpleList(IEnumerable<PersonenkontoSimple> list)
            : base(new List<PersonenkontoSimple>(list ?? new PersonenkontoSimple[0]))
        {
        }

        public KontenDates KontenDate => kontenDate ?? (kontenDate = new KontenDates());

        /// <summary>
        /// Despite the parameter name, it matches against Nummer. A null argument throws
        /// ArgumentNullException from TryGetValue, and an unknown one returns null.
        /// </summary>
        public PersonenkontoSimple FindKontoByIdxNr(string indexNr)
        {
            CheckSetCache();
            PersonenkontoSimple result;
            cacheKontenByNr.TryGetValue(indexNr, out result);
            return result;
        }

        public PersonenkontoSimple FindKontoById(long kontoId)
        {
            CheckSetCache();
            PersonenkontoSimple result;
            cacheKontenById.TryGetValue(kontoId, out result);
            return result;
        }

        public Dictionary<long, PersonenkontoSimple> FindKontenById(IEnumerable<long> kontenIds)
        {
            CheckSetCache();
            var result = new Dictionary<long, PersonenkontoSimple>();
            foreach (long kontoId in kontenIds)
            {
                PersonenkontoSimple konto;
                if (cacheKontenById.TryGetValue(kontoId, out konto))
                {
                    if (!result.ContainsKey(kontoId))
                    {
                        result.Add(kontoId, konto);
                    }
                }
            }
            return result;
        }

        private void ClearCache()
        {
            cacheKontenById = null;
            cacheKontenByNr = null;
        }

        /// <summary>
        /// Builds both caches in one pass. On any exception both are set back to null and the
        /// exception is rethrown, so the next lookup tries again.
        /// </summary>
        private void CheckSetCache()
        {
            if (cacheKontenById != null
                && cacheKontenByNr != null)
            {
                return;
            }
            cacheKontenById = new Dictionary<long, PersonenkontoSimple>();
            cacheKontenByNr = new Dictionary<string, PersonenkontoSimple>();
            try
            {
            using (var enumerator = ((System.Collections.ObjectModel.Collection<PersonenkontoSimple>)this).GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    var konto = enumerator.Current;
                    if (konto.Id != 0)
                    {
                        cacheKontenById.Add(konto.Id, konto);
                    }
                    // Every item needs a non-null Nummer that is unique in the list. Otherwise Add
                    // throws and the build is abandoned.
                    cacheKontenByNr.Add(konto.Nummer, konto);
                }
            }
            }
            catch
            {
                ClearCache();
                throw;
            }
        }

        #region BindingListView<PersonenkontoSimple>

        /// <summary>
        /// Same invalidation rule as in SachkontoSimpleList: item and descriptor changes clear the
        /// caches before the base class notifies listeners.
        /// </summary>
        protected override void OnListChanged(System.ComponentModel.ListChangedEventArgs e)
        {
            switch (e.ListChangedType)
            {
                case System.ComponentModel.ListChangedType.ItemChanged:
                case System.ComponentModel.ListChangedType.PropertyDescriptorChanged:
                    ClearCache();
                    break;
            }
            base.OnListChanged(e);
        }

        protected override object AddNewCore()
        {
            ClearCache();
            return base.AddNewCore();
        }

        public override void AddRange(IEnumerable<PersonenkontoSimple> collection)
        {
            ClearCache();
            base.AddRange(collection);
        }

        public override void AddRange(System.Collections.IEnumerable collection)
        {
            ClearCache();
            base.AddRange(collection);
        }

        public override void ApplyCustomFilter(Vallalia.ComponentModel.BindingListView<PersonenkontoSimple>.ICustomFilter filter)
        {
            ClearCache();
            base.ApplyCustomFilter(filter);
        }

        protected override void ApplyFilter(string filter)
        {
            ClearCache();
            base.ApplyFilter(filter);
        }

        protected override void ApplySortCore(System.ComponentModel.PropertyDescriptor prop, System.ComponentModel.ListSortDirection direction)
        {
            ClearCache();
            base.ApplySortCore(prop, direction);
        }

        public override void CancelNew(int itemIndex)
        {
            ClearCache();
            base.CancelNew(itemIndex);
        }

        protected override void ClearItems()
        {
            ClearCache();
            base.ClearItems();
        }

        public override void EndNew(int itemIndex)
        {
            ClearCache();
            base.EndNew(itemIndex);
        }

        protected override void InsertItem(int index, PersonenkontoSimple item)
        {
            ClearCache();
            base.InsertItem(index, item);
        }

        protected override void RemoveItem(int index)
        {
            ClearCache();
            base.RemoveItem(index);
        }

        protected override void RemoveSortCore()
        {
            ClearCache();
            base.RemoveSortCore();
        }

        protected override void SetItem(int index, PersonenkontoSimple item)
        {
            ClearCache();
            base.SetItem(index, item);
        }

        #endregion
    }

    /// <summary>
    /// Filter criteria for an account search. Nullable members and null lists can be left unset,
    /// while the plain bool and int members always carry a value, false or 0 by default.
    /// </summary>
    [Serializable]
    public sealed class KontoSearchParameters
    {
        public long? Id
        {
            get;
            set;
        }

        public List<long> Ids
        {
            get;
            set;
        }

        public string Nummer
        {
            get;
            set;
        }

        public List<string> Nummern
        {
            get;
            set;
        }

        public string Name
        {
            get;
            set;
        }

        public bool? ExcludeSachkontenMandant
        {
            get;
            set;
        }

        public bool? IncludeSachkontenArchiv
        {
            get;
            set;
        }

        public bool? IncludeSachkontenVallaliaArchiv
        {
            get;
            set;
        }

        public bool? IncludeDebitoren
        {
            get;
            set;
        }

        public bool? IncludeKreditoren
        {
            get;
            set;
        }

        public Kontenfunktionen? KontenFunktion
        {
            get;
            set;
        }

        public bool OnlyFakturaRelevant
        {
            get;
            set;
        }

        public long? WirtschaftsjahrId
        {
            get;
            set;
        }

        public bool OnlyBebuchteKonten
        {
            get;
            set;
        }

        public int SkipRows
        {
            get;
            set;
        }

        public bool ShowArchivKontenWithoutNumber
        {
            get;
            set;
        }

        public bool HideMandantKontenWithoutNumber
        {
            get;
            set;
        }

        public bool IgnoreKontoValidity
        {
            get;
            set;
        }

        public DateTime? Stichtag
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Immutable search hit. All values are fixed in the constructor, and the validity dates are
    /// kept only when they fall inside the year bounds checked there.
    /// </summary>
    [Serializable]
    public sealed class KontoSearchResult : Vallalia.Data.ISearchResult
    {
        public KontoSearchResult(long id, string nummer, string bezeichnungFibu, KontenTypen typ, bool isArchiv, Kontenfunktionen funktion,
                                 DateTime? validFrom, DateTime? validTo)
        {
            Id = id;
            Number = nummer;
            Name = bezeichnungFibu;
            Typ = typ;
            IsArchiv = isArchiv;
            Funktion = funktion;
            // A start date is kept only when its year is after 1900. 1900-06-30 becomes null,
            // while 1901-01-01 is kept.
            if (validFrom.HasValue)
            {
                if (validFrom.Value.Year > 1900)
                {
                    ValidFrom = validFrom;
                }
            }
            // An end date is kept only when its year is strictly between 1900 and 2199. 2199-01-01
            // becomes null, while 2198-12-31 is kept. A dropped date leaves ValidTo null.
            if (validTo.HasValue)
            {
                if (validTo.Value.Year > 1900)
                {
                    if (validTo.Value.Year < 2199)
                    {
                        ValidTo = validTo;
                    }
                }
            }
        }

        public long Id
        {
            get;
        }

        public string Number
        {
            get;
        }

        public string Name
        {
            get;
        }

        public KontenTypen Typ
        {
            get;
        }

        public bool IsArchiv
        {
            get;
        }

        public Kontenfunktionen Funktion
        {
            get;
        }

        public DateTime? ValidFrom
        {
            get;
        }

        public DateTime? ValidTo
        {
            get;
        }
    }

    /// <summary>
    /// Amounts for one account, identified by KontoId. Only the six fields are stored, and Saldo is
    /// derived from them on each read.
    /// </summary>
    [Serializable]
    public class Kontowert
    {
        private long kontoId;
        private decimal jvzSoll;
        private decimal jvzHaben;
        private decimal umbSoll;
        private decimal umbHaben;
        private decimal eb;

        public long KontoId
        {
            get { return kontoId; }
            set { kontoId = value; }
        }

        public decimal JvzSoll
        {
            get { return jvzSoll; }
            set { jvzSoll = value; }
        }

        public decimal JvzHaben
        {
            get { return jvzHaben; }
            set { jvzHaben = value; }
        }

        public decimal UmbSoll
        {
            get { return umbSoll; }
            set { umbSoll = value; }
        }

        public decimal UmbHaben
        {
            get { return umbHaben; }
            set { umbHaben = value; }
        }

        public decimal EB
        {
            get { return eb; }
            set { eb = value; }
        }

        /// <summary>
        /// EB plus the two Soll-minus-Haben differences. With EB 100, JvzSoll 50, JvzHaben 20,
        /// UmbSoll 0 and UmbHaben 10, this gives 100 + 30 − 10 = 120.
        /// </summary>
        public decimal Saldo
        {
            get { return this.EB + (this.JvzSoll - this.JvzHaben) + (this.UmbSoll - this.UmbHaben); }
        }
    }

    /// <summary>
    /// Filter criteria for cost-centre groups. Nummer is a plain int and defaults to 0 when not
    /// set.
    /// </summary>
    [Serializable]
    public class KostenstellenGruppeSearchParameters
    {
        public long? Id
        {
            get;
            set;
        }

        public int Nummer
        {
            get;
            set;
        }

        public string Name
        {
            get;
            set;
        }

        public DateTime? Stichtag
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Filter criteria for cost centres. It adds IgnoreGueltigkeit and SkipRows to the group
    /// criteria, and both default to false and 0.
    /// </summary>
    [Serializable]
    public class KostenstelleSearchParameters
    {
        public long? Id
        {
            get;
            set;
        }

        public int Nummer
        {
            get;
            set;
        }

        public string Name
        {
            get;
            set;
        }

        public DateTime? Stichtag
        {
            get;
            set;
        }

        public bool IgnoreGueltigkeit
        {
            get;
            set;
        }

        public int SkipRows
        {
            get;
            set;
        }
    }
}
