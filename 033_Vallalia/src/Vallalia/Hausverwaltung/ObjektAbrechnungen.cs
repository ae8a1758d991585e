/*
 * Holds two references, Objekt and EM, each paired with a stored key, plus two dates and a short
 * value, all behind virtual properties with change tracking. Value setters skip equal values and
 * otherwise store the field, set Changed and raise PropertyChanged. Each reference is kept
 * consistent with its key: assigning the reference pushes its Id, or 0 for null, into the key
 * property, and assigning a key that differs from the attached instance's Id detaches it.
 * SetObjekt and SetEM assign a pair without marking a change, and BaseObjectEquals compares keys
 * and values with an optional predicate to skip names.
 */
using System;
using System.ComponentModel;
using Vallalia.ComponentModel;

namespace Vallalia.Hausverwaltung
{
    /// <summary>
    /// ObjektAbrechnungen Business-Object
    /// </summary>
    [Serializable]
    public class ObjektAbrechnungen : BaseObject
    {
    
    #region private fields

        private Objekt _objekt;
        private EM _eM;
        private System.DateTime _zeitraum;
        private System.DateTime _abrechnungsdatum;
        private short _abrechnungszeitraum;

    #region composition-quality
        /// <summary>
        /// Each Loaded flag is cleared by its key setter on detach and never set to true by this
        /// class.
        /// </summary>
        private bool _objektLoaded;
        /// <summary>
        /// The stored keys are what ObjektId and EMId return while the matching reference is null.
        /// </summary>
        private long _objektId;
        private bool _eMLoaded;
        private long _eMId;
    #endregion


    #endregion

    #region .ctors and init
        /// <summary>
        /// ParameterLess ctor
        /// </summary>
        public ObjektAbrechnungen() : base() { }
    #endregion

    #region public virtual properties

        /// <summary>
        /// Eigentlicher Setzer/Getter der Property Objekt
        /// </summary>
        [OnReferredDeleted(DeleteReferrerAction.Cascade)]
        [DefaultValue(null)]
        public virtual Objekt Objekt
        {
            get { return _objekt; }
            set 
            {
                // Reference comparison: a different instance with the same Id still sets Changed
                // and raises "Objekt", while ObjektId sees no new key.
                if (!object.ReferenceEquals(_objekt, value))
                {
                    _objekt = value;
                    Changed = true;
                    ObjektId = value == null ? 0 : value.Id;
                    OnPropertyChanged(new PropertyChangedEventArgs("Objekt"));
                }
            }
        }

        /// <summary>
        /// Eigentlicher Setzer/Getter der Property EM
        /// </summary>
        [OnReferredDeleted(DeleteReferrerAction.Cascade)]
        [DefaultValue(null)]
        public virtual EM EM
        {
            get { return _eM; }
            set 
            {
                // Same scheme as Objekt; EMId is updated before the "EM" event, and because _eM
                // already equals value the EMId detach branch is not taken from here.
                if (!object.ReferenceEquals(_eM, value))
                {
                    _eM = value;
                    Changed = true;
                    EMId = value == null ? 0 : value.Id;
                    OnPropertyChanged(new PropertyChangedEventArgs("EM"));
                }
            }
        }

        /// <summary>
        /// DateTime values: an unset date is DateTime.MinValue, and != compares ticks only,
        /// ignoring Kind.
        /// </summary>
        [TypeConverter(typeof(DateConverter))]
        [DisplayFormat("dd.MM.yyyy")]
        public virtual System.DateTime Zeitraum
        {
            get { return _zeitraum; }
            set 
            {
                if (this._zeitraum != value)
                {
                    _zeitraum = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Zeitraum"));
                }
            }
        }

        [TypeConverter(typeof(DateConverter))]
        [DisplayFormat("dd.MM.yyyy")]
        public virtual System.DateTime Abrechnungsdatum
        {
            get { return _abrechnungsdatum; }
            set 
            {
                if (this._abrechnungsdatum != value)
                {
                    _abrechnungsdatum = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Abrechnungsdatum"));
                }
            }
        }

        [DisplayFormat("0.")]
        public virtual short Abrechnungszeitraum
        {
            get { return _abrechnungszeitraum; }
            set 
            {
                if (this._abrechnungszeitraum != value)
                {
                    _abrechnungszeitraum = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Abrechnungszeitraum"));
                }
            }
        }

    #endregion

    #region public read-write properties

        [Browsable(false)]
        public bool ObjektLoaded
        {
            get { return _objektLoaded; }
            set { _objektLoaded = value; }
        }

        public virtual long ObjektId
        {
            get { return Objekt != null ? Objekt.Id : _objektId; }
            set 
            {
                // Compared to the field, not the getter; the event then fires before Changed is
                // set.
                if (_objektId != value)
                {
                    _objektId = value;
                    OnPropertyChanged("ObjektId");
                    Changed = true;
                    // A key that no longer matches the attached object drops it. Example: Objekt
                    // with Id 8 attached, ObjektId = 2: _objektId is 2, Objekt = null re-enters
                    // with 0 and stores 0, so the next line puts 2 back and raises "ObjektId"
                    // again.
                    if (_objekt != null && _objekt.Id != value)
                    {
                        Objekt = null;
                        _objektLoaded = false;
                        _objektId = value; OnPropertyChanged("ObjektId");
                    }
                }
            }
        }

        [Browsable(false)]
        public bool EMLoaded
        {
            get { return _eMLoaded; }
            set { _eMLoaded = value; }
        }

        public virtual long EMId
        {
            // Returns the attached EM's Id when present, the stored key otherwise.
            get { return EM != null ? EM.Id : _eMId; }
            set 
            {
                if (_eMId != value)
                {
                    _eMId = value;
                    OnPropertyChanged("EMId");
                    Changed = true;
                    // Mirrors the Objekt case: EM = null re-enters with 0, so _eMId is written
                    // again afterwards to keep the requested key.
                    if (_eM != null && _eM.Id != value)
                    {
                        EM = null;
                        _eMLoaded = false;
                        _eMId = value; OnPropertyChanged("EMId");
                    }
                }
            }
        }

    #endregion


    
    /// <summary>
    /// Assigns reference and key (0 for null) without setting Changed or the Loaded flag; only the
    /// reference's name is raised, and only on request.
    /// </summary>
    protected internal void SetObjekt(Objekt value, bool raisePropertyChanged)
    {
        _objekt = value;
        if (value == null)
        {
            _objektId = 0;
        }
        else
        {
            _objektId = value.Id;
        }

        if (raisePropertyChanged)
            OnPropertyChanged("Objekt");
    }


    /// <summary>
    /// Same as SetObjekt, for the EM pair.
    /// </summary>
    protected internal void SetEM(EM value, bool raisePropertyChanged)
    {
        _eM = value;
        if (value == null)
        {
            _eMId = 0;
        }
        else
        {
            _eMId = value.Id;
        }

        if (raisePropertyChanged)
            OnPropertyChanged("EM");
    }


    /// <summary>
    /// Vergleicht zwei ObjektAbrechnungen auf gleichheit
    /// </summary>
    public static bool BaseObjectEquals(ObjektAbrechnungen x, ObjektAbrechnungen y)
    {
        // Forwards with no ignore predicate, comparing all five properties.
        return BaseObjectEquals(x, y, true);
    }

    /// <summary>
    /// Vergleicht zwei ObjektAbrechnungen auf gleichheit
    /// </summary>
    /// <param name="treatNullAndEmptyArrayAsEqual">Ob NULL = EMPTY angesehen soll werden</param>
    /// <param name="ignoreProperty">Prüft, ob eine Property beim Vergleich ignoriert werden soll</param>
    public static bool BaseObjectEquals(ObjektAbrechnungen x, ObjektAbrechnungen y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
    {
        // Same instance or two nulls are equal; one null is unequal.
        if (object.ReferenceEquals(x, y))
            return true;

        if (x == null || y == null)
            return false;

        // && binds before ||, so a line passes when the predicate names it or the values match.
        // References count only by key, so instances loaded separately with equal ObjektId and
        // EMId compare equal; dates compare by ticks.
        if (
            (ignoreProperty != null && ignoreProperty("ObjektId") || x.ObjektId == y.ObjektId) &&
            (ignoreProperty != null && ignoreProperty("EMId") || x.EMId == y.EMId) &&
            (ignoreProperty != null && ignoreProperty("Zeitraum") || x.Zeitraum == y.Zeitraum) &&
            (ignoreProperty != null && ignoreProperty("Abrechnungsdatum") || x.Abrechnungsdatum == y.Abrechnungsdatum) &&
            (ignoreProperty != null && ignoreProperty("Abrechnungszeitraum") || x.Abrechnungszeitraum == y.Abrechnungszeitraum) 
        )
            return true;

        return false;
    }

    }
}
