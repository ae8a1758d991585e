/*
 * Holds a stored document as a change-tracked business object: file metadata, content bytes in
 * Chunks, a CRC32 value, a purge flag and four references (Person, Mandant, Wirtschaftsjahr,
 * Fachbereich). Every property setter acts only on a differing value, then sets Changed and raises
 * PropertyChanged. Each reference is paired with an id field and a loaded flag. Setting the
 * reference keeps the id in step, and setting the id to a different value drops a loaded
 * reference, so after either setter the two agree. BaseObjectEquals compares two instances
 * property by property. The transaction overrides take a Clone snapshot at begin, drop it at
 * commit and copy it back field by field at rollback.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;

using Vallalia;
using Vallalia.ComponentModel;
using Vallalia.Data;
using Vallalia.Diagnostics;
using DrariRia;

namespace Vallalia.Kanzlei
{
    /// <summary />
    [Serializable]
    [PurgeHook(@"Vallalia.Kanzlei.DokBasePurgeHook, Vallalia.DALC, Version=1.0.0.0, Culture=neutral, PublicKeyToken=3d2226e8d0d9d6a8")]
    public class DokBase : BaseObject
    {
        private Guid _dokumentGuid;
        private string _dateiname;
        private int _groesse;
        private int _comprSize;
        /// <summary>
        /// Backing field for Chunks: its setter compares it by reference, and BaseObjectEquals
        /// compares it through ArrayHelper.Equals.
        /// </summary>
        private byte[] _chunks;
        private long _parentHistId;
        private DateTime _dateiDatum;
        private DokumentHerkunft _herkunft;
        /// <summary>
        /// The four reference fields each have a matching id field and loaded flag below. While a
        /// reference is null, the id field alone answers the corresponding *Id getter.
        /// </summary>
        private Person _person;
        private Mandant _mandant;
        private DrariRia.Wirtschaftsjahr _wirtschaftsjahr;
        private Fachbereiche _fachbereich;
        private string _dateibezeichnung;
        private bool _readonly;
        private string _absender;
        private string _empfaenger;
        private DateTime _loeschvorschlag;
        private int _cRC32;
        private bool _isPurged;
        /// <summary>
        /// Within this class the loaded flags are only set false, by the *Id setters when an id
        /// moves away from a loaded reference. Otherwise they change only through their public
        /// setters or a rollback restore.
        /// </summary>
        private bool _personLoaded;
        private long _personId;
        private bool _mandantLoaded;
        private long _mandantId;
        private bool _wirtschaftsjahrLoaded;
        private long _wirtschaftsjahrId;
        private bool _fachbereichLoaded;
        private long _fachbereichId;
        /// <summary>
        /// Snapshot taken by BeginTransaction and read back by RollbackTransaction; it is null
        /// outside a transaction. Because it is NonSerialized, it is not written out, and a
        /// deserialized object starts without one.
        /// </summary>
        [NonSerialized, SuppressMessage("Microsoft.Security", "CA2108:ReviewDeclarativeSecurityOnValueTypes", Justification="Serializable and Deserializable do not have demands")]
        private DokBase savedCopy;

        /// <summary />
        public DokBase()
            : base()
        {
        }

    #region Business Properties and Methods

        /// <summary>Globaler, eindeutiger Key.</summary>
        [Required(true)]
        public virtual Guid DokumentGuid
        {
            get { return _dokumentGuid; }
            set
            {
                // Every setter here follows this order: an unchanged value returns with no effect.
                // Otherwise the field is written, Changed is set, and then PropertyChanged is
                // raised, so handlers already see the new value and the dirty flag.
                if (_dokumentGuid != value)
                {
                    _dokumentGuid = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("DokumentGuid"));
                }
            }
        }

        /// <summary />
        [DisplayName("Dateiname")]
        [Required(true)]
        public virtual string Dateiname
        {
            get { return _dateiname; }
            set
            {
                // String != compares ordinally by value, so an equal string from another instance
                // is no change, while null and an empty string count as different.
                if (_dateiname != value)
                {
                    _dateiname = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Dateiname"));
                }
            }
        }

        /// <summary />
        [DisplayName("Größe")]
        [Required(true), DisplayFormat("0.")]
        public virtual int Groesse
        {
            get { return _groesse; }
            set
            {
                if (_groesse != value)
                {
                    _groesse = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Groesse"));
                }
            }
        }

        /// <summary />
        [Required(true), DisplayFormat("0.")]
        public virtual int ComprSize
        {
            get { return _comprSize; }
            set
            {
                if (_comprSize != value)
                {
                    _comprSize = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("ComprSize"));
                }
            }
        }

        /// <summary />
        [Required(true)]
        public virtual byte[] Chunks
        {
            get { return _chunks; }
            set
            {
                // Array != compares references. A new array with the same bytes counts as a
                // change, but editing the current array in place and assigning it back does not.
                if (_chunks != value)
                {
                    _chunks = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Chunks"));
                }
            }
        }

        /// <summary />
        [DisplayFormat("0.")]
        public virtual long ParentHistId
        {
            get { return _parentHistId; }
            set
            {
                if (_parentHistId != value)
                {
                    _parentHistId = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("ParentHistId"));
                }
            }
        }

        /// <summary />
        public virtual DateTime DateiDatum
        {
            get { return _dateiDatum; }
            set
            {
                // DateTime inequality looks at ticks only, so a value that differs only in Kind is
                // not treated as a change.
                if (_dateiDatum != value)
                {
                    _dateiDatum = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("DateiDatum"));
                }
            }
        }

        /// <summary />
        public virtual DokumentHerkunft Herkunft
        {
            get { return _herkunft; }
            set
            {
                if (_herkunft != value)
                {
                    _herkunft = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Herkunft"));
                }
            }
        }

        /// <summary />
        [OnReferredDeleted(DeleteReferrerAction.Cascade)]
        [DefaultValue(null)]
        public virtual Person Person
        {
            get { return _person; }
            set
            {
                // Identity comparison: a different instance that has the same Id still counts as a
                // change and raises events.
                if (!ReferenceEquals(_person, value))
                {
                    _person = value;
                    Changed = true;
                    // Example: assigning a Person with Id 7 while PersonId was 3 stores _person
                    // first. The PersonId setter then finds _person.Id equal to 7 and only updates
                    // the id. Events arrive as PersonId, then Person; null gives id 0.
                    PersonId = value != null ? value.Id : 0L; // stellt sicher dass PersonId nicht auf 0 plus Delta gesetzt wird.
                    OnPropertyChanged(new PropertyChangedEventArgs("Person"));
                }
            }
        }

        /// <summary />
        [OnReferredDeleted(DeleteReferrerAction.Cascade)]
        [DefaultValue(null)]
        public virtual Mandant Mandant
        {
            get { return _mandant; }
            set
            {
                // Same pattern as Person: an identity comparison, after which MandantId follows
                // the new reference or becomes 0.
                if (!ReferenceEquals(_mandant, value))
                {
                    _mandant = value;
                    Changed = true;
                    MandantId = value != null ? value.Id : 0L; // stellt sicher dass MandantId nicht auf 0 plus Delta gesetzt wird.
                    OnPropertyChanged(new PropertyChangedEventArgs("Mandant"));
                }
            }
        }

        /// <summary />
        [OnReferredDeleted(DeleteReferrerAction.Cascade)]
        [DefaultValue(null)]
        public virtual Wirtschaftsjahr Wirtschaftsjahr
        {
            get { return _wirtschaftsjahr; }
            set
            {
                // Same pattern as Person, applied to Wirtschaftsjahr and WirtschaftsjahrId.
                if (!ReferenceEquals(_wirtschaftsjahr, value))
                {
                    _wirtschaftsjahr = value;
                    Changed = true;
                    WirtschaftsjahrId = value != null ? value.Id : 0L; // stellt sicher dass WirtschaftsjahrId nicht auf 0 plus Delta gesetzt wird.
                    OnPropertyChanged(new PropertyChangedEventArgs("Wirtschaftsjahr"));
                }
            }
        }

        /// <summary />
        [OnReferredDeleted(DeleteReferrerAction.SetNull)]
        [DefaultValue(null)]
        public virtual Fachbereiche Fachbereich
        {
            get { return _fachbereich; }
            set
            {
                // Same pattern as Person, applied to Fachbereich and FachbereichId.
                if (!ReferenceEquals(_fachbereich, value))
                {
                    _fachbereich = value;
                    Changed = true;
                    FachbereichId = value != null ? value.Id : 0L; // stellt sicher dass FachbereichId nicht auf 0 plus Delta gesetzt wird.
                    OnPropertyChanged(new PropertyChangedEventArgs("Fachbereich"));
                }
            }
        }

        /// <summary />
        public virtual string Dateibezeichnung
        {
            get { return _dateibezeichnung; }
            set
            {
                if (_dateibezeichnung != value)
                {
                    _dateibezeichnung = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Dateibezeichnung"));
                }
            }
        }

        /// <summary />
        [TypeConverter(typeof(JaNeinConverter))]
        public virtual bool Readonly
        {
            get { return _readonly; }
            set
            {
                if (_readonly != value)
                {
                    _readonly = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Readonly"));
                }
            }
        }

        /// <summary />
        public virtual string Absender
        {
            get { return _absender; }
            set
            {
                if (_absender != value)
                {
                    _absender = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Absender"));
                }
            }
        }

        /// <summary />
        public virtual string Empfaenger
        {
            get { return _empfaenger; }
            set
            {
                if (_empfaenger != value)
                {
                    _empfaenger = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Empfaenger"));
                }
            }
        }

        /// <summary />
        [TypeConverter(typeof(DateConverter))]
        [DisplayFormat("dd.MM.yyyy")]
        public virtual DateTime Loeschvorschlag
        {
            get { return _loeschvorschlag; }
            set
            {
                if (_loeschvorschlag != value)
                {
                    _loeschvorschlag = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Loeschvorschlag"));
                }
            }
        }

        /// <summary />
        [DisplayFormat("0.")]
        public virtual int CRC32
        {
            // The setter only stores the value; nothing in this class computes it or checks it
            // against Chunks.
            get { return _cRC32; }
            set
            {
                if (_cRC32 != value)
                {
                    _cRC32 = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("CRC32"));
                }
            }
        }

        /// <summary />
        [DisplayName("Endgültig gelöscht")]
        [Description("Gibt an, ob dieses Dokument endgültig gelöscht und durch ein Löschprotokoll ersetzt wurde")]
        [TypeConverter(typeof(JaNeinConverter))]
        public virtual bool IsPurged
        {
            get { return _isPurged; }
            set
            {
                if (_isPurged != value)
                {
                    _isPurged = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("IsPurged"));
                }
            }
        }

        /// <summary>
        /// Setting this flag neither sets Changed nor raises an event.
        /// </summary>
        [Browsable(false)]
        public bool PersonLoaded { get { return _personLoaded; } set { _personLoaded = value; } }
        public virtual long PersonId
        {
            // Prefers the loaded Person's Id, read through the virtual Person property. Only when
            // no Person is set does it return the stored field, so an id assigned on its own is
            // readable before any reference exists.
            get { return ((Person == null) ? _personId : Person.Id); }
            set
            {
                // Compares with the stored field, not the getter, so with a loaded Person the
                // check is against _personId.
                if (_personId == value)
                    return;
                _personId = value;
                this.OnPropertyChanged("PersonId");
                this.Changed = true;
                // A loaded Person whose Id differs from the new id no longer matches it and is
                // dropped.
                if (_person != null && _person.Id != value)
                {
                    // Example with Person Id 7 and value 9: clearing Person runs its setter, which
                    // sets PersonId to 0 and overwrites _personId (raising PersonId and Person).
                    // The following lines mark the reference not loaded, write 9 back and raise
                    // PersonId again. The result is Person null, PersonId 9 and Changed set.
                    Person = null;
                    PersonLoaded = false;
                    _personId = value;
                    this.OnPropertyChanged("PersonId");
                }
            }
        }
        /// <summary>
        /// Writes the reference and id straight to the fields, bypassing both setters. Changed is
        /// not set, PersonLoaded is left as it is and no PersonId event is raised. Person is raised
        /// only when raisePropertyChanged is true, and null gives id 0.
        /// </summary>
        protected internal void SetPerson(Person value, bool raisePropertyChanged)
        {
            _person = value;
            if (value == null)
                _personId = 0L;
            else
                _personId = value.Id;

            if (raisePropertyChanged)
                this.OnPropertyChanged("Person");
        }

        /// <summary>
        /// Mandant, Wirtschaftsjahr and Fachbereich repeat the Person pattern exactly: loaded flag,
        /// id property with the same drop-and-restore sequence, and a direct setter that skips
        /// Changed.
        /// </summary>
        [Browsable(false)]
        public bool MandantLoaded { get { return _mandantLoaded; } set { _mandantLoaded = value; } }
        public virtual long MandantId
        {
            get { return ((Mandant == null) ? _mandantId : Mandant.Id); }
            set
            {
                if (_mandantId == value)
                    return;
                _mandantId = value;
                this.OnPropertyChanged("MandantId");
                this.Changed = true;
                if (_mandant != null && _mandant.Id != value)
                {
                    Mandant = null;
                    MandantLoaded = false;
                    // Restores the requested id, because clearing Mandant just above reset it to
                    // 0.
                    _mandantId = value;
                    this.OnPropertyChanged("MandantId");
                }
            }
        }
        protected internal void SetMandant(Mandant value, bool raisePropertyChanged)
        {
            _mandant = value;
            if (value == null)
                _mandantId = 0L;
            else
                _mandantId = value.Id;

            if (raisePropertyChanged)
                this.OnPropertyChanged("Mandant");
        }

        [Browsable(false)]
        public bool WirtschaftsjahrLoaded { get { return _wirtschaftsjahrLoaded; } set { _wirtschaftsjahrLoaded = value; } }
        public virtual long WirtschaftsjahrId
        {
            get { return ((Wirtschaftsjahr == null) ? _wirtschaftsjahrId : Wirtschaftsjahr.Id); }
            set
            {
                if (_wirtschaftsjahrId == value)
                    return;
                _wirtschaftsjahrId = value;
                this.OnPropertyChanged("WirtschaftsjahrId");
                this.Changed = true;
                if (_wirtschaftsjahr != null && _wirtschaftsjahr.Id != value)
                {
                    Wirtschaftsjahr = null;
                    WirtschaftsjahrLoaded = false;
                    // Restores the requested id, because clearing Wirtschaftsjahr just above reset
                    // it to 0.
                    _wirtschaftsjahrId = value;
                    this.OnPropertyChanged("WirtschaftsjahrId");
                }
            }
        }
        protected internal void SetWirtschaftsjahr(DrariRia.Wirtschaftsjahr value, bool raisePropertyChanged)
        {
            _wirtschaftsjahr = value;
            if (value == null)
                _wirtschaftsjahrId = 0L;
            else
                _wirtschaftsjahrId = value.Id;

            if (raisePropertyChanged)
                this.OnPropertyChanged("Wirtschaftsjahr");
        }

        [Browsable(false)]
        public bool FachbereichLoaded { get { return _fachbereichLoaded; } set { _fachbereichLoaded = value; } }
        public virtual long FachbereichId
        {
            get { return ((Fachbereich == null) ? _fachbereichId : Fachbereich.Id); }
            set
            {
                if (_fachbereichId == value)
                    return;
                _fachbereichId = value;
                this.OnPropertyChanged("FachbereichId");
                this.Changed = true;
                if (_fachbereich != null && _fachbereich.Id != value)
                {
                    Fachbereich = null;
                    FachbereichLoaded = false;
                    // Restores the requested id, because clearing Fachbereich just above reset it
                    // to 0.
                    _fachbereichId = value;
                    this.OnPropertyChanged("FachbereichId");
                }
            }
        }
        protected internal void SetFachbereich(Fachbereiche value, bool raisePropertyChanged)
        {
            _fachbereich = value;
            if (value == null)
                _fachbereichId = 0L;
            else
                _fachbereichId = value.Id;

            if (raisePropertyChanged)
                this.OnPropertyChanged("Fachbereich");
        }

        /// <summary>
        /// Passes true for treatNullAndEmptyArrayAsEqual and no ignore predicate, so every listed
        /// property is compared.
        /// </summary>
        public static bool BaseObjectEquals(DokBase x, DokBase y)
        {
            return BaseObjectEquals(x, y, true);
        }

        public static bool BaseObjectEquals(DokBase x, DokBase y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
        {
            // The same instance, or both null, is equal; exactly one null is unequal.
            if (ReferenceEquals(x, y))
                return true;
            if (((x == null) || (y == null)))
                return false;

            // Checks run in the order written and stop at the first mismatch, so ignoreProperty is
            // asked only about names up to that point; returning true skips that name. References
            // are compared by the names PersonId, MandantId and so on through the id getters. Two
            // documents pointing at different instances with equal ids are therefore equal. Chunks
            // uses ArrayHelper.Equals with the flag passed on, and nothing from BaseObject is
            // read.
            return (((ignoreProperty != null && ignoreProperty("DokumentGuid")) || (x.DokumentGuid == y.DokumentGuid)) 
                 && ((ignoreProperty != null && ignoreProperty("Dateiname")) || (x.Dateiname == y.Dateiname)) 
                 && ((ignoreProperty != null && ignoreProperty("Groesse")) || (x.Groesse == y.Groesse)) 
                 && ((ignoreProperty != null && ignoreProperty("ComprSize")) || (x.ComprSize == y.ComprSize)) 
                 && ((ignoreProperty != null && ignoreProperty("Chunks")) || (Vallalia.Common.ArrayHelper.Equals(x.Chunks, y.Chunks, treatNullAndEmptyArrayAsEqual))) 
                 && ((ignoreProperty != null && ignoreProperty("ParentHistId")) || (x.ParentHistId == y.ParentHistId)) 
                 && ((ignoreProperty != null && ignoreProperty("DateiDatum")) || (x.DateiDatum == y.DateiDatum)) 
                 && ((ignoreProperty != null && ignoreProperty("Herkunft")) || (x.Herkunft == y.Herkunft)) 
                 && ((ignoreProperty != null && ignoreProperty("PersonId")) || (x.PersonId == y.PersonId)) 
                 && ((ignoreProperty != null && ignoreProperty("MandantId")) || (x.MandantId == y.MandantId)) 
                 && ((ignoreProperty != null && ignoreProperty("WirtschaftsjahrId")) || (x.WirtschaftsjahrId == y.WirtschaftsjahrId)) 
                 && ((ignoreProperty != null && ignoreProperty("FachbereichId")) || (x.FachbereichId == y.FachbereichId)) 
                 && ((ignoreProperty != null && ignoreProperty("Dateibezeichnung")) || (x.Dateibezeichnung == y.Dateibezeichnung)) 
                 && ((ignoreProperty != null && ignoreProperty("Readonly")) || (x.Readonly == y.Readonly)) 
                 && ((ignoreProperty != null && ignoreProperty("Absender")) || (x.Absender == y.Absender)) 
                 && ((ignoreProperty != null && ignoreProperty("Empfaenger")) || (x.Empfaenger == y.Empfaenger)) 
                 && ((ignoreProperty != null && ignoreProperty("Loeschvorschlag")) || (x.Loeschvorschlag == y.Loeschvorschlag)) 
                 && ((ignoreProperty != null && ignoreProperty("CRC32")) || (x.CRC32 == y.CRC32)) 
                 && ((ignoreProperty != null && ignoreProperty("IsPurged")) || (x.IsPurged == y.IsPurged)));
        }

    #endregion

        /// <summary>
        /// Returns true only when referrer.OwnerType is exactly DeletedDataLog, LicTransaction or
        /// Systemprotokoll. Type equality does not match subclasses of these.
        /// </summary>
        public static bool IsBlacklistedReferrer(ReflectedProperty referrer)
        {
            if (referrer.OwnerType == typeof(Vallalia.Data.DeletedDataLog) ||
                referrer.OwnerType == typeof(Vallalia.Security.LicTransaction) ||
                referrer.OwnerType == typeof(Vallalia.Data.Systemprotokoll))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Is called when starting a transaction.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        protected override void BeginTransaction()
        {
            // The base runs first and the snapshot is then taken of the current state. Calling
            // this again before a commit or rollback replaces the earlier snapshot.
            base.BeginTransaction();
            savedCopy = (DokBase)this.Clone();
        }

        /// <summary>
        /// Is called when committing a transaction.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        protected override void CommitTranscation()
        {
            base.CommitTranscation();
            // With the snapshot gone, a later RollbackTransaction restores nothing in this class,
            // only what the base undoes.
            savedCopy = null;
        }

        /// <summary>
        /// Is called when rolling back a transaction.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        protected override void RollbackTransaction()
        {
            // Rollback restores all fields, including Person, Mandant, Wirtschaftsjahr,
            // Fachbereich, their ids and the loaded flags, from the snapshot.
            base.RollbackTransaction();
            // Without a snapshot (no BeginTransaction, or already committed or rolled back) only
            // the base rollback runs.
            if (savedCopy != null)
            {
                // Fields are written directly rather than through the setters, so restoring sets
                // no Changed flag and raises no per-property events.
                _dokumentGuid = savedCopy._dokumentGuid;
                _dateiname = savedCopy._dateiname;
                _groesse = savedCopy._groesse;
                _comprSize = savedCopy._comprSize;
                _chunks = savedCopy._chunks;
                _parentHistId = savedCopy._parentHistId;
                _dateiDatum = savedCopy._dateiDatum;
                _herkunft = savedCopy._herkunft;
                _person = savedCopy._person;
                _mandant = savedCopy._mandant;
                _wirtschaftsjahr = savedCopy._wirtschaftsjahr;
                _fachbereich = savedCopy._fachbereich;
                _dateibezeichnung = savedCopy._dateibezeichnung;
                _readonly = savedCopy._readonly;
                _absender = savedCopy._absender;
                _empfaenger = savedCopy._empfaenger;
                _loeschvorschlag = savedCopy._loeschvorschlag;
                _cRC32 = savedCopy._cRC32;
                _isPurged = savedCopy._isPurged;
                _personLoaded = savedCopy._personLoaded;
                _personId = savedCopy._personId;
                _mandantLoaded = savedCopy._mandantLoaded;
                _mandantId = savedCopy._mandantId;
                _wirtschaftsjahrLoaded = savedCopy._wirtschaftsjahrLoaded;
                _wirtschaftsjahrId = savedCopy._wirtschaftsjahrId;
                _fachbereichLoaded = savedCopy._fachbereichLoaded;
                _fachbereichId = savedCopy._fachbereichId;
                // Cleared so that a second rollback without a new BeginTransaction leaves the
                // fields alone.
                savedCopy = null;
                // An empty property name tells PropertyChanged listeners that any property may
                // have changed, in place of the individual events skipped above.
                OnPropertyChanged(string.Empty);
            }
        }

        /// <summary>
        /// Used for comparing functions.
        /// </summary>
        protected DokBase TransactionCopy
        {
            // Returns the snapshot while a transaction is open and null otherwise, so subclasses
            // can compare current values with those at BeginTransaction.
            get { return savedCopy; }
        }
    }
}
