/*
 * Holds an Objekt reference together with two short values, three int values and a decimal Betrag,
 * each behind a virtual property with change tracking. Every value setter ignores an assignment of
 * the current value; otherwise it stores the field, sets Changed and raises PropertyChanged under
 * the property's name. The reference and its key stay in step: the Objekt setter pushes the new Id
 * into ObjektId, and the ObjektId setter drops an attached object whose Id differs. SetObjekt
 * attaches a reference without marking a change, and BaseObjectEquals compares two instances
 * property by property, with an optional predicate to skip properties by name.
 */
using System;
using System.ComponentModel;
using Vallalia.ComponentModel;

namespace Vallalia.Hausverwaltung
{
    /// <summary>
    /// KostenUmbuchen Business-Object
    /// </summary>
    [Serializable]
    public class KostenUmbuchen : BaseObject
    {
    
    #region private fields

        private Objekt _objekt;
        private short _zeitraumQuelle;
        private short _zeitraumZiel;
        private int _kostenstelle;
        private int _konto;
        private int _mandantKonto;
        private decimal _betrag;

    #region composition-quality
        /// <summary>
        /// Cleared by the ObjektId setter when the key moves away from the attached object; nothing
        /// in this class sets it to true.
        /// </summary>
        private bool _objektLoaded;
        /// <summary>
        /// Key kept apart from the reference, so a record can carry an Objekt key with no instance
        /// attached; defaults to 0, and the Objekt setter and SetObjekt map a null reference to 0.
        /// </summary>
        private long _objektId;
    #endregion


    #endregion

    #region .ctors and init
        /// <summary>
        /// ParameterLess ctor
        /// </summary>
        public KostenUmbuchen() : base() { }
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
                // Compared by reference: a different instance with the same Id still sets Changed
                // and raises "Objekt", while the ObjektId setter finds no new key and stays
                // silent.
                if (!object.ReferenceEquals(_objekt, value))
                {
                    _objekt = value;
                    Changed = true;
                    // Runs before the "Objekt" event, so listeners hear "ObjektId" first; since
                    // _objekt already equals value, the mismatch branch of the ObjektId setter is
                    // skipped.
                    ObjektId = value == null ? 0 : value.Id;
                    OnPropertyChanged(new PropertyChangedEventArgs("Objekt"));
                }
            }
        }

        /// <summary>
        /// Like every value setter below: an equal value returns early, otherwise the field is
        /// stored and Changed is set before PropertyChanged is raised.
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
                // decimal equality is by numeric value, so changing 1.0 to 1.00 counts as no
                // change.
                if (this._betrag != value)
                {
                    _betrag = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Betrag"));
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
                if (_objektId != value)
                {
                    _objektId = value;
                    // Here the event is raised before Changed is set, the reverse of the value
                    // setters.
                    OnPropertyChanged("ObjektId");
                    Changed = true;
                    // A key that no longer matches the attached object drops the reference.
                    // Example: Objekt with Id 5 attached, ObjektId = 7: _objektId becomes 7,
                    // Objekt = null re-enters this setter with 0 and stores 0, then the restore
                    // below puts 7 back and raises "ObjektId" a third time.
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
    /// Attaches a reference and its key without setting Changed or touching _objektLoaded; "Objekt"
    /// is raised only when asked and "ObjektId" never, and null maps to key 0.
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
    /// Vergleicht zwei KostenUmbuchen auf gleichheit
    /// </summary>
    public static bool BaseObjectEquals(KostenUmbuchen x, KostenUmbuchen y)
    {
        return BaseObjectEquals(x, y, true);
    }

    /// <summary>
    /// Vergleicht zwei KostenUmbuchen auf gleichheit
    /// </summary>
    /// <param name="treatNullAndEmptyArrayAsEqual">Ob NULL = EMPTY angesehen soll werden</param>
    /// <param name="ignoreProperty">Prüft, ob eine Property beim Vergleich ignoriert werden soll</param>
    public static bool BaseObjectEquals(KostenUmbuchen x, KostenUmbuchen y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
    {
        // True for the same instance and for two nulls; exactly one null then gives false below.
        if (object.ReferenceEquals(x, y))
            return true;

        if (x == null || y == null)
            return false;

        // && binds tighter than ||, so each line passes when the predicate names the property or
        // the values match, and evaluation stops at the first failure. The reference is compared
        // only through ObjektId, so records pointing at different Objekt instances with one Id are
        // equal.
        if (
            (ignoreProperty != null && ignoreProperty("ObjektId") || x.ObjektId == y.ObjektId) &&
            (ignoreProperty != null && ignoreProperty("ZeitraumQuelle") || x.ZeitraumQuelle == y.ZeitraumQuelle) &&
            (ignoreProperty != null && ignoreProperty("ZeitraumZiel") || x.ZeitraumZiel == y.ZeitraumZiel) &&
            (ignoreProperty != null && ignoreProperty("Kostenstelle") || x.Kostenstelle == y.Kostenstelle) &&
            (ignoreProperty != null && ignoreProperty("Konto") || x.Konto == y.Konto) &&
            (ignoreProperty != null && ignoreProperty("MandantKonto") || x.MandantKonto == y.MandantKonto) &&
            (ignoreProperty != null && ignoreProperty("Betrag") || x.Betrag == y.Betrag) 
        )
            return true;

        return false;
    }

    }
}
