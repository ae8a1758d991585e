/*
 * Holds an Objekt reference and a set of dated, numeric, text and boolean values, each behind a
 * virtual property with change tracking; Objekt, Rechnungsdatum and Rechnungsnummer carry
 * Required(true). Each value setter skips an equal value and otherwise stores the field, sets
 * Changed and raises PropertyChanged. Objekt and ObjektId are kept consistent in both directions:
 * setting Objekt forwards its Id, or 0 for null, to ObjektId, and setting a key that no longer
 * matches the attached object detaches it. SetObjekt assigns the pair without marking the record
 * changed, and BaseObjectEquals compares fifteen properties unless a predicate excludes them by
 * name.
 */
using System;
using System.ComponentModel;
using Vallalia.ComponentModel;

namespace Vallalia.Hausverwaltung
{
    /// <summary>
    /// Kostensatz Business-Object
    /// </summary>
    [Serializable]
    public class Kostensatz : BaseObject
    {
    
    #region private fields

        private Objekt _objekt;
        /// <summary>
        /// DateTime fields are value types: an unset date holds DateTime.MinValue, never null.
        /// </summary>
        private System.DateTime _datumPer;
        private int _konto;
        private System.DateTime _rechnungsdatum;
        private string _rechnungsnummer;
        private short _kostenart;
        private string _einheitlicheKosten;
        private decimal _betragBrutto;
        private decimal _betragNetto;
        private decimal _menge;
        private short _schluesselSteuerlicheleistung;
        private decimal _lohnanteil;
        private short _brennstoffart;
        private string _text;
        private bool _bearbeitet;

    #region composition-quality
        /// <summary>
        /// Only cleared, by the ObjektId setter when it detaches; this class never sets it to true.
        /// </summary>
        private bool _objektLoaded;
        /// <summary>
        /// Key read by ObjektId while _objekt is null; 0 by default, and Objekt and SetObjekt map a
        /// null reference to 0 here.
        /// </summary>
        private long _objektId;
    #endregion


    #endregion

    #region .ctors and init
        /// <summary>
        /// ParameterLess ctor
        /// </summary>
        public Kostensatz() : base() { }
    #endregion

    #region public virtual properties

        /// <summary>
        /// Eigentlicher Setzer/Getter der Property Objekt
        /// </summary>
        [Required(true)]
        [OnReferredDeleted(DeleteReferrerAction.Cascade)]
        [DefaultValue(null)]
        public virtual Objekt Objekt
        {
            get { return _objekt; }
            set 
            {
                // Reference comparison, so the same Id in a new instance still counts as a change
                // for Objekt, while ObjektId stays silent. Null is accepted here and maps to key
                // 0.
                if (!object.ReferenceEquals(_objekt, value))
                {
                    _objekt = value;
                    Changed = true;
                    // Fires before "Objekt"; as _objekt already holds value, the ObjektId setter's
                    // detach branch cannot trigger from this call.
                    ObjektId = value == null ? 0 : value.Id;
                    OnPropertyChanged(new PropertyChangedEventArgs("Objekt"));
                }
            }
        }

        /// <summary>
        /// DateConverter handles text conversion, and DisplayFormat("dd.MM.yyyy") shows two-digit
        /// day and month and a four-digit year separated by dots.
        /// </summary>
        [TypeConverter(typeof(DateConverter))]
        [DisplayFormat("dd.MM.yyyy")]
        public virtual System.DateTime DatumPer
        {
            get { return _datumPer; }
            set 
            {
                // DateTime != compares ticks only and ignores Kind, so a Utc and a Local value
                // with the same ticks are no change.
                if (this._datumPer != value)
                {
                    _datumPer = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("DatumPer"));
                }
            }
        }

        /// <summary>
        /// Value setters below share one shape: an equal value returns early, else the field is
        /// stored, Changed is set, then PropertyChanged is raised.
        /// </summary>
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

        /// <summary>
        /// Required(true) on a value type: the property is never null, and an unset date reads as
        /// DateTime.MinValue.
        /// </summary>
        [Required(true)]
        [TypeConverter(typeof(DateConverter))]
        [DisplayFormat("dd.MM.yyyy")]
        public virtual System.DateTime Rechnungsdatum
        {
            get { return _rechnungsdatum; }
            set 
            {
                if (this._rechnungsdatum != value)
                {
                    _rechnungsdatum = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Rechnungsdatum"));
                }
            }
        }

        [Required(true)]
        public virtual string Rechnungsnummer
        {
            get { return _rechnungsnummer; }
            set 
            {
                // string != compares characters ordinally; an equal new string is no change.
                if (this._rechnungsnummer != value)
                {
                    _rechnungsnummer = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Rechnungsnummer"));
                }
            }
        }

        [DisplayFormat("0.")]
        public virtual short Kostenart
        {
            get { return _kostenart; }
            set 
            {
                if (this._kostenart != value)
                {
                    _kostenart = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Kostenart"));
                }
            }
        }

        public virtual string EinheitlicheKosten
        {
            get { return _einheitlicheKosten; }
            set 
            {
                if (this._einheitlicheKosten != value)
                {
                    _einheitlicheKosten = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("EinheitlicheKosten"));
                }
            }
        }

        [DisplayFormat("0.")]
        public virtual decimal BetragBrutto
        {
            get { return _betragBrutto; }
            set 
            {
                // The amounts use decimal, whose equality is numeric: 12.50 and 12.5 are the same,
                // so that assignment raises nothing.
                if (this._betragBrutto != value)
                {
                    _betragBrutto = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("BetragBrutto"));
                }
            }
        }

        [DisplayFormat("0.")]
        public virtual decimal BetragNetto
        {
            get { return _betragNetto; }
            set 
            {
                if (this._betragNetto != value)
                {
                    _betragNetto = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("BetragNetto"));
                }
            }
        }

        [DisplayFormat("0.")]
        public virtual decimal Menge
        {
            get { return _menge; }
            set 
            {
                if (this._menge != value)
                {
                    _menge = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Menge"));
                }
            }
        }

        [DisplayFormat("0.")]
        public virtual short SchluesselSteuerlicheleistung
        {
            get { return _schluesselSteuerlicheleistung; }
            set 
            {
                if (this._schluesselSteuerlicheleistung != value)
                {
                    _schluesselSteuerlicheleistung = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("SchluesselSteuerlicheleistung"));
                }
            }
        }

        [DisplayFormat("0.")]
        public virtual decimal Lohnanteil
        {
            get { return _lohnanteil; }
            set 
            {
                if (this._lohnanteil != value)
                {
                    _lohnanteil = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Lohnanteil"));
                }
            }
        }

        [DisplayFormat("0.")]
        public virtual short Brennstoffart
        {
            get { return _brennstoffart; }
            set 
            {
                if (this._brennstoffart != value)
                {
                    _brennstoffart = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Brennstoffart"));
                }
            }
        }

        public virtual string Text
        {
            get { return _text; }
            set 
            {
                if (this._text != value)
                {
                    _text = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Text"));
                }
            }
        }

        /// <summary>
        /// A TypeConverter is attached for this bool; its text mapping is defined in
        /// JaNeinConverter.
        /// </summary>
        [TypeConverter(typeof(JaNeinConverter))]
        public virtual bool Bearbeitet
        {
            get { return _bearbeitet; }
            set 
            {
                if (this._bearbeitet != value)
                {
                    _bearbeitet = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Bearbeitet"));
                }
            }
        }

    #endregion

    #region public read-write properties

        /// <summary>
        /// Browsable(false) keeps this flag out of property browsers; it has no change tracking or
        /// event.
        /// </summary>
        [Browsable(false)]
        public bool ObjektLoaded
        {
            get { return _objektLoaded; }
            set { _objektLoaded = value; }
        }

        public virtual long ObjektId
        {
            // Prefers the attached object's Id over the stored key.
            get { return Objekt != null ? Objekt.Id : _objektId; }
            set 
            {
                // Checked against _objektId, not the getter, so an attached object's Id plays no
                // part in this test.
                if (_objektId != value)
                {
                    _objektId = value;
                    // The event is raised before Changed is set here, unlike the value setters.
                    OnPropertyChanged("ObjektId");
                    Changed = true;
                    // Detaches a reference whose Id disagrees with the new key. Example: Objekt
                    // with Id 12 attached, ObjektId = 4: _objektId becomes 4, Objekt = null
                    // recurses into this setter with 0 and stores 0, so the following line writes
                    // 4 back and raises "ObjektId" once more.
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
    /// Assigns reference and key together (0 for null) without setting Changed or _objektLoaded,
    /// raising "Objekt" only when raisePropertyChanged is true and "ObjektId" never.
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
    /// Vergleicht zwei Kostensatz auf gleichheit
    /// </summary>
    public static bool BaseObjectEquals(Kostensatz x, Kostensatz y)
    {
        // No ignore predicate, so all fifteen properties take part.
        return BaseObjectEquals(x, y, true);
    }

    /// <summary>
    /// Vergleicht zwei Kostensatz auf gleichheit
    /// </summary>
    /// <param name="treatNullAndEmptyArrayAsEqual">Ob NULL = EMPTY angesehen soll werden</param>
    /// <param name="ignoreProperty">Prüft, ob eine Property beim Vergleich ignoriert werden soll</param>
    public static bool BaseObjectEquals(Kostensatz x, Kostensatz y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
    {
        // Equal for the same instance and for two nulls; one null then returns false.
        if (object.ReferenceEquals(x, y))
            return true;

        if (x == null || y == null)
            return false;

        // With && binding before ||, each line passes if the predicate names the property or the
        // values match, stopping at the first mismatch. Objekt counts only via ObjektId; dates
        // compare by ticks, amounts by decimal value and strings by content, so BetragBrutto 100.0
        // equals 100.
        if (
            (ignoreProperty != null && ignoreProperty("ObjektId") || x.ObjektId == y.ObjektId) &&
            (ignoreProperty != null && ignoreProperty("DatumPer") || x.DatumPer == y.DatumPer) &&
            (ignoreProperty != null && ignoreProperty("Konto") || x.Konto == y.Konto) &&
            (ignoreProperty != null && ignoreProperty("Rechnungsdatum") || x.Rechnungsdatum == y.Rechnungsdatum) &&
            (ignoreProperty != null && ignoreProperty("Rechnungsnummer") || x.Rechnungsnummer == y.Rechnungsnummer) &&
            (ignoreProperty != null && ignoreProperty("Kostenart") || x.Kostenart == y.Kostenart) &&
            (ignoreProperty != null && ignoreProperty("EinheitlicheKosten") || x.EinheitlicheKosten == y.EinheitlicheKosten) &&
            (ignoreProperty != null && ignoreProperty("BetragBrutto") || x.BetragBrutto == y.BetragBrutto) &&
            (ignoreProperty != null && ignoreProperty("BetragNetto") || x.BetragNetto == y.BetragNetto) &&
            (ignoreProperty != null && ignoreProperty("Menge") || x.Menge == y.Menge) &&
            (ignoreProperty != null && ignoreProperty("SchluesselSteuerlicheleistung") || x.SchluesselSteuerlicheleistung == y.SchluesselSteuerlicheleistung) &&
            (ignoreProperty != null && ignoreProperty("Lohnanteil") || x.Lohnanteil == y.Lohnanteil) &&
            (ignoreProperty != null && ignoreProperty("Brennstoffart") || x.Brennstoffart == y.Brennstoffart) &&
            (ignoreProperty != null && ignoreProperty("Text") || x.Text == y.Text) &&
            (ignoreProperty != null && ignoreProperty("Bearbeitet") || x.Bearbeitet == y.Bearbeitet) 
        )
            return true;

        return false;
    }

    }
}
