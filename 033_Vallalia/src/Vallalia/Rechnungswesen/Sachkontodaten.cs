/*
 * Holds one ledger account record's settings on top of the inherited Kontodaten members: flags,
 * enums, a list of DavonPositionen entries, and fourteen references kept both as a navigation
 * object and as an Int64 key. Each setter writes only on a real change, sets Changed and raises
 * PropertyChanged. Reference setters push the object's Id into the key, and key setters drop a
 * loaded object whose Id differs. Static name lookups and the Get/SetDisconnectedPropertyValue(Ex)
 * pairs read and write members generically by enum value, as object or key. BaseObjectEquals
 * compares instances member by member after the base class.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace Vallalia.Rechnungswesen
{
    /// <summary>
    /// Business Object Klasse SACHKONTODATEN
    /// </summary>
    [Serializable]
    public class Sachkontodaten : Vallalia.Rechnungswesen.Kontodaten
    {
        #region Field declarations

        /// <summary>
        /// Opaque status values as far as this class goes: nothing here reads them to decide
        /// anything. Their setters only store them, set Changed and raise PropertyChanged, and
        /// BaseObjectEquals compares them like any other member, so two instances that differ only
        /// in these values are not equal unless the caller ignores them.
        /// </summary>
        private Vallalia.DisconnectedSachkontodatenProperties _disconnectedProperties;
        private long _disconnectedPropertiesEx;
        private Vallalia.Kontenzuordnung _bilanzGuv;
        private Vallalia.Kontenzuordnung _bilanzGuv43;
        private Boolean _jahreswechsel;
        /// <summary>
        /// Navigation objects for the referenced records. Each has a matching Int64 key field
        /// further down. The public object setter fills that key from value.Id, or 0 for null, and
        /// the key setter clears the object when the two disagree, so each pair holds either a
        /// loaded object with its key or only a key.
        /// </summary>
        private Vallalia.Rechnungswesen.Sachkonto _hauptKonto;
        private Vallalia.Rechnungswesen.Sachkonto _ebKonto;
        private Vallalia.Rechnungswesen.Sachkonto _zinsKonto;
        private Vallalia.Rechnungswesen.Sachkonto _kontoAutoUmb;
        private Vallalia.Rechnungswesen.Sachkonto _kontoLfdAfA;
        private Vallalia.Rechnungswesen.Sachkonto _kontoSonderAfA;
        private Vallalia.Rechnungswesen.Sachkonto _kontoFoerdermittel;
        private Vallalia.Rechnungswesen.Sachkonto _interimskonto;
        private Boolean _privatkonto;
        private Vallalia.Steuerbereiche _steuerbereich;
        private Vallalia.Rechnungswesen.Steuerschluessel _steuerschluessel;
        private String _xbrlKey;
        private Vallalia.Rechnungswesen.Sachkonto _umbKonto;
        private Decimal _umbKontoProzent;
        private Vallalia.SachkontoUmbKontotyp _umbKontoTyp;
        private Vallalia.Bestandsgruppe _bestandsgruppe;
        private Vallalia.Rechnungswesen.Sachkonto _interimskontoDebitor;
        private Vallalia.Rechnungswesen.Sachkonto _interimskontoKreditor;
        private Vallalia.KontenVerdichtung _verdichtung;
        private Vallalia.Rechnungswesen.BuchungTextbaustein _textbaustein;
        private Vallalia.Rechnungswesen.Konto _verdichtungskonto;
        private Boolean _keineUstVaZuordnung;
        /// <summary>
        /// Loaded flag and stored key for each reference, in pairs. The key field is what the Id
        /// getter returns while the navigation object is null. Within this class a Loaded flag is
        /// never set to true: it is only read and written through its public property and cleared
        /// by the key setter when the key stops matching the loaded object.
        /// </summary>
        private Boolean _hauptKontoLoaded;
        private Int64 _hauptKontoId;
        private Boolean _ebKontoLoaded;
        private Int64 _ebKontoId;
        private Boolean _zinsKontoLoaded;
        private Int64 _zinsKontoId;
        private Boolean _kontoAutoUmbLoaded;
        private Int64 _kontoAutoUmbId;
        private Boolean _kontoLfdAfALoaded;
        private Int64 _kontoLfdAfAId;
        private Boolean _kontoSonderAfALoaded;
        private Int64 _kontoSonderAfAId;
        private Boolean _kontoFoerdermittelLoaded;
        private Int64 _kontoFoerdermittelId;
        private Boolean _interimskontoLoaded;
        private Int64 _interimskontoId;
        private Boolean _steuerschluesselLoaded;
        private Int64 _steuerschluesselId;
        private Boolean _umbKontoLoaded;
        private Int64 _umbKontoId;
        private Boolean _interimskontoDebitorLoaded;
        private Int64 _interimskontoDebitorId;
        private Boolean _interimskontoKreditorLoaded;
        private Int64 _interimskontoKreditorId;
        private Boolean _textbausteinLoaded;
        private Int64 _textbausteinId;
        private Boolean _verdichtungskontoLoaded;
        private Int64 _verdichtungskontoId;
        /// <summary>
        /// Cached sorted view over davonPositionenList. It is marked NonSerialized, so a
        /// deserialized instance starts with null here and rebuilds the view on the first read of
        /// DavonPositionen. SetDavonPositionen, AddDavonPosition and RemoveDavonPosition set it to
        /// null after every edit to force that rebuild.
        /// </summary>
        [NonSerialized]
        private ReadOnlyCollection<DavonPositionen> davonPositionenReadOnly;
        /// <summary>
        /// Bit set of SachDatBooleanProperties that packs the ChangedDavonPositionen and
        /// DavonPositionenLoaded flags into one byte. Only the two internal/public Boolean
        /// properties further down read or write it, each touching just its own bit, so setting one
        /// flag never disturbs the other.
        /// </summary>
        private SachDatBooleanProperties booleanProperty;
        /// <summary>
        /// Backing store of the DavonPositionen entries in insertion order. It is readonly, so it
        /// is only cleared and refilled, never replaced. It is serialized with the object, unlike
        /// the cache, and the sorted view handed to callers is built from a copy of it rather than
        /// from the list itself.
        /// </summary>
        private readonly List<DavonPositionen> davonPositionenList = new List<DavonPositionen>();

        #endregion

        #region Constructors

        /// <summary>
        /// Leaves every member at its default: references null, keys 0, enums at their zero value,
        /// Booleans false, the entry list empty, the cache null and both flag bits clear. A fresh
        /// instance therefore reports 0 from every Id getter and an empty sorted view from
        /// DavonPositionen.
        /// </summary>
        public Sachkontodaten() : base()
        {
        }

        #endregion Constructors

        #region Public properties

        /// <summary>
        /// Automatisch generierte Property mit allgemeiner Statusinformation für BindingManagement
        /// Intern verwendet für Bestimmung der Properties, die bei disconnected Objekten geladen sind
        /// </summary>
        public virtual DisconnectedSachkontodatenProperties DisconnectedProperties
        {
            get { return _disconnectedProperties; }
            set
            {
                // Equality guard shared by every setter in this class: assigning the value already
                // held raises no event and leaves Changed untouched. Changed is only ever set to
                // true here, never back to false, so resetting the dirty state is up to the base
                // class or the caller.
                if (_disconnectedProperties != value)
                {
                    _disconnectedProperties = value;
                    Changed = true;
                    OnPropertyChanged(new global::System.ComponentModel.PropertyChangedEventArgs("DisconnectedProperties"));
                }
            }
        }

        /// <summary>
        /// Automatisch generierte Property mit allgemeiner Statusinformation für BindingManagement
        /// Intern verwendet für Bestimmung der ExProperties, die bei disconnected Objekten geladen sind
        /// </summary>
        [global::Vallalia.ComponentModel.DisplayFormat("0.")]
        public virtual long DisconnectedPropertiesEx
        {
            get { return _disconnectedPropertiesEx; }
            set
            {
                // Compared as long values. Writing 12 over 12 returns without side effects, while
                // 12 over 13 stores the value, sets Changed and raises DisconnectedPropertiesEx
                // once.
                if (_disconnectedPropertiesEx != value)
                {
                    _disconnectedPropertiesEx = value;
                    Changed = true;
                    OnPropertyChanged(new global::System.ComponentModel.PropertyChangedEventArgs("DisconnectedPropertiesEx"));
                }
            }
        }

        [Description("Zuordnung als Bilanz-oder GuV Konto")]
        [global::Vallalia.ComponentModel.Required(true)]
        [global::Vallalia.ComponentModel.ListBrowsable(false)]
        public virtual Kontenzuordnung BilanzGuv
        {
            get { return _bilanzGuv; }
            set
            {
                // Enum comparison by underlying value, with no range check. An integer cast into
                // Kontenzuordnung that matches no named member is stored and raises the event like
                // any named value. SetDisconnectedPropertyValue relies on this when it converts
                // through Int32.
                if (_bilanzGuv != value)
                {
                    _bilanzGuv = value;
                    Changed = true;
                    OnPropertyChanged(new global::System.ComponentModel.PropertyChangedEventArgs("BilanzGuv"));
                }
            }
        }

        [global::Vallalia.ComponentModel.Required(true)]
        public virtual Kontenzuordnung BilanzGuv43
        {
            get { return _bilanzGuv43; }
            set
            {
                // Independent of BilanzGuv: both carry the Required attribute, but neither setter
                // reads or adjusts the other, so they can hold different Kontenzuordnung values.
                if (_bilanzGuv43 != value)
                {
                    _bilanzGuv43 = value;
                    Changed = true;
                    OnPropertyChanged(new global::System.ComponentModel.PropertyChangedEventArgs("BilanzGuv43"));
                }
            }
        }

        [Description("Ob für dieses Konto ein Jahreswechsel durchgeführt werden soll")]
        [TypeConverter(typeof(Vallalia.ComponentModel.JaNeinConverter))]
        [global::Vallalia.ComponentModel.ListBrowsable(false)]
        public virtual Boolean Jahreswechsel
        {
            get { return _jahreswechsel; }
            set
            {
                // Plain bool. A change from false to true sets Changed and raises Jahreswechsel
                // once, and reassigning true afterwards does nothing.
                if (_jahreswechsel != value)
                {
                    _jahreswechsel = value;
                    Changed = true;
                    OnPropertyChanged(new global::System.ComponentModel.PropertyChangedEventArgs("Jahreswechsel"));
                }
            }
        }

        [global::Vallalia.ComponentModel.ListBrowsable(false)]
        [global::Vallalia.ComponentModel.OnReferredDeleted(global::Vallalia.ComponentModel.DeleteReferrerAction.SetNull)]
        [DefaultValue(null)]
        public virtual Vallalia.Rechnungswesen.Sachkonto HauptKonto
        {
            get { return _hauptKonto; }
            set
            {
                // Compares by reference, not by Id. Assigning another instance that carries the
                // same Id still counts as a change: it stores the new instance, sets Changed and
                // raises HauptKonto. The HauptKontoId setter called below then returns early
                // because the key itself is unchanged.
                if (!Object.ReferenceEquals(_hauptKonto, value))
                {
                    _hauptKonto = value;
                    Changed = true;
                    // Keeps the key in step with the object, with null mapped to 0. Trace for an
                    // account with Id 42 replacing null: the field is set first, then HauptKontoId
                    // goes from 0 to 42 and raises HauptKontoId, its mismatch check sees 42 equal
                    // to 42 and does nothing, and only then is HauptKonto raised. Because the
                    // object field is written before this line, the key setter's check compares
                    // against the new object.
                    HauptKontoId = value != null ? value.Id : 0;
                    OnPropertyChanged(new global::System.ComponentModel.PropertyChangedEventArgs("HauptKonto"));
                }
            }
        }

        [DisplayName("Konto Eb-Wert")]
        [Description("Konto auf das der EB-Wert beim Jahreswechsel vorgetragen werden soll")]
        [global::Vallalia.ComponentModel.ListBrowsable(false)]
        [global::Vallalia.ComponentModel.OnReferredDeleted(global::Vallalia.ComponentModel.DeleteReferrerAction.SetNull)]
        [DefaultValue(null)]
        public virtual Vallalia.Rechnungswesen.Sachkonto EbKonto
        {
            get { return _ebKonto; }
            set
            {
                // Assigning null while EbKonto is already null is a no-op, so a stored key without
                // a loaded object survives it. Only EbKontoId = 0 or SetEbKonto(null, ...) clears
                // such a key.
                if (!Object.ReferenceEquals(_ebKonto, value))
                {
                    _ebKonto = value;
                    Changed = true;
                    // When a loaded object with Id 9 is replaced by null, this sends 0 to
                    // EbKontoId. That overwrites the stored 9 as well, so afterwards the Id getter
                    // returns 0 rather than the previous key.
                    EbKontoId = value != null ? value.Id : 0;
                    OnPropertyChanged(new global::System.ComponentModel.PropertyChangedEventArgs("EbKonto"));
                }
            }
        }

        [global::Vallalia.ComponentModel.OnReferredDeleted(global::Vallalia.ComponentModel.DeleteReferrerAction.SetNull)]
        [DefaultValue(null)]
        public virtual Vallalia.Rechnungswesen.Sachkonto ZinsKonto
        {
            get { return _zinsKonto; }
            set
            {
                // The OnReferredDeleted attribute with SetNull is metadata only; nothing in this
                // class acts on it. The setter itself follows the same reference-compare, key-sync
                // and event order as HauptKonto.
                if (!Object.ReferenceEquals(_zinsKonto, value))
                {
                    _zinsKonto = value;
                    Changed = true;
                    // Events arrive in the order ZinsKontoId, then ZinsKonto. A handler bound to
                    // ZinsKontoId therefore runs while the new object is already stored, and reads
                    // the new Id through the getter.
                    ZinsKontoId = value != null ? value.Id : 0;
                    OnPropertyChanged(new global::System.ComponentModel.PropertyChangedEventArgs("ZinsKonto"));
                }
            }
        }

        [global::Vallalia.ComponentModel.OnReferredDeleted(global::Vallalia.ComponentModel.DeleteReferrerAction.SetNull)]
        [DefaultValue(null)]
        public virtual Vallalia.Rechnungswesen.Sachkonto KontoAutoUmb
        {
            get { return _kontoAutoUmb; }
            set
            {
                // A replacement object with a different Id changes both members. For example,
                // going from an account with Id 5 to one with Id 8 raises KontoAutoUmbId (field 5
                // to 8), then KontoAutoUmb.
                if (!Object.ReferenceEquals(_kontoAutoUmb, value))
                {
                    _kontoAutoUmb = value;
                    Changed = true;
                    // null yields key 0. Since 0 is what every object setter here writes for a
                    // missing reference, 0 means "no reference" throughout this class, both for
                    // comparisons and for generic reads.
                    KontoAutoUmbId = value != null ? value.Id : 0;
                    OnPropertyChanged(new global::System.ComponentModel.PropertyChangedEventArgs("KontoAutoUmb"));
                }
            }
        }

        [global::Vallalia.ComponentModel.OnReferredDeleted(global::Vallalia.ComponentModel.DeleteReferrerAction.SetNull)]
        [DefaultValue(null)]
        public virtual Vallalia.Rechnungswesen.Sachkonto KontoLfdAfA
        {
            get { return _kontoLfdAfA; }
            set
            {
                // Guard by identity, so a distinct instance with identical Id and contents is
                // still treated as a change and marks the record dirty.
                if (!Object.ReferenceEquals(_kontoLfdAfA, value))
                {
                    _kontoLfdAfA = value;
                    Changed = true;
                    // Key synchronisation for the current-depreciation account. It is identical to
                    // the other Sachkonto references, so KontoLfdAfAId afterwards equals the new
                    // object's Id or 0.
                    KontoLfdAfAId = value != null ? value.Id : 0;
                    OnPropertyChanged(new global::System.ComponentModel.PropertyChangedEventArgs("KontoLfdAfA"));
                }
            }
        }

        [global::Vallalia.ComponentModel.OnReferredDeleted(global::Vallalia.ComponentModel.DeleteReferrerAction.SetNull)]
        [DefaultValue(null)]
        public virtual Vallalia.Rechnungswesen.Sachkonto KontoSonderAfA
        {
            get { return _kontoSonderAfA; }
            set
            {
                // Same identity guard. Reassigning the very same KontoSonderAfA instance raises
                // nothing and leaves Changed as it was.
                if (!Object.ReferenceEquals(_kontoSonderAfA, value))
                {
                    _kontoSonderAfA = value;
                    Changed = true;
                    // Pushes the Id into KontoSonderAfAId, whose own mismatch check then finds
                    // object and key equal and leaves the object in place.
                    KontoSonderAfAId = value != null ? value.Id : 0;
                    OnPropertyChanged(new global::System.ComponentModel.PropertyChangedEventArgs("KontoSonderAfA"));
                }
            }
        }

        [global::Vallalia.ComponentModel.OnReferredDeleted(global::Vallalia.ComponentModel.DeleteReferrerAction.SetNull)]
        [DefaultValue(null)]
        public virtual Vallalia.Rechnungswesen.Sachkonto KontoFoerdermittel
        {
            get { return _kontoFoerdermittel; }
            set
            {
                // Same pairing as the other account references. Setting KontoFoerdermittel to an
                // object whose Id equals the currently stored key of an unloaded reference still
                // raises both the key event (no, the key setter returns early) and the object
                // event; only KontoFoerdermittel is reported.
                if (!Object.ReferenceEquals(_kontoFoerdermittel, value))
                {
                    _kontoFoerdermittel = value;
                    Changed = true;
                    // If the key already equals value.Id, for example an unloaded key 14 and a new
                    // object with Id 14, the key setter returns at its guard. In that case only
                    // the KontoFoerdermittel event fires.
                    KontoFoerdermittelId = value != null ? value.Id : 0;
                    OnPropertyChanged(new global::System.ComponentModel.PropertyChangedEventArgs("KontoFoerdermittel"));
                }
            }
        }

        [global::Vallalia.ComponentModel.OnReferredDeleted(global::Vallalia.ComponentModel.DeleteReferrerAction.SetNull)]
        [DefaultValue(null)]
        public virtual Vallalia.Rechnungswesen.Sachkonto Interimskonto
        {
            get { return _interimskonto; }
            set
            {
                // Same identity guard and key handling as the other Sachkonto references.
                if (!Object.ReferenceEquals(_interimskonto, value))
                {
                    _interimskonto = value;
                    Changed = true;
                    // Key written through the public InterimskontoId setter, so Changed is set a
                    // second time and InterimskontoId is raised whenever the number actually
                    // differs.
                    InterimskontoId = value != null ? value.Id : 0;
                    OnPropertyChanged(new global::System.ComponentModel.PropertyChangedEventArgs("Interimskonto"));
                }
            }
        }

        [Description("Ob dieses Konto als Privatkonto geschlüsselt ist")]
        [TypeConverter(typeof(Vallalia.ComponentModel.JaNeinConverter))]
        [global::Vallalia.ComponentModel.ListBrowsable(false)]
        public virtual Boolean Privatkonto
        {
            get { return _privatkonto; }
            set
            {
                // Plain bool with the same change guard. The JaNeinConverter attribute affects
                // only type conversion, not what is stored here.
                if (_privatkonto != value)
                {
                    _privatkonto = value;
                    Changed = true;
                    OnPropertyChanged(new global::System.ComponentModel.PropertyChangedEventArgs("Privatkonto"));
                }
            }
        }

        [global::System.ComponentModel.Category("Steuer")]
        [Description("Gültigkeitsbereich für einen Steuerschlüssel")]
        [global::Vallalia.ComponentModel.ListBrowsable(false)]
        public virtual Vallalia.Steuerbereiche Steuerbereich
        {
            get { return _steuerbereich; }
            set
            {
                // Steuerbereich and Steuerschluessel are separate members. Changing the area
                // neither clears nor checks the selected tax key.
                if (_steuerbereich != value)
                {
                    _steuerbereich = value;
                    Changed = true;
                    OnPropertyChanged(new global::System.ComponentModel.PropertyChangedEventArgs("Steuerbereich"));
                }
            }
        }

        [global::System.ComponentModel.Category("Steuer")]
        [DisplayName("Steuerschlüssel")]
        [Description("Ein Steuerschlüssel der automatisch mit diesem Konto verarbeitet wird")]
        [global::Vallalia.ComponentModel.ListBrowsable(false)]
        [global::Vallalia.ComponentModel.OnReferredDeleted(global::Vallalia.ComponentModel.DeleteReferrerAction.SetNull)]
        [DefaultValue(null)]
        public virtual Vallalia.Rechnungswesen.Steuerschluessel Steuerschluessel
        {
            get { return _steuerschluessel; }
            set
            {
                // Same object-plus-key pairing as the account references, but typed
                // Steuerschluessel. IsDisconnectedPropertyKonto does not list it, while
                // Get/SetDisconnectedPropertyValue still handle it in object or key form.
                if (!Object.ReferenceEquals(_steuerschluessel, value))
                {
                    _steuerschluessel = value;
                    Changed = true;
                    // A tax key object with Id 6 sets SteuerschluesselId to 6, and null sets it to
                    // 0, exactly like the account references.
                    SteuerschluesselId = value != null ? value.Id : 0;
                    OnPropertyChanged(new global::System.ComponentModel.PropertyChangedEventArgs("Steuerschluessel"));
                }
            }
        }

        public virtual String XbrlKey
        {
            get { return _xbrlKey; }
            set
            {
                // String inequality compares text, so a different instance with the same
                // characters raises nothing. null and an empty string count as different values
                // and do raise.
                if (_xbrlKey != value)
                {
                    _xbrlKey = value;
                    Changed = true;
                    OnPropertyChanged(new global::System.ComponentModel.PropertyChangedEventArgs("XbrlKey"));
                }
            }
        }

        [global::Vallalia.ComponentModel.OnReferredDeleted(global::Vallalia.ComponentModel.DeleteReferrerAction.SetNull)]
        [DefaultValue(null)]
        public virtual Vallalia.Rechnungswesen.Sachkonto UmbKonto
        {
            get { return _umbKonto; }
            set
            {
                // Same identity guard and key sync. UmbKonto is the reference that UmbKontoProzent
                // and UmbKontoTyp sit beside, but the setter does not touch either of them.
                if (!Object.ReferenceEquals(_umbKonto, value))
                {
                    _umbKonto = value;
                    Changed = true;
                    // A new UmbKonto with Id 21 leaves UmbKontoId at 21. Clearing it with null
                    // drops the key to 0 as well.
                    UmbKontoId = value != null ? value.Id : 0;
                    OnPropertyChanged(new global::System.ComponentModel.PropertyChangedEventArgs("UmbKonto"));
                }
            }
        }

        [global::Vallalia.ComponentModel.DisplayFormat("0.000000000")]
        public virtual Decimal UmbKontoProzent
        {
            get { return _umbKontoProzent; }
            set
            {
                // Decimal comparison ignores scale: writing 0.50m over 0.5m counts as equal,
                // raises nothing, and the stored value keeps the earlier scale. No range check is
                // applied, so negative or values above 100 are stored as given.
                if (_umbKontoProzent != value)
                {
                    _umbKontoProzent = value;
                    Changed = true;
                    OnPropertyChanged(new global::System.ComponentModel.PropertyChangedEventArgs("UmbKontoProzent"));
                }
            }
        }

        public virtual Vallalia.SachkontoUmbKontotyp UmbKontoTyp
        {
            get { return _umbKontoTyp; }
            set
            {
                // Enum stored without validation; any integer cast into SachkontoUmbKontotyp is
                // accepted, matching the unchecked Int32 conversion in
                // SetDisconnectedPropertyValue.
                if (_umbKontoTyp != value)
                {
                    _umbKontoTyp = value;
                    Changed = true;
                    OnPropertyChanged(new global::System.ComponentModel.PropertyChangedEventArgs("UmbKontoTyp"));
                }
            }
        }

        public virtual Vallalia.Bestandsgruppe Bestandsgruppe
        {
            get { return _bestandsgruppe; }
            set
            {
                // Enum with the usual change guard. It has no entry in GetDisconnectedProperty, so
                // generic name lookups return None for it.
                if (_bestandsgruppe != value)
                {
                    _bestandsgruppe = value;
                    Changed = true;
                    OnPropertyChanged(new global::System.ComponentModel.PropertyChangedEventArgs("Bestandsgruppe"));
                }
            }
        }

        [global::Vallalia.ComponentModel.OnReferredDeleted(global::Vallalia.ComponentModel.DeleteReferrerAction.SetNull)]
        [DefaultValue(null)]
        public virtual Vallalia.Rechnungswesen.Sachkonto InterimskontoDebitor
        {
            get { return _interimskontoDebitor; }
            set
            {
                // Interim account for the debtor side. It is reached generically through the Ex
                // enum (InterimDebitor) rather than DisconnectedSachkontodatenProperties.
                if (!Object.ReferenceEquals(_interimskontoDebitor, value))
                {
                    _interimskontoDebitor = value;
                    Changed = true;
                    // Syncs InterimskontoDebitorId the same way as the other references: new
                    // object's Id, or 0 for null.
                    InterimskontoDebitorId = value != null ? value.Id : 0;
                    OnPropertyChanged(new global::System.ComponentModel.PropertyChangedEventArgs("InterimskontoDebitor"));
                }
            }
        }

        [global::Vallalia.ComponentModel.OnReferredDeleted(global::Vallalia.ComponentModel.DeleteReferrerAction.SetNull)]
        [DefaultValue(null)]
        public virtual Vallalia.Rechnungswesen.Sachkonto InterimskontoKreditor
        {
            get { return _interimskontoKreditor; }
            set
            {
                // Creditor counterpart of InterimskontoDebitor, with identical handling and its
                // own key and Loaded flag.
                if (!Object.ReferenceEquals(_interimskontoKreditor, value))
                {
                    _interimskontoKreditor = value;
                    Changed = true;
                    // The key write precedes the InterimskontoKreditor event, so at that point
                    // both members already reflect the new value.
                    InterimskontoKreditorId = value != null ? value.Id : 0;
                    OnPropertyChanged(new global::System.ComponentModel.PropertyChangedEventArgs("InterimskontoKreditor"));
                }
            }
        }

        public virtual Vallalia.KontenVerdichtung Verdichtung
        {
            get { return _verdichtung; }
            set
            {
                // Independent of Verdichtungskonto despite the related name. Setting one does not
                // change, clear or validate the other.
                if (_verdichtung != value)
                {
                    _verdichtung = value;
                    Changed = true;
                    OnPropertyChanged(new global::System.ComponentModel.PropertyChangedEventArgs("Verdichtung"));
                }
            }
        }

        [global::Vallalia.ComponentModel.OnReferredDeleted(global::Vallalia.ComponentModel.DeleteReferrerAction.SetNull)]
        [DefaultValue(null)]
        public virtual Vallalia.Rechnungswesen.BuchungTextbaustein Textbaustein
        {
            get { return _textbaustein; }
            set
            {
                // Typed BuchungTextbaustein rather than an account. Its Id still flows into
                // TextbausteinId exactly as for the account references.
                if (!Object.ReferenceEquals(_textbaustein, value))
                {
                    _textbaustein = value;
                    Changed = true;
                    // A text block with Id 3 yields TextbausteinId 3, and null yields 0.
                    // IsDisconnectedPropertyKontoEx reports false for Textbaustein because it is
                    // not a Konto.
                    TextbausteinId = value != null ? value.Id : 0;
                    OnPropertyChanged(new global::System.ComponentModel.PropertyChangedEventArgs("Textbaustein"));
                }
            }
        }

        [global::Vallalia.ComponentModel.OnReferredDeleted(global::Vallalia.ComponentModel.DeleteReferrerAction.SetNull)]
        [DefaultValue(null)]
        public virtual Vallalia.Rechnungswesen.Konto Verdichtungskonto
        {
            get { return _verdichtungskonto; }
            set
            {
                // Typed as the general Konto rather than Sachkonto, so any Konto instance is
                // accepted. SetDisconnectedPropertyValueEx accordingly tests value is Konto for
                // this member.
                if (!Object.ReferenceEquals(_verdichtungskonto, value))
                {
                    _verdichtungskonto = value;
                    Changed = true;
                    // Key sync is the same as for the Sachkonto references;
                    // IsDisconnectedPropertyKontoEx lists this member as an account reference.
                    VerdichtungskontoId = value != null ? value.Id : 0;
                    OnPropertyChanged(new global::System.ComponentModel.PropertyChangedEventArgs("Verdichtungskonto"));
                }
            }
        }

        [TypeConverter(typeof(Vallalia.ComponentModel.JaNeinConverter))]
        public virtual Boolean KeineUstVaZuordnung
        {
            get { return _keineUstVaZuordnung; }
            set
            {
                // Bool with the usual guard. Its generic Ex name is IgnoreUstVa, not
                // KeineUstVaZuordnung.
                if (_keineUstVaZuordnung != value)
                {
                    _keineUstVaZuordnung = value;
                    Changed = true;
                    OnPropertyChanged(new global::System.ComponentModel.PropertyChangedEventArgs("KeineUstVaZuordnung"));
                }
            }
        }

        [global::System.ComponentModel.Browsable(false)]
        public Boolean HauptKontoLoaded
        {
            // Plain flag with no event and no Changed marking. Within this class it is only
            // cleared, by HauptKontoId when the key no longer matches the loaded object.
            get { return _hauptKontoLoaded; }
            set { _hauptKontoLoaded = value; }
        }

        public virtual Int64 HauptKontoId
        {
            get
            {
                // A loaded object wins over the stored key, and it is read through the virtual
                // HauptKonto property, so an override decides the result. The stored key only
                // shows while no object is loaded: a reference held just as key 17 reports 17.
                if (HauptKonto != null)
                {
                    return HauptKonto.Id;
                }

                // Reached for unloaded references. The value is 0 when no key has been set or the
                // reference was cleared.
                return this._hauptKontoId;
            }

            set
            {
                // if value has not changed, nothing to do
                if (this._hauptKontoId == value)
                {
                    // The guard reads the field, not the getter. With a loaded object of Id 42,
                    // assigning 42 returns here because the field also holds 42 after the object
                    // setter synced it.
                    return;
                }

                // otherwise store value, and raise property changed events
                this._hauptKontoId = value;
                // Raised before Changed is set and before the mismatch check. A handler reading
                // HauptKontoId at this moment still gets the old object's Id if one is loaded,
                // because the getter prefers the object until the reset below runs.
                OnPropertyChanged("HauptKontoId");
                Changed = true;

                // check if navigation property is actually loaded and pointing to something else than dependend
                if ((this._hauptKonto != null) && (this._hauptKonto.Id != this._hauptKontoId))
                {
                    // Trace for key 7 assigned while an object with Id 3 is loaded: the field
                    // becomes 7, the mismatch sends HauptKonto = null, and that setter calls
                    // HauptKontoId = 0, which overwrites the field with 0. This raises
                    // HauptKontoId and HauptKonto once more.
                    HauptKonto = null;
                    // Marks the reference as no longer loaded, since after the reset only the key
                    // describes it.
                    _hauptKontoLoaded = false;
                    // Restores the requested key after the nested reset wrote 0 into it. Without
                    // this line the trace above would end with key 0 instead of 7, and the event
                    // on the next line reports the restored key.
                    _hauptKontoId = value;
                    OnPropertyChanged("HauptKontoId");
                }
            }
        }

        /// <summary>
        /// Writes object and key straight into the fields, bypassing the public setters: Changed is
        /// not set, HauptKontoId is not raised and the Loaded flag is untouched. Only HauptKonto is
        /// raised, and only when raisePropertyChanged is true. As protected internal it can be
        /// called from this assembly and from subclasses.
        /// </summary>
        protected internal void SetHauptKonto(Vallalia.Rechnungswesen.Sachkonto value, Boolean raisePropertyChanged)
        {
            this._hauptKonto = value;

            // null clears the key to 0 too, so SetHauptKonto(null, ...) removes a stored key of an
            // unloaded reference. This differs from HauptKonto = null, which does nothing when the
            // object is already null.
            if (value == null)
            {
                this._hauptKontoId = default(Int64);
            }

            else
            {
                this._hauptKontoId = value.Id;
            }

            // There is no equality guard, so passing the same instance again still raises
            // HauptKonto when raisePropertyChanged is true.
            if (raisePropertyChanged)
            {
                OnPropertyChanged("HauptKonto");
            }
        }


        [global::System.ComponentModel.Browsable(false)]
        public Boolean EbKontoLoaded
        {
            // Same plain flag as HauptKontoLoaded: no event, no dirty marking, and only cleared by
            // the key setter within this class.
            get { return this._ebKontoLoaded; }
            set { this._ebKontoLoaded = value; }
        }

        public virtual Int64 EbKontoId
        {
            get
            {
                // BaseObjectEquals compares this getter, so a loaded EbKonto with Id 9 and an
                // unloaded reference storing key 9 compare equal.
                if (EbKonto != null)
                {
                    return EbKonto.Id;
                }
                // The stored key for an unloaded EbKonto. It is 0 after construction or after the
                // reference was cleared.
                return this._ebKontoId;
            }

            set
            {
                // if value has not changed, nothing to do
                if (this._ebKontoId == value)
                {
                    return;
                }
                // otherwise store value, and raise property changed events
                this._ebKontoId = value;
                // At this point a loaded object with the old Id is still in place, so listeners
                // reading EbKontoId during this event see the old number if an object is loaded.
                OnPropertyChanged("EbKontoId");
                Changed = true;

                // check if navigation property is actually loaded and pointing to something else than dependend
                if ((this._ebKonto != null) && (this._ebKonto.Id != this._ebKontoId))
                {
                    // Assigning null through the property rather than the field is what makes the
                    // reset raise EbKonto and mark Changed. The nested key write of 0 it causes is
                    // undone two lines down.
                    EbKonto = null;
                    this._ebKontoLoaded = false;
                    // Puts back the requested key that the nested EbKonto = null overwrote with 0.
                    this._ebKontoId = value;
                    this.OnPropertyChanged("EbKontoId");
                }
            }
        }

        /// <summary>
        /// Unlike the EbKonto setter, this runs even when the same instance is passed again. With
        /// raisePropertyChanged true it raises EbKonto on every call, and it never marks the record
        /// as changed.
        /// </summary>
        protected internal void SetEbKonto(Vallalia.Rechnungswesen.Sachkonto value, Boolean raisePropertyChanged)
        {
            this._ebKonto = value;

            if (value == null)
            {
                // A null object means no reference, so the key drops to 0 along with it.
                this._ebKontoId = default(Int64);
            }

            else
            {
                this._ebKontoId = value.Id;
            }

            // Passing false makes the assignment silent: no event and no Changed flag, so bound
            // views are not notified.
            if (raisePropertyChanged)
            {
                OnPropertyChanged("EbKonto");
            }
        }
        

        [global::System.ComponentModel.Browsable(false)]
        public Boolean ZinsKontoLoaded
        {
            // Same plain flag pattern; not serialized separately from the other fields, so it
            // travels with the object as stored.
            get { return _zinsKontoLoaded; }
            set { _zinsKontoLoaded = value; }
        }

        public virtual Int64 ZinsKontoId
        {
            get
            {
                // ZinsKonto is read through the virtual property, so an override of ZinsKonto also
                // decides what this getter returns.
                if (ZinsKonto != null)
                {
                    return ZinsKonto.Id;
                }

                // The stored key; non-zero here means a reference that is known by number but not
                // loaded.
                return this._zinsKontoId;
            }

            set
            {
                // if value has not changed, nothing to do
                if (this._zinsKontoId == value)
                {
                    return;
                }

                // otherwise store value, and raise property changed events
                this._zinsKontoId = value;
                // First of up to three ZinsKontoId notifications in one assignment, when the
                // mismatch reset below runs.
                OnPropertyChanged("ZinsKontoId");
                Changed = true;

                // check if navigation property is actually loaded and pointing to something else than dependend
                if ((this._zinsKonto != null) && (this._zinsKonto.Id != this._zinsKontoId))
                {
                    // Only a loaded object with a different Id is dropped. Setting ZinsKontoId
                    // while no object is loaded just stores the key and leaves the Loaded flag as
                    // it was.
                    ZinsKonto = null;
                    _zinsKontoLoaded = false;
                    _zinsKontoId = value;
                    // Raised again with the restored key, so the last ZinsKontoId event of an
                    // assignment carries the requested value.
                    OnPropertyChanged("ZinsKontoId");
                }
            }
        }

        /// <summary>
        /// Takes value.Id at call time. The getter reads the object's Id live, whereas the field
        /// keeps the number captured here until the reference is reassigned.
        /// </summary>
        protected internal void SetZinsKonto(Vallalia.Rechnungswesen.Sachkonto value, Boolean raisePropertyChanged)
        {
            this._zinsKonto = value;

            if (value == null)
            {
                this._zinsKontoId = default(Int64);
            }
            else
            {
                // The object's current Id becomes the stored key, for example 11 for an account
                // with Id 11.
                this._zinsKontoId = value.Id;
            }

            if (raisePropertyChanged)
            {
                OnPropertyChanged("ZinsKonto");
            }
        }

        [global::System.ComponentModel.Browsable(false)]
        public Boolean KontoAutoUmbLoaded
        {
            // Plain flag, same rules as the other Loaded properties.
            get { return _kontoAutoUmbLoaded; }
            set { _kontoAutoUmbLoaded = value; }
        }

        public virtual Int64 KontoAutoUmbId
        {
            get
            {
                // A loaded object overrides the stored key here, as in every Id getter of this
                // class.
                if (KontoAutoUmb != null)
                {
                    return KontoAutoUmb.Id;
                }

                return this._kontoAutoUmbId;
            }

            set
            {
                // if value has not changed, nothing to do
                if (this._kontoAutoUmbId == value)
                {
                    // Assigning the key already stored returns at once, even if a loaded object
                    // has a different Id. The mismatch check below is only reached on a real key
                    // change.
                    return;
                }

                // otherwise store value, and raise property changed events
                this._kontoAutoUmbId = value;
                // Raised before the mismatch check, so the key event can precede the object's
                // removal.
                OnPropertyChanged("KontoAutoUmbId");
                Changed = true;

                // check if navigation property is actually loaded and pointing to something else than dependend
                if ((this._kontoAutoUmb != null) && (this._kontoAutoUmb.Id != this._kontoAutoUmbId))
                {
                    // Passing 0 while an object with Id 12 is loaded clears both: the field
                    // becomes 0, 12 differs, KontoAutoUmb is set to null, its nested key write of
                    // 0 returns early at the guard, and the field is set to 0 again below.
                    KontoAutoUmb = null;
                    _kontoAutoUmbLoaded = false;
                    _kontoAutoUmbId = value;
                    OnPropertyChanged("KontoAutoUmbId");
                }
            }
        }

        /// <summary>
        /// Direct write of object and key, with no guard, no dirty marking and no KontoAutoUmbId
        /// event. This differs from the public KontoAutoUmb setter.
        /// </summary>
        protected internal void SetKontoAutoUmb(Vallalia.Rechnungswesen.Sachkonto value, Boolean raisePropertyChanged)
        {
            _kontoAutoUmb = value;

            if (value == null)
            {
                this._kontoAutoUmbId = default(Int64);
            }
            else
            {
                this._kontoAutoUmbId = value.Id;
            }

            if (raisePropertyChanged)
            {
                OnPropertyChanged("KontoAutoUmb");
            }
        }

        [global::System.ComponentModel.Browsable(false)]
        public Boolean KontoLfdAfALoaded
        {
            // Plain flag with no event, same rules as the other Loaded properties.
            get { return this._kontoLfdAfALoaded; }
            set { this._kontoLfdAfALoaded = value; }
        }

        public virtual Int64 KontoLfdAfAId
        {
            get
            {
                // Uses the virtual KontoLfdAfA property, so a loaded object's Id wins over the
                // stored field.
                if (this.KontoLfdAfA != null)
                {
                    return this.KontoLfdAfA.Id;
                }

                return this._kontoLfdAfAId;
            }

            set
            {
                // if value has not changed, nothing to do
                if (this._kontoLfdAfAId == value)
                {
                    return;
                }

                // otherwise store value, and raise property changed events
                this._kontoLfdAfAId = value;
                // When this event fires, the old object may still be loaded, so a listener reading
                // KontoLfdAfAId can still get the old object's Id. The value changes only once the
                // check below removes the object.
                this.OnPropertyChanged("KontoLfdAfAId");
                Changed = true;

                // check if navigation property is actually loaded and pointing to something else than dependend
                if ((this._kontoLfdAfA != null) && (this._kontoLfdAfA.Id != this._kontoLfdAfAId))
                {
                    // Removing the mismatched object raises KontoLfdAfA and a nested KontoLfdAfAId
                    // for 0 before the key is restored on the following lines.
                    this.KontoLfdAfA = null;
                    this._kontoLfdAfALoaded = false;
                    this._kontoLfdAfAId = value;
                    this.OnPropertyChanged("KontoLfdAfAId");
                }
            }
        }

        /// <summary>
        /// Leaves KontoLfdAfALoaded as it was, unlike the key setter, which clears it on a
        /// mismatch.
        /// </summary>
        protected internal void SetKontoLfdAfA(Vallalia.Rechnungswesen.Sachkonto value, Boolean raisePropertyChanged)
        {
            // Object written first so the key derived from it below matches.
            this._kontoLfdAfA = value;

            if (value == null)
            {
                this._kontoLfdAfAId = default(Int64);
            }

            else
            {
                this._kontoLfdAfAId = value.Id;
            }

            if (raisePropertyChanged)
            {
                OnPropertyChanged("KontoLfdAfA");
            }
        }

        [global::System.ComponentModel.Browsable(false)]
        public Boolean KontoSonderAfALoaded
        {
            // Plain flag; not consulted by any getter or setter in this class.
            get { return _kontoSonderAfALoaded; }
            set { _kontoSonderAfALoaded = value; }
        }

        public virtual Int64 KontoSonderAfAId
        {
            get
            {
                // Returns the loaded object's Id when present, otherwise the stored field.
                if (KontoSonderAfA != null)
                {
                    return KontoSonderAfA.Id;
                }

                return this._kontoSonderAfAId;
            }

            set
            {
                // if value has not changed, nothing to do
                if (this._kontoSonderAfAId == value)
                {
                    return;
                }

                // otherwise store value, and raise property changed events
                this._kontoSonderAfAId = value;
                // Raised before Changed, as in every key setter here.
                OnPropertyChanged("KontoSonderAfAId");
                Changed = true;

                // check if navigation property is actually loaded and pointing to something else than dependend
                if ((this._kontoSonderAfA != null) && (this._kontoSonderAfA.Id != this._kontoSonderAfAId))
                {
                    // This nested assignment sets Changed again, which the outer setter already
                    // did. Changed only ever goes to true here.
                    KontoSonderAfA = null;
                    _kontoSonderAfALoaded = false;
                    _kontoSonderAfAId = value;
                    OnPropertyChanged("KontoSonderAfAId");
                }
            }
        }

        /// <summary>
        /// SetKontoSonderAfA(account with Id 31, false) leaves object and key at 31 with no event
        /// and no Changed flag.
        /// </summary>
        protected internal void SetKontoSonderAfA(Vallalia.Rechnungswesen.Sachkonto value, Boolean raisePropertyChanged)
        {
            this._kontoSonderAfA = value;

            if (value == null)
            {
                // Key set to the default 0 for a null object.
                this._kontoSonderAfAId = default(Int64);
            }

            else
            {
                this._kontoSonderAfAId = value.Id;
            }

            // The event name is the object's, not KontoSonderAfAId, even though the key may also
            // have changed.
            if (raisePropertyChanged)
            {
                this.OnPropertyChanged("KontoSonderAfA");
            }
        }

        [global::System.ComponentModel.Browsable(false)]
        public Boolean KontoFoerdermittelLoaded
        {
            // Plain flag, same rules as the others.
            get { return _kontoFoerdermittelLoaded; }
            set { _kontoFoerdermittelLoaded = value; }
        }

        public virtual Int64 KontoFoerdermittelId
        {
            get
            {
                // BaseObjectEquals and GetDisconnectedPropertyValue both read this getter, so the
                // loaded object's Id or the stored key is what comparisons and generic reads see.
                if (KontoFoerdermittel != null)
                {
                    return KontoFoerdermittel.Id;
                }

                return this._kontoFoerdermittelId;
            }

            set
            {
                // if value has not changed, nothing to do
                if (this._kontoFoerdermittelId == value)
                {
                    return;
                }

                // otherwise store value, and raise property changed events
                this._kontoFoerdermittelId = value;
                // Key stored and announced before the loaded object is checked against it.
                OnPropertyChanged("KontoFoerdermittelId");
                Changed = true;

                // check if navigation property is actually loaded and pointing to something else than dependend
                if ((this._kontoFoerdermittel != null) && (this._kontoFoerdermittel.Id != this._kontoFoerdermittelId))
                {
                    // Drops a loaded object whose Id no longer matches the new key, through the
                    // public setter, so KontoFoerdermittel is raised.
                    KontoFoerdermittel = null;
                    _kontoFoerdermittelLoaded = false;
                    _kontoFoerdermittelId = value;
                    OnPropertyChanged("KontoFoerdermittelId");
                }
            }
        }

        /// <summary>
        /// Bypasses the guard and the dirty marking; only the KontoFoerdermittel event is optional.
        /// </summary>
        protected internal void SetKontoFoerdermittel(Vallalia.Rechnungswesen.Sachkonto value, Boolean raisePropertyChanged)
        {
            _kontoFoerdermittel = value;

            if (value == null)
            {
                this._kontoFoerdermittelId = default(Int64);
            }
            else
            {
                this._kontoFoerdermittelId = value.Id;
            }

            // With false, no notification of any kind is sent for this assignment.
            if (raisePropertyChanged)
            {
                OnPropertyChanged("KontoFoerdermittel");
            }
        }

        [global::System.ComponentModel.Browsable(false)]
        public Boolean InterimskontoLoaded
        {
            // Plain flag, same rules as the others.
            get { return _interimskontoLoaded; }
            set { _interimskontoLoaded = value; }
        }

        public virtual Int64 InterimskontoId
        {
            get
            {
                // Loaded object's Id first, stored key otherwise.
                if (Interimskonto != null)
                {
                    return Interimskonto.Id;
                }

                return this._interimskontoId;
            }

            set
            {
                // if value has not changed, nothing to do
                if (this._interimskontoId == value)
                {
                    return;
                }

                // otherwise store value, and raise property changed events
                this._interimskontoId = value;
                // Announces the new key before any mismatched object is removed.
                OnPropertyChanged("InterimskontoId");
                Changed = true;

                // check if navigation property is actually loaded and pointing to something else than dependend
                if ((this._interimskonto != null) && (this._interimskonto.Id != this._interimskontoId))
                {
                    // The nested reset writes key 0 and raises Interimskonto before the requested
                    // key is restored below.
                    Interimskonto = null;
                    _interimskontoLoaded = false;
                    _interimskontoId = value;
                    OnPropertyChanged("InterimskontoId");
                }
            }
        }

        /// <summary>
        /// Same direct assignment as the other Set methods: fields only, optional object event, no
        /// Changed.
        /// </summary>
        protected internal void SetInterimskonto(Vallalia.Rechnungswesen.Sachkonto value, Boolean raisePropertyChanged)
        {
            _interimskonto = value;


            // A null object zeroes the key too, dropping any stored key of an unloaded reference.
            if (value == null)
            {
                this._interimskontoId = default(Int64);
            }

            else
            {
                this._interimskontoId = value.Id;
            }

            if (raisePropertyChanged)
            {
                OnPropertyChanged("Interimskonto");
            }
        }

        [global::System.ComponentModel.Browsable(false)]
        public Boolean SteuerschluesselLoaded
        {
            // Plain flag, same rules as the account reference flags.
            get { return _steuerschluesselLoaded; }
            set { _steuerschluesselLoaded = value; }
        }

        public virtual Int64 SteuerschluesselId
        {
            get
            {
                // The tax key object's Id overrides the stored number while it is loaded.
                if (Steuerschluessel != null)
                {
                    return Steuerschluessel.Id;
                }

                return this._steuerschluesselId;
            }

            set
            {
                // if value has not changed, nothing to do
                if (this._steuerschluesselId == value)
                {
                    return;
                }

                // otherwise store value, and raise property changed events
                this._steuerschluesselId = value;
                // Raised before the mismatch check. A loaded tax key with a different Id is
                // removed only afterwards.
                OnPropertyChanged("SteuerschluesselId");
                Changed = true;

                // check if navigation property is actually loaded and pointing to something else than dependend
                if ((this._steuerschluessel != null) && (this._steuerschluessel.Id != this._steuerschluesselId))
                {
                    // Drops the loaded tax key through the public setter, raising
                    // Steuerschluessel; the key is restored to the requested number right after.
                    Steuerschluessel = null;
                    _steuerschluesselLoaded = false;
                    _steuerschluesselId = value;
                    OnPropertyChanged("SteuerschluesselId");
                }
            }
        }

        /// <summary>
        /// Typed Steuerschluessel; otherwise identical to the account Set methods: direct field
        /// writes, no dirty marking.
        /// </summary>
        protected internal void SetSteuerschluessel(Vallalia.Rechnungswesen.Steuerschluessel value, Boolean raisePropertyChanged)
        {
            _steuerschluessel = value;

            if (value == null)
            {
                // Null tax key gives key 0.
                this._steuerschluesselId = default(Int64);
            }

            else
            {
                this._steuerschluesselId = value.Id;
            }

            if (raisePropertyChanged)
            {
                OnPropertyChanged("Steuerschluessel");
            }
        }

        [global::System.ComponentModel.Browsable(false)]
        public Boolean UmbKontoLoaded
        {
            // Plain flag, same rules as the others.
            get { return _umbKontoLoaded; }
            set { _umbKontoLoaded = value; }
        }

        public virtual Int64 UmbKontoId
        {
            get
            {
                // Loaded UmbKonto's Id wins over the field.
                if (UmbKonto != null)
                {
                    return UmbKonto.Id;
                }

                return this._umbKontoId;
            }

            set
            {
                // if value has not changed, nothing to do
                if (this._umbKontoId == value)
                {
                    return;
                }

                // otherwise store value, and raise property changed events
                this._umbKontoId = value;
                // First notification of the new key; further ones follow if a mismatched object is
                // removed.
                OnPropertyChanged("UmbKontoId");
                Changed = true;

                // check if navigation property is actually loaded and pointing to something else than dependend
                if ((this._umbKonto != null) && (this._umbKonto.Id != this._umbKontoId))
                {
                    // Object cleared through its setter, which also writes key 0 before the
                    // restore below.
                    UmbKonto = null;
                    _umbKontoLoaded = false;
                    _umbKontoId = value;
                    OnPropertyChanged("UmbKontoId");
                }
            }
        }

        /// <summary>
        /// Direct assignment without guard or Changed, with the UmbKonto event only on request.
        /// </summary>
        protected internal void SetUmbKonto(Vallalia.Rechnungswesen.Sachkonto value, Boolean raisePropertyChanged)
        {
            _umbKonto = value;

            if (value == null)
            {
                this._umbKontoId = default(Int64);
            }
            else
            {
                this._umbKontoId = value.Id;
            }

            if (raisePropertyChanged)
            {
                OnPropertyChanged("UmbKonto");
            }
        }

        [global::System.ComponentModel.Browsable(false)]
        public Boolean InterimskontoDebitorLoaded
        {
            // Plain flag for the debtor interim account; same rules as the others.
            get { return this._interimskontoDebitorLoaded; }
            set { this._interimskontoDebitorLoaded = value; }
        }

        public virtual Int64 InterimskontoDebitorId
        {
            get
            {
                // Loaded debtor interim account's Id wins over the stored key.
                if (InterimskontoDebitor != null)
                {
                    return InterimskontoDebitor.Id;
                }

                return _interimskontoDebitorId;
            }

            set
            {
                // if value has not changed, nothing to do
                if (this._interimskontoDebitorId == value)
                {
                    return;
                }

                // otherwise store value, and raise property changed events
                this._interimskontoDebitorId = value;
                // Raised before Changed and before a mismatched object is removed.
                OnPropertyChanged("InterimskontoDebitorId");
                Changed = true;

                // check if navigation property is actually loaded and pointing to something else than dependend
                if ((this._interimskontoDebitor != null) && (this._interimskontoDebitor.Id != this._interimskontoDebitorId))
                {
                    // Removes the mismatched object via the public setter, so InterimskontoDebitor
                    // is raised as well.
                    InterimskontoDebitor = null;
                    _interimskontoDebitorLoaded = false;
                    _interimskontoDebitorId = value;
                    OnPropertyChanged("InterimskontoDebitorId");
                }
            }
        }

        /// <summary>
        /// Reached generically through SetDisconnectedPropertyValueEx only indirectly: that method
        /// uses the public setters, not this one.
        /// </summary>
        protected internal void SetInterimskontoDebitor(Vallalia.Rechnungswesen.Sachkonto value, Boolean raisePropertyChanged)
        {
            _interimskontoDebitor = value;

            if (value == null)
            {
                _interimskontoDebitorId = default(Int64);
            }

            else
            {
                _interimskontoDebitorId = value.Id;
            }

            if (raisePropertyChanged)
            {
                OnPropertyChanged("InterimskontoDebitor");
            }
        }

        [global::System.ComponentModel.Browsable(false)]
        public Boolean InterimskontoKreditorLoaded
        {
            // Plain flag for the creditor interim account.
            get { return _interimskontoKreditorLoaded; }
            set { _interimskontoKreditorLoaded = value; }
        }

        public virtual Int64 InterimskontoKreditorId
        {
            get
            {
                // Loaded creditor interim account's Id wins over the stored key.
                if (InterimskontoKreditor != null)
                {
                    return InterimskontoKreditor.Id;
                }

                return _interimskontoKreditorId;
            }

            set
            {
                // if value has not changed, nothing to do
                if (this._interimskontoKreditorId == value)
                {
                    return;
                }

                // otherwise store value, and raise property changed events
                this._interimskontoKreditorId = value;
                // Raised before Changed, as in the other key setters.
                OnPropertyChanged("InterimskontoKreditorId");
                Changed = true;

                // check if navigation property is actually loaded and pointing to something else than dependend
                if ((this._interimskontoKreditor != null) && (this._interimskontoKreditor.Id != this._interimskontoKreditorId))
                {
                    // Same nested reset and restore sequence as in HauptKontoId.
                    InterimskontoKreditor = null;
                    _interimskontoKreditorLoaded = false;
                    _interimskontoKreditorId = value;
                    OnPropertyChanged("InterimskontoKreditorId");
                }
            }
        }

        /// <summary>
        /// Direct assignment, no dirty marking, optional InterimskontoKreditor event.
        /// </summary>
        protected internal void SetInterimskontoKreditor(Vallalia.Rechnungswesen.Sachkonto value, Boolean raisePropertyChanged)
        {
            _interimskontoKreditor = value;

            if (value == null)
            {
                _interimskontoKreditorId = default(Int64);
            }

            else
            {
                _interimskontoKreditorId = value.Id;
            }

            if (raisePropertyChanged)
            {
                OnPropertyChanged("InterimskontoKreditor");
            }
        }

        [global::System.ComponentModel.Browsable(false)]
        public Boolean TextbausteinLoaded
        {
            // Plain flag for the text block reference.
            get { return _textbausteinLoaded; }
            set { _textbausteinLoaded = value; }
        }

        public virtual Int64 TextbausteinId
        {
            get
            {
                // The BuchungTextbaustein object's Id wins while it is loaded.
                if (Textbaustein != null)
                {
                    return Textbaustein.Id;
                }

                return this._textbausteinId;
            }

            set
            {
                // if value has not changed, nothing to do
                if (this._textbausteinId == value)
                {
                    return;
                }

                // otherwise store value, and raise property changed events
                this._textbausteinId = value;
                // Key announced before a mismatched text block is removed.
                OnPropertyChanged("TextbausteinId");
                Changed = true;

                // check if navigation property is actually loaded and pointing to something else than dependend
                if ((this._textbaustein != null) && (this._textbaustein.Id != this._textbausteinId))
                {
                    // Removes the mismatched text block, raising Textbaustein and a nested
                    // TextbausteinId for 0 before the restore.
                    Textbaustein = null;
                    _textbausteinLoaded = false;
                    _textbausteinId = value;
                    OnPropertyChanged("TextbausteinId");
                }
            }
        }

        /// <summary>
        /// Same direct assignment pattern, for the BuchungTextbaustein reference.
        /// </summary>
        protected internal void SetTextbaustein(Vallalia.Rechnungswesen.BuchungTextbaustein value, Boolean raisePropertyChanged)
        {
            _textbaustein = value;

            if (value == null)
            {
                this._textbausteinId = default(Int64);
            }

            else
            {
                this._textbausteinId = value.Id;
            }

            if (raisePropertyChanged)
            {
                OnPropertyChanged("Textbaustein");
            }
        }

        [global::System.ComponentModel.Browsable(false)]
        public Boolean VerdichtungskontoLoaded
        {
            // Plain flag for the Konto-typed Verdichtungskonto reference.
            get { return _verdichtungskontoLoaded; }
            set { _verdichtungskontoLoaded = value; }
        }

        public virtual Int64 VerdichtungskontoId
        {
            get
            {
                // Any loaded Konto's Id wins over the stored field.
                if (Verdichtungskonto != null)
                {
                    return Verdichtungskonto.Id;
                }

                return this._verdichtungskontoId;
            }

            set
            {
                // if value has not changed, nothing to do
                if (this._verdichtungskontoId == value)
                {
                    return;
                }

                // otherwise store value, and raise property changed events
                this._verdichtungskontoId = value;
                // Raised before Changed and before the mismatch check.
                OnPropertyChanged("VerdichtungskontoId");
                Changed = true;

                // check if navigation property is actually loaded and pointing to something else than dependend
                if ((this._verdichtungskonto != null) && (this._verdichtungskonto.Id != this._verdichtungskontoId))
                {
                    // Mismatch reset through the public setter, followed by restoring the
                    // requested key.
                    Verdichtungskonto = null;
                    _verdichtungskontoLoaded = false;
                    _verdichtungskontoId = value;
                    OnPropertyChanged("VerdichtungskontoId");
                }
            }
        }

        /// <summary>
        /// Takes any Konto, matching the property type, and writes both fields directly without
        /// Changed.
        /// </summary>
        protected internal void SetVerdichtungskonto(Vallalia.Rechnungswesen.Konto value, Boolean raisePropertyChanged)
        {
            _verdichtungskonto = value;

            if (value == null)
            {
                _verdichtungskontoId = default(Int64);
            }

            else
            {
                _verdichtungskontoId = value.Id;
            }

            if (raisePropertyChanged)
            {
                OnPropertyChanged("Verdichtungskonto");
            }
        }

        /// <summary>
        /// fixer ToString Aufruf
        /// </summary>
        /// <returns>String</returns>
        public override String ToString()
        {
            // Returns the base-class BezeichnungFibu, or an empty string instead of null when it
            // is unset, so callers never get null from ToString.
            return this.BezeichnungFibu ?? String.Empty;
        }
        
        #endregion Public properties


        #region Static methods

        /// <summary>
        /// Returns true if the current object is a base object of the specified object or
        /// if both objects have the same valued properties defined on the base object (i.e.
        /// the specified object). The derived object may implement more properties, so with
        /// the ignoreProperty callback you can specify properties that should be ignored
        /// when comparing the objects.
        /// </summary>
        /// <param name="x">x one of the objects to check</param>
        /// <param name="y">y one of the objects to check</param>
        public static Boolean BaseObjectEquals(Sachkontodaten x, Sachkontodaten y)
        {
            // Shorthand: null and empty arrays are treated as equal in the base comparison, and no
            // property is ignored.
            return BaseObjectEquals(x, y, true);
        }

        /// <summary>
        /// Returns true if the current object is a base object of the specified object or
        /// if both objects have the same valued properties defined on the base object (i.e.
        /// the specified object). The derived object may implement more properties, so with
        /// the ignoreProperty callback you can specify properties that should be ignored
        /// when comparing the objects.
        /// </summary>
        /// <param name="x">x one of the objects to check</param>
        /// <param name="y">y one of the objects to check</param>
        /// <param name="treatNullAndEmptyArrayAsEqual">A value indicating whether to treat null and empty arrays as equal</param>
        /// <param name="ignoreProperty">Function that returns true if a property should be ignored during the comparison</param>
        public static Boolean BaseObjectEquals(Sachkontodaten x, Sachkontodaten y, Boolean treatNullAndEmptyArrayAsEqual, Predicate<String> ignoreProperty = null)
        {
            // The same reference, including both arguments null, is equal at once.
            if (Object.ReferenceEquals(x, y))
            {
                return true;
            }

            // Exactly one null argument makes the pair unequal without calling ignoreProperty.
            if (x == null || y == null)
            {
                return false;
            }

            // The base-class fields are compared first, with the same ignore callback. That
            // means ignoreProperty also affects the inherited properties.
            if (!Vallalia.Rechnungswesen.Kontodaten.BaseObjectEquals(x, y, treatNullAndEmptyArrayAsEqual, ignoreProperty))
            {
                // A difference in any inherited member ends the comparison before any member of
                // this class is looked at.
                return false;
            }

            // The nested ifs form one AND chain that stops at the first differing member not
            // ignored. ignoreProperty is called only up to that member and receives the property
            // name as a string.
            if ((ignoreProperty != null && ignoreProperty("DisconnectedProperties")) || x.DisconnectedProperties == y.DisconnectedProperties)
            {
                if ((ignoreProperty != null && ignoreProperty("DisconnectedPropertiesEx")) || x.DisconnectedPropertiesEx == y.DisconnectedPropertiesEx)
                {
                    if ((ignoreProperty != null && ignoreProperty("BilanzGuv")) || x.BilanzGuv == y.BilanzGuv)
                    {
                        if ((ignoreProperty != null && ignoreProperty("BilanzGuv43")) || x.BilanzGuv43 == y.BilanzGuv43)
                        {
                            if ((ignoreProperty != null && ignoreProperty("Jahreswechsel")) || x.Jahreswechsel == y.Jahreswechsel)
                            {
                                // References are compared through their Id getters, so the ignore
                                // callback is asked about names such as "HauptKontoId", not
                                // "HauptKonto". A loaded object and an unloaded key with the same
                                // number count as equal.
                                if (((ignoreProperty != null && ignoreProperty("HauptKontoId")) || x.HauptKontoId == y.HauptKontoId) && ((ignoreProperty != null && ignoreProperty("EbKontoId")) || x.EbKontoId == y.EbKontoId))
                                {
                                    if ((ignoreProperty != null && ignoreProperty("ZinsKontoId")) || x.ZinsKontoId == y.ZinsKontoId)
                                    {
                                        if ((ignoreProperty != null && ignoreProperty("KontoAutoUmbId")) || x.KontoAutoUmbId == y.KontoAutoUmbId)
                                        {
                                            if ((ignoreProperty != null && ignoreProperty("KontoLfdAfAId")) || x.KontoLfdAfAId == y.KontoLfdAfAId)
                                            {
                                                if ((ignoreProperty != null && ignoreProperty("KontoSonderAfAId")) || x.KontoSonderAfAId == y.KontoSonderAfAId)
                                                {
                                                    if ((ignoreProperty != null && ignoreProperty("KontoFoerdermittelId")) || x.KontoFoerdermittelId == y.KontoFoerdermittelId)
                                                    {
                                                        if ((ignoreProperty != null && ignoreProperty("InterimskontoId")) || x.InterimskontoId == y.InterimskontoId)
                                                        {
                                                            if ((ignoreProperty != null && ignoreProperty("Privatkonto")) || x.Privatkonto == y.Privatkonto)
                                                            {
                                                                // Steuerbereich and SteuerschluesselId are checked
                                                                // in one condition. Either one differing without
                                                                // being ignored fails the whole comparison.
                                                                if (((ignoreProperty != null && ignoreProperty("Steuerbereich")) || x.Steuerbereich == y.Steuerbereich) && ((ignoreProperty != null && ignoreProperty("SteuerschluesselId")) || x.SteuerschluesselId == y.SteuerschluesselId))
                                                                {
                                                                    // String equality compares text, so null and an
                                                                    // empty XbrlKey differ.
                                                                    // treatNullAndEmptyArrayAsEqual is only passed to
                                                                    // the base comparison and has no effect on this
                                                                    // class's members.
                                                                    if ((ignoreProperty != null && ignoreProperty("XbrlKey")) || x.XbrlKey == y.XbrlKey)
                                                                    {
                                                                        if ((ignoreProperty != null && ignoreProperty("UmbKontoId")) || x.UmbKontoId == y.UmbKontoId)
                                                                        {
                                                                            // Decimal equality ignores scale, so 1.5m and 1.50m
                                                                            // match.
                                                                            if ((ignoreProperty != null && ignoreProperty("UmbKontoProzent")) || x.UmbKontoProzent == y.UmbKontoProzent)
                                                                            {
                                                                                if ((ignoreProperty != null && ignoreProperty("UmbKontoTyp")) || x.UmbKontoTyp == y.UmbKontoTyp)
                                                                                {
                                                                                    if ((ignoreProperty != null && ignoreProperty("Bestandsgruppe")) || x.Bestandsgruppe == y.Bestandsgruppe)
                                                                                    {
                                                                                        if ((ignoreProperty != null && ignoreProperty("InterimskontoDebitorId")) || x.InterimskontoDebitorId == y.InterimskontoDebitorId)
                                                                                        {
                                                                                            if ((ignoreProperty != null && ignoreProperty("InterimskontoKreditorId")) || x.InterimskontoKreditorId == y.InterimskontoKreditorId)
                                                                                            {
                                                                                                // Verdichtung is compared as an enum value;
                                                                                                // Verdichtungskonto is compared separately, by key,
                                                                                                // two steps further.
                                                                                                if ((ignoreProperty != null && ignoreProperty("Verdichtung")) || x.Verdichtung == y.Verdichtung)
                                                                                                {
                                                                                                    if ((ignoreProperty != null && ignoreProperty("TextbausteinId")) || x.TextbausteinId == y.TextbausteinId)
                                                                                                    {
                                                                                                        if ((ignoreProperty != null && ignoreProperty("VerdichtungskontoId")) || x.VerdichtungskontoId == y.VerdichtungskontoId)
                                                                                                        {
                                                                                                            // This is the last member in the chain, and its
                                                                                                            // result is returned directly. The DavonPositionen
                                                                                                            // entries, the Loaded flags and the internal flag
                                                                                                            // bits are not part of the comparison.
                                                                                                            return (ignoreProperty != null && ignoreProperty("KeineUstVaZuordnung")) || x.KeineUstVaZuordnung == y.KeineUstVaZuordnung;
                                                                                                        }
                                                                                                    }
                                                                                                }
                                                                                            }
                                                                                        }
                                                                                    }
                                                                                }
                                                                            }
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // Reached whenever any member in the chain differs and is not ignored.
            return false;
        }
        #endregion Static methods
        #region DavonPositionen

        /// <summary>
        /// Gibt ein <see cref="ReadOnlyCollection{DavonPositionen}"/> der Related Entities des
        /// angegebenen Typs zurück.
        /// </summary>
        /// <value>Das <see cref="Collection{DavonPositionen}"/></value>
        public ReadOnlyCollection<DavonPositionen> DavonPositionen
        {
            get
            {
                // Built lazily: the first read after construction, deserialization or any edit
                // copies and sorts the list, and later reads return the same instance until an
                // edit clears the cache.
                if (this.davonPositionenReadOnly is null)
                {
                    // A copy is sorted so that the backing list keeps insertion order and a
                    // collection handed out earlier stays unchanged by later edits. Holders must
                    // read DavonPositionen again to see changes.
                    List<DavonPositionen> l = new List<DavonPositionen>(this.davonPositionenList);
                    // Ascending by DavonNr via CompareTo; entries added with numbers 3, 1, 2 come
                    // back as 1, 2, 3. List.Sort is not stable, so entries with equal DavonNr may
                    // appear in any relative order.
                    l.Sort((x, y) => x.DavonNr.CompareTo(y.DavonNr));

                    this.davonPositionenReadOnly = new ReadOnlyCollection<DavonPositionen>(l);
                }

                // The same ReadOnlyCollection instance is returned until the next edit, so
                // reference comparisons by callers can detect a rebuild.
                return this.davonPositionenReadOnly;
            }
        }

        internal Boolean ChangedDavonPositionen
        {
            // Bit test: with booleanProperty holding 3, both bits set, 3 & 1 gives 1, so true.
            // With 2 it gives 0, so false.
            get { return (this.booleanProperty & SachDatBooleanProperties.ChangedDavonPositionen) != 0; }
            set
            {
                if (value)
                {
                    // Sets only bit 1 and leaves DavonPositionenLoaded untouched: 2 | 1 = 3.
                    this.booleanProperty |= SachDatBooleanProperties.ChangedDavonPositionen;
                }
                else
                {
                    // The inverted mask clears just this bit: 3 & ~1 = 2, so DavonPositionenLoaded
                    // stays set.
                    this.booleanProperty &= ~SachDatBooleanProperties.ChangedDavonPositionen;
                }
            }
        }

        /// <summary>
        /// Gibt einen Wert zurück, welcher angibt ob die Related Entity der
        /// angegebenen Entity bereits in den Speicher geladen wurde.
        /// </summary>
        /// <value><c>true</c> (wahr), wenn die Related Entity im Speicher ist; ansonsten <c>false</c> (falsch).</value>
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.ReadOnly(true)]
        public Boolean DavonPositionenLoaded
        {
            // Uses bit 2 of the same byte. Like ChangedDavonPositionen it raises no event and does
            // not set Changed, and none of the list methods in this class change it.
            get { return (this.booleanProperty & SachDatBooleanProperties.DavonPositionenLoaded) != 0; }
            set
            {
                if (value)
                {
                    this.booleanProperty |= SachDatBooleanProperties.DavonPositionenLoaded;
                }
                else
                {
                    this.booleanProperty &= ~SachDatBooleanProperties.DavonPositionenLoaded;
                }
            }
        }

        /// <summary>
        /// Lädt die Related Entitites dieser Entität
        /// </summary>
        [global::System.Obsolete("Nur für interne Verwendung")]
        internal void SetDavonPositionen(IEnumerable<DavonPositionen> collection)
        {
            // Marked Obsolete, so every call compiles with a warning. Null is rejected before the
            // list is cleared, so a failed call leaves the previous entries intact.
            if (collection is null)
            {
                throw new ArgumentNullException(nameof(collection));
            }

            // Replaces the entries wholesale without the Id check that AddDavonPosition applies,
            // so duplicates in collection are kept as given.
            this.davonPositionenList.Clear();
            this.davonPositionenList.AddRange(collection);

            // The cache is dropped and the change bit reset, so the freshly loaded entries count
            // as unchanged. No PropertyChanged is raised and DavonPositionenLoaded is not set
            // here.
            this.davonPositionenReadOnly = null;
            this.ChangedDavonPositionen = false;
        }


        /// <summary>
        /// Fügt ein Element der Related Entity-Liste hinzu.
        /// </summary>
        /// <param name="davon">Die hinzuzufügende Entity.</param>
        /// <returns><value>true</value>, wenn die Entity hinzugefügt wurde, ansonsten <value>false</value>.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="davon"/> = <c>null</c></exception>
        public Boolean AddDavonPosition(DavonPositionen davon)
        {
            // Null is rejected with an exception rather than a false result, so false always means
            // an entry with that Id already exists.
            if (davon is null)
            {
                throw new ArgumentNullException(nameof(davon));
            }

            // Duplicates are detected by Id, not by reference: a different instance with an Id
            // already present is rejected with false and no event. Find returns null when nothing
            // matches.
            if (this.davonPositionenList.Find(item => item.Id == davon.Id) != null)
            {
                return false;
            }

            // Order after a real add: list changed, cache cleared, change bit set, then the event.
            // A handler reading DavonPositionen already gets a rebuilt view with the new entry.
            this.davonPositionenList.Add(davon);
            this.davonPositionenReadOnly = null;
            this.ChangedDavonPositionen = true;
            // Only the collection event is raised. Changed from the base class is not set by list
            // edits; the separate ChangedDavonPositionen bit records them.
            OnPropertyChanged("DavonPositionen");

            return true;
        }

        /// <summary>
        /// Entfernt ein Element aus der Related Entity-Liste.
        /// </summary>
        /// <param name="davon">Die zu entfernende Entity.</param>
        /// <returns><value>true</value>, wenn die Entity entfernt wurde, ansonsten <value>false</value>.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="davon"/> = <c>null</c></exception>
        public Boolean RemoveDavonPosition(DavonPositionen davon)
        {
            // As with Add, null throws and false is kept for "no entry with that Id".
            if (davon is null)
            {
                throw new ArgumentNullException(nameof(davon));
            }

            // Looks up the stored entry with the same Id and removes that one. Passing a different
            // instance with a matching Id removes the stored instance.
            DavonPositionen item = this.davonPositionenList.Find(x => x.Id == davon.Id);
            if (item is null)
            {
                return false;
            }

            // Removes the instance found above, which is certainly in the list, so this removal
            // always succeeds.
            this.davonPositionenList.Remove(item);
            this.davonPositionenReadOnly = null;
            this.ChangedDavonPositionen = true;
            this.OnPropertyChanged("DavonPositionen");

            return true;
        }

        /// <summary>
        /// Gibt an ob das angegebene Element in der Related Entity-Liste enthalten ist.
        /// </summary>
        /// <param name="davon">Die gesuchte Entity.</param>
        /// <returns><value>true</value>, wenn die Entity in der Liste gefunden wurde, ansonsten <value>false</value>.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="davon"/> = <c>null</c></exception>
        public Boolean ExistsDavonPosition(DavonPositionen davon)
        {
            if (davon is null)
            {
                throw new ArgumentNullException(nameof(davon));
            }

            // Matches by Id only, and changes no cache, flag or event state.
            return this.davonPositionenList.Exists(item => item.Id == davon.Id);
        }
        #endregion DavonPositionen

        #region Disconnected Properties
        /// <summary>
        /// Gibt die Eigenschaft für eine bestimmte Disconnected Property zurück.
        /// </summary>
        /// <param name="propertyName">Der Disconnected Property-Name</param>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        public static DisconnectedSachkontodatenProperties GetDisconnectedProperty(String propertyName)
        {
            // Exact, case-sensitive match, and a null name falls through to None. Base-class names
            // such as BezeichnungFibu and KonsoKonto resolve too. References are named by their
            // navigation property, e.g. "HauptKonto", unlike the Id names BaseObjectEquals passes
            // to ignoreProperty.
            switch (propertyName)
            {
                case "BezeichnungFibu":
                    return DisconnectedSachkontodatenProperties.BezeichnungFibu;
                case "BezeichnungJAB":
                    return DisconnectedSachkontodatenProperties.BezeichnungJAB;
                case "BezeichnungFremd":
                    return DisconnectedSachkontodatenProperties.BezeichnungFremd;
                case "BezeichnungFremdJAB":
                    return DisconnectedSachkontodatenProperties.BezeichnungFremdJAB;
                case "KonsoKonto":
                    return DisconnectedSachkontodatenProperties.KonsoKonto;
                case "Solmerex":
                    return DisconnectedSachkontodatenProperties.Solmerex;
                case "Ktr":
                    return DisconnectedSachkontodatenProperties.Ktr;
                case "Saldenkontrolle":
                    return DisconnectedSachkontodatenProperties.Saldenkontrolle;
                case "EBilanz":
                    return DisconnectedSachkontodatenProperties.EBilanz;
                case "BilanzGuv":
                    return DisconnectedSachkontodatenProperties.BilanzGuv;
                case "BilanzGuv43":
                    return DisconnectedSachkontodatenProperties.BilanzGuv43;
                case "Jahreswechsel":
                    return DisconnectedSachkontodatenProperties.Jahreswechsel;
                case "HauptKonto":
                    return DisconnectedSachkontodatenProperties.HauptKonto;
                case "EbKonto":
                    return DisconnectedSachkontodatenProperties.EbKonto;
                case "ZinsKonto":
                    return DisconnectedSachkontodatenProperties.ZinsKonto;
                case "KontoAutoUmb":
                    return DisconnectedSachkontodatenProperties.KontoAutoUmb;
                case "KontoLfdAfA":
                    return DisconnectedSachkontodatenProperties.KontoLfdAfA;
                case "KontoSonderAfA":
                    return DisconnectedSachkontodatenProperties.KontoSonderAfA;
                case "KontoFoerdermittel":
                    return DisconnectedSachkontodatenProperties.KontoFoerdermittel;
                case "Interimskonto":
                    return DisconnectedSachkontodatenProperties.Interimskonto;
                case "Privatkonto":
                    return DisconnectedSachkontodatenProperties.Privatkonto;
                case "Steuerbereich":
                    return DisconnectedSachkontodatenProperties.Steuerbereich;
                case "Steuerschluessel":
                    return DisconnectedSachkontodatenProperties.Steuerschluessel;
                case "DavonPositionen":
                    return DisconnectedSachkontodatenProperties.DavonPositionen;
                case "XbrlKey":
                // Two names share one value, so a caller cannot tell from the result which of them
                // was asked for.
                case "XbrlKeysExtended":
                    return DisconnectedSachkontodatenProperties.Xbrl;
                case "UmbKonto":
                    return DisconnectedSachkontodatenProperties.UmbKonto;
                case "UmbKontoProzent":
                    return DisconnectedSachkontodatenProperties.UmbKontoProzent;
                case "UmbKontoTyp":
                    return DisconnectedSachkontodatenProperties.UmbKontoTyp;
            }

            // Any other name, including names served only by the Ex enum, yields None.
            return DisconnectedSachkontodatenProperties.None;
        }

        /// <summary>
        /// Gibt die Eigenschaft für eine bestimmte Disconnected Extended Property zurück.
        /// </summary>
        /// <param name="propertyName">Der Disconnected Property-Name</param>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        public static DisconnectedSachkontodatenExProperties GetDisconnectedPropertyEx(String propertyName)
        {
            // Only these four names resolve, into the separate Ex enum used by
            // Get/SetDisconnectedPropertyValueEx. The name KeineUstVaZuordnung maps to
            // IgnoreUstVa.
            switch (propertyName)
            {
                case "Abstimmen":
                    return DisconnectedSachkontodatenExProperties.Abstimmen;
                case "InterimskontoDebitor":
                    return DisconnectedSachkontodatenExProperties.InterimDebitor;
                case "InterimskontoKreditor":
                    return DisconnectedSachkontodatenExProperties.InterimKreditor;
                case "KeineUstVaZuordnung":
                    return DisconnectedSachkontodatenExProperties.IgnoreUstVa;
            }

            // Every other name, and null, yields the Ex enum's None.
            return DisconnectedSachkontodatenExProperties.None;
        }

        /// <summary>
        /// Gibt einen Wert zurück, welcher angibt ob es sich bei der angegebenen
        /// Disconnected Property um eine Entity handelt.
        /// </summary>
        /// <param name="property">Die Disconnected Property</param>
        /// <returns><value>true</value>, wenn es sich um eine Entity handelt, ansonsten <value>false</value>.</returns>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        public static Boolean IsDisconnectedPropertyKonto(DisconnectedSachkontodatenProperties property)
        {
            // True for the members holding a Konto-derived reference: KonsoKonto from the base
            // class plus the nine local Sachkonto references. Everything else, Steuerschluessel
            // included, returns false.
            switch (property)
            {
                case DisconnectedSachkontodatenProperties.HauptKonto:
                case DisconnectedSachkontodatenProperties.KonsoKonto:
                case DisconnectedSachkontodatenProperties.EbKonto:
                case DisconnectedSachkontodatenProperties.ZinsKonto:
                case DisconnectedSachkontodatenProperties.KontoAutoUmb:
                case DisconnectedSachkontodatenProperties.KontoLfdAfA:
                case DisconnectedSachkontodatenProperties.KontoSonderAfA:
                case DisconnectedSachkontodatenProperties.KontoFoerdermittel:
                case DisconnectedSachkontodatenProperties.Interimskonto:
                case DisconnectedSachkontodatenProperties.UmbKonto:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Gibt einen Wert zurück, welcher angibt ob es sich bei der angegebenen
        /// Disconnected Extended Property um eine Entity handelt.
        /// </summary>
        /// <param name="property">Die Disconnected Property</param>
        /// <returns><value>true</value>, wenn es sich um eine Entity handelt, ansonsten <value>false</value>.</returns>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        public static Boolean IsDisconnectedPropertyKontoEx(DisconnectedSachkontodatenExProperties property)
        {
            // Ex counterpart: the two interim accounts and the Konto-typed Verdichtungskonto.
            // Textbaustein is a reference but not an account, so it returns false.
            switch (property)
            {
                case DisconnectedSachkontodatenExProperties.InterimDebitor:
                case DisconnectedSachkontodatenExProperties.InterimKreditor:
                case DisconnectedSachkontodatenExProperties.Verdichtungskonto:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Gibt den Wert zurück einer bestimmten Disconnected Property der aktuellen Entity zurück.
        /// </summary>
        /// <param name="property">Die Disconnected Property</param>
        /// <param name="value">Wenn diese Methode zurückgibt, enthält das Objekt nach dem Wert einer Disconnected Property.
        /// Wenn die Disconnected Property nicht immer, als Default liefert die Methode <value>null</value> zurück.</param>
        /// <returns><value>true</value> wenn die Property gefunden wurde, ansonsten <value>false</value>.</returns>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        public Boolean GetDisconnectedPropertyValue(DisconnectedSachkontodatenProperties property, out Object value)
        {
            // Defaults to key form: references come back as boxed Int64 keys even when their
            // objects are loaded.
            return this.GetDisconnectedPropertyValue(property, false, out value);
        }

        /// <summary>
        /// Gibt den Wert zurück einer bestimmten Disconnected Property der aktuellen Entity zurück.
        /// </summary>
        /// <param name="property">Die Disconnected Property</param>
        /// <param name="withBaseObjects">Wenn <c>true</c>, so erfolgt die Rückgabe config als Objekt-Referenzen,
        /// ansonsten als Primary-Key Referenzen</param>
        /// <param name="value">Wenn diese Methode zurückgibt, enthält das Objekt nach dem Wert einer Disconnected Property.
        /// Wenn die Disconnected Property nicht immer, als Default liefert die Methode <value>null</value> zurück.</param>
        /// <returns><value>true</value> wenn die Property gefunden wurde, ansonsten <value>false</value>.</returns>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        public Boolean GetDisconnectedPropertyValue(DisconnectedSachkontodatenProperties property, Boolean withBaseObjects, out Object value)
        {
            // Returns true for every member with a case, even when the value is null or 0. With
            // withBaseObjects true, a reference gives its loaded object if any, else the key:
            // HauptKonto unloaded with stored key 17 gives the boxed long 17.
            switch (property)
            {
                // Primitive Disconnected Properties
                case DisconnectedSachkontodatenProperties.BezeichnungFibu:
                    // Scalars are boxed as stored: strings as string, enums as their enum type and
                    // Booleans as bool. SetDisconnectedPropertyValue accepts each of these forms
                    // back.
                    value = this.BezeichnungFibu;
                    return true;

                case DisconnectedSachkontodatenProperties.BezeichnungJAB:
                    value = this.BezeichnungJAB;
                    return true;

                case DisconnectedSachkontodatenProperties.BezeichnungFremd:
                    value = this.BezeichnungFremd;
                    return true;

                case DisconnectedSachkontodatenProperties.BezeichnungFremdJAB:
                    value = this.BezeichnungFremdJAB;
                    return true;

                // Base-class references KonsoKonto, Solmerex and Ktr follow the same object-or-key
                // rule through their base properties.
                case DisconnectedSachkontodatenProperties.KonsoKonto:
                    if (withBaseObjects && this.KonsoKonto != null)
                    {
                        value = this.KonsoKonto;
                    }
                    else
                    {
                        value = this.KonsoKontoId;
                    }
                    return true;

                case DisconnectedSachkontodatenProperties.Solmerex:
                    if (withBaseObjects && this.Solmerex != null)
                    {
                        value = this.Solmerex;
                    }
                    else
                    {
                        value = this.SolmerexId;
                    }
                    return true;

                case DisconnectedSachkontodatenProperties.Ktr:
                    if (withBaseObjects && this.Ktr != null)
                    {
                        value = this.Ktr;
                    }
                    else
                    {
                        value = this.KtrId;
                    }
                    return true;

                case DisconnectedSachkontodatenProperties.Saldenkontrolle:
                    value = this.Saldenkontrolle;
                    return true;

                // Enums are returned as boxed enum values, not integers. Callers that need the
                // number convert, as SetDisconnectedPropertyValue does with Int32.
                case DisconnectedSachkontodatenProperties.BilanzGuv:
                    value = this.BilanzGuv;
                    return true;

                case DisconnectedSachkontodatenProperties.BilanzGuv43:
                    value = this.BilanzGuv43;
                    return true;

                case DisconnectedSachkontodatenProperties.Jahreswechsel:
                    value = this.Jahreswechsel;
                    return true;

                case DisconnectedSachkontodatenProperties.HauptKonto:
                    if (withBaseObjects && this.HauptKonto != null)
                    {
                        value = this.HauptKonto;
                    }
                    else
                    {
                        value = this.HauptKontoId;
                    }
                    return true;

                case DisconnectedSachkontodatenProperties.EbKonto:
                    if (withBaseObjects && this.EbKonto != null)
                    {
                        value = this.EbKonto;
                    }
                    else
                    {
                        value = this.EbKontoId;
                    }
                    return true;

                case DisconnectedSachkontodatenProperties.ZinsKonto:
                    if (withBaseObjects && this.ZinsKonto != null)
                    {
                        value = this.ZinsKonto;
                    }
                    else
                    {
                        value = this.ZinsKontoId;
                    }
                    return true;

                case DisconnectedSachkontodatenProperties.KontoAutoUmb:
                    if (withBaseObjects && this.KontoAutoUmb != null)
                    {
                        value = this.KontoAutoUmb;
                    }
                    else
                    {
                        value = this.KontoAutoUmbId;
                    }
                    return true;

                case DisconnectedSachkontodatenProperties.KontoLfdAfA:
                    if (withBaseObjects && this.KontoLfdAfA != null)
                    {
                        value = this.KontoLfdAfA;
                    }
                    else
                    {
                        value = this.KontoLfdAfAId;
                    }
                    return true;

                case DisconnectedSachkontodatenProperties.KontoSonderAfA:
                    if (withBaseObjects && this.KontoSonderAfA != null)
                    {
                        value = this.KontoSonderAfA;
                    }
                    else
                    {
                        value = this.KontoSonderAfAId;
                    }
                    return true;

                case DisconnectedSachkontodatenProperties.KontoFoerdermittel:
                    if (withBaseObjects && this.KontoFoerdermittel != null)
                    {
                        value = this.KontoFoerdermittel;
                    }
                    else
                    {
                        value = this.KontoFoerdermittelId;
                    }
                    return true;

                case DisconnectedSachkontodatenProperties.Interimskonto:
                    if (withBaseObjects && this.Interimskonto != null)
                    {
                        value = this.Interimskonto;
                    }
                    else
                    {
                        value = this.InterimskontoId;
                    }
                    return true;

                case DisconnectedSachkontodatenProperties.Privatkonto:
                    value = this.Privatkonto;
                    return true;

                case DisconnectedSachkontodatenProperties.Steuerbereich:
                    value = this.Steuerbereich;
                    return true;

                case DisconnectedSachkontodatenProperties.Steuerschluessel:
                    if (withBaseObjects && this.Steuerschluessel != null)
                    {
                        value = this.Steuerschluessel;
                    }
                    else
                    {
                        value = this.SteuerschluesselId;
                    }
                    return true;

                // Returns the cached sorted read-only view regardless of withBaseObjects.
                // SetDisconnectedPropertyValue takes any IEnumerable of DavonPositionen back.
                case DisconnectedSachkontodatenProperties.DavonPositionen:
                    value = this.DavonPositionen;
                    return true;

                case DisconnectedSachkontodatenProperties.UmbKonto:
                    if (withBaseObjects && this.UmbKonto != null)
                    {
                        value = this.UmbKonto;
                    }
                    else
                    {
                        value = this.UmbKontoId;
                    }
                    return true;

                case DisconnectedSachkontodatenProperties.UmbKontoProzent:
                    value = this.UmbKontoProzent;
                    return true;

                case DisconnectedSachkontodatenProperties.UmbKontoTyp:
                    value = this.UmbKontoTyp;
                    return true;

                // fall through to get the default value
                default:
                    // Any member without a case here, None included, gives null and false.
                    value = null;
                    return false;
            }
        }

        /// <summary>
        /// Gibt den Wert zurück einer bestimmten Disconnected Property der aktuellen Entity zurück.
        /// </summary>
        /// <param name="property">Die Disconnected Property</param>
        /// <param name="value">Wenn diese Methode zurückgibt, enthält das Objekt nach dem Wert einer Disconnected Property.
        /// Wenn die Disconnected Property nicht immer, als Default liefert die Methode <value>null</value> zurück.</param>
        /// <returns><value>true</value> wenn die Property gefunden wurde, ansonsten <value>false</value>.</returns>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        public Boolean GetDisconnectedPropertyValueEx(DisconnectedSachkontodatenExProperties property, out Object value)
        {
            // Key form by default, as in GetDisconnectedPropertyValue.
            return this.GetDisconnectedPropertyValueEx(property, false, out value);
        }

        /// <summary>
        /// Gibt den Wert zurück einer bestimmten Disconnected Property der aktuellen Entity zurück.
        /// </summary>
        /// <param name="property">Die Disconnected Property</param>
        /// <param name="withBaseObjects">Wenn <c>true</c>, so erfolgt die Rückgabe config als Objekt-Referenzen,
        /// ansonsten als Primary-Key Referenzen</param>
        /// <param name="value">Wenn diese Methode zurückgibt, enthält das Objekt nach dem Wert einer Disconnected Property.
        /// Wenn die Disconnected Property nicht immer, als Default liefert die Methode <value>null</value> zurück.</param>
        /// <returns><value>true</value> wenn die Property gefunden wurde, ansonsten <value>false</value>.</returns>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        public Boolean GetDisconnectedPropertyValueEx(DisconnectedSachkontodatenExProperties property, Boolean withBaseObjects, out Object value)
        {
            // Same object-or-key rule for the three Ex references. Abstimmen,
            // KontobezeichnungErweitert, WaehrungIsoAlpha and Selektion are read from base-class
            // properties.
            switch (property)
            {
                case DisconnectedSachkontodatenExProperties.InterimDebitor:
                    if (withBaseObjects && this.InterimskontoDebitor != null)
                    {
                        value = this.InterimskontoDebitor;
                    }
                    else
                    {
                        value = this.InterimskontoDebitorId;
                    }
                    return true;

                case DisconnectedSachkontodatenExProperties.InterimKreditor:
                    if (withBaseObjects && this.InterimskontoKreditor != null)
                    {
                        value = this.InterimskontoKreditor;
                    }
                    else
                    {
                        value = this.InterimskontoKreditorId;
                    }
                    return true;

                // Abstimmen is a base-class member, returned as stored.
                case DisconnectedSachkontodatenExProperties.Abstimmen:
                    value = this.Abstimmen;
                    return true;

                case DisconnectedSachkontodatenExProperties.Verdichtung:
                    value = this.Verdichtung;
                    return true;

                case DisconnectedSachkontodatenExProperties.Textbaustein:
                    if (withBaseObjects && this.Textbaustein != null)
                    {
                        value = this.Textbaustein;
                    }
                    else
                    {
                        value = this.TextbausteinId;
                    }
                    return true;

                case DisconnectedSachkontodatenExProperties.Verdichtungskonto:
                    if (withBaseObjects && this.Verdichtungskonto != null)
                    {
                        value = this.Verdichtungskonto;
                    }
                    else
                    {
                        value = this.VerdichtungskontoId;
                    }
                    return true;

                // The three string members are returned as they are, null included.
                case DisconnectedSachkontodatenExProperties.KontobezeichnungErweitert:
                    value = this.KontobezeichnungErweitert;
                    return true;

                case DisconnectedSachkontodatenExProperties.WaehrungIsoAlpha:
                    value = this.WaehrungIsoAlpha;
                    return true;

                case DisconnectedSachkontodatenExProperties.Selektion:
                    value = this.Selektion;
                    return true;

                // The Ex name for KeineUstVaZuordnung is IgnoreUstVa, and the value is returned as
                // a boxed bool.
                case DisconnectedSachkontodatenExProperties.IgnoreUstVa:
                    value = this.KeineUstVaZuordnung;
                    return true;

                // fall through to get the default value
                default:
                    // Members without a case give null and false.
                    value = null;
                    return false;
            }
        }

        /// <summary>
        /// Überschreibt den Wert einer bestimmten Disconnected Property der
        /// aktuellen Entity.
        /// </summary>
        /// <param name="property">Die Disconnected Property</param>
        /// <param name="value">Der neue Wert.</param>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        public Boolean SetDisconnectedPropertyValue(DisconnectedSachkontodatenProperties property, Object value)
        {
            // Each case writes through the public setter, so the usual change guard, Changed
            // marking and events apply. It returns true once a case handles the value, false only
            // for members without a case. Exceptions from System.Convert propagate to the caller.
            switch (property)
            {
                case DisconnectedSachkontodatenProperties.BezeichnungFibu:
                    // Convert.ToString turns null into an empty string and any other object into
                    // its ToString text, so the number 42 is stored as "42".
                    this.BezeichnungFibu = System.Convert.ToString(value);
                    return true;

                case DisconnectedSachkontodatenProperties.BezeichnungJAB:
                    this.BezeichnungJAB = System.Convert.ToString(value);
                    return true;

                case DisconnectedSachkontodatenProperties.BezeichnungFremd:
                    this.BezeichnungFremd = System.Convert.ToString(value);
                    return true;

                case DisconnectedSachkontodatenProperties.BezeichnungFremdJAB:
                    this.BezeichnungFremdJAB = System.Convert.ToString(value);
                    return true;

                case DisconnectedSachkontodatenProperties.KonsoKonto:
                    // An object of the right type goes to the navigation setter, which also
                    // updates the key. Anything else is converted to Int64 and goes to the key
                    // setter, which drops a loaded object whose Id differs. Convert.ToInt64(null)
                    // yields 0, so null clears the key.
                    if (value is Konto konsoKonto)
                    {
                        this.KonsoKonto = konsoKonto;
                    }
                    else
                    {
                        this.KonsoKontoId = System.Convert.ToInt64(value);
                    }
                    return true;

                // Solmerex takes a Kostenstelle object or a key, by the same split as the account
                // references.
                case DisconnectedSachkontodatenProperties.Solmerex:
                    if (value is Kostenstelle solmerex)
                    {
                        this.Solmerex = solmerex;
                    }
                    else
                    {
                        this.SolmerexId = System.Convert.ToInt64(value);
                    }
                    return true;

                case DisconnectedSachkontodatenProperties.Ktr:
                    if (value is Kostenstelle ktr)
                    {
                        this.Ktr = ktr;
                    }
                    else
                    {
                        this.KtrId = System.Convert.ToInt64(value);
                    }
                    return true;

                case DisconnectedSachkontodatenProperties.Saldenkontrolle:
                    // Convert.ToDecimal accepts numbers and numeric strings, parsed with the
                    // current culture, and gives 0 for null.
                    this.Saldenkontrolle = System.Convert.ToDecimal(value);
                    return true;

                case DisconnectedSachkontodatenProperties.BilanzGuv:
                    // Converted through Int32, so both a boxed Kontenzuordnung and a plain number
                    // work. The number is not checked against the defined members.
                    this.BilanzGuv = (Kontenzuordnung)System.Convert.ToInt32(value);
                    return true;

                case DisconnectedSachkontodatenProperties.BilanzGuv43:
                    this.BilanzGuv43 = (Kontenzuordnung)System.Convert.ToInt32(value);
                    return true;

                case DisconnectedSachkontodatenProperties.Jahreswechsel:
                    // Convert.ToBoolean accepts bools, numbers (non-zero is true) and the strings
                    // "True" and "False" in any case. null gives false.
                    this.Jahreswechsel = System.Convert.ToBoolean(value);
                    return true;

                case DisconnectedSachkontodatenProperties.HauptKonto:
                    // Passing the long 17 while an account with Id 42 is loaded sets HauptKontoId
                    // to 17 and unloads the object, following the trace in the HauptKontoId
                    // setter.
                    if (value is Sachkonto hauptKonto)
                    {
                        this.HauptKonto = hauptKonto;
                    }
                    else
                    {
                        this.HauptKontoId = System.Convert.ToInt64(value);
                    }
                    return true;

                case DisconnectedSachkontodatenProperties.EbKonto:
                    if (value is Sachkonto ebKonto)
                    {
                        this.EbKonto = ebKonto;
                    }
                    else
                    {
                        this.EbKontoId = System.Convert.ToInt64(value);
                    }
                    return true;

                case DisconnectedSachkontodatenProperties.ZinsKonto:
                    if (value is Sachkonto zinsKonto)
                    {
                        this.ZinsKonto = zinsKonto;
                    }
                    else
                    {
                        this.ZinsKontoId = System.Convert.ToInt64(value);
                    }
                    return true;

                case DisconnectedSachkontodatenProperties.KontoAutoUmb:
                    if (value is Sachkonto kontoAutoUmb)
                    {
                        this.KontoAutoUmb = kontoAutoUmb;
                    }
                    else
                    {
                        this.KontoAutoUmbId = System.Convert.ToInt64(value);
                    }
                    return true;

                case DisconnectedSachkontodatenProperties.KontoLfdAfA:
                    if (value is Sachkonto kontoLfdAfA)
                    {
                        this.KontoLfdAfA = kontoLfdAfA;
                    }
                    else
                    {
                        this.KontoLfdAfAId = System.Convert.ToInt64(value);
                    }
                    return true;

                case DisconnectedSachkontodatenProperties.KontoSonderAfA:
                    if (value is Sachkonto kontoSonderAfA)
                    {
                        this.KontoSonderAfA = kontoSonderAfA;
                    }
                    else
                    {
                        this.KontoSonderAfAId = System.Convert.ToInt64(value);
                    }
                    return true;

                case DisconnectedSachkontodatenProperties.KontoFoerdermittel:
                    if (value is Sachkonto kontoFoerdermittel)
                    {
                        this.KontoFoerdermittel = kontoFoerdermittel;
                    }
                    else
                    {
                        this.KontoFoerdermittelId = System.Convert.ToInt64(value);
                    }
                    return true;

                case DisconnectedSachkontodatenProperties.Interimskonto:
                    if (value is Sachkonto interimskonto)
                    {
                        this.Interimskonto = interimskonto;
                    }
                    else
                    {
                        this.InterimskontoId = System.Convert.ToInt64(value);
                    }
                    return true;

                case DisconnectedSachkontodatenProperties.Privatkonto:
                    // Same Convert.ToBoolean rules as Jahreswechsel.
                    this.Privatkonto = System.Convert.ToBoolean(value);
                    return true;

                case DisconnectedSachkontodatenProperties.Steuerbereich:
                    // Enum via Int32, unchecked like the other enum cases.
                    this.Steuerbereich = (Steuerbereiche)System.Convert.ToInt32(value);
                    return true;

                case DisconnectedSachkontodatenProperties.Steuerschluessel:
                    // A Steuerschluessel object or a key, with the same object-or-key split.
                    if (value is Steuerschluessel steuerschluessel)
                    {
                        this.Steuerschluessel = steuerschluessel;
                    }
                    else
                    {
                        this.SteuerschluesselId = System.Convert.ToInt64(value);
                    }
                    return true;

                case DisconnectedSachkontodatenProperties.DavonPositionen:
                    // Incoming entries are indexed by Id. Dictionary.Add throws ArgumentException
                    // when one Id appears twice, a non-enumerable value fails the cast, and a null
                    // value throws when foreach starts.
                    Dictionary<long, DavonPositionen> dic = new Dictionary<long, DavonPositionen>();
                    foreach (var davonPosition in (IEnumerable<DavonPositionen>)value)
                    {
                        dic.Add(davonPosition.Id, davonPosition);
                    }

                    // Iterates a separate copy, so removals during the loop leave the enumerated
                    // sequence untouched. Every current entry whose Id is missing from the input
                    // is removed.
                    foreach (var davonPosition in new List<DavonPositionen>(this.DavonPositionen))
                    {
                        if (!dic.ContainsKey(davonPosition.Id))
                        {
                            this.RemoveDavonPosition(davonPosition);
                        }
                    }

                    // AddDavonPosition skips Ids already present, so an entry kept from before
                    // stays the old instance. Example: current Ids 1, 2, 3 and input 2, 3, 4
                    // remove 1 and add 4, raising DavonPositionen twice; identical Id sets change
                    // nothing.
                    foreach (var davonPosition in dic.Values)
                    {
                        this.AddDavonPosition(davonPosition);
                    }
                    return true;

                case DisconnectedSachkontodatenProperties.UmbKonto:
                    if (value is Sachkonto umbKonto)
                    {
                        this.UmbKonto = umbKonto;
                    }
                    else
                    {
                        this.UmbKontoId = System.Convert.ToInt64(value);
                    }
                    return true;

                case DisconnectedSachkontodatenProperties.UmbKontoProzent:
                    // Decimal conversion as for Saldenkontrolle; a value equal in amount to the
                    // current one raises nothing even if its scale differs.
                    this.UmbKontoProzent = System.Convert.ToDecimal(value);
                    return true;

                case DisconnectedSachkontodatenProperties.UmbKontoTyp:
                    // UmbKontoTyp via Int32 like the other enums, unchecked.
                    this.UmbKontoTyp = (SachkontoUmbKontotyp)System.Convert.ToInt32(value);
                    return true;

                default:
                    // Members without a case report false and leave the object untouched.
                    return false;
            }
        }

        /// <summary>
        /// Überschreibt den Wert einer bestimmten Disconnected Property der
        /// aktuellen Entity.
        /// </summary>
        /// <param name="property">Die Disconnected Property</param>
        /// <param name="value">Der neue Wert.</param>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        public Boolean SetDisconnectedPropertyValueEx(DisconnectedSachkontodatenExProperties property, Object value)
        {
            // The Ex setter mostly casts directly instead of using System.Convert. Verdichtung and
            // IgnoreUstVa unbox and throw on null. IgnoreUstVa needs a boxed bool, so the string
            // "True" fails where Convert.ToBoolean would succeed. The string cases accept null.
            switch (property)
            {
                case DisconnectedSachkontodatenExProperties.InterimDebitor:
                    // References follow the same object-or-key split as
                    // SetDisconnectedPropertyValue.
                    if (value is Sachkonto interimDebitor)
                    {
                        this.InterimskontoDebitor = interimDebitor;
                    }
                    else
                    {
                        this.InterimskontoDebitorId = System.Convert.ToInt64(value);
                    }
                    return true;

                case DisconnectedSachkontodatenExProperties.InterimKreditor:
                    if (value is Sachkonto interimKreditor)
                    {
                        this.InterimskontoKreditor = interimKreditor;
                    }
                    else
                    {
                        this.InterimskontoKreditorId = System.Convert.ToInt64(value);
                    }
                    return true;

                case DisconnectedSachkontodatenExProperties.Abstimmen:
                    // Abstimmen alone still uses Convert.ToBoolean, so null gives false here
                    // instead of throwing.
                    this.Abstimmen = System.Convert.ToBoolean(value);
                    return true;

                case DisconnectedSachkontodatenExProperties.Verdichtung:
                    // Direct unboxing cast: a null value throws instead of storing a default.
                    this.Verdichtung = (KontenVerdichtung)value;
                    return true;

                case DisconnectedSachkontodatenExProperties.Textbaustein:
                    if (value is BuchungTextbaustein textbaustein)
                    {
                        this.Textbaustein = textbaustein;
                    }
                    else
                    {
                        this.TextbausteinId = System.Convert.ToInt64(value);
                    }
                    return true;

                case DisconnectedSachkontodatenExProperties.Verdichtungskonto:
                    // Any Konto instance is accepted, matching the Konto-typed property.
                    if (value is Konto verdichtungskonto)
                    {
                        this.Verdichtungskonto = verdichtungskonto;
                    }
                    else
                    {
                        this.VerdichtungskontoId = System.Convert.ToInt64(value);
                    }
                    return true;

                case DisconnectedSachkontodatenExProperties.KontobezeichnungErweitert:
                    // A direct cast to String, so a non-string value throws InvalidCastException
                    // while null is stored as null.
                    this.KontobezeichnungErweitert = (String)value;
                    return true;

                case DisconnectedSachkontodatenExProperties.WaehrungIsoAlpha:
                    this.WaehrungIsoAlpha = (String)value;
                    return true;

                case DisconnectedSachkontodatenExProperties.Selektion:
                    this.Selektion = (String)value;
                    return true;

                case DisconnectedSachkontodatenExProperties.IgnoreUstVa:
                    // Unboxing a bool: null throws NullReferenceException and other types throw
                    // InvalidCastException.
                    this.KeineUstVaZuordnung = (Boolean)value;
                    return true;

                default:
                    // Unhandled Ex members report false and change nothing.
                    return false;
            }
        }
        #endregion

        /// <summary>
        /// Private flag set stored in booleanProperty. Its values are distinct bits, 1 and 2, so
        /// both can be set at once as value 3. It is Serializable, so the bits travel with the
        /// object.
        /// </summary>
        [Serializable]
        [Flags]
        private enum SachDatBooleanProperties : byte
        {
            None = 0,
            ChangedDavonPositionen = 1,
            DavonPositionenLoaded = 2,
        }
    }
}
