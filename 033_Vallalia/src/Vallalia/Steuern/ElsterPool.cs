/*
 * Holds one pool entry as a persistent business object with nineteen editable values, five of
 * which are references to other objects. Each reference is mirrored by a numeric Id and a Loaded
 * flag. Every primary setter ignores an unchanged value; otherwise it stores the value, sets the
 * inherited Changed flag and raises PropertyChanged with the property's name. A reference setter
 * pushes the new object's Id (0 for null) into the matching Id property. An Id setter that
 * disagrees with the loaded object drops that object, so the bare Id stands alone. The Set methods
 * fill a reference without marking Changed, and BaseObjectEquals compares two instances value by
 * value, with references compared by Id.
 */
namespace Vallalia.Steuern
{
    /// <summary>Persistent object class of business object base library.</summary>
    [System.Serializable]
    public class ElsterPool: Vallalia.BaseObject
    {
        #region Fields

        /// <summary>
        /// Loaded reference objects; each may be null while the matching Id field further down
        /// still names a target.
        /// </summary>
        private global::DrariRia.Mandant _mandant;
        private global::DrariRia.SbBase _sachbearbeiter;
        private string _mandantName;
        private global::Vallalia.PoolMeldungArt _meldeArt;
        private short _uebermittlungsNummer;
        private string _meldeZeitraum;
        /// <summary>
        /// DateTime fields hold DateTime.MinValue until they are first assigned.
        /// </summary>
        private System.DateTime _faelligkeit;
        private short _korrektur;
        private decimal _meldeSaldo;
        private short _jahr;
        private short _monatQuartal;
        private System.DateTime _sperreBis;
        private global::DrariRia.SbBase _sperreSb;
        private string _bemerkung;
        private global::DrariRia.SbBase _bemerkungSb;
        private System.DateTime _datumGeloescht;
        private bool _hidden;
        private string _hidingSbName;
        private global::DrariRia.Bundesland _bundesland;
        /// <summary>
        /// Each Loaded flag and Id field below belongs to one reference field above; an Id is 0
        /// while no object or Id has been assigned.
        /// </summary>
        private bool _mandantLoaded;
        private long _mandantId;
        private bool _sachbearbeiterLoaded;
        private long _sachbearbeiterId;
        private bool _sperreSbLoaded;
        private long _sperreSbId;
        private bool _bemerkungSbLoaded;
        private long _bemerkungSbId;
        private bool _bundeslandLoaded;
        private long _bundeslandId;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Leaves every field at its default: references null, Ids 0, strings null, numbers 0 and
        /// dates DateTime.MinValue.
        /// </summary>
        public ElsterPool()
         : base()
        {
        }

        #endregion Constructors

        #region Properties

        #region Primärattribute

        ///<summary>Property für das objekt Mandant</summary>
        [System.ComponentModel.DefaultValue(null)]
        [Vallalia.ComponentModel.OnReferredDeletedAttribute(Vallalia.ComponentModel.DeleteReferrerAction.Cascade)]
        [Vallalia.ComponentModel.RequiredAttribute(true)]
        public virtual DrariRia.Mandant Mandant
        {
            get
            {
                return _mandant;
            }
            set
            {

                // Both sides are cast to object, so the test is pure reference identity: a
                // different instance counts as a change even if its type would call it equal, and
                // reassigning the same instance does nothing.
                if ((object) _mandant != (object) value)
                {
                    // The field must be assigned before MandantId. The Id setter clears the
                    // reference when the held object's Id differs from the new Id, so updating the
                    // Id first would compare against the old object.
                    _mandant = value;
                    this.Changed = true;

                    // Null maps to Id 0. For an object with Id 5, MandantId becomes 5, and the Id
                    // setter raises its own "MandantId" event before the "Mandant" event below.
                    this.MandantId = value == null ? 0 : value.Id;
                    this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Mandant"));
                }
            }
        }


        ///<summary>Property für das objekt Sachbearbeiter</summary>
        [System.ComponentModel.DefaultValue(null)]
        [Vallalia.ComponentModel.RequiredAttribute(true)]
        public virtual DrariRia.SbBase Sachbearbeiter
        {
            get
            {
                return _sachbearbeiter;
            }
            set
            {

                // Same identity test and order as Mandant: store the object first, then sync
                // SachbearbeiterId, then raise the event.
                if ((object) _sachbearbeiter != (object) value)
                {
                    _sachbearbeiter = value;
                    this.Changed = true;

                    this.SachbearbeiterId = value == null ? 0 : value.Id;
                    this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Sachbearbeiter"));
                }
            }
        }


        ///<summary>Property für das Attribut MandantName</summary>
        [Vallalia.ComponentModel.RequiredAttribute(true)]
        public virtual string MandantName
        {
            get
            {
                return _mandantName;
            }
            set
            {
                // String inequality compares values, so an equal string in a new instance is not a
                // change, but switching between null and "" is.
                if (_mandantName != value)
                {
                    _mandantName = value;
                    this.Changed = true;

                    this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("MandantName"));
                }
            }
        }


        ///<summary>Property für das Attribut MeldeArt</summary>
        [Vallalia.ComponentModel.RequiredAttribute(true)]
        public virtual global::Vallalia.PoolMeldungArt MeldeArt
        {
            get
            {
                return _meldeArt;
            }
            set
            {
                // Enum values compare by their underlying number.
                if (_meldeArt != value)
                {
                    _meldeArt = value;
                    this.Changed = true;

                    this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("MeldeArt"));
                }
            }
        }


        ///<summary>Property für das Attribut UebermittlungsNummer</summary>
        [Vallalia.ComponentModel.DisplayFormatAttribute("0.")]
        [Vallalia.ComponentModel.RequiredAttribute(true)]
        public virtual short UebermittlungsNummer
        {
            get
            {
                return _uebermittlungsNummer;
            }
            set
            {
                if (_uebermittlungsNummer != value)
                {
                    _uebermittlungsNummer = value;
                    this.Changed = true;

                    this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("UebermittlungsNummer"));
                }
            }
        }


        ///<summary>Property für das Attribut MeldeZeitraum</summary>
        [Vallalia.ComponentModel.RequiredAttribute(true)]
        public virtual string MeldeZeitraum
        {
            get
            {
                return _meldeZeitraum;
            }
            set
            {
                if (_meldeZeitraum != value)
                {
                    _meldeZeitraum = value;
                    this.Changed = true;

                    this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("MeldeZeitraum"));
                }
            }
        }


        ///<summary>Property für das Attribut Faelligkeit</summary>
        [System.ComponentModel.TypeConverter(typeof(Vallalia.ComponentModel.DateConverter))]
        [Vallalia.ComponentModel.DisplayFormatAttribute("dd.MM.yyyy")]
        [Vallalia.ComponentModel.RequiredAttribute(true)]
        public virtual System.DateTime Faelligkeit
        {
            get
            {
                return _faelligkeit;
            }
            set
            {
                // DateTime inequality compares ticks only, so a value that differs only in Kind is
                // treated as unchanged and is not stored.
                if (_faelligkeit != value)
                {
                    _faelligkeit = value;
                    this.Changed = true;

                    this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Faelligkeit"));
                }
            }
        }


        ///<summary>Property für das Attribut Korrektur</summary>
        [Vallalia.ComponentModel.DisplayFormatAttribute("0.")]
        [Vallalia.ComponentModel.RequiredAttribute(true)]
        public virtual short Korrektur
        {
            get
            {
                return _korrektur;
            }
            set
            {
                if (_korrektur != value)
                {
                    _korrektur = value;
                    this.Changed = true;

                    this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Korrektur"));
                }
            }
        }


        ///<summary>Property für das Attribut MeldeSaldo</summary>
        [Vallalia.ComponentModel.DisplayFormatAttribute("N0")]
        [Vallalia.ComponentModel.RequiredAttribute(true)]
        public virtual decimal MeldeSaldo
        {
            get
            {
                return _meldeSaldo;
            }
            set
            {
                // Decimal comparison is numeric, so 1.0m and 1.00m are equal; assigning a value
                // that differs only in scale keeps the old stored value.
                if (_meldeSaldo != value)
                {
                    _meldeSaldo = value;
                    this.Changed = true;

                    this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("MeldeSaldo"));
                }
            }
        }


        ///<summary>Property für das Attribut Jahr</summary>
        [Vallalia.ComponentModel.DisplayFormatAttribute("0.")]
        public virtual short Jahr
        {
            get
            {
                return _jahr;
            }
            set
            {
                // Jahr carries no Required attribute and stays 0 until it is set.
                if (_jahr != value)
                {
                    _jahr = value;
                    this.Changed = true;

                    this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Jahr"));
                }
            }
        }


        ///<summary>Property für das Attribut MonatQuartal</summary>
        [Vallalia.ComponentModel.DisplayFormatAttribute("0.")]
        public virtual short MonatQuartal
        {
            get
            {
                return _monatQuartal;
            }
            set
            {
                if (_monatQuartal != value)
                {
                    _monatQuartal = value;
                    this.Changed = true;

                    this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("MonatQuartal"));
                }
            }
        }


        ///<summary>Property für das Attribut SperreBis</summary>
        public virtual System.DateTime SperreBis
        {
            get
            {
                return _sperreBis;
            }
            set
            {
                // Same tick-based comparison as Faelligkeit; DateTime.MinValue is the unset value.
                if (_sperreBis != value)
                {
                    _sperreBis = value;
                    this.Changed = true;

                    this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("SperreBis"));
                }
            }
        }


        ///<summary>Property für das objekt SperreSb</summary>
        [System.ComponentModel.DefaultValue(null)]
        [Vallalia.ComponentModel.OnReferredDeletedAttribute(Vallalia.ComponentModel.DeleteReferrerAction.SetNull)]
        public virtual DrariRia.SbBase SperreSb
        {
            get
            {
                return _sperreSb;
            }
            set
            {

                // Same pattern as Mandant: identity test, store the object, sync SperreSbId (0 for
                // null), then raise the event.
                if ((object) _sperreSb != (object) value)
                {
                    _sperreSb = value;
                    this.Changed = true;

                    this.SperreSbId = value == null ? 0 : value.Id;
                    this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("SperreSb"));
                }
            }
        }


        ///<summary>Property für das Attribut Bemerkung</summary>
        public virtual string Bemerkung
        {
            get
            {
                return _bemerkung;
            }
            set
            {
                // Null and "" count as different values, so switching between them marks the
                // object Changed.
                if (_bemerkung != value)
                {
                    _bemerkung = value;
                    this.Changed = true;

                    this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Bemerkung"));
                }
            }
        }


        ///<summary>Property für das objekt BemerkungSb</summary>
        [System.ComponentModel.DefaultValue(null)]
        [Vallalia.ComponentModel.OnReferredDeletedAttribute(Vallalia.ComponentModel.DeleteReferrerAction.SetNull)]
        public virtual DrariRia.SbBase BemerkungSb
        {
            get
            {
                return _bemerkungSb;
            }
            set
            {

                // Same pattern as Mandant: identity test, store the object, sync BemerkungSbId,
                // then raise the event.
                if ((object) _bemerkungSb != (object) value)
                {
                    _bemerkungSb = value;
                    this.Changed = true;

                    this.BemerkungSbId = value == null ? 0 : value.Id;
                    this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("BemerkungSb"));
                }
            }
        }


        ///<summary>Property für das Attribut DatumGeloescht</summary>
        public virtual System.DateTime DatumGeloescht
        {
            get
            {
                return _datumGeloescht;
            }
            set
            {
                if (_datumGeloescht != value)
                {
                    _datumGeloescht = value;
                    this.Changed = true;

                    this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("DatumGeloescht"));
                }
            }
        }


        ///<summary>Property für das Attribut Hidden</summary>
        [System.ComponentModel.TypeConverter(typeof(Vallalia.ComponentModel.JaNeinConverter))]
        public virtual bool Hidden
        {
            get
            {
                return _hidden;
            }
            set
            {
                // The event is raised only when the flag actually flips.
                if (_hidden != value)
                {
                    _hidden = value;
                    this.Changed = true;

                    this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Hidden"));
                }
            }
        }


        ///<summary>Property für das Attribut HidingSbName</summary>
        public virtual string HidingSbName
        {
            get
            {
                return _hidingSbName;
            }
            set
            {
                // Plain string with no link to any SbBase reference; value comparison as for
                // MandantName.
                if (_hidingSbName != value)
                {
                    _hidingSbName = value;
                    this.Changed = true;

                    this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("HidingSbName"));
                }
            }
        }


        ///<summary>Property für das objekt Bundesland</summary>
        [System.ComponentModel.DefaultValue(null)]
        [Vallalia.ComponentModel.RequiredAttribute(true)]
        public virtual DrariRia.Bundesland Bundesland
        {
            get
            {
                return _bundesland;
            }
            set
            {

                // Same pattern as Mandant: identity test, store the object, sync BundeslandId,
                // then raise the event.
                if ((object) _bundesland != (object) value)
                {
                    _bundesland = value;
                    this.Changed = true;

                    this.BundeslandId = value == null ? 0 : value.Id;
                    this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Bundesland"));
                }
            }
        }


        #endregion Primärattribute

        #region Sekundärattribute

       	/// <summary>
       	/// Plain flag with no change test, no event and no effect on Changed. Browsable(false)
       	/// hides it from property browsing. In this class only the MandantId setter writes it,
       	/// always to false; SetMandant leaves it alone.
       	/// </summary>
       	[System.ComponentModel.Browsable(false)]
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


        /// <summary>Sekundärattribut für das Primärattribut mandant.</summary>
        public virtual long MandantId
        {
            get
            {
                // A loaded object's Id wins over the stored field, so the result follows the
                // object even if _mandantId is stale.
                if (Mandant != null)
                    return Mandant.Id;
                return _mandantId;
            }
            set
            {
                // The test uses the stored field, not the getter, so writing the loaded object's
                // current Id can still pass when the field differs.
                if (_mandantId == value)
                    return;



                _mandantId = value;
                // Handlers run before Changed is set to true.
                OnPropertyChanged("MandantId");
                this.Changed = true;



                // Worked example with a loaded object of Id 5 and MandantId = 7: the field becomes
                // 7, then this branch sees 5 != 7 and detaches the object. Writing 5 leaves the
                // object in place.
                if (_mandant != null && _mandant.Id != value)
                {



                    // Goes through the public setter. That sets Changed, raises "Mandant" and
                    // re-enters MandantId with 0, which overwrites _mandantId with 0 and raises
                    // another "MandantId" event.
                    Mandant = null;
                    MandantLoaded = false;
                    // Puts back the Id that the nested call reset to 0. The end state is Mandant
                    // null, MandantId 7 and MandantLoaded false.
                    _mandantId = value;

                    // Raised again because listeners last saw the value 0 from the nested call.
                    OnPropertyChanged("MandantId");
                }
            }
        }



        /// <summary>
        /// Sets the reference and its Id field directly: no equality test, no Changed flag, no
        /// MandantId event, and MandantLoaded is left untouched. "Mandant" is raised only when
        /// raisePropertyChanged is true. Null gives Id 0.
        /// </summary>
        protected internal void SetMandant(DrariRia.Mandant value, bool raisePropertyChanged)
        {
            _mandant = value;

            if (value == null)
                _mandantId = 0;
            else _mandantId = value.Id;

            if (raisePropertyChanged)
                OnPropertyChanged("Mandant");
        }


       	/// <summary>
       	/// Plain flag like MandantLoaded; only the SachbearbeiterId setter writes it here, always
       	/// to false.
       	/// </summary>
       	[System.ComponentModel.Browsable(false)]
        public bool SachbearbeiterLoaded
        {
            get
            {
                return _sachbearbeiterLoaded;
            }
            set
            {
                _sachbearbeiterLoaded = value;
            }
        }


        /// <summary>Sekundärattribut für das Primärattribut sachbearbeiter.</summary>
        public virtual long SachbearbeiterId
        {
            get
            {
                // A loaded object's Id wins over the stored field.
                if (Sachbearbeiter != null)
                    return Sachbearbeiter.Id;
                return _sachbearbeiterId;
            }
            set
            {
                // Same sequence as MandantId. When a loaded object's Id differs from the new
                // value, the object is detached through the public setter, which resets the field
                // to 0, and the new Id is then restored.
                if (_sachbearbeiterId == value)
                    return;



                _sachbearbeiterId = value;
                OnPropertyChanged("SachbearbeiterId");
                this.Changed = true;



                if (_sachbearbeiter != null && _sachbearbeiter.Id != value)
                {



                    Sachbearbeiter = null;
                    SachbearbeiterLoaded = false;
                    _sachbearbeiterId = value;

                    OnPropertyChanged("SachbearbeiterId");
                }
            }
        }



        /// <summary>
        /// Direct assignment like SetMandant: Changed is not touched and "Sachbearbeiter" is raised
        /// only on request.
        /// </summary>
        protected internal void SetSachbearbeiter(DrariRia.SbBase value, bool raisePropertyChanged)
        {
            _sachbearbeiter = value;

            if (value == null)
                _sachbearbeiterId = 0;
            else _sachbearbeiterId = value.Id;

            if (raisePropertyChanged)
                OnPropertyChanged("Sachbearbeiter");
        }


       	/// <summary>
       	/// Plain flag like MandantLoaded; only the SperreSbId setter writes it here, always to
       	/// false.
       	/// </summary>
       	[System.ComponentModel.Browsable(false)]
        public bool SperreSbLoaded
        {
            get
            {
                return _sperreSbLoaded;
            }
            set
            {
                _sperreSbLoaded = value;
            }
        }


        /// <summary>Sekundärattribut für das Primärattribut sperreSb.</summary>
        public virtual long SperreSbId
        {
            get
            {
                if (SperreSb != null)
                    return SperreSb.Id;
                return _sperreSbId;
            }
            set
            {
                // Same sequence as MandantId: store, raise, mark Changed, and detach a loaded
                // object whose Id differs, then restore the Id.
                if (_sperreSbId == value)
                    return;



                _sperreSbId = value;
                OnPropertyChanged("SperreSbId");
                this.Changed = true;



                if (_sperreSb != null && _sperreSb.Id != value)
                {



                    SperreSb = null;
                    SperreSbLoaded = false;
                    _sperreSbId = value;

                    OnPropertyChanged("SperreSbId");
                }
            }
        }



        /// <summary>
        /// Direct assignment without Changed; null gives Id 0.
        /// </summary>
        protected internal void SetSperreSb(DrariRia.SbBase value, bool raisePropertyChanged)
        {
            _sperreSb = value;

            if (value == null)
                _sperreSbId = 0;
            else _sperreSbId = value.Id;

            if (raisePropertyChanged)
                OnPropertyChanged("SperreSb");
        }


       	/// <summary>
       	/// Plain flag like MandantLoaded; only the BemerkungSbId setter writes it here, always to
       	/// false.
       	/// </summary>
       	[System.ComponentModel.Browsable(false)]
        public bool BemerkungSbLoaded
        {
            get
            {
                return _bemerkungSbLoaded;
            }
            set
            {
                _bemerkungSbLoaded = value;
            }
        }


        /// <summary>Sekundärattribut für das Primärattribut bemerkungSb.</summary>
        public virtual long BemerkungSbId
        {
            get
            {
                if (BemerkungSb != null)
                    return BemerkungSb.Id;
                return _bemerkungSbId;
            }
            set
            {
                // Same sequence as MandantId, including the detach-and-restore step when a loaded
                // object's Id differs from the new value.
                if (_bemerkungSbId == value)
                    return;



                _bemerkungSbId = value;
                OnPropertyChanged("BemerkungSbId");
                this.Changed = true;



                if (_bemerkungSb != null && _bemerkungSb.Id != value)
                {



                    BemerkungSb = null;
                    BemerkungSbLoaded = false;
                    _bemerkungSbId = value;

                    OnPropertyChanged("BemerkungSbId");
                }
            }
        }



        /// <summary>
        /// Direct assignment without Changed; null gives Id 0.
        /// </summary>
        protected internal void SetBemerkungSb(DrariRia.SbBase value, bool raisePropertyChanged)
        {
            _bemerkungSb = value;

            if (value == null)
                _bemerkungSbId = 0;
            else _bemerkungSbId = value.Id;

            if (raisePropertyChanged)
                OnPropertyChanged("BemerkungSb");
        }


       	/// <summary>
       	/// Plain flag like MandantLoaded; only the BundeslandId setter writes it here, always to
       	/// false.
       	/// </summary>
       	[System.ComponentModel.Browsable(false)]
        public bool BundeslandLoaded
        {
            get
            {
                return _bundeslandLoaded;
            }
            set
            {
                _bundeslandLoaded = value;
            }
        }


        /// <summary>Sekundärattribut für das Primärattribut bundesland.</summary>
        public virtual long BundeslandId
        {
            get
            {
                if (Bundesland != null)
                    return Bundesland.Id;
                return _bundeslandId;
            }
            set
            {
                // Same sequence as MandantId, including the detach-and-restore step when a loaded
                // object's Id differs from the new value.
                if (_bundeslandId == value)
                    return;



                _bundeslandId = value;
                OnPropertyChanged("BundeslandId");
                this.Changed = true;



                if (_bundesland != null && _bundesland.Id != value)
                {



                    Bundesland = null;
                    BundeslandLoaded = false;
                    _bundeslandId = value;

                    OnPropertyChanged("BundeslandId");
                }
            }
        }



        /// <summary>
        /// Direct assignment without Changed; "Bundesland" is raised only on request.
        /// </summary>
        protected internal void SetBundesland(DrariRia.Bundesland value, bool raisePropertyChanged)
        {
            _bundesland = value;

            if (value == null)
                _bundeslandId = 0;
            else _bundeslandId = value.Id;

            if (raisePropertyChanged)
                OnPropertyChanged("Bundesland");
        }


        #endregion Sekundärattribute

        #endregion Properties

        #region Methods

        #region equals spezifische Methode

        /// <summary>
        /// Passes no predicate, so every property listed in the full overload is compared.
        /// </summary>
        public static bool BaseObjectEquals(ElsterPool x, ElsterPool y)
        {
            return BaseObjectEquals(x, y, true, (System.Predicate<string>) null);
        }

        public static bool BaseObjectEquals(ElsterPool x, ElsterPool y, bool treatNullAndEmptyArrayAsEqual,
            System.Predicate<string> ignoreProperty = null)
        {
            // The same instance, or two null arguments, counts as equal.
            if ((object) x == (object) y)
                return true;
            // Exactly one null argument means unequal.
            if ((object) x == null || (object) y == null)
                return false;

            // A predicate that returns true for a property name skips that property. References
            // are compared through their Id getters, so a loaded object with Id 5 equals a bare Id
            // of 5. The Loaded flags are not compared, and the first mismatch returns false.
            if ((ignoreProperty == null || !ignoreProperty("MandantId")) && x.MandantId != y.MandantId)
                return false;
            if ((ignoreProperty == null || !ignoreProperty("SachbearbeiterId")) && x.SachbearbeiterId != y.SachbearbeiterId)
                return false;
            // Null and "" are unequal here.
            if ((ignoreProperty == null || !ignoreProperty("MandantName")) && x.MandantName != y.MandantName)
                return false;
            if ((ignoreProperty == null || !ignoreProperty("MeldeArt")) && x.MeldeArt != y.MeldeArt)
                return false;
            if ((ignoreProperty == null || !ignoreProperty("UebermittlungsNummer")) && x.UebermittlungsNummer != y.UebermittlungsNummer)
                return false;
            if ((ignoreProperty == null || !ignoreProperty("MeldeZeitraum")) && x.MeldeZeitraum != y.MeldeZeitraum)
                return false;
            // Tick comparison, so two values that differ only in Kind count as equal.
            if ((ignoreProperty == null || !ignoreProperty("Faelligkeit")) && x.Faelligkeit != y.Faelligkeit)
                return false;
            if ((ignoreProperty == null || !ignoreProperty("Korrektur")) && x.Korrektur != y.Korrektur)
                return false;
            // Numeric comparison, so 1.0m equals 1.00m.
            if ((ignoreProperty == null || !ignoreProperty("MeldeSaldo")) && x.MeldeSaldo != y.MeldeSaldo)
                return false;
            if ((ignoreProperty == null || !ignoreProperty("Jahr")) && x.Jahr != y.Jahr)
                return false;
            if ((ignoreProperty == null || !ignoreProperty("MonatQuartal")) && x.MonatQuartal != y.MonatQuartal)
                return false;
            if ((ignoreProperty == null || !ignoreProperty("SperreBis")) && x.SperreBis != y.SperreBis)
                return false;
            if ((ignoreProperty == null || !ignoreProperty("SperreSbId")) && x.SperreSbId != y.SperreSbId)
                return false;
            if ((ignoreProperty == null || !ignoreProperty("Bemerkung")) && x.Bemerkung != y.Bemerkung)
                return false;
            if ((ignoreProperty == null || !ignoreProperty("BemerkungSbId")) && x.BemerkungSbId != y.BemerkungSbId)
                return false;
            if ((ignoreProperty == null || !ignoreProperty("DatumGeloescht")) && x.DatumGeloescht != y.DatumGeloescht)
                return false;
            if ((ignoreProperty == null || !ignoreProperty("Hidden")) && x.Hidden != y.Hidden)
                return false;
            if ((ignoreProperty == null || !ignoreProperty("HidingSbName")) && x.HidingSbName != y.HidingSbName)
                return false;
            if ((ignoreProperty == null || !ignoreProperty("BundeslandId")) && x.BundeslandId != y.BundeslandId)
                return false;

            // Reached only when no compared property differed.
            return true;
        }


        #endregion equals spezifische Methode
        #endregion Methods
    }
}
