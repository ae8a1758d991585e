/*
 * Holds a service-case customer record as a change-tracked object. Each settable property stores a
 * value only when it differs, sets the inherited Changed flag and raises a property-changed
 * notification. Five references (Kunde, Annahme, StandardTour, Preisgruppe, Sachbearbeiter) are
 * kept twice, as the object and as a long id, so a record can carry a reference by id alone while
 * the object is not held. Setting an object writes its id, and setting a different id drops the
 * held object and clears its Loaded flag. The Set methods assign object and id without marking the
 * record changed, and BaseObjectEquals compares the ids and plain values.
 */
namespace Vallalia.Warenwirtschaft
{
    using Vallalia;
    using Vallalia.ComponentModel;
    using System;
    using System.ComponentModel;

    /// <summary>
    /// Kunden im Servicefall
    /// </summary>
    [System.SerializableAttribute()]
    public class WaKriKunde : BaseObject
    {
        #region Fields
        /// <summary>
        /// Referenced person, kept in step with _kundeId by the Kunde setter, the KundeId setter
        /// and SetKunde.
        /// </summary>
        private DrariRia.Person _kunde;
        private WakriAnStelle _annahme;
        private WaKriTour _standardTour;
        private bool _altkunde;
        private decimal _rabatt;
        private WaKriEmpfehlung _empfehlung;
        private Vallalia.Kanzlei.ArtikelPreisgruppe _preisgruppe;
        private bool _directMailing;
        private System.DateTime _naechsterTermin;
        private WaKriKundenBewertung _kundeBewertung;
        private decimal _umsatzSoftware;
        private decimal _umsatzDienste;
        private DrariRia.SbBase _sachbearbeiter;
        private WaKriRechnungsart _rechnungsart;
        private short _anzahlRechnungskopie;
        private short _anzahlLieferscheinkopie;
        private bool _mailingAusschluss;
        private WaKriMailingAusschluss _mailingAusschlussGrund;
        private bool _lastschrift;
        /// <summary>
        /// In this class the Loaded flags are cleared only when an id change drops a mismatched
        /// object; otherwise they change only through the public Loaded properties.
        /// </summary>
        private bool _kundeLoaded;
        /// <summary>
        /// Id kept for Kunde when no object is held; 0 means no reference, since the Kunde setter
        /// and SetKunde both write 0 for null.
        /// </summary>
        private long _kundeId;
        private bool _annahmeLoaded;
        private long _annahmeId;
        private bool _standardTourLoaded;
        private long _standardTourId;
        private bool _preisgruppeLoaded;
        private long _preisgruppeId;
        private bool _sachbearbeiterLoaded;
        private long _sachbearbeiterId;
        #endregion Fields

        #region Constructors
        public WaKriKunde()
        {
        }
        #endregion Constructors

        #region Properties
        /// <summary>
        /// The setter itself accepts null despite the required marking, and then sets KundeId to 0.
        /// </summary>
        [RequiredAttribute(true)]
        [OnReferredDeletedAttribute(DeleteReferrerAction.Cascade)]
        [DefaultValueAttribute(null)]
        public virtual DrariRia.Person Kunde
        {
            get
            {
                return this._kunde;
            }
            set
            {
                if ((this._kunde != value))
                {
                    // The field is assigned before KundeId, so inside the KundeId setter _kunde.Id
                    // already equals the new id and the mismatch branch there does not clear the
                    // reference just set.
                    this._kunde = value;
                    this.Changed = true;
                    // Null maps to id 0. For example, a person with Id 42 sets KundeId to 42; if
                    // _kundeId already held 42, the KundeId setter returns without a second
                    // notification.
                    this.KundeId = ((value != null) 
                                ? value.Id
                                : 0);
                    // The object notification comes after the KundeId notification raised inside
                    // the KundeId setter, so listeners of "Kunde" already see the new id.
                    this.OnPropertyChanged(new PropertyChangedEventArgs("Kunde"));
                }
            }
        }
        /// <summary>
        /// Same pattern as Kunde (object field first, then AnnahmeId, then the notification), but
        /// not marked required.
        /// </summary>
        [OnReferredDeletedAttribute(DeleteReferrerAction.SetNull)]
        [DefaultValueAttribute(null)]
        public virtual WakriAnStelle Annahme
        {
            get
            {
                return this._annahme;
            }
            set
            {
                if ((this._annahme != value))
                {
                    this._annahme = value;
                    this.Changed = true;
                    this.AnnahmeId = ((value != null) 
                                ? value.Id
                                : 0);
                    this.OnPropertyChanged(new PropertyChangedEventArgs("Annahme"));
                }
            }
        }
        /// <summary>
        /// Same object-then-id order; the tour's id lands in StandardTourId, and clearing the tour
        /// sets it to 0.
        /// </summary>
        [OnReferredDeletedAttribute(DeleteReferrerAction.SetNull)]
        [DefaultValueAttribute(null)]
        public virtual WaKriTour StandardTour
        {
            get
            {
                return this._standardTour;
            }
            set
            {
                if ((this._standardTour != value))
                {
                    this._standardTour = value;
                    this.Changed = true;
                    this.StandardTourId = ((value != null) 
                                ? value.Id
                                : 0);
                    this.OnPropertyChanged(new PropertyChangedEventArgs("StandardTour"));
                }
            }
        }
        /// <summary>
        /// The TypeConverter attribute makes component-model consumers, such as property grids,
        /// convert this bool through JaNeinConverter; the stored value stays a plain bool.
        /// </summary>
        [TypeConverterAttribute(typeof(JaNeinConverter))]
        public virtual bool Altkunde
        {
            get
            {
                return this._altkunde;
            }
            set
            {
                if ((this._altkunde != value))
                {
                    this._altkunde = value;
                    this.Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("Altkunde"));
                }
            }
        }
        /// <summary>
        /// The stored decimal keeps its full precision whatever format string is attached.
        /// </summary>
        [DisplayFormatAttribute("0.")]
        public virtual decimal Rabatt
        {
            get
            {
                return this._rabatt;
            }
            set
            {
                if ((this._rabatt != value))
                {
                    this._rabatt = value;
                    this.Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("Rabatt"));
                }
            }
        }
        /// <summary>
        /// Plain value without an id pair or a Loaded flag, compared with == in BaseObjectEquals.
        /// </summary>
        public virtual WaKriEmpfehlung Empfehlung
        {
            get
            {
                return this._empfehlung;
            }
            set
            {
                if ((this._empfehlung != value))
                {
                    this._empfehlung = value;
                    this.Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("Empfehlung"));
                }
            }
        }
        [OnReferredDeletedAttribute(DeleteReferrerAction.SetNull)]
        [DefaultValueAttribute(null)]
        public virtual Vallalia.Kanzlei.ArtikelPreisgruppe Preisgruppe
        {
            get
            {
                return this._preisgruppe;
            }
            set
            {
                if ((this._preisgruppe != value))
                {
                    this._preisgruppe = value;
                    this.Changed = true;
                    this.PreisgruppeId = ((value != null) 
                                ? value.Id
                                : 0);
                    this.OnPropertyChanged(new PropertyChangedEventArgs("Preisgruppe"));
                }
            }
        }
        [TypeConverterAttribute(typeof(JaNeinConverter))]
        public virtual bool DirectMailing
        {
            get
            {
                return this._directMailing;
            }
            set
            {
                if ((this._directMailing != value))
                {
                    this._directMailing = value;
                    this.Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("DirectMailing"));
                }
            }
        }
        /// <summary>
        /// DateTime equality compares ticks only. Two values that differ only in Kind count as
        /// equal, so such an assignment neither sets Changed nor notifies.
        /// </summary>
        public virtual System.DateTime NaechsterTermin
        {
            get
            {
                return this._naechsterTermin;
            }
            set
            {
                if ((this._naechsterTermin != value))
                {
                    this._naechsterTermin = value;
                    this.Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("NaechsterTermin"));
                }
            }
        }
        public virtual WaKriKundenBewertung KundeBewertung
        {
            get
            {
                return this._kundeBewertung;
            }
            set
            {
                if ((this._kundeBewertung != value))
                {
                    this._kundeBewertung = value;
                    this.Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("KundeBewertung"));
                }
            }
        }
        /// <summary>
        /// Decimal equality is numeric, so assigning 100.00 over 100.0 is no change and raises
        /// nothing.
        /// </summary>
        [DisplayFormatAttribute("0.00")]
        public virtual decimal UmsatzSoftware
        {
            get
            {
                return this._umsatzSoftware;
            }
            set
            {
                if ((this._umsatzSoftware != value))
                {
                    this._umsatzSoftware = value;
                    this.Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("UmsatzSoftware"));
                }
            }
        }
        [DisplayFormatAttribute("0.00")]
        public virtual decimal UmsatzDienste
        {
            get
            {
                return this._umsatzDienste;
            }
            set
            {
                if ((this._umsatzDienste != value))
                {
                    this._umsatzDienste = value;
                    this.Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("UmsatzDienste"));
                }
            }
        }
        /// <summary>
        /// Typed as SbBase; its id pair with SachbearbeiterId works as for Kunde.
        /// </summary>
        [OnReferredDeletedAttribute(DeleteReferrerAction.SetNull)]
        [DefaultValueAttribute(null)]
        public virtual DrariRia.SbBase Sachbearbeiter
        {
            get
            {
                return this._sachbearbeiter;
            }
            set
            {
                if ((this._sachbearbeiter != value))
                {
                    this._sachbearbeiter = value;
                    this.Changed = true;
                    this.SachbearbeiterId = ((value != null) 
                                ? value.Id
                                : 0);
                    this.OnPropertyChanged(new PropertyChangedEventArgs("Sachbearbeiter"));
                }
            }
        }
        public virtual WaKriRechnungsart Rechnungsart
        {
            get
            {
                return this._rechnungsart;
            }
            set
            {
                if ((this._rechnungsart != value))
                {
                    this._rechnungsart = value;
                    this.Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("Rechnungsart"));
                }
            }
        }
        /// <summary>
        /// The setter accepts any short value, from -32768 to 32767, negatives included.
        /// </summary>
        [DisplayFormatAttribute("0.")]
        public virtual short AnzahlRechnungskopie
        {
            get
            {
                return this._anzahlRechnungskopie;
            }
            set
            {
                if ((this._anzahlRechnungskopie != value))
                {
                    this._anzahlRechnungskopie = value;
                    this.Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("AnzahlRechnungskopie"));
                }
            }
        }
        [DisplayFormatAttribute("0.")]
        public virtual short AnzahlLieferscheinkopie
        {
            get
            {
                return this._anzahlLieferscheinkopie;
            }
            set
            {
                if ((this._anzahlLieferscheinkopie != value))
                {
                    this._anzahlLieferscheinkopie = value;
                    this.Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("AnzahlLieferscheinkopie"));
                }
            }
        }
        /// <summary>
        /// This flag and MailingAusschlussGrund are independent properties; setting one does not
        /// change the other.
        /// </summary>
        [TypeConverterAttribute(typeof(JaNeinConverter))]
        public virtual bool MailingAusschluss
        {
            get
            {
                return this._mailingAusschluss;
            }
            set
            {
                if ((this._mailingAusschluss != value))
                {
                    this._mailingAusschluss = value;
                    this.Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("MailingAusschluss"));
                }
            }
        }
        public virtual WaKriMailingAusschluss MailingAusschlussGrund
        {
            get
            {
                return this._mailingAusschlussGrund;
            }
            set
            {
                if ((this._mailingAusschlussGrund != value))
                {
                    this._mailingAusschlussGrund = value;
                    this.Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("MailingAusschlussGrund"));
                }
            }
        }
        [TypeConverterAttribute(typeof(JaNeinConverter))]
        public virtual bool Lastschrift
        {
            get
            {
                return this._lastschrift;
            }
            set
            {
                if ((this._lastschrift != value))
                {
                    this._lastschrift = value;
                    this.Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("Lastschrift"));
                }
            }
        }
        #endregion Properties

        #region Wrapper Properties
        /// <summary>
        /// Bare flag: the setter neither sets Changed nor raises a notification, and
        /// BrowsableAttribute(false) hides it from property grids.
        /// </summary>
        [System.ComponentModel.BrowsableAttribute(false)]
        public bool KundeLoaded
        {
            get
            {
                return this._kundeLoaded;
            }
            set
            {
                this._kundeLoaded = value;
            }
        }

        /// <summary>
        /// Id of the referenced person, available whether or not the object itself is held.
        /// </summary>
        public virtual long KundeId
        {
            get
            {
                // A held object takes precedence over the stored id. With Kunde null, _kundeId is
                // returned, so an id set alone stays visible.
                return this.Kunde?.Id ?? this._kundeId;
            }
            set
            {
                var current = this._kundeId;
                // Compares against the stored field, not the getter. An unchanged id returns
                // early, without notification or Changed.
                if (current == value)
                {
                    return;
                }
                // The id is written and announced before the held object is checked.
                this._kundeId = value;
                OnPropertyChanged("KundeId");
                Changed = true;
                // A held person whose id differs no longer matches the reference, so it is dropped
                // and marked not loaded.
                if ((this._kunde != null) && (this._kunde.Id != value))
                {
                    // Assigning null through the property runs the Kunde setter. That setter calls
                    // this setter with 0, which overwrites _kundeId with 0 and raises KundeId
                    // again, unless the new id is itself 0.
                    this.Kunde = null;
                    this._kundeLoaded = false;
                    // Restores the requested id after that nested reset. For example, holding
                    // person 7 and setting KundeId to 9 ends with Kunde null, KundeLoaded false
                    // and _kundeId 9, after notifications KundeId, KundeId, Kunde and KundeId.
                    this._kundeId = value;
                    OnPropertyChanged("KundeId");
                }
            }
        }

        /// <summary>
        /// Assigns object and id together without the Kunde setter. Changed is not touched, the
        /// Loaded flag is left as it is, no KundeId notification is raised, and "Kunde" is raised
        /// only when raisePropertyChanged is true.
        /// </summary>
        protected internal void SetKunde(DrariRia.Person value, bool raisePropertyChanged)
        {
            this._kunde = value;
            if (value == null)
            {
                this._kundeId = 0;
            }
            else
            {
                this._kundeId = value.Id;
            }
            if (raisePropertyChanged)
            {
                this.OnPropertyChanged("Kunde");
            }
        }

        /// <summary>
        /// Same bare flag as KundeLoaded, cleared by the AnnahmeId setter when it drops a
        /// mismatched Annahme.
        /// </summary>
        [System.ComponentModel.BrowsableAttribute(false)]
        public bool AnnahmeLoaded
        {
            get
            {
                return this._annahmeLoaded;
            }
            set
            {
                this._annahmeLoaded = value;
            }
        }

        /// <summary>
        /// Same rules as KundeId: the stored id is used when no object is held, and a differing id
        /// drops the held Annahme.
        /// </summary>
        public virtual long AnnahmeId
        {
            get
            {
                return this.Annahme?.Id ?? this._annahmeId;
            }
            set
            {
                var current = this._annahmeId;
                if (current == value)
                {
                    return;
                }
                this._annahmeId = value;
                OnPropertyChanged("AnnahmeId");
                Changed = true;
                if ((this._annahme != null) && (this._annahme.Id != value))
                {
                    this.Annahme = null;
                    this._annahmeLoaded = false;
                    // Restores the new id that the nested Annahme = null call had reset to 0.
                    this._annahmeId = value;
                    OnPropertyChanged("AnnahmeId");
                }
            }
        }

        /// <summary>
        /// Sets Annahme and its id without marking Changed; null gives id 0, and the notification
        /// is optional.
        /// </summary>
        protected internal void SetAnnahme(WakriAnStelle value, bool raisePropertyChanged)
        {
            this._annahme = value;
            if (value == null)
            {
                this._annahmeId = 0;
            }
            else
            {
                this._annahmeId = value.Id;
            }
            if (raisePropertyChanged)
            {
                this.OnPropertyChanged("Annahme");
            }
        }

        [System.ComponentModel.BrowsableAttribute(false)]
        public bool StandardTourLoaded
        {
            get
            {
                return this._standardTourLoaded;
            }
            set
            {
                this._standardTourLoaded = value;
            }
        }

        /// <summary>
        /// Same rules as KundeId, applied to the tour reference and _standardTourLoaded.
        /// </summary>
        public virtual long StandardTourId
        {
            get
            {
                return this.StandardTour?.Id ?? this._standardTourId;
            }
            set
            {
                var current = this._standardTourId;
                if (current == value)
                {
                    return;
                }
                this._standardTourId = value;
                OnPropertyChanged("StandardTourId");
                Changed = true;
                if ((this._standardTour != null) && (this._standardTour.Id != value))
                {
                    this.StandardTour = null;
                    this._standardTourLoaded = false;
                    // Undoes the reset to 0 made by the nested StandardTour = null call.
                    this._standardTourId = value;
                    OnPropertyChanged("StandardTourId");
                }
            }
        }

        /// <summary>
        /// Silent counterpart of the StandardTour setter: no Changed and no StandardTourId
        /// notification.
        /// </summary>
        protected internal void SetStandardTour(WaKriTour value, bool raisePropertyChanged)
        {
            this._standardTour = value;
            if (value == null)
            {
                this._standardTourId = 0;
            }
            else
            {
                this._standardTourId = value.Id;
            }
            if (raisePropertyChanged)
            {
                this.OnPropertyChanged("StandardTour");
            }
        }

        [System.ComponentModel.BrowsableAttribute(false)]
        public bool PreisgruppeLoaded
        {
            get
            {
                return this._preisgruppeLoaded;
            }
            set
            {
                this._preisgruppeLoaded = value;
            }
        }

        /// <summary>
        /// Same rules as KundeId, applied to the price group reference and _preisgruppeLoaded.
        /// </summary>
        public virtual long PreisgruppeId
        {
            get
            {
                return this.Preisgruppe?.Id ?? this._preisgruppeId;
            }
            set
            {
                var current = this._preisgruppeId;
                if (current == value)
                {
                    return;
                }
                this._preisgruppeId = value;
                OnPropertyChanged("PreisgruppeId");
                Changed = true;
                if ((this._preisgruppe != null) && (this._preisgruppe.Id != value))
                {
                    this.Preisgruppe = null;
                    this._preisgruppeLoaded = false;
                    // Undoes the reset to 0 made by the nested Preisgruppe = null call.
                    this._preisgruppeId = value;
                    OnPropertyChanged("PreisgruppeId");
                }
            }
        }

        /// <summary>
        /// Silent counterpart of the Preisgruppe setter: no Changed, with an optional "Preisgruppe"
        /// notification.
        /// </summary>
        protected internal void SetPreisgruppe(Vallalia.Kanzlei.ArtikelPreisgruppe value, bool raisePropertyChanged)
        {
            this._preisgruppe = value;
            if (value == null)
            {
                this._preisgruppeId = 0;
            }
            else
            {
                this._preisgruppeId = value.Id;
            }
            if (raisePropertyChanged)
            {
                this.OnPropertyChanged("Preisgruppe");
            }
        }

        [System.ComponentModel.BrowsableAttribute(false)]
        public bool SachbearbeiterLoaded
        {
            get
            {
                return this._sachbearbeiterLoaded;
            }
            set
            {
                this._sachbearbeiterLoaded = value;
            }
        }

        /// <summary>
        /// Same rules as KundeId, applied to the SbBase reference and _sachbearbeiterLoaded.
        /// </summary>
        public virtual long SachbearbeiterId
        {
            get
            {
                return this.Sachbearbeiter?.Id ?? this._sachbearbeiterId;
            }
            set
            {
                var current = this._sachbearbeiterId;
                if (current == value)
                {
                    return;
                }
                this._sachbearbeiterId = value;
                OnPropertyChanged("SachbearbeiterId");
                Changed = true;
                if ((this._sachbearbeiter != null) && (this._sachbearbeiter.Id != value))
                {
                    this.Sachbearbeiter = null;
                    this._sachbearbeiterLoaded = false;
                    // Undoes the reset to 0 made by the nested Sachbearbeiter = null call.
                    this._sachbearbeiterId = value;
                    OnPropertyChanged("SachbearbeiterId");
                }
            }
        }

        /// <summary>
        /// Silent counterpart of the Sachbearbeiter setter: no Changed, with an optional
        /// "Sachbearbeiter" notification.
        /// </summary>
        protected internal void SetSachbearbeiter(DrariRia.SbBase value, bool raisePropertyChanged)
        {
            this._sachbearbeiter = value;
            if (value == null)
            {
                this._sachbearbeiterId = 0;
            }
            else
            {
                this._sachbearbeiterId = value.Id;
            }
            if (raisePropertyChanged)
            {
                this.OnPropertyChanged("Sachbearbeiter");
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// string.Concat gives an empty string when Kunde is null, and otherwise the person's own
        /// ToString text.
        /// </summary>
        public override string ToString()
        {
            return string.Concat(
                this.Kunde);
        }

        /// <summary>
        /// Full comparison: passes true for the flag and no ignore predicate, so every listed
        /// property takes part.
        /// </summary>
        public static bool BaseObjectEquals(WaKriKunde x, WaKriKunde y)
        {
            return BaseObjectEquals(x, y, true);
        }
        /// <summary>
        /// Returns true only when each of the nineteen listed properties is equal or skipped by
        /// ignoreProperty. The Loaded flags are not compared.
        /// </summary>
        public static bool BaseObjectEquals(WaKriKunde x, WaKriKunde y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
        {
            // The same instance, or both arguments null, counts as equal.
            if (ReferenceEquals(x, y))
            {
                return true;
            }
            // Exactly one null argument counts as unequal.
            if (((x == null) || (y == null)))
            {
                return false;
            }
            // References are compared by id through the Id getters, so a customer holding person
            // 42 equals one with only KundeId 42. The && chain stops at the first mismatch, and a
            // predicate returning true for "Rabatt" lets differing discounts pass.
            if ((((ignoreProperty != null && ignoreProperty("KundeId")) || (x.KundeId == y.KundeId)) 
                        && (((ignoreProperty != null && ignoreProperty("AnnahmeId")) || (x.AnnahmeId == y.AnnahmeId)) 
                        && (((ignoreProperty != null && ignoreProperty("StandardTourId")) || (x.StandardTourId == y.StandardTourId)) 
                        && (((ignoreProperty != null && ignoreProperty("Altkunde")) || (x.Altkunde == y.Altkunde)) 
                        && (((ignoreProperty != null && ignoreProperty("Rabatt")) || (x.Rabatt == y.Rabatt)) 
                        && (((ignoreProperty != null && ignoreProperty("Empfehlung")) || (x.Empfehlung == y.Empfehlung)) 
                        && (((ignoreProperty != null && ignoreProperty("PreisgruppeId")) || (x.PreisgruppeId == y.PreisgruppeId)) 
                        && (((ignoreProperty != null && ignoreProperty("DirectMailing")) || (x.DirectMailing == y.DirectMailing)) 
                        && (((ignoreProperty != null && ignoreProperty("NaechsterTermin")) || (x.NaechsterTermin == y.NaechsterTermin)) 
                        && (((ignoreProperty != null && ignoreProperty("KundeBewertung")) || (x.KundeBewertung == y.KundeBewertung)) 
                        && (((ignoreProperty != null && ignoreProperty("UmsatzSoftware")) || (x.UmsatzSoftware == y.UmsatzSoftware)) 
                        && (((ignoreProperty != null && ignoreProperty("UmsatzDienste")) || (x.UmsatzDienste == y.UmsatzDienste)) 
                        && (((ignoreProperty != null && ignoreProperty("SachbearbeiterId")) || (x.SachbearbeiterId == y.SachbearbeiterId)) 
                        && (((ignoreProperty != null && ignoreProperty("Rechnungsart")) || (x.Rechnungsart == y.Rechnungsart)) 
                        && (((ignoreProperty != null && ignoreProperty("AnzahlRechnungskopie")) || (x.AnzahlRechnungskopie == y.AnzahlRechnungskopie)) 
                        && (((ignoreProperty != null && ignoreProperty("AnzahlLieferscheinkopie")) || (x.AnzahlLieferscheinkopie == y.AnzahlLieferscheinkopie)) 
                        && (((ignoreProperty != null && ignoreProperty("MailingAusschluss")) || (x.MailingAusschluss == y.MailingAusschluss)) 
                        && (((ignoreProperty != null && ignoreProperty("MailingAusschlussGrund")) || (x.MailingAusschlussGrund == y.MailingAusschlussGrund)) 
                        && ((ignoreProperty != null && ignoreProperty("Lastschrift")) || (x.Lastschrift == y.Lastschrift)))))))))))))))))))))
            {
                return true;
            }
            return false;
        }
        #endregion Methods
    }
}
