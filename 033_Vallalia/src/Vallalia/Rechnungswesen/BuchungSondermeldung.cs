/*
 * Models one special report on a booking as a change-tracked entity. It has required links to
 * Mandant, Wirtschaftsjahr and Buchung, optional links to Personenkonto and Land, a report count,
 * invoice and tax amounts, and correction and invalid flags. Each link is kept as object and
 * numeric id: the object setter pushes the new Id through the Id setter, the Id setter drops an
 * object whose Id no longer matches, and the Set methods write both without marking a change.
 * Changing any public value sets Changed and raises PropertyChanged. BaseObjectEquals compares two
 * reports by values and ids.
 */
using System;
using System.ComponentModel;
using Vallalia.DataManipulation;
using ValueType = System.Int32;
using Vallalia.ComponentModel;
using Vallalia.Rechnungswesen;
using DrariRia;
namespace Vallalia.Rechnungswesen
{
    // Sondermeldungen nach Par13b UStG
    [Serializable]
    public class BuchungSondermeldung : BaseObject
    {
        /// <summary>
        /// A null object field here can sit beside a nonzero id in the fields below, for a link
        /// known only by its number.
        /// </summary>
        private   DrariRia.Mandant       _mandant;
        private   DrariRia.Wirtschaftsjahr  _wirtschaftsjahr;
        private   Personenkonto                _personenkonto;
        private   BuchungBilanzBase            _buchung;
        /// <summary>
        /// Stored as int; the ValueType alias makes the Gemeldet property the same System.Int32.
        /// </summary>
        private   int                          _gemeldet;
        /// <summary>
        /// decimal keeps the amounts free of binary rounding; the DisplayFormat on the properties
        /// shows two places.
        /// </summary>
        private   decimal                      _rechnungsbetrag;
        private   decimal                      _steuerbetrag;
        private   bool                         _korrektur;
        private   DrariRia.Land          _land;
        private   bool                         _ungueltig;

        /// <summary>
        /// Id and Loaded pairs for the five links; 0 stands for no link.
        /// </summary>
        private   bool  _mandantLoaded;
        private   long  _mandantId;
        private   bool  _wirtschaftsjahrLoaded;
        private   long  _wirtschaftsjahrId;
        private   bool  _personenkontoLoaded;
        private   long  _personenkontoId;
        private   bool  _buchungLoaded;
        private   long  _buchungId;
        private   bool  _landLoaded;
        private   long  _landId;


        /// <summary>
        /// Starts with all links empty, Gemeldet 0, both amounts 0 and both flags false.
        /// </summary>
        public BuchungSondermeldung()
        {
        }

        // Mandant
        [Required(true)]
        [OnReferredDeleted(DeleteReferrerAction.Cascade)]
        [System.ComponentModel.DefaultValue(null)]
        public virtual DrariRia.Mandant Mandant {

            get                         { return this._mandant; }

            set
            {
                // Compared by identity: another Mandant instance with the same Id still replaces
                // the held one and marks the report changed.
                if(!object.ReferenceEquals(this._mandant, value))
                {
                    this._mandant = value;
                    Changed = true;
                    // Example: a Mandant with Id 4 replaces one with Id 2. The field takes the new
                    // object first, so the MandantId setter stores 4 and finds the held Id
                    // matching; then Mandant is raised.
                    MandantId = value != null ? value.Id : 0;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Mandant"));
                }
            }
        }

        // Wirtschaftsjahr
        [Required(true)]
        [OnReferredDeleted(DeleteReferrerAction.Cascade)]
        [System.ComponentModel.DefaultValue(null)]
        public virtual DrariRia.Wirtschaftsjahr Wirtschaftsjahr {

            get                         { return this._wirtschaftsjahr; }

            set
            {
                if(!object.ReferenceEquals(this._wirtschaftsjahr, value))
                {
                    this._wirtschaftsjahr = value;
                    Changed = true;
                    WirtschaftsjahrId = value != null ? value.Id : 0;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Wirtschaftsjahr"));
                }
            }
        }

        // Kunde, Lieferant
        [OnReferredDeleted(DeleteReferrerAction.Cascade)]
        [System.ComponentModel.DefaultValue(null)]
        public virtual Personenkonto Personenkonto {

            get                         { return this._personenkonto; }

            set
            {
                if(!object.ReferenceEquals(this._personenkonto, value))
                {
                    this._personenkonto = value;
                    Changed = true;
                    // Personenkonto is optional; assigning null drives PersonenkontoId to 0 and
                    // raises it if it was nonzero.
                    PersonenkontoId = value != null ? value.Id : 0;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Personenkonto"));
                }
            }
        }

        // Buchung
        [Required(true)]
        [OnReferredDeleted(DeleteReferrerAction.Cascade)]
        [System.ComponentModel.DefaultValue(null)]
        public virtual BuchungBilanzBase Buchung {

            get                         { return this._buchung; }

            set
            {
                if(!object.ReferenceEquals(this._buchung, value))
                {
                    this._buchung = value;
                    Changed = true;
                    // Null clears the link: BuchungId falls to 0 and both events fire.
                    BuchungId = value != null ? value.Id : 0;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Buchung"));
                }
            }
        }

        // Anzahl der Meldungen
        [DisplayFormat("0.")]
        public virtual ValueType Gemeldet {

            get                         { return this._gemeldet; }

            set
            {
                // Any int is accepted, including negatives; only an equal value is ignored.
                if(this._gemeldet != value)
                {
                    this._gemeldet = value;
                    Changed = true;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Gemeldet"));
                }
            }
        }

        // Rechnungsbetrag
        [DisplayFormat("0.00")]
        public virtual decimal Rechnungsbetrag {

            get                         { return this._rechnungsbetrag; }

            set
            {
                // decimal equality ignores scale. With 10.0 stored, assigning 10.00 is treated as
                // no change, so the stored value keeps its one-place scale and no event fires.
                if(this._rechnungsbetrag != value)
                {
                    this._rechnungsbetrag = value;
                    Changed = true;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Rechnungsbetrag"));
                }
            }
        }

        // Steuerbetrag
        [DisplayFormat("0.00")]
        public virtual decimal Steuerbetrag {

            get                         { return this._steuerbetrag; }

            set
            {
                if(this._steuerbetrag != value)
                {
                    this._steuerbetrag = value;
                    Changed = true;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Steuerbetrag"));
                }
            }
        }

        // Korrektur-Meldung
        [System.ComponentModel.TypeConverter(typeof(JaNeinConverter))]
        public virtual bool Korrektur {

            get                         { return this._korrektur; }

            set
            {
                // Korrektur and Ungueltig are separate flags; setting one has no effect on the
                // other.
                if(this._korrektur != value)
                {
                    this._korrektur = value;
                    Changed = true;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Korrektur"));
                }
            }
        }

        // Lieferland
        [System.ComponentModel.DefaultValue(null)]
        public virtual DrariRia.Land Land {

            get                         { return this._land; }

            set
            {
                // Land has neither the Required nor the cascade attribute the other links carry;
                // null is a normal state with LandId 0.
                if(!object.ReferenceEquals(this._land, value))
                {
                    this._land = value;
                    Changed = true;
                    LandId = value != null ? value.Id : 0;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Land"));
                }
            }
        }

        // Ungültige Meldung
        [System.ComponentModel.TypeConverter(typeof(JaNeinConverter))]
        public virtual bool Ungueltig {

            get                         { return this._ungueltig; }

            set
            {
                if(this._ungueltig != value)
                {
                    this._ungueltig = value;
                    Changed = true;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Ungueltig"));
                }
            }
        }


        /// <summary>
        /// Hidden from property grids by Browsable(false). Within this class only the MandantId
        /// setter writes it, and only to false.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public bool MandantLoaded    { get { return this._mandantLoaded; } set { this._mandantLoaded = value; } }

        public virtual long             MandantId
        {
            get
            {
                // Prefers the held Mandant's own Id, so a Mandant whose Id changes after
                // assignment is reported with its new Id while _mandantId keeps the old one.
                DrariRia.Mandant __cachedObject = this.Mandant;
                if ((__cachedObject != null))
                {
                    return __cachedObject.Id;
                }
                else
                {
                    return _mandantId;
                }
            }
            set
            {
                // Returns when the stored number already equals the value, even if the held
                // Mandant's Id differs from it.
                if ((this._mandantId == value))
                {
                    return;
                }
                this._mandantId = value;
                this.OnPropertyChanged("MandantId");
                this.Changed = true;
                // Mismatch trace: held Mandant Id 2, value 6. The field becomes 6, and Mandant is
                // cleared through its setter, which re-enters here with 0. Then the field is set
                // back to 6 and MandantLoaded goes false.
                if (((this._mandant != null) 
                            && (this._mandant.Id != value)))
                {
                    // Goes through the property so the Mandant event fires; its side effect of
                    // zeroing the id is undone on the next lines.
                    this.Mandant = null;
                    this._mandantLoaded = false;
                    this._mandantId = value;
                    this.OnPropertyChanged("MandantId");
                }
            }
        }

        /// <summary>
        /// Raw assignment of object and id; Changed, MandantLoaded and the MandantId event are left
        /// alone.
        /// </summary>
        protected internal void SetMandant(DrariRia.Mandant value, bool raisePropertyChanged)
        {
            this._mandant = value;
            if ((value == null))
            {
                this._mandantId = 0;
            }
            else
            {
                this._mandantId = value.Id;
            }
            if (raisePropertyChanged)
            {
                this.OnPropertyChanged("Mandant");
            }
        }

        [System.ComponentModel.Browsable(false)]
        public bool WirtschaftsjahrLoaded    { get { return this._wirtschaftsjahrLoaded; } set { this._wirtschaftsjahrLoaded = value; } }

        /// <summary>
        /// Returns 0 when no Wirtschaftsjahr is held and the stored number is 0.
        /// </summary>
        public virtual long             WirtschaftsjahrId
        {
            get
            {
                DrariRia.Wirtschaftsjahr __cachedObject = this.Wirtschaftsjahr;
                if ((__cachedObject != null))
                {
                    return __cachedObject.Id;
                }
                else
                {
                    return _wirtschaftsjahrId;
                }
            }
            set
            {
                if ((this._wirtschaftsjahrId == value))
                {
                    return;
                }
                this._wirtschaftsjahrId = value;
                this.OnPropertyChanged("WirtschaftsjahrId");
                this.Changed = true;
                // Setting the number of the Wirtschaftsjahr already held only updates the field;
                // the object stays and WirtschaftsjahrLoaded is not touched.
                if (((this._wirtschaftsjahr != null) 
                            && (this._wirtschaftsjahr.Id != value)))
                {
                    this.Wirtschaftsjahr = null;
                    this._wirtschaftsjahrLoaded = false;
                    this._wirtschaftsjahrId = value;
                    this.OnPropertyChanged("WirtschaftsjahrId");
                }
            }
        }

        /// <summary>
        /// With raisePropertyChanged false, this changes the link silently: no event and no
        /// Changed.
        /// </summary>
        protected internal void SetWirtschaftsjahr(DrariRia.Wirtschaftsjahr value, bool raisePropertyChanged)
        {
            this._wirtschaftsjahr = value;
            if ((value == null))
            {
                this._wirtschaftsjahrId = 0;
            }
            else
            {
                this._wirtschaftsjahrId = value.Id;
            }
            if (raisePropertyChanged)
            {
                this.OnPropertyChanged("Wirtschaftsjahr");
            }
        }

        [System.ComponentModel.Browsable(false)]
        public bool PersonenkontoLoaded    { get { return this._personenkontoLoaded; } set { this._personenkontoLoaded = value; } }

        public virtual long              PersonenkontoId
        {
            get
            {
                Personenkonto __cachedObject = this.Personenkonto;
                if ((__cachedObject != null))
                {
                    return __cachedObject.Id;
                }
                else
                {
                    return _personenkontoId;
                }
            }
            set
            {
                if ((this._personenkontoId == value))
                {
                    return;
                }
                this._personenkontoId = value;
                this.OnPropertyChanged("PersonenkontoId");
                this.Changed = true;
                // A mismatch raises PropertyChanged in this order: PersonenkontoId for the new
                // number, PersonenkontoId for 0, Personenkonto, then PersonenkontoId for the new
                // number again.
                if (((this._personenkonto != null) 
                            && (this._personenkonto.Id != value)))
                {
                    this.Personenkonto = null;
                    this._personenkontoLoaded = false;
                    this._personenkontoId = value;
                    this.OnPropertyChanged("PersonenkontoId");
                }
            }
        }

        /// <summary>
        /// Does not compare with the held object, so passing the same Personenkonto again still
        /// rewrites the id from its current Id.
        /// </summary>
        protected internal void SetPersonenkonto(Personenkonto value, bool raisePropertyChanged)
        {
            this._personenkonto = value;
            if ((value == null))
            {
                this._personenkontoId = 0;
            }
            else
            {
                this._personenkontoId = value.Id;
            }
            if (raisePropertyChanged)
            {
                this.OnPropertyChanged("Personenkonto");
            }
        }

        [System.ComponentModel.Browsable(false)]
        public bool BuchungLoaded    { get { return this._buchungLoaded; } set { this._buchungLoaded = value; } }

        /// <summary>
        /// Id of the Buchung link. Because the getter reads the object first, the equality check
        /// below sees the live Id.
        /// </summary>
        public virtual long              BuchungId
        {
            get
            {
                BuchungBilanzBase __cachedObject = this.Buchung;
                if ((__cachedObject != null))
                {
                    return __cachedObject.Id;
                }
                else
                {
                    return _buchungId;
                }
            }
            set
            {
                if ((this._buchungId == value))
                {
                    return;
                }
                this._buchungId = value;
                this.OnPropertyChanged("BuchungId");
                this.Changed = true;
                if (((this._buchung != null) 
                            && (this._buchung.Id != value)))
                {
                    this.Buchung = null;
                    this._buchungLoaded = false;
                    this._buchungId = value;
                    this.OnPropertyChanged("BuchungId");
                }
            }
        }

        protected internal void SetBuchung(BuchungBilanzBase value, bool raisePropertyChanged)
        {
            this._buchung = value;
            if ((value == null))
            {
                this._buchungId = 0;
            }
            else
            {
                this._buchungId = value.Id;
            }
            if (raisePropertyChanged)
            {
                this.OnPropertyChanged("Buchung");
            }
        }

        [System.ComponentModel.Browsable(false)]
        public bool LandLoaded    { get { return this._landLoaded; } set { this._landLoaded = value; } }

        /// <summary>
        /// LandId can name a Land that is not held; the Land property stays null until an object is
        /// assigned or SetLand is called.
        /// </summary>
        public virtual long              LandId
        {
            get
            {
                DrariRia.Land __cachedObject = this.Land;
                if ((__cachedObject != null))
                {
                    return __cachedObject.Id;
                }
                else
                {
                    return _landId;
                }
            }
            set
            {
                if ((this._landId == value))
                {
                    return;
                }
                this._landId = value;
                this.OnPropertyChanged("LandId");
                this.Changed = true;
                if (((this._land != null) 
                            && (this._land.Id != value)))
                {
                    this.Land = null;
                    this._landLoaded = false;
                    this._landId = value;
                    this.OnPropertyChanged("LandId");
                }
            }
        }

        /// <summary>
        /// Null writes id 0 and leaves LandLoaded unchanged.
        /// </summary>
        protected internal void SetLand(DrariRia.Land value, bool raisePropertyChanged)
        {
            this._land = value;
            if ((value == null))
            {
                this._landId = 0;
            }
            else
            {
                this._landId = value.Id;
            }
            if (raisePropertyChanged)
            {
                this.OnPropertyChanged("Land");
            }
        }



        /// <summary>
        /// Compares every property, since no predicate is passed.
        /// </summary>
        public static bool BaseObjectEquals(BuchungSondermeldung x, BuchungSondermeldung y)
        {
            return BaseObjectEquals(x, y, true, null);
        }

        /// <summary>
        /// Checks the ten listed properties in order and stops at the first difference.
        /// ignoreProperty gets names such as MandantId or Gemeldet, and returning true skips that
        /// one.
        /// </summary>
        public static bool BaseObjectEquals(BuchungSondermeldung x, BuchungSondermeldung y, bool treatNullAndEmptyArrayAsEqual, System.Predicate<string> ignoreProperty = null)
        {
            if (object.ReferenceEquals(x, y))
            {
                return true;
            }
            if ((object.ReferenceEquals(x, null) 
                        || object.ReferenceEquals(y, null)))
            {
                return false;
            }
            // Links compare by number through the Id getters, so a report with the Mandant loaded
            // equals one that has only MandantId when both give the same number.
            if ((((ignoreProperty != null) 
                        && ignoreProperty("MandantId")) 
                        || (x.MandantId == y.MandantId)))
            {
                if ((((ignoreProperty != null) 
                            && ignoreProperty("WirtschaftsjahrId")) 
                            || (x.WirtschaftsjahrId == y.WirtschaftsjahrId)))
                {
                    if ((((ignoreProperty != null) 
                                && ignoreProperty("PersonenkontoId")) 
                                || (x.PersonenkontoId == y.PersonenkontoId)))
                    {
                        if ((((ignoreProperty != null) 
                                    && ignoreProperty("BuchungId")) 
                                    || (x.BuchungId == y.BuchungId)))
                        {
                            if ((((ignoreProperty != null) 
                                        && ignoreProperty("Gemeldet")) 
                                        || (x.Gemeldet == y.Gemeldet)))
                            {
                                // Amounts compare by decimal value, so 5.0 and 5.00 are equal.
                                if ((((ignoreProperty != null) 
                                            && ignoreProperty("Rechnungsbetrag")) 
                                            || (x.Rechnungsbetrag == y.Rechnungsbetrag)))
                                {
                                    if ((((ignoreProperty != null) 
                                                && ignoreProperty("Steuerbetrag")) 
                                                || (x.Steuerbetrag == y.Steuerbetrag)))
                                    {
                                        if ((((ignoreProperty != null) 
                                                    && ignoreProperty("Korrektur")) 
                                                    || (x.Korrektur == y.Korrektur)))
                                        {
                                            // Land is compared by LandId; two reports with no Land
                                            // both read 0 and match.
                                            if ((((ignoreProperty != null) 
                                                        && ignoreProperty("LandId")) 
                                                        || (x.LandId == y.LandId)))
                                            {
                                                if ((((ignoreProperty != null) 
                                                            && ignoreProperty("Ungueltig")) 
                                                            || (x.Ungueltig == y.Ungueltig)))
                                                {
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
            // Any failed check ends here; the Changed state and the Loaded flags are not compared.
            return false;
        }

    }
}
