/*
 * Holds one partner record as a change-tracked BaseObject: a Person, a collection of capital
 * assignments with date ranges, account numbers, FST settings, flags, three Mandant references,
 * register data and a Guid. Every scalar setter compares the new value with the stored one, stores
 * it, sets Changed and raises PropertyChanged, so assigning an equal value does nothing. Each
 * object reference has a matching long id and a Loaded flag. The id getter prefers the loaded
 * object's Id, and moving the id away from that object drops the object. BaseObjectEquals compares
 * values and ids, with an optional predicate that skips named properties.
 */
using Vallalia;
namespace DrariRia {
    
    
    [System.SerializableAttribute()]
    public partial class GesellschafterBase : BaseObject {
        
        /// <summary>
        /// Backing field of the Person reference. Both the Person setter and SetPerson keep
        /// _personId in step with it.
        /// </summary>
        private Person _person;
        
        // Backing Field für CollBeg: StichtagZuordnung[GesellschafterKapital]
        private readonly StichtagZuordnungCollection<GesellschafterKapital> _kapital;
        
        private int _nummer;
        
        private decimal _kapitalAnteil;
        
        /// <summary>
        /// The ten int account fields start at 0. Each of the ten account names reappears as a
        /// string field in the _kontenIndizes group below.
        /// </summary>
        private int _kontoVerrechnungForderungen;
        
        private int _kontoVerrechnungVerbindlichkeiten;
        
        private int _kontoSonderbetriebseinnahmen;
        
        private int _kontoSonderbetriebsausgaben;
        
        private int _kontoGesellschafterDarlehen;
        
        private int _kontoBeteiligung;
        
        private int _kontoFestkapital;
        
        private int _kontoVariablesKapital;
        
        private int _kontoEntnahmen;
        
        private int _kontoEinlagen;
        
        /// <summary>
        /// String fields start as null, so a first assignment of an empty string already counts as
        /// a change.
        /// </summary>
        private string _fSTVorlageAnschreiben;
        
        /// <summary>
        /// Enum-typed fields start at the value 0 of their enum type until they are set.
        /// </summary>
        private FSTAnteilHalbeinkuenfte _fSTAnteilHalbeinkuenfte;
        
        private decimal _fSTAnteilProzunterbetKapG;
        
        private FSTBeteiligungIstNach _fSTBeteiligungIstNach;
        
        private string _fSTZeichennummer;
        
        private decimal _fSTEinlageLtHandelsregister;
        
        private bool _fSTBeteiligterAufgeloest;
        
        private FSTAnteilBeteiligter _fSTAnteilBeteiligter;
        
        private string _kontenIndizesVerrechnungForderung;
        
        private string _kontenIndizesVerrechnungVerbindlichkeiten;
        
        private string _kontenIndizesSonderbetriebseinnahmen;
        
        private string _kontenIndizesSonderbetriebsausgaben;
        
        private string _kontenIndizesGesellschafterDarlehen;
        
        private string _kontenIndizesBeteiligung;
        
        private string _kontenIndizesFestkapital;
        
        private string _kontenIndizesVariablesKapital;
        
        private string _kontenIndizesEntnahmen;
        
        private string _kontenIndizesEinlagen;
        
        private bool _haftend;
        
        private GesellschafterHaftungsart _haftendArt;
        
        private GesellschafterRechtsform _rechtsform;
        
        private bool _sonderbilanzAktiv;
        
        private bool _ergaenzungsbilanzAktiv;
        
        private bool _negativbilanzAktiv;
        
        /// <summary>
        /// The three Mandant references start as null with ids of 0. Each one is paired with an id
        /// field and a Loaded flag further down.
        /// </summary>
        private Mandant _mandantNegativbilanz;
        
        private Mandant _mandantSonderbilanz;
        
        private Mandant _mandantErgaenzungsbilanz;
        
        private Registerart _registerart;
        
        /// <summary>
        /// Starts as DateTime.MinValue until a register date is assigned.
        /// </summary>
        private System.DateTime _registereintragung;
        
        private System.Guid _guid;
        
        /// <summary>
        /// Creates the readonly Kapital collection once. The property has no setter, so this
        /// instance lasts as long as the object, and entries are added through AddKapital or
        /// through the collection itself.
        /// </summary>
        public GesellschafterBase() {
            _kapital = new StichtagZuordnungCollection<GesellschafterKapital>();
        }
        
        /// <summary>
        /// The attributes mark Person as required, declare cascading actions for deletes in both
        /// directions, and give null as the default. The setter keeps PersonId in step but leaves
        /// PersonLoaded untouched.
        /// </summary>
        [Vallalia.ComponentModel.RequiredAttribute(true)]
        [Vallalia.ComponentModel.OnReferredDeletedAttribute(Vallalia.ComponentModel.DeleteReferrerAction.Cascade)]
        [Vallalia.ComponentModel.OnReferrerDeletedAttribute(Vallalia.ComponentModel.DeleteReferredAction.CascadeOrphaned)]
        [System.ComponentModel.DefaultValueAttribute(null)]
        public virtual Person Person {
            get {
                return _person;
            }
            set {
                // Compared with Person's != operator; assigning the same reference raises nothing
                // and leaves Changed as it was.
                if ((_person != value)) {
                    _person = value;
                    Changed = true;
                    // Goes through the PersonId setter, so 'PersonId' is raised before 'Person'.
                    // Example: with _personId 7 and a new Person whose Id is 42, PersonId changes
                    // from 7 to 42 and raises. The reset branch there is skipped, because _person
                    // already holds the new object with Id 42.
                    PersonId = ((value != null) 
                                ? value.Id 
                                : 0);
                    // Raised only after the id was synced, so handlers of 'Person' already see the
                    // matching PersonId.
                    this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Person"));
                }
            }
        }
        
        /// <summary>
        /// Read-only access to the collection created in the constructor; the attribute declares
        /// cascading deletes for its entries. The entries take no part in BaseObjectEquals.
        /// </summary>
        [Vallalia.ComponentModel.OnReferrerDeletedAttribute(Vallalia.ComponentModel.DeleteReferredAction.Cascade)]
        public virtual StichtagZuordnungCollection<GesellschafterKapital> Kapital {
            get {
                return _kapital;
            }
        }
        
        /// <summary>
        /// Declared required. Like every scalar property below, its setter raises PropertyChanged
        /// only on a real change.
        /// </summary>
        [Vallalia.ComponentModel.RequiredAttribute(true)]
        [Vallalia.ComponentModel.DisplayFormatAttribute("0.")]
        public virtual int Nummer {
            get {
                return _nummer;
            }
            set {
                // This pattern is used by every scalar property: compare, store, set Changed, then
                // notify with the property name. For ints the comparison is by value, so setting 3
                // over 3 does nothing.
                if ((_nummer != value)) {
                    _nummer = value;
                    Changed = true;
                    this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Nummer"));
                }
            }
        }
        
        /// <summary>
        /// Decimal comparison is numeric, so replacing 25.0 with 25.00 counts as no change and
        /// raises nothing.
        /// </summary>
        [Vallalia.ComponentModel.DisplayFormatAttribute("0.")]
        public virtual decimal KapitalAnteil {
            get {
                return _kapitalAnteil;
            }
            set {
                if ((_kapitalAnteil != value)) {
                    _kapitalAnteil = value;
                    Changed = true;
                    this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("KapitalAnteil"));
                }
            }
        }
        
        /// <summary>
        /// Defaults to 0; the setter accepts any int, negative values included, and performs no
        /// range check.
        /// </summary>
        [Vallalia.ComponentModel.DisplayFormatAttribute("0.")]
        public virtual int KontoVerrechnungForderungen {
            get {
                return _kontoVerrechnungForderungen;
            }
            set {
                if ((_kontoVerrechnungForderungen != value)) {
                    _kontoVerrechnungForderungen = value;
                    Changed = true;
                    this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("KontoVerrechnungForderungen"));
                }
            }
        }
        
        /// <summary>
        /// Follows the same change-tracking pattern as KontoVerrechnungForderungen; the value is
        /// compared in BaseObjectEquals under its own name.
        /// </summary>
        [Vallalia.ComponentModel.DisplayFormatAttribute("0.")]
        public virtual int KontoVerrechnungVerbindlichkeiten {
            get {
                return _kontoVerrechnungVerbindlichkeiten;
            }
            set {
                if ((_kontoVerrechnungVerbindlichkeiten != value)) {
                    _kontoVerrechnungVerbindlichkeiten = value;
                    Changed = true;
                    this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("KontoVerrechnungVerbindlichkeiten"));
                }
            }
        }
        
        /// <summary>
        /// The ignoreProperty predicate in BaseObjectEquals matches this property by the exact
        /// string 'KontoSonderbetriebseinnahmen', so that string and the property name must stay
        /// identical.
        /// </summary>
        [Vallalia.ComponentModel.DisplayFormatAttribute("0.")]
        public virtual int KontoSonderbetriebseinnahmen {
            get {
                return _kontoSonderbetriebseinnahmen;
            }
            set {
                if ((_kontoSonderbetriebseinnahmen != value)) {
                    _kontoSonderbetriebseinnahmen = value;
                    Changed = true;
                    this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("KontoSonderbetriebseinnahmen"));
                }
            }
        }
        
        [Vallalia.ComponentModel.DisplayFormatAttribute("0.")]
        public virtual int KontoSonderbetriebsausgaben {
            get {
                return _kontoSonderbetriebsausgaben;
            }
            set {
                if ((_kontoSonderbetriebsausgaben != value)) {
                    _kontoSonderbetriebsausgaben = value;
                    Changed = true;
                    this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("KontoSonderbetriebsausgaben"));
                }
            }
        }
        
        /// <summary>
        /// Changing this number does not touch KontenIndizesGesellschafterDarlehen; the two values
        /// are stored independently.
        /// </summary>
        [Vallalia.ComponentModel.DisplayFormatAttribute("0.")]
        public virtual int KontoGesellschafterDarlehen {
            get {
                return _kontoGesellschafterDarlehen;
            }
            set {
                if ((_kontoGesellschafterDarlehen != value)) {
                    _kontoGesellschafterDarlehen = value;
                    Changed = true;
                    this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("KontoGesellschafterDarlehen"));
                }
            }
        }
        
        [Vallalia.ComponentModel.DisplayFormatAttribute("0.")]
        public virtual int KontoBeteiligung {
            get {
                return _kontoBeteiligung;
            }
            set {
                if ((_kontoBeteiligung != value)) {
                    _kontoBeteiligung = value;
                    Changed = true;
                    this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("KontoBeteiligung"));
                }
            }
        }
        
        /// <summary>
        /// As with the other account numbers, the "0." display format carries no decimal digits,
        /// unlike the "0.00" fields further down.
        /// </summary>
        [Vallalia.ComponentModel.DisplayFormatAttribute("0.")]
        public virtual int KontoFestkapital {
            get {
                return _kontoFestkapital;
            }
            set {
                if ((_kontoFestkapital != value)) {
                    _kontoFestkapital = value;
                    Changed = true;
                    this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("KontoFestkapital"));
                }
            }
        }
        
        [Vallalia.ComponentModel.DisplayFormatAttribute("0.")]
        public virtual int KontoVariablesKapital {
            get {
                return _kontoVariablesKapital;
            }
            set {
                if ((_kontoVariablesKapital != value)) {
                    _kontoVariablesKapital = value;
                    Changed = true;
                    this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("KontoVariablesKapital"));
                }
            }
        }
        
        /// <summary>
        /// Setting the value raises 'KontoEntnahmen' only; no dependent property is notified.
        /// </summary>
        [Vallalia.ComponentModel.DisplayFormatAttribute("0.")]
        public virtual int KontoEntnahmen {
            get {
                return _kontoEntnahmen;
            }
            set {
                if ((_kontoEntnahmen != value)) {
                    _kontoEntnahmen = value;
                    Changed = true;
                    this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("KontoEntnahmen"));
                }
            }
        }
        
        [Vallalia.ComponentModel.DisplayFormatAttribute("0.")]
        public virtual int KontoEinlagen {
            get {
                return _kontoEinlagen;
            }
            set {
                if ((_kontoEinlagen != value)) {
                    _kontoEinlagen = value;
                    Changed = true;
                    this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("KontoEinlagen"));
                }
            }
        }
        
        /// <summary>
        /// String != compares by value, so an equal string held in a different instance counts as
        /// unchanged. Null and an empty string are different values.
        /// </summary>
        public virtual string FSTVorlageAnschreiben {
            get {
                return _fSTVorlageAnschreiben;
            }
            set {
                if ((_fSTVorlageAnschreiben != value)) {
                    _fSTVorlageAnschreiben = value;
                    Changed = true;
                    this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("FSTVorlageAnschreiben"));
                }
            }
        }
        
        /// <summary>
        /// Enum values are compared with !=, so any value cast to the enum type is stored when it
        /// differs, whether or not it is a defined member.
        /// </summary>
        public virtual FSTAnteilHalbeinkuenfte FSTAnteilHalbeinkuenfte {
            get {
                return _fSTAnteilHalbeinkuenfte;
            }
            set {
                if ((_fSTAnteilHalbeinkuenfte != value)) {
                    _fSTAnteilHalbeinkuenfte = value;
                    Changed = true;
                    this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("FSTAnteilHalbeinkuenfte"));
                }
            }
        }
        
        /// <summary>
        /// Uses a two-decimal display format, unlike the "0." format of KapitalAnteil and the
        /// account numbers; the comparison is numeric.
        /// </summary>
        [Vallalia.ComponentModel.DisplayFormatAttribute("0.00")]
        public virtual decimal FSTAnteilProzunterbetKapG {
            get {
                return _fSTAnteilProzunterbetKapG;
            }
            set {
                if ((_fSTAnteilProzunterbetKapG != value)) {
                    _fSTAnteilProzunterbetKapG = value;
                    Changed = true;
                    this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("FSTAnteilProzunterbetKapG"));
                }
            }
        }
        
        /// <summary>
        /// Stored as an enum and compared by value; the setter does not check it against any other
        /// FST property.
        /// </summary>
        public virtual FSTBeteiligungIstNach FSTBeteiligungIstNach {
            get {
                return _fSTBeteiligungIstNach;
            }
            set {
                if ((_fSTBeteiligungIstNach != value)) {
                    _fSTBeteiligungIstNach = value;
                    Changed = true;
                    this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("FSTBeteiligungIstNach"));
                }
            }
        }
        
        public virtual string FSTZeichennummer {
            get {
                return _fSTZeichennummer;
            }
            set {
                if ((_fSTZeichennummer != value)) {
                    _fSTZeichennummer = value;
                    Changed = true;
                    this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("FSTZeichennummer"));
                }
            }
        }
        
        /// <summary>
        /// Decimal with a two-decimal display format; 100 and 100.00 compare equal, so switching
        /// between them raises nothing.
        /// </summary>
        [Vallalia.ComponentModel.DisplayFormatAttribute("0.00")]
        public virtual decimal FSTEinlageLtHandelsregister {
            get {
                return _fSTEinlageLtHandelsregister;
            }
            set {
                if ((_fSTEinlageLtHandelsregister != value)) {
                    _fSTEinlageLtHandelsregister = value;
                    Changed = true;
                    this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("FSTEinlageLtHandelsregister"));
                }
            }
        }
        
        /// <summary>
        /// Shown through JaNeinConverter rather than as a plain bool; the setter still stores only
        /// true or false.
        /// </summary>
        [System.ComponentModel.TypeConverterAttribute(typeof(Vallalia.ComponentModel.JaNeinConverter))]
        public virtual bool FSTBeteiligterAufgeloest {
            get {
                return _fSTBeteiligterAufgeloest;
            }
            set {
                if ((_fSTBeteiligterAufgeloest != value)) {
                    _fSTBeteiligterAufgeloest = value;
                    Changed = true;
                    this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("FSTBeteiligterAufgeloest"));
                }
            }
        }
        
        public virtual FSTAnteilBeteiligter FSTAnteilBeteiligter {
            get {
                return _fSTAnteilBeteiligter;
            }
            set {
                if ((_fSTAnteilBeteiligter != value)) {
                    _fSTAnteilBeteiligter = value;
                    Changed = true;
                    this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("FSTAnteilBeteiligter"));
                }
            }
        }
        
        /// <summary>
        /// The ten KontenIndizes strings are stored exactly as given; nothing here parses them or
        /// checks them against the matching Konto number.
        /// </summary>
        public virtual string KontenIndizesVerrechnungForderung {
            get {
                return _kontenIndizesVerrechnungForderung;
            }
            set {
                if ((_kontenIndizesVerrechnungForderung != value)) {
                    _kontenIndizesVerrechnungForderung = value;
                    Changed = true;
                    this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("KontenIndizesVerrechnungForderung"));
                }
            }
        }
        
        public virtual string KontenIndizesVerrechnungVerbindlichkeiten {
            get {
                return _kontenIndizesVerrechnungVerbindlichkeiten;
            }
            set {
                if ((_kontenIndizesVerrechnungVerbindlichkeiten != value)) {
                    _kontenIndizesVerrechnungVerbindlichkeiten = value;
                    Changed = true;
                    this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("KontenIndizesVerrechnungVerbindlichkeiten"));
                }
            }
        }
        
        public virtual string KontenIndizesSonderbetriebseinnahmen {
            get {
                return _kontenIndizesSonderbetriebseinnahmen;
            }
            set {
                if ((_kontenIndizesSonderbetriebseinnahmen != value)) {
                    _kontenIndizesSonderbetriebseinnahmen = value;
                    Changed = true;
                    this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("KontenIndizesSonderbetriebseinnahmen"));
                }
            }
        }
        
        public virtual string KontenIndizesSonderbetriebsausgaben {
            get {
                return _kontenIndizesSonderbetriebsausgaben;
            }
            set {
                if ((_kontenIndizesSonderbetriebsausgaben != value)) {
                    _kontenIndizesSonderbetriebsausgaben = value;
                    Changed = true;
                    this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("KontenIndizesSonderbetriebsausgaben"));
                }
            }
        }
        
        public virtual string KontenIndizesGesellschafterDarlehen {
            get {
                return _kontenIndizesGesellschafterDarlehen;
            }
            set {
                if ((_kontenIndizesGesellschafterDarlehen != value)) {
                    _kontenIndizesGesellschafterDarlehen = value;
                    Changed = true;
                    this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("KontenIndizesGesellschafterDarlehen"));
                }
            }
        }
        
        public virtual string KontenIndizesBeteiligung {
            get {
                return _kontenIndizesBeteiligung;
            }
            set {
                if ((_kontenIndizesBeteiligung != value)) {
                    _kontenIndizesBeteiligung = value;
                    Changed = true;
                    this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("KontenIndizesBeteiligung"));
                }
            }
        }
        
        public virtual string KontenIndizesFestkapital {
            get {
                return _kontenIndizesFestkapital;
            }
            set {
                if ((_kontenIndizesFestkapital != value)) {
                    _kontenIndizesFestkapital = value;
                    Changed = true;
                    this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("KontenIndizesFestkapital"));
                }
            }
        }
        
        public virtual string KontenIndizesVariablesKapital {
            get {
                return _kontenIndizesVariablesKapital;
            }
            set {
                if ((_kontenIndizesVariablesKapital != value)) {
                    _kontenIndizesVariablesKapital = value;
                    Changed = true;
                    this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("KontenIndizesVariablesKapital"));
                }
            }
        }
        
        public virtual string KontenIndizesEntnahmen {
            get {
                return _kontenIndizesEntnahmen;
            }
            set {
                if ((_kontenIndizesEntnahmen != value)) {
                    _kontenIndizesEntnahmen = value;
                    Changed = true;
                    this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("KontenIndizesEntnahmen"));
                }
            }
        }
        
        public virtual string KontenIndizesEinlagen {
            get {
                return _kontenIndizesEinlagen;
            }
            set {
                if ((_kontenIndizesEinlagen != value)) {
                    _kontenIndizesEinlagen = value;
                    Changed = true;
                    this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("KontenIndizesEinlagen"));
                }
            }
        }
        
        /// <summary>
        /// Haftend and HaftendArt are independent properties: setting Haftend to false leaves
        /// HaftendArt as it was.
        /// </summary>
        [System.ComponentModel.TypeConverterAttribute(typeof(Vallalia.ComponentModel.JaNeinConverter))]
        public virtual bool Haftend {
            get {
                return _haftend;
            }
            set {
                if ((_haftend != value)) {
                    _haftend = value;
                    Changed = true;
                    this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Haftend"));
                }
            }
        }
        
        public virtual GesellschafterHaftungsart HaftendArt {
            get {
                return _haftendArt;
            }
            set {
                if ((_haftendArt != value)) {
                    _haftendArt = value;
                    Changed = true;
                    this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("HaftendArt"));
                }
            }
        }
        
        /// <summary>
        /// Stored as an enum on the partner itself; it is not derived from or checked against the
        /// kind of the referenced Person.
        /// </summary>
        public virtual GesellschafterRechtsform Rechtsform {
            get {
                return _rechtsform;
            }
            set {
                if ((_rechtsform != value)) {
                    _rechtsform = value;
                    Changed = true;
                    this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Rechtsform"));
                }
            }
        }
        
        /// <summary>
        /// The three balance flags are independent of the Mandant references below; a flag can be
        /// true while its Mandant is null, and the other way round.
        /// </summary>
        [System.ComponentModel.TypeConverterAttribute(typeof(Vallalia.ComponentModel.JaNeinConverter))]
        public virtual bool SonderbilanzAktiv {
            get {
                return _sonderbilanzAktiv;
            }
            set {
                if ((_sonderbilanzAktiv != value)) {
                    _sonderbilanzAktiv = value;
                    Changed = true;
                    this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("SonderbilanzAktiv"));
                }
            }
        }
        
        [System.ComponentModel.TypeConverterAttribute(typeof(Vallalia.ComponentModel.JaNeinConverter))]
        public virtual bool ErgaenzungsbilanzAktiv {
            get {
                return _ergaenzungsbilanzAktiv;
            }
            set {
                if ((_ergaenzungsbilanzAktiv != value)) {
                    _ergaenzungsbilanzAktiv = value;
                    Changed = true;
                    this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("ErgaenzungsbilanzAktiv"));
                }
            }
        }
        
        [System.ComponentModel.TypeConverterAttribute(typeof(Vallalia.ComponentModel.JaNeinConverter))]
        public virtual bool NegativbilanzAktiv {
            get {
                return _negativbilanzAktiv;
            }
            set {
                if ((_negativbilanzAktiv != value)) {
                    _negativbilanzAktiv = value;
                    Changed = true;
                    this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("NegativbilanzAktiv"));
                }
            }
        }
        
        /// <summary>
        /// The attribute declares that this reference is set to null when the referred Mandant is
        /// deleted, whereas Person declares a cascade. The setter syncs MandantNegativbilanzId the
        /// way Person syncs PersonId.
        /// </summary>
        [Vallalia.ComponentModel.OnReferredDeletedAttribute(Vallalia.ComponentModel.DeleteReferrerAction.SetNull)]
        [System.ComponentModel.DefaultValueAttribute(null)]
        public virtual Mandant MandantNegativbilanz {
            get {
                return _mandantNegativbilanz;
            }
            set {
                if ((_mandantNegativbilanz != value)) {
                    _mandantNegativbilanz = value;
                    Changed = true;
                    // Runs the id setter, which raises 'MandantNegativbilanzId' before
                    // 'MandantNegativbilanz' is raised below; null maps to id 0.
                    MandantNegativbilanzId = ((value != null) 
                                ? value.Id 
                                : 0);
                    this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("MandantNegativbilanz"));
                }
            }
        }
        
        /// <summary>
        /// Same reference and id handling as MandantNegativbilanz, applied to the Sonderbilanz
        /// Mandant.
        /// </summary>
        [Vallalia.ComponentModel.OnReferredDeletedAttribute(Vallalia.ComponentModel.DeleteReferrerAction.SetNull)]
        [System.ComponentModel.DefaultValueAttribute(null)]
        public virtual Mandant MandantSonderbilanz {
            get {
                return _mandantSonderbilanz;
            }
            set {
                if ((_mandantSonderbilanz != value)) {
                    _mandantSonderbilanz = value;
                    Changed = true;
                    // Null maps to id 0, and the id notification is raised before the reference
                    // notification below.
                    MandantSonderbilanzId = ((value != null) 
                                ? value.Id 
                                : 0);
                    this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("MandantSonderbilanz"));
                }
            }
        }
        
        /// <summary>
        /// Same reference and id handling as the other two Mandant properties, applied to the
        /// Ergaenzungsbilanz Mandant.
        /// </summary>
        [Vallalia.ComponentModel.OnReferredDeletedAttribute(Vallalia.ComponentModel.DeleteReferrerAction.SetNull)]
        [System.ComponentModel.DefaultValueAttribute(null)]
        public virtual Mandant MandantErgaenzungsbilanz {
            get {
                return _mandantErgaenzungsbilanz;
            }
            set {
                if ((_mandantErgaenzungsbilanz != value)) {
                    _mandantErgaenzungsbilanz = value;
                    Changed = true;
                    MandantErgaenzungsbilanzId = ((value != null) 
                                ? value.Id 
                                : 0);
                    this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("MandantErgaenzungsbilanz"));
                }
            }
        }
        
        public virtual Registerart Registerart {
            get {
                return _registerart;
            }
            set {
                if ((_registerart != value)) {
                    _registerart = value;
                    Changed = true;
                    this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Registerart"));
                }
            }
        }
        
        /// <summary>
        /// DateConverter and the "dd.MM.yyyy" format affect display only; the stored DateTime keeps
        /// its time of day.
        /// </summary>
        [System.ComponentModel.TypeConverterAttribute(typeof(Vallalia.ComponentModel.DateConverter))]
        [Vallalia.ComponentModel.DisplayFormatAttribute("dd.MM.yyyy")]
        public virtual System.DateTime Registereintragung {
            get {
                return _registereintragung;
            }
            set {
                // DateTime != compares ticks and ignores Kind, so a different time on the same day
                // counts as a change.
                if ((_registereintragung != value)) {
                    _registereintragung = value;
                    Changed = true;
                    this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Registereintragung"));
                }
            }
        }
        
        /// <summary>
        /// Compared by value in the setter and in BaseObjectEquals, like any other scalar.
        /// </summary>
        public virtual System.Guid Guid {
            get {
                return _guid;
            }
            set {
                if ((_guid != value)) {
                    _guid = value;
                    Changed = true;
                    this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Guid"));
                }
            }
        }


// -----------------------------------------------------------------------------------
//  Reference properties



        private bool _personLoaded;

        /// <summary>
        /// A plain flag: setting it neither marks Changed nor raises a notification. The PersonId
        /// setter clears it when the id moves away from the loaded Person; the Person setter and
        /// SetPerson leave it alone.
        /// </summary>
        [System.ComponentModel.BrowsableAttribute(false)]
        public bool PersonLoaded {
            get {
                return this._personLoaded;
            }
            set {
                this._personLoaded = value;
            }
        }

        /// <summary>
        /// The stored id; the getter reads it only when Person is null.
        /// </summary>
        private long _personId;
        public virtual long PersonId {
            get {
                // A loaded Person's Id takes precedence over the field. Example: with a Person of
                // Id 42 loaded and _personId 7, the getter returns 42; with Person null, it
                // returns 7.
                return this.Person?.Id ?? this._personId;
            }
            set {
                // Compared against the field, not the getter; setting the id to the stored value
                // returns without a notification or Changed.
                if ((this._personId == value))
                {
                    return;
                }
                this._personId = value;
                this.OnPropertyChanged("PersonId");
                this.Changed = true;
                // A loaded Person is dropped only when its Id differs; setting the id to the
                // loaded Person's own Id keeps the object.
                if ((this._person != null
                            && (this._person.Id != value))) {
                    // Clearing Person runs its setter, which sets Changed, calls PersonId = 0 and
                    // raises 'PersonId' and 'Person'; as a side effect this zeroes _personId.
                    this.Person = null;
                    this._personLoaded = false;
                    // Restores the requested id after Person = null zeroed it. Trace with a Person
                    // of Id 42 and a new value of 99: _personId goes 99, then 0, then 99 again.
                    // Person ends null, PersonLoaded ends false, and the getter returns 99 from
                    // the field.
                    this._personId = value;
                    this.OnPropertyChanged("PersonId");
                }
            }
        }

        /// <summary>
        /// Assigns the Person and its id directly, bypassing the setter: Changed is not touched,
        /// 'PersonId' is not raised and PersonLoaded is unchanged. 'Person' is raised only when
        /// raisePropertyChanged is true, and null sets the id to 0.
        /// </summary>
        protected internal void SetPerson(Person value, bool raisePropertyChanged) {
            this._person = value;
            if ((value == null)) {
                this._personId = 0;
            }
            else {
                this._personId = value.Id;
            }
            if (raisePropertyChanged) {
                this.OnPropertyChanged("Person");
            }
        }



        private bool _kapitalLoaded;

        /// <summary>
        /// A plain flag for the Kapital collection; neither FindKapital nor AddKapital reads it,
        /// and setting it raises nothing.
        /// </summary>
        [System.ComponentModel.BrowsableAttribute(false)]
        public bool KapitalLoaded {
            get {
                return this._kapitalLoaded;
            }
            set {
                this._kapitalLoaded = value;
            }
        }



// -----------------------------------------------------------------------------------
//  Reference properties



        private bool _mandantNegativbilanzLoaded;

        /// <summary>
        /// A plain flag like PersonLoaded; the MandantNegativbilanzId setter clears it when the id
        /// moves away from the loaded Mandant.
        /// </summary>
        [System.ComponentModel.BrowsableAttribute(false)]
        public bool MandantNegativbilanzLoaded {
            get {
                return this._mandantNegativbilanzLoaded;
            }
            set {
                this._mandantNegativbilanzLoaded = value;
            }
        }

        private long _mandantNegativbilanzId;
        public virtual long MandantNegativbilanzId {
            get {
                // The loaded Mandant's Id takes precedence; with no Mandant the field is returned,
                // which is 0 after a null assignment.
                return this.MandantNegativbilanz?.Id ?? this._mandantNegativbilanzId;
            }
            set {
                if ((this._mandantNegativbilanzId == value))
                {
                    return;
                }
                this._mandantNegativbilanzId = value;
                this.OnPropertyChanged("MandantNegativbilanzId");
                this.Changed = true;
                // Same drop-and-restore sequence as PersonId: setting MandantNegativbilanz to null
                // zeroes the field through the property setter, and the following lines put the
                // requested id back.
                if ((this._mandantNegativbilanz != null
                            && (this._mandantNegativbilanz.Id != value))) {
                    this.MandantNegativbilanz = null;
                    this._mandantNegativbilanzLoaded = false;
                    this._mandantNegativbilanzId = value;
                    this.OnPropertyChanged("MandantNegativbilanzId");
                }
            }
        }

        /// <summary>
        /// Assigns directly without Changed and without the id notification, as SetPerson does for
        /// Person; null sets the id to 0.
        /// </summary>
        protected internal void SetMandantNegativbilanz(Mandant value, bool raisePropertyChanged) {
            this._mandantNegativbilanz = value;
            if ((value == null)) {
                this._mandantNegativbilanzId = 0;
            }
            else {
                this._mandantNegativbilanzId = value.Id;
            }
            if (raisePropertyChanged) {
                this.OnPropertyChanged("MandantNegativbilanz");
            }
        }


// -----------------------------------------------------------------------------------
//  Reference properties



        private bool _mandantSonderbilanzLoaded;

        /// <summary>
        /// A flag without change tracking; the MandantSonderbilanzId setter clears it when it drops
        /// the loaded Mandant.
        /// </summary>
        [System.ComponentModel.BrowsableAttribute(false)]
        public bool MandantSonderbilanzLoaded {
            get {
                return this._mandantSonderbilanzLoaded;
            }
            set {
                this._mandantSonderbilanzLoaded = value;
            }
        }

        private long _mandantSonderbilanzId;
        public virtual long MandantSonderbilanzId {
            get {
                // Returns the loaded Mandant's Id if there is one, otherwise the stored field.
                return this.MandantSonderbilanz?.Id ?? this._mandantSonderbilanzId;
            }
            set {
                if ((this._mandantSonderbilanzId == value))
                {
                    return;
                }
                this._mandantSonderbilanzId = value;
                this.OnPropertyChanged("MandantSonderbilanzId");
                this.Changed = true;
                // Drops the loaded Mandant only when its Id differs from the new value; the next
                // lines then restore the id that the null assignment reset to 0.
                if ((this._mandantSonderbilanz != null
                            && (this._mandantSonderbilanz.Id != value))) {
                    this.MandantSonderbilanz = null;
                    this._mandantSonderbilanzLoaded = false;
                    this._mandantSonderbilanzId = value;
                    this.OnPropertyChanged("MandantSonderbilanzId");
                }
            }
        }

        /// <summary>
        /// Sets the Sonderbilanz Mandant and its id without marking Changed; the notification is
        /// optional.
        /// </summary>
        protected internal void SetMandantSonderbilanz(Mandant value, bool raisePropertyChanged) {
            this._mandantSonderbilanz = value;
            if ((value == null)) {
                this._mandantSonderbilanzId = 0;
            }
            else {
                this._mandantSonderbilanzId = value.Id;
            }
            if (raisePropertyChanged) {
                this.OnPropertyChanged("MandantSonderbilanz");
            }
        }


// -----------------------------------------------------------------------------------
//  Reference properties



        private bool _mandantErgaenzungsbilanzLoaded;

        /// <summary>
        /// A flag without change tracking; the MandantErgaenzungsbilanzId setter clears it when it
        /// drops the loaded Mandant.
        /// </summary>
        [System.ComponentModel.BrowsableAttribute(false)]
        public bool MandantErgaenzungsbilanzLoaded {
            get {
                return this._mandantErgaenzungsbilanzLoaded;
            }
            set {
                this._mandantErgaenzungsbilanzLoaded = value;
            }
        }

        private long _mandantErgaenzungsbilanzId;
        public virtual long MandantErgaenzungsbilanzId {
            get {
                // Returns the loaded Mandant's Id if there is one, otherwise the stored field.
                return this.MandantErgaenzungsbilanz?.Id ?? this._mandantErgaenzungsbilanzId;
            }
            set {
                if ((this._mandantErgaenzungsbilanzId == value))
                {
                    return;
                }
                this._mandantErgaenzungsbilanzId = value;
                this.OnPropertyChanged("MandantErgaenzungsbilanzId");
                this.Changed = true;
                // Follows the same drop-and-restore steps as the other id setters, so the final
                // field value equals the requested id.
                if ((this._mandantErgaenzungsbilanz != null
                            && (this._mandantErgaenzungsbilanz.Id != value))) {
                    this.MandantErgaenzungsbilanz = null;
                    this._mandantErgaenzungsbilanzLoaded = false;
                    this._mandantErgaenzungsbilanzId = value;
                    this.OnPropertyChanged("MandantErgaenzungsbilanzId");
                }
            }
        }

        /// <summary>
        /// Sets the Ergaenzungsbilanz Mandant and its id without marking Changed; the notification
        /// is optional.
        /// </summary>
        protected internal void SetMandantErgaenzungsbilanz(Mandant value, bool raisePropertyChanged) {
            this._mandantErgaenzungsbilanz = value;
            if ((value == null)) {
                this._mandantErgaenzungsbilanzId = 0;
            }
            else {
                this._mandantErgaenzungsbilanzId = value.Id;
            }
            if (raisePropertyChanged) {
                this.OnPropertyChanged("MandantErgaenzungsbilanz");
            }
        }


        /// <summary>
        /// Adds a prepared assignment to Kapital; this method itself does not check for overlapping
        /// ranges or repeated items.
        /// </summary>
        protected internal void AddKapital(StichtagZuordnung<GesellschafterKapital> item) {
            this._kapital.Add(item);
        }

        /// <summary>
        /// Wraps the capital item in an assignment with its validity range, adds it, and returns
        /// the wrapper. FindKapital later chooses by GueltigAb alone, so an entry added here with a
        /// later start hides earlier ones from that start onward.
        /// </summary>
        public StichtagZuordnung<GesellschafterKapital> AddKapital(GesellschafterKapital item, System.DateTime gueltigAb, System.DateTime gueltigBis) {
            StichtagZuordnung<GesellschafterKapital> result = new StichtagZuordnung<GesellschafterKapital>(item, gueltigAb, gueltigBis);
            this.AddKapital(result);
            return result;
        }

        /// <summary>
        /// String.Concat with a single object accepts a null Person without throwing; otherwise the
        /// text comes from the Person's ToString().
        /// </summary>
        public override string ToString() {
            return string.Concat(this.Person);
        }

        /// <summary>
        /// Puts the Kapital collection into its initialisation phase before the base object begins
        /// its own.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        protected override void BeginInitialize() {
            ((System.ComponentModel.ISupportInitialize)(this._kapital)).BeginInit();
            base.BeginInitialize();
        }

        /// <summary>
        /// Ends the collection's initialisation first and the base object's second, so the
        /// collection has finished its batch before base.EndInitialize runs.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        protected override void EndInitialize() {
            ((System.ComponentModel.ISupportInitialize)(this._kapital)).EndInit();
            base.EndInitialize();
        }

        /// <summary>
        /// The two-argument form passes true for treatNullAndEmptyArrayAsEqual and no ignore
        /// predicate, so every listed property is compared.
        /// </summary>
        public static bool BaseObjectEquals(GesellschafterBase x, GesellschafterBase y) {
            return GesellschafterBase.BaseObjectEquals(x, y, true);
        }

        /// <summary>
        /// Compares the scalar properties and reference ids in a fixed order and returns false at
        /// the first mismatch. Person and Mandant objects, Kapital, Konten and the Loaded flags
        /// take no part. Example: ignoreProperty = n =&gt; n == "Guid" makes two objects that
        /// differ only in Guid equal.
        /// </summary>
        public static bool BaseObjectEquals(GesellschafterBase x, GesellschafterBase y, bool treatNullAndEmptyArrayAsEqual, System.Predicate<string> ignoreProperty = null) {
            // The same reference, including both arguments being null, is equal.
            if ((object.ReferenceEquals(x, y) == true)) {
                return true;
            }
            else if (((x == null) 
                        || (y == null))) {
                // Exactly one null argument means unequal.
                return false;
            }
            else if (((ignoreProperty != null 
                            && (ignoreProperty("PersonId") == true)) 
                            || (x.PersonId == y.PersonId))) {
                // Every level uses the same test as the PersonId level above it: skipped when
                // ignoreProperty returns true for the exact property name, otherwise compared with
                // ==. PersonId is read through its getter, so a loaded Person and an unloaded
                // reference with the same id count as equal.
                if (((ignoreProperty != null 
                                && (ignoreProperty("Nummer") == true)) 
                                || (x.Nummer == y.Nummer))) {
                    // KapitalAnteil is compared numerically, so 10.0 and 10.00 are equal.
                    if (((ignoreProperty != null 
                                    && (ignoreProperty("KapitalAnteil") == true)) 
                                    || (x.KapitalAnteil == y.KapitalAnteil))) {
                        if (((ignoreProperty != null 
                                        && (ignoreProperty("KontoVerrechnungForderungen") == true)) 
                                        || (x.KontoVerrechnungForderungen == y.KontoVerrechnungForderungen))) {
                            if (((ignoreProperty != null 
                                            && (ignoreProperty("KontoVerrechnungVerbindlichkeiten") == true)) 
                                            || (x.KontoVerrechnungVerbindlichkeiten == y.KontoVerrechnungVerbindlichkeiten))) {
                                if (((ignoreProperty != null 
                                                && (ignoreProperty("KontoSonderbetriebseinnahmen") == true)) 
                                                || (x.KontoSonderbetriebseinnahmen == y.KontoSonderbetriebseinnahmen))) {
                                    if (((ignoreProperty != null 
                                                    && (ignoreProperty("KontoSonderbetriebsausgaben") == true)) 
                                                    || (x.KontoSonderbetriebsausgaben == y.KontoSonderbetriebsausgaben))) {
                                        if (((ignoreProperty != null 
                                                        && (ignoreProperty("KontoGesellschafterDarlehen") == true)) 
                                                        || (x.KontoGesellschafterDarlehen == y.KontoGesellschafterDarlehen))) {
                                            if (((ignoreProperty != null 
                                                            && (ignoreProperty("KontoBeteiligung") == true)) 
                                                            || (x.KontoBeteiligung == y.KontoBeteiligung))) {
                                                if (((ignoreProperty != null 
                                                                && (ignoreProperty("KontoFestkapital") == true)) 
                                                                || (x.KontoFestkapital == y.KontoFestkapital))) {
                                                    if (((ignoreProperty != null 
                                                                    && (ignoreProperty("KontoVariablesKapital") == true)) 
                                                                    || (x.KontoVariablesKapital == y.KontoVariablesKapital))) {
                                                        if (((ignoreProperty != null 
                                                                        && (ignoreProperty("KontoEntnahmen") == true)) 
                                                                        || (x.KontoEntnahmen == y.KontoEntnahmen))) {
                                                            if (((ignoreProperty != null 
                                                                            && (ignoreProperty("KontoEinlagen") == true)) 
                                                                            || (x.KontoEinlagen == y.KontoEinlagen))) {
                                                                // Strings are compared by value with ==; null equals
                                                                // only null, so null and an empty string differ.
                                                                if (((ignoreProperty != null 
                                                                                && (ignoreProperty("FSTVorlageAnschreiben") == true)) 
                                                                                || (x.FSTVorlageAnschreiben == y.FSTVorlageAnschreiben))) {
                                                                    if (((ignoreProperty != null 
                                                                                    && (ignoreProperty("FSTAnteilHalbeinkuenfte") == true)) 
                                                                                    || (x.FSTAnteilHalbeinkuenfte == y.FSTAnteilHalbeinkuenfte))) {
                                                                        if (((ignoreProperty != null 
                                                                                        && (ignoreProperty("FSTAnteilProzunterbetKapG") == true)) 
                                                                                        || (x.FSTAnteilProzunterbetKapG == y.FSTAnteilProzunterbetKapG))) {
                                                                            if (((ignoreProperty != null 
                                                                                            && (ignoreProperty("FSTBeteiligungIstNach") == true)) 
                                                                                            || (x.FSTBeteiligungIstNach == y.FSTBeteiligungIstNach))) {
                                                                                if (((ignoreProperty != null 
                                                                                                && (ignoreProperty("FSTZeichennummer") == true)) 
                                                                                                || (x.FSTZeichennummer == y.FSTZeichennummer))) {
                                                                                    if (((ignoreProperty != null 
                                                                                                    && (ignoreProperty("FSTEinlageLtHandelsregister") == true)) 
                                                                                                    || (x.FSTEinlageLtHandelsregister == y.FSTEinlageLtHandelsregister))) {
                                                                                        if (((ignoreProperty != null 
                                                                                                        && (ignoreProperty("FSTBeteiligterAufgeloest") == true)) 
                                                                                                        || (x.FSTBeteiligterAufgeloest == y.FSTBeteiligterAufgeloest))) {
                                                                                            if (((ignoreProperty != null 
                                                                                                            && (ignoreProperty("FSTAnteilBeteiligter") == true)) 
                                                                                                            || (x.FSTAnteilBeteiligter == y.FSTAnteilBeteiligter))) {
                                                                                                // The KontenIndizes strings follow the same value
                                                                                                // comparison, so a difference in case or whitespace
                                                                                                // is a mismatch.
                                                                                                if (((ignoreProperty != null 
                                                                                                                && (ignoreProperty("KontenIndizesVerrechnungForderung") == true)) 
                                                                                                                || (x.KontenIndizesVerrechnungForderung == y.KontenIndizesVerrechnungForderung))) {
                                                                                                    if (((ignoreProperty != null 
                                                                                                                    && (ignoreProperty("KontenIndizesVerrechnungVerbindlichkeiten") == true)) 
                                                                                                                    || (x.KontenIndizesVerrechnungVerbindlichkeiten == y.KontenIndizesVerrechnungVerbindlichkeiten))) {
                                                                                                        if (((ignoreProperty != null 
                                                                                                                        && (ignoreProperty("KontenIndizesSonderbetriebseinnahmen") == true)) 
                                                                                                                        || (x.KontenIndizesSonderbetriebseinnahmen == y.KontenIndizesSonderbetriebseinnahmen))) {
                                                                                                            if (((ignoreProperty != null 
                                                                                                                            && (ignoreProperty("KontenIndizesSonderbetriebsausgaben") == true)) 
                                                                                                                            || (x.KontenIndizesSonderbetriebsausgaben == y.KontenIndizesSonderbetriebsausgaben))) {
                                                                                                                if (((ignoreProperty != null 
                                                                                                                                && (ignoreProperty("KontenIndizesGesellschafterDarlehen") == true)) 
                                                                                                                                || (x.KontenIndizesGesellschafterDarlehen == y.KontenIndizesGesellschafterDarlehen))) {
                                                                                                                    if (((ignoreProperty != null 
                                                                                                                                    && (ignoreProperty("KontenIndizesBeteiligung") == true)) 
                                                                                                                                    || (x.KontenIndizesBeteiligung == y.KontenIndizesBeteiligung))) {
                                                                                                                        if (((ignoreProperty != null 
                                                                                                                                        && (ignoreProperty("KontenIndizesFestkapital") == true)) 
                                                                                                                                        || (x.KontenIndizesFestkapital == y.KontenIndizesFestkapital))) {
                                                                                                                            if (((ignoreProperty != null 
                                                                                                                                            && (ignoreProperty("KontenIndizesVariablesKapital") == true)) 
                                                                                                                                            || (x.KontenIndizesVariablesKapital == y.KontenIndizesVariablesKapital))) {
                                                                                                                                if (((ignoreProperty != null 
                                                                                                                                                && (ignoreProperty("KontenIndizesEntnahmen") == true)) 
                                                                                                                                                || (x.KontenIndizesEntnahmen == y.KontenIndizesEntnahmen))) {
                                                                                                                                    if (((ignoreProperty != null 
                                                                                                                                                    && (ignoreProperty("KontenIndizesEinlagen") == true)) 
                                                                                                                                                    || (x.KontenIndizesEinlagen == y.KontenIndizesEinlagen))) {
                                                                                                                                        // Bool and enum properties compare by value; for
                                                                                                                                        // enums that means by their underlying number.
                                                                                                                                        if (((ignoreProperty != null 
                                                                                                                                                        && (ignoreProperty("Haftend") == true)) 
                                                                                                                                                        || (x.Haftend == y.Haftend))) {
                                                                                                                                            if (((ignoreProperty != null 
                                                                                                                                                            && (ignoreProperty("HaftendArt") == true)) 
                                                                                                                                                            || (x.HaftendArt == y.HaftendArt))) {
                                                                                                                                                if (((ignoreProperty != null 
                                                                                                                                                                && (ignoreProperty("Rechtsform") == true)) 
                                                                                                                                                                || (x.Rechtsform == y.Rechtsform))) {
                                                                                                                                                    if (((ignoreProperty != null 
                                                                                                                                                                    && (ignoreProperty("SonderbilanzAktiv") == true)) 
                                                                                                                                                                    || (x.SonderbilanzAktiv == y.SonderbilanzAktiv))) {
                                                                                                                                                        if (((ignoreProperty != null 
                                                                                                                                                                        && (ignoreProperty("ErgaenzungsbilanzAktiv") == true)) 
                                                                                                                                                                        || (x.ErgaenzungsbilanzAktiv == y.ErgaenzungsbilanzAktiv))) {
                                                                                                                                                            if (((ignoreProperty != null 
                                                                                                                                                                            && (ignoreProperty("NegativbilanzAktiv") == true)) 
                                                                                                                                                                            || (x.NegativbilanzAktiv == y.NegativbilanzAktiv))) {
                                                                                                                                                                // Mandant references are compared through their id
                                                                                                                                                                // getters, so a loaded Mandant and an unloaded
                                                                                                                                                                // reference with the same id are equal.
                                                                                                                                                                if (((ignoreProperty != null 
                                                                                                                                                                                && (ignoreProperty("MandantNegativbilanzId") == true)) 
                                                                                                                                                                                || (x.MandantNegativbilanzId == y.MandantNegativbilanzId))) {
                                                                                                                                                                    if (((ignoreProperty != null 
                                                                                                                                                                                    && (ignoreProperty("MandantSonderbilanzId") == true)) 
                                                                                                                                                                                    || (x.MandantSonderbilanzId == y.MandantSonderbilanzId))) {
                                                                                                                                                                        if (((ignoreProperty != null 
                                                                                                                                                                                        && (ignoreProperty("MandantErgaenzungsbilanzId") == true)) 
                                                                                                                                                                                        || (x.MandantErgaenzungsbilanzId == y.MandantErgaenzungsbilanzId))) {
                                                                                                                                                                            if (((ignoreProperty != null 
                                                                                                                                                                                            && (ignoreProperty("Registerart") == true)) 
                                                                                                                                                                                            || (x.Registerart == y.Registerart))) {
                                                                                                                                                                                // DateTime == compares ticks only: the same instant
                                                                                                                                                                                // with a different Kind is equal, a different time
                                                                                                                                                                                // of day is not.
                                                                                                                                                                                if (((ignoreProperty != null 
                                                                                                                                                                                                && (ignoreProperty("Registereintragung") == true)) 
                                                                                                                                                                                                || (x.Registereintragung == y.Registereintragung))) {
                                                                                                                                                                                    // Guid is the last check; reaching return true means
                                                                                                                                                                                    // none of the compared properties differed.
                                                                                                                                                                                    if (((ignoreProperty != null 
                                                                                                                                                                                                    && (ignoreProperty("Guid") == true)) 
                                                                                                                                                                                                    || (x.Guid == y.Guid))) {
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
                    }
                }
            }
            // Any mismatch in the chain ends here, because every failed level falls through its
            // closing braces.
            return false;
        }
    }
}
