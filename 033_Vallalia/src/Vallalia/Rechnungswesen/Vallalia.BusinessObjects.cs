/*
 * Holds one KAM search together with the HB posting values that go with it, as a serializable
 * business object built on BaseObject. Plain-value properties store their field, set the Changed
 * flag and raise PropertyChanged only when the value really differs. Each reference (Mandant,
 * Hauptbuchung, Kostenstelle, Kostentraeger, Steuerschluessel, Gegenkonto) is kept three ways: the
 * object, its Id and a Loaded flag. The object setter, the Id setter and the Set* helper each keep
 * that pair in step in their own way. BaseObjectEquals compares two instances by their values,
 * taking references by Id so that loaded and unloaded copies can match.
 */
#pragma warning disable 1591

namespace Vallalia.Rechnungswesen {

    /// <summary>
    ///  KAMSuche sind Suchen, welche der KAM-Anwender über seine persönlichen Arbeitsmappen starten kann
    /// </summary>
    [System.Serializable()]
    public class KAMSuche : BaseObject {

        /// <summary>
        /// Loaded Mandant object. It is kept in step with _mandantId by the Mandant setter, the
        /// MandantId setter and SetMandant. The same pattern holds for each reference field that
        /// follows.
        /// </summary>
        private DrariRia.Mandant _mandant;

        private string _suchtext;

        private KAMSuchArt _art;

        /// <summary>
        /// The field has the class's own type, so a search can point to another KAMSuche as its
        /// Hauptbuchung.
        /// </summary>
        private KAMSuche _hauptbuchung;

        private string _beleg;

        private string _buchungstext;

        private System.DateTime _gueltigBis;

        private Kostenstelle _kostenstelle;

        private Kostenstelle _kostentraeger;

        private SollHabenKennzeichen _kzSollHaben;

        private Steuerschluessel _steuerschluessel;

        private Konto _gegenkonto;

        private decimal _betrag;

        /// <summary>
        /// Only read and written through MandantLoaded. The only code here that changes it is the
        /// MandantId setter, which clears it when it drops a Mandant whose Id does not match.
        /// </summary>
        private bool _mandantLoaded;

        /// <summary>
        /// Id of the Mandant, with 0 meaning none. It can hold a value while _mandant is null, so
        /// the reference is known by Id without the object being present.
        /// </summary>
        private long _mandantId;

        private bool _hauptbuchungLoaded;

        private long _hauptbuchungId;

        private bool _kostenstelleLoaded;

        private long _kostenstelleId;

        private bool _kostentraegerLoaded;

        private long _kostentraegerId;

        private bool _steuerschluesselLoaded;

        private long _steuerschluesselId;

        private bool _gegenkontoLoaded;

        private long _gegenkontoId;

        /// <summary>
        /// Default Ctor
        /// </summary>
        public KAMSuche() {
        }

        /// <summary>
        ///  Mandant des KAM-Anwenders
        /// </summary>
        [Vallalia.ComponentModel.RequiredAttribute(true)]
        [Vallalia.ComponentModel.OnReferredDeletedAttribute(Vallalia.ComponentModel.DeleteReferrerAction.Cascade)]
        [System.ComponentModel.DefaultValue(null)]
        public virtual DrariRia.Mandant Mandant {
            get {
                return _mandant;
            }
            set {
                // Uses reference identity, so assigning a different instance that has the same Id
                // still counts as a change and marks the object Changed.
                if (!object.ReferenceEquals(_mandant, value)) {
                    _mandant = value;
                    this.Changed = true;
                    // Goes through the MandantId setter, which raises "MandantId" before "Mandant"
                    // is raised below. Because _mandant already equals value, that setter's
                    // mismatch branch cannot fire. For example, a Mandant with Id 7 stores 7, and
                    // null stores 0.
                    this.MandantId = ((value != null) 
                                    ? value.Id
                                    : 0);
                    this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Mandant"));
                }
            }
        }

        /// <summary>
        ///  frei definierte Such-Beschreibung
        /// </summary>
        public virtual string Suchtext {
            get {
                return _suchtext;
            }
            set {
                // String != compares by value, so null and "" count as different and switching
                // between them marks the object Changed.
                if ((_suchtext != value)) {
                    _suchtext = value;
                    this.Changed = true;
                    this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Suchtext"));
                }
            }
        }

        /// <summary>
        ///  generelle Art der Suche
        /// </summary>
        public virtual KAMSuchArt Art {
            get {
                return _art;
            }
            set {
                // Enum values are compared directly, so setting the current Art again raises no
                // event.
                if ((_art != value)) {
                    _art = value;
                    this.Changed = true;
                    this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Art"));
                }
            }
        }

        /// <summary>
        ///  direktverknüpfte Hauptbuchung
        /// </summary>
        [Vallalia.ComponentModel.OnReferredDeletedAttribute(Vallalia.ComponentModel.DeleteReferrerAction.Cascade)]
        [Vallalia.ComponentModel.OnReferrerDeletedAttribute(Vallalia.ComponentModel.DeleteReferredAction.CascadeOrphaned)]
        [System.ComponentModel.DefaultValue(null)]
        public virtual KAMSuche Hauptbuchung {
            get {
                return _hauptbuchung;
            }
            set {
                if (!object.ReferenceEquals(_hauptbuchung, value)) {
                    _hauptbuchung = value;
                    this.Changed = true;
                    // Same pattern as Mandant: the Id setter runs first and raises
                    // "HauptbuchungId", then "Hauptbuchung" is raised. Clearing the reference
                    // stores Id 0.
                    this.HauptbuchungId = ((value != null) 
                                    ? value.Id
                                    : 0);
                    this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Hauptbuchung"));
                }
            }
        }

        /// <summary>
        ///  HB: Belegnummer
        /// </summary>
        public virtual string Beleg {
            get {
                return _beleg;
            }
            set {
                if ((_beleg != value)) {
                    _beleg = value;
                    this.Changed = true;
                    this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Beleg"));
                }
            }
        }

        /// <summary>
        ///  HB: Buchungstext
        /// </summary>
        public virtual string Buchungstext {
            get {
                return _buchungstext;
            }
            set {
                if ((_buchungstext != value)) {
                    _buchungstext = value;
                    this.Changed = true;
                    this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Buchungstext"));
                }
            }
        }

        /// <summary>
        ///  HB: gültig bis Datum
        /// </summary>
        public virtual System.DateTime GueltigBis {
            get {
                return _gueltigBis;
            }
            set {
                // DateTime inequality compares only ticks. Two values with the same ticks but a
                // different Kind count as equal, so neither Changed nor an event follows.
                if ((_gueltigBis != value)) {
                    _gueltigBis = value;
                    this.Changed = true;
                    this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("GueltigBis"));
                }
            }
        }

        /// <summary>
        /// HB: Kostenstelle
        /// </summary>
        [System.ComponentModel.DefaultValue(null)]
        public virtual Kostenstelle Kostenstelle {
            get {
                return _kostenstelle;
            }
            set {
                if (!object.ReferenceEquals(_kostenstelle, value)) {
                    _kostenstelle = value;
                    this.Changed = true;
                    // Mirrors the Id into KostenstelleId, with 0 for null, before the property
                    // event for Kostenstelle is raised.
                    this.KostenstelleId = ((value != null) 
                                    ? value.Id
                                    : 0);
                    this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Kostenstelle"));
                }
            }
        }

        /// <summary>
        /// HB: Kostenträger
        /// </summary>
        [System.ComponentModel.DefaultValue(null)]
        public virtual Kostenstelle Kostentraeger {
            get {
                return _kostentraeger;
            }
            set {
                // Kostentraeger has the type Kostenstelle, so the same kind of object can be used
                // here and in Kostenstelle independently. Each keeps its own Id and Loaded flag.
                if (!object.ReferenceEquals(_kostentraeger, value)) {
                    _kostentraeger = value;
                    this.Changed = true;
                    this.KostentraegerId = ((value != null) 
                                    ? value.Id
                                    : 0);
                    this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Kostentraeger"));
                }
            }
        }

        /// <summary>
        /// HB: Soll/Haben Kennzeichnung
        /// </summary>
        public virtual SollHabenKennzeichen KzSollHaben {
            get {
                return _kzSollHaben;
            }
            set {
                if ((_kzSollHaben != value)) {
                    _kzSollHaben = value;
                    this.Changed = true;
                    this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("KzSollHaben"));
                }
            }
        }

        /// <summary>
        /// HB: Steuerschlüssel
        /// </summary>
        [System.ComponentModel.DefaultValue(null)]
        public virtual Steuerschluessel Steuerschluessel {
            get {
                return _steuerschluessel;
            }
            set {
                if (!object.ReferenceEquals(_steuerschluessel, value)) {
                    _steuerschluessel = value;
                    this.Changed = true;
                    // Keeps SteuerschluesselId equal to the new object's Id, or 0 when it is
                    // cleared.
                    this.SteuerschluesselId = ((value != null) 
                                    ? value.Id
                                    : 0);
                    this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Steuerschluessel"));
                }
            }
        }

        /// <summary>
        /// HB: Gegenkonto
        /// </summary>
        [System.ComponentModel.DefaultValue(null)]
        public virtual Konto Gegenkonto {
            get {
                return _gegenkonto;
            }
            set {
                if (!object.ReferenceEquals(_gegenkonto, value)) {
                    _gegenkonto = value;
                    this.Changed = true;
                    // Keeps GegenkontoId equal to the new Konto's Id, or 0 when it is cleared.
                    this.GegenkontoId = ((value != null) 
                                    ? value.Id
                                    : 0);
                    this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Gegenkonto"));
                }
            }
        }

        /// <summary>
        /// HB: Betrag
        /// </summary>
        [Vallalia.ComponentModel.DisplayFormatAttribute("0.00")]
        public virtual decimal Betrag {
            get {
                return _betrag;
            }
            set {
                // Decimal equality ignores scale: changing 10.0m to 10.00m is no change, so the
                // stored value keeps its old scale and no event fires.
                if ((_betrag != value)) {
                    _betrag = value;
                    this.Changed = true;
                    this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Betrag"));
                }
            }
        }

        /// <summary>
        /// Is Mandant loaded
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public bool MandantLoaded {
            get {
                return _mandantLoaded;
            }
            set {
                // A plain flag with no event and no Changed marking. Setting it has no effect on
                // _mandant or _mandantId.
                _mandantLoaded = value;
            }
        }

        /// <summary>
        /// Id of Mandant
        /// </summary>
        public virtual long MandantId {
            get {
                // The loaded object's Id wins over the stored field when they differ. For example,
                // with _mandantId 5 and Mandant.Id 9 this returns 9, while the field still holds
                // 5.
                if (((this.Mandant != null) 
                            && (this.Mandant.Id != _mandantId))) {
                    return this.Mandant.Id;
                }
                return _mandantId;
            }
            set {
                // Setting the same Id again returns early, so Changed is not touched and no event
                // fires.
                if ((_mandantId == value)) {
                    return;
                }
                _mandantId = value;
                this.OnPropertyChanged("MandantId");
                this.Changed = true;
                // The new Id disagrees with the object held in _mandant. In that case the object
                // is dropped so that it cannot point to a different record than the Id.
                if (((_mandant != null) 
                            && (_mandant.Id != value))) {
                    // Mandant and MandantId are inconsistent
                    this.Mandant = null;
                    _mandantLoaded = false;
                    // Needed because the null assignment above overwrote the field with 0. Without
                    // it, the requested Id would be lost.
                    _mandantId = value;
                    this.OnPropertyChanged("MandantId");
                }
            }
        }

        /// <summary>
        /// Assigns the object and its Id together without setting Changed or touching
        /// MandantLoaded. It raises only "Mandant", never "MandantId", and skips the reference
        /// check, so it raises the event even for an unchanged value.
        /// </summary>
        protected internal void SetMandant(DrariRia.Mandant value, bool raisePropertyChanged) {
            _mandant = value;
            if ((value == null)) {
                _mandantId = 0;
            }
            else {
                _mandantId = value.Id;
            }
            if (raisePropertyChanged) {
                this.OnPropertyChanged("Mandant");
            }
        }

        /// <summary>
        /// Is Hauptbuchung loaded
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public bool HauptbuchungLoaded {
            get {
                return _hauptbuchungLoaded;
            }
            set {
                _hauptbuchungLoaded = value;
            }
        }

        /// <summary>
        /// Id of Hauptbuchung
        /// </summary>
        public virtual long HauptbuchungId {
            get {
                // Same rule as MandantId: a HauptbuchungId that differs from the loaded
                // Hauptbuchung's Id gives way to the object's Id.
                if (((this.Hauptbuchung != null) 
                            && (this.Hauptbuchung.Id != _hauptbuchungId))) {
                    return this.Hauptbuchung.Id;
                }
                return _hauptbuchungId;
            }
            set {
                if ((_hauptbuchungId == value)) {
                    return;
                }
                _hauptbuchungId = value;
                this.OnPropertyChanged("HauptbuchungId");
                this.Changed = true;
                // Mismatch handling as in MandantId. The reference is nulled, HauptbuchungLoaded
                // is cleared, and the requested Id is written back after the nested setter zeroed
                // it.
                if (((_hauptbuchung != null) 
                            && (_hauptbuchung.Id != value))) {
                    // Hauptbuchung and HauptbuchungId are inconsistent
                    this.Hauptbuchung = null;
                    _hauptbuchungLoaded = false;
                    _hauptbuchungId = value;
                    this.OnPropertyChanged("HauptbuchungId");
                }
            }
        }

        /// <summary>
        /// Assigns Hauptbuchung and HauptbuchungId without marking Changed. The event is optional
        /// and is only "Hauptbuchung".
        /// </summary>
        protected internal void SetHauptbuchung(KAMSuche value, bool raisePropertyChanged) {
            _hauptbuchung = value;
            if ((value == null)) {
                _hauptbuchungId = 0;
            }
            else {
                _hauptbuchungId = value.Id;
            }
            if (raisePropertyChanged) {
                this.OnPropertyChanged("Hauptbuchung");
            }
        }

        /// <summary>
        /// Is Kostenstelle loaded
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public bool KostenstelleLoaded {
            get {
                return _kostenstelleLoaded;
            }
            set {
                _kostenstelleLoaded = value;
            }
        }

        /// <summary>
        /// Id of Kostenstelle
        /// </summary>
        public virtual long KostenstelleId {
            get {
                // Returns the loaded Kostenstelle's Id when it differs from the stored one,
                // otherwise the stored _kostenstelleId, which may be 0.
                if (((this.Kostenstelle != null) 
                            && (this.Kostenstelle.Id != _kostenstelleId))) {
                    return this.Kostenstelle.Id;
                }
                return _kostenstelleId;
            }
            set {
                if ((_kostenstelleId == value)) {
                    return;
                }
                _kostenstelleId = value;
                this.OnPropertyChanged("KostenstelleId");
                this.Changed = true;
                // A new Id that disagrees with the held Kostenstelle drops the object and clears
                // KostenstelleLoaded. The final assignment then restores the requested Id that the
                // nested setter set to 0.
                if (((_kostenstelle != null) 
                            && (_kostenstelle.Id != value))) {
                    // Kostenstelle and KostenstelleId are inconsistent
                    this.Kostenstelle = null;
                    _kostenstelleLoaded = false;
                    _kostenstelleId = value;
                    this.OnPropertyChanged("KostenstelleId");
                }
            }
        }

        /// <summary>
        /// Sets Kostenstelle and its Id together with no Changed marking. It raises "Kostenstelle"
        /// only when raisePropertyChanged is true.
        /// </summary>
        protected internal void SetKostenstelle(Kostenstelle value, bool raisePropertyChanged) {
            _kostenstelle = value;
            if ((value == null)) {
                _kostenstelleId = 0;
            }
            else {
                _kostenstelleId = value.Id;
            }
            if (raisePropertyChanged) {
                this.OnPropertyChanged("Kostenstelle");
            }
        }

        /// <summary>
        /// Is Kostentraeger loaded
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public bool KostentraegerLoaded {
            get {
                return _kostentraegerLoaded;
            }
            set {
                _kostentraegerLoaded = value;
            }
        }

        /// <summary>
        /// Id of Kostentraeger
        /// </summary>
        public virtual long KostentraegerId {
            get {
                // Returns the loaded Kostentraeger's Id when it differs from the stored one,
                // otherwise the stored _kostentraegerId.
                if (((this.Kostentraeger != null) 
                            && (this.Kostentraeger.Id != _kostentraegerId))) {
                    return this.Kostentraeger.Id;
                }
                return _kostentraegerId;
            }
            set {
                if ((_kostentraegerId == value)) {
                    return;
                }
                _kostentraegerId = value;
                this.OnPropertyChanged("KostentraegerId");
                this.Changed = true;
                // Same correction as for Kostenstelle: the mismatched object is removed, the
                // Loaded flag is cleared, and the requested Id survives through the reassignment
                // two lines below.
                if (((_kostentraeger != null) 
                            && (_kostentraeger.Id != value))) {
                    // Kostentraeger and KostentraegerId are inconsistent
                    this.Kostentraeger = null;
                    _kostentraegerLoaded = false;
                    _kostentraegerId = value;
                    this.OnPropertyChanged("KostentraegerId");
                }
            }
        }

        /// <summary>
        /// Sets Kostentraeger and its Id together without marking Changed. It raises only
        /// "Kostentraeger", and only on request.
        /// </summary>
        protected internal void SetKostentraeger(Kostenstelle value, bool raisePropertyChanged) {
            _kostentraeger = value;
            if ((value == null)) {
                _kostentraegerId = 0;
            }
            else {
                _kostentraegerId = value.Id;
            }
            if (raisePropertyChanged) {
                this.OnPropertyChanged("Kostentraeger");
            }
        }

        /// <summary>
        /// Is Steuerschluessel loaded
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public bool SteuerschluesselLoaded {
            get {
                return _steuerschluesselLoaded;
            }
            set {
                _steuerschluesselLoaded = value;
            }
        }

        /// <summary>
        /// Id of Steuerschluessel
        /// </summary>
        public virtual long SteuerschluesselId {
            get {
                // Returns the loaded Steuerschluessel's Id when it differs from the stored one,
                // otherwise the stored _steuerschluesselId.
                if (((this.Steuerschluessel != null) 
                            && (this.Steuerschluessel.Id != _steuerschluesselId))) {
                    return this.Steuerschluessel.Id;
                }
                return _steuerschluesselId;
            }
            set {
                if ((_steuerschluesselId == value)) {
                    return;
                }
                _steuerschluesselId = value;
                this.OnPropertyChanged("SteuerschluesselId");
                this.Changed = true;
                // A mismatch between the new Id and the held Steuerschluessel drops the object,
                // clears SteuerschluesselLoaded and then reinstates the Id zeroed by the nested
                // setter.
                if (((_steuerschluessel != null) 
                            && (_steuerschluessel.Id != value))) {
                    // Steuerschluessel and SteuerschluesselId are inconsistent
                    this.Steuerschluessel = null;
                    _steuerschluesselLoaded = false;
                    _steuerschluesselId = value;
                    this.OnPropertyChanged("SteuerschluesselId");
                }
            }
        }

        /// <summary>
        /// Assigns Steuerschluessel and its Id directly. No Changed flag is set and the event is
        /// optional.
        /// </summary>
        protected internal void SetSteuerschluessel(Steuerschluessel value, bool raisePropertyChanged) {
            _steuerschluessel = value;
            if ((value == null)) {
                _steuerschluesselId = 0;
            }
            else {
                _steuerschluesselId = value.Id;
            }
            if (raisePropertyChanged) {
                this.OnPropertyChanged("Steuerschluessel");
            }
        }

        /// <summary>
        /// Is Gegenkonto loaded
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public bool GegenkontoLoaded {
            get {
                return _gegenkontoLoaded;
            }
            set {
                _gegenkontoLoaded = value;
            }
        }

        /// <summary>
        /// Id of Gegenkonto
        /// </summary>
        public virtual long GegenkontoId {
            get {
                // Returns the loaded Gegenkonto's Id when it differs from the stored one,
                // otherwise the stored _gegenkontoId.
                if (((this.Gegenkonto != null) 
                            && (this.Gegenkonto.Id != _gegenkontoId))) {
                    return this.Gegenkonto.Id;
                }
                return _gegenkontoId;
            }
            set {
                if ((_gegenkontoId == value)) {
                    return;
                }
                _gegenkontoId = value;
                this.OnPropertyChanged("GegenkontoId");
                this.Changed = true;
                // The held Konto no longer matches the new Id, so it is dropped and
                // GegenkontoLoaded is cleared. The Id zeroed by the nested setter is written back
                // afterwards.
                if (((_gegenkonto != null) 
                            && (_gegenkonto.Id != value))) {
                    // Gegenkonto and GegenkontoId are inconsistent
                    this.Gegenkonto = null;
                    _gegenkontoLoaded = false;
                    _gegenkontoId = value;
                    this.OnPropertyChanged("GegenkontoId");
                }
            }
        }

        /// <summary>
        /// Assigns Gegenkonto and GegenkontoId without marking Changed. It raises "Gegenkonto" only
        /// when raisePropertyChanged is true.
        /// </summary>
        protected internal void SetGegenkonto(Konto value, bool raisePropertyChanged) {
            _gegenkonto = value;
            if ((value == null)) {
                _gegenkontoId = 0;
            }
            else {
                _gegenkontoId = value.Id;
            }
            if (raisePropertyChanged) {
                this.OnPropertyChanged("Gegenkonto");
            }
        }

        /// <summary>
        /// BaseObjectEquals gets whether the values of the properties of the two instances are equal up to Id properties.
        /// </summary>
        /// <param name="x">Instance of KAMSuche</param>
        /// <param name="y">Instance of KAMSuche</param>
        public static bool BaseObjectEquals(KAMSuche x, KAMSuche y) {
            // Delegates with true for treatNullAndEmptyArrayAsEqual and no ignore predicate, so
            // every listed property takes part in the comparison.
            return KAMSuche.BaseObjectEquals(x, y, true);
        }

        /// <summary>
        /// BaseObjectEquals gets whether the values of the properties of the two instances are equal up to Id properties.
        /// </summary>
        /// <param name="x">Instance of KAMSuche</param>
        /// <param name="y">Instance of KAMSuche</param>
        /// <param name="treatNullAndEmptyArrayAsEqual">Specify whether null is treated equal to an empty array.</param>
        /// <param name="ignoreProperty">Set of properties which are not to observe</param>
        public static bool BaseObjectEquals(KAMSuche x, KAMSuche y, bool treatNullAndEmptyArrayAsEqual, System.Predicate<string> ignoreProperty = null) {
            // Covers the same instance and the case where both are null. Exactly one null then
            // gives false just below.
            if (object.ReferenceEquals(x, y)) {
                return true;
            }
            if (((x == null) 
                        || (y == null))) {
                return false;
            }
            // Each clause passes when the predicate names that property or the values match, so a
            // property is skipped when ignoreProperty returns true for its name. References are
            // compared through their Id getters, so a loaded Mandant with Id 3 equals an unloaded
            // MandantId of 3. The Loaded flags and Changed are not compared. Strings use ==, so
            // null and "" differ, while decimals like 10.0m and 10.00m match.
            if ((((ignoreProperty != null) && ignoreProperty("MandantId")) || (x.MandantId == y.MandantId))
                        && (((ignoreProperty != null) && ignoreProperty("Suchtext")) || (x.Suchtext == y.Suchtext))
                        && (((ignoreProperty != null) && ignoreProperty("Art")) || (x.Art == y.Art))
                        && (((ignoreProperty != null) && ignoreProperty("HauptbuchungId")) || (x.HauptbuchungId == y.HauptbuchungId))
                        && (((ignoreProperty != null) && ignoreProperty("Beleg")) || (x.Beleg == y.Beleg))
                        && (((ignoreProperty != null) && ignoreProperty("Buchungstext")) || (x.Buchungstext == y.Buchungstext))
                        && (((ignoreProperty != null) && ignoreProperty("GueltigBis")) || (x.GueltigBis == y.GueltigBis))
                        && (((ignoreProperty != null) && ignoreProperty("KostenstelleId")) || (x.KostenstelleId == y.KostenstelleId))
                        && (((ignoreProperty != null) && ignoreProperty("KostentraegerId")) || (x.KostentraegerId == y.KostentraegerId))
                        && (((ignoreProperty != null) && ignoreProperty("KzSollHaben")) || (x.KzSollHaben == y.KzSollHaben))
                        && (((ignoreProperty != null) && ignoreProperty("SteuerschluesselId")) || (x.SteuerschluesselId == y.SteuerschluesselId))
                        && (((ignoreProperty != null) && ignoreProperty("GegenkontoId")) || (x.GegenkontoId == y.GegenkontoId))
                        && (((ignoreProperty != null) && ignoreProperty("Betrag")) || (x.Betrag == y.Betrag))) {
                return true;
            }
            return false;
        }
    }
}
#pragma warning restore 1591
