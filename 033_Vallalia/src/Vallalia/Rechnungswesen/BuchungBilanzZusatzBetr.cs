/*
 * Holds a row tied to a required BuchungBilanzBase that carries a Typ, an optional Konto and
 * Steuerschluessel, the Decimal values Betrag, BetragKonto, BetragGegenkonto and Prozentsatz, and
 * KorrekturZaehlerBuchung. The Buchung, Konto and Steuerschluessel references each keep an object
 * and a long id in step through paired properties. Those setters mark Changed and raise
 * PropertyChanged, and setting an id that no longer matches the loaded object drops the object.
 * The SetX methods assign an object and its id without marking Changed. BaseObjectEquals compares
 * instances value by value, and MemberwiseClone returns a shallow copy.
 */
using System;
using System.ComponentModel;

using Vallalia.ComponentModel;
using Vallalia.ComponentModel.Filtering;
using Vallalia.DataAccess;
using Vallalia.DataAccess.NHibernate.Filtering;
using Vallalia.DomainModel;
using Vallalia.DomainModel.Validation;
using Vallalia.Service.DataAccess;
using Vallalia.Service.DomainModel;
using Vallalia.Service.DomainModel.Validation;
using Vallalia.Utilities;


namespace Vallalia.Rechnungswesen {
    [Serializable]
    public class BuchungBilanzZusatzBetr : BaseObject {
        /// <summary>
        /// Like Konto and Steuerschluessel, this reference is mirrored into a long id field, and
        /// that id keeps its value while the object is null.
        /// </summary>
        private BuchungBilanzBase _buchung;
        
        private BuchungBilZusatzBetraege _typ;
        
        private Konto _konto;
        
        /// <summary>
        /// Betrag, BetragKonto, BetragGegenkonto and Prozentsatz are set independently. Nothing in
        /// this class derives one from another or checks them against each other.
        /// </summary>
        private Decimal _betrag;
        
        private Decimal _betragKonto;
        
        private Decimal _betragGegenkonto;
        
        private Decimal _prozentsatz;
        
        private Steuerschluessel _steuerschluessel;
        
        private Int32 _korrekturZaehlerBuchung;
        
        /// <summary>Initializes a new instance of the <see cref="BuchungBilanzZusatzBetr"/> class.</summary>
        
        public BuchungBilanzZusatzBetr() {
        }
        
        /// <summary>
        /// This is the only reference marked Required here. Its setter stores the instance, marks
        /// Changed, writes its Id (or 0) into BuchungId and then raises Buchung.
        /// </summary>
        [Required(true)]
        [OnReferredDeleted(DeleteReferrerAction.Cascade)]
        [DefaultValue(null)]
        public virtual BuchungBilanzBase Buchung {
            get { return this._buchung; }
            set { 
                if (this._buchung != value) {
                    this._buchung = value;
                    this.Changed = true;
                    // _buchung already holds value here, so the BuchungId setter will not clear
                    // it. The setter just records the id and raises BuchungId.
                    this.BuchungId = (value != null ? value.Id : 0);
                    OnPropertyChanged(new PropertyChangedEventArgs("Buchung"));
                }
            }
        }
        
        /// <summary>
        /// Typ has no id mirror or Loaded flag. It is stored as given and compared directly with ==
        /// in BaseObjectEquals.
        /// </summary>
        public virtual BuchungBilZusatzBetraege Typ {
            get { return this._typ; }
            set { 
                if (this._typ != value) {
                    this._typ = value;
                    this.Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Typ"));
                }
            }
        }
        
        /// <summary>
        /// Konto carries DefaultValue(null) and no Required attribute. Assigning null stores
        /// KontoId 0 through the same sync path as Buchung.
        /// </summary>
        [DefaultValue(null)]
        public virtual Konto Konto {
            get { return this._konto; }
            set { 
                if (this._konto != value) {
                    this._konto = value;
                    this.Changed = true;
                    this.KontoId = (value != null ? value.Id : 0);
                    OnPropertyChanged(new PropertyChangedEventArgs("Konto"));
                }
            }
        }
        
        /// <summary>
        /// The format only affects display, and the stored Decimal keeps its full scale. For
        /// example, 12.346 shows as 12.35 but still compares as 12.346 in BaseObjectEquals.
        /// </summary>
        [DisplayFormat("0.00")]
        public virtual Decimal Betrag {
            get { return this._betrag; }
            set { 
                if (this._betrag != value) {
                    this._betrag = value;
                    this.Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Betrag"));
                }
            }
        }
        
        [DisplayFormat("0.00")]
        public virtual Decimal BetragKonto {
            get { return this._betragKonto; }
            set { 
                if (this._betragKonto != value) {
                    this._betragKonto = value;
                    this.Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("BetragKonto"));
                }
            }
        }
        
        [DisplayFormat("0.00")]
        public virtual Decimal BetragGegenkonto {
            get { return this._betragGegenkonto; }
            set { 
                if (this._betragGegenkonto != value) {
                    this._betragGegenkonto = value;
                    this.Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("BetragGegenkonto"));
                }
            }
        }
        
        /// <summary>
        /// Displayed with four decimal places. The stored value is not rounded by the setter.
        /// </summary>
        [DisplayFormat("0.0000")]
        public virtual Decimal Prozentsatz {
            get { return this._prozentsatz; }
            set { 
                if (this._prozentsatz != value) {
                    this._prozentsatz = value;
                    this.Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Prozentsatz"));
                }
            }
        }
        
        /// <summary>
        /// Steuerschluessel is optional like Konto. Clearing it sets SteuerschluesselId to 0.
        /// </summary>
        [DefaultValue(null)]
        public virtual Steuerschluessel Steuerschluessel {
            get { return this._steuerschluessel; }
            set { 
                if (this._steuerschluessel != value) {
                    this._steuerschluessel = value;
                    this.Changed = true;
                    this.SteuerschluesselId = (value != null ? value.Id : 0);
                    OnPropertyChanged(new PropertyChangedEventArgs("Steuerschluessel"));
                }
            }
        }
        
        [DisplayFormat("0.")]
        public virtual Int32 KorrekturZaehlerBuchung {
            get { return this._korrekturZaehlerBuchung; }
            set { 
                if (this._korrekturZaehlerBuchung != value) {
                    this._korrekturZaehlerBuchung = value;
                    this.Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("KorrekturZaehlerBuchung"));
                }
            }
        }
        
        /// <summary>
        /// This flag is only ever reset to false, by the BuchungId setter when it drops a
        /// mismatched object. Nothing here sets it to true.
        /// </summary>
        private bool _buchungLoaded = false;
        private long _buchungId;
        [System.ComponentModel.Browsable(false)]
        public bool BuchungLoaded {
            get { return _buchungLoaded; }
            set { _buchungLoaded = value; }
        }
        /// <summary>
        /// The getter prefers the loaded object's Id over the stored field, so the result follows
        /// the object if its Id changes later.
        /// </summary>
        public virtual long BuchungId {
            get { return (Buchung != null ? Buchung.Id : _buchungId); }
            set {
                if (_buchungId == value) return;
                _buchungId = value;
                OnPropertyChanged("BuchungId");
                Changed = true;
                if (_buchung != null && _buchung.Id != value) {
                    this.Buchung = null;
                    _buchungLoaded = false;
                    _buchungId = value;
                    OnPropertyChanged("BuchungId");
                }
            }
        }
        protected internal void SetBuchung(BuchungBilanzBase value, bool raisePropertyChanged) {
            this._buchung = value;
            if (value == null) {
                this._buchungId = 0;
            }
            else {
                this._buchungId = value.Id;
            }
            if (raisePropertyChanged) {
                OnPropertyChanged("Buchung");
            }
        }

        private bool _kontoLoaded = false;
        private long _kontoId;
        [System.ComponentModel.Browsable(false)]
        public bool KontoLoaded {
            get { return _kontoLoaded; }
            set { _kontoLoaded = value; }
        }
        /// <summary>
        /// KontoId follows the same rules as BuchungId: the getter prefers the loaded Konto's Id,
        /// and the setter returns early when the stored field already holds the value.
        /// </summary>
        public virtual long KontoId {
            get { return (this.Konto != null ? this.Konto.Id : _kontoId); }
            set {
                if (_kontoId == value) return;
                _kontoId = value;
                OnPropertyChanged("KontoId");
                Changed = true;
                // Example: Konto with Id 4 is loaded and KontoId is set to 9. _kontoId becomes 9,
                // then Konto = null re-enters this setter with 0 and writes 0 into _kontoId.
                if (_konto != null && _konto.Id != value) {
                    this.Konto = null;
                    _kontoLoaded = false;
                    // Restores 9 after that nested reset, so the example ends with Konto null,
                    // _kontoId 9 and KontoLoaded false.
                    _kontoId = value;
                    OnPropertyChanged("KontoId");
                }
            }
        }
        /// <summary>
        /// Sets the object and its id without an equality check, without Changed and without the
        /// KontoId event. The Konto event is raised only on request.
        /// </summary>
        protected internal void SetKonto(Konto value, bool raisePropertyChanged) {
            this._konto = value;
            if (value == null) {
                this._kontoId = 0;
            }
            else {
                this._kontoId = value.Id;
            }
            if (raisePropertyChanged) {
                OnPropertyChanged("Konto");
            }
        }

        private bool _steuerschluesselLoaded = false;
        private long _steuerschluesselId;
        [System.ComponentModel.Browsable(false)]
        public bool SteuerschluesselLoaded {
            get { return _steuerschluesselLoaded; }
            set { _steuerschluesselLoaded = value; }
        }
        /// <summary>
        /// Same drop-and-restore logic as KontoId, using the Steuerschluessel fields.
        /// </summary>
        public virtual long SteuerschluesselId {
            get { return (this.Steuerschluessel != null ? this.Steuerschluessel.Id : _steuerschluesselId); }
            set {
                if (_steuerschluesselId == value) return;
                _steuerschluesselId = value;
                OnPropertyChanged("SteuerschluesselId");
                Changed = true;
                if (_steuerschluessel != null && _steuerschluessel.Id != value) {
                    this.Steuerschluessel = null;
                    _steuerschluesselLoaded = false;
                    _steuerschluesselId = value;
                    OnPropertyChanged("SteuerschluesselId");
                }
            }
        }
        protected internal void SetSteuerschluessel(Steuerschluessel value, bool raisePropertyChanged) {
            this._steuerschluessel = value;
            if (value == null) {
                this._steuerschluesselId = 0;
            }
            else {
                this._steuerschluesselId = value.Id;
            }
            if (raisePropertyChanged) {
                OnPropertyChanged("Steuerschluessel");
            }
        }
        
        /// <summary>Compares the values of two objects.</summary>
        ///
        /// <param name="x">The first object to compare.</param>
        /// <param name="y">The second object to compare.</param>
        /// <returns><c>true</c> if the values are the same; <c>false</c> otherwise.</returns>
        public static bool BaseObjectEquals(BuchungBilanzZusatzBetr x, BuchungBilanzZusatzBetr y) {
            // Uses the defaults: the array flag set to true and nothing ignored.
            return BaseObjectEquals(x, y, true, null);
        }
        
        /// <summary>Compares the values of two objects.</summary>
        ///
        /// <param name="x">The first object to compare.</param>
        /// <param name="y">The second object to compare.</param>
        /// <param name="treatNullAndEmptyArrayAsEqual">If set to <c>true</c> <c>null</c> and en empty <c>byte</c>[] will be treated as being equal; otherwise an empty array and <c>null</c> are unequal. Default is <c>true</c></param>
        /// <param name="ignoreProperty">A function taking a property name</param>
        /// <returns><c>true</c> if the values are the same; <c>false</c> otherwise.</returns>
        public static bool BaseObjectEquals(BuchungBilanzZusatzBetr x, BuchungBilanzZusatzBetr y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null) {
            // Two null arguments pass the == test. After it, exactly one null makes the pair
            // unequal.
            if (x == y) return true;
            if (x == null || y == null) return false;
            // Each level passes if ignoreProperty returns true for the name or the values match,
            // and the first failing level returns false. Decimal == compares numerically, so 1.5m
            // equals 1.50m even though they display alike only after formatting. Object references
            // and Loaded flags are not compared.
            if ((ignoreProperty != null && ignoreProperty("BuchungId") || x.BuchungId == y.BuchungId)) {
                if ((ignoreProperty != null && ignoreProperty("Typ") || x.Typ == y.Typ)) {
                    if ((ignoreProperty != null && ignoreProperty("KontoId") || x.KontoId == y.KontoId)) {
                        if ((ignoreProperty != null && ignoreProperty("Betrag") || x.Betrag == y.Betrag)) {
                            if ((ignoreProperty != null && ignoreProperty("BetragKonto") || x.BetragKonto == y.BetragKonto)) {
                                if ((ignoreProperty != null && ignoreProperty("BetragGegenkonto") || x.BetragGegenkonto == y.BetragGegenkonto)) {
                                    if ((ignoreProperty != null && ignoreProperty("Prozentsatz") || x.Prozentsatz == y.Prozentsatz)) {
                                        if ((ignoreProperty != null && ignoreProperty("SteuerschluesselId") || x.SteuerschluesselId == y.SteuerschluesselId)) {
                                            if ((ignoreProperty != null && ignoreProperty("KorrekturZaehlerBuchung") || x.KorrekturZaehlerBuchung == y.KorrekturZaehlerBuchung)) {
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
            return false;
        }
        
        /// <summary>
        /// Clones the object's values onto a new instance.
        /// </summary>
        /// <returns>The cloned instance with current propertie's values</returns>
        internal new object MemberwiseClone() {
            // base.MemberwiseClone creates an object of the runtime type, so this cast to
            // BuchungBilanzZusatzBetr cannot fail.
            return (BuchungBilanzZusatzBetr)base.MemberwiseClone();
        }
    } // End Of Class BuchungBilanzZusatzBetr
}
