/*
 * Holds settings for one record tied to an Objekt: a set of label strings, most of them paired
 * with two int values, plus a reference to the owning Objekt that is kept in step with a numeric
 * ObjektId. Every public setter follows one pattern. It does nothing when the new value equals the
 * old; otherwise it stores the value, sets the inherited Changed flag and raises PropertyChanged
 * with the property's name. The Objekt reference and ObjektId update each other, and SetObjekt
 * writes both without marking the instance changed. BaseObjectEquals compares two instances
 * property by property and can skip names through a filter.
 */
using System;
using System.ComponentModel;
using Vallalia.Framework;
using Vallalia.ComponentModel;
using Vallalia.Utility;
using vallalia;

namespace Vallalia.Hausverwaltung
{
    #region Class Definition

    /// <summary>
    /// Serializable makes every field part of the runtime serialized state, including the Objekt
    /// reference and the loaded flag.
    /// </summary>
    [Serializable]
    public class Instandhaltungsruecklage:BaseObject
    {
        #region Member Definition

        /// <summary>
        /// _objekt and _objektId below describe the same link; the ObjektId getter prefers the Id
        /// of _objekt whenever the reference is set.
        /// </summary>
        private Objekt _objekt;
        private string _bezeichnung;
        private HvAbrechnungsart _abrechnungsart;
        /// <summary>
        /// Stored and compared as one opaque string; nothing in this class parses or validates it.
        /// </summary>
        private string _haeuser;
        /// <summary>
        /// From here the fields come in groups: a label string, and for most groups two ints named
        /// Konto and Mandant. BezeichnungSteuerlicheAngaben, BezeichnungEndstand and
        /// BezeichnungSonderkostenVortrag stand alone without ints.
        /// </summary>
        private string _bezeichnungAnfang;
        private int _kontoAnfang;
        private int _mandantAnfang;
        private string _bezeichnungZufuehrungIHR;
        private int _kontoZufuehrungIHR;
        private int _mandantZufuehrungIHR;
        private string _bezeichnungSteuerlicheAngaben;
        private string _bezeichnungZinsertraege;
        private int _kontoZinsertraege;
        private int _mandantZinsertraege;
        private string _bezeichnungKapitalertragsteuer;
        private int _kontoKapitalertragsteuer;
        private int _mandantKapitalertragsteuer;
        private string _bezeichnungSoli;
        private int _kontoSoli;
        private int _mandantSoli;
        private string _bezeichnungIHRMaterial;
        private int _kontoIHRMaterial;
        private int _mandantIHRMaterial;
        private string _bezeichnungIHRLohn;
        private int _kontoIHRLohn;
        private int _mandantIHRLohn;
        private string _bezeichnungSonderkosten;
        private int _kontoSonderkosten;
        private int _mandantSonderkosten;
        private string _bezeichnungEndstand;
        private string _bezeichnungSonderkostenVortrag;

        #endregion



        #region Constructor

        /// <summary>
        /// Leaves every field at its default: strings and Objekt are null, ints and _objektId are
        /// zero, and the loaded flag is false. A fresh instance therefore reports ObjektId 0.
        /// </summary>
        public Instandhaltungsruecklage() : base() { }

        #endregion



        #region Public Properties
        
        /// <summary>
        /// DefaultValue(null) is the System.ComponentModel marker that tells designers and
        /// serializers that null is this property's default.
        /// </summary>
        [Required(true)]
        [OnReferredDeleted(DeleteReferrerAction.Cascade)]
        [DefaultValue(null)]
        public virtual Objekt Objekt
        {
            get
            {
                return _objekt;
            }
            set
            {
                if (_objekt != value)
                {
                    // _objekt must be assigned before ObjektId below. The ObjektId setter then
                    // finds _objekt.Id equal to the new id and keeps the reference instead of
                    // clearing it.
                    _objekt = value;
                    Changed = true;

                    // Null maps to id 0. Example: replacing an Objekt with Id 4 by one with Id 9
                    // sets _objektId to 9 and raises ObjektId, then Objekt. If the new object's id
                    // is already stored, the ObjektId setter returns early and only the Objekt
                    // event fires.
                    ObjektId = value != null ? value.Id : 0;

                    // Raised after ObjektId has been updated, so handlers of this event already
                    // read the matching id.
                    this.OnPropertyChanged( new System.ComponentModel.PropertyChangedEventArgs(  "Objekt" ) );
                }
            }
        }
        
        public virtual string Bezeichnung
        {
            get
            {
                return _bezeichnung;
            }
            set
            {
                // String != compares contents ordinally, so assigning an equal string is a no-op.
                // Null and the empty string count as different, so switching between them marks a
                // change.
                if (_bezeichnung != value)
                {
                    _bezeichnung = value;
                    // Changed is set before the event is raised, so PropertyChanged handlers
                    // already see the object as modified.
                    Changed = true;

                    
                    this.OnPropertyChanged( new System.ComponentModel.PropertyChangedEventArgs(  "Bezeichnung" ) );
                }
            }
        }
        
                 
        /// <summary>
        /// Same guard, store, flag and notify pattern as Bezeichnung; the comparison uses whatever
        /// != operator HvAbrechnungsart provides.
        /// </summary>
        public virtual HvAbrechnungsart Abrechnungsart
        {
            get
            {
                return _abrechnungsart;
            }
            set
            {
                if (_abrechnungsart != value)
                {
                    _abrechnungsart = value;
                    Changed = true;

                    
                    this.OnPropertyChanged( new System.ComponentModel.PropertyChangedEventArgs(  "Abrechnungsart" ) );
                }
            }
        }
        
        public virtual string Haeuser
        {
            get
            {
                return _haeuser;
            }
            set
            {
                if (_haeuser != value)
                {
                    _haeuser = value;
                    Changed = true;

                    
                    this.OnPropertyChanged( new System.ComponentModel.PropertyChangedEventArgs(  "Haeuser" ) );
                }
            }
        }
        
        /// <summary>
        /// First of the label, Konto and Mandant groups. Each of the three properties is set on its
        /// own, so nothing here keeps a label and its ints consistent with each other.
        /// </summary>
        public virtual string BezeichnungAnfang
        {
            get
            {
                return _bezeichnungAnfang;
            }
            set
            {
                if (_bezeichnungAnfang != value)
                {
                    _bezeichnungAnfang = value;
                    Changed = true;

                    
                    this.OnPropertyChanged( new System.ComponentModel.PropertyChangedEventArgs(  "BezeichnungAnfang" ) );
                }
            }
        }
        
        /// <summary>
        /// The attribute adds no check to the setter: any int is accepted, including negatives and
        /// zero, and zero is also the value of a field never set.
        /// </summary>
        [DisplayFormat("0.")]        
        public virtual int KontoAnfang
        {
            get
            {
                return _kontoAnfang;
            }
            set
            {
                // Plain int comparison, so assigning the same number again raises nothing and
                // leaves Changed untouched.
                if (_kontoAnfang != value)
                {
                    _kontoAnfang = value;
                    Changed = true;

                    
                    this.OnPropertyChanged( new System.ComponentModel.PropertyChangedEventArgs(  "KontoAnfang" ) );
                }
            }
        }
        
        /// <summary>
        /// Independent of KontoAnfang; changing both raises two separate PropertyChanged events.
        /// </summary>
        [DisplayFormat("0.")]        
        public virtual int MandantAnfang
        {
            get
            {
                return _mandantAnfang;
            }
            set
            {
                if (_mandantAnfang != value)
                {
                    _mandantAnfang = value;
                    Changed = true;

                    
                    this.OnPropertyChanged( new System.ComponentModel.PropertyChangedEventArgs(  "MandantAnfang" ) );
                }
            }
        }
        
        /// <summary>
        /// Second group, coded exactly like the Anfang group above.
        /// </summary>
        public virtual string BezeichnungZufuehrungIHR
        {
            get
            {
                return _bezeichnungZufuehrungIHR;
            }
            set
            {
                if (_bezeichnungZufuehrungIHR != value)
                {
                    _bezeichnungZufuehrungIHR = value;
                    Changed = true;

                    
                    this.OnPropertyChanged( new System.ComponentModel.PropertyChangedEventArgs(  "BezeichnungZufuehrungIHR" ) );
                }
            }
        }
        
        [DisplayFormat("0.")]        
        public virtual int KontoZufuehrungIHR
        {
            get
            {
                return _kontoZufuehrungIHR;
            }
            set
            {
                if (_kontoZufuehrungIHR != value)
                {
                    _kontoZufuehrungIHR = value;
                    Changed = true;

                    
                    this.OnPropertyChanged( new System.ComponentModel.PropertyChangedEventArgs(  "KontoZufuehrungIHR" ) );
                }
            }
        }
        
        [DisplayFormat("0.")]        
        public virtual int MandantZufuehrungIHR
        {
            get
            {
                return _mandantZufuehrungIHR;
            }
            set
            {
                if (_mandantZufuehrungIHR != value)
                {
                    _mandantZufuehrungIHR = value;
                    Changed = true;

                    
                    this.OnPropertyChanged( new System.ComponentModel.PropertyChangedEventArgs(  "MandantZufuehrungIHR" ) );
                }
            }
        }
        
        /// <summary>
        /// A label without paired ints, unlike the groups around it.
        /// </summary>
        public virtual string BezeichnungSteuerlicheAngaben
        {
            get
            {
                return _bezeichnungSteuerlicheAngaben;
            }
            set
            {
                if (_bezeichnungSteuerlicheAngaben != value)
                {
                    _bezeichnungSteuerlicheAngaben = value;
                    Changed = true;

                    
                    this.OnPropertyChanged( new System.ComponentModel.PropertyChangedEventArgs(  "BezeichnungSteuerlicheAngaben" ) );
                }
            }
        }
        
        /// <summary>
        /// Zinsertraege group; its Konto and Mandant follow with the same int pattern.
        /// </summary>
        public virtual string BezeichnungZinsertraege
        {
            get
            {
                return _bezeichnungZinsertraege;
            }
            set
            {
                if (_bezeichnungZinsertraege != value)
                {
                    _bezeichnungZinsertraege = value;
                    Changed = true;

                    
                    this.OnPropertyChanged( new System.ComponentModel.PropertyChangedEventArgs(  "BezeichnungZinsertraege" ) );
                }
            }
        }
        
        [DisplayFormat("0.")]        
        public virtual int KontoZinsertraege
        {
            get
            {
                return _kontoZinsertraege;
            }
            set
            {
                if (_kontoZinsertraege != value)
                {
                    _kontoZinsertraege = value;
                    Changed = true;

                    
                    this.OnPropertyChanged( new System.ComponentModel.PropertyChangedEventArgs(  "KontoZinsertraege" ) );
                }
            }
        }
        
        [DisplayFormat("0.")]        
        public virtual int MandantZinsertraege
        {
            get
            {
                return _mandantZinsertraege;
            }
            set
            {
                if (_mandantZinsertraege != value)
                {
                    _mandantZinsertraege = value;
                    Changed = true;

                    
                    this.OnPropertyChanged( new System.ComponentModel.PropertyChangedEventArgs(  "MandantZinsertraege" ) );
                }
            }
        }
        
        public virtual string BezeichnungKapitalertragsteuer
        {
            get
            {
                return _bezeichnungKapitalertragsteuer;
            }
            set
            {
                if (_bezeichnungKapitalertragsteuer != value)
                {
                    _bezeichnungKapitalertragsteuer = value;
                    Changed = true;

                    
                    this.OnPropertyChanged( new System.ComponentModel.PropertyChangedEventArgs(  "BezeichnungKapitalertragsteuer" ) );
                }
            }
        }
        
        [DisplayFormat("0.")]        
        public virtual int KontoKapitalertragsteuer
        {
            get
            {
                return _kontoKapitalertragsteuer;
            }
            set
            {
                // Each setter raises its event with a string literal. If a property is renamed,
                // this literal and the matching name in BaseObjectEquals must change with it, or
                // bindings and ignore filters stop matching.
                if (_kontoKapitalertragsteuer != value)
                {
                    _kontoKapitalertragsteuer = value;
                    Changed = true;

                    
                    this.OnPropertyChanged( new System.ComponentModel.PropertyChangedEventArgs(  "KontoKapitalertragsteuer" ) );
                }
            }
        }
        
        [DisplayFormat("0.")]        
        public virtual int MandantKapitalertragsteuer
        {
            get
            {
                return _mandantKapitalertragsteuer;
            }
            set
            {
                if (_mandantKapitalertragsteuer != value)
                {
                    _mandantKapitalertragsteuer = value;
                    Changed = true;

                    
                    this.OnPropertyChanged( new System.ComponentModel.PropertyChangedEventArgs(  "MandantKapitalertragsteuer" ) );
                }
            }
        }
        
        /// <summary>
        /// Soli group, same shape as the groups above.
        /// </summary>
        public virtual string BezeichnungSoli
        {
            get
            {
                return _bezeichnungSoli;
            }
            set
            {
                if (_bezeichnungSoli != value)
                {
                    _bezeichnungSoli = value;
                    Changed = true;

                    
                    this.OnPropertyChanged( new System.ComponentModel.PropertyChangedEventArgs(  "BezeichnungSoli" ) );
                }
            }
        }
        
        [DisplayFormat("0.")]        
        public virtual int KontoSoli
        {
            get
            {
                return _kontoSoli;
            }
            set
            {
                if (_kontoSoli != value)
                {
                    _kontoSoli = value;
                    Changed = true;

                    
                    this.OnPropertyChanged( new System.ComponentModel.PropertyChangedEventArgs(  "KontoSoli" ) );
                }
            }
        }
        
        [DisplayFormat("0.")]        
        public virtual int MandantSoli
        {
            get
            {
                return _mandantSoli;
            }
            set
            {
                if (_mandantSoli != value)
                {
                    _mandantSoli = value;
                    Changed = true;

                    
                    this.OnPropertyChanged( new System.ComponentModel.PropertyChangedEventArgs(  "MandantSoli" ) );
                }
            }
        }
        
        /// <summary>
        /// The IHRMaterial and IHRLohn groups below repeat the label, Konto and Mandant pattern.
        /// </summary>
        public virtual string BezeichnungIHRMaterial
        {
            get
            {
                return _bezeichnungIHRMaterial;
            }
            set
            {
                if (_bezeichnungIHRMaterial != value)
                {
                    _bezeichnungIHRMaterial = value;
                    Changed = true;

                    
                    this.OnPropertyChanged( new System.ComponentModel.PropertyChangedEventArgs(  "BezeichnungIHRMaterial" ) );
                }
            }
        }
        
        [DisplayFormat("0.")]        
        public virtual int KontoIHRMaterial
        {
            get
            {
                return _kontoIHRMaterial;
            }
            set
            {
                if (_kontoIHRMaterial != value)
                {
                    _kontoIHRMaterial = value;
                    Changed = true;

                    
                    this.OnPropertyChanged( new System.ComponentModel.PropertyChangedEventArgs(  "KontoIHRMaterial" ) );
                }
            }
        }
        
        [DisplayFormat("0.")]        
        public virtual int MandantIHRMaterial
        {
            get
            {
                return _mandantIHRMaterial;
            }
            set
            {
                if (_mandantIHRMaterial != value)
                {
                    _mandantIHRMaterial = value;
                    Changed = true;

                    
                    this.OnPropertyChanged( new System.ComponentModel.PropertyChangedEventArgs(  "MandantIHRMaterial" ) );
                }
            }
        }
        
        public virtual string BezeichnungIHRLohn
        {
            get
            {
                return _bezeichnungIHRLohn;
            }
            set
            {
                if (_bezeichnungIHRLohn != value)
                {
                    _bezeichnungIHRLohn = value;
                    Changed = true;

                    
                    this.OnPropertyChanged( new System.ComponentModel.PropertyChangedEventArgs(  "BezeichnungIHRLohn" ) );
                }
            }
        }
        
        [DisplayFormat("0.")]        
        public virtual int KontoIHRLohn
        {
            get
            {
                return _kontoIHRLohn;
            }
            set
            {
                if (_kontoIHRLohn != value)
                {
                    _kontoIHRLohn = value;
                    Changed = true;

                    
                    this.OnPropertyChanged( new System.ComponentModel.PropertyChangedEventArgs(  "KontoIHRLohn" ) );
                }
            }
        }
        
        [DisplayFormat("0.")]        
        public virtual int MandantIHRLohn
        {
            get
            {
                return _mandantIHRLohn;
            }
            set
            {
                if (_mandantIHRLohn != value)
                {
                    _mandantIHRLohn = value;
                    Changed = true;

                    
                    this.OnPropertyChanged( new System.ComponentModel.PropertyChangedEventArgs(  "MandantIHRLohn" ) );
                }
            }
        }
        
        /// <summary>
        /// Last full group; the two labels after it have no ints.
        /// </summary>
        public virtual string BezeichnungSonderkosten
        {
            get
            {
                return _bezeichnungSonderkosten;
            }
            set
            {
                if (_bezeichnungSonderkosten != value)
                {
                    _bezeichnungSonderkosten = value;
                    Changed = true;

                    
                    this.OnPropertyChanged( new System.ComponentModel.PropertyChangedEventArgs(  "BezeichnungSonderkosten" ) );
                }
            }
        }
        
        [DisplayFormat("0.")]        
        public virtual int KontoSonderkosten
        {
            get
            {
                return _kontoSonderkosten;
            }
            set
            {
                if (_kontoSonderkosten != value)
                {
                    _kontoSonderkosten = value;
                    Changed = true;

                    
                    this.OnPropertyChanged( new System.ComponentModel.PropertyChangedEventArgs(  "KontoSonderkosten" ) );
                }
            }
        }
        
        [DisplayFormat("0.")]        
        public virtual int MandantSonderkosten
        {
            get
            {
                return _mandantSonderkosten;
            }
            set
            {
                if (_mandantSonderkosten != value)
                {
                    _mandantSonderkosten = value;
                    Changed = true;

                    
                    this.OnPropertyChanged( new System.ComponentModel.PropertyChangedEventArgs(  "MandantSonderkosten" ) );
                }
            }
        }
        
        /// <summary>
        /// Stand-alone label compared like the others in BaseObjectEquals.
        /// </summary>
        public virtual string BezeichnungEndstand
        {
            get
            {
                return _bezeichnungEndstand;
            }
            set
            {
                if (_bezeichnungEndstand != value)
                {
                    _bezeichnungEndstand = value;
                    Changed = true;

                    
                    this.OnPropertyChanged( new System.ComponentModel.PropertyChangedEventArgs(  "BezeichnungEndstand" ) );
                }
            }
        }
        
        /// <summary>
        /// Last data property, and the innermost check in BaseObjectEquals.
        /// </summary>
        public virtual string BezeichnungSonderkostenVortrag
        {
            get
            {
                return _bezeichnungSonderkostenVortrag;
            }
            set
            {
                if (_bezeichnungSonderkostenVortrag != value)
                {
                    _bezeichnungSonderkostenVortrag = value;
                    Changed = true;

                    
                    this.OnPropertyChanged( new System.ComponentModel.PropertyChangedEventArgs(  "BezeichnungSonderkostenVortrag" ) );
                }
            }
        }

        #endregion



        #region Methods

        /// <summary>
        /// A plain flag. The only code here that writes it is the ObjektId setter, which clears it
        /// when the id moves away from the loaded Objekt. Neither the Objekt setter nor SetObjekt
        /// sets it.
        /// </summary>
        private bool _objektLoaded = false;
        /// <summary>
        /// Browsable(false) hides it from property grids. Its setter raises no event and does not
        /// touch Changed.
        /// </summary>
        [Browsable(false)]
        public bool ObjektLoaded
        {
            get { return _objektLoaded; }
            set { _objektLoaded = value; }
        }
        
        #region Foreign Key Loading



        /// <summary>
        /// Holds the id while no Objekt reference is present; the Objekt setter and SetObjekt keep
        /// it in step with the reference.
        /// </summary>
        private long _objektId;
        public virtual long ObjektId
        {
            // With a reference present, the id is read from it. A later change to that object's Id
            // therefore shows here even though _objektId still holds the older number.
            get { return Objekt == null ? _objektId : Objekt.Id; }
            set
            {
                // Do not rase any events in foreign key scenario if nothing has changed.
                if (_objektId == value)
                    return;
                
                // The early return above checks the field, not the getter, so a value that matches
                // the referenced object's Id but differs from a stale field still passes, raises
                // an event and sets Changed.
                _objektId = value;
                this.OnPropertyChanged("ObjektId");
                this.Changed = true;
                
                // Example: a loaded Objekt has Id 5 and ObjektId is set to 7. The setter stores 7
                // and raises the event. Objekt = null then calls back into this setter with 0,
                // which sets the field to 0 with its own event. Finally 7 is restored. End state:
                // Objekt null, ObjektId 7, loaded flag false.
                if (_objekt != null && _objekt.Id != value)
                {
                    Objekt = null; // For some references need this to produce correct PropertyChanged eventargs.
                    _objektLoaded = false;
                    
                    // Needed because the Objekt = null call just ran this setter with 0 and
                    // overwrote the field; without this line the requested id would be lost.
                    _objektId = value;
                    this.OnPropertyChanged("ObjektId");
                }
            }
        }
        
        /// <summary>
        /// Writes the reference and the id field directly. It never sets Changed, never raises
        /// ObjektId and leaves the loaded flag alone; the Objekt event fires only when
        /// raisePropertyChanged is true. Unlike the Objekt setter, it also stores an identical
        /// value.
        /// </summary>
        protected internal void SetObjekt(Objekt value, bool raisePropertyChanged)
        {
            _objekt = value;
            if (value == null) {
                _objektId = 0;
            } else {
                _objektId = value.Id;
            }
            if (raisePropertyChanged) {
                OnPropertyChanged("Objekt");
            }
        }
        
        #endregion



        /// <summary>
        /// Passes true for the flag and no filter, so every listed property must match.
        /// </summary>
        public static bool BaseObjectEquals(Instandhaltungsruecklage x, Instandhaltungsruecklage y)
        {
            return BaseObjectEquals(x, y, true);
        }

        public static bool BaseObjectEquals(Instandhaltungsruecklage x, Instandhaltungsruecklage y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
        {
            // Also covers both arguments being null, which counts as equal.
            if (ReferenceEquals(x, y))
                return true;



            // Exactly one argument is null, so the two are unequal.
            if (x == null || y == null)
                return false;



            // Each nested if passes when the filter ignores its name or the values match; the
            // first failure falls through to return false. ObjektId is compared rather than the
            // Objekt reference, so a loaded and an unloaded instance with the same id are equal.
            // Nothing inherited from BaseObject is checked. Example: with ignoreProperty n => n ==
            // "KontoSoli", records differing only in KontoSoli (1200 against 1300) return true.
            if ((ignoreProperty != null && ignoreProperty("ObjektId")) || x.ObjektId == y.ObjektId)
            if ((ignoreProperty != null && ignoreProperty("Bezeichnung")) || x.Bezeichnung == y.Bezeichnung)
            if ((ignoreProperty != null && ignoreProperty("Abrechnungsart")) || x.Abrechnungsart == y.Abrechnungsart)
            if ((ignoreProperty != null && ignoreProperty("Haeuser")) || x.Haeuser == y.Haeuser)
            if ((ignoreProperty != null && ignoreProperty("BezeichnungAnfang")) || x.BezeichnungAnfang == y.BezeichnungAnfang)
            if ((ignoreProperty != null && ignoreProperty("KontoAnfang")) || x.KontoAnfang == y.KontoAnfang)
            if ((ignoreProperty != null && ignoreProperty("MandantAnfang")) || x.MandantAnfang == y.MandantAnfang)
            if ((ignoreProperty != null && ignoreProperty("BezeichnungZufuehrungIHR")) || x.BezeichnungZufuehrungIHR == y.BezeichnungZufuehrungIHR)
            if ((ignoreProperty != null && ignoreProperty("KontoZufuehrungIHR")) || x.KontoZufuehrungIHR == y.KontoZufuehrungIHR)
            if ((ignoreProperty != null && ignoreProperty("MandantZufuehrungIHR")) || x.MandantZufuehrungIHR == y.MandantZufuehrungIHR)
            if ((ignoreProperty != null && ignoreProperty("BezeichnungSteuerlicheAngaben")) || x.BezeichnungSteuerlicheAngaben == y.BezeichnungSteuerlicheAngaben)
            if ((ignoreProperty != null && ignoreProperty("BezeichnungZinsertraege")) || x.BezeichnungZinsertraege == y.BezeichnungZinsertraege)
            if ((ignoreProperty != null && ignoreProperty("KontoZinsertraege")) || x.KontoZinsertraege == y.KontoZinsertraege)
            if ((ignoreProperty != null && ignoreProperty("MandantZinsertraege")) || x.MandantZinsertraege == y.MandantZinsertraege)
            if ((ignoreProperty != null && ignoreProperty("BezeichnungKapitalertragsteuer")) || x.BezeichnungKapitalertragsteuer == y.BezeichnungKapitalertragsteuer)
            if ((ignoreProperty != null && ignoreProperty("KontoKapitalertragsteuer")) || x.KontoKapitalertragsteuer == y.KontoKapitalertragsteuer)
            if ((ignoreProperty != null && ignoreProperty("MandantKapitalertragsteuer")) || x.MandantKapitalertragsteuer == y.MandantKapitalertragsteuer)
            if ((ignoreProperty != null && ignoreProperty("BezeichnungSoli")) || x.BezeichnungSoli == y.BezeichnungSoli)
            if ((ignoreProperty != null && ignoreProperty("KontoSoli")) || x.KontoSoli == y.KontoSoli)
            if ((ignoreProperty != null && ignoreProperty("MandantSoli")) || x.MandantSoli == y.MandantSoli)
            if ((ignoreProperty != null && ignoreProperty("BezeichnungIHRMaterial")) || x.BezeichnungIHRMaterial == y.BezeichnungIHRMaterial)
            if ((ignoreProperty != null && ignoreProperty("KontoIHRMaterial")) || x.KontoIHRMaterial == y.KontoIHRMaterial)
            if ((ignoreProperty != null && ignoreProperty("MandantIHRMaterial")) || x.MandantIHRMaterial == y.MandantIHRMaterial)
            if ((ignoreProperty != null && ignoreProperty("BezeichnungIHRLohn")) || x.BezeichnungIHRLohn == y.BezeichnungIHRLohn)
            if ((ignoreProperty != null && ignoreProperty("KontoIHRLohn")) || x.KontoIHRLohn == y.KontoIHRLohn)
            if ((ignoreProperty != null && ignoreProperty("MandantIHRLohn")) || x.MandantIHRLohn == y.MandantIHRLohn)
            if ((ignoreProperty != null && ignoreProperty("BezeichnungSonderkosten")) || x.BezeichnungSonderkosten == y.BezeichnungSonderkosten)
            if ((ignoreProperty != null && ignoreProperty("KontoSonderkosten")) || x.KontoSonderkosten == y.KontoSonderkosten)
            if ((ignoreProperty != null && ignoreProperty("MandantSonderkosten")) || x.MandantSonderkosten == y.MandantSonderkosten)
            if ((ignoreProperty != null && ignoreProperty("BezeichnungEndstand")) || x.BezeichnungEndstand == y.BezeichnungEndstand)
                if ((ignoreProperty != null && ignoreProperty("BezeichnungSonderkostenVortrag")) || x.BezeichnungSonderkostenVortrag == y.BezeichnungSonderkostenVortrag)

                    
                    return true;           
            

            // Reached as soon as any checked, non-ignored property differs; strings compare by
            // content, so null and empty differ here too.
            return false;

        }

        #endregion
    }
    #endregion
}
