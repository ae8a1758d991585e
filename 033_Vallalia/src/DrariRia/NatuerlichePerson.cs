/*
 * Holds the master data of a natural person. A current date-bound record in Daten carries names,
 * titles, jobs, family status, religion, spouse and nationality, and the read-only display
 * properties all read through it. Birth data, tax number and income types sit directly on the
 * object, while addresses and children sit in date-bound containers. Driver licence, ID card and
 * passport are each kept as an object plus an id, which the setters and the persistence-side Set
 * methods keep in step. SetDatenAll must load the full list of records before
 * SetDaten(StichtagZuordnung) or AddDaten can run; both throw otherwise.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Vallalia;
using Common = Vallalia.Common;

namespace DrariRia
{
    /// <summary>
    /// Business Object das den zeitabhängigen Teil der Stammdaten einer Person beschreibt
    /// </summary>
    [Serializable]
    [DisplayName("Natürliche Person")]
    [global::Vallalia.ComponentModel.PropertyDisplayOrder("Geschlecht|" +
                                                     "Vorname1|Vorname2|Name1|Name2|Titel1|Titel2|Titel3|Titel4|Geburtsname|Geburtsdatum|Geburtsort|Todestag|" +
                                                     "BerufTaetig|BerufErlernt|Konfession|Familienstand|FamilienstandSeit|" +
                                                     "Ausweis|Pass|Fuehrerschein|" +
                                                     "AnschriftWohnort|AnschriftPostfach|AnschriftLieferung|AnschriftZustelllung|AnschriftRechnung|AnschriftUrlaub|" +
                                                     "Kontakte|Bankverbindungen|Standardbanken|" +
                                                     "Ehegatte|Kinder|Beziehungen|GesetzlicheVertreter|" +
                                                     "SteuerIDNr|Einkunftsarten|Steuerpflichten|" +
                                                    "Objekte")]
    [global::Vallalia.ComponentModel.UseCategories(true)]
    public class NatuerlichePerson : Person
    {
        /// <summary>
        /// The current date-bound record. It is created in the constructor and otherwise replaced
        /// only by the reflection write in SetDaten(StichtagZuordnung), since Daten has no setter.
        /// SetDaten(item, gueltigAb, gueltigBis) changes its contents but keeps the same container.
        /// </summary>
        private StichtagZuordnung<NatPersDaten> _daten;
        private string _steuerIDNr;
        private Einkunftsarten _einkunftsarten;
        private string _geburtsort;
        private StichtagZuordnung<Anschrift> _anschriftUrlaub;
        /// <summary>
        /// Left unset, both dates hold default(DateTime), which is DateTime.MinValue. The setters
        /// compare with !=, so assigning that same value raises no event and does not mark the
        /// object Changed.
        /// </summary>
        private DateTime _geburtsdatum;
        private DateTime _todestag;
        private string _geburtsname;
        private StichtagZuordnung<StrassenAnschrift> _anschriftWohnort;
        private StichtagZuordnung<Anschrift> _anschriftUntern;
        private StichtagZuordnungCollection<Kind> _kinder;
        private Fuehrerschein _fuehrerschein;
        private Ausweis _ausweis;
        private Pass _pass;
        /// <summary>
        /// The Loaded flags are plain storage here. This class reads none of them; the only writes
        /// it makes are in the id setters, which clear the matching document flag when the loaded
        /// document no longer fits the new id.
        /// </summary>
        private bool _datenLoaded;
        private bool _anschriftUrlaubLoaded;
        private bool _anschriftWohnortLoaded;
        private bool _anschriftUnternLoaded;
        private bool _kinderLoaded;
        private bool _fuehrerscheinLoaded;
        /// <summary>
        /// Each document id is kept beside its object, so the id survives while the object is not
        /// loaded. The id getters prefer the loaded object's Id and fall back to this field.
        /// </summary>
        private long _fuehrerscheinId;
        private bool _ausweisLoaded;
        private long _ausweisId;
        private bool _passLoaded;
        private long _passId;
        /// <summary>
        /// Holds all date-bound records of the person; SetDatenAll fills it and AddDaten extends
        /// it. The list instance is never replaced, only cleared and refilled, so the read-only
        /// wrapper built over it stays valid.
        /// </summary>
        private List<StichtagZuordnung<NatPersDaten>> datenAll = new List<StichtagZuordnung<NatPersDaten>>();
        /// <summary>
        /// Built once, on the first read of DatenAll. As a ReadOnlyCollection it is a view over
        /// datenAll, so later changes to the list show through it.
        /// </summary>
        private ReadOnlyCollection<StichtagZuordnung<NatPersDaten>> datenAllReadOnly;
        /// <summary>
        /// Set only by SetDatenAll. SetDaten(StichtagZuordnung) and AddDaten(NatPersDaten) refuse
        /// to run while it is false.
        /// </summary>
        private bool datenAllLoaded = false;
        /// <summary>
        /// Single assignments that their getters create lazily, each bound back to this person.
        /// </summary>
        private Vertretungsberechtigung vertretungsBerechtigung;
        private Erziehungsberechtigung erziehungsBerechtigung;
        private Kostenuebernahme kostenUebernahme;
        private bool vertretungsberechtigungLoaded = false;
        private bool erziehungsberechtigungLoaded = false;
        private bool kostenuebernahmeLoaded = false;

        /// <summary>
        /// The three dictionaries are keyed by long. When a getter creates one lazily, it starts
        /// with one unchanged entry under key 0.
        /// </summary>
        private Dictionary<long, Vertretungsberechtigung> vertretungsBerechtigungen;

        private Dictionary<long, Erziehungsberechtigung> erziehungsBerechtigungen;

        private Dictionary<long, Kostenuebernahme> kostenUebernahmen;

        /// <summary>
        /// Erstellt eine neue Instanz vom Typ NatuerlichePerson
        /// </summary>
        public NatuerlichePerson()
        {
            // Daten starts with an empty NatPersDaten, so the display properties have a record to
            // read before any load. The address and child containers are created without content,
            // which means every field behind these getters starts out non-null.
            this._daten = new StichtagZuordnung<NatPersDaten>(new NatPersDaten());
            this._anschriftUrlaub = new StichtagZuordnung<Anschrift>();
            this._anschriftWohnort = new StichtagZuordnung<StrassenAnschrift>();
            this._anschriftUntern = new StichtagZuordnung<Anschrift>();
            this._kinder = new StichtagZuordnungCollection<Kind>();
        }
        #region Public Eigenschaften

        /// <summary>
        /// Ruft die Daten zum Stichtag ab
        /// </summary>
        [global::Vallalia.ComponentModel.OnReferrerDeleted(global::Vallalia.ComponentModel.DeleteReferredAction.Cascade)]
        [global::Vallalia.ComponentModel.ListBrowsable(false)]
        [global::Vallalia.ComponentModel.Required(true)]
        public virtual StichtagZuordnung<NatPersDaten> Daten
        {
            // Returns the container itself, so a caller that changes its Eigenschaft, GueltigAb or
            // GueltigBis changes this person's current record directly.
            get { return _daten; }
        }

        /// <summary>
        /// Die Steueridentifikationsnummer der Person
        /// </summary>
        [Category("6.  Steuerliche Erfassung")]
        [DisplayName("Steuer-Identifikationsnummer")]
        [Description("Die bundeseinheitliche und dauerhafte Identifikationsnummer von in Deutschland gemeldeten Bürgern für Steuerzwecke.")]
        [TypeConverter(typeof(global::Vallalia.ComponentModel.SteuerIdNummerConverter))]
        public virtual string SteuerIDNr
        {
            get { return this._steuerIDNr; }
            set
            {
                // All scalar setters follow the same pattern. Only a real change stores the value,
                // marks the object Changed and raises PropertyChanged with the property name, so
                // reassigning the current value leaves the object clean.
                if (this._steuerIDNr != value)
                {
                    this._steuerIDNr = value;
                    Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("SteuerIDNr"));
                }
            }
        }

        /// <summary>
        /// Ruft die Einkunftsarten dieser Person ab bzw. legt diese fest
        /// </summary>
        [Category("6.  Steuerliche Erfassung")]
        [Description("Die Einkunfstarten dieser Person.")]
        [global::Vallalia.ComponentModel.ListBrowsable(false)]
        public virtual Einkunftsarten Einkunftsarten
        {
            get { return this._einkunftsarten; }
            set
            {
                if (this._einkunftsarten != value)
                {
                    this._einkunftsarten = value;
                    Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("Einkunftsarten"));
                }
            }
        }

        /// <summary>
        /// Ruft den Geburtsort ab bzw. legt diesen fest
        /// </summary>
        [Category("1.1 Geburtsangaben")]
        [Description("Geburtsort.")]
        [global::Vallalia.ComponentModel.ListBrowsable(false)]
        public virtual string Geburtsort
        {
            get { return this._geburtsort; }
            set
            {
                // Strings compare by content with != in C#, so assigning an equal but distinct
                // string instance is not treated as a change.
                if (this._geburtsort != value)
                {
                    this._geburtsort = value;
                    Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("Geburtsort"));
                }
            }
        }

        /// <summary>
        /// Ruft die Urlaubsanschrift ab
        /// </summary>
        [Category("2.  Anschriften")]
        [DisplayName("Urlaubsanschrift")]
        [global::Vallalia.ComponentModel.OnReferrerDeleted(global::Vallalia.ComponentModel.DeleteReferredAction.CascadeOrphaned)]
        [global::Vallalia.ComponentModel.ListBrowsable(false)]
        public virtual StichtagZuordnung<Anschrift> AnschriftUrlaub
        {
            get { return this._anschriftUrlaub; }
        }

        /// <summary>
        /// Ruft das Geburtsdatum ab bzw. legt diese fest
        /// </summary>
        [Category("1.1 Geburtsangaben")]
        [Description("Geburtsdatum.")]
        [global::Vallalia.ComponentModel.DisplayFormat("dd.MM.yyyy")]
        [TypeConverter(typeof(global::Vallalia.ComponentModel.DateConverter))]
        [global::Vallalia.ComponentModel.ListBrowsable(false)]
        public virtual DateTime Geburtsdatum
        {
            get { return this._geburtsdatum; }
            set
            {
                if (this._geburtsdatum != value)
                {
                    this._geburtsdatum = value;
                    Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("Geburtsdatum"));
                }
            }
        }

        /// <summary>
        /// Ruft das Todestag ab bzw. legt diesen fest
        /// </summary>
        [Category("1.1 Geburtsangaben")]
        [global::Vallalia.ComponentModel.DisplayFormat("dd.MM.yyyy")]
        [TypeConverter(typeof(global::Vallalia.ComponentModel.DateConverter))]
        [global::Vallalia.ComponentModel.ListBrowsable(false)]
        public virtual DateTime Todestag
        {
            get { return this._todestag; }
            set
            {
                if (this._todestag != value)
                {
                    this._todestag = value;
                    Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("Todestag"));
                }
            }
        }

        /// <summary>
        /// Ruft den Geburtsnamen ab bzw. legt diesen fest
        /// </summary>
        [Category("1.1 Geburtsangaben")]
        [global::Vallalia.ComponentModel.ListBrowsable(false)]
        public virtual string Geburtsname
        {
            get { return this._geburtsname; }
            set
            {
                if (this._geburtsname != value)
                {
                    this._geburtsname = value;
                    Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("Geburtsname"));
                }
            }
        }

        /// <summary>
        /// Ruft die Wohnanschrift ab
        /// </summary>
        [Category("2.  Anschriften")]
        [DisplayName("Wohnanschrift")]
        [global::Vallalia.ComponentModel.OnReferrerDeleted(global::Vallalia.ComponentModel.DeleteReferredAction.CascadeOrphaned)]
        public virtual StichtagZuordnung<StrassenAnschrift> AnschriftWohnort
        {
            get { return this._anschriftWohnort; }
        }

        /// <summary>
        /// Ruft die Unternehmensanschrift ab 
        /// </summary>
        [DisplayName("Unternehmensanschrift")]
        [global::Vallalia.ComponentModel.OnReferrerDeleted(global::Vallalia.ComponentModel.DeleteReferredAction.CascadeOrphaned)]
        public virtual StichtagZuordnung<Anschrift> AnschriftUntern
        {
            get { return this._anschriftUntern; }
        }

        /// <summary>
        /// Ruft die Kinder dieser Person ab
        /// </summary>
        [Category("5.  Beziehungen")]
        [Description("Die Kinder dieser Person.")]
        [global::Vallalia.ComponentModel.OnReferrerDeleted(global::Vallalia.ComponentModel.DeleteReferredAction.CascadeOrphaned)]
        public virtual StichtagZuordnungCollection<Kind> Kinder
        {
            get { return this._kinder; }
        }

        /// <summary>
        /// Ruft den Führerschein ab
        /// </summary>
        [Category("1.5 Identitätsfeststellung")]
        [DisplayName("Führerschein")]
        [global::Vallalia.ComponentModel.OnReferrerDeleted(global::Vallalia.ComponentModel.DeleteReferredAction.Cascade)]
        [global::Vallalia.ComponentModel.ListBrowsable(false)]
        [DefaultValue(null)]
        public virtual Fuehrerschein Fuehrerschein
        {
            get { return _fuehrerschein; }
            set
            {
                if (_fuehrerschein != value)
                {
                    _fuehrerschein = value;
                    Changed = true;
                    // Routes the id through the FuehrerscheinId setter, and null maps to id 0.
                    // Because _fuehrerschein already holds the new value at this point, that
                    // setter's mismatch branch does not fire. Its FuehrerscheinId event, if the id
                    // changed, comes before the Fuehrerschein event below.
                    FuehrerscheinId = (value == null) ? 0 : value.Id;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("Fuehrerschein"));
                }
            }
        }

        /// <summary>
        /// Ruft den Ausweis ab
        /// </summary>
        [Category("1.5 Identitätsfeststellung")]
        [global::Vallalia.ComponentModel.OnReferrerDeleted(global::Vallalia.ComponentModel.DeleteReferredAction.Cascade)]
        [global::Vallalia.ComponentModel.ListBrowsable(false)]
        [DefaultValue(null)]
        public virtual Ausweis Ausweis
        {
            get { return _ausweis; }
            set
            {
                if (_ausweis != value)
                {
                    _ausweis = value;
                    Changed = true;
                    // Keeps AusweisId in step the same way: null gives 0, and because the field
                    // already holds value, the id setter does not drop it again.
                    AusweisId = (value == null) ? 0 : value.Id;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("Ausweis"));
                }
            }
        }

        /// <summary>
        /// Ruft den Reisepaß ab
        /// </summary>
        [Category("1.5 Identitätsfeststellung")]
        [DisplayName("Reisepass")]
        [global::Vallalia.ComponentModel.OnReferrerDeleted(global::Vallalia.ComponentModel.DeleteReferredAction.Cascade)]
        [global::Vallalia.ComponentModel.ListBrowsable(false)]
        [DefaultValue(null)]
        public virtual Pass Pass
        {
            get { return _pass; }
            set
            {
                if (_pass != value)
                {
                    _pass = value;
                    Changed = true;
                    // Keeps PassId in step, with null mapping to 0; the PassId setter sees a
                    // matching object and leaves it in place.
                    PassId = (value == null) ? 0 : value.Id;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("Pass"));
                }
            }
        }

        #region Anzeige-Eigenschaften

        /// <summary>
        /// Ruft den Namen ab.
        /// </summary>
        [Category("1.  Allgemein")]
        [DisplayName("Name 1")]
        [global::Vallalia.ComponentModel.Required(true)]
        [global::Vallalia.ComponentModel.ParentProperty("Daten")]
        public string Name1
        {
            // The display properties are read-only views of Daten.Eigenschaft, so edits must go
            // through that record. The null-conditional chain yields null when either the
            // container or its Eigenschaft is missing.
            get { return Daten?.Eigenschaft?.Name1 ?? null; }
        }

        /// <summary>
        /// Ruft den zweiten Teil des Namens ab
        /// </summary>
        [Category("1.  Allgemein")]
        [DisplayName("Name 2")]
        [Description("Teil des Namens, der in einer zweiten Zeile gedruckt werden soll.")]
        [global::Vallalia.ComponentModel.ListBrowsable(false)]
        [global::Vallalia.ComponentModel.ParentProperty("Daten")]
        public string Name2
        {
            get { return Daten?.Eigenschaft?.Name2 ?? null; }
        }

        /// <summary>
        /// Ruft die Anrede der Person ab
        /// </summary>
        [Category("1.  Allgemein")]
        [DisplayName("Anrede")]
        [Description("Die Anrede der Person.")]
        [global::Vallalia.ComponentModel.ParentProperty("Daten")]
        public Geschlechter Geschlecht
        {
            // For the enum values, a missing container or record reads as default(Geschlechter)
            // instead of throwing. Familienstand and Konfession below follow the same rule.
            get { return Daten?.Eigenschaft?.Geschlecht ?? default(Geschlechter); }
        }

        /// <summary>
        /// Ruft den Vornamen ab
        /// </summary>
        [Category("1.  Allgemein")]
        [DisplayName("Vorname 1")]
        [global::Vallalia.ComponentModel.ParentProperty("Daten")]
        public string Vorname1
        {
            get { return Daten?.Eigenschaft?.Vorname1 ?? null; }
        }

        /// <summary>
        /// Ruft den zweiten Vornamen ab
        /// </summary>
        [Category("1.  Allgemein")]
        [DisplayName("Vorname 2")]
        [global::Vallalia.ComponentModel.ListBrowsable(false)]
        [global::Vallalia.ComponentModel.ParentProperty("Daten")]
        public string Vorname2
        {
            get { return Daten?.Eigenschaft?.Vorname2 ?? null; }
        }

        /// <summary>
        /// Ruft den Titel 1 ab
        /// </summary>
        [Category("1.  Allgemein")]
        [DisplayName("Titel 1")]
        [Description("Wird vor Vorname 1 angezeigt.")]
        [global::Vallalia.ComponentModel.ListBrowsable(false)]
        [global::Vallalia.ComponentModel.ParentProperty("Daten")]
        public string Titel1
        {
            get { return Daten?.Eigenschaft?.Titel1 ?? null; }
        }

        /// <summary>
        /// Ruft den Titel 2 ab
        /// </summary>
        [Category("1.  Allgemein")]
        [DisplayName("Titel 2")]
        [Description("Wird nach Vorname 2 angezeigt.")]
        [global::Vallalia.ComponentModel.ListBrowsable(false)]
        [global::Vallalia.ComponentModel.ParentProperty("Daten")]
        public string Titel2
        {
            get { return Daten?.Eigenschaft?.Titel2 ?? null; }
        }

        /// <summary>
        /// Ruft den Titel 3 ab
        /// </summary>
        [Category("1.  Allgemein")]
        [DisplayName("Titel 3")]
        [Description("Wird vor Name1 angezeigt.")]
        [global::Vallalia.ComponentModel.ListBrowsable(false)]
        [global::Vallalia.ComponentModel.ParentProperty("Daten")]
        public string Titel3
        {
            get { return Daten?.Eigenschaft?.Titel3 ?? null; }
        }

        /// <summary>
        /// Ruft den Titel 4 ab
        /// </summary>
        [Category("1.  Allgemein")]
        [DisplayName("Titel 4")]
        [Description("Wird nach Name 2 angezeigt.")]
        [global::Vallalia.ComponentModel.ListBrowsable(false)]
        [global::Vallalia.ComponentModel.ParentProperty("Daten")]
        public string Titel4
        {
            get { return Daten?.Eigenschaft?.Titel4 ?? null; }
        }

        /// <summary>
        /// Ruft den erlernten Beruf ab
        /// </summary>
        [Category("1.2 Angaben zum Beruf")]
        [DisplayName("Erlernter Beruf")]
        [Description("Der erlernte Beruf.")]
        [global::Vallalia.ComponentModel.ListBrowsable(false)]
        [global::Vallalia.ComponentModel.ParentProperty("Daten")]
        public string BerufErlernt
        {
            get { return Daten?.Eigenschaft?.BerufErlernt ?? null; }
        }

        /// <summary>
        /// Ruft den ausgeübten Beruf ab
        /// </summary>
        [Category("1.2 Angaben zum Beruf")]
        [DisplayName("Ausgeübter Beruf")]
        [Description("Der momentan ausgeübte Beruf.")]
        [global::Vallalia.ComponentModel.ListBrowsable(false)]
        [global::Vallalia.ComponentModel.ParentProperty("Daten")]
        public string BerufTaetig
        {
            get { return Daten?.Eigenschaft?.BerufTaetig ?? null; }
        }

        /// <summary>
        /// Ruft den Familienstand ab
        /// </summary>
        [Category("1.4 Familienstand")]
        [Description("Familienstand der Person.")]
        [global::Vallalia.ComponentModel.ListBrowsable(false)]
        [global::Vallalia.ComponentModel.ParentProperty("Daten")]
        public Familienstaende Familienstand
        {
            get { return Daten?.Eigenschaft?.Familienstand ?? default(Familienstaende); }
        }

        /// <summary>
        /// Ruft das Datum der letzten Familienstandänderung ab
        /// </summary>
        [Category("1.4 Familienstand")]
        [DisplayName("Familienstand seit")]
        [Description("Datum der letzten Familienstandänderung (Hochzeitstag, Tag der Scheidung, Sterbetag des Partners, Tag dauerhafte Trennung)")]
        [global::Vallalia.ComponentModel.DisplayFormat("dd.MM.yyyy")]
        [TypeConverter(typeof(global::Vallalia.ComponentModel.DateConverter))]
        [global::Vallalia.ComponentModel.ListBrowsable(false)]
        [global::Vallalia.ComponentModel.ParentProperty("Daten")]
        public DateTime FamilienstandSeit
        {
            // A missing record reads as DateTime.MinValue, the same value an unset DateTime field
            // holds.
            get { return Daten?.Eigenschaft?.FamilienstandSeit ?? DateTime.MinValue; }
        }

        /// <summary>
        /// Ruft den Ehegatten ab
        /// </summary>
        [Category("5.  Beziehungen")]
        [DisplayName("Ehegatte")]
        [Description("Der Ehegatte dieser Person.")]
        [global::Vallalia.ComponentModel.OnReferredDeleted(global::Vallalia.ComponentModel.DeleteReferrerAction.SetNull)]
        [DefaultValue(null)]
        [global::Vallalia.ComponentModel.ListBrowsable(false)]
        [global::Vallalia.ComponentModel.ParentProperty("Daten")]
        public NatuerlichePerson Ehegatte
        {
            // The spouse comes from the current record, so it changes whenever Daten is switched
            // to a different record through SetDaten(StichtagZuordnung).
            get { return Daten?.Eigenschaft?.Ehegatte ?? null; }
        }

        /// <summary>
        /// Ruft die Konfession ab
        /// </summary>
        [Category("1.3 Religion")]
        [global::Vallalia.ComponentModel.ListBrowsable(false)]
        [global::Vallalia.ComponentModel.ParentProperty("Daten")]
        public Konfessionen Konfession
        {
            get { return Daten?.Eigenschaft?.Konfession ?? default(Konfessionen); }
        }

        /// <summary>
        /// Ruft die Staatsangehörigkeit ab
        /// </summary>
        [global::Vallalia.ComponentModel.OnReferredDeleted(global::Vallalia.ComponentModel.DeleteReferrerAction.SetNull)]
        [DefaultValue(null)]
        [global::Vallalia.ComponentModel.ParentProperty("Daten")]
        public global::DrariRia.Land Staatsangehoerig
        {
            get { return Daten?.Eigenschaft?.Staatsangehoerig ?? null; }
        }
        #endregion
        #endregion

        #region Public Properties (Nicht Editor Browsable)

        /// <summary>
        /// Setting this flag has no side effect in this class; neither do the other Loaded flags
        /// below.
        /// </summary>
        [Browsable(false)]
        public bool DatenLoaded
        {
            get { return this._datenLoaded; }
            set { this._datenLoaded = value; }
        }

        [Browsable(false)]
        public bool AnschriftUrlaubLoaded
        {
            get { return this._anschriftUrlaubLoaded; }
            set { this._anschriftUrlaubLoaded = value; }
        }

        [Browsable(false)]
        public bool AnschriftWohnortLoaded
        {
            get { return this._anschriftWohnortLoaded; }
            set { this._anschriftWohnortLoaded = value; }
        }

        [Browsable(false)]
        public bool AnschriftUnternLoaded
        {
            get { return this._anschriftUnternLoaded; }
            set { this._anschriftUnternLoaded = value; }
        }

        [Browsable(false)]
        public bool KinderLoaded
        {
            get { return this._kinderLoaded; }
            set { this._kinderLoaded = value; }
        }

        [Browsable(false)]
        public bool FuehrerscheinLoaded
        {
            get { return this._fuehrerscheinLoaded; }
            set { this._fuehrerscheinLoaded = value; }
        }

        /// <summary>
        /// Ruft die Id des Führerscheins ab bzw. legt diese fest
        /// </summary>
        public virtual long FuehrerscheinId
        {
            get
            {
                // Returns the loaded licence's Id when there is one, else the stored id. For
                // example, with no licence object and _fuehrerscheinId 12, it returns 12.
                return Fuehrerschein?.Id ?? this._fuehrerscheinId;
            }
            set
            {
                // The early return compares with the stored field, not the getter. A value equal
                // to the stored id is therefore ignored, even if a loaded licence carries a
                // different Id.
                if (_fuehrerscheinId == value) { return; }
                _fuehrerscheinId = value;
                this.OnPropertyChanged("FuehrerscheinId");
                Changed = true;
                // Worked trace with a licence of Id 5 loaded and the id set to 7. The field
                // becomes 7 and the event fires. Id 5 differs, so Fuehrerschein = null runs, and
                // its setter in turn sets FuehrerscheinId to 0 and raises both events. The loaded
                // flag is then cleared, the field is set back to 7 and one more event fires. The
                // end state is no object, id 7 and the flag false.
                if (_fuehrerschein != null && _fuehrerschein.Id != value)
                {
                    Fuehrerschein = null;
                    _fuehrerscheinLoaded = false;
                    // This line is needed because the nested Fuehrerschein = null call has just
                    // overwritten the field with 0. Without it the new id would be lost.
                    _fuehrerscheinId = value;
                    OnPropertyChanged("FuehrerscheinId");
                }
            }
        }

        /// <summary>
        /// Legt den Führerschein und dessen Id fest
        /// </summary>
        /// <param name="value">Der Führerschein oder null</param>
        /// <param name="raisePropertyChanged">Optionale Angabe, ob das entsprechende Ereignis ausgelöst werden soll</param>
        /// <remarks> Diese Methode soll vor allem von der Persistenz verwendet werden. Die "normale" Verwendung ist ueber die Eigenschaft: Fuehrerschein</remarks>
        protected internal void SetFuehrerschein(Fuehrerschein value, bool raisePropertyChanged)
        {
            // Writes both fields directly and bypasses the setters. There is no Changed mark and
            // no FuehrerscheinId event, and the loaded flag is left as it is.
            _fuehrerschein = value;
            if (value == null)
            {
                _fuehrerscheinId = 0;
            }
            else
            {
                _fuehrerscheinId = value.Id;
            }
            // Only the Fuehrerschein event is raised, and only when the caller asks for it.
            if (raisePropertyChanged) { OnPropertyChanged("Fuehrerschein"); }
        }




        [Browsable(false)]
        public bool AusweisLoaded
        {
            get { return this._ausweisLoaded; }
            set { this._ausweisLoaded = value; }
        }

        /// <summary>
        /// Ruft die Id des Ausweises ab bzw. legt diese fest
        /// </summary>
        public virtual long AusweisId
        {
            get
            {
                // Same rule as FuehrerscheinId: the loaded ID card's Id comes first, the stored id
                // otherwise.
                return Ausweis?.Id ?? this._ausweisId;
            }
            set
            {
                if (_ausweisId == value) { return; }
                _ausweisId = value;
                this.OnPropertyChanged("AusweisId");
                Changed = true;
                // Works like the licence id setter. A loaded ID card with a mismatching Id is
                // dropped via Ausweis = null, which resets the field to 0 through this setter, so
                // the field is written again afterwards.
                if (_ausweis != null && _ausweis.Id != value)
                {
                    Ausweis = null;
                    _ausweisLoaded = false;
                    _ausweisId = value;
                    OnPropertyChanged("AusweisId");
                }
            }
        }

        /// <summary>
        /// Legt den Ausweis und dessen Id fest
        /// </summary>
        /// <param name="value">Der Ausweis oder null</param>
        /// <param name="raisePropertyChanged">Optionale Angabe, ob das entsprechende Ereignis ausgelöst werden soll</param>
        /// <remarks> Diese Methode soll vor allem von der Persistenz verwendet werden. Die "normale" Verwendung ist ueber die Eigenschaft: Ausweis</remarks>
        protected internal void SetAusweis(Ausweis value, bool raisePropertyChanged)
        {
            // Persistence-side path that sets both object and id, with no Changed mark and no
            // AusweisId event.
            _ausweis = value;
            if (value == null)
            {
                _ausweisId = 0;
            }
            else
            {
                _ausweisId = value.Id;
            }
            if (raisePropertyChanged) { OnPropertyChanged("Ausweis"); }
        }

        [Browsable(false)]
        public bool PassLoaded
        {
            get { return this._passLoaded; }
            set { this._passLoaded = value; }
        }

        /// <summary>
        /// Ruft die Id des Reisepasses ab bzw. legt diese fest
        /// </summary>
        public virtual long PassId
        {
            get
            {
                // Returns the loaded passport's Id when there is one, otherwise the stored
                // _passId.
                return Pass?.Id ?? this._passId;
            }
            set
            {
                if (_passId == value) { return; }
                _passId = value;
                this.OnPropertyChanged("PassId");
                Changed = true;
                // As with the other documents, a loaded passport whose Id differs is released and
                // its loaded flag cleared. The second write restores the new id after Pass = null
                // has set it to 0.
                if (_pass != null && _pass.Id != value)
                {
                    Pass = null;
                    _passLoaded = false;
                    _passId = value;
                    OnPropertyChanged("PassId");
                }
            }
        }

        /// <summary>
        /// Legt den Reisepass und dessen Id fest
        /// </summary>
        /// <param name="value">Der Pass oder null</param>
        /// <param name="raisePropertyChanged">Optionale Angabe, ob das entsprechende Ereignis ausgelöst werden soll</param>
        /// <remarks> Diese Methode soll vor allem von der Persistenz verwendet werden. Die "normale" Verwendung ist ueber die Eigenschaft: Pass</remarks>
        protected internal void SetPass(Pass value, bool raisePropertyChanged)
        {
            // Sets the passport and its id together without marking Changed; 0 stands for no
            // passport.
            _pass = value;
            if (value == null)
            {
                _passId = 0;
            }
            else
            {
                _passId = value.Id;
            }
            if (raisePropertyChanged) { OnPropertyChanged("Pass"); }
        }

        /// <summary>
        /// Legt die Daten zum Stichtag fest
        /// </summary>
        /// <param name="item">Die Daten</param>
        /// <param name="gueltigAb">Das Datum ab dem die Daten gelten</param>
        /// <param name="gueltigBis">Das Datum bis zu der die Daten gelten</param>
        public void SetDaten(NatPersDaten item, DateTime gueltigAb, DateTime gueltigBis)
        {
            // Fills the existing container in place rather than replacing it, so anything holding
            // the Daten reference sees the new values. No Changed mark or event is raised in this
            // class.
            this._daten.Eigenschaft = item;
            this._daten.GueltigAb = gueltigAb;
            this._daten.GueltigBis = gueltigBis;
        }

        /// <summary>
        /// Legt die Urlaubsanschrift zum Stichtag fest
        /// </summary>
        /// <param name="item">Die Urlaubsanschrift</param>
        /// <param name="gueltigAb">Das Datum ab dem die Anschrift gilt</param>
        /// <param name="gueltigBis">Das Datum bis zu der die Anschrift gilt</param>
        public void SetAnschriftUrlaub(Anschrift item, DateTime gueltigAb, DateTime gueltigBis)
        {
            // Like SetDaten, this and the next two methods write into the container the
            // constructor created.
            this._anschriftUrlaub.Eigenschaft = item;
            this._anschriftUrlaub.GueltigAb = gueltigAb;
            this._anschriftUrlaub.GueltigBis = gueltigBis;
        }

        /// <summary>
        /// Legt die Wohnanschrift zum Stichtag fest
        /// </summary>
        /// <param name="item">Die Wohnanschrift</param>
        /// <param name="gueltigAb">Das Datum ab dem die Anschrift gilt</param>
        /// <param name="gueltigBis">Das Datum bis zu der die Anschrift gilt</param>
        public void SetAnschriftWohnort(StrassenAnschrift item, DateTime gueltigAb, DateTime gueltigBis)
        {
            this._anschriftWohnort.Eigenschaft = item;
            this._anschriftWohnort.GueltigAb = gueltigAb;
            this._anschriftWohnort.GueltigBis = gueltigBis;
        }

        /// <summary>
        /// Legt die Unternehmensanschrift for einen bestimmten Stichtag fest
        /// </summary>
        /// <param name="item">Die Anschrift</param>
        /// <param name="gueltigAb">Das Datum ab dem die Anschrift gilt</param>
        /// <param name="gueltigBis">Das Datum bis zu der die Anschrift gilt</param>
        public void SetAnschriftUntern(Anschrift item, DateTime gueltigAb, DateTime gueltigBis)
        {
            this._anschriftUntern.Eigenschaft = item;
            this._anschriftUntern.GueltigAb = gueltigAb;
            this._anschriftUntern.GueltigBis = gueltigBis;
        }

        /// <summary>
        /// Fuegt ein Element der Kinder Collection hinzu
        /// </summary>
        /// <param name="item">Das Element das hinzugefuegt werden soll</param>
        /// <remarks>Die Add methode ist als "protected internal" deklariert um den einfachen
        /// austausch von StichtagZuordnungCollection's  zu ermoeglichen. 
        /// Zum hinzufuege von Elementem verwenden sie bitte die die Methode AddKinder</remarks>
        protected internal void AddKinder(StichtagZuordnung<Kind> item)
        {
            // This overload adds an existing assignment as it is. The public overload below first
            // wraps a child and its validity range, then calls this one.
            this._kinder.Add(item);
        }

        /// <summary>
        /// Erstellt eine neue Zuordung und fuegt diese der Kinder Collection hinzu 
        /// </summary>
        /// <param name="item">Das Kind</param>
        /// <param name="gueltigAb">Das Datum ab dem die Zuordnung gilt</param>
        /// <param name="gueltigBis">Das Datum bis zu der die Zuordnung gilt</param>
        public StichtagZuordnung<Kind> AddKinder(Kind item, DateTime gueltigAb, DateTime gueltigBis)
        {
            // Returns the new assignment, which is the same object now held in Kinder.
            StichtagZuordnung<Kind> zuo = new StichtagZuordnung<Kind>(item, gueltigAb, gueltigBis);
            this.AddKinder(zuo);
            return zuo;
        }

        #endregion

        public override string ToString()
        {
            // C# concatenation turns null parts into empty text while the separators stay. With
            // Name1 "N", Vorname1 "V" and both second names null, the result is "N , V ".
            return this.Name1 + " " + this.Name2 + ", " + this.Vorname1 + " " + this.Vorname2;
        }

        #region Overrides ObjectBase

        /// <summary>
        /// Starts initialisation on the five date-bound containers before the base does;
        /// EndInitialize later ends them in the same order, again before the base. The explicit
        /// casts require each container type to implement ISupportInitialize.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        protected override void BeginInitialize()
        {
            ((System.ComponentModel.ISupportInitialize)(this._daten)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._anschriftUrlaub)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._anschriftWohnort)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._anschriftUntern)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._kinder)).BeginInit();
            base.BeginInitialize();
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        protected override void EndInitialize()
        {
            ((System.ComponentModel.ISupportInitialize)(this._daten)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._anschriftUrlaub)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._anschriftWohnort)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._anschriftUntern)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._kinder)).EndInit();
            // The base EndInitialize runs last, after every container has ended its own
            // initialisation.
            base.EndInitialize();
        }

        #endregion

        #region Statische Vergleichsmethoden

        /// <summary>
        /// Vergleicht zwei Instaze miteinander
        /// </summary>
        /// <param name="x">Die zu vergleichende Instanz</param>
        /// <param name="y">Die andere zu vergleichende Instanz</param>
        /// <returns><c>true</c> wenn die beiden Instanzen gleich sind, sonst <c>false</c></returns>
        public static bool BaseObjectEquals(NatuerlichePerson x, NatuerlichePerson y)
        {
            // Shorthand that passes true for treatNullAndEmptyArrayAsEqual and no ignore
            // predicate.
            return BaseObjectEquals(x, y, true);
        }

        /// <summary>
        /// Vergleicht zwei Instaze miteinander
        /// </summary>
        /// <param name="x">Die zu vergleichende Instanz</param>
        /// <param name="y">Die andere zu vergleichende Instanz</param>
        /// <param name="treatNullAndEmptyArrayAsEqual"><c>true</c> wenn null und Array.Empty gleich sind, sonst <c>false</c></param>
        /// <param name="ignoreProperty">Optionaler Delegate, mit dem sich einzelne Eigenschaften beim Vergleichsvorgang ignorieren lassen werden</param>
        /// <returns><c>true</c> wenn die beiden Instanzen gleich sind, sonst <c>false</c></returns>
        public static bool BaseObjectEquals(NatuerlichePerson x, NatuerlichePerson y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
        {
            // ReferenceEquals also covers both arguments being null, which counts as equal.
            if (object.ReferenceEquals(x, y)) { return true; }
            // If one is null, but not both, return false.
            if ((x == null) || (y == null)) { return false; }
            // Check the baseclass
            if (!Person.BaseObjectEquals(x, y, treatNullAndEmptyArrayAsEqual, ignoreProperty))
            { return false; }
            // Each check passes when the predicate marks the property as ignored or when the
            // values match. For example, ignoreProperty = n => n == "PassId" lets two persons that
            // differ only in PassId compare equal. Strings use ==, so null and "" differ here;
            // this method passes treatNullAndEmptyArrayAsEqual only to the base comparison.
            if ((ignoreProperty != null && ignoreProperty("SteuerIDNr")) || x.SteuerIDNr == y.SteuerIDNr) { } else { return false; }
            if ((ignoreProperty != null && ignoreProperty("Einkunftsarten")) || x.Einkunftsarten == y.Einkunftsarten) { } else { return false; }
            if ((ignoreProperty != null && ignoreProperty("Geburtsort")) || x.Geburtsort == y.Geburtsort) { } else { return false; }
            if ((ignoreProperty != null && ignoreProperty("Geburtsdatum")) || x.Geburtsdatum == y.Geburtsdatum) { } else { return false; }
            if ((ignoreProperty != null && ignoreProperty("Todestag")) || x.Todestag == y.Todestag) { } else { return false; }
            if ((ignoreProperty != null && ignoreProperty("Geburtsname")) || x.Geburtsname == y.Geburtsname) { } else { return false; }
            // The documents are compared by id through the getters, so a loaded object and a bare
            // stored id with the same value count as equal. This method does not compare Daten,
            // the addresses or the children.
            if ((ignoreProperty != null && ignoreProperty("FuehrerscheinId")) || x.FuehrerscheinId == y.FuehrerscheinId) { } else { return false; }
            if ((ignoreProperty != null && ignoreProperty("AusweisId")) || x.AusweisId == y.AusweisId) { } else { return false; }
            if ((ignoreProperty != null && ignoreProperty("PassId")) || x.PassId == y.PassId) { } else { return false; }
            // Reached only when the base check and all nine property checks pass.
            return true;
        }
        #endregion

        #region Zuordnungen

        public Vertretungsberechtigung Vertretungsberechtigung
        {
            get
            {
                // Created on the first read and bound to this person. Changed is reset, so reading
                // the assignment alone does not count as an edit.
                if (vertretungsBerechtigung == null)
                {
                    vertretungsBerechtigung = new Vertretungsberechtigung();
                    vertretungsBerechtigung.Person = this;
                    vertretungsBerechtigung.Changed = false;
                }
                return vertretungsBerechtigung;
            }
            set
            {
                // Stores any value, including null, without marking Changed. After null is
                // assigned, the next read creates a fresh instance.
                vertretungsBerechtigung = value;
                OnPropertyChanged("Vertretungsberechtigung");
            }
        }

        public Dictionary<long, Vertretungsberechtigung> Vertretungsberechtigungen
        {
            get
            {
                // Created on the first read with one fresh, unchanged entry under key 0, bound to
                // this person. That entry is a separate instance from the one returned by the
                // Vertretungsberechtigung property.
                if (vertretungsBerechtigungen == null)
                {
                    vertretungsBerechtigungen = new Dictionary<long, Vertretungsberechtigung>();
                    Vertretungsberechtigung bearbvertreter = new Vertretungsberechtigung();
                    bearbvertreter.Person = this;
                    bearbvertreter.Changed = false;
                    vertretungsBerechtigungen.Add(0, bearbvertreter);
                }

                return vertretungsBerechtigungen;
            }
            set
            {
                // Replaces the dictionary without raising an event. Assigning null makes the next
                // read rebuild it with only the key 0 entry.
                vertretungsBerechtigungen = value;
            }
        }

        public Erziehungsberechtigung Erziehungsberechtigung
        {
            get
            {
                // Same lazy creation as Vertretungsberechtigung: bound to this person and reset to
                // unchanged.
                if (erziehungsBerechtigung == null)
                {
                    erziehungsBerechtigung = new Erziehungsberechtigung();
                    erziehungsBerechtigung.Person = this;
                    erziehungsBerechtigung.Changed = false;
                }
                return erziehungsBerechtigung;
            }
            set
            {
                // Like the other assignment setters, this accepts null, which leads to a fresh
                // instance on the next read.
                erziehungsBerechtigung = value;
                OnPropertyChanged("Erziehungsberechtigung");
            }
        }

        public Dictionary<long, Erziehungsberechtigung> Erziehungsberechtigungen
        {
            get
            {
                if (erziehungsBerechtigungen == null)
                {
                    // Same lazy setup as Vertretungsberechtigungen, with a key 0 entry that is
                    // independent of the single Erziehungsberechtigung.
                    erziehungsBerechtigungen = new Dictionary<long, Erziehungsberechtigung>();
                    Erziehungsberechtigung bearbvertreter = new Erziehungsberechtigung();
                    bearbvertreter.Person = this;
                    bearbvertreter.Changed = false;
                    erziehungsBerechtigungen.Add(0, bearbvertreter);
                }

                return erziehungsBerechtigungen;
            }
            set
            {
                erziehungsBerechtigungen = value;
            }
        }

        public Kostenuebernahme Kostenuebernahme
        {
            get
            {
                // Created lazily and marked unchanged, as with the other two single assignments.
                if (kostenUebernahme == null)
                {
                    kostenUebernahme = new Kostenuebernahme();
                    kostenUebernahme.Person = this;
                    kostenUebernahme.Changed = false;
                }
                return kostenUebernahme;
            }
            set
            {
                kostenUebernahme = value;
                OnPropertyChanged("Kostenuebernahme");
            }
        }

        public Dictionary<long, Kostenuebernahme> Kostenuebernahmen
        {
            get
            {
                if (kostenUebernahmen == null)
                {
                    // Starts with the same unchanged key 0 entry as the other two dictionaries.
                    kostenUebernahmen = new Dictionary<long, Kostenuebernahme>();
                    Kostenuebernahme bearbvertreter = new Kostenuebernahme();
                    bearbvertreter.Person = this;
                    bearbvertreter.Changed = false;
                    kostenUebernahmen.Add(0, bearbvertreter);
                }

                return kostenUebernahmen;
            }
            set
            {
                kostenUebernahmen = value;
            }
        }

        [Browsable(false)]
        public bool VertretungsberechtigungLoaded
        {
            get
            {
                return this.vertretungsberechtigungLoaded;
            }

            // Only this assembly or derived classes can set these flags; nothing in this class
            // reads or sets them.
            protected internal set
            {
                this.vertretungsberechtigungLoaded = value;
            }
        }

        [Browsable(false)]
        public bool ErziehungsberechtigungLoaded
        {
            get
            {
                return this.erziehungsberechtigungLoaded;
            }

            protected internal set
            {
                this.erziehungsberechtigungLoaded = value;
            }
        }
        [Browsable(false)]
        public bool KostenuebernahmeLoaded
        {
            get
            {
                return this.kostenuebernahmeLoaded;
            }

            protected internal set
            {
                this.kostenuebernahmeLoaded = value;
            }
        }
        #endregion

        public string TitelVorname
        {
            get
            {
                // Titel1 goes through AppendText with a space separator, and Vorname1 follows it.
                return Common.Strings.AppendText(Titel1, " ") + Vorname1;
            }
        }

        public string NameTitelVorname
        {
            get
            {
                // With a first title, the order is Name1, Titel1, Vorname1. Without one, it is
                // Name1 followed by Vorname1, with ", " passed to PrependText as the separator.
                if (!string.IsNullOrEmpty(Titel1))
                {
                    return Common.Strings.AppendText(Name1, ", ") + Titel1 + Common.Strings.PrependText(Vorname1, " ");
                }
                else
                {
                    return Name1 + Common.Strings.PrependText(Vorname1, ", ");
                }
            }
        }

        public override Anschrift GetAnschrift(AnschriftTypes typ)
        {
            switch (typ)
            {
                // The three person-specific address kinds come from this class's containers, and
                // the result is whatever Eigenschaft the container currently holds.
                case AnschriftTypes.Unternehmensanschrift: return AnschriftUntern?.Eigenschaft;
                case AnschriftTypes.Urlaubsanschrift: return AnschriftUrlaub?.Eigenschaft;
                case AnschriftTypes.Wohnanschrift: return AnschriftWohnort?.Eigenschaft;
                // Every other address type is left to the base implementation.
                default: return base.GetAnschrift(typ);
            }
        }

        public override string GetBrancheBeruf()
        {
            // Prefers the job currently held. For example, BerufTaetig "" and BerufErlernt "E"
            // returns "E"; when both are empty, BerufErlernt is returned as it is.
            return string.IsNullOrEmpty(BerufTaetig) ? BerufErlernt : BerufTaetig;
        }

        public override string GetFullName()
        {
            // The order is Titel1, Vorname1, Vorname2, Titel2, Titel3, Name1, Name2, Titel4. Every
            // part after Titel1 goes through PrependSpace; Titel1 goes first without it.
            var result = Titel1 + Common.Strings.PrependSpace(Vorname1) + Common.Strings.PrependSpace(Vorname2) + Common.Strings.PrependSpace(Titel2) + Common.Strings.PrependSpace(Titel3) + Common.Strings.PrependSpace(Name1) + Common.Strings.PrependSpace(Name2) + Common.Strings.PrependSpace(Titel4);
            // When no part contributes any text the result is empty and string.Empty is returned.
            // Otherwise Trim removes leading and trailing whitespace.
            if (string.IsNullOrEmpty(result))
            {
                return string.Empty;
            }
            else
            {
                return result.Trim();
            }
        }
        #region Mehrfach gültige Stichtagsdaten

        /// <summary>
        /// Reports whether SetDatenAll has run; nothing in this class resets it.
        /// </summary>
        public bool DatenAllLoaded
        {
            get { return datenAllLoaded; }
        }

        public ReadOnlyCollection<StichtagZuordnung<NatPersDaten>> DatenAll
        {
            get
            {
                if (datenAllReadOnly == null)
                {
                    datenAllReadOnly = new ReadOnlyCollection<StichtagZuordnung<NatPersDaten>>(datenAll);
                }
                return datenAllReadOnly;
            }
        }

        public void SetDatenAll(IEnumerable<StichtagZuordnung<NatPersDaten>> datenCollection)
        {
            // A null argument throws before the list is touched, so the previous contents stay
            // intact.
            if (datenCollection == null)
            {
                throw new ArgumentNullException(nameof(datenCollection));
            }
            // The list is rebuilt from scratch on every call. Records added earlier through
            // AddDaten are dropped unless datenCollection contains them.
            datenAll.Clear();
            datenAll.AddRange(datenCollection);
            // Even an empty input leaves the current record in the list as its single entry.
            if (datenAll.Count == 0)
            {
                datenAll.Add(Daten);
            }
            else
            {
                // Matches by Id and puts the current Daten instance in place of the loaded copy.
                // For example, loaded Ids 1, 2, 3 with Daten.Id 2 give [1, Daten, 3], and Daten.Id
                // 4 gives [1, 2, 3, Daten]. The current record itself thus ends up in the list,
                // which SetDaten(StichtagZuordnung) checks with Contains.
                var idx = datenAll.FindIndex(item => item.Id == Daten.Id);
                if (idx < 0)
                {
                    datenAll.Add(Daten);
                }
                else
                {
                    // Only the first matching entry is replaced; any further entries with the same
                    // Id stay in the list.
                    datenAll[idx] = Daten;
                }
            }
            // Set only after the list is rebuilt. If enumerating datenCollection throws, the flag
            // keeps its old value.
            datenAllLoaded = true;
        }

        /// <summary>
        /// Switches the current record to another element of DatenAll; all three checks must pass.
        /// It raises no PropertyChanged event and sets no Changed mark, although every display
        /// property reads from the new record afterwards.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SetDaten(StichtagZuordnung<NatPersDaten> daten)
        {
            if (daten == null)
            {
                throw new ArgumentNullException(nameof(daten));
            }
            if (!DatenAllLoaded)
            {
                throw new InvalidOperationException("Aufruf nur möglich wenn alle Daten geladen wurden.");
            }
            // Contains uses the list's default equality for the element type, so only a record
            // already held in DatenAll is accepted, such as one returned by AddDaten.
            if (!DatenAll.Contains(daten))
            {
                throw new InvalidOperationException("Die angegebenen Daten sind nicht in der Daten Auflistung enthalten.");
            }
            // Replaces the current record by writing the private field through reflection, because
            // Daten has no setter. The lookup uses the declaring type, so the non-public field
            // "_daten" declared here is also found when the runtime type is derived. The
            // record must already be an element of DatenAll, so the current record stays one of
            // the loaded records.
            typeof(NatuerlichePerson).GetField("_daten", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(this, daten);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public StichtagZuordnung<NatPersDaten> AddDaten()
        {
            // Copies the current record's values. If Daten.Eigenschaft is null, the overload below
            // throws ArgumentNullException.
            return AddDaten(Daten.Eigenschaft);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public StichtagZuordnung<NatPersDaten> AddDaten(NatPersDaten assignDaten)
        {
            if (assignDaten == null)
            {
                throw new ArgumentNullException(nameof(assignDaten));
            }
            // Checked after the null test, so a null argument reports ArgumentNullException even
            // before SetDatenAll has run.
            if (!DatenAllLoaded)
            {
                throw new InvalidOperationException("Aufruf nur möglich wenn alle Daten geladen wurden.");
            }

            // The new record starts with a fresh NatPersDaten. Its validity dates and Id stay at
            // whatever the container sets, because this method does not set them.
            var item = new StichtagZuordnung<NatPersDaten>(new NatPersDaten());
            // Copies the sixteen data fields one by one; any NatPersDaten member not listed here
            // keeps its default in the copy.
            item.Eigenschaft.Name1 = assignDaten.Name1;
            item.Eigenschaft.Name2 = assignDaten.Name2;
            item.Eigenschaft.Geschlecht = assignDaten.Geschlecht;
            item.Eigenschaft.Vorname1 = assignDaten.Vorname1;
            item.Eigenschaft.Vorname2 = assignDaten.Vorname2;
            item.Eigenschaft.Titel1 = assignDaten.Titel1;
            item.Eigenschaft.Titel2 = assignDaten.Titel2;
            item.Eigenschaft.Titel3 = assignDaten.Titel3;
            item.Eigenschaft.Titel4 = assignDaten.Titel4;
            item.Eigenschaft.BerufErlernt = assignDaten.BerufErlernt;
            item.Eigenschaft.BerufTaetig = assignDaten.BerufTaetig;
            item.Eigenschaft.Familienstand = assignDaten.Familienstand;
            item.Eigenschaft.FamilienstandSeit = assignDaten.FamilienstandSeit;
            item.Eigenschaft.Konfession = assignDaten.Konfession;
            // Ehegatte and Staatsangehoerig are references, so the copy points at the same spouse
            // and country objects as the source.
            item.Eigenschaft.Ehegatte = assignDaten.Ehegatte;
            item.Eigenschaft.Staatsangehoerig = assignDaten.Staatsangehoerig;
            // The new record is only appended to DatenAll. Daten stays the same until
            // SetDaten(StichtagZuordnung) is called with the returned item.
            datenAll.Add(item);
            return item;
        }
        #endregion
    }
}
