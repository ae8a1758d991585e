/*
 * Holds an Objekt reference plus two short values, four int values, a decimal Betrag and a string
 * Bemerkung, each behind a virtual property that tracks changes. Value setters return early on an
 * equal value; otherwise they store the field, set Changed and raise PropertyChanged. Objekt and
 * ObjektId keep each other consistent: assigning Objekt writes its Id, or 0 for null, through
 * ObjektId, and assigning a key that differs from the attached object's Id detaches it. SetObjekt
 * assigns both without marking a change, and BaseObjectEquals tests two instances for value
 * equality with an optional per-property skip.
 */
using System;
using System.ComponentModel;
using Vallalia.ComponentModel;

namespace Vallalia.Hausverwaltung
{
    /// <summary>
    /// KostenUmbuchenErfassungen Business-Object
    /// </summary>
    [Serializable]
    public class KostenUmbuchenErfassungen : BaseObject
    {
    
    #region private fields

        private Objekt _objekt;
        private short _zeitraumQuelle;
        private short _zeitraumZiel;
        private int _nummer;
        private int _kostenstelle;
        private int _konto;
        private int _mandantKonto;
        private decimal _betrag;
        private string _bemerkung;

    #region composition-quality
        /// <summary>
        /// Set to false by the ObjektId setter when it detaches the reference; no code in this
        /// class sets it to true.
        /// </summary>
        private bool _objektLoaded;
        /// <summary>
        /// The key returned while _objekt is null, which lets a record name its Objekt without
        /// holding the instance.
        /// </summary>
        private long _objektId;
    #endregion


    #endregion

    #region .ctors and init
        /// <summary>
        /// ParameterLess ctor
        /// </summary>
        public KostenUmbuchenErfassungen() : base() { }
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
                // Reference comparison: a fresh instance carrying the same Id is still a change
                // for Objekt, though ObjektId sees no new key and raises nothing.
                if (!object.ReferenceEquals(_objekt, value))
                {
                    _objekt = value;
                    Changed = true;
                    // Happens before the "Objekt" event; _objekt is already value, so the ObjektId
                    // setter never takes its detach branch from here.
                    ObjektId = value == null ? 0 : value.Id;
                    OnPropertyChanged(new PropertyChangedEventArgs("Objekt"));
                }
            }
        }

        /// <summary>
        /// Each value setter follows one pattern: no-op on an equal value, else store the field,
        /// set Changed, then raise PropertyChanged with the property's name.
        /// </summary>
        [DisplayFormat("0.")]
        public virtual short ZeitraumQuelle
        {
            get { return _zeitraumQuelle; }
            set 
            {
                if (this._zeitraumQuelle != value)
                {
                    _zeitraumQuelle = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("ZeitraumQuelle"));
                }
            }
        }

        [DisplayFormat("0.")]
        public virtual short ZeitraumZiel
        {
            get { return _zeitraumZiel; }
            set 
            {
                if (this._zeitraumZiel != value)
                {
                    _zeitraumZiel = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("ZeitraumZiel"));
                }
            }
        }

        [DisplayFormat("0.")]
        public virtual int Nummer
        {
            get { return _nummer; }
            set 
            {
                if (this._nummer != value)
                {
                    _nummer = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Nummer"));
                }
            }
        }

        [DisplayFormat("0.")]
        public virtual int Kostenstelle
        {
            get { return _kostenstelle; }
            set 
            {
                if (this._kostenstelle != value)
                {
                    _kostenstelle = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Kostenstelle"));
                }
            }
        }

        [DisplayFormat("0.")]
        public virtual int Konto
        {
            get { return _konto; }
            set 
            {
                if (this._konto != value)
                {
                    _konto = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Konto"));
                }
            }
        }

        [DisplayFormat("0.")]
        public virtual int MandantKonto
        {
            get { return _mandantKonto; }
            set 
            {
                if (this._mandantKonto != value)
                {
                    _mandantKonto = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("MandantKonto"));
                }
            }
        }

        [DisplayFormat("0.")]
        public virtual decimal Betrag
        {
            get { return _betrag; }
            set 
            {
                if (this._betrag != value)
                {
                    _betrag = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Betrag"));
                }
            }
        }

        public virtual string Bemerkung
        {
            get { return _bemerkung; }
            set 
            {
                // string != compares content ordinally, so a new string with the same characters
                // is no change.
                if (this._bemerkung != value)
                {
                    _bemerkung = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Bemerkung"));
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
            // Reads the attached object's Id when there is one, the stored key otherwise.
            get { return Objekt != null ? Objekt.Id : _objektId; }
            set 
            {
                // Compared with _objektId rather than the getter, so the check ignores what an
                // attached object reports.
                if (_objektId != value)
                {
                    _objektId = value;
                    OnPropertyChanged("ObjektId");
                    Changed = true;
                    // A key that disagrees with the attached object detaches it. Example: Objekt
                    // with Id 3 attached, ObjektId = 9: _objektId is 9, then Objekt = null calls
                    // back into this setter with 0, which stores 0; the next line therefore writes
                    // 9 again and re-raises "ObjektId".
                    if (_objekt != null && _objekt.Id != value)
                    {
                        Objekt = null;
                        _objektLoaded = false;
                        _objektId = value; OnPropertyChanged("ObjektId");
                    }
                }
            }
        }

    #endregion


    
    /// <summary>
    /// Counterpart to the Objekt setter: stores reference and key (0 for null) without setting
    /// Changed or _objektLoaded, and raises only "Objekt", and only when raisePropertyChanged is
    /// true.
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
    /// Vergleicht zwei KostenUmbuchenErfassungen auf gleichheit
    /// </summary>
    public static bool BaseObjectEquals(KostenUmbuchenErfassungen x, KostenUmbuchenErfassungen y)
    {
        // Passes no ignore predicate, so all nine properties are compared.
        return BaseObjectEquals(x, y, true);
    }

    /// <summary>
    /// Vergleicht zwei KostenUmbuchenErfassungen auf gleichheit
    /// </summary>
    /// <param name="treatNullAndEmptyArrayAsEqual">Ob NULL = EMPTY angesehen soll werden</param>
    /// <param name="ignoreProperty">Prüft, ob eine Property beim Vergleich ignoriert werden soll</param>
    public static bool BaseObjectEquals(KostenUmbuchenErfassungen x, KostenUmbuchenErfassungen y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
    {
        // Same instance, including two nulls, is equal; a single null is unequal.
        if (object.ReferenceEquals(x, y))
            return true;

        if (x == null || y == null)
            return false;

        // Each line holds if the predicate skips that name (&& binds before ||) or the values
        // match; && stops at the first mismatch. Objekt is compared by ObjektId only, Betrag by
        // decimal value (2.50 equals 2.5) and Bemerkung by string content.
        if (
            (ignoreProperty != null && ignoreProperty("ObjektId") || x.ObjektId == y.ObjektId) &&
            (ignoreProperty != null && ignoreProperty("ZeitraumQuelle") || x.ZeitraumQuelle == y.ZeitraumQuelle) &&
            (ignoreProperty != null && ignoreProperty("ZeitraumZiel") || x.ZeitraumZiel == y.ZeitraumZiel) &&
            (ignoreProperty != null && ignoreProperty("Nummer") || x.Nummer == y.Nummer) &&
            (ignoreProperty != null && ignoreProperty("Kostenstelle") || x.Kostenstelle == y.Kostenstelle) &&
            (ignoreProperty != null && ignoreProperty("Konto") || x.Konto == y.Konto) &&
            (ignoreProperty != null && ignoreProperty("MandantKonto") || x.MandantKonto == y.MandantKonto) &&
            (ignoreProperty != null && ignoreProperty("Betrag") || x.Betrag == y.Betrag) &&
            (ignoreProperty != null && ignoreProperty("Bemerkung") || x.Bemerkung == y.Bemerkung) 
        )
            return true;

        return false;
    }

    }
}
