/*
 * Holds one invoice record with change tracking. Every property setter stores a new value only
 * when it differs from the current one, then sets Changed and raises PropertyChanged under the
 * property's name; assigning an equal value does nothing. Eight references to other objects each
 * have a long id twin and a Loaded flag, and the two are kept in step both ways: setting the
 * object writes its Id, and setting a different id drops the loaded object. The protected internal
 * Set methods fill a reference without touching Changed. BaseObjectEquals compares two records
 * field by field, using ids instead of referenced objects, and can skip properties by name.
 */
using Vallalia.ComponentModel;
using System;
using Vallalia.Kanzlei;
using Vallalia.Rechnungswesen;
using DrariRia;
using System.ComponentModel;

namespace Vallalia.Kanzlei
{
    /// <summary>
    /// Das Rechnungswesen der Betreuerbezogenen Aufgaben 
    /// </summary>
    [Serializable]
    public class OrgaRechnungBase : Vallalia.BaseObject
    {
        /// <summary>
        /// Does nothing beyond the base constructor, so every field starts at its type default:
        /// references and nullables null, ids 0, flags false, dates DateTime.MinValue.
        /// </summary>
        public OrgaRechnungBase() : base()
        { }

        /// <summary>
        /// The loaded Person object. While it is null, _personId below is the only record of which
        /// person is meant.
        /// </summary>
        private Person _person;
        /// <summary>
        /// Required and the cascade attribute are metadata read elsewhere; the setter accepts null
        /// and enforces neither.
        /// </summary>
        [Required(true)]
        [OnReferredDeleted(DeleteReferrerAction.Cascade)]
        [DefaultValue(null)]
        public virtual Person Person
        {
            get { return _person; }
            set
            {
                // Uses the type's != operator, so re-assigning the stored object neither marks the
                // record changed nor raises events.
                if (_person != value)
                {
                    // _person is assigned before PersonId is written so that the PersonId setter
                    // sees the new object, whose Id matches, and leaves it loaded; with the old
                    // object still stored, that setter would run Person = null and reset
                    // PersonLoaded.
                    _person = value;
                    Changed = true;
                    // A null Person writes 0. Example: assigning a Person with Id 42 over one with
                    // Id 17 sets _personId to 42 and raises the PersonId event, and only then the
                    // Person event on the next line.
                    PersonId = value != null ? value.Id : 0;
                    OnPropertyChanged(new PropertyChangedEventArgs("Person"));
                }
            }
        }
        /// <summary>
        /// Debitor refers to a Personenkonto and, unlike Person, has no Required attribute; its
        /// setter keeps DebitorId in step the same way.
        /// </summary>
        private Personenkonto _debitor;
        [DefaultValue(null)]
        public virtual Personenkonto Debitor
        {
            get { return _debitor; }
            set
            {
                if (_debitor != value)
                {
                    _debitor = value;
                    Changed = true;
                    DebitorId = value != null ? value.Id : 0;
                    OnPropertyChanged(new PropertyChangedEventArgs("Debitor"));
                }
            }
        }
        /// <summary>
        /// Plain value properties such as Nummer only store, set Changed and notify; they have no
        /// id twin and no Loaded flag.
        /// </summary>
        private int _nummer;
        [Required(true)]
        [DisplayFormat("0.")]
        public virtual int Nummer
        {
            get { return _nummer; }
            set
            {
                if (_nummer != value)
                {
                    _nummer = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Nummer"));
                }
            }
        }
        private RgTyp _typ;
        [Required(true)]
        public virtual RgTyp Typ
        {
            get { return _typ; }
            set
            {
                if (_typ != value)
                {
                    _typ = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Typ"));
                }
            }
        }
        /// <summary>
        /// DateTime equality compares ticks only, so a value that differs just in DateTimeKind
        /// counts as unchanged and is not stored.
        /// </summary>
        private DateTime _datum;
        [Required(true)]
        [DisplayFormat("dd.MM.yyyy")]
        [TypeConverter(typeof(Vallalia.ComponentModel.DateConverter))]
        public virtual DateTime Datum
        {
            get { return _datum; }
            set
            {
                if (_datum != value)
                {
                    _datum = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Datum"));
                }
            }
        }
        private RgVersandart _versandart;
        [Required(true)]
        public virtual RgVersandart Versandart
        {
            get { return _versandart; }
            set
            {
                if (_versandart != value)
                {
                    _versandart = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Versandart"));
                }
            }
        }
        private RgZahlungsart _zahlungsart;
        [Required(true)]
        public virtual RgZahlungsart Zahlungsart
        {
            get { return _zahlungsart; }
            set
            {
                if (_zahlungsart != value)
                {
                    _zahlungsart = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Zahlungsart"));
                }
            }
        }
        /// <summary>
        /// Optional reference; assigning null writes SepaMandatId 0, so an id of 0 reads as no
        /// mandate.
        /// </summary>
        private SepaMandat _sepaMandat;
        [DefaultValue(null)]
        public virtual SepaMandat SepaMandat
        {
            get { return _sepaMandat; }
            set
            {
                if (_sepaMandat != value)
                {
                    _sepaMandat = value;
                    Changed = true;
                    SepaMandatId = value != null ? value.Id : 0;
                    OnPropertyChanged(new PropertyChangedEventArgs("SepaMandat"));
                }
            }
        }
        /// <summary>
        /// Vorlage is both Required and DefaultValue(null); the setter itself accepts null and then
        /// writes VorlageId 0.
        /// </summary>
        private OrgaRgVorlage _vorlage;
        [Required(true)]
        [DefaultValue(null)]
        public virtual OrgaRgVorlage Vorlage
        {
            get { return _vorlage; }
            set
            {
                if (_vorlage != value)
                {
                    _vorlage = value;
                    Changed = true;
                    VorlageId = value != null ? value.Id : 0;
                    OnPropertyChanged(new PropertyChangedEventArgs("Vorlage"));
                }
            }
        }
        private DateTime _faelligAm;
        [Required(true)]
        [DisplayFormat("dd.MM.yyyy")]
        [TypeConverter(typeof(Vallalia.ComponentModel.DateConverter))]
        public virtual DateTime FaelligAm
        {
            get { return _faelligAm; }
            set
            {
                if (_faelligAm != value)
                {
                    _faelligAm = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("FaelligAm"));
                }
            }
        }
        /// <summary>
        /// String != compares contents ordinally, so null and an empty string are different values
        /// and switching between them marks the record changed.
        /// </summary>
        private string _verwendungszweck;
        public virtual string Verwendungszweck
        {
            get { return _verwendungszweck; }
            set
            {
                if (_verwendungszweck != value)
                {
                    _verwendungszweck = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Verwendungszweck"));
                }
            }
        }
        /// <summary>
        /// A second Person reference, separate from Person, with its own id field and Loaded flag;
        /// changing one never touches the other.
        /// </summary>
        private Person _abweichenderEmpfaenger;
        [DefaultValue(null)]
        public virtual Person AbweichenderEmpfaenger
        {
            get { return _abweichenderEmpfaenger; }
            set
            {
                if (_abweichenderEmpfaenger != value)
                {
                    _abweichenderEmpfaenger = value;
                    Changed = true;
                    AbweichenderEmpfaengerId = value != null ? value.Id : 0;
                    OnPropertyChanged(new PropertyChangedEventArgs("AbweichenderEmpfaenger"));
                }
            }
        }
        /// <summary>
        /// Required address reference; clearing it writes AnschriftId 0, as with the other
        /// references.
        /// </summary>
        private Anschrift _anschrift;
        [Required(true)]
        [DefaultValue(null)]
        public virtual Anschrift Anschrift
        {
            get { return _anschrift; }
            set
            {
                if (_anschrift != value)
                {
                    _anschrift = value;
                    Changed = true;
                    AnschriftId = value != null ? value.Id : 0;
                    OnPropertyChanged(new PropertyChangedEventArgs("Anschrift"));
                }
            }
        }
        /// <summary>
        /// The bool flags below use the same guarded setter; only a real flip from false to true or
        /// back sets Changed.
        /// </summary>
        private bool _includeGebSpiegel;
        [Required(true)]
        [TypeConverter(typeof(Vallalia.ComponentModel.JaNeinConverter))]
        public virtual bool IncludeGebSpiegel
        {
            get { return _includeGebSpiegel; }
            set
            {
                if (_includeGebSpiegel != value)
                {
                    _includeGebSpiegel = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("IncludeGebSpiegel"));
                }
            }
        }
        private bool _is13b;
        [Required(true)]
        [TypeConverter(typeof(Vallalia.ComponentModel.JaNeinConverter))]
        public virtual bool Is13b
        {
            get { return _is13b; }
            set
            {
                if (_is13b != value)
                {
                    _is13b = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Is13b"));
                }
            }
        }
        private bool _isBrutto;
        [Required(true)]
        [TypeConverter(typeof(JaNeinConverter))]
        public virtual bool IsBrutto
        {
            get { return _isBrutto; }
            set
            {
                if (_isBrutto != value)
                {
                    _isBrutto = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("IsBrutto"));
                }
            }
        }
        /// <summary>
        /// Lifted != on the nullable enum treats null and any enum value as different and two nulls
        /// as equal, so setting null twice raises one event.
        /// </summary>
        private AuslagenPauschaleArt? _auslagenPauschaleArt;
        public virtual AuslagenPauschaleArt? AuslagenPauschaleArt
        {
            get { return _auslagenPauschaleArt; }
            set
            {
                if (_auslagenPauschaleArt != value)
                {
                    _auslagenPauschaleArt = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("AuslagenPauschaleArt"));
                }
            }
        }
        /// <summary>
        /// Reference to the stored invoice document; its cascade attribute is the reverse
        /// counterpart of the one on Person, with a different enum type.
        /// </summary>
        private DokBase _pdf;
        [FullDisplayName("Rechnung")]
        [OnReferrerDeleted(DeleteReferredAction.Cascade)]
        [DefaultValue(null)]
        public virtual DokBase Pdf
        {
            get { return _pdf; }
            set
            {
                if (_pdf != value)
                {
                    _pdf = value;
                    Changed = true;
                    PdfId = value != null ? value.Id : 0;
                    OnPropertyChanged(new PropertyChangedEventArgs("Pdf"));
                }
            }
        }
        /// <summary>
        /// Nullable short; null is a distinct value from 0, so changing 0 to null is recorded as a
        /// change.
        /// </summary>
        private short? _rechtsgrundlage;
        [DisplayFormat("0.")]
        public virtual short? Rechtsgrundlage
        {
            get { return _rechtsgrundlage; }
            set
            {
                if (_rechtsgrundlage != value)
                {
                    _rechtsgrundlage = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Rechtsgrundlage"));
                }
            }
        }
        /// <summary>
        /// The Rd strings are stored on their own; nothing in this class copies values into them or
        /// updates them when Person, Anschrift or SepaMandat change.
        /// </summary>
        private string _rdFullName;
        [Required(true)]
        public virtual string RdFullName
        {
            get { return _rdFullName; }
            set
            {
                if (_rdFullName != value)
                {
                    _rdFullName = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("RdFullName"));
                }
            }
        }
        private string _rdBerufBranche;
        public virtual string RdBerufBranche
        {
            get { return _rdBerufBranche; }
            set
            {
                if (_rdBerufBranche != value)
                {
                    _rdBerufBranche = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("RdBerufBranche"));
                }
            }
        }


        private string _rdStrasseNrZusatz;
        [Required(true)]
        public virtual string RdStrasseNrZusatz
        {
            get { return _rdStrasseNrZusatz; }
            set
            {
                if (_rdStrasseNrZusatz != value)
                {
                    _rdStrasseNrZusatz = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("RdStrasseNrZusatz"));
                }
            }
        }
        private string _rdPlzOrt;
        [Required(true)]
        public virtual string RdPlzOrt
        {
            get { return _rdPlzOrt; }
            set
            {
                if (_rdPlzOrt != value)
                {
                    _rdPlzOrt = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("RdPlzOrt"));
                }
            }
        }
        private string _rdLand;
        public virtual string RdLand
        {
            get { return _rdLand; }
            set
            {
                if (_rdLand != value)
                {
                    _rdLand = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("RdLand"));
                }
            }
        }
        private string _rdIBAN;
        public virtual string RdIBAN
        {
            get { return _rdIBAN; }
            set
            {
                if (_rdIBAN != value)
                {
                    _rdIBAN = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("RdIBAN"));
                }
            }
        }
        private string _rdMandatsreferenz;
        public virtual string RdMandatsreferenz
        {
            get { return _rdMandatsreferenz; }
            set
            {
                if (_rdMandatsreferenz != value)
                {
                    _rdMandatsreferenz = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("RdMandatsreferenz"));
                }
            }
        }


        private string _rdMailadresse;
        public virtual string RdMailadresse
        {
            get { return _rdMailadresse; }
            set
            {
                if (_rdMailadresse != value)
                {
                    _rdMailadresse = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("RdMailadresse"));
                }
            }
        }
        /// <summary>
        /// Nullable date; null stays a valid stored value and compares unequal to any date.
        /// </summary>
        private DateTime? _versandAm;
        public virtual DateTime? VersandAm
        {
            get { return _versandAm; }
            set
            {
                if (_versandAm != value)
                {
                    _versandAm = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("VersandAm"));
                }
            }
        }


        /// <summary>
        /// Decimal equality ignores scale, so assigning 10.00m over 10.0m counts as no change and
        /// the stored value keeps its old scale.
        /// </summary>
        private decimal _nettoBetrag;
        [DisplayName("Netto")]
        [Description("Der Nettobetrag der Rechnung")]
        [DisplayFormat("N0")]
        public virtual decimal NettoBetrag
        {
            get { return _nettoBetrag; }
            set
            {
                if (_nettoBetrag != value)
                {
                    _nettoBetrag = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("NettoBetrag"));
                }
            }
        }
        private decimal _steuerBetrag;
        [DisplayName("Steuer")]
        [Description("Der Steuerbetrag der Rechnung")]
        [DisplayFormat("N0")]
        public virtual decimal SteuerBetrag
        {
            get { return _steuerBetrag; }
            set
            {
                if (_steuerBetrag != value)
                {
                    _steuerBetrag = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("SteuerBetrag"));
                }
            }
        }
        /// <summary>
        /// Nothing here ties Netto, Steuer and Brutto together; each is stored as assigned, so
        /// Brutto equalling Netto plus Steuer depends on the callers.
        /// </summary>
        private decimal _bruttoBetrag;
        [DisplayName("Brutto")]
        [Description("Der Bruttobetrag der Rechnung")]
        [DisplayFormat("N0")]
        public virtual decimal BruttoBetrag
        {
            get { return _bruttoBetrag; }
            set
            {
                if (_bruttoBetrag != value)
                {
                    _bruttoBetrag = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("BruttoBetrag"));
                }
            }
        }
        /// <summary>
        /// Gesperrt and GesperrtAm have separate setters; setting one does not fill or clear the
        /// other.
        /// </summary>
        private bool _gesperrt;
        [Required(true)]
        [TypeConverter(typeof(JaNeinConverter))]
        public virtual bool Gesperrt
        {
            get { return _gesperrt; }
            set
            {
                if (_gesperrt != value)
                {
                    _gesperrt = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Gesperrt"));
                }
            }
        }
        private DateTime? _gesperrtAm;
        [DisplayName("Gesperrt am")]
        public virtual DateTime? GesperrtAm
        {
            get { return _gesperrtAm; }
            set
            {
                if (_gesperrtAm != value)
                {
                    _gesperrtAm = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("GesperrtAm"));
                }
            }
        }
        /// <summary>
        /// Required enum; like Typ and Versandart it defaults to the enum's zero value until
        /// assigned.
        /// </summary>
        private RgStCalcArt _stCalcArt;
        [Required(true)]
        public virtual RgStCalcArt StCalcArt
        {
            get { return _stCalcArt; }
            set
            {
                if (_stCalcArt != value)
                {
                    _stCalcArt = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("StCalcArt"));
                }
            }
        }
        private FibuTyp _fibuTyp;
        public virtual FibuTyp FibuTyp
        {
            get { return _fibuTyp; }
            set
            {
                if (_fibuTyp != value)
                {
                    _fibuTyp = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("FibuTyp"));
                }
            }
        }
        private DateTime? _fibuUebernahmeAm;
        public virtual DateTime? FibuUebernahmeAm
        {
            get { return _fibuUebernahmeAm; }
            set
            {
                if (_fibuUebernahmeAm != value)
                {
                    _fibuUebernahmeAm = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("FibuUebernahmeAm"));
                }
            }
        }


        /// <summary>
        /// The Lastschrift date, amount, transfer date and booking are set independently; nothing
        /// here checks that they are filled together.
        /// </summary>
        private DateTime? _lastschriftEinzugAm;
        public virtual DateTime? LastschriftEinzugAm
        {
            get { return _lastschriftEinzugAm; }
            set
            {
                if (_lastschriftEinzugAm != value)
                {
                    _lastschriftEinzugAm = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("LastschriftEinzugAm"));
                }
            }
        }
        private decimal? _lastschriftBetrag;
        [DisplayFormat("N0")]
        public virtual decimal? LastschriftBetrag
        {
            get { return _lastschriftBetrag; }
            set
            {
                if (_lastschriftBetrag != value)
                {
                    _lastschriftBetrag = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("LastschriftBetrag"));
                }
            }
        }
        private DateTime? _lastschriftUebernahmeAm;
        public virtual DateTime? LastschriftUebernahmeAm
        {
            get { return _lastschriftUebernahmeAm; }
            set
            {
                if (_lastschriftUebernahmeAm != value)
                {
                    _lastschriftUebernahmeAm = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("LastschriftUebernahmeAm"));
                }
            }
        }
        /// <summary>
        /// Same reference-and-id scheme, tied to LastschriftBuchungId; the type is written fully
        /// qualified.
        /// </summary>
        private Vallalia.Rechnungswesen.BuchungBilanzBase _lastschriftBuchung;
        [DefaultValue(null)]
        public virtual Vallalia.Rechnungswesen.BuchungBilanzBase LastschriftBuchung
        {
            get { return _lastschriftBuchung; }
            set
            {
                if (_lastschriftBuchung != value)
                {
                    _lastschriftBuchung = value;
                    Changed = true;
                    LastschriftBuchungId = value != null ? value.Id : 0;
                    OnPropertyChanged(new PropertyChangedEventArgs("LastschriftBuchung"));
                }
            }
        }

        /// <summary>
        /// Can be set freely through PersonLoaded. Inside this class only the PersonId setter
        /// changes it, resetting it to false when it drops a mismatched Person; the Person setter
        /// and SetPerson leave it unchanged.
        /// </summary>
        private bool _personLoaded;
        [Browsable(false)]
        public bool PersonLoaded { get => _personLoaded; set => _personLoaded = value; }

        /// <summary>
        /// Because the getter reads Person.Id live, an Id the object takes on after assignment
        /// shows through PersonId even while this field still holds the older value.
        /// </summary>
        private long _personId;
        public virtual long PersonId
        {
            get
            {
                // Goes through the virtual Person getter, so an override of Person decides whose
                // Id is reported.
                if (Person != null)
                {
                    return Person.Id;
                }
                return _personId;
            }
            set
            {
                // Compares with the backing field, not with the getter; if Person is loaded with
                // Id 5 and _personId is also 5, assigning 5 does nothing.
                if (_personId != value) //nur bei neuem Wert
                {
                    _personId = value; //Backvalue immer setzen
                    // The PersonId event is raised before Changed is set, so a handler reading
                    // Changed during the event still sees the earlier state; the object setters do
                    // it the other way round.
                    OnPropertyChanged("PersonId");
                    Changed = true;
                    // Only a loaded object whose Id differs from the new id is dropped; an object
                    // that already has that Id stays loaded.
                    if (_person != null && _person.Id != value)
                    {
                        // Person = null runs the Person setter, which writes PersonId = 0, so
                        // _personId is 0 when it returns, which is why the value is restored
                        // below.
                        Person = null;
                        _personLoaded = false;
                        // Example: Person with Id 5 is loaded and PersonId = 9 is assigned.
                        // _personId becomes 9, Person = null drops the object and zeroes
                        // _personId, PersonLoaded becomes false, and this line puts 9 back, so
                        // PersonId then reads 9 with no object loaded.
                        _personId = value;
                        // Raised again because subscribers saw PersonId pass through 0 during the
                        // Person = null step and need the final value.
                        OnPropertyChanged("PersonId");
                    }
                }
            }
        }
        /// <summary>
        /// Setter for related property Person without raising Changed.
        ///<para>PropertyChanged is raised only if requested.</para>
        /// </summary>
        protected internal void SetPerson(Person value, bool raisePropertyChanged)
        {
            // Unlike the Person setter there is no equality guard, and even with
            // raisePropertyChanged true only the Person event is raised, never PersonId.
            _person = value;
            // Same id rule as the Person setter: null gives 0, otherwise the object's Id. Writing
            // the field directly skips the PersonId setter, so PersonLoaded and Changed stay as
            // they were.
            if (value == null)
            {
                _personId = 0;
            }
            else
            {
                _personId = value.Id;
            }
            if (raisePropertyChanged)
            {
                OnPropertyChanged("Person");
            }
        }

        /// <summary>
        /// DebitorLoaded, like the other Loaded flags, is hidden from property browsing by
        /// Browsable(false).
        /// </summary>
        private bool _debitorLoaded;
        [Browsable(false)]
        public bool DebitorLoaded { get => _debitorLoaded; set => _debitorLoaded = value; }

        /// <summary>
        /// Reads Debitor.Id while an object is loaded, otherwise the stored id; 0 means no debtor.
        /// </summary>
        private long _debitorId;
        public virtual long DebitorId
        {
            get
            {
                if (Debitor != null)
                {
                    return Debitor.Id;
                }
                return _debitorId;
            }
            set
            {
                if (_debitorId != value) //nur bei neuem Wert
                {
                    _debitorId = value; //Backvalue immer setzen
                    OnPropertyChanged("DebitorId");
                    Changed = true;
                    // Example: Debitor with Id 3 is loaded while _debitorId still holds 2;
                    // assigning DebitorId = 3 updates the field and sets Changed, but the Debitor
                    // stays because its Id already matches.
                    if (_debitor != null && _debitor.Id != value)
                    {
                        Debitor = null;
                        _debitorLoaded = false;
                        _debitorId = value;
                        OnPropertyChanged("DebitorId");
                    }
                }
            }
        }
        /// <summary>
        /// Setter for related property Debitor without raising Changed.
        ///<para>PropertyChanged is raised only if requested.</para>
        /// </summary>
        protected internal void SetDebitor(Personenkonto value, bool raisePropertyChanged)
        {
            _debitor = value;
            if (value == null)
            {
                _debitorId = 0;
            }
            else
            {
                _debitorId = value.Id;
            }
            if (raisePropertyChanged)
            {
                OnPropertyChanged("Debitor");
            }
        }

        /// <summary>
        /// Reset to false by the SepaMandatId setter when it drops a mismatched mandate;
        /// SetSepaMandat does not set it.
        /// </summary>
        private bool _sepaMandatLoaded;
        [Browsable(false)]
        public bool SepaMandatLoaded { get => _sepaMandatLoaded; set => _sepaMandatLoaded = value; }

        private long _sepaMandatId;
        public virtual long SepaMandatId
        {
            get
            {
                if (SepaMandat != null)
                {
                    return SepaMandat.Id;
                }
                return _sepaMandatId;
            }
            set
            {
                if (_sepaMandatId != value) //nur bei neuem Wert
                {
                    _sepaMandatId = value; //Backvalue immer setzen
                    OnPropertyChanged("SepaMandatId");
                    Changed = true;
                    if (_sepaMandat != null && _sepaMandat.Id != value)
                    {
                        // Clearing through the property setter, not the field, raises the
                        // SepaMandat and SepaMandatId events and sets Changed once more before the
                        // id is restored.
                        SepaMandat = null;
                        _sepaMandatLoaded = false;
                        _sepaMandatId = value;
                        OnPropertyChanged("SepaMandatId");
                    }
                }
            }
        }
        /// <summary>
        /// Setter for related property SepaMandat without raising Changed.
        ///<para>PropertyChanged is raised only if requested.</para>
        /// </summary>
        protected internal void SetSepaMandat(SepaMandat value, bool raisePropertyChanged)
        {
            // Stores the object even when the same one is already held, and still raises the
            // SepaMandat event if asked.
            _sepaMandat = value;
            if (value == null)
            {
                _sepaMandatId = 0;
            }
            else
            {
                _sepaMandatId = value.Id;
            }
            if (raisePropertyChanged)
            {
                OnPropertyChanged("SepaMandat");
            }
        }

        private bool _vorlageLoaded;
        [Browsable(false)]
        public bool VorlageLoaded { get => _vorlageLoaded; set => _vorlageLoaded = value; }

        private long _vorlageId;
        /// <summary>
        /// Same scheme as PersonId: the loaded Vorlage's Id wins over the stored value.
        /// </summary>
        public virtual long VorlageId
        {
            get
            {
                if (Vorlage != null)
                {
                    return Vorlage.Id;
                }
                return _vorlageId;
            }
            set
            {
                if (_vorlageId != value) //nur bei neuem Wert
                {
                    _vorlageId = value; //Backvalue immer setzen
                    OnPropertyChanged("VorlageId");
                    Changed = true;
                    if (_vorlage != null && _vorlage.Id != value)
                    {
                        // Dropping the Vorlage leaves a required reference empty until the caller
                        // loads the object for the new VorlageId.
                        Vorlage = null;
                        _vorlageLoaded = false;
                        _vorlageId = value;
                        OnPropertyChanged("VorlageId");
                    }
                }
            }
        }
        /// <summary>
        /// Setter for related property Vorlage without raising Changed.
        ///<para>PropertyChanged is raised only if requested.</para>
        /// </summary>
        protected internal void SetVorlage(OrgaRgVorlage value, bool raisePropertyChanged)
        {
            // Sets the backing fields only, so a Vorlage filled this way does not count as a
            // change.
            _vorlage = value;
            if (value == null)
            {
                _vorlageId = 0;
            }
            else
            {
                _vorlageId = value.Id;
            }
            if (raisePropertyChanged)
            {
                OnPropertyChanged("Vorlage");
            }
        }

        private bool _abweichenderEmpfaengerLoaded;
        [Browsable(false)]
        public bool AbweichenderEmpfaengerLoaded { get => _abweichenderEmpfaengerLoaded; set => _abweichenderEmpfaengerLoaded = value; }

        private long _abweichenderEmpfaengerId;
        /// <summary>
        /// Reports the loaded object's Id, otherwise the stored id; independent of PersonId even
        /// when both point at the same person.
        /// </summary>
        public virtual long AbweichenderEmpfaengerId
        {
            get
            {
                if (AbweichenderEmpfaenger != null)
                {
                    return AbweichenderEmpfaenger.Id;
                }
                return _abweichenderEmpfaengerId;
            }
            set
            {
                if (_abweichenderEmpfaengerId != value) //nur bei neuem Wert
                {
                    _abweichenderEmpfaengerId = value; //Backvalue immer setzen
                    OnPropertyChanged("AbweichenderEmpfaengerId");
                    Changed = true;
                    // A deviating recipient with a different Id is dropped so that the object and
                    // the id never name different persons.
                    if (_abweichenderEmpfaenger != null && _abweichenderEmpfaenger.Id != value)
                    {
                        AbweichenderEmpfaenger = null;
                        _abweichenderEmpfaengerLoaded = false;
                        _abweichenderEmpfaengerId = value;
                        OnPropertyChanged("AbweichenderEmpfaengerId");
                    }
                }
            }
        }
        /// <summary>
        /// Setter for related property AbweichenderEmpfaenger without raising Changed.
        ///<para>PropertyChanged is raised only if requested.</para>
        /// </summary>
        protected internal void SetAbweichenderEmpfaenger(Person value, bool raisePropertyChanged)
        {
            // Writes no AbweichenderEmpfaengerId event; callers that show the id must refresh it
            // themselves.
            _abweichenderEmpfaenger = value;
            if (value == null)
            {
                _abweichenderEmpfaengerId = 0;
            }
            else
            {
                _abweichenderEmpfaengerId = value.Id;
            }
            if (raisePropertyChanged)
            {
                OnPropertyChanged("AbweichenderEmpfaenger");
            }
        }

        private bool _anschriftLoaded;
        [Browsable(false)]
        public bool AnschriftLoaded { get => _anschriftLoaded; set => _anschriftLoaded = value; }

        private long _anschriftId;
        /// <summary>
        /// While an Anschrift is loaded, its Id is returned even if _anschriftId holds something
        /// else.
        /// </summary>
        public virtual long AnschriftId
        {
            get
            {
                if (Anschrift != null)
                {
                    return Anschrift.Id;
                }
                return _anschriftId;
            }
            set
            {
                if (_anschriftId != value) //nur bei neuem Wert
                {
                    _anschriftId = value; //Backvalue immer setzen
                    OnPropertyChanged("AnschriftId");
                    Changed = true;
                    if (_anschrift != null && _anschrift.Id != value)
                    {
                        // Example: Anschrift with Id 12 is loaded and AnschriftId = 0 is assigned.
                        // The field becomes 0, Anschrift = null writes 0 again with no effect, and
                        // the restore keeps 0, leaving no address at all.
                        Anschrift = null;
                        _anschriftLoaded = false;
                        _anschriftId = value;
                        OnPropertyChanged("AnschriftId");
                    }
                }
            }
        }
        /// <summary>
        /// Setter for related property Anschrift without raising Changed.
        ///<para>PropertyChanged is raised only if requested.</para>
        /// </summary>
        protected internal void SetAnschrift(Anschrift value, bool raisePropertyChanged)
        {
            // Lets the address be filled without touching Changed or AnschriftLoaded.
            _anschrift = value;
            if (value == null)
            {
                _anschriftId = 0;
            }
            else
            {
                _anschriftId = value.Id;
            }
            if (raisePropertyChanged)
            {
                OnPropertyChanged("Anschrift");
            }
        }

        private bool _pdfLoaded;
        [Browsable(false)]
        public bool PdfLoaded { get => _pdfLoaded; set => _pdfLoaded = value; }

        private long _pdfId;
        /// <summary>
        /// Reads the loaded document's Id, otherwise the stored one.
        /// </summary>
        public virtual long PdfId
        {
            get
            {
                if (Pdf != null)
                {
                    return Pdf.Id;
                }
                return _pdfId;
            }
            set
            {
                if (_pdfId != value) //nur bei neuem Wert
                {
                    _pdfId = value; //Backvalue immer setzen
                    OnPropertyChanged("PdfId");
                    Changed = true;
                    // A document with a different Id is dropped, so PdfLoaded is false afterwards
                    // even when the new id is nonzero.
                    if (_pdf != null && _pdf.Id != value)
                    {
                        Pdf = null;
                        _pdfLoaded = false;
                        _pdfId = value;
                        OnPropertyChanged("PdfId");
                    }
                }
            }
        }
        /// <summary>
        /// Setter for related property Pdf without raising Changed.
        ///<para>PropertyChanged is raised only if requested.</para>
        /// </summary>
        protected internal void SetPdf(DokBase value, bool raisePropertyChanged)
        {
            // Filling the document this way raises no PdfId event and leaves Changed unset.
            _pdf = value;
            if (value == null)
            {
                _pdfId = 0;
            }
            else
            {
                _pdfId = value.Id;
            }
            if (raisePropertyChanged)
            {
                OnPropertyChanged("Pdf");
            }
        }

        private bool _lastschriftBuchungLoaded;
        [Browsable(false)]
        public bool LastschriftBuchungLoaded { get => _lastschriftBuchungLoaded; set => _lastschriftBuchungLoaded = value; }

        private long _lastschriftBuchungId;
        /// <summary>
        /// Reads the loaded booking's Id, otherwise the stored one; 0 means no booking.
        /// </summary>
        public virtual long LastschriftBuchungId
        {
            get
            {
                if (LastschriftBuchung != null)
                {
                    return LastschriftBuchung.Id;
                }
                return _lastschriftBuchungId;
            }
            set
            {
                if (_lastschriftBuchungId != value) //nur bei neuem Wert
                {
                    _lastschriftBuchungId = value; //Backvalue immer setzen
                    OnPropertyChanged("LastschriftBuchungId");
                    Changed = true;
                    // A loaded booking with a different Id is dropped, and
                    // LastschriftBuchungLoaded falls back to false.
                    if (_lastschriftBuchung != null && _lastschriftBuchung.Id != value)
                    {
                        LastschriftBuchung = null;
                        _lastschriftBuchungLoaded = false;
                        _lastschriftBuchungId = value;
                        OnPropertyChanged("LastschriftBuchungId");
                    }
                }
            }
        }
        /// <summary>
        /// Setter for related property LastschriftBuchung without raising Changed.
        ///<para>PropertyChanged is raised only if requested.</para>
        /// </summary>
        protected internal void SetLastschriftBuchung(Vallalia.Rechnungswesen.BuchungBilanzBase value, bool raisePropertyChanged)
        {
            // Last of the Set methods; no equality guard and no Changed, like the others.
            _lastschriftBuchung = value;
            if (value == null)
            {
                _lastschriftBuchungId = 0;
            }
            else
            {
                _lastschriftBuchungId = value.Id;
            }
            if (raisePropertyChanged)
            {
                OnPropertyChanged("LastschriftBuchung");
            }
        }


        /// <summary>
        /// Passes true for treatNullAndEmptyArrayAsEqual and no filter, so every listed property
        /// takes part.
        /// </summary>
        public static bool BaseObjectEquals(OrgaRechnungBase x, OrgaRechnungBase y)
        {
            return BaseObjectEquals(x, y, true);
        }

        /// <summary>
        /// Reads everything through the public getters. Referenced objects are never compared, only
        /// their ids, so two records pointing at different Person instances with the same Id are
        /// equal here.
        /// </summary>
        public static bool BaseObjectEquals(OrgaRechnungBase x, OrgaRechnungBase y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
        {
            // x == y returns true at once; otherwise a single null side returns false, so the
            // checks below never read from null.
            if (x == y)
            {
                return true;
            }
            if (x == null || y == null)
            {
                return false;
            }

            // Each level passes when ignoreProperty returns true for that name or the values are
            // equal, and the first failing level skips every nested block. Example: with n => n ==
            // "Datum", two records differing in Datum and VersandAm pass the Datum level but fail
            // at VersandAm, giving false.
            if ((ignoreProperty != null && ignoreProperty("PersonId")) || x.PersonId == y.PersonId)
            {
            // Ids come from the getters: a loaded Debitor is compared by its live Id, an unloaded
            // one by the stored DebitorId, and a record with no debtor compares as 0.
            if ((ignoreProperty != null && ignoreProperty("DebitorId")) || x.DebitorId == y.DebitorId)
            {
            if ((ignoreProperty != null && ignoreProperty("Nummer")) || x.Nummer == y.Nummer)
            {
            if ((ignoreProperty != null && ignoreProperty("Typ")) || x.Typ == y.Typ)
            {
            // Compares ticks only, so dates that differ only in DateTimeKind count as equal.
            if ((ignoreProperty != null && ignoreProperty("Datum")) || x.Datum == y.Datum)
            {
            if ((ignoreProperty != null && ignoreProperty("Versandart")) || x.Versandart == y.Versandart)
            {
            if ((ignoreProperty != null && ignoreProperty("Zahlungsart")) || x.Zahlungsart == y.Zahlungsart)
            {
            if ((ignoreProperty != null && ignoreProperty("SepaMandatId")) || x.SepaMandatId == y.SepaMandatId)
            {
            if ((ignoreProperty != null && ignoreProperty("VorlageId")) || x.VorlageId == y.VorlageId)
            {
            if ((ignoreProperty != null && ignoreProperty("FaelligAm")) || x.FaelligAm == y.FaelligAm)
            {
            // Ordinal string comparison: null and an empty Verwendungszweck make two records
            // unequal, as does a difference in case.
            if ((ignoreProperty != null && ignoreProperty("Verwendungszweck")) || x.Verwendungszweck == y.Verwendungszweck)
            {
            if ((ignoreProperty != null && ignoreProperty("AbweichenderEmpfaengerId")) || x.AbweichenderEmpfaengerId == y.AbweichenderEmpfaengerId)
            {
            if ((ignoreProperty != null && ignoreProperty("AnschriftId")) || x.AnschriftId == y.AnschriftId)
            {
            if ((ignoreProperty != null && ignoreProperty("IncludeGebSpiegel")) || x.IncludeGebSpiegel == y.IncludeGebSpiegel)
            {
            if ((ignoreProperty != null && ignoreProperty("Is13b")) || x.Is13b == y.Is13b)
            {
            if ((ignoreProperty != null && ignoreProperty("IsBrutto")) || x.IsBrutto == y.IsBrutto)
            {
            // Two nulls are equal; a null and any value are not.
            if ((ignoreProperty != null && ignoreProperty("AuslagenPauschaleArt")) || x.AuslagenPauschaleArt == y.AuslagenPauschaleArt)
            {
            if ((ignoreProperty != null && ignoreProperty("PdfId")) || x.PdfId == y.PdfId)
            {
            if ((ignoreProperty != null && ignoreProperty("Rechtsgrundlage")) || x.Rechtsgrundlage == y.Rechtsgrundlage)
            {
            if ((ignoreProperty != null && ignoreProperty("RdFullName")) || x.RdFullName == y.RdFullName)
            {
            if ((ignoreProperty != null && ignoreProperty("RdBerufBranche")) || x.RdBerufBranche == y.RdBerufBranche)
            {
            if ((ignoreProperty != null && ignoreProperty("RdStrasseNrZusatz")) || x.RdStrasseNrZusatz == y.RdStrasseNrZusatz)
            {
            if ((ignoreProperty != null && ignoreProperty("RdPlzOrt")) || x.RdPlzOrt == y.RdPlzOrt)
            {
            if ((ignoreProperty != null && ignoreProperty("RdLand")) || x.RdLand == y.RdLand)
            {
            if ((ignoreProperty != null && ignoreProperty("RdIBAN")) || x.RdIBAN == y.RdIBAN)
            {
            if ((ignoreProperty != null && ignoreProperty("RdMandatsreferenz")) || x.RdMandatsreferenz == y.RdMandatsreferenz)
            {
            if ((ignoreProperty != null && ignoreProperty("RdMailadresse")) || x.RdMailadresse == y.RdMailadresse)
            {
            if ((ignoreProperty != null && ignoreProperty("VersandAm")) || x.VersandAm == y.VersandAm)
            {
            // Decimal equality ignores scale, so 10.0m and 10.00m match.
            if ((ignoreProperty != null && ignoreProperty("NettoBetrag")) || x.NettoBetrag == y.NettoBetrag)
            {
            if ((ignoreProperty != null && ignoreProperty("SteuerBetrag")) || x.SteuerBetrag == y.SteuerBetrag)
            {
            if ((ignoreProperty != null && ignoreProperty("BruttoBetrag")) || x.BruttoBetrag == y.BruttoBetrag)
            {
            if ((ignoreProperty != null && ignoreProperty("Gesperrt")) || x.Gesperrt == y.Gesperrt)
            {
            if ((ignoreProperty != null && ignoreProperty("GesperrtAm")) || x.GesperrtAm == y.GesperrtAm)
            {
            if ((ignoreProperty != null && ignoreProperty("StCalcArt")) || x.StCalcArt == y.StCalcArt)
            {
            if ((ignoreProperty != null && ignoreProperty("FibuTyp")) || x.FibuTyp == y.FibuTyp)
            {
            if ((ignoreProperty != null && ignoreProperty("FibuUebernahmeAm")) || x.FibuUebernahmeAm == y.FibuUebernahmeAm)
            {
            if ((ignoreProperty != null && ignoreProperty("LastschriftEinzugAm")) || x.LastschriftEinzugAm == y.LastschriftEinzugAm)
            {
            if ((ignoreProperty != null && ignoreProperty("LastschriftBetrag")) || x.LastschriftBetrag == y.LastschriftBetrag)
            {
            if ((ignoreProperty != null && ignoreProperty("LastschriftUebernahmeAm")) || x.LastschriftUebernahmeAm == y.LastschriftUebernahmeAm)
            {
            // The last of the compared properties; the property names passed to ignoreProperty are
            // the exact property names.
            if ((ignoreProperty != null && ignoreProperty("LastschriftBuchungId")) || x.LastschriftBuchungId == y.LastschriftBuchungId)
            {
            // Reached only when every listed property matched or was skipped; Id, Changed and the
            // Loaded flags are not compared.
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

            // Every failed level falls through the closing braces to this line.
            return false;
        }
    }
}
