/*
 * Holds one adjustable comment with its text, a font string, a packed ARGB color, a binary
 * Rechenstreifen blob and an info-letter flag, linked to a Mandant, a Wirtschaftsjahr and to
 * targets among Gliederungsposition, Konto, Buchung, Dauerbuchung, Rechnungsabgrenzung and
 * KAMBuchung. Each linked object has a private reference and a private Id that are kept in step.
 * Setting the reference writes the Id, setting a different Id drops a loaded reference that no
 * longer matches, and the Id getter prefers the loaded reference's Id. The Set* helpers assign
 * reference and Id without marking Changed. Zuordnung treats the first positive target Id as the
 * assignment, and SetZuordnung clears all six target Ids before setting one. The style members
 * convert the stored string and int to and from System.Drawing Font and Color.
 */
using Vallalia.ComponentModel;
using System;
using System.ComponentModel;
using System.Drawing;

namespace Vallalia.Rechnungswesen
{
    /// <summary>
    /// Objekt und Member für die Implementierung von anpassbaren Kommenatren.
    /// </summary>
    [Serializable()]
    public class GliederungKontoKommentar : BaseObject
    {
        public enum ReweKommentarConfigKey
        {
            StandardInfoBriefVorlage,
            StandardSchrift,
            StandardSchriftfarbe
        }

        /// <summary>
        /// Result type of Zuordnung and input of SetZuordnung. The members after Keine are listed
        /// in the same priority order that Zuordnung and ZuordnungObjektId test, and Keine means
        /// none of the six target Ids is positive.
        /// </summary>
        public enum ReweKommentarZuordnung
        {            
            Keine,
            Gliederungsposition,            
            Konto,
            Buchung,
            Dauerbuchung,
            Rechnungsabgrenzung,
            KAMBuchung
        }

        #region Properties

        /// <summary>
        /// Loaded reference for Mandant, or null when only _mandantId is known, for example after
        /// MandantId was set directly.
        /// </summary>
        private DrariRia.Mandant _mandant;
        /// <summary>
        /// The Mandant of this GliederungKontoKommentar.
        /// Stammdaten.Mandant(MandantId) POCO
        /// </summary>        
        [System.ComponentModel.DefaultValue(null)]
        [RequiredAttribute(true)]
        [ComponentModel.OnReferredDeletedAttribute(DeleteReferrerAction.Cascade)]
        public virtual DrariRia.Mandant Mandant
        {
            get { return _mandant; }
            set
            {
                if (_mandant != value)
                {
                    _mandant = value;
                    Changed = true;
                    // The Id is pushed through the MandantId setter, with null giving 0. Because
                    // _mandant already holds value here, that setter's mismatch branch cannot
                    // fire, so it only stores the Id and raises MandantId before Mandant is
                    // raised.
                    this.MandantId = (null == value ? 0 : value.Id);
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(Mandant)));
                }
            }
        }

        /// <summary>
        /// Same reference-and-Id pattern as Mandant, but without RequiredAttribute, so null with
        /// WirtschaftsjahrId 0 is an allowed state.
        /// </summary>
        private DrariRia.Wirtschaftsjahr _wirtschaftsjahr;
        /// <summary>
        /// The Wirtschaftsjahr of this GliederungKontoKommentar.
        /// Stammdaten.Wirtschaftsjahr(WirtschaftsjahrId) POCO
        /// </summary>        
        [System.ComponentModel.DefaultValue(null)]
        [ComponentModel.OnReferredDeletedAttribute(DeleteReferrerAction.Cascade)]
        public virtual DrariRia.Wirtschaftsjahr Wirtschaftsjahr
        {
            get { return _wirtschaftsjahr; }
            set
            {
                if (_wirtschaftsjahr != value)
                {
                    _wirtschaftsjahr = value;
                    Changed = true;
                    this.WirtschaftsjahrId = (null == value ? 0 : value.Id);
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(Wirtschaftsjahr)));
                }
            }
        }

        /// <summary>
        /// DateTime != compares ticks only, so assigning the same instant with a different Kind
        /// neither marks Changed nor raises a notification.
        /// </summary>
        private System.DateTime _stichtag;
        /// <summary>
        /// The Stichtag of this GliederungKontoKommentar.
        /// date
        /// </summary>
        [System.ComponentModel.TypeConverter(typeof(ComponentModel.DateConverter))]
        [ComponentModel.DisplayFormatAttribute("dd.MM.yyyy")]
        public virtual System.DateTime Stichtag
        {
            get { return _stichtag; }
            set
            {
                if (_stichtag != value)
                {
                    _stichtag = value;
                    Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs(nameof(Stichtag)));
                }
            }
        }

        /// <summary>
        /// First target tested by Zuordnung, so a positive GliederungspositionId hides every other
        /// target Id when the assignment is read.
        /// </summary>
        private GliederungPosBase _gliederungsposition;
        /// <summary>
        /// The Gliederungsposition of this GliederungKontoKommentar.
        /// Rechungswesen.GliederungPosBase(GliederungspositionId) POCO
        /// </summary>        
        [System.ComponentModel.DefaultValue(null)]
        [ComponentModel.OnReferredDeletedAttribute(DeleteReferrerAction.Cascade)]
        public virtual GliederungPosBase Gliederungsposition
        {
            get { return _gliederungsposition; }
            set
            {
                if (_gliederungsposition != value)
                {
                    _gliederungsposition = value;
                    Changed = true;
                    this.GliederungspositionId = (null == value ? 0 : value.Id);
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(Gliederungsposition)));
                }
            }
        }

        private Konto _konto;
        /// <summary>
        /// The Konto of this GliederungKontoKommentar.
        /// Rechungswesen.Konto(KontoId) POCO
        /// </summary>        
        [System.ComponentModel.DefaultValue(null)]
        [ComponentModel.OnReferredDeletedAttribute(DeleteReferrerAction.Cascade)]
        public virtual Konto Konto
        {
            get { return _konto; }
            set
            {
                if (_konto != value)
                {
                    _konto = value;
                    Changed = true;
                    this.KontoId = (null == value ? 0 : value.Id);
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(Konto)));
                }
            }
        }

        /// <summary>
        /// Declared as BuchungBilanzBase, so any subclass instance can be linked; only its Id is
        /// stored in BuchungId.
        /// </summary>
        private BuchungBilanzBase _buchung;
        /// <summary>
        /// The Buchung of this GliederungKontoKommentar.
        /// Rechungswesen.BuchungBilanzBase(BuchungId) POCO
        /// </summary>        
        [System.ComponentModel.DefaultValue(null)]
        [ComponentModel.OnReferredDeletedAttribute(DeleteReferrerAction.Cascade)]
        public virtual BuchungBilanzBase Buchung
        {
            get { return _buchung; }
            set
            {
                if (_buchung != value)
                {
                    _buchung = value;
                    Changed = true;
                    this.BuchungId = (null == value ? 0 : value.Id);
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(Buchung)));
                }
            }
        }

        private Dauerbuchung _dauerbuchung;
        /// <summary>
        /// The Dauerbuchung of this GliederungKontoKommentar.
        /// Rechungswesen.Dauerbuchung(DauerbuchungId) POCO
        /// </summary>        
        [System.ComponentModel.DefaultValue(null)]
        [ComponentModel.OnReferredDeletedAttribute(DeleteReferrerAction.Cascade)]
        public virtual Dauerbuchung Dauerbuchung
        {
            get { return _dauerbuchung; }
            set
            {
                if (_dauerbuchung != value)
                {
                    _dauerbuchung = value;
                    Changed = true;
                    this.DauerbuchungId = (null == value ? 0 : value.Id);
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(Dauerbuchung)));
                }
            }
        }

        private Rechnungsabgrenzung _rechnungsabgrenzung;
        /// <summary>
        /// The Rechnungsabgrenzung of this GliederungKontoKommentar.
        /// Rechungswesen.Rechnungsabgrenzung(RechnungsabgrenzungId) POCO
        /// </summary>        
        [System.ComponentModel.DefaultValue(null)]
        [ComponentModel.OnReferredDeletedAttribute(DeleteReferrerAction.Cascade)]
        public virtual Rechnungsabgrenzung Rechnungsabgrenzung
        {
            get { return _rechnungsabgrenzung; }
            set
            {
                if (_rechnungsabgrenzung != value)
                {
                    _rechnungsabgrenzung = value;
                    Changed = true;
                    this.RechnungsabgrenzungId = (null == value ? 0 : value.Id);
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(Rechnungsabgrenzung)));
                }
            }
        }

        private KAMBuchung _kAMBuchung;
        /// <summary>
        /// The KAMBuchung of this GliederungKontoKommentar.
        /// Rechungswesen.KAMBuchung(KAMBuchungId) POCO
        /// </summary>        
        [System.ComponentModel.DefaultValue(null)]
        [ComponentModel.OnReferredDeletedAttribute(DeleteReferrerAction.Cascade)]
        public virtual KAMBuchung KAMBuchung
        {
            get { return _kAMBuchung; }
            set
            {
                if (_kAMBuchung != value)
                {
                    _kAMBuchung = value;
                    Changed = true;
                    this.KAMBuchungId = (null == value ? 0 : value.Id);
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(KAMBuchung)));
                }
            }
        }

        /// <summary>
        /// Plain text of the comment, compared with string equality in BaseObjectEquals.
        /// </summary>
        private string _kommentar;
        /// <summary>
        /// The Kommentar of this GliederungKontoKommentar.
        /// varchar (512)
        /// </summary>
        public virtual string Kommentar
        {
            get { return _kommentar; }
            set
            {
                if (_kommentar != value)
                {
                    _kommentar = value;
                    Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs(nameof(Kommentar)));
                }
            }
        }

        /// <summary>
        /// Font serialized by FontConverter in invariant form. SetFont writes it, and CreateFont
        /// and IsFontEqual read it. Null or empty means no font, and SetFont stores empty rather
        /// than null.
        /// </summary>
        private string _kommentarSchrift;
        /// <summary>
        /// The KommentarSchrift of this GliederungKontoKommentar.
        /// varchar (255)
        /// </summary>
        public virtual string KommentarSchrift
        {
            get { return _kommentarSchrift; }
            set
            {
                if (_kommentarSchrift != value)
                {
                    _kommentarSchrift = value;
                    Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs(nameof(KommentarSchrift)));
                }
            }
        }

        /// <summary>
        /// Packed ARGB value as returned by Color.ToArgb, where 0 stands for no color (see
        /// ForeColor). Opaque colors have the alpha byte set, so they are stored as negative ints;
        /// Color.Red, for example, is -65536.
        /// </summary>
        private int _kommentarFarbe;
        /// <summary>
        /// The KommentarFarbe of this GliederungKontoKommentar.
        /// int
        /// </summary>
        [ComponentModel.DisplayFormat("0.")]
        public virtual int KommentarFarbe
        {
            get { return _kommentarFarbe; }
            set
            {
                if (_kommentarFarbe != value)
                {
                    _kommentarFarbe = value;
                    Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs(nameof(KommentarFarbe)));
                }
            }
        }

        private byte[] _rechenstreifen;
        /// <summary>
        /// The Rechenstreifen of this GliederungKontoKommentar.
        /// binary
        /// </summary>
        public virtual byte[] Rechenstreifen
        {
            get { return _rechenstreifen; }
            set
            {
                // Arrays are compared by reference here, so assigning a new array with identical
                // bytes still marks Changed, while editing the current array in place raises
                // nothing.
                if (_rechenstreifen != value)
                {
                    _rechenstreifen = value;
                    Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs(nameof(Rechenstreifen)));
                }
            }
        }

        /// <summary>
        /// Exposed read-only as IsInfoBrief and shown through JaNeinConverter.
        /// </summary>
        private bool _infoBrief;
        /// <summary>
        /// The InfoBrief of this GliederungKontoKommentar.
        /// bool
        /// </summary>
        [System.ComponentModel.TypeConverter(typeof(ComponentModel.JaNeinConverter))]
        public virtual bool InfoBrief
        {
            get { return _infoBrief; }
            set
            {
                if (_infoBrief != value)
                {
                    _infoBrief = value;
                    Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs(nameof(InfoBrief)));
                }
            }
        }

        #endregion

        #region Foreign Key Properties

        /// <summary>
        /// Public flag that loading code can set. Within this class it is only ever reset to false,
        /// by MandantId when the Id stops matching the loaded reference.
        /// </summary>
        private bool _mandantLoaded;
        [Browsable(false)]
        public bool MandantLoaded
        {
            get { return _mandantLoaded; }
            set { _mandantLoaded = value; }
        }

        private long _mandantId;
        public virtual long MandantId
        {
            // Prefers the Id of a loaded reference and falls back to the stored key only when no
            // reference is loaded.
            get
            { return Mandant?.Id ?? _mandantId; }
            set
            {
                // Compares with the stored key, not the getter's value, so a value equal to a
                // stale _mandantId is ignored even while a loaded reference has a different Id.
                if (_mandantId == value)
                {
                    return;
                }
                _mandantId = value;
                OnPropertyChanged(nameof(MandantId));
                Changed = true;
                // A loaded reference with another Id is dropped. Trace with _mandant.Id 3 and
                // value 5: Mandant = null runs this setter again with 0, which sets _mandantId to
                // 0. The Id 5 is then written back and raised a second time, and without that step
                // the key would stay 0.
                if (_mandant != null && _mandant.Id != value)
                {
                    Mandant = null;
                    _mandantLoaded = false;
                    _mandantId = value;
                    OnPropertyChanged(nameof(MandantId));
                }
            }
        }

        /// <summary>
        /// Loading helper that sets reference and key together. It does not set Changed, does not
        /// touch _mandantLoaded and never raises MandantId; it raises Mandant only on request. Null
        /// gives key 0.
        /// </summary>
        protected internal void SetMandant(DrariRia.Mandant value, bool raisePropertyChanged)
        {
            _mandant = value;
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
                OnPropertyChanged(nameof(Mandant));
            }
        }

        private bool _wirtschaftsjahrLoaded;
        [Browsable(false)]
        public bool WirtschaftsjahrLoaded
        {
            get { return _wirtschaftsjahrLoaded; }
            set { _wirtschaftsjahrLoaded = value; }
        }

        /// <summary>
        /// Same getter and setter rules as MandantId. When a different Id replaces a loaded
        /// Wirtschaftsjahr, the reference is dropped and the new key is restored afterwards.
        /// </summary>
        private long _wirtschaftsjahrId;
        public virtual long WirtschaftsjahrId
        {
            get
            { return Wirtschaftsjahr?.Id ?? _wirtschaftsjahrId; }
            set
            {
                if (_wirtschaftsjahrId == value)
                {
                    return;
                }
                _wirtschaftsjahrId = value;
                OnPropertyChanged(nameof(WirtschaftsjahrId));
                Changed = true;
                if (_wirtschaftsjahr != null && _wirtschaftsjahr.Id != value)
                {
                    Wirtschaftsjahr = null;
                    _wirtschaftsjahrLoaded = false;
                    _wirtschaftsjahrId = value;
                    OnPropertyChanged(nameof(WirtschaftsjahrId));
                }
            }
        }

        /// <summary>
        /// Counterpart of SetMandant for Wirtschaftsjahr: it does not set Changed and raises only
        /// the reference property when asked.
        /// </summary>
        protected internal void SetWirtschaftsjahr(DrariRia.Wirtschaftsjahr value, bool raisePropertyChanged)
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
                OnPropertyChanged(nameof(Wirtschaftsjahr));
            }
        }

        private bool _gliederungspositionLoaded;
        [Browsable(false)]
        public bool GliederungspositionLoaded
        {
            get { return _gliederungspositionLoaded; }
            set { _gliederungspositionLoaded = value; }
        }

        private long _gliederungspositionId;
        /// <summary>
        /// Because Zuordnung tests this Id first, any positive value set here makes the comment
        /// count as assigned to a Gliederungsposition, whatever the other target Ids hold.
        /// </summary>
        public virtual long GliederungspositionId
        {
            get
            { return Gliederungsposition?.Id ?? _gliederungspositionId; }
            set
            {
                if (_gliederungspositionId == value)
                {
                    return;
                }
                _gliederungspositionId = value;
                OnPropertyChanged(nameof(GliederungspositionId));
                Changed = true;
                if (_gliederungsposition != null && _gliederungsposition.Id != value)
                {
                    Gliederungsposition = null;
                    _gliederungspositionLoaded = false;
                    _gliederungspositionId = value;
                    OnPropertyChanged(nameof(GliederungspositionId));
                }
            }
        }

        protected internal void SetGliederungsposition(GliederungPosBase value, bool raisePropertyChanged)
        {
            _gliederungsposition = value;
            if (value == null)
            {
                _gliederungspositionId = 0;
            }
            else
            {
                _gliederungspositionId = value.Id;
            }
            if (raisePropertyChanged)
            {
                OnPropertyChanged(nameof(Gliederungsposition));
            }
        }

        private bool _kontoLoaded;
        [Browsable(false)]
        public bool KontoLoaded
        {
            get { return _kontoLoaded; }
            set { _kontoLoaded = value; }
        }

        /// <summary>
        /// KontoId and the target Ids below follow the MandantId rules. Setting 0 while a reference
        /// is loaded drops that reference and leaves the key at 0; SetZuordnung relies on this.
        /// </summary>
        private long _kontoId;
        public virtual long KontoId
        {
            get
            { return Konto?.Id ?? _kontoId; }
            set
            {
                if (_kontoId == value)
                {
                    return;
                }
                _kontoId = value;
                OnPropertyChanged(nameof(KontoId));
                Changed = true;
                if (_konto != null && _konto.Id != value)
                {
                    Konto = null;
                    _kontoLoaded = false;
                    _kontoId = value;
                    OnPropertyChanged(nameof(KontoId));
                }
            }
        }

        /// <summary>
        /// Used for Konto the same way SetMandant is used for Mandant: it does not set Changed and
        /// does not touch KontoLoaded.
        /// </summary>
        protected internal void SetKonto(Konto value, bool raisePropertyChanged)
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
                OnPropertyChanged(nameof(Konto));
            }
        }

        private bool _buchungLoaded;
        [Browsable(false)]
        public bool BuchungLoaded
        {
            get { return _buchungLoaded; }
            set { _buchungLoaded = value; }
        }

        private long _buchungId;
        public virtual long BuchungId
        {
            get
            { return Buchung?.Id ?? _buchungId; }
            set
            {
                if (_buchungId == value)
                {
                    return;
                }
                _buchungId = value;
                OnPropertyChanged(nameof(BuchungId));
                Changed = true;
                if (_buchung != null && _buchung.Id != value)
                {
                    Buchung = null;
                    _buchungLoaded = false;
                    _buchungId = value;
                    OnPropertyChanged(nameof(BuchungId));
                }
            }
        }

        /// <summary>
        /// The Buchung reference is typed BuchungBilanzBase, and only its Id reaches _buchungId.
        /// </summary>
        protected internal void SetBuchung(BuchungBilanzBase value, bool raisePropertyChanged)
        {
            _buchung = value;
            if (value == null)
            {
                _buchungId = 0;
            }
            else
            {
                _buchungId = value.Id;
            }
            if (raisePropertyChanged)
            {
                OnPropertyChanged(nameof(Buchung));
            }
        }

        private bool _dauerbuchungLoaded;
        [Browsable(false)]
        public bool DauerbuchungLoaded
        {
            get { return _dauerbuchungLoaded; }
            set { _dauerbuchungLoaded = value; }
        }

        private long _dauerbuchungId;
        public virtual long DauerbuchungId
        {
            get
            { return Dauerbuchung?.Id ?? _dauerbuchungId; }
            set
            {
                if (_dauerbuchungId == value)
                {
                    return;
                }
                _dauerbuchungId = value;
                OnPropertyChanged(nameof(DauerbuchungId));
                Changed = true;
                if (_dauerbuchung != null && _dauerbuchung.Id != value)
                {
                    Dauerbuchung = null;
                    _dauerbuchungLoaded = false;
                    _dauerbuchungId = value;
                    OnPropertyChanged(nameof(DauerbuchungId));
                }
            }
        }

        protected internal void SetDauerbuchung(Dauerbuchung value, bool raisePropertyChanged)
        {
            _dauerbuchung = value;
            if (value == null)
            {
                _dauerbuchungId = 0;
            }
            else
            {
                _dauerbuchungId = value.Id;
            }
            if (raisePropertyChanged)
            {
                OnPropertyChanged(nameof(Dauerbuchung));
            }
        }

        private bool _rechnungsabgrenzungLoaded;
        [Browsable(false)]
        public bool RechnungsabgrenzungLoaded
        {
            get { return _rechnungsabgrenzungLoaded; }
            set { _rechnungsabgrenzungLoaded = value; }
        }

        private long _rechnungsabgrenzungId;
        public virtual long RechnungsabgrenzungId
        {
            get
            { return Rechnungsabgrenzung?.Id ?? _rechnungsabgrenzungId; }
            set
            {
                if (_rechnungsabgrenzungId == value)
                {
                    return;
                }
                _rechnungsabgrenzungId = value;
                OnPropertyChanged(nameof(RechnungsabgrenzungId));
                Changed = true;
                if (_rechnungsabgrenzung != null && _rechnungsabgrenzung.Id != value)
                {
                    Rechnungsabgrenzung = null;
                    _rechnungsabgrenzungLoaded = false;
                    _rechnungsabgrenzungId = value;
                    OnPropertyChanged(nameof(RechnungsabgrenzungId));
                }
            }
        }

        /// <summary>
        /// Same loading helper pattern; null clears _rechnungsabgrenzungId to 0.
        /// </summary>
        protected internal void SetRechnungsabgrenzung(Rechnungsabgrenzung value, bool raisePropertyChanged)
        {
            _rechnungsabgrenzung = value;
            if (value == null)
            {
                _rechnungsabgrenzungId = 0;
            }
            else
            {
                _rechnungsabgrenzungId = value.Id;
            }
            if (raisePropertyChanged)
            {
                OnPropertyChanged(nameof(Rechnungsabgrenzung));
            }
        }

        private bool _kAMBuchungLoaded;
        [Browsable(false)]
        public bool KAMBuchungLoaded
        {
            get { return _kAMBuchungLoaded; }
            set { _kAMBuchungLoaded = value; }
        }

        private long _kAMBuchungId;
        public virtual long KAMBuchungId
        {
            get
            { return KAMBuchung?.Id ?? _kAMBuchungId; }
            set
            {
                if (_kAMBuchungId == value)
                {
                    return;
                }
                _kAMBuchungId = value;
                OnPropertyChanged(nameof(KAMBuchungId));
                Changed = true;
                if (_kAMBuchung != null && _kAMBuchung.Id != value)
                {
                    KAMBuchung = null;
                    _kAMBuchungLoaded = false;
                    _kAMBuchungId = value;
                    OnPropertyChanged(nameof(KAMBuchungId));
                }
            }
        }

        /// <summary>
        /// Last of the six target helpers; it leaves KAMBuchungLoaded as it is.
        /// </summary>
        protected internal void SetKAMBuchung(KAMBuchung value, bool raisePropertyChanged)
        {
            _kAMBuchung = value;
            if (value == null)
            {
                _kAMBuchungId = 0;
            }
            else
            {
                _kAMBuchungId = value.Id;
            }
            if (raisePropertyChanged)
            {
                OnPropertyChanged(nameof(KAMBuchung));
            }
        }

        #endregion

        #region BaseObjectStatics

        /// <summary>
        /// Prüft ob die Werte der angegebenen Objekte gleich ist wobei auf die Referenzen
        /// der übergeordneten Businessobjekte geprüft wird.
        /// </summary>
        public static bool BaseObjectEquals(GliederungKontoKommentar x, GliederungKontoKommentar y)
        {
            // Default comparison, in which empty and null Rechenstreifen arrays count as equal and
            // no property is skipped.
            return BaseObjectEquals(x, y, true, (Predicate<string>)null);
        }

        /// <summary>
        /// Prüft ob die Werte der angegebenen Objekte gleich ist wobei auf die Referenzen
        /// der übergeordneten Businessobjekte geprüft wird.
        /// </summary>
        /// <param name="treatNullAndEmptyArrayAsEqual">Bestimmt das Binary- und Binary?-Properties
        /// als gleich betrachtet werden wenn eines der Objekte null und das andere eine leere Liste ist.</param>
        public static bool BaseObjectEquals(GliederungKontoKommentar x, GliederungKontoKommentar y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
        {
            // The same instance, or two nulls, are equal. After this step, a single null means not
            // equal.
            if (ReferenceEquals(x, y))
            {
                return true;
            }

            if (x == null || y == null)
            {
                return false;
            }

            // Each step passes if the predicate names the property or the values match, and the
            // first failing step ends at the final return false. Linked objects are compared by Id
            // through the getters, so a loaded reference and an unloaded key with the same Id
            // count as equal.
            if ((ignoreProperty?.Invoke(nameof(MandantId)) ?? false) || x.MandantId == y.MandantId)
            {

                if ((ignoreProperty?.Invoke(nameof(WirtschaftsjahrId)) ?? false) || x.WirtschaftsjahrId == y.WirtschaftsjahrId)
                {

                    if ((ignoreProperty?.Invoke(nameof(Stichtag)) ?? false) || x.Stichtag == y.Stichtag)
                    {

                        if ((ignoreProperty?.Invoke(nameof(GliederungspositionId)) ?? false) || x.GliederungspositionId == y.GliederungspositionId)
                        {

                            if ((ignoreProperty?.Invoke(nameof(KontoId)) ?? false) || x.KontoId == y.KontoId)
                            {

                                if ((ignoreProperty?.Invoke(nameof(BuchungId)) ?? false) || x.BuchungId == y.BuchungId)
                                {

                                    if ((ignoreProperty?.Invoke(nameof(DauerbuchungId)) ?? false) || x.DauerbuchungId == y.DauerbuchungId)
                                    {

                                        if ((ignoreProperty?.Invoke(nameof(RechnungsabgrenzungId)) ?? false) || x.RechnungsabgrenzungId == y.RechnungsabgrenzungId)
                                        {

                                            if ((ignoreProperty?.Invoke(nameof(KAMBuchungId)) ?? false) || x.KAMBuchungId == y.KAMBuchungId)
                                            {

                                                if ((ignoreProperty?.Invoke(nameof(Kommentar)) ?? false) || x.Kommentar == y.Kommentar)
                                                {

                                                    if ((ignoreProperty?.Invoke(nameof(KommentarSchrift)) ?? false) || x.KommentarSchrift == y.KommentarSchrift)
                                                    {

                                                        if ((ignoreProperty?.Invoke(nameof(KommentarFarbe)) ?? false) || x.KommentarFarbe == y.KommentarFarbe)
                                                        {

                                                            // The binary column is compared by content through
                                                            // ArrayHelper, using the caller's null-versus-empty
                                                            // setting, instead of by reference.
                                                            if ((ignoreProperty?.Invoke(nameof(Rechenstreifen)) ?? false) || Vallalia.Common.ArrayHelper.Equals(x.Rechenstreifen, y.Rechenstreifen, treatNullAndEmptyArrayAsEqual))
                                                            {

                                                                // The last property decides the result directly once
                                                                // every earlier step has passed.
                                                                return (ignoreProperty?.Invoke(nameof(InfoBrief)) ?? false) || x.InfoBrief == y.InfoBrief;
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
            // Reached as soon as any non-ignored property differs.
            return false;
        }



        #endregion

        #region Misc Props

        /// <summary>
        /// Datum an dem dieses Objekt geändert oder erstellt wurde.
        /// </summary>
        /// <remarks>
        /// Liefert ein nicht definertes Datum wenn dieses Objekt nicht geändert
        /// oder erstellt wurde.
        /// </remarks>
        public DateTime GeaendertOderErstelltAm
        {
            get
            {
                // DateTime.MinValue marks an unset GeaendertAm, so a change date wins once it is
                // set, and otherwise the creation date is returned. That can itself be MinValue.
                if (GeaendertAm > DateTime.MinValue)
                {
                    return GeaendertAm;
                }

                return this.ErstelltAm;
            }
        }

        /// <summary>
        /// Datum an dem dieses Objekt geändert oder erstellt wurde im String-Format.
        /// </summary>
        /// <remarks>
        /// Liefert ein leeren String wenn das Objekt nicht geändert oder erstellt wurde.
        /// </remarks>
        public string GeaendertOderErstelltAmString
        {
            get
            {
                DateTime wert = GeaendertOderErstelltAm;
                // MinValue means neither date is set, so an empty string is returned instead of a
                // formatted minimum date.
                if (wert > DateTime.MinValue)
                {
                    // Uses a fixed day-first pattern with 24-hour time. Separators and digits
                    // still come from the current culture.
                    return wert.ToString("dd.MM.yyyy HH:mm");
                }
                else
                {
                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// Id des Sachbearbeiters der dieses Objektes geändert oder erstellt hat.
        /// </summary>
        /// <remarks>
        /// Liefert null wenn das Objekt noch nicht geändert wurde wenn kein Sb Lgoin statt fand.
        /// </remarks>
        public string GeaendertOderErstelltVonSb
        {
            get
            {
                // Chooses the same source as GeaendertOderErstelltAm, so the user and the date
                // shown always come from the same event, creation or change.
                if (GeaendertAm > DateTime.MinValue)
                {
                    return GeaendertVonSb;
                }

                return ErstelltVonSb;
            }
        }

        /// <summary>
        /// Das Erstellungsdatum
        /// </summary>
        public override DateTime ErstelltAm
        {
            get { return base.ErstelltAm; }
            set
            {
                if (base.ErstelltAm != value)
                {
                    base.ErstelltAm = value;
                    // While Initializing, the combined property is not announced. Otherwise a
                    // change to ErstelltAm raises GeaendertOderErstelltAm because that value may
                    // depend on it.
                    if (!Initializing)
                    {
                        OnPropertyChanged("GeaendertOderErstelltAm");
                    }
                }
            }
        }

        /// <summary>
        /// Das Änderungsdatum
        /// </summary>
        public override DateTime GeaendertAm
        {
            get { return base.GeaendertAm; }
            set
            {
                if (base.GeaendertAm != value)
                {
                    base.GeaendertAm = value;
                    // Also raises the combined property, since a GeaendertAm above MinValue
                    // switches GeaendertOderErstelltAm from the creation date to this one.
                    if(!Initializing)
                    {
                        OnPropertyChanged("GeaendertOderErstelltAm");
                    }
                }
            }
        }

        /// <summary>
        /// These two user fields do not set Changed, unlike the data properties above, and only
        /// notify the combined GeaendertOderErstelltVonSb property.
        /// </summary>
        private string erstelltVonSb;
        /// <summary>
        /// Id des Erstellers, wenn der Benutzer beim Login anzeigerelevant gesetzt worden ist.
        /// Sonst null.
        /// </summary>
        public string ErstelltVonSb
        {
            get { return erstelltVonSb; }
            set
            {
                if (erstelltVonSb != value)
                {
                    erstelltVonSb = value;
                    // The notification is held back while Initializing, so loading values does not
                    // signal a change to GeaendertOderErstelltVonSb.
                    if (!Initializing)
                    {
                        OnPropertyChanged("GeaendertOderErstelltVonSb");
                    }
                }
            }
        }

        private string geaendertVonSb;
        /// <summary>
        /// Id des Loginbenutzers, wenn dieser beim Login anzeigerelevant gesetzt worden ist.
        /// Sonst null.
        /// </summary>
        public string GeaendertVonSb
        {
            get { return geaendertVonSb; }
            set
            {
                if (geaendertVonSb != value)
                {
                    geaendertVonSb = value;
                    if (!Initializing)
                    {
                        OnPropertyChanged("GeaendertOderErstelltVonSb");
                    }
                }
            }
        }



        public bool StyleDefined
        {
            // True when a font string or a non-zero color is present. Only empty or null
            // KommentarSchrift together with KommentarFarbe 0 gives false.
            get { return !(string.IsNullOrEmpty(KommentarSchrift) && KommentarFarbe == 0); }
        }

        public Color ForeColor
        {
            get
            {
                // 0 is read as no color, so Color.Empty comes back instead of FromArgb(0), which
                // would be transparent black. That transparent black therefore cannot be told
                // apart from no color.
                if (KommentarFarbe == 0)
                {
                    return Color.Empty;
                }
                else
                {
                    return Color.FromArgb(KommentarFarbe);
                }
            }
            set
            {
                // Color.Empty.ToArgb() is 0, so assigning Color.Empty clears the color and
                // StyleDefined may turn false. Named colors are stored only as their ARGB value
                // and are not kept by name.
                KommentarFarbe = value.ToArgb();
            }
        }

        public ReweKommentarZuordnung Zuordnung
        {
            get
            {
                // The tests run in a fixed priority order. With GliederungspositionId 0, KontoId 7
                // and BuchungId 9, the result is Konto, and BuchungId is ignored. Ids of 0 or less
                // count as unset.
                if (GliederungspositionId > 0)
                {
                    return ReweKommentarZuordnung.Gliederungsposition;
                }
                else if (KontoId > 0)
                {
                    return ReweKommentarZuordnung.Konto;
                }
                else if (BuchungId > 0)
                {
                    return ReweKommentarZuordnung.Buchung;
                }
                else if (DauerbuchungId > 0)
                {
                    return ReweKommentarZuordnung.Dauerbuchung;
                }
                else if (RechnungsabgrenzungId > 0)
                {
                    return ReweKommentarZuordnung.Rechnungsabgrenzung;
                }
                else if (KAMBuchungId > 0)
                {
                    return ReweKommentarZuordnung.KAMBuchung;
                }
                else
                {
                    return ReweKommentarZuordnung.Keine;
                }
            }
        }

        public long ZuordnungObjektId
        {
            get
            {
                // Must keep the same order as Zuordnung so the returned Id belongs to the reported
                // kind. In the example above it returns 7.
                if (GliederungspositionId > 0)
                {
                    return GliederungspositionId;
                }
                else if (KontoId > 0)
                {
                    return KontoId;
                }
                else if (BuchungId > 0)
                {
                    return BuchungId;
                }
                else if (DauerbuchungId > 0)
                {
                    return DauerbuchungId;
                }
                else if (RechnungsabgrenzungId > 0)
                {
                    return RechnungsabgrenzungId;
                }
                else if (KAMBuchungId > 0)
                {
                    return KAMBuchungId;
                }
                else return 0;
            }
        }

        [Description("Kommentar für Info-Brief gekennzeichnet.")]
        public bool IsInfoBrief { get { return InfoBrief; } }

        /// <summary>
        /// Null and an empty array both give false, so a blob needs at least one byte to count as
        /// present.
        /// </summary>
        [Description("Kommentar mit Tippstreifen.")]
        public bool HasRechenstreifen { get { return Rechenstreifen != null && Rechenstreifen.Length > 0; } }

        #endregion

        #region Misc Methods

        public Font CreateFont()
        {
            // Null or empty means no font, and the caller gets null instead of a Font.
            if (string.IsNullOrEmpty(KommentarSchrift))
            {
                return null;
            }
            var fc = new FontConverter();
            // Parses the invariant string written by SetFont. A Font is IDisposable, so the caller
            // owns the new instance. A string the converter cannot parse is not handled here.
            return (Font)fc.ConvertFromInvariantString(KommentarSchrift);
        }

        public void SetFont(Font font)
        {
            if (font == null)
            {
                // No font is stored as an empty string, which CreateFont, IsFontEqual and
                // StyleDefined all read as no font.
                KommentarSchrift = string.Empty;
            }
            else
            {
                var fc = new FontConverter();
                KommentarSchrift = fc.ConvertToInvariantString(font);
            }
        }

        public bool IsFontEqual(Font font)
        {
            if (font == null)
            {
                // A null font matches both an empty and a null KommentarSchrift.
                return string.IsNullOrEmpty(KommentarSchrift);
            }
            else
            {
                var fc = new FontConverter();
                // Serializes the font with the same invariant converter that SetFont uses and
                // compares the strings ordinally, so a font stored through SetFont matches the
                // same font here.
                return KommentarSchrift == fc.ConvertToInvariantString(font);
            }
        }

        public void SetZuordnung(ReweKommentarZuordnung newZuordnung, long newZuordnungObjektId, GliederungKontoKommentarCollection collection)
        {
            // Keine cannot be set this way. The comment can only be reassigned to one of the six
            // targets.
            if (newZuordnung == ReweKommentarZuordnung.Keine)
            {
                throw new ArgumentException("Keine Zuordnung angegeben.", nameof(newZuordnung));
            }
            // Nothing happens when kind and Id are unchanged, so the collection is not touched and
            // Changed is not set.
            if ((Zuordnung == newZuordnung) && ZuordnungObjektId == newZuordnungObjektId)
            {
                return;
            }
            bool neueZugeorndungInKollektion = false;
            if (collection != null)
            {
                // Removal from the collection happens while the old Ids are still set. The result
                // records whether the comment was in the collection, so it is added back later
                // only in that case.
                neueZugeorndungInKollektion = collection.RemoveKommentar(this);
            }
            // All six target Ids are cleared first, each through its setter, which also drops a
            // loaded reference with another Id. After this step, only the target chosen below can
            // be positive.
            GliederungspositionId = 0;
            KontoId = 0;
            BuchungId = 0;
            DauerbuchungId = 0;
            RechnungsabgrenzungId = 0;
            KAMBuchungId = 0;
            // Example: SetZuordnung(Konto, 42, c) on a comment at Gliederungsposition 10 clears
            // that Id and sets KontoId to 42, so Zuordnung then reports Konto and
            // ZuordnungObjektId reports 42. An Id of 0 or less leaves Zuordnung at Keine.
            if (newZuordnung == ReweKommentarZuordnung.Gliederungsposition)
            {
                GliederungspositionId = newZuordnungObjektId;
            }
            else if (newZuordnung == ReweKommentarZuordnung.Konto)
            {
                KontoId = newZuordnungObjektId;
            }
            else if (newZuordnung == ReweKommentarZuordnung.Buchung)
            {
                BuchungId = newZuordnungObjektId;
            }
            else if (newZuordnung == ReweKommentarZuordnung.Dauerbuchung)
            {
                DauerbuchungId = newZuordnungObjektId;
            }
            else if (newZuordnung == ReweKommentarZuordnung.Rechnungsabgrenzung)
            {
                RechnungsabgrenzungId = newZuordnungObjektId;
            }
            else if (newZuordnung == ReweKommentarZuordnung.KAMBuchung)
            {
                KAMBuchungId = newZuordnungObjektId;
            }
            // Both operands of the non-short-circuit & are evaluated, and the flag can only be
            // true when collection was non-null, so AddKommentar is reached only after a
            // successful removal above.
            if (collection != null & neueZugeorndungInKollektion)
            {
                collection.AddKommentar(this);
            }
        }

        #endregion
    }
}
