/*
 * Holds one balance-sheet posting as an editable object with change notification: scalar values
 * (amounts, dates, flags, enum codes) plus references to related entities such as Mandant,
 * accounts, cost centres and other postings. Every public setter follows one pattern: it compares
 * old and new value, stores the new one, sets the inherited Changed flag and raises
 * PropertyChanged. Each reference is stored twice, as the object and as a long id, with a Loaded
 * flag beside them. The object setter pushes the new id through the matching XxxId setter, which
 * in turn drops the object when a different id is assigned. The SetXxx methods write object and id
 * without marking Changed. BaseObjectEquals compares two postings field by field through these id
 * properties, EndInitialize takes a date snapshot for postings that already have an Id, and
 * SetArrayValue/GetArrayValue maintain sparse long arrays that grow on demand and collapse to
 * null.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Vallalia.ComponentModel;
using Vallalia.Framework;
using DrariRia;
using Vallalia.Utilities.Serialisierung;
using Vallalia.Service;
using Vallalia.Service.Utilities;

namespace Vallalia.Rechnungswesen
{
    /// <summary>
    /// Class BuchungBilanzBase.
    /// BILANZ-Buchung
    /// 
    /// </summary>
    [Serializable()]
    public class BuchungBilanzBase : BaseObject, IBuchungBase, IBaseObject, IDeletableObject, IBuchungSearchDate
    {

        #region Private Fields

        /// <summary>
        /// Reference fields like this one hold the related object itself; each has a matching
        /// _xxxLoaded flag and _xxxId value in the block below, and the property setters keep
        /// object and id in step so that XxxId can answer even when no object is attached.
        /// </summary>
        private DrariRia.Mandant _mandant;	// Mandant
        private DrariRia.Wirtschaftsjahr _wirtschaftsjahr;	// Wirtschaftsjahr
        /// <summary>
        /// Plain value fields such as this one have no id companion; their setters only compare,
        /// assign, set Changed and raise the event.
        /// </summary>
        private long _nummer;	// Nummer
        private Konto _gKonto;	// Gegenkonto
        private Steuerschluessel _steuerschluessel;	// Steuerschlüssel
        private string _belegnummer;	// Belegnummer
        private string _belegnummer2;	// Belegnummer 2
        /// <summary>
        /// DateTime fields start at the DateTime default (MinValue) until assigned, so an unset
        /// date compares equal to any other unset date in BaseObjectEquals.
        /// </summary>
        private DateTime _belegdatum;	// Belegdatum
        private string _zusatztext;	// Zusatztext
        /// <summary>
        /// Decimal fields start at 0; the three amount fields Betrag, BetragKonto and
        /// BetragGegenkonto are stored independently, and nothing in this class derives one from
        /// the others.
        /// </summary>
        private decimal _betrag;	// Betrag
        private SollHabenKennzeichen _sollHaben;	// Soll/Haben
        private BuchungswertKennzeichen _betragTyp;	// Betragstyp
        private Kostenstelle _kostenstelle;	// Kostenstelle
        private Kostenstelle _kostentraeger;	// Kostenträger
        private decimal _menge;	// Menge
        private Konto _konto;	// Konto
        private BuchungBilanzTypen _typ;	// Buchungstyp
        /// <summary>
        /// Both posting references (this and _hauptbuchungSplitt) point to the same class, so
        /// postings can refer to one another; BaseObjectEquals looks only at their ids, so
        /// comparing two postings never descends into the referenced postings.
        /// </summary>
        private BuchungBilanzBase _hauptBuchung;	// Hauptbuchung
        private BuchungBilanzBase _hauptbuchungSplitt;	// Teilbuchung
        private BuchungUeberleitungsarten _ueberleitungsart;	// Überleitungsart
        private bool _sbExport;	// In StarMoney-Export einschließen
        private Buchungscodes _buchungscode;	// Buchungscode
        private string _buchungscodeZusatz;	// Buchungscode Zusatz
        private decimal _betragKonto;	// Betrag Konto
        private decimal _betragGegenkonto;	// Betrag Gegenkonto
        private Sachkonto _sammelKonto;	// Sammelkonto
        private Sachkonto _sammelGKonto;	// Sammel-Gegenkonto
        private bool _keinAnlag;	// Keine Anlagebuchung
        private DateTime _faelligdatum;	// Fälligkeitsdatum
        private Buchungsstatus _status;	// Status
        private DateTime _periodendatum;	// Gültig bis Monat
        private BuchungTextbaustein _textbaustein;	// Textbaustein
        private Land _fremdwaehrungLand;	// Fremdwährung
        private decimal _fremdwaehrungBetrag;	// Fremdwährung - Betrag
        private decimal _fremdwaehrungKurs;	// Fremwährung - Kurs
        private int _korrekturZaehler;	// Korrekturzähler
        private UStVAKorrektur _uStVAKorrekturStatus;	// UStVA Korrekturstatus
        /// <summary>
        /// Int16 rather than int, so the UStVA13B setter accepts only values from -32768 to 32767
        /// and callers holding an int must cast.
        /// </summary>
        private Int16 _uStVA13B;	// UStVA Kz 13b
        private int _uStVAZeitraum;	// UStVA Zeitraum
        private BuchungUStVAPreferredDate _uStVAPreferredDate;	// UStVA Stichtag nutzen
        private Buchungsquellen _quelle;	// Buchungsquelle
        private string _idNummerBinnenmarkt;	// ID Nummer B2B/Binnenmarkt
        private bool _kZErfassungsdruck;	// KZ im/mit Erfassungsdruck
        private BuchungKzKostenstelle _kzKostenstelle;	// KZ im/mit Kostenstelle
        private DateTime _kzDatumKD;	// KZ mit Datum KD
        private int _zMZeitraum;	// ZM-Zeitraum
        private DateTime _leistungsdatum;	// Leistungsdatum
        private Wirtschaftsjahr _leistungsdatumWirtschaftsjahr;	// Leistungsdatum Wirtschaftsjahr
        private DateTime _rechnungseingang;	// Rechnungseingang
        private Wirtschaftsjahr _rechnungseingangWirtschaftsjahr;	// Rechnungseingang Wirtschaftsjahr

        /// <summary>
        /// Starts false and is never set to true by any setter of this class; only the public
        /// MandantLoaded property writes true, while the MandantId setter resets it to false when
        /// it drops a mismatching object.
        /// </summary>
        private bool _mandantLoaded = false;
        /// <summary>
        /// Holds the Mandant id while no Mandant object is attached; when one is attached, the
        /// MandantId getter ignores this field and reads the object's Id instead.
        /// </summary>
        private long _mandantId;

        private bool _wirtschaftsjahrLoaded = false;
        private long _wirtschaftsjahrId;

        private bool _gKontoLoaded = false;
        private long _gKontoId;

        private bool _steuerschluesselLoaded = false;
        private long _steuerschluesselId;

        private bool _kostenstelleLoaded = false;
        private long _kostenstelleId;

        private bool _kostentraegerLoaded = false;
        private long _kostentraegerId;

        private bool _kontoLoaded = false;
        private long _kontoId;

        /// <summary>
        /// The two posting references keep the same Loaded/Id pairing as the other references, even
        /// though the referenced type is this class itself.
        /// </summary>
        private bool _hauptBuchungLoaded = false;
        private long _hauptBuchungId;

        private bool _hauptbuchungSplittLoaded = false;
        private long _hauptbuchungSplittId;

        private bool _sammelKontoLoaded = false;
        private long _sammelKontoId;

        private bool _sammelGKontoLoaded = false;
        private long _sammelGKontoId;

        private bool _textbausteinLoaded = false;
        private long _textbausteinId;

        private bool _fremdwaehrungLandLoaded = false;
        private long _fremdwaehrungLandId;

        private bool _leistungsdatumWirtschaftsjahrLoaded = false;
        private long _leistungsdatumWirtschaftsjahrId;

        private bool _rechnungseingangWirtschaftsjahrLoaded = false;
        private long _rechnungseingangWirtschaftsjahrId;

        #endregion

        #region Constructor(s)

        /// <summary>
        /// Initializes a new instance of the <see cref="BuchungBilanzBase" /> class.
        /// </summary>
        public BuchungBilanzBase()
            : base()
        {
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Mandant
        /// </summary>
        [Required(true)]
        [OnReferredDeleted(DeleteReferrerAction.Cascade)]
        [DefaultValue(null)]
        public virtual DrariRia.Mandant Mandant
        {
            get
            {
                return _mandant;
            }
            set
            {
                // The casts to object force a reference comparison, so any == overload on the
                // entity type is bypassed: assigning a different instance with the same Id still
                // counts as a change, while assigning the same instance again does nothing.
                if ((object)_mandant != (object)value)
                {
                    // The field must be assigned before MandantId is set: the id setter checks
                    // _mandant against the new id, and since _mandant already holds the new object
                    // the ids match and the object is kept. Example: assigning an object with Id 7
                    // stores it, MandantId becomes 7, and the mismatch branch is skipped.
                    _mandant = value;
                    Changed = true;
                    // Null maps to id 0, so clearing Mandant also erases the stored id. When the
                    // new object's Id equals the old _mandantId, the id setter does nothing and
                    // only the "Mandant" event below is raised.
                    MandantId = (value != null) ? value.Id : 0;
                    OnPropertyChanged(new PropertyChangedEventArgs("Mandant"));
                }
            }
        }

        /// <summary>
        /// Wirtschaftsjahr
        /// </summary>
        [Required(true)]
        [OnReferredDeleted(DeleteReferrerAction.Cascade)]
        [DefaultValue(null)]
        public virtual DrariRia.Wirtschaftsjahr Wirtschaftsjahr
        {
            get
            {
                return _wirtschaftsjahr;
            }
            set
            {
                // Same reference comparison as in Mandant; the field is written before
                // WirtschaftsjahrId so the id setter finds a matching object and leaves it in
                // place.
                if ((object)_wirtschaftsjahr != (object)value)
                {
                    _wirtschaftsjahr = value;
                    Changed = true;
                    WirtschaftsjahrId = (value != null) ? value.Id : 0;
                    OnPropertyChanged(new PropertyChangedEventArgs("Wirtschaftsjahr"));
                }
            }
        }

        /// <summary>
        /// Nummer
        /// </summary>
        [Required(true)]
        [DisplayFormat("0.")]
        public virtual long Nummer
        {
            get
            {
                return _nummer;
            }
            set
            {
                // Long values compare by value, so setting the same number again raises no event
                // and leaves Changed untouched.
                if ((_nummer != value))
                {
                    _nummer = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Nummer"));
                }
            }
        }

        /// <summary>
        /// Gegenkonto
        /// </summary>
        [DefaultValue(null)]
        public virtual Konto GKonto
        {
            get
            {
                return _gKonto;
            }
            set
            {
                // Reference test as for Mandant; a null value sets GKontoId to 0 and thereby loses
                // any id stored while no object was attached.
                if ((object)_gKonto != (object)value)
                {
                    _gKonto = value;
                    Changed = true;
                    GKontoId = (value != null) ? value.Id : 0;
                    OnPropertyChanged(new PropertyChangedEventArgs("GKonto"));
                }
            }
        }

        /// <summary>
        /// Steuerschlüssel
        /// </summary>
        [DefaultValue(null)]
        public virtual Steuerschluessel Steuerschluessel
        {
            get
            {
                return _steuerschluessel;
            }
            set
            {
                if ((object)_steuerschluessel != (object)value)
                {
                    // Written ahead of SteuerschluesselId for the same reason as in Mandant: the
                    // id setter compares against this field.
                    _steuerschluessel = value;
                    Changed = true;
                    SteuerschluesselId = (value != null) ? value.Id : 0;
                    OnPropertyChanged(new PropertyChangedEventArgs("Steuerschluessel"));
                }
            }
        }

        /// <summary>
        /// Belegnummer
        /// </summary>
        
        
            public virtual string Belegnummer
        {
            get
            {
                return _belegnummer;
            }
            set
            {
                // The string != operator compares contents ordinally, so an equal string in a new
                // instance is not a change, whereas null and "" count as different and do raise
                // the event.
                if ((_belegnummer != value))
                {
                    _belegnummer = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Belegnummer"));
                }
            }
        }

        /// <summary>
        /// Belegnummer 2
        /// </summary>
        
        
            public virtual string Belegnummer2
        {
            get
            {
                return _belegnummer2;
            }
            set
            {
                if ((_belegnummer2 != value))
                {
                    _belegnummer2 = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Belegnummer2"));
                }
            }
        }

        /// <summary>
        /// Belegdatum
        /// </summary>
        [Required(true)]
        [TypeConverter(typeof(DateConverter))]
        [DisplayFormat("dd.MM.yyyy")]
        public virtual DateTime Belegdatum
        {
            get
            {
                return _belegdatum;
            }
            set
            {
                // DateTime != compares ticks only and ignores DateTimeKind, so switching the same
                // instant from Local to Utc kind is not seen as a change.
                if ((_belegdatum != value))
                {
                    _belegdatum = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Belegdatum"));
                }
            }
        }

        /// <summary>
        /// Zuordnung des Belegdatums (standard Belegdatum, Leistungsdatum, Belegeingang, Wertstellungsdatum).
        /// Die BuchungDatuemerForm (090) liest und setzt sie; sie wird nicht gespeichert.
        /// </summary>
        public virtual BuchungBelegdatumTypen BelegdatumTyp
        {
            get
            {
                return _belegdatumTyp;
            }
            set
            {
                // Raises the event and sets Changed like a stored property. BaseObjectEquals never
                // compares this value, so two postings differing only here still count as equal.
                if ((_belegdatumTyp != value))
                {
                    _belegdatumTyp = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("BelegdatumTyp"));
                }
            }
        }
        /// <summary>
        /// Declared next to its property instead of among the other private fields; it defaults to
        /// the first member of BuchungBelegdatumTypen with value 0, if such a member exists.
        /// </summary>
        private BuchungBelegdatumTypen _belegdatumTyp;

        /// <summary>
        /// Zusatztext
        /// </summary>
        
        
            public virtual string Zusatztext
        {
            get
            {
                return _zusatztext;
            }
            set
            {
                if ((_zusatztext != value))
                {
                    _zusatztext = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Zusatztext"));
                }
            }
        }

        /// <summary>
        /// Betrag
        /// </summary>
        [DisplayFormat("0.00")]
        public virtual decimal Betrag
        {
            get
            {
                return _betrag;
            }
            set
            {
                // Decimal comparison is by numeric value, so replacing 1.0m with 1.00m is not a
                // change: the stored scale stays as it was and no event is raised.
                if ((_betrag != value))
                {
                    _betrag = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Betrag"));
                }
            }
        }

        /// <summary>
        /// Soll/Haben
        /// </summary>
        [Required(true)]
        public virtual SollHabenKennzeichen SollHaben
        {
            get
            {
                return _sollHaben;
            }
            set
            {
                // Enum values compare by their underlying number; an undefined numeric value cast
                // to SollHabenKennzeichen is still accepted and stored.
                if ((_sollHaben != value))
                {
                    _sollHaben = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("SollHaben"));
                }
            }
        }

        /// <summary>
        /// Betragstyp
        /// </summary>
        [Required(true)]
        public virtual BuchungswertKennzeichen BetragTyp
        {
            get
            {
                return _betragTyp;
            }
            set
            {
                if ((_betragTyp != value))
                {
                    _betragTyp = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("BetragTyp"));
                }
            }
        }

        /// <summary>
        /// Kostenstelle
        /// </summary>
        [DefaultValue(null)]
        public virtual Kostenstelle Kostenstelle
        {
            get
            {
                return _kostenstelle;
            }
            set
            {
                // Kostenstelle and Kostentraeger both hold objects of type Kostenstelle but keep
                // separate fields and ids, so one can change without touching the other.
                if ((object)_kostenstelle != (object)value)
                {
                    _kostenstelle = value;
                    Changed = true;
                    KostenstelleId = (value != null) ? value.Id : 0;
                    OnPropertyChanged(new PropertyChangedEventArgs("Kostenstelle"));
                }
            }
        }

        /// <summary>
        /// Kostenträger
        /// </summary>
        [DefaultValue(null)]
        public virtual Kostenstelle Kostentraeger
        {
            get
            {
                return _kostentraeger;
            }
            set
            {
                if ((object)_kostentraeger != (object)value)
                {
                    _kostentraeger = value;
                    Changed = true;
                    KostentraegerId = (value != null) ? value.Id : 0;
                    OnPropertyChanged(new PropertyChangedEventArgs("Kostentraeger"));
                }
            }
        }

        /// <summary>
        /// Menge
        /// </summary>
        [DisplayFormat("0.0000")]
        public virtual decimal Menge
        {
            get
            {
                return _menge;
            }
            set
            {
                // Same value comparison as Betrag, so scale differences such as 2.5m versus
                // 2.5000m raise no event.
                if ((_menge != value))
                {
                    _menge = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Menge"));
                }
            }
        }

        /// <summary>
        /// Konto
        /// </summary>
        [Required(true)]
        [DefaultValue(null)]
        public virtual Konto Konto
        {
            get
            {
                return _konto;
            }
            set
            {
                // Same pairing as the other references: the object is stored first, then KontoId
                // follows it, with 0 for null.
                if ((object)_konto != (object)value)
                {
                    _konto = value;
                    Changed = true;
                    KontoId = (value != null) ? value.Id : 0;
                    OnPropertyChanged(new PropertyChangedEventArgs("Konto"));
                }
            }
        }

        /// <summary>
        /// Buchungstyp
        /// </summary>
        [Required(true)]
        public virtual BuchungBilanzTypen Typ
        {
            get
            {
                return _typ;
            }
            set
            {
                if ((_typ != value))
                {
                    _typ = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Typ"));
                }
            }
        }

        /// <summary>
        /// Hauptbuchung
        /// </summary>
        [OnReferredDeleted(DeleteReferrerAction.Cascade)]
        [DefaultValue(null)]
        public virtual BuchungBilanzBase HauptBuchung
        {
            get
            {
                return _hauptBuchung;
            }
            set
            {
                // The reference test compares instances, so pointing HauptBuchung at a freshly
                // loaded copy of the same posting still raises events, even though HauptBuchungId
                // ends up unchanged.
                if ((object)_hauptBuchung != (object)value)
                {
                    _hauptBuchung = value;
                    Changed = true;
                    HauptBuchungId = (value != null) ? value.Id : 0;
                    OnPropertyChanged(new PropertyChangedEventArgs("HauptBuchung"));
                }
            }
        }

        /// <summary>
        /// Teilbuchung
        /// </summary>
        [OnReferredDeleted(DeleteReferrerAction.Cascade)]
        [DefaultValue(null)]
        public virtual BuchungBilanzBase HauptbuchungSplitt
        {
            get
            {
                return _hauptbuchungSplitt;
            }
            set
            {
                if ((object)_hauptbuchungSplitt != (object)value)
                {
                    // Stored before HauptbuchungSplittId is set, so the id setter sees matching
                    // ids and does not clear the posting it was just given.
                    _hauptbuchungSplitt = value;
                    Changed = true;
                    HauptbuchungSplittId = (value != null) ? value.Id : 0;
                    OnPropertyChanged(new PropertyChangedEventArgs("HauptbuchungSplitt"));
                }
            }
        }

        /// <summary>
        /// Überleitungsart
        /// </summary>
        public virtual BuchungUeberleitungsarten Ueberleitungsart
        {
            get
            {
                return _ueberleitungsart;
            }
            set
            {
                if ((_ueberleitungsart != value))
                {
                    _ueberleitungsart = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Ueberleitungsart"));
                }
            }
        }

        /// <summary>
        /// In StarMoney-Export einschließen
        /// </summary>
        [TypeConverter(typeof(JaNeinConverter))]
        public virtual bool SbExport
        {
            get
            {
                return _sbExport;
            }
            set
            {
                // Bool fields compare by value; the JaNeinConverter attribute only affects
                // conversion for display and not what is stored.
                if ((_sbExport != value))
                {
                    _sbExport = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("SbExport"));
                }
            }
        }

        /// <summary>
        /// Buchungscode
        /// </summary>
        public virtual Buchungscodes Buchungscode
        {
            get
            {
                return _buchungscode;
            }
            set
            {
                if ((_buchungscode != value))
                {
                    _buchungscode = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Buchungscode"));
                }
            }
        }

        /// <summary>
        /// Buchungscode Zusatz
        /// </summary>
        
        
            public virtual string BuchungscodeZusatz
        {
            get
            {
                return _buchungscodeZusatz;
            }
            set
            {
                if ((_buchungscodeZusatz != value))
                {
                    // String comparison again: changing only letter case counts as a change,
                    // because the comparison is ordinal and case-sensitive.
                    _buchungscodeZusatz = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("BuchungscodeZusatz"));
                }
            }
        }

        /// <summary>
        /// Betrag Konto
        /// </summary>
        [DisplayFormat("0.00")]
        public virtual decimal BetragKonto
        {
            get
            {
                return _betragKonto;
            }
            set
            {
                if ((_betragKonto != value))
                {
                    _betragKonto = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("BetragKonto"));
                }
            }
        }

        /// <summary>
        /// Betrag Gegenkonto
        /// </summary>
        [DisplayFormat("0.00")]
        public virtual decimal BetragGegenkonto
        {
            get
            {
                return _betragGegenkonto;
            }
            set
            {
                if ((_betragGegenkonto != value))
                {
                    _betragGegenkonto = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("BetragGegenkonto"));
                }
            }
        }

        /// <summary>
        /// Sammelkonto
        /// </summary>
        [DefaultValue(null)]
        public virtual Sachkonto SammelKonto
        {
            get
            {
                return _sammelKonto;
            }
            set
            {
                if ((object)_sammelKonto != (object)value)
                {
                    // Sammelkonto and Sammel-Gegenkonto are typed Sachkonto, while Konto and
                    // GKonto are typed Konto; each pair keeps its own id fields.
                    _sammelKonto = value;
                    Changed = true;
                    SammelKontoId = (value != null) ? value.Id : 0;
                    OnPropertyChanged(new PropertyChangedEventArgs("SammelKonto"));
                }
            }
        }

        /// <summary>
        /// Sammel-Gegenkonto
        /// </summary>
        [DefaultValue(null)]
        public virtual Sachkonto SammelGKonto
        {
            get
            {
                return _sammelGKonto;
            }
            set
            {
                if ((object)_sammelGKonto != (object)value)
                {
                    _sammelGKonto = value;
                    Changed = true;
                    SammelGKontoId = (value != null) ? value.Id : 0;
                    OnPropertyChanged(new PropertyChangedEventArgs("SammelGKonto"));
                }
            }
        }

        /// <summary>
        /// Keine Anlagebuchung
        /// </summary>
        [TypeConverter(typeof(JaNeinConverter))]
        public virtual bool KeinAnlag
        {
            get
            {
                return _keinAnlag;
            }
            set
            {
                if ((_keinAnlag != value))
                {
                    _keinAnlag = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("KeinAnlag"));
                }
            }
        }

        /// <summary>
        /// Fälligkeitsdatum
        /// </summary>
        [TypeConverter(typeof(DateConverter))]
        [DisplayFormat("dd.MM.yyyy")]
        public virtual DateTime Faelligdatum
        {
            get
            {
                return _faelligdatum;
            }
            set
            {
                if ((_faelligdatum != value))
                {
                    // No check links this date to Belegdatum or any other date; any value is
                    // accepted.
                    _faelligdatum = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Faelligdatum"));
                }
            }
        }

        /// <summary>
        /// Status
        /// </summary>
        public virtual Buchungsstatus Status
        {
            get
            {
                return _status;
            }
            set
            {
                if ((_status != value))
                {
                    _status = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Status"));
                }
            }
        }

        /// <summary>
        /// Gültig bis Monat
        /// </summary>
        [TypeConverter(typeof(DateConverter))]
        [DisplayFormat("dd.MM.yyyy")]
        public virtual DateTime Periodendatum
        {
            get
            {
                return _periodendatum;
            }
            set
            {
                if ((_periodendatum != value))
                {
                    // Any day of the month is stored as given; the setter does not round it to a
                    // month boundary.
                    _periodendatum = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Periodendatum"));
                }
            }
        }

        /// <summary>
        /// Textbaustein
        /// </summary>
        [OnReferredDeleted(DeleteReferrerAction.SetNull)]
        [DefaultValue(null)]
        public virtual BuchungTextbaustein Textbaustein
        {
            get
            {
                return _textbaustein;
            }
            set
            {
                // Unlike Mandant, Wirtschaftsjahr and the two posting references, this reference
                // carries DeleteReferrerAction.SetNull; inside this class the setter behaves the
                // same as for the others.
                if ((object)_textbaustein != (object)value)
                {
                    _textbaustein = value;
                    Changed = true;
                    TextbausteinId = (value != null) ? value.Id : 0;
                    OnPropertyChanged(new PropertyChangedEventArgs("Textbaustein"));
                }
            }
        }

        /// <summary>
        /// Fremdwährung
        /// </summary>
        [DefaultValue(null)]
        public virtual Land FremdwaehrungLand
        {
            get
            {
                return _fremdwaehrungLand;
            }
            set
            {
                if ((object)_fremdwaehrungLand != (object)value)
                {
                    // Assigned before FremdwaehrungLandId so the id setter keeps the object; a
                    // null value sets the id to 0.
                    _fremdwaehrungLand = value;
                    Changed = true;
                    FremdwaehrungLandId = (value != null) ? value.Id : 0;
                    OnPropertyChanged(new PropertyChangedEventArgs("FremdwaehrungLand"));
                }
            }
        }

        /// <summary>
        /// Fremdwährung - Betrag
        /// </summary>
        [DisplayFormat("0.00")]
        public virtual decimal FremdwaehrungBetrag
        {
            get
            {
                return _fremdwaehrungBetrag;
            }
            set
            {
                if ((_fremdwaehrungBetrag != value))
                {
                    _fremdwaehrungBetrag = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("FremdwaehrungBetrag"));
                }
            }
        }

        /// <summary>
        /// Fremwährung - Kurs
        /// </summary>
        [DisplayFormat("0.00000000")]
        public virtual decimal FremdwaehrungKurs
        {
            get
            {
                return _fremdwaehrungKurs;
            }
            set
            {
                if ((_fremdwaehrungKurs != value))
                {
                    // Stored independently of FremdwaehrungBetrag and Betrag; the class never
                    // computes one from the others with this rate.
                    _fremdwaehrungKurs = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("FremdwaehrungKurs"));
                }
            }
        }

        /// <summary>
        /// Korrekturzähler
        /// </summary>
        [DisplayFormat("0.")]
        public virtual int KorrekturZaehler
        {
            get
            {
                return _korrekturZaehler;
            }
            set
            {
                if ((_korrekturZaehler != value))
                {
                    // Kept as a plain int with no increment logic here; whatever raises it must
                    // write the whole new value through this setter.
                    _korrekturZaehler = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("KorrekturZaehler"));
                }
            }
        }

        /// <summary>
        /// UStVA Korrekturstatus
        /// </summary>
        public virtual UStVAKorrektur UStVAKorrekturStatus
        {
            get
            {
                return _uStVAKorrekturStatus;
            }
            set
            {
                if ((_uStVAKorrekturStatus != value))
                {
                    // Enum compared by underlying value, as with the other status-like codes.
                    _uStVAKorrekturStatus = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("UStVAKorrekturStatus"));
                }
            }
        }

        /// <summary>
        /// UStVA Kz 13b
        /// </summary>
        [DisplayFormat("0.")]
        public virtual Int16 UStVA13B
        {
            get
            {
                return _uStVA13B;
            }
            set
            {
                if ((_uStVA13B != value))
                {
                    _uStVA13B = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("UStVA13B"));
                }
            }
        }

        /// <summary>
        /// UStVA Zeitraum
        /// </summary>
        [DisplayFormat("0.")]
        public virtual int UStVAZeitraum
        {
            get
            {
                return _uStVAZeitraum;
            }
            set
            {
                if ((_uStVAZeitraum != value))
                {
                    _uStVAZeitraum = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("UStVAZeitraum"));
                }
            }
        }

        /// <summary>
        /// UStVA Stichtag nutzen
        /// </summary>
        public virtual BuchungUStVAPreferredDate UStVAPreferredDate
        {
            get
            {
                return _uStVAPreferredDate;
            }
            set
            {
                if ((_uStVAPreferredDate != value))
                {
                    _uStVAPreferredDate = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("UStVAPreferredDate"));
                }
            }
        }

        /// <summary>
        /// Buchungsquelle
        /// </summary>
        public virtual Buchungsquellen Quelle
        {
            get
            {
                return _quelle;
            }
            set
            {
                if ((_quelle != value))
                {
                    // Any Buchungsquellen value is accepted, including numeric values outside the
                    // defined members.
                    _quelle = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Quelle"));
                }
            }
        }

        /// <summary>
        /// ID Nummer B2B/Binnenmarkt
        /// </summary>
        
        
            public virtual string IdNummerBinnenmarkt
        {
            get
            {
                return _idNummerBinnenmarkt;
            }
            set
            {
                if ((_idNummerBinnenmarkt != value))
                {
                    _idNummerBinnenmarkt = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("IdNummerBinnenmarkt"));
                }
            }
        }

        /// <summary>
        /// KZ im/mit Erfassungsdruck
        /// </summary>
        [TypeConverter(typeof(JaNeinConverter))]
        public virtual bool KZErfassungsdruck
        {
            get
            {
                return _kZErfassungsdruck;
            }
            set
            {
                if ((_kZErfassungsdruck != value))
                {
                    _kZErfassungsdruck = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("KZErfassungsdruck"));
                }
            }
        }

        /// <summary>
        /// KZ im/mit Kostenstelle
        /// </summary>
        public virtual BuchungKzKostenstelle KzKostenstelle
        {
            get
            {
                return _kzKostenstelle;
            }
            set
            {
                // BuchungKzKostenstelle is an enum value here, not a reference to a Kostenstelle
                // object, so it has no id or Loaded companion.
                if ((_kzKostenstelle != value))
                {
                    _kzKostenstelle = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("KzKostenstelle"));
                }
            }
        }

        /// <summary>
        /// KZ mit Datum KD
        /// </summary>
        [TypeConverter(typeof(DateConverter))]
        [DisplayFormat("dd.MM.yyyy")]
        public virtual DateTime KzDatumKD
        {
            get
            {
                return _kzDatumKD;
            }
            set
            {
                if ((_kzDatumKD != value))
                {
                    _kzDatumKD = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("KzDatumKD"));
                }
            }
        }

        /// <summary>
        /// ZM-Zeitraum
        /// </summary>
        [DisplayFormat("0.")]
        public virtual int ZMZeitraum
        {
            get
            {
                return _zMZeitraum;
            }
            set
            {
                // Stored as a plain int; the class does not check it against any range of periods.
                if ((_zMZeitraum != value))
                {
                    _zMZeitraum = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("ZMZeitraum"));
                }
            }
        }

        /// <summary>
        /// Leistungsdatum
        /// </summary>
        [TypeConverter(typeof(DateConverter))]
        [DisplayFormat("dd.MM.yyyy")]
        public virtual DateTime Leistungsdatum
        {
            get
            {
                return _leistungsdatum;
            }
            set
            {
                if ((_leistungsdatum != value))
                {
                    _leistungsdatum = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Leistungsdatum"));
                }
            }
        }

        /// <summary>
        /// Leistungsdatum Wirtschaftsjahr
        /// </summary>
        [DefaultValue(null)]
        public virtual Wirtschaftsjahr LeistungsdatumWirtschaftsjahr
        {
            get
            {
                return _leistungsdatumWirtschaftsjahr;
            }
            set
            {
                if ((object)_leistungsdatumWirtschaftsjahr != (object)value)
                {
                    // This reference shares the Wirtschaftsjahr type with the main Wirtschaftsjahr
                    // property but has its own field and id, so the two years can differ.
                    _leistungsdatumWirtschaftsjahr = value;
                    Changed = true;
                    LeistungsdatumWirtschaftsjahrId = (value != null) ? value.Id : 0;
                    OnPropertyChanged(new PropertyChangedEventArgs("LeistungsdatumWirtschaftsjahr"));
                }
            }
        }

        /// <summary>
        /// Rechnungseingang
        /// </summary>
        [TypeConverter(typeof(DateConverter))]
        [DisplayFormat("dd.MM.yyyy")]
        public virtual DateTime Rechnungseingang
        {
            get
            {
                return _rechnungseingang;
            }
            set
            {
                if ((_rechnungseingang != value))
                {
                    _rechnungseingang = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Rechnungseingang"));
                }
            }
        }

        /// <summary>
        /// Rechnungseingang Wirtschaftsjahr
        /// </summary>
        [DefaultValue(null)]
        public virtual Wirtschaftsjahr RechnungseingangWirtschaftsjahr
        {
            get
            {
                return _rechnungseingangWirtschaftsjahr;
            }
            set
            {
                if ((object)_rechnungseingangWirtschaftsjahr != (object)value)
                {
                    // Same ordering as the other references: field first, then
                    // RechnungseingangWirtschaftsjahrId, then the event for the object property.
                    _rechnungseingangWirtschaftsjahr = value;
                    Changed = true;
                    RechnungseingangWirtschaftsjahrId = (value != null) ? value.Id : 0;
                    OnPropertyChanged(new PropertyChangedEventArgs("RechnungseingangWirtschaftsjahr"));
                }
            }
        }

        #endregion

        #region Public Methods

        #region Referrer Ids

        /// <summary>
        /// A plain flag without change notification or Changed marking; within this class it is
        /// only read and written through this property and reset to false by the MandantId setter.
        /// </summary>
        [Browsable(false)]
        public bool MandantLoaded
        {
            get
            {
                return _mandantLoaded;
            }
            set
            {
                _mandantLoaded = value;
            }
        }

        /// <summary>
        /// Mandant
        /// </summary>
        public virtual long MandantId
        {
            get
            {
                // Prefers the attached object's Id and falls back to the stored field only when no
                // object is attached. Example: with Mandant null and _mandantId 12 the result is
                // 12; once an object with Id 5 is attached the result is 5, whatever the field
                // holds.
                return Mandant != null ? Mandant.Id : _mandantId;
            }
            set
            {
                // Compares with the field, not with the getter, so the branch can run even when
                // the attached object already has the requested Id while the field disagrees.
                if (_mandantId != value)
                {
                    _mandantId = value;
                    OnPropertyChanged("MandantId");
                    Changed = true;

                    // An attached object whose Id differs from the new id is dropped, so object
                    // and id cannot point at different records.
                    if (_mandant != null && _mandant.Id != value)
                    {
                        // Clearing through the property runs the Mandant setter, which sets
                        // MandantId to 0 and so overwrites the id just stored. Example: with
                        // Mandant Id 5, assigning 9 raises MandantId, then MandantId again for 0,
                        // then Mandant, and finally MandantId once more when 9 is written back.
                        Mandant = null;
                        _mandantLoaded = false;
                        // Puts the requested id back after the property setter zeroed it, so the
                        // caller's id survives while the object is gone; the flag reset marks the
                        // object as not loaded.
                        _mandantId = value;
                        OnPropertyChanged("MandantId");
                    }
                }
            }
        }

        /// <summary>
        /// Writes object and id together without setting Changed and without going through either
        /// property, so no mismatch clearing happens; if an event is wanted, only "Mandant" is
        /// raised, never "MandantId". The Loaded flag is left untouched.
        /// </summary>
        internal protected void SetMandant( DrariRia.Mandant value, bool raisePropertyChanged )
        {
            _mandant = value;
            // Null maps to id 0 here too, matching what the Mandant setter does.
            if (value == null)
            {
                _mandantId = 0;
            }
            else
            {
                _mandantId = value.Id;
            }
            if (raisePropertyChanged)
            {
                OnPropertyChanged("Mandant");
            }
        }

        [Browsable(false)]
        public bool WirtschaftsjahrLoaded
        {
            get
            {
                return _wirtschaftsjahrLoaded;
            }
            set
            {
                _wirtschaftsjahrLoaded = value;
            }
        }

        /// <summary>
        /// Wirtschaftsjahr
        /// </summary>
        public virtual long WirtschaftsjahrId
        {
            get
            {
                // Same fallback as MandantId: the attached Wirtschaftsjahr wins, otherwise the
                // stored id is returned.
                return Wirtschaftsjahr != null ? Wirtschaftsjahr.Id : _wirtschaftsjahrId;
            }
            set
            {
                if (_wirtschaftsjahrId != value)
                {
                    _wirtschaftsjahrId = value;
                    OnPropertyChanged("WirtschaftsjahrId");
                    Changed = true;

                    // A mismatching attached year is dropped; the property setter zeroes the id,
                    // and the next lines restore the requested value and mark the year as not
                    // loaded.
                    if (_wirtschaftsjahr != null && _wirtschaftsjahr.Id != value)
                    {
                        Wirtschaftsjahr = null;
                        _wirtschaftsjahrLoaded = false;
                        _wirtschaftsjahrId = value;
                        OnPropertyChanged("WirtschaftsjahrId");
                    }
                }
            }
        }

        /// <summary>
        /// Sets the year and its id directly; unlike the property setter this does not mark the
        /// posting as changed.
        /// </summary>
        internal protected void SetWirtschaftsjahr( DrariRia.Wirtschaftsjahr value, bool raisePropertyChanged )
        {
            _wirtschaftsjahr = value;
            if (value == null)
            {
                _wirtschaftsjahrId = 0;
            }
            else
            {
                _wirtschaftsjahrId = value.Id;
            }
            if (raisePropertyChanged)
            {
                OnPropertyChanged("Wirtschaftsjahr");
            }
        }

        [Browsable(false)]
        public bool GKontoLoaded
        {
            get
            {
                return _gKontoLoaded;
            }
            set
            {
                _gKontoLoaded = value;
            }
        }

        /// <summary>
        /// Gegenkonto
        /// </summary>
        public virtual long GKontoId
        {
            get
            {
                // Returns 0 when neither an object nor an id has been set, because both fields
                // start at their defaults.
                return GKonto != null ? GKonto.Id : _gKontoId;
            }
            set
            {
                if (_gKontoId != value)
                {
                    _gKontoId = value;
                    OnPropertyChanged("GKontoId");
                    Changed = true;

                    // Same sequence as MandantId: store the id, drop the mismatching GKonto, then
                    // restore the id the property setter reset to 0.
                    if (_gKonto != null && _gKonto.Id != value)
                    {
                        GKonto = null;
                        _gKontoLoaded = false;
                        _gKontoId = value;
                        OnPropertyChanged("GKontoId");
                    }
                }
            }
        }

        /// <summary>
        /// Direct assignment without Changed; the optional event is raised for "GKonto", and no
        /// "GKontoId" event follows.
        /// </summary>
        internal protected void SetGKonto( Konto value, bool raisePropertyChanged )
        {
            _gKonto = value;
            if (value == null)
            {
                _gKontoId = 0;
            }
            else
            {
                _gKontoId = value.Id;
            }
            if (raisePropertyChanged)
            {
                OnPropertyChanged("GKonto");
            }
        }

        [Browsable(false)]
        public bool SteuerschluesselLoaded
        {
            get
            {
                return _steuerschluesselLoaded;
            }
            set
            {
                _steuerschluesselLoaded = value;
            }
        }

        /// <summary>
        /// Steuerschlüssel
        /// </summary>
        public virtual long SteuerschluesselId
        {
            get
            {
                // Reads through the virtual Steuerschluessel property, so a derived class
                // overriding that property also changes what this returns.
                return Steuerschluessel != null ? Steuerschluessel.Id : _steuerschluesselId;
            }
            set
            {
                if (_steuerschluesselId != value)
                {
                    _steuerschluesselId = value;
                    OnPropertyChanged("SteuerschluesselId");
                    Changed = true;

                    // Clearing runs only when an object is attached and its Id differs; with no
                    // object attached, only the stored id changes.
                    if (_steuerschluessel != null && _steuerschluessel.Id != value)
                    {
                        Steuerschluessel = null;
                        _steuerschluesselLoaded = false;
                        _steuerschluesselId = value;
                        OnPropertyChanged("SteuerschluesselId");
                    }
                }
            }
        }

        /// <summary>
        /// Takes the fully qualified Steuerschluessel type and otherwise matches the other SetXxx
        /// methods: direct fields, no Changed, optional object event.
        /// </summary>
        internal protected void SetSteuerschluessel( Vallalia.Rechnungswesen.Steuerschluessel value, bool raisePropertyChanged )
        {
            _steuerschluessel = value;
            if (value == null)
            {
                _steuerschluesselId = 0;
            }
            else
            {
                _steuerschluesselId = value.Id;
            }
            if (raisePropertyChanged)
            {
                OnPropertyChanged("Steuerschluessel");
            }
        }

        [Browsable(false)]
        public bool KostenstelleLoaded
        {
            get
            {
                return _kostenstelleLoaded;
            }
            set
            {
                _kostenstelleLoaded = value;
            }
        }

        /// <summary>
        /// Kostenstelle
        /// </summary>
        public virtual long KostenstelleId
        {
            get
            {
                // Id fallback for the cost centre; the Kostentraeger id pair below is separate
                // even though it uses the same entity type.
                return Kostenstelle != null ? Kostenstelle.Id : _kostenstelleId;
            }
            set
            {
                if (_kostenstelleId != value)
                {
                    _kostenstelleId = value;
                    OnPropertyChanged("KostenstelleId");
                    Changed = true;

                    // Drop-and-restore sequence as for MandantId; the event for KostenstelleId is
                    // raised twice on the first assignment and once more after the restore.
                    if (_kostenstelle != null && _kostenstelle.Id != value)
                    {
                        Kostenstelle = null;
                        _kostenstelleLoaded = false;
                        _kostenstelleId = value;
                        OnPropertyChanged("KostenstelleId");
                    }
                }
            }
        }

        /// <summary>
        /// Does not reset KostenstelleLoaded; callers decide separately whether the object counts
        /// as loaded.
        /// </summary>
        internal protected void SetKostenstelle( Vallalia.Rechnungswesen.Kostenstelle value, bool raisePropertyChanged )
        {
            _kostenstelle = value;
            if (value == null)
            {
                _kostenstelleId = 0;
            }
            else
            {
                _kostenstelleId = value.Id;
            }
            if (raisePropertyChanged)
            {
                OnPropertyChanged("Kostenstelle");
            }
        }

        [Browsable(false)]
        public bool KostentraegerLoaded
        {
            get
            {
                return _kostentraegerLoaded;
            }
            set
            {
                _kostentraegerLoaded = value;
            }
        }

        /// <summary>
        /// Kostenträger
        /// </summary>
        public virtual long KostentraegerId
        {
            get
            {
                // Same pattern as KostenstelleId, reading the Kostentraeger property instead.
                return Kostentraeger != null ? Kostentraeger.Id : _kostentraegerId;
            }
            set
            {
                if (_kostentraegerId != value)
                {
                    _kostentraegerId = value;
                    OnPropertyChanged("KostentraegerId");
                    Changed = true;

                    // An attached Kostentraeger with another Id is removed before the requested id
                    // is restored.
                    if (_kostentraeger != null && _kostentraeger.Id != value)
                    {
                        Kostentraeger = null;
                        _kostentraegerLoaded = false;
                        _kostentraegerId = value;
                        OnPropertyChanged("KostentraegerId");
                    }
                }
            }
        }

        /// <summary>
        /// Direct setter for Kostentraeger with the same null-to-0 rule as the other SetXxx
        /// methods.
        /// </summary>
        internal protected void SetKostentraeger( Vallalia.Rechnungswesen.Kostenstelle value, bool raisePropertyChanged )
        {
            _kostentraeger = value;
            if (value == null)
            {
                _kostentraegerId = 0;
            }
            else
            {
                _kostentraegerId = value.Id;
            }
            if (raisePropertyChanged)
            {
                OnPropertyChanged("Kostentraeger");
            }
        }

        [Browsable(false)]
        public bool KontoLoaded
        {
            get
            {
                return _kontoLoaded;
            }
            set
            {
                _kontoLoaded = value;
            }
        }

        /// <summary>
        /// Konto
        /// </summary>
        public virtual long KontoId
        {
            get
            {
                // The Konto property is marked required, yet this getter still returns 0 when
                // neither object nor id is present; nothing here enforces the requirement.
                return Konto != null ? Konto.Id : _kontoId;
            }
            set
            {
                if (_kontoId != value)
                {
                    _kontoId = value;
                    OnPropertyChanged("KontoId");
                    Changed = true;

                    // As in the other id setters, assigning an id that equals the attached Konto's
                    // Id keeps the object and only updates the field.
                    if (_konto != null && _konto.Id != value)
                    {
                        Konto = null;
                        _kontoLoaded = false;
                        _kontoId = value;
                        OnPropertyChanged("KontoId");
                    }
                }
            }
        }

        /// <summary>
        /// Writes Konto and KontoId without marking Changed or touching KontoLoaded.
        /// </summary>
        internal protected void SetKonto( Konto value, bool raisePropertyChanged )
        {
            _konto = value;
            if (value == null)
            {
                _kontoId = 0;
            }
            else
            {
                _kontoId = value.Id;
            }
            if (raisePropertyChanged)
            {
                OnPropertyChanged("Konto");
            }
        }

        [Browsable(false)]
        public bool HauptBuchungLoaded
        {
            get
            {
                return _hauptBuchungLoaded;
            }
            set
            {
                _hauptBuchungLoaded = value;
            }
        }

        /// <summary>
        /// Hauptbuchung
        /// </summary>
        public virtual long HauptBuchungId
        {
            get
            {
                // For the self-reference, the id lets a posting refer to its main posting without
                // that posting being loaded.
                return HauptBuchung != null ? HauptBuchung.Id : _hauptBuchungId;
            }
            set
            {
                if (_hauptBuchungId != value)
                {
                    _hauptBuchungId = value;
                    OnPropertyChanged("HauptBuchungId");
                    Changed = true;

                    // A loaded main posting with a different Id is detached; the posting object
                    // itself is not modified, only this reference to it.
                    if (_hauptBuchung != null && _hauptBuchung.Id != value)
                    {
                        HauptBuchung = null;
                        _hauptBuchungLoaded = false;
                        _hauptBuchungId = value;
                        OnPropertyChanged("HauptBuchungId");
                    }
                }
            }
        }

        /// <summary>
        /// Accepts any BuchungBilanzBase, including this instance itself; no check against
        /// self-reference is made here.
        /// </summary>
        internal protected void SetHauptBuchung( BuchungBilanzBase value, bool raisePropertyChanged )
        {
            _hauptBuchung = value;
            if (value == null)
            {
                _hauptBuchungId = 0;
            }
            else
            {
                _hauptBuchungId = value.Id;
            }
            if (raisePropertyChanged)
            {
                OnPropertyChanged("HauptBuchung");
            }
        }

        [Browsable(false)]
        public bool HauptbuchungSplittLoaded
        {
            get
            {
                return _hauptbuchungSplittLoaded;
            }
            set
            {
                _hauptbuchungSplittLoaded = value;
            }
        }

        /// <summary>
        /// Teilbuchung
        /// </summary>
        public virtual long HauptbuchungSplittId
        {
            get
            {
                // Same fallback as HauptBuchungId for the split reference.
                return HauptbuchungSplitt != null ? HauptbuchungSplitt.Id : _hauptbuchungSplittId;
            }
            set
            {
                if (_hauptbuchungSplittId != value)
                {
                    _hauptbuchungSplittId = value;
                    OnPropertyChanged("HauptbuchungSplittId");
                    Changed = true;

                    // Drops a mismatching split posting and restores the requested id, as in the
                    // other id setters.
                    if (_hauptbuchungSplitt != null && _hauptbuchungSplitt.Id != value)
                    {
                        HauptbuchungSplitt = null;
                        _hauptbuchungSplittLoaded = false;
                        _hauptbuchungSplittId = value;
                        OnPropertyChanged("HauptbuchungSplittId");
                    }
                }
            }
        }

        /// <summary>
        /// Direct assignment for the split reference; the event name raised is
        /// "HauptbuchungSplitt", matching the property name.
        /// </summary>
        internal protected void SetHauptbuchungSplitt( BuchungBilanzBase value, bool raisePropertyChanged )
        {
            _hauptbuchungSplitt = value;
            if (value == null)
            {
                _hauptbuchungSplittId = 0;
            }
            else
            {
                _hauptbuchungSplittId = value.Id;
            }
            if (raisePropertyChanged)
            {
                OnPropertyChanged("HauptbuchungSplitt");
            }
        }

        [Browsable(false)]
        public bool SammelKontoLoaded
        {
            get
            {
                return _sammelKontoLoaded;
            }
            set
            {
                _sammelKontoLoaded = value;
            }
        }

        /// <summary>
        /// Sammelkonto
        /// </summary>
        public virtual long SammelKontoId
        {
            get
            {
                // Id fallback for the Sachkonto-typed Sammelkonto.
                return SammelKonto != null ? SammelKonto.Id : _sammelKontoId;
            }
            set
            {
                if (_sammelKontoId != value)
                {
                    _sammelKontoId = value;
                    OnPropertyChanged("SammelKontoId");
                    Changed = true;

                    // Clearing goes through the SammelKonto property, which also raises its own
                    // events before the id is restored.
                    if (_sammelKonto != null && _sammelKonto.Id != value)
                    {
                        SammelKonto = null;
                        _sammelKontoLoaded = false;
                        _sammelKontoId = value;
                        OnPropertyChanged("SammelKontoId");
                    }
                }
            }
        }

        /// <summary>
        /// Sets Sammelkonto object and id directly, with no Changed flag.
        /// </summary>
        internal protected void SetSammelKonto( Sachkonto value, bool raisePropertyChanged )
        {
            _sammelKonto = value;
            if (value == null)
            {
                _sammelKontoId = 0;
            }
            else
            {
                _sammelKontoId = value.Id;
            }
            if (raisePropertyChanged)
            {
                OnPropertyChanged("SammelKonto");
            }
        }

        [Browsable(false)]
        public bool SammelGKontoLoaded
        {
            get
            {
                return _sammelGKontoLoaded;
            }
            set
            {
                _sammelGKontoLoaded = value;
            }
        }

        /// <summary>
        /// Sammel-Gegenkonto
        /// </summary>
        public virtual long SammelGKontoId
        {
            get
            {
                // Id fallback for the Sammel-Gegenkonto, kept apart from SammelKontoId.
                return SammelGKonto != null ? SammelGKonto.Id : _sammelGKontoId;
            }
            set
            {
                if (_sammelGKontoId != value)
                {
                    _sammelGKontoId = value;
                    OnPropertyChanged("SammelGKontoId");
                    Changed = true;

                    // Mismatch handling as in SammelKontoId.
                    if (_sammelGKonto != null && _sammelGKonto.Id != value)
                    {
                        SammelGKonto = null;
                        _sammelGKontoLoaded = false;
                        _sammelGKontoId = value;
                        OnPropertyChanged("SammelGKontoId");
                    }
                }
            }
        }

        /// <summary>
        /// Direct setter for the Sammel-Gegenkonto.
        /// </summary>
        internal protected void SetSammelGKonto( Sachkonto value, bool raisePropertyChanged )
        {
            _sammelGKonto = value;
            if (value == null)
            {
                _sammelGKontoId = 0;
            }
            else
            {
                _sammelGKontoId = value.Id;
            }
            if (raisePropertyChanged)
            {
                OnPropertyChanged("SammelGKonto");
            }
        }

        [Browsable(false)]
        public bool TextbausteinLoaded
        {
            get
            {
                return _textbausteinLoaded;
            }
            set
            {
                _textbausteinLoaded = value;
            }
        }

        /// <summary>
        /// Textbaustein
        /// </summary>
        public virtual long TextbausteinId
        {
            get
            {
                // Id fallback for the Textbaustein reference.
                return Textbaustein != null ? Textbaustein.Id : _textbausteinId;
            }
            set
            {
                if (_textbausteinId != value)
                {
                    _textbausteinId = value;
                    OnPropertyChanged("TextbausteinId");
                    Changed = true;

                    // Same drop-and-restore sequence; after it TextbausteinLoaded is false even if
                    // it was true before.
                    if (_textbaustein != null && _textbaustein.Id != value)
                    {
                        Textbaustein = null;
                        _textbausteinLoaded = false;
                        _textbausteinId = value;
                        OnPropertyChanged("TextbausteinId");
                    }
                }
            }
        }

        /// <summary>
        /// Direct setter for Textbaustein; a null value sets TextbausteinId to 0.
        /// </summary>
        internal protected void SetTextbaustein( BuchungTextbaustein value, bool raisePropertyChanged )
        {
            _textbaustein = value;
            if (value == null)
            {
                _textbausteinId = 0;
            }
            else
            {
                _textbausteinId = value.Id;
            }
            if (raisePropertyChanged)
            {
                OnPropertyChanged("Textbaustein");
            }
        }

        [Browsable(false)]
        public bool FremdwaehrungLandLoaded
        {
            get
            {
                return _fremdwaehrungLandLoaded;
            }
            set
            {
                _fremdwaehrungLandLoaded = value;
            }
        }

        /// <summary>
        /// Fremdwährung
        /// </summary>
        public virtual long FremdwaehrungLandId
        {
            get
            {
                // Id fallback for the foreign-currency country.
                return FremdwaehrungLand != null ? FremdwaehrungLand.Id : _fremdwaehrungLandId;
            }
            set
            {
                if (_fremdwaehrungLandId != value)
                {
                    _fremdwaehrungLandId = value;
                    OnPropertyChanged("FremdwaehrungLandId");
                    Changed = true;

                    // A mismatching country object is dropped and the requested id kept.
                    if (_fremdwaehrungLand != null && _fremdwaehrungLand.Id != value)
                    {
                        FremdwaehrungLand = null;
                        _fremdwaehrungLandLoaded = false;
                        _fremdwaehrungLandId = value;
                        OnPropertyChanged("FremdwaehrungLandId");
                    }
                }
            }
        }

        /// <summary>
        /// Takes DrariRia.Land, the same type the FremdwaehrungLand property uses through its using
        /// directive.
        /// </summary>
        internal protected void SetFremdwaehrungLand( DrariRia.Land value, bool raisePropertyChanged )
        {
            _fremdwaehrungLand = value;
            if (value == null)
            {
                _fremdwaehrungLandId = 0;
            }
            else
            {
                _fremdwaehrungLandId = value.Id;
            }
            if (raisePropertyChanged)
            {
                OnPropertyChanged("FremdwaehrungLand");
            }
        }

        [Browsable(false)]
        public bool LeistungsdatumWirtschaftsjahrLoaded
        {
            get
            {
                return _leistungsdatumWirtschaftsjahrLoaded;
            }
            set
            {
                _leistungsdatumWirtschaftsjahrLoaded = value;
            }
        }

        /// <summary>
        /// Leistungsdatum Wirtschaftsjahr
        /// </summary>
        public virtual long LeistungsdatumWirtschaftsjahrId
        {
            get
            {
                // Id fallback for the year linked to the Leistungsdatum.
                return LeistungsdatumWirtschaftsjahr != null ? LeistungsdatumWirtschaftsjahr.Id : _leistungsdatumWirtschaftsjahrId;
            }
            set
            {
                if (_leistungsdatumWirtschaftsjahrId != value)
                {
                    _leistungsdatumWirtschaftsjahrId = value;
                    OnPropertyChanged("LeistungsdatumWirtschaftsjahrId");
                    Changed = true;

                    // Same clearing rule; the LeistungsdatumWirtschaftsjahr property setter zeroes
                    // the id before it is written back.
                    if (_leistungsdatumWirtschaftsjahr != null && _leistungsdatumWirtschaftsjahr.Id != value)
                    {
                        LeistungsdatumWirtschaftsjahr = null;
                        _leistungsdatumWirtschaftsjahrLoaded = false;
                        _leistungsdatumWirtschaftsjahrId = value;
                        OnPropertyChanged("LeistungsdatumWirtschaftsjahrId");
                    }
                }
            }
        }

        /// <summary>
        /// Direct setter; it does not check whether the year matches Leistungsdatum.
        /// </summary>
        internal protected void SetLeistungsdatumWirtschaftsjahr( DrariRia.Wirtschaftsjahr value, bool raisePropertyChanged )
        {
            _leistungsdatumWirtschaftsjahr = value;
            if (value == null)
            {
                _leistungsdatumWirtschaftsjahrId = 0;
            }
            else
            {
                _leistungsdatumWirtschaftsjahrId = value.Id;
            }
            if (raisePropertyChanged)
            {
                OnPropertyChanged("LeistungsdatumWirtschaftsjahr");
            }
        }

        [Browsable(false)]
        public bool RechnungseingangWirtschaftsjahrLoaded
        {
            get
            {
                return _rechnungseingangWirtschaftsjahrLoaded;
            }
            set
            {
                _rechnungseingangWirtschaftsjahrLoaded = value;
            }
        }

        /// <summary>
        /// Rechnungseingang Wirtschaftsjahr
        /// </summary>
        public virtual long RechnungseingangWirtschaftsjahrId
        {
            get
            {
                // Id fallback for the year linked to Rechnungseingang.
                return RechnungseingangWirtschaftsjahr != null ? RechnungseingangWirtschaftsjahr.Id : _rechnungseingangWirtschaftsjahrId;
            }
            set
            {
                if (_rechnungseingangWirtschaftsjahrId != value)
                {
                    _rechnungseingangWirtschaftsjahrId = value;
                    OnPropertyChanged("RechnungseingangWirtschaftsjahrId");
                    Changed = true;

                    // Drop-and-restore sequence as for the other references.
                    if (_rechnungseingangWirtschaftsjahr != null && _rechnungseingangWirtschaftsjahr.Id != value)
                    {
                        RechnungseingangWirtschaftsjahr = null;
                        _rechnungseingangWirtschaftsjahrLoaded = false;
                        _rechnungseingangWirtschaftsjahrId = value;
                        OnPropertyChanged("RechnungseingangWirtschaftsjahrId");
                    }
                }
            }
        }

        /// <summary>
        /// Direct setter for the Rechnungseingang year with the usual null-to-0 rule.
        /// </summary>
        internal protected void SetRechnungseingangWirtschaftsjahr( DrariRia.Wirtschaftsjahr value, bool raisePropertyChanged )
        {
            _rechnungseingangWirtschaftsjahr = value;
            if (value == null)
            {
                _rechnungseingangWirtschaftsjahrId = 0;
            }
            else
            {
                _rechnungseingangWirtschaftsjahrId = value.Id;
            }
            if (raisePropertyChanged)
            {
                OnPropertyChanged("RechnungseingangWirtschaftsjahr");
            }
        }

        #endregion

        /// <summary>
        /// Convenience overload that passes true for the array flag and no property filter, so
        /// every listed property is compared.
        /// </summary>
        public static bool BaseObjectEquals(BuchungBilanzBase x, BuchungBilanzBase y)
        {
            return BaseObjectEquals(x, y, true, null);
        }

        /// <summary>
        /// Compares two postings property by property and returns true only when every compared
        /// property matches or is skipped by ignoreProperty. Id itself, BelegdatumTyp, the Loaded
        /// flags and BuchungOriginalKontenwertDate are not in the list, so two postings with
        /// different Ids but equal values compare equal.
        /// </summary>
        public static bool BaseObjectEquals(BuchungBilanzBase x, BuchungBilanzBase y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null )
        {
            // Returns true early when x == y holds, for example when both arguments are null; if
            // only one of them is null the next test returns false.
            if (x == y)
                return true;
            if (x == null || y == null)
                return false;

            // && binds tighter than ||, so each test reads (filter present and filter skips this
            // name) or values equal. References are compared by id, so an unloaded reference with
            // stored id 4 matches a loaded object with Id 4. Example: with ignoreProperty = n => n
            // == "Nummer", postings differing only in Nummer are equal.
            if (ignoreProperty != null && ignoreProperty("MandantId") || x.MandantId == y.MandantId)
            {
            if (ignoreProperty != null && ignoreProperty("WirtschaftsjahrId") || x.WirtschaftsjahrId == y.WirtschaftsjahrId)
            {
            if (ignoreProperty != null && ignoreProperty("Nummer") || x.Nummer == y.Nummer)
            {
            if (ignoreProperty != null && ignoreProperty("GKontoId") || x.GKontoId == y.GKontoId)
            {
            if (ignoreProperty != null && ignoreProperty("SteuerschluesselId") || x.SteuerschluesselId == y.SteuerschluesselId)
            {
            // String properties use ordinal == here, so null and "" differ and letter case
            // matters.
            if (ignoreProperty != null && ignoreProperty("Belegnummer") || x.Belegnummer == y.Belegnummer)
            {
            if (ignoreProperty != null && ignoreProperty("Belegnummer2") || x.Belegnummer2 == y.Belegnummer2)
            {
            // DateTime equality ignores Kind, and unset dates (MinValue) on both sides compare
            // equal.
            if (ignoreProperty != null && ignoreProperty("Belegdatum") || x.Belegdatum == y.Belegdatum)
            {
            if (ignoreProperty != null && ignoreProperty("Zusatztext") || x.Zusatztext == y.Zusatztext)
            {
            // Decimal equality is numeric, so 10.0m and 10.00m count as equal.
            if (ignoreProperty != null && ignoreProperty("Betrag") || x.Betrag == y.Betrag)
            {
            if (ignoreProperty != null && ignoreProperty("SollHaben") || x.SollHaben == y.SollHaben)
            {
            if (ignoreProperty != null && ignoreProperty("BetragTyp") || x.BetragTyp == y.BetragTyp)
            {
            if (ignoreProperty != null && ignoreProperty("KostenstelleId") || x.KostenstelleId == y.KostenstelleId)
            {
            if (ignoreProperty != null && ignoreProperty("KostentraegerId") || x.KostentraegerId == y.KostentraegerId)
            {
            if (ignoreProperty != null && ignoreProperty("Menge") || x.Menge == y.Menge)
            {
            if (ignoreProperty != null && ignoreProperty("KontoId") || x.KontoId == y.KontoId)
            {
            if (ignoreProperty != null && ignoreProperty("Typ") || x.Typ == y.Typ)
            {
            // Only the ids of the related postings are compared, which keeps the comparison from
            // recursing into them.
            if (ignoreProperty != null && ignoreProperty("HauptBuchungId") || x.HauptBuchungId == y.HauptBuchungId)
            {
            if (ignoreProperty != null && ignoreProperty("HauptbuchungSplittId") || x.HauptbuchungSplittId == y.HauptbuchungSplittId)
            {
            if (ignoreProperty != null && ignoreProperty("Ueberleitungsart") || x.Ueberleitungsart == y.Ueberleitungsart)
            {
            if (ignoreProperty != null && ignoreProperty("SbExport") || x.SbExport == y.SbExport)
            {
            if (ignoreProperty != null && ignoreProperty("Buchungscode") || x.Buchungscode == y.Buchungscode)
            {
            if (ignoreProperty != null && ignoreProperty("BuchungscodeZusatz") || x.BuchungscodeZusatz == y.BuchungscodeZusatz)
            {
            if (ignoreProperty != null && ignoreProperty("BetragKonto") || x.BetragKonto == y.BetragKonto)
            {
            if (ignoreProperty != null && ignoreProperty("BetragGegenkonto") || x.BetragGegenkonto == y.BetragGegenkonto)
            {
            if (ignoreProperty != null && ignoreProperty("SammelKontoId") || x.SammelKontoId == y.SammelKontoId)
            {
            if (ignoreProperty != null && ignoreProperty("SammelGKontoId") || x.SammelGKontoId == y.SammelGKontoId)
            {
            if (ignoreProperty != null && ignoreProperty("KeinAnlag") || x.KeinAnlag == y.KeinAnlag)
            {
            if (ignoreProperty != null && ignoreProperty("Faelligdatum") || x.Faelligdatum == y.Faelligdatum)
            {
            if (ignoreProperty != null && ignoreProperty("Status") || x.Status == y.Status)
            {
            if (ignoreProperty != null && ignoreProperty("Periodendatum") || x.Periodendatum == y.Periodendatum)
            {
            if (ignoreProperty != null && ignoreProperty("TextbausteinId") || x.TextbausteinId == y.TextbausteinId)
            {
            if (ignoreProperty != null && ignoreProperty("FremdwaehrungLandId") || x.FremdwaehrungLandId == y.FremdwaehrungLandId)
            {
            if (ignoreProperty != null && ignoreProperty("FremdwaehrungBetrag") || x.FremdwaehrungBetrag == y.FremdwaehrungBetrag)
            {
            if (ignoreProperty != null && ignoreProperty("FremdwaehrungKurs") || x.FremdwaehrungKurs == y.FremdwaehrungKurs)
            {
            if (ignoreProperty != null && ignoreProperty("KorrekturZaehler") || x.KorrekturZaehler == y.KorrekturZaehler)
            {
            if (ignoreProperty != null && ignoreProperty("UStVAKorrekturStatus") || x.UStVAKorrekturStatus == y.UStVAKorrekturStatus)
            {
            if (ignoreProperty != null && ignoreProperty("UStVA13B") || x.UStVA13B == y.UStVA13B)
            {
            if (ignoreProperty != null && ignoreProperty("UStVAZeitraum") || x.UStVAZeitraum == y.UStVAZeitraum)
            {
            if (ignoreProperty != null && ignoreProperty("UStVAPreferredDate") || x.UStVAPreferredDate == y.UStVAPreferredDate)
            {
            if (ignoreProperty != null && ignoreProperty("Quelle") || x.Quelle == y.Quelle)
            {
            if (ignoreProperty != null && ignoreProperty("IdNummerBinnenmarkt") || x.IdNummerBinnenmarkt == y.IdNummerBinnenmarkt)
            {
            if (ignoreProperty != null && ignoreProperty("KZErfassungsdruck") || x.KZErfassungsdruck == y.KZErfassungsdruck)
            {
            if (ignoreProperty != null && ignoreProperty("KzKostenstelle") || x.KzKostenstelle == y.KzKostenstelle)
            {
            if (ignoreProperty != null && ignoreProperty("KzDatumKD") || x.KzDatumKD == y.KzDatumKD)
            {
            if (ignoreProperty != null && ignoreProperty("ZMZeitraum") || x.ZMZeitraum == y.ZMZeitraum)
            {
            if (ignoreProperty != null && ignoreProperty("Leistungsdatum") || x.Leistungsdatum == y.Leistungsdatum)
            {
            if (ignoreProperty != null && ignoreProperty("LeistungsdatumWirtschaftsjahrId") || x.LeistungsdatumWirtschaftsjahrId == y.LeistungsdatumWirtschaftsjahrId)
            {
            if (ignoreProperty != null && ignoreProperty("Rechnungseingang") || x.Rechnungseingang == y.Rechnungseingang)
            {
            if (ignoreProperty != null && ignoreProperty("RechnungseingangWirtschaftsjahrId") || x.RechnungseingangWirtschaftsjahrId == y.RechnungseingangWirtschaftsjahrId)
            {
            	// Reached only when all the nested tests above have passed.
            	return true;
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
            	}
            }
            // Any single mismatch leaves the nesting early and ends here.
            return false;
        }
        #endregion

        /// <summary>
        /// List of changed dates prior to this instance's load or create.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal BuchungKontenwertDate BuchungOriginalKontenwertDate
        {
            // Only EndInitialize assigns this, and only for postings with a positive Id; for any
            // other posting it stays null.
            get; private set;
        }

        /// <summary>
        /// Ends initialization and puts BaseObject in PersistenceState Persistent state.
        /// Can only be called by Database implementation.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
        protected override void EndInitialize()
        {
            // The base step runs first, so the snapshot below is created only after the base class
            // has finished its own initialization.
            base.EndInitialize();
            // A posting with Id 0 or less gets no snapshot, and the property keeps its previous
            // value, null for a new instance.
            if (Id > 0)
            {
                BuchungOriginalKontenwertDate = new BuchungKontenwertDate(this);
            }
        }

        /// <summary>
        /// Writes value at position idx of a sparse array held by the caller through ref; idx must
        /// be zero or more. Returns false only when writing 0 into a slot that already reads 0; any
        /// other write returns true, even if the same non-zero value was already stored.
        /// </summary>
        protected static bool SetArrayValue(int idx, long value, ref long[] arrayValues)
        {
            // Writing 0 into a missing or zero slot changes nothing, so the method stops before
            // allocating. Example: SetArrayValue(5, 0, ref a) with a null leaves a null and
            // returns false.
            if (value == 0 && GetArrayValue(idx, arrayValues) == 0)
                return false;

            // A null array is created just large enough for idx. Example: SetArrayValue(2, 7, ref
            // a) with a null gives {0, 0, 7}.
            if (arrayValues == null)
                arrayValues = new long[idx + 1];
            // Grows to exactly idx + 1 entries and copies the old values across; the array never
            // shrinks here, it only collapses to null below.
            if (arrayValues.Length < idx + 1)
            {
                // increase the array
                long[] ids = arrayValues;
                arrayValues = new long[idx + 1];
                for (int i = 0; i < ids.Length; i++)
                    arrayValues[i] = ids[i];
            }
            // Overwrites the slot even when the value is unchanged.
            arrayValues[idx] = value;

            // After storing 0 the array is checked, and an array of only zeros becomes null again.
            // Example: {0, 0, 7} with SetArrayValue(2, 0) becomes null and returns true.
            // System.Linq is called by full name because the file has no using for it.
            if (value == 0)
            {
                // remove unused array items
                if (System.Linq.Enumerable.All(arrayValues, x => x == 0))
                    arrayValues = null;
            }
            return true;
        }

        /// <summary>
        /// Reads a slot of the sparse array, treating a null array or an index past its end as 0,
        /// which matches SetArrayValue collapsing all-zero arrays to null.
        /// </summary>
        protected static long GetArrayValue(int idx, long[] arrayValues)
        {
            if (arrayValues == null)
                return 0;
            // Index beyond the array: returns 0 instead of throwing. Example: {0, 3} with idx 4
            // gives 0.
            if (arrayValues.Length < idx + 1)
                return 0;
            return arrayValues[idx];
        }
    }
}
