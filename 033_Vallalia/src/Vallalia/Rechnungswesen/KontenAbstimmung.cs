/*
 * Holds one account reconciliation record: references to a Mandant, a Konto, two Wirtschaftsjahr
 * objects and a BuchungBilanzBase, plus enum, text and int values, all with change tracking. Each
 * reference property is paired with a long Id property. Assigning the object also stores its Id.
 * Assigning an Id that does not match the loaded object drops the object and clears its Loaded
 * flag. Reading an Id prefers the loaded object's Id. Every property setter ignores an unchanged
 * value; otherwise it sets Changed and raises PropertyChanged. The SetXxx methods attach a
 * reference without marking the object changed, and EndInitialize clears Changed once loading
 * finishes.
 */
using System;
using System.ComponentModel;

using Vallalia.ComponentModel;
using DrariRia;

namespace Vallalia.Rechnungswesen
{
    /// <summary>
    /// business object class for Kontenabstimmung.
    ///
    /// </summary>

    [Serializable]
    public class KontenAbstimmung : BaseObject
    {
        /// <summary>
        /// Loaded Mandant reference; while it is non-null, MandantId reads the Id from this object
        /// instead of from _mandantId.
        /// </summary>
        private DrariRia.Mandant _mandant;
        private Konto _konto;
        private DrariRia.Wirtschaftsjahr _wirtschaftsjahr;
        /// <summary>
        /// A second Wirtschaftsjahr reference, kept in sync with its own Id field and Loaded flag,
        /// separate from _wirtschaftsjahr.
        /// </summary>
        private DrariRia.Wirtschaftsjahr _abweichendesWirtschaftsjahr;
        /// <summary>
        /// Declared as BuchungBilanzBase, so an instance of any subtype can be assigned; its Id is
        /// mirrored into _buchungId.
        /// </summary>
        private BuchungBilanzBase _buchung;
        private AbstimmArt _abstimmArt;
        /// <summary>
        /// Typ and _abstimmHerkunft share the enum type BuchungBilanzTypen but are stored, changed
        /// and compared independently.
        /// </summary>
        private BuchungBilanzTypen _typ;
        private string _kommentar;
        private BuchungBilanzTypen _abstimmHerkunft;
        private int _kennzeichen;
        private Buchungsquellen _quelle;
        /// <summary>
        /// initializes a new instance of the business object
        /// </summary>
        public KontenAbstimmung()
        :        base()
        {
        }
        #region properties

        #region object references

        /// <summary>
        /// gets or sets the object reference '_mandant'.
        /// </summary>
        /// <value>the object reference '_mandant'</value>
        [System.ComponentModel.DefaultValueAttribute(null)]
        [OnReferredDeleted(DeleteReferrerAction.Cascade)]
        [RequiredAttribute(true)]
        public virtual DrariRia.Mandant Mandant
        {
            get
            {
                return this._mandant;
            }

            set
            {
                // Assigning the value already held returns here, so Changed stays as it was and no
                // event is raised.
                if ((this._mandant != value))
                {
                    // The field is assigned before MandantId on the lines below. The Id setter
                    // then finds _mandant.Id equal to the new value and keeps the reference it was
                    // just given.
                    this._mandant = value;
                    this.Changed = true;
                    // A null reference maps to Id 0. Example: assigning a Mandant with Id 12
                    // stores it, then MandantId = 12 updates _mandantId and raises MandantId
                    // before this setter raises Mandant.
                    MandantId = value != null ? value.Id : 0;
                    this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Mandant"));
                }
            }
        }
        /// <summary>
        /// gets or sets the object reference '_konto'.
        /// </summary>
        /// <value>the object reference '_konto'</value>
        [System.ComponentModel.DefaultValueAttribute(null)]
        [OnReferredDeleted(DeleteReferrerAction.Cascade)]
        [RequiredAttribute(true)]
        public virtual Konto Konto
        {
            get
            {
                return this._konto;
            }

            set
            {
                if ((this._konto != value))
                {
                    // Same order as for Mandant: the field is set before KontoId, so the Id setter
                    // sees a matching reference and leaves it alone.
                    this._konto = value;
                    this.Changed = true;
                    KontoId = value != null ? value.Id : 0;
                    this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Konto"));
                }
            }
        }
        /// <summary>
        /// gets or sets the object reference '_wirtschaftsjahr'.
        /// </summary>
        /// <value>the object reference '_wirtschaftsjahr'</value>
        [System.ComponentModel.DefaultValueAttribute(null)]
        [OnReferredDeleted(DeleteReferrerAction.Cascade)]
        [RequiredAttribute(true)]
        public virtual DrariRia.Wirtschaftsjahr Wirtschaftsjahr
        {
            get
            {
                return this._wirtschaftsjahr;
            }

            set
            {
                if ((this._wirtschaftsjahr != value))
                {
                    this._wirtschaftsjahr = value;
                    this.Changed = true;
                    // Only WirtschaftsjahrId is updated; AbweichendesWirtschaftsjahr and its Id
                    // stay untouched.
                    WirtschaftsjahrId = value != null ? value.Id : 0;
                    this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Wirtschaftsjahr"));
                }
            }
        }
        /// <summary>
        /// gets or sets the object reference '_abweichendesWirtschaftsjahr'.
        /// </summary>
        /// <value>the object reference '_abweichendesWirtschaftsjahr'</value>
        [System.ComponentModel.DefaultValueAttribute(null)]
        [OnReferredDeleted(DeleteReferrerAction.Cascade)]
        [RequiredAttribute(true)]
        public virtual DrariRia.Wirtschaftsjahr AbweichendesWirtschaftsjahr
        {
            get
            {
                return this._abweichendesWirtschaftsjahr;
            }

            set
            {
                if ((this._abweichendesWirtschaftsjahr != value))
                {
                    this._abweichendesWirtschaftsjahr = value;
                    this.Changed = true;
                    // Updates only AbweichendesWirtschaftsjahrId, even when both year references
                    // point to the same object.
                    AbweichendesWirtschaftsjahrId = value != null ? value.Id : 0;
                    this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("AbweichendesWirtschaftsjahr"));
                }
            }
        }
        /// <summary>
        /// gets or sets the object reference '_buchung'.
        /// </summary>
        /// <value>the object reference '_buchung'</value>
        [System.ComponentModel.DefaultValueAttribute(null)]
        [OnReferredDeleted(DeleteReferrerAction.Cascade)]
        [RequiredAttribute(true)]
        public virtual BuchungBilanzBase Buchung
        {
            get
            {
                return this._buchung;
            }

            set
            {
                if ((this._buchung != value))
                {
                    // Field first, then BuchungId, so the Id setter does not treat the new
                    // reference as stale. Clearing it with null sets BuchungId to 0.
                    this._buchung = value;
                    this.Changed = true;
                    BuchungId = value != null ? value.Id : 0;
                    this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Buchung"));
                }
            }
        }
        #endregion

        #region clear properties

        /// <summary>
        /// gets or sets the property '_abstimmArt'.
        /// </summary>
        public virtual AbstimmArt AbstimmArt
        {
            get
            {
                return this._abstimmArt;
            }

            set
            {
                // Enum values are compared by value; re-assigning the current AbstimmArt raises
                // nothing.
                if ((this._abstimmArt != value))
                {
                    this._abstimmArt = value;
                    this.Changed = true;
                    this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("AbstimmArt"));
                }
            }
        }
        /// <summary>
        /// gets or sets the column '_typ'.
        /// </summary>
        [RequiredAttribute(true)]
        public virtual BuchungBilanzTypen Typ
        {
            get
            {
                return this._typ;
            }

            set
            {
                if ((this._typ != value))
                {
                    this._typ = value;
                    this.Changed = true;
                    this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Typ"));
                }
            }
        }
        /// <summary>
        /// gets or sets the property '_kommentar'.
        /// </summary>
        public virtual string Kommentar
        {
            get
            {
                return this._kommentar;
            }

            set
            {
                // String inequality compares contents, so assigning an equal string from another
                // instance does nothing. Null and empty are different values and do trigger a
                // change.
                if ((this._kommentar != value))
                {
                    this._kommentar = value;
                    this.Changed = true;
                    this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Kommentar"));
                }
            }
        }
        /// <summary>
        /// gets or sets the column '_abstimmHerkunft'.
        /// </summary>
        [RequiredAttribute(true)]
        public virtual BuchungBilanzTypen AbstimmHerkunft
        {
            get
            {
                return this._abstimmHerkunft;
            }

            set
            {
                if ((this._abstimmHerkunft != value))
                {
                    this._abstimmHerkunft = value;
                    this.Changed = true;
                    this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("AbstimmHerkunft"));
                }
            }
        }
        #endregion

        #region default properties

        /// <summary>
        /// gets or sets the column '_kennzeichen'.
        /// </summary>
        [DisplayFormatAttribute("0.")]
        public virtual int Kennzeichen
        {
            get
            {
                return this._kennzeichen;
            }

            set
            {
                if ((this._kennzeichen != value))
                {
                    this._kennzeichen = value;
                    this.Changed = true;
                    this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Kennzeichen"));
                }
            }
        }
        /// <summary>
        /// gets or sets the property '_quelle'.
        /// </summary>
        public virtual Buchungsquellen Quelle
        {
            get
            {
                return this._quelle;
            }

            set
            {
                if ((this._quelle != value))
                {
                    this._quelle = value;
                    this.Changed = true;
                    this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Quelle"));
                }
            }
        }
        #endregion

        #region object properties for serialization

        /// <summary>
        /// Neither the Mandant setter nor SetMandant sets this flag. It is only reset to false, by
        /// MandantId, when a mismatching Id drops the loaded Mandant.
        /// </summary>
        [Browsable(false)]
        public bool MandantLoaded { get; set; }

        /// <summary>
        /// Id used while _mandant is null; 0 stands for no Mandant.
        /// </summary>
        private long _mandantId = 0;

        /// <summary>
        /// gets or sets the object reference '_mandant'.
        /// </summary>
        /// <value>the object reference '_mandant'</value>
        public virtual long MandantId
        {
            // A loaded Mandant wins over the stored field; _mandantId is only visible while no
            // object is attached.
            get { return Mandant == null ? _mandantId : Mandant.Id; }
            set
            {
                // Compares against the stored field, not the getter. Setting the Id already stored
                // returns without events.
                if (_mandantId == value) return;
                _mandantId = value;
                this.OnPropertyChanged("MandantId");
                Changed = true;
                // Example: a Mandant with Id 5 is loaded and MandantId = 7 is assigned. _mandantId
                // becomes 7, then the mismatch nulls Mandant, whose setter recursively assigns
                // MandantId = 0, zeroing the field and raising MandantId and Mandant. The lines
                // below clear MandantLoaded and restore 7. The result is Mandant null and
                // MandantId 7, with MandantId raised three times.
                if ((this._mandant != null) && (this._mandant.Id != value))
                {
                    this.Mandant = null;
                    MandantLoaded = false;
                    // Restores the requested Id, which the nested Mandant = null call had reset to
                    // 0.
                    _mandantId = value;
                    this.OnPropertyChanged("MandantId");
                }
            }
        }
        /// <summary>
        /// Set the object reference '_mandant'
        /// </summary>
        /// <value>the object reference '_mandant'</value>
        protected internal void SetMandant(DrariRia.Mandant value, bool raisePropertyChanged)
        {
            // Writes the field and Id directly, without Changed = true and without going through
            // MandantId. No reference is nulled, MandantLoaded is left as it was, and at most the
            // Mandant event is raised.
            _mandant = value;
            if (value == null) _mandantId = 0;
            else _mandantId = value.Id;

            // With false the state changes silently; no MandantId notification is raised here in
            // either case.
            if (raisePropertyChanged) this.OnPropertyChanged("Mandant");
        }

        /// <summary>
        /// Only cleared by KontoId when a mismatching Id drops the loaded Konto; nothing in this
        /// class sets it to true.
        /// </summary>
        [Browsable(false)]
        public bool KontoLoaded { get; set; }

        private long _kontoId = 0;

        /// <summary>
        /// gets or sets the object reference '_konto'.
        /// </summary>
        /// <value>the object reference '_konto'</value>
        public virtual long KontoId
        {
            // A loaded Konto's Id takes precedence over _kontoId.
            get { return Konto == null ? _kontoId : Konto.Id; }
            set
            {
                if (_kontoId == value) return;
                _kontoId = value;
                this.OnPropertyChanged("KontoId");
                Changed = true;
                // Same fallback as MandantId: a loaded Konto with a different Id is dropped, which
                // passes through KontoId = 0, and the requested Id is then written back.
                if ((this._konto != null) && (this._konto.Id != value))
                {
                    this.Konto = null;
                    KontoLoaded = false;
                    _kontoId = value;
                    this.OnPropertyChanged("KontoId");
                }
            }
        }
        /// <summary>
        /// Set the object reference '_konto'
        /// </summary>
        /// <value>the object reference '_konto'</value>
        protected internal void SetKonto(Konto value, bool raisePropertyChanged)
        {
            // Attaches without setting Changed or touching KontoLoaded; a null value resets
            // _kontoId to 0.
            _konto = value;
            if (value == null) _kontoId = 0;
            else _kontoId = value.Id;

            if (raisePropertyChanged) this.OnPropertyChanged("Konto");
        }

        [Browsable(false)]
        public bool WirtschaftsjahrLoaded { get; set; }

        private long _wirtschaftsjahrId = 0;

        /// <summary>
        /// gets or sets the object reference '_wirtschaftsjahr'.
        /// </summary>
        /// <value>the object reference '_wirtschaftsjahr'</value>
        public virtual long WirtschaftsjahrId
        {
            get { return Wirtschaftsjahr == null ? _wirtschaftsjahrId : Wirtschaftsjahr.Id; }
            set
            {
                if (_wirtschaftsjahrId == value) return;
                _wirtschaftsjahrId = value;
                this.OnPropertyChanged("WirtschaftsjahrId");
                Changed = true;
                // A Wirtschaftsjahr whose Id differs from the new value is released; the Id
                // assigned by the caller is what remains afterwards.
                if ((this._wirtschaftsjahr != null) && (this._wirtschaftsjahr.Id != value))
                {
                    this.Wirtschaftsjahr = null;
                    WirtschaftsjahrLoaded = false;
                    _wirtschaftsjahrId = value;
                    this.OnPropertyChanged("WirtschaftsjahrId");
                }
            }
        }
        /// <summary>
        /// Set the object reference '_wirtschaftsjahr'
        /// </summary>
        /// <value>the object reference '_wirtschaftsjahr'</value>
        protected internal void SetWirtschaftsjahr(DrariRia.Wirtschaftsjahr value, bool raisePropertyChanged)
        {
            // Like SetMandant: no Changed flag and no WirtschaftsjahrId event, only the optional
            // Wirtschaftsjahr event.
            _wirtschaftsjahr = value;
            if (value == null) _wirtschaftsjahrId = 0;
            else _wirtschaftsjahrId = value.Id;

            if (raisePropertyChanged) this.OnPropertyChanged("Wirtschaftsjahr");
        }

        [Browsable(false)]
        public bool AbweichendesWirtschaftsjahrLoaded { get; set; }

        private long _abweichendesWirtschaftsjahrId = 0;

        /// <summary>
        /// gets or sets the object reference '_abweichendesWirtschaftsjahr'.
        /// </summary>
        /// <value>the object reference '_abweichendesWirtschaftsjahr'</value>
        public virtual long AbweichendesWirtschaftsjahrId
        {
            get { return AbweichendesWirtschaftsjahr == null ? _abweichendesWirtschaftsjahrId : AbweichendesWirtschaftsjahr.Id; }
            set
            {
                if (_abweichendesWirtschaftsjahrId == value) return;
                _abweichendesWirtschaftsjahrId = value;
                this.OnPropertyChanged("AbweichendesWirtschaftsjahrId");
                Changed = true;
                // Only this reference is released on a mismatch; Wirtschaftsjahr and its Id are
                // not affected.
                if ((this._abweichendesWirtschaftsjahr != null) && (this._abweichendesWirtschaftsjahr.Id != value))
                {
                    this.AbweichendesWirtschaftsjahr = null;
                    AbweichendesWirtschaftsjahrLoaded = false;
                    _abweichendesWirtschaftsjahrId = value;
                    this.OnPropertyChanged("AbweichendesWirtschaftsjahrId");
                }
            }
        }
        /// <summary>
        /// Set the object reference '_abweichendesWirtschaftsjahr'
        /// </summary>
        /// <value>the object reference '_abweichendesWirtschaftsjahr'</value>
        protected internal void SetAbweichendesWirtschaftsjahr(DrariRia.Wirtschaftsjahr value, bool raisePropertyChanged)
        {
            // Writes the second year reference and its Id together, so the Id getter and field
            // agree afterwards.
            _abweichendesWirtschaftsjahr = value;
            if (value == null) _abweichendesWirtschaftsjahrId = 0;
            else _abweichendesWirtschaftsjahrId = value.Id;

            if (raisePropertyChanged) this.OnPropertyChanged("AbweichendesWirtschaftsjahr");
        }

        [Browsable(false)]
        public bool BuchungLoaded { get; set; }

        private long _buchungId = 0;

        /// <summary>
        /// gets or sets the object reference '_buchung'.
        /// </summary>
        /// <value>the object reference '_buchung'</value>
        public virtual long BuchungId
        {
            get { return Buchung == null ? _buchungId : Buchung.Id; }
            set
            {
                if (_buchungId == value) return;
                _buchungId = value;
                this.OnPropertyChanged("BuchungId");
                Changed = true;
                // A loaded Buchung with another Id is dropped and BuchungLoaded cleared, leaving
                // only the raw Id until the object is attached again.
                if ((this._buchung != null) && (this._buchung.Id != value))
                {
                    this.Buchung = null;
                    BuchungLoaded = false;
                    _buchungId = value;
                    this.OnPropertyChanged("BuchungId");
                }
            }
        }
        /// <summary>
        /// Set the object reference '_buchung'
        /// </summary>
        /// <value>the object reference '_buchung'</value>
        protected internal void SetBuchung(BuchungBilanzBase value, bool raisePropertyChanged)
        {
            // Attaches a Buchung of any BuchungBilanzBase subtype without marking this record
            // changed.
            _buchung = value;
            if (value == null) _buchungId = 0;
            else _buchungId = value.Id;

            if (raisePropertyChanged) this.OnPropertyChanged("Buchung");
        }
        #endregion
        #endregion
        #region default methods

        /// <summary>
        /// Compares all listed properties; no predicate is given, so none are skipped.
        /// </summary>
        public static bool BaseObjectEquals(KontenAbstimmung x, KontenAbstimmung y)
        {
            return BaseObjectEquals(x,y, true);
        }
        
        public static bool BaseObjectEquals(KontenAbstimmung x, KontenAbstimmung y,  bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
        {
            // The same instance, or two nulls, count as equal.
            if (object.ReferenceEquals(x, y)) return true;
            // Exactly one null argument makes the pair unequal.
            if (x == null || y == null) return false;
            // References are compared through their Id properties. Records that point at different
            // instances with equal Ids, or where one has the object loaded and the other only the
            // Id, count as equal. The inherited Id is not among the checks. ignoreProperty
            // receives each property name, and returning true skips that check; for example, n =>
            // n == "Kommentar" ignores differing comments.
            return ((ignoreProperty != null && ignoreProperty("MandantId")) || x.MandantId == y.MandantId) 
                && ((ignoreProperty != null && ignoreProperty("KontoId")) || x.KontoId == y.KontoId) 
                && ((ignoreProperty != null && ignoreProperty("WirtschaftsjahrId")) || x.WirtschaftsjahrId == y.WirtschaftsjahrId) 
                && ((ignoreProperty != null && ignoreProperty("AbweichendesWirtschaftsjahrId")) || x.AbweichendesWirtschaftsjahrId == y.AbweichendesWirtschaftsjahrId) 
                && ((ignoreProperty != null && ignoreProperty("BuchungId")) || x.BuchungId == y.BuchungId) 
                && ((ignoreProperty != null && ignoreProperty("AbstimmArt")) || x.AbstimmArt == y.AbstimmArt) 
                && ((ignoreProperty != null && ignoreProperty("Typ")) || x.Typ == y.Typ) 
                && ((ignoreProperty != null && ignoreProperty("Kommentar")) || x.Kommentar == y.Kommentar) 
                && ((ignoreProperty != null && ignoreProperty("AbstimmHerkunft")) || x.AbstimmHerkunft == y.AbstimmHerkunft) 
                && ((ignoreProperty != null && ignoreProperty("Kennzeichen")) || x.Kennzeichen == y.Kennzeichen) 
                && ((ignoreProperty != null && ignoreProperty("Quelle")) || x.Quelle == y.Quelle);
        }

        /// <summary>
        /// indicates whether this business object is not yet saved in the data store
        /// </summary>
        public bool IsNew
        {
            // Id 0 marks an unsaved object, the same value the reference Id properties use for no
            // reference.
            get { return Id == 0; }
        }

        /// <summary>
        /// is called when the loading of the business object is completed
        /// </summary>
        protected override void EndInitialize()
        {
            base.EndInitialize();
            // Every property setter sets Changed. Clearing it after the base call leaves a freshly
            // loaded object unmarked even if values were assigned before this point.
            Changed = false;
        }
        #endregion
    }
}
