/*
 * Holds the settings of one Wirtschaftsjahr of a Mandant: the date range, currency, tax and
 * reporting switches, outline and account references, staff counts and an import status string.
 * Every property setter stores a value only when it differs from the current one, then sets
 * Changed and raises PropertyChanged with the property's name. Each entity reference is kept as a
 * loaded object, a long id and a loaded flag, and the reference and id setters keep the three in
 * step. A copy constructor, a parser and builder for the import status string, and a
 * property-by-property equality check complete the class.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Vallalia.ComponentModel;
using System.Linq;
using Vallalia;

#pragma warning disable CS1591
namespace DrariRia
{
	[Serializable]
	[PurgeHook("DrariRia.WirtschaftsjahrPurgeHook, Vallalia.DALC, Version=1.0.0.0, Culture=neutral, PublicKeyToken=3d2226e8d0d9d6a8")]
	public partial class Wirtschaftsjahr : BaseObject
	{
		#region Fields

        /// <summary>
        /// Key under which CreateKonsoImportStatus writes the account-number digit count and under
        /// which the public ParseKonsoImportStatus reads it back. The parser's dictionary ignores
        /// case, so a stored "st" is found too.
        /// </summary>
        private const string ParseKonsoImportStatusKeyStellen = "St";
        /// <summary>
        /// Key for the person-account switch. CreateKonsoImportStatus writes it as 0 or 1. When
        /// parsing, any integer other than 0 means person accounts are taken over.
        /// </summary>
        private const string ParseKonsoImportStatusKeyPk = "Pk";

        /// <summary>
        /// Stays null until the MandantKontenzuordnungen getter first runs, which creates the
        /// collection with this year as owner. The copy constructor reads that getter, so a copied
        /// year always has a collection.
        /// </summary>
        private MandantKontenzuordnungen _mandantKontenzuordnungen;
        /// <summary>
        /// Loaded Mandant object. It is kept in step with _mandantId by the Mandant setter and by
        /// SetMandant. While it is null, MandantId falls back to _mandantId, so a year can point to
        /// its Mandant by id alone.
        /// </summary>
        private Mandant _mandant;
        /// <summary>
        /// The two range dates. DisplayText, ToString and BaseObjectEquals read them, and
        /// IsDatumInWj and GetMonate compare other dates against them. Nothing in the setters
        /// checks that the begin date is not after the end date.
        /// </summary>
        private DateTime _beginndatum;
        private DateTime _endedatum;
        private Waehrung _waehrung;
        private Versteuerungsart _versteuerungsart;
        private UStVARhythmus _uStVARhythmus;
        private RechtsformGroessenklassen _groessenklasse;
        private Vallalia.Rechnungswesen.Kontenplan _kontenplan;
        private bool _kostenstellen;
        private bool _kostentraeger;
        /// <summary>
        /// Two separate values of the same WirtschaftsjahrStatus type, each with its own setter and
        /// event name. The copy constructor copies neither, so a copied year starts with both at
        /// the enum's default.
        /// </summary>
        private WirtschaftsjahrStatus _status;
        private WirtschaftsjahrStatus _statusFiBu;
        /// <summary>
        /// Three timestamp and user-name pairs, one per table family named in the property
        /// summaries. Each half of a pair has its own setter, so setting only one half leaves the
        /// other unchanged.
        /// </summary>
        private DateTime _aenderungKtoWerteFibuAccess;
        private string _aenderungKtoWerteFibuAccessSb;
        private DateTime _aenderungKtoWerteBilAccess;
        private string _aenderungKtoWerteBilAccessSb;
        private DateTime _aenderungKtoWerteBilStAccess;
        private string _aenderungKtoWerteBilStAccessSb;
        /// <summary>
        /// Collective debtor and creditor accounts. Each is paired with a cached id and a loaded
        /// flag, and both are compared by id in BaseObjectEquals.
        /// </summary>
        private Vallalia.Rechnungswesen.Sachkonto _sammelDebitoren;
        private Vallalia.Rechnungswesen.Sachkonto _sammelKreditoren;
        private bool _periodenbuchhaltung;
        private bool _fibuMaskeAktiv;
        /// <summary>
        /// Nine outline references of the same GliederungBase type. Each has its own id field,
        /// loaded flag, Set method and equality entry, so adding an outline means repeating all of
        /// these.
        /// </summary>
        private Vallalia.Rechnungswesen.GliederungBase _gliederungHB;
        private Vallalia.Rechnungswesen.GliederungBase _gliederungSB;
        private Vallalia.Rechnungswesen.GliederungBase _gliederungBwa;
        private Vallalia.Rechnungswesen.GliederungBase _gliederungTaxonomie;
        private Vallalia.Rechnungswesen.GliederungBase _gliederungStGew;
        private Vallalia.Rechnungswesen.GliederungBase _gliederungBericht;
        private Vallalia.Rechnungswesen.GliederungBase _gliederungBerichtSB;
        private Vallalia.Rechnungswesen.GliederungBase _gliederungReport;
        private Vallalia.Rechnungswesen.GliederungBase _gliederungDiFin;
        /// <summary>
        /// Source for the AbschlussBilanz and Abschlussart properties, which pass it to
        /// ReweExtensions to choose the closing balances and the kind of closing.
        /// </summary>
        private RechtsformGewinnermittlung _gewinnermittlung;
        private RechtsformGewinnVerlustRechnung _gewinnVerlustRechnung;
        private bool _feststellung;
        private bool _koerperschaftsteuer;
        private bool _gewerbesteuer;
        private bool _umsatzsteuer;
        private bool _fWBuchungen;
        private Vallalia.Rechnungswesen.Sachkonto _fWKontoKursgewinn;
        private Vallalia.Rechnungswesen.Sachkonto _fWKontoKursverlust;
        /// <summary>
        /// EBilanzVersion and DiFinVersion share the EBilanzVersionen type. GetXbrlVersion returns
        /// the first for XbrlPrograms.EBilanz and the second for XbrlPrograms.DiFin.
        /// </summary>
        private EBilanzVersionen _eBilanzVersion;
        private EBilanzVersionen _diFinVersion;
        /// <summary>
        /// Raw text in the bracketed key/value form that CreateKonsoImportStatus produces. It is
        /// stored as given and is only interpreted when handed to ParseKonsoImportStatus.
        /// </summary>
        private string _konsoImportStatus;
        /// <summary>
        /// Plain int counts. No setter limits their range, so zero and negative numbers are stored
        /// as given.
        /// </summary>
        private int _anzahlArbeiter;
        private int _anzahlAngestellte;
        private int _anzahlAzubis;
        private bool _uStVAFristVerlaengerung;
        private DateTime _versteuerungAb;
        private bool _oposDebitoren;
        private bool _oposKreditoren;
        private bool _oposSachkonten;
        /// <summary>
        /// Tax-key references for debtors and creditors. Unlike the other references, the copy
        /// constructor tests the source's backing fields for these.
        /// </summary>
        private Vallalia.Rechnungswesen.Steuerschluessel _stsDebitoren;
        private Vallalia.Rechnungswesen.Steuerschluessel _stsKreditoren;
        /// <summary>
        /// GetUStVAKorrekturStandard passes this stored default to ReweExtensions together with its
        /// loeschen argument, instead of returning it unchanged.
        /// </summary>
        private UStVAKorrektur _uStVaKorrekturStandard;
        private short _kz13BStandard;
        /// <summary>
        /// BooleanDefaultable value, compared with != in its setter and with == in
        /// BaseObjectEquals.
        /// </summary>
        private BooleanDefaultable _ergebnis43MitEb;
        /// <summary>
        /// Three bonus-related accounts, each with its own cached id and loaded flag like the other
        /// account references.
        /// </summary>
        private Vallalia.Rechnungswesen.Sachkonto _tantiemeKontoAufwand;
        private Vallalia.Rechnungswesen.Sachkonto _tantiemeKontoForderung;
        private Vallalia.Rechnungswesen.Sachkonto _tantiemeKontoRueckstellung;
        /// <summary>
        /// Flag and application date stored independently. The date setter does not look at the
        /// flag, and the flag setter does not clear the date.
        /// </summary>
        private bool _oSSTeilnahme;
        private bool _koeMoGOption;
        private DateTime _koeMoGAntragsdatum;

        /// <summary>Anzeigetext des Wirtschaftsjahres (Beginn - Ende)</summary>
        public virtual string DisplayText
        {
            // Formats both dates with the fixed pattern day.month.year. Because '.' is a literal
            // in custom date formats, the text uses dots under every culture and omits the time of
            // day, for example "01.01.yyyy - 31.12.yyyy" in shape.
            get { return string.Format("{0:dd.MM.yyyy} - {1:dd.MM.yyyy}", _beginndatum, _endedatum); }
        }

        /// <summary>Mandant des Wirtschaftsjahres</summary>
        [Required(true), OnReferredDeleted(DeleteReferrerAction.Cascade), DefaultValue((string)null)]
		public virtual Mandant Mandant { get { return _mandant; }
			// A different Mandant also writes its Id, or 0 for null, into MandantId. That setter
			// updates _mandantId, raises MandantId and sets Changed; only then is Mandant itself
			// announced. Because _mandant already holds the new object when MandantId runs, the
			// unload branch there sees matching ids and keeps the reference.
			set { if (_mandant != value) { _mandant = value; Changed = true; MandantId = value != null ? value.Id : 0;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Mandant")); } } }

        /// <summary>Beginndatum des Wirtschaftsjahres</summary>
        [DisplayName("Beginn Datum"),Description("Beginndatum des Wirtschaftsjahres")]
		[Required(true), TypeConverter(typeof(DateConverter)), DisplayFormat("dd.MM.yyyy")]
        public virtual DateTime Beginndatum { get { return _beginndatum; }
			// A DateTime is compared by value, so assigning an equal date raises no event and
			// leaves Changed as it was. The new begin date is not checked against Endedatum.
			set { if (_beginndatum != value) { _beginndatum = value; Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Beginndatum")); } } }

        /// <summary>Endedatum des Wirtschaftsjahres</summary>
        [DisplayName("Ende Datum"), Description("Endedatum des Wirtschaftsjahres")]
		[Required(true), TypeConverter(typeof(DateConverter)), DisplayFormat("dd.MM.yyyy")]
        public virtual DateTime Endedatum { get { return _endedatum; }
			// Same pattern as Beginndatum. A later end date changes how many month ranges
			// GetMonate returns and which dates IsDatumInWj accepts.
			set { if (_endedatum != value) { _endedatum = value; Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Endedatum")); } } }

        /// <summary>Währung in der das Wirtschaftsjahr gebucht wird</summary>
        [Description("Währung in der das Wirtschaftsjahr gebucht wird")]
		public virtual Waehrung Waehrung { get { return _waehrung; }
			// Not part of the foreign-key pairs below: there is no WaehrungId. The copy
			// constructor copies the value as is, and BaseObjectEquals compares it with ==.
			set { if (_waehrung != value) { _waehrung = value; Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Waehrung")); } } }

        /// <summary>Enumeration Versteuerungsart</summary>
        public virtual Versteuerungsart Versteuerungsart { get { return _versteuerungsart; }
			// Enum setter: only a different enum value marks the year as changed and raises
			// Versteuerungsart.
			set { if (_versteuerungsart != value) { _versteuerungsart = value; Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Versteuerungsart")); } } }

        /// <summary>Enumeration UStVA-Rhythmus</summary>
        public virtual UStVARhythmus UStVARhythmus { get { return _uStVARhythmus; }
			// Copied by the copy constructor and compared in BaseObjectEquals. The setter accepts
			// any enum value without checking it against other settings.
			set { if (_uStVARhythmus != value) { _uStVARhythmus = value; Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("UStVARhythmus")); } } }

        /// <summary>Enumeration Größenklasse</summary>
        public virtual RechtsformGroessenklassen Groessenklasse { get { return _groessenklasse; }
			// The enum is stored as given; nothing here derives other settings from the size
			// class.
			set { if (_groessenklasse != value) { _groessenklasse = value; Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Groessenklasse")); } } }

        /// <summary>Kontenplan im Wirtschaftsjahr</summary>
        [OnReferredDeleted(DeleteReferrerAction.SetNull), DefaultValue((string)null)]
		public virtual Vallalia.Rechnungswesen.Kontenplan Kontenplan { get { return _kontenplan; }
			// Same pairing as Mandant. A new Kontenplan pushes its Id through KontenplanId before
			// Kontenplan is announced. Clearing it writes 0 to the cached id, so KontenplanId then
			// reads 0.
			set { if (_kontenplan != value) { _kontenplan = value; Changed = true; KontenplanId = value != null ? value.Id : 0;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Kontenplan")); } } }

        /// <summary>Kostenstellen werden im Wirtschaftsjahr verwendet</summary>
        [TypeConverter(typeof(JaNeinConverter))]
		public virtual bool Kostenstellen { get { return _kostenstellen; }
			// The bool flag follows the common pattern. JaNeinConverter is attached for display
			// and conversion, not for the stored value.
			set { if (_kostenstellen != value) { _kostenstellen = value; Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Kostenstellen")); } } }

        /// <summary>Kostenträger werden im Wirtschaftsjahr verwendet</summary>
        [TypeConverter(typeof(JaNeinConverter))]
		public virtual bool Kostentraeger { get { return _kostentraeger; }
			// Independent of Kostenstellen: each flag has its own field and setter, and either can
			// be set without the other.
			set { if (_kostentraeger != value) { _kostentraeger = value; Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Kostentraeger")); } } }

        /// <summary>Enumeration Status - Import/Export WJ Bereich</summary>
        public virtual WirtschaftsjahrStatus Status { get { return _status; }
			// Raising the event name "Status" lets bound views refresh. The copy constructor
			// leaves this at its default value.
			set { if (_status != value) { _status = value; Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Status")); } } }

        /// <summary>Enumeration Status - FiBu  Bereich</summary>
        public virtual WirtschaftsjahrStatus StatusFiBu { get { return _statusFiBu; }
			// Separate from Status even though it has the same type, so changing one never touches
			// the other.
			set { if (_statusFiBu != value) { _statusFiBu = value; Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("StatusFiBu")); } } }

        /// <summary>Zeitpunkt der Änderung der KontenBWerteFiBu-Tabelle</summary>
        public virtual DateTime AenderungKtoWerteFibuAccess { get { return _aenderungKtoWerteFibuAccess; }
			// Timestamp half of a pair. The setter does not fill the matching user-name property;
			// callers set both.
			set { if (_aenderungKtoWerteFibuAccess != value) { _aenderungKtoWerteFibuAccess = value; Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("AenderungKtoWerteFibuAccess")); } } }

        /// <summary>Name des Users, der die Datensätze der KontenBWerteFiBu-Tabelle geändert hat</summary>
        public virtual string AenderungKtoWerteFibuAccessSb { get { return _aenderungKtoWerteFibuAccessSb; }
			// Strings are compared by value with !=, so assigning an equal string, even a
			// different instance, raises nothing. Null and empty are different values here.
			set { if (_aenderungKtoWerteFibuAccessSb != value) { _aenderungKtoWerteFibuAccessSb = value; Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("AenderungKtoWerteFibuAccessSb")); } } }

        /// <summary>Zeitpunkt der Änderung der KontenBWerteBil-Tabelle</summary>
        public virtual DateTime AenderungKtoWerteBilAccess { get { return _aenderungKtoWerteBilAccess; }
			// Timestamp for the second table family. It is neither copied by the copy constructor
			// nor derived from the Fibu timestamp.
			set { if (_aenderungKtoWerteBilAccess != value) { _aenderungKtoWerteBilAccess = value; Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("AenderungKtoWerteBilAccess")); } } }

        /// <summary>Name des Users, der die Datensätze der KontenBWerteBil-Tabelle geändert hat</summary>
        public virtual string AenderungKtoWerteBilAccessSb { get { return _aenderungKtoWerteBilAccessSb; }
			// User-name half of the second pair, with the same string-value comparison as the
			// first pair.
			set { if (_aenderungKtoWerteBilAccessSb != value) { _aenderungKtoWerteBilAccessSb = value; Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("AenderungKtoWerteBilAccessSb")); } } }

        /// <summary>Zeitpunkt der Änderung der KontenBWerteBilSt-Tabelle</summary>
        public virtual DateTime AenderungKtoWerteBilStAccess { get { return _aenderungKtoWerteBilStAccess; }
			// Timestamp for the third table family, stored and compared like the other two.
			set { if (_aenderungKtoWerteBilStAccess != value) { _aenderungKtoWerteBilStAccess = value; Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("AenderungKtoWerteBilStAccess")); } } }

        /// <summary>Name des Users, der die Datensätze der KontenBWerteBilSt-Tabelle geändert hat</summary>
        public virtual string AenderungKtoWerteBilStAccessSb { get { return _aenderungKtoWerteBilStAccessSb; }
			// User-name half of the third pair. BaseObjectEquals compares it with the string ==
			// operator, that is, by content.
			set { if (_aenderungKtoWerteBilStAccessSb != value) { _aenderungKtoWerteBilStAccessSb = value; Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("AenderungKtoWerteBilStAccessSb")); } } }

        /// <summary>Sachkonto für das Sammeldebitoren-Konto im Wirtschaftsjahr</summary>
        [OnReferredDeleted(DeleteReferrerAction.SetNull), DefaultValue((string)null)]
		public virtual Vallalia.Rechnungswesen.Sachkonto SammelDebitoren { get { return _sammelDebitoren; }
			// Writes the account's Id, or 0, into SammelDebitorenId before announcing
			// SammelDebitoren, so the id property and the object agree after every assignment
			// through this setter.
			set { if (_sammelDebitoren != value) { _sammelDebitoren = value; Changed = true; SammelDebitorenId = value != null ? value.Id : 0;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("SammelDebitoren")); } } }

        /// <summary>Sachkonto für das Sammelkreditoren-Konto im Wirtschaftsjahr</summary>
        [OnReferredDeleted(DeleteReferrerAction.SetNull), DefaultValue((string)null)]
		public virtual Vallalia.Rechnungswesen.Sachkonto SammelKreditoren { get { return _sammelKreditoren; }
			// Mirror of SammelDebitoren for the creditor side, with its own id, loaded flag and
			// Set method.
			set { if (_sammelKreditoren != value) { _sammelKreditoren = value; Changed = true; SammelKreditorenId = value != null ? value.Id : 0;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("SammelKreditoren")); } } }

        /// <summary>Ob Periodenbuchhaltung im Wirtschaftsjahr benutzt wird</summary>
        [TypeConverter(typeof(JaNeinConverter))]
		public virtual bool Periodenbuchhaltung { get { return _periodenbuchhaltung; }
			// Copied by the copy constructor. GetMonate builds month ranges regardless of this
			// flag.
			set { if (_periodenbuchhaltung != value) { _periodenbuchhaltung = value; Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Periodenbuchhaltung")); } } }

        /// <summary>Ob Buchungen mit den Konten-Deskriptoren Kto1-5 verwendet werden</summary>
        [TypeConverter(typeof(JaNeinConverter))]
		public virtual bool FibuMaskeAktiv { get { return _fibuMaskeAktiv; }
			// Not copied by the copy constructor, so a copied year starts with this flag false.
			set { if (_fibuMaskeAktiv != value) { _fibuMaskeAktiv = value; Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("FibuMaskeAktiv")); } } }

        [OnReferredDeleted(DeleteReferrerAction.SetNull), DefaultValue((string)null)]
		public virtual Vallalia.Rechnungswesen.GliederungBase GliederungHB { get { return _gliederungHB; }
			// Outline reference. Assigning an object pushes its Id into GliederungHBId; assigning
			// null pushes 0.
			set { if (_gliederungHB != value) { _gliederungHB = value; Changed = true; GliederungHBId = value != null ? value.Id : 0;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("GliederungHB")); } } }

        [OnReferredDeleted(DeleteReferrerAction.SetNull), DefaultValue((string)null)]
		public virtual Vallalia.Rechnungswesen.GliederungBase GliederungSB { get { return _gliederungSB; }
			// Outline reference with the same object and id handling as GliederungHB, but with its
			// own fields and events.
			set { if (_gliederungSB != value) { _gliederungSB = value; Changed = true; GliederungSBId = value != null ? value.Id : 0;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("GliederungSB")); } } }

        [OnReferredDeleted(DeleteReferrerAction.SetNull), DefaultValue((string)null)]
		public virtual Vallalia.Rechnungswesen.GliederungBase GliederungBwa { get { return _gliederungBwa; }
			// Outline reference; BaseObjectEquals compares GliederungBwaId, never the object.
			set { if (_gliederungBwa != value) { _gliederungBwa = value; Changed = true; GliederungBwaId = value != null ? value.Id : 0;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("GliederungBwa")); } } }

        [OnReferredDeleted(DeleteReferrerAction.SetNull), DefaultValue((string)null)]
		public virtual Vallalia.Rechnungswesen.GliederungBase GliederungTaxonomie { get { return _gliederungTaxonomie; }
			// Outline reference; null clears GliederungTaxonomieId to 0 through the nested id
			// setter.
			set { if (_gliederungTaxonomie != value) { _gliederungTaxonomie = value; Changed = true; GliederungTaxonomieId = value != null ? value.Id : 0;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("GliederungTaxonomie")); } } }

        [OnReferredDeleted(DeleteReferrerAction.SetNull), DefaultValue((string)null)]
		public virtual Vallalia.Rechnungswesen.GliederungBase GliederungStGew { get { return _gliederungStGew; }
			// Outline reference handled like the others, with PropertyChanged raised for
			// GliederungStGewId first and GliederungStGew second.
			set { if (_gliederungStGew != value) { _gliederungStGew = value; Changed = true; GliederungStGewId = value != null ? value.Id : 0;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("GliederungStGew")); } } }

        [OnReferredDeleted(DeleteReferrerAction.SetNull), DefaultValue((string)null)]
		public virtual Vallalia.Rechnungswesen.GliederungBase GliederungBericht { get { return _gliederungBericht; }
			// Outline reference; the copy constructor shares the source's object or copies only
			// its id.
			set { if (_gliederungBericht != value) { _gliederungBericht = value; Changed = true; GliederungBerichtId = value != null ? value.Id : 0;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("GliederungBericht")); } } }

        [OnReferredDeleted(DeleteReferrerAction.SetNull), DefaultValue((string)null)]
		public virtual Vallalia.Rechnungswesen.GliederungBase GliederungBerichtSB { get { return _gliederungBerichtSB; }
			// Outline reference, distinct from GliederungSB and GliederungBericht even though the
			// type is the same.
			set { if (_gliederungBerichtSB != value) { _gliederungBerichtSB = value; Changed = true; GliederungBerichtSBId = value != null ? value.Id : 0;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("GliederungBerichtSB")); } } }

        [OnReferredDeleted(DeleteReferrerAction.SetNull), DefaultValue((string)null)]
		public virtual Vallalia.Rechnungswesen.GliederungBase GliederungReport { get { return _gliederungReport; }
			// Outline reference kept in step with GliederungReportId like the other eight.
			set { if (_gliederungReport != value) { _gliederungReport = value; Changed = true; GliederungReportId = value != null ? value.Id : 0;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("GliederungReport")); } } }

        [OnReferredDeleted(DeleteReferrerAction.SetNull), DefaultValue((string)null)]
		public virtual Vallalia.Rechnungswesen.GliederungBase GliederungDiFin { get { return _gliederungDiFin; }
			// Outline reference. Like DiFinVersion it concerns the DiFin program, but it is set
			// independently of that version.
			set { if (_gliederungDiFin != value) { _gliederungDiFin = value; Changed = true; GliederungDiFinId = value != null ? value.Id : 0;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("GliederungDiFin")); } } }

        /// <summary>Enumeration Gewinnermittlung</summary>
        public virtual RechtsformGewinnermittlung Gewinnermittlung { get { return _gewinnermittlung; }
			// Changing this value changes what AbschlussBilanz and Abschlussart return, because
			// both compute their result from it on every read.
			set { if (_gewinnermittlung != value) { _gewinnermittlung = value; Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Gewinnermittlung")); } } }

        /// <summary>Enumeration GuV-Art</summary>
        public virtual RechtsformGewinnVerlustRechnung GewinnVerlustRechnung { get { return _gewinnVerlustRechnung; }
			// The copy constructor treats the enum value 0 as unset and writes GKV instead. A
			// direct assignment here stores 0 as given.
			set { if (_gewinnVerlustRechnung != value) { _gewinnVerlustRechnung = value; Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("GewinnVerlustRechnung")); } } }

        /// <summary>Merker: soll die Feststellung abgegeben werden?</summary>
        [TypeConverter(typeof(JaNeinConverter))]
		public virtual bool Feststellung { get { return _feststellung; }
			// One of four independent filing flags. The setters do not enforce any combination of
			// them.
			set { if (_feststellung != value) { _feststellung = value; Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Feststellung")); } } }

        /// <summary>Merker: soll Körperschaftsteuer abgegeben werden?</summary>
        [TypeConverter(typeof(JaNeinConverter))]
		public virtual bool Koerperschaftsteuer { get { return _koerperschaftsteuer; }
			// Filing flag stored as given; copied and compared like the other three.
			set { if (_koerperschaftsteuer != value) { _koerperschaftsteuer = value; Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Koerperschaftsteuer")); } } }

        /// <summary>Merker: soll Gewerbesteuer abgegeben werden?</summary>
        [TypeConverter(typeof(JaNeinConverter))]
		public virtual bool Gewerbesteuer { get { return _gewerbesteuer; }
			// Filing flag stored as given, with no link to GliederungStGew.
			set { if (_gewerbesteuer != value) { _gewerbesteuer = value; Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Gewerbesteuer")); } } }

        /// <summary>Merker: soll Umsatzsteuer abgegeben werden?</summary>
        [TypeConverter(typeof(JaNeinConverter))]
		public virtual bool Umsatzsteuer { get { return _umsatzsteuer; }
			// Filing flag. It is set independently of the UStVA-related properties below.
			set { if (_umsatzsteuer != value) { _umsatzsteuer = value; Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Umsatzsteuer")); } } }

        /// <summary>Merker: Das Wirtschaftsjahr enthält FW-Buchungen</summary>
        [TypeConverter(typeof(JaNeinConverter))]
		public virtual bool FWBuchungen { get { return _fWBuchungen; }
			// The foreign-currency flag does not require FWKontoKursgewinn or FWKontoKursverlust
			// to be set. Each is stored on its own.
			set { if (_fWBuchungen != value) { _fWBuchungen = value; Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("FWBuchungen")); } } }

        /// <summary>Standard-Sachkonto.Wirtschaftsjahr für Fremdwährungs-Kursgewinn</summary>
        [OnReferredDeleted(DeleteReferrerAction.SetNull), DefaultValue((string)null)]
		public virtual Vallalia.Rechnungswesen.Sachkonto FWKontoKursgewinn { get { return _fWKontoKursgewinn; }
			// Gain account reference. Its Id, or 0, goes to FWKontoKursgewinnId before the object
			// event is raised.
			set { if (_fWKontoKursgewinn != value) { _fWKontoKursgewinn = value; Changed = true; FWKontoKursgewinnId = value != null ? value.Id : 0;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("FWKontoKursgewinn")); } } }

        /// <summary>Standard-Sachkonto.Wirtschaftsjahr für Fremdwährungs-Kursverlust</summary>
        [OnReferredDeleted(DeleteReferrerAction.SetNull), DefaultValue((string)null)]
		public virtual Vallalia.Rechnungswesen.Sachkonto FWKontoKursverlust { get { return _fWKontoKursverlust; }
			// Loss account reference, paired with FWKontoKursverlustId like the gain account.
			set { if (_fWKontoKursverlust != value) { _fWKontoKursverlust = value; Changed = true; FWKontoKursverlustId = value != null ? value.Id : 0;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("FWKontoKursverlust")); } } }

        /// <summary>Enum. EBilanzVersionen</summary>
        public virtual EBilanzVersionen EBilanzVersion { get { return _eBilanzVersion; }
			// GetXbrlVersion returns this value for XbrlPrograms.EBilanz. The static
			// GetEBilanzVersion can supply a value for a given date, but this setter does not call
			// it.
			set { if (_eBilanzVersion != value) { _eBilanzVersion = value; Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("EBilanzVersion")); } } }

        /// <summary>Enum. DiFinVersionen</summary>
        public virtual EBilanzVersionen DiFinVersion { get { return _diFinVersion; }
			// Returned by GetXbrlVersion for XbrlPrograms.DiFin. The copy constructor does not
			// copy it, so a copy starts with the enum default.
			set { if (_diFinVersion != value) { _diFinVersion = value; Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("DiFinVersion")); } } }

        /// <summary>Gibt an wie das Konsolidierung-Import Assistent durchlauffähig ist.</summary>
        public virtual string KonsoImportStatus { get { return _konsoImportStatus; }
			// The setter stores any text without checking its form. Malformed parts are simply
			// skipped later by ParseKonsoImportStatus.
			set { if (_konsoImportStatus != value) { _konsoImportStatus = value; Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("KonsoImportStatus")); } } }

        /// <summary>Anzahl Arbeiter</summary>
        [DisplayFormat("0.")]
		public virtual int AnzahlArbeiter { get { return _anzahlArbeiter; }
			// Plain int with change check only; the value has no upper or lower bound here.
			set { if (_anzahlArbeiter != value) { _anzahlArbeiter = value; Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("AnzahlArbeiter")); } } }

        /// <summary>Anzahl Angestellte</summary>
        [DisplayFormat("0.")]
		public virtual int AnzahlAngestellte { get { return _anzahlAngestellte; }
			// Same handling as AnzahlArbeiter; the three counts are copied and compared
			// separately.
			set { if (_anzahlAngestellte != value) { _anzahlAngestellte = value; Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("AnzahlAngestellte")); } } }

        /// <summary>Anzahl Azubis</summary>
        [DisplayFormat("0.")]
		public virtual int AnzahlAzubis { get { return _anzahlAzubis; }
			// Same handling as the other two counts; no total is kept.
			set { if (_anzahlAzubis != value) { _anzahlAzubis = value; Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("AnzahlAzubis")); } } }

        /// <summary>Flag für UStVA-Korrekturfrist verlängern</summary>
        [TypeConverter(typeof(JaNeinConverter))]
		public virtual bool UStVAFristVerlaengerung { get { return _uStVAFristVerlaengerung; }
			// Flag copied by the copy constructor; it changes nothing else here.
			set { if (_uStVAFristVerlaengerung != value) { _uStVAFristVerlaengerung = value; Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("UStVAFristVerlaengerung")); } } }

        /// <summary>Datum ab dem eine Versteuerung nach SOLL gestellt ist</summary>
        [TypeConverter(typeof(DateConverter)), DisplayFormat("dd.MM.yyyy")]
		public virtual DateTime VersteuerungAb { get { return _versteuerungAb; }
			// A DateTime stored as given; its default is DateTime.MinValue. It is not copied by
			// the copy constructor.
			set { if (_versteuerungAb != value) { _versteuerungAb = value; Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("VersteuerungAb")); } } }

        /// <summary>OP-Verwaltung f. Debitoren aktiviert?</summary>
        [TypeConverter(typeof(JaNeinConverter))]
		public virtual bool OposDebitoren { get { return _oposDebitoren; }
			// One of three open-item switches, each stored and copied on its own.
			set { if (_oposDebitoren != value) { _oposDebitoren = value; Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("OposDebitoren")); } } }

        /// <summary>OP-Verwaltung f. Kreditoren aktiviert?</summary>
        [TypeConverter(typeof(JaNeinConverter))]
		public virtual bool OposKreditoren { get { return _oposKreditoren; }
			// Creditor-side open-item switch, independent of the debtor switch.
			set { if (_oposKreditoren != value) { _oposKreditoren = value; Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("OposKreditoren")); } } }

        /// <summary>OP-Verwaltung f. Sachkonten aktiviert?</summary>
        [TypeConverter(typeof(JaNeinConverter))]
		public virtual bool OposSachkonten { get { return _oposSachkonten; }
			// Open-item switch for general ledger accounts, independent of the other two.
			set { if (_oposSachkonten != value) { _oposSachkonten = value; Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("OposSachkonten")); } } }

        /// <summary>Debitorenstophaltung Sachkonto-Sammeldebitoren belegt mit StSchlNr</summary>
        [OnReferredDeleted(DeleteReferrerAction.SetNull), DefaultValue((string)null)]
		public virtual Vallalia.Rechnungswesen.Steuerschluessel StsDebitoren { get { return _stsDebitoren; }
			// Tax-key reference. Its Id, or 0, is pushed into StsDebitorenId before StsDebitoren
			// is raised.
			set { if (_stsDebitoren != value) { _stsDebitoren = value; Changed = true; StsDebitorenId = value != null ? value.Id : 0;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("StsDebitoren")); } } }

        /// <summary>Kreditorensteuerhaltung Sachkonto-Sammelkreditoren belegt mit StSchlNr</summary>
        [OnReferredDeleted(DeleteReferrerAction.SetNull), DefaultValue((string)null)]
		public virtual Vallalia.Rechnungswesen.Steuerschluessel StsKreditoren { get { return _stsKreditoren; }
			// Creditor-side tax-key reference with the same id pairing as StsDebitoren.
			set { if (_stsKreditoren != value) { _stsKreditoren = value; Changed = true; StsKreditorenId = value != null ? value.Id : 0;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("StsKreditoren")); } } }

        /// <summary>Teotzdem abgeschickte Voranmeldungen durch eine Korrektur-Voranmeldung automatisch berichtigen lassen (§ 18 Abs. 2 Satz 3 UStG):</summary>
        public virtual UStVAKorrektur UStVaKorrekturStandard { get { return _uStVaKorrekturStandard; }
			// Stores the raw default. GetUStVAKorrekturStandard runs it through ReweExtensions
			// with the loeschen option, so that result can differ from this stored value.
			set { if (_uStVaKorrekturStandard != value) { _uStVaKorrekturStandard = value; Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("UStVaKorrekturStandard")); } } }

        /// <summary>Besteuerung von Leistungen im Sinne des § 13b Abs. 1 Satz 1 Nr. 1 bis 5 und Satz 4 UStG / Steuerschuldnerschaft des Leistungsempfängers</summary>
        [DisplayFormat("0.")]
		public virtual short Kz13BStandard { get { return _kz13BStandard; }
			// A short code value stored as given; the "0." display format only affects how it is
			// shown.
			set { if (_kz13BStandard != value) { _kz13BStandard = value; Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Kz13BStandard")); } } }

        /// <summary>
        /// Three-state setting compared with != in its setter. The copy constructor copies it.
        /// </summary>
        public virtual BooleanDefaultable Ergebnis43MitEb { get { return _ergebnis43MitEb; }
			set { if (_ergebnis43MitEb != value) { _ergebnis43MitEb = value; Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Ergebnis43MitEb")); } } }

        /// <summary>Tantieme-Konto Aufwand</summary>
        [OnReferredDeleted(DeleteReferrerAction.SetNull), DefaultValue((string)null)]
		public virtual Vallalia.Rechnungswesen.Sachkonto TantiemeKontoAufwand { get { return _tantiemeKontoAufwand; }
			// Expense account reference; its Id flows into TantiemeKontoAufwandId on each
			// assignment.
			set { if (_tantiemeKontoAufwand != value) { _tantiemeKontoAufwand = value; Changed = true; TantiemeKontoAufwandId = value != null ? value.Id : 0;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("TantiemeKontoAufwand")); } } }

        /// <summary>Tantieme-Konto Forderung</summary>
        [OnReferredDeleted(DeleteReferrerAction.SetNull), DefaultValue((string)null)]
		public virtual Vallalia.Rechnungswesen.Sachkonto TantiemeKontoForderung { get { return _tantiemeKontoForderung; }
			// Receivable account reference, paired with TantiemeKontoForderungId.
			set { if (_tantiemeKontoForderung != value) { _tantiemeKontoForderung = value; Changed = true; TantiemeKontoForderungId = value != null ? value.Id : 0;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("TantiemeKontoForderung")); } } }

        /// <summary>Tantieme-Konto Verbindlichkeit</summary>
        [OnReferredDeleted(DeleteReferrerAction.SetNull), DefaultValue((string)null)]
		public virtual Vallalia.Rechnungswesen.Sachkonto TantiemeKontoRueckstellung { get { return _tantiemeKontoRueckstellung; }
			// Provision account reference, paired with TantiemeKontoRueckstellungId.
			set { if (_tantiemeKontoRueckstellung != value) { _tantiemeKontoRueckstellung = value; Changed = true; TantiemeKontoRueckstellungId = value != null ? value.Id : 0;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("TantiemeKontoRueckstellung")); } } }

        /// <summary>Teilnahme am One-Stop-Shop (gültig ab 01.07.2021)</summary>
        [TypeConverter(typeof(JaNeinConverter))]
		public virtual bool OSSTeilnahme { get { return _oSSTeilnahme; }
			// Flag copied by the copy constructor. The setter does not compare it with any date.
			set { if (_oSSTeilnahme != value) { _oSSTeilnahme = value; Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("OSSTeilnahme")); } } }

        /// <summary>Kleine oder mittelständische Kapitalgesellschaft / Option nach § 288 HGB</summary>
        [TypeConverter(typeof(JaNeinConverter))]
		public virtual bool KoeMoGOption { get { return _koeMoGOption; }
			// Option flag. Setting it false does not reset KoeMoGAntragsdatum.
			set { if (_koeMoGOption != value) { _koeMoGOption = value; Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("KoeMoGOption")); } } }

        /// <summary>Antragsdatum für Kleine oder mittelständische Kapitalgesellschaft / Option nach § 288 HGB</summary>
        [TypeConverter(typeof(DateConverter)), DisplayFormat("dd.MM.yyyy")]
		public virtual DateTime KoeMoGAntragsdatum { get { return _koeMoGAntragsdatum; }
			// Application date for the option, stored as given and copied by the copy constructor
			// together with the flag.
			set { if (_koeMoGAntragsdatum != value) { _koeMoGAntragsdatum = value; Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("KoeMoGAntragsdatum")); } } }

        #endregion

        #region Constructor
        
		/// <summary>
		/// Leaves every field at its default: dates at DateTime.MinValue, ids at 0, references
		/// null, flags false and strings null. No setter runs, so Changed is not set.
		/// </summary>
		public Wirtschaftsjahr()
	    {}

        /// <summary>
        /// Legt ein Wirtschaftsjahr als Kopie eines bestehenden Wirtschaftsjahres an.
        /// </summary>
        /// <param name="wj">Zu kopierendes Wirtschaftsjahr</param>
        public Wirtschaftsjahr(Wirtschaftsjahr wj)
        {
            // A null source is rejected before any field is written.
            if (wj == null)
                throw new ArgumentNullException("wj");

            // Without a loaded Mandant only the id is taken. Otherwise the same Mandant object is
            // referenced by both years, and MandantId then reads its Id. The other references
            // below follow the same object-or-id choice with the tests the other way round.
            if (wj.Mandant == null)
                _mandantId = wj.MandantId;
            else
                _mandant = wj.Mandant;

            // Fields are written directly, so building the copy neither sets Changed nor raises
            // PropertyChanged. Values not assigned in this constructor, such as Status,
            // StatusFiBu, FibuMaskeAktiv, DiFinVersion, KonsoImportStatus, VersteuerungAb and the
            // change timestamps, keep their defaults in the new year.
            _beginndatum = wj.Beginndatum;
            _endedatum = wj.Endedatum;
            _waehrung = wj.Waehrung;
            _versteuerungsart = wj.Versteuerungsart;
            _uStVARhythmus = wj.UStVARhythmus;
            _groessenklasse = wj.Groessenklasse;
            _periodenbuchhaltung = wj.Periodenbuchhaltung;
            _eBilanzVersion = wj.EBilanzVersion;
            _anzahlArbeiter = wj.AnzahlArbeiter;
            _anzahlAngestellte = wj.AnzahlAngestellte;
            _anzahlAzubis = wj.AnzahlAzubis;
            _oposDebitoren = wj.OposDebitoren;
            _oposKreditoren = wj.OposKreditoren;
            _oposSachkonten = wj.OposSachkonten;
            _uStVaKorrekturStandard = wj.UStVaKorrekturStandard;
            _kz13BStandard = wj.Kz13BStandard;
            // Copied as a value; the copy keeps the same three-state setting as the source.
            _ergebnis43MitEb = wj.Ergebnis43MitEb;
            _oSSTeilnahme = wj.OSSTeilnahme;
            _uStVAFristVerlaengerung = wj.UStVAFristVerlaengerung;
            _koeMoGOption = wj.KoeMoGOption;
            _koeMoGAntragsdatum = wj.KoeMoGAntragsdatum;

            // A loaded Kontenplan is shared with the source. Otherwise only KontenplanId is
            // copied, and the copy's Kontenplan stays null until something assigns it.
            if (wj.Kontenplan != null)
                _kontenplan = wj.Kontenplan;
            else
                _kontenplanId = wj.KontenplanId;

            // Cost-centre and cost-unit flags are copied as plain values.
            _kostenstellen = wj.Kostenstellen;
            _kostentraeger = wj.Kostentraeger;

            // The debtor collective account is shared when loaded; otherwise its id alone is
            // carried over.
            if (wj.SammelDebitoren != null)
                _sammelDebitoren = wj.SammelDebitoren;
            else
                _sammelDebitorenId = wj.SammelDebitorenId;

            // Same choice for the creditor collective account.
            if (wj.SammelKreditoren != null)
                _sammelKreditoren = wj.SammelKreditoren;
            else
                _sammelKreditorenId = wj.SammelKreditorenId;

            _gewinnermittlung = wj.Gewinnermittlung;
            // Example: a source whose GewinnVerlustRechnung was never set (value 0) produces GKV
            // in the copy. A source already holding any other value passes it on unchanged.
            if (wj.GewinnVerlustRechnung == 0)
                _gewinnVerlustRechnung = RechtsformGewinnVerlustRechnung.GKV;
            else
                _gewinnVerlustRechnung = wj.GewinnVerlustRechnung;

            // The four filing flags are copied as plain values.
            _feststellung = wj.Feststellung;
            _koerperschaftsteuer = wj.Koerperschaftsteuer;
            _gewerbesteuer = wj.Gewerbesteuer;
            _umsatzsteuer = wj.Umsatzsteuer;

            // The nine outline references are handled one by one. A source may therefore pass some
            // as objects and others as ids, and the copy keeps that mix.
            if (wj.GliederungHB != null)
                _gliederungHB = wj.GliederungHB;
            else
                _gliederungHBId = wj.GliederungHBId;

            if (wj.GliederungSB != null)
                _gliederungSB = wj.GliederungSB;
            else
                _gliederungSBId = wj.GliederungSBId;

            if (wj.GliederungBwa != null)
                _gliederungBwa = wj.GliederungBwa;
            else
                _gliederungBwaId = wj.GliederungBwaId;

            if (wj.GliederungTaxonomie != null)
                _gliederungTaxonomie = wj.GliederungTaxonomie;
            else
                _gliederungTaxonomieId = wj.GliederungTaxonomieId;

            if (wj.GliederungStGew != null)
                _gliederungStGew = wj.GliederungStGew;
            else
                _gliederungStGewId = wj.GliederungStGewId;

            if (wj.GliederungBericht != null)
                _gliederungBericht = wj.GliederungBericht;
            else
                _gliederungBerichtId = wj.GliederungBerichtId;

            if (wj.GliederungBerichtSB != null)
                _gliederungBerichtSB = wj.GliederungBerichtSB;
            else
                _gliederungBerichtSBId = wj.GliederungBerichtSBId;

            if (wj.GliederungReport != null)
                _gliederungReport = wj.GliederungReport;
            else
                _gliederungReportId = wj.GliederungReportId;

            if (wj.GliederungDiFin != null)
                _gliederungDiFin = wj.GliederungDiFin;
            else
                _gliederungDiFinId = wj.GliederungDiFinId;

            // The flag is copied; the two currency accounts follow with their own object-or-id
            // choice.
            _fWBuchungen = wj.FWBuchungen;

            // Gain account shared or copied by id, independently of the loss account below.
            if (wj.FWKontoKursgewinn != null)
                _fWKontoKursgewinn = wj.FWKontoKursgewinn;
            else
                _fWKontoKursgewinnId = wj.FWKontoKursgewinnId;

            if (wj.FWKontoKursverlust != null)
                _fWKontoKursverlust = wj.FWKontoKursverlust;
            else
                _fWKontoKursverlustId = wj.FWKontoKursverlustId;

            // This test and the four below read the source's backing fields instead of its
            // properties, then read the property when the field is set. With a null field only the
            // id property is copied.
            if (wj._stsDebitoren != null)
                _stsDebitoren = wj.StsDebitoren;
            else
                _stsDebitorenId = wj.StsDebitorenId;

            if (wj._stsKreditoren != null)
                _stsKreditoren = wj.StsKreditoren;
            else
                _stsKreditorenId = wj.StsKreditorenId;

            // Same backing-field test for the three bonus accounts, each handled on its own.
            if (wj._tantiemeKontoAufwand != null)
                _tantiemeKontoAufwand = wj.TantiemeKontoAufwand;
            else
                _tantiemeKontoAufwandId = wj.TantiemeKontoAufwandId;

            if (wj._tantiemeKontoForderung != null)
                _tantiemeKontoForderung = wj.TantiemeKontoForderung;
            else
                _tantiemeKontoForderungId = wj.TantiemeKontoForderungId;

            if (wj._tantiemeKontoRueckstellung != null)
                _tantiemeKontoRueckstellung = wj.TantiemeKontoRueckstellung;
            else
                _tantiemeKontoRueckstellungId = wj.TantiemeKontoRueckstellungId;

            // Reading MandantKontenzuordnungen creates the collection on either year if it is
            // still null, with that year as owner. AssignFrom is then given the source's
            // collection. This runs last, after all other fields are set.
            this.MandantKontenzuordnungen.AssignFrom(wj.MandantKontenzuordnungen);
        }
		#endregion

        #region KonsoImportStatus

        /// <summary>
        /// Zerlegt den Konsolidierungs-Importstatus der Form "[Schlüssel:Wert] [Schlüssel:Wert]" in Schlüssel und Werte.
        /// </summary>
        /// <param name="konsoImportStatus">Importstatus</param>
        /// <returns>Werte je Schlüssel (Groß-/Kleinschreibung des Schlüssels wird ignoriert)</returns>
        private static Dictionary<string, List<string>> ParseKonsoImportStatus(string konsoImportStatus)
        {
            // Keys are matched ignoring case, so "[st:4]" and "[ST:5]" add to the same entry.
            // Missing or empty input returns this empty dictionary, never null.
            var result = new Dictionary<string, List<string>>(StringComparer.OrdinalIgnoreCase);
            if (string.IsNullOrEmpty(konsoImportStatus))
                return result;

            // start holds the index of the open '[' or, once a key is read, of the ':' after it;
            // -1 means no entry is open. key stays null until a ':' has ended the key text.
            int start = -1;
            string key = null;
            // A single pass over the characters. Text outside brackets, such as the blank between
            // two entries, matches no branch and is skipped.
            for (int length = konsoImportStatus.Length, i = 0; i < length; i++)
            {
                char ch = konsoImportStatus[i];
                if (ch == '[')
                {
                    // A '[' opens an entry only when none is open, so a '[' inside an open entry
                    // does not move start.
                    if (start < 0)
                        start = i;
                }
                else if (ch == ':')
                {
                    // Reading index i - 1 cannot go below 0, because start >= 0 means a '[' was
                    // seen at an earlier index. A ':' right after '[' is ignored, so an entry with
                    // an empty key records no key.
                    if (start >= 0 && konsoImportStatus[i - 1] != '[')
                    {
                        // Trace for "[St:6] [Pk:0]": '[' at 0, then ':' at 3 gives Substring(1, 2)
                        // = "St". A second ':' inside a value reads a new key starting after the
                        // previous colon, so "[a:b:c]" records key "b" with value "c".
                        key = konsoImportStatus.Substring(start + 1, i - start - 1).Trim();
                        // start now marks the colon, so the value is measured from the colon to
                        // the closing ']'.
                        start = i;
                    }
                }
                else if (ch == ']' && start >= 0 && key != null)
                {
                    // Reached only for a ']' while an entry is open and a key was read. A ']'
                    // before any ':' matches no branch and leaves start where it was.
                    List<string> values;
                    // The first value of a key creates its list; later entries with the same key,
                    // in any letter case, append to that list.
                    if (!result.TryGetValue(key, out values))
                    {
                        values = new List<string>();
                        result.Add(key, values);
                    }

                    // Continuing the trace: ']' at 5 with start 3 gives length 1 and the value
                    // "6". "[St:]" gives length 0 and stores an empty string.
                    string value = i - start - 1 > 0 ? konsoImportStatus.Substring(start + 1, i - start - 1).Trim() : string.Empty;
                    // A repeated value under the same key is kept once. Different values stay in
                    // order of appearance, and the public overload reads only the first.
                    if (!values.Contains(value))
                        values.Add(value);

                    // Closes the entry, so text up to the next '[' is ignored.
                    start = -1;
                    key = null;
                }
            }
            // Each key maps to at least one value, because a list is only created at the moment a
            // value is added.
            return result;
        }

        /// <summary>
        /// Liest Kontonummer-Stellen und Übernahme der Personenkonten aus dem Konsolidierungs-Importstatus.
        /// </summary>
        /// <param name="konsoImportStatus">Importstatus</param>
        /// <param name="stellen">Anzahl Stellen der Kontonummern (0 wenn nicht angegeben)</param>
        /// <param name="personenkonten">true wenn Personenkonten übernommen werden</param>
        [CLSCompliant(false)]
        public static void ParseKonsoImportStatus(string konsoImportStatus, out uint stellen, out bool personenkonten)
        {
            // Values returned when a key is missing, empty or not a number: 0 digits, and person
            // accounts taken over.
            stellen = 0;
            personenkonten = true;
            // Parses the whole string into the key/value dictionary described above; the keys St
            // and Pk are then looked up in it, ignoring case.
            Dictionary<string, List<string>> status = ParseKonsoImportStatus(konsoImportStatus);

            // Only the first value stored under "St" is used, and only when it is non-empty.
            if (status.ContainsKey(ParseKonsoImportStatusKeyStellen) && status[ParseKonsoImportStatusKeyStellen].Count > 0
                && !string.IsNullOrEmpty(status[ParseKonsoImportStatusKeyStellen][0]))
            {
                // uint.TryParse writes 0 to stellen when it fails, so "[St:x]" or "[St:-3]" yields
                // 0, the same as a missing key. The return value is not needed for that reason.
                uint.TryParse(status[ParseKonsoImportStatusKeyStellen][0].Trim(), out stellen);
            }

            // pk is only read after a successful parse, so its value is never used uninitialised.
            int pk;
            // Pk changes the result only when its first value parses as an int; otherwise
            // personenkonten keeps its default of true.
            if (status.ContainsKey(ParseKonsoImportStatusKeyPk) && status[ParseKonsoImportStatusKeyPk].Count > 0
                && !string.IsNullOrEmpty(status[ParseKonsoImportStatusKeyPk][0])
                && int.TryParse(status[ParseKonsoImportStatusKeyPk][0].Trim(), out pk))
            {
                // Any number other than 0, for example 1 or 2, means true; only 0 gives false. For
                // "[St:6] [Pk:0]" the results are stellen 6 and personenkonten false.
                personenkonten = pk != 0;
            }
        }

        /// <summary>
        /// Erzeugt den Konsolidierungs-Importstatus aus Kontonummer-Stellen und Übernahme der Personenkonten.
        /// </summary>
        [CLSCompliant(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static string CreateKonsoImportStatus(uint? ktoNrStellen, bool keinePersonenkontenUebernehmen)
        {
            // Builds the text the parser reads. A null digit count is written as 0, and the flag
            // is inverted into Pk. Example: (6, true) gives "[St:6] [Pk:0]". (null, false) gives
            // "[St:0] [Pk:1]", which parses back to 0 and true, the same as an empty string.
            return "[" + ParseKonsoImportStatusKeyStellen + ":" + ktoNrStellen.GetValueOrDefault(0) + "] ["
                + ParseKonsoImportStatusKeyPk + ":" + (keinePersonenkontenUebernehmen ? 0 : 1) + "]";
        }

        #endregion

	    #region Foreign Key Properties

	    /// <summary>
	    /// Loaded flag and cached id for Mandant. The id is what MandantId returns while no Mandant
	    /// object is held, and what BaseObjectEquals compares.
	    /// </summary>
	    private bool _mandantLoaded;
	    private long _mandantId;
	    
	    /// <summary>
	    /// Gets a value indicating whether Mandant has been loaded.
	    /// </summary>
	    [System.ComponentModel.Browsable(false)]
	    public bool MandantLoaded
	    {
	        // A plain flag. Nothing here sets it to true; the MandantId setter clears it when it
	        // drops a loaded Mandant.
	        get { return _mandantLoaded; }
	        set { _mandantLoaded = value; }
	    }
    
	    /// <summary>&lt;ForeignKeyPropertyXmlDoc&gt;</summary>
	    public virtual long MandantId
	    {
	        // Returns the loaded Mandant's Id when an object is present, and the cached _mandantId
	        // otherwise. Example: a year holding only _mandantId 12 reports 12; once Mandant is
	        // set to an object with Id 30 it reports 30.
	        get { return this.Mandant != null ? this.Mandant.Id : _mandantId; }
	        set
	        {
	            // Compares with the cached field, not the getter. An equal id ends here without
	            // any event and without setting Changed.
	            if (_mandantId == value)
	                return;
            
	            // The new id is stored and announced before Changed is set, so listeners already
	            // see the new value.
	            _mandantId = value;
	            this.OnPropertyChanged("MandantId");
	            this.Changed = true;
	            // Only a loaded Mandant with a different Id is dropped. Trace: Mandant loaded with
	            // Id 5, MandantId set to 7. Mandant = null runs the Mandant setter, which sets
	            // Changed and calls MandantId = 0; that nested call stores 0 and raises MandantId,
	            // and then Mandant is raised.
	            if (_mandant != null && _mandant.Id != value)
	            {
	                // Unload referred object
	                Mandant = null;
	                // After the object is dropped, MandantLoaded reports false.
	                _mandantLoaded = false;

                    // Changed event is interfering, call OnPropertyChanged again
                    _mandantId = value;
	                // The nested call had left _mandantId at 0, so the line above puts back 7, and
	                // this second event lets listeners read the final value. Without the restore,
	                // MandantId would read 0 and the new id would be lost.
	                this.OnPropertyChanged("MandantId");
	            }
	        }
	    }
	    
		/// <summary>
		/// Wertzuweisungs-Methode: für&lt;LoadXmlDoc&gt;;aber nicht rückwirkend als PropertyChanged-Ereignis auslösen
		/// </summary>
		/// <param name="value">Referred object</param>
		/// <param name="raisePropertyChanged">Gleiches Verhalten wie das Setzen der Foreign-Property<see cref="MandantId"/>)</param>
		protected internal void SetMandant(Mandant value, bool raisePropertyChanged)
		{
	        // Assigns the object and its id directly, without the property setters. Changed is
	        // untouched, MandantId is never raised and MandantLoaded is not changed.
	        _mandant = value;
		    // A null value sets the cached id to 0, so MandantId then reads 0 as well.
		    if (value == null)
		    {
		        _mandantId = 0;
		    }
		    else
		    {
		        _mandantId = value.Id;
		    }
    
		    // Only the Mandant event is raised, and only when asked. With false the assignment is
		    // silent.
		    if (raisePropertyChanged)
		        OnPropertyChanged("Mandant");
		}
	    
	
	    /// <summary>
	    /// Loaded flag and cached id for Kontenplan. The copy constructor writes _kontenplanId
	    /// directly when the source holds no Kontenplan object.
	    /// </summary>
	    private bool _kontenplanLoaded;
	    private long _kontenplanId;
	    
	    /// <summary>
	    /// Gets a value indicating whether Kontenplan has been loaded.
	    /// </summary>
	    [System.ComponentModel.Browsable(false)]
	    public bool KontenplanLoaded
	    {
	        get { return _kontenplanLoaded; }
	        set { _kontenplanLoaded = value; }
	    }
    
	    /// <summary>&lt;ForeignKeyPropertyXmlDoc&gt;</summary>
	    public virtual long KontenplanId
	    {
	        // Prefers the Kontenplan object's Id and falls back to the cached field. With neither
	        // set it returns 0, the same value a cleared Kontenplan leaves.
	        get { return this.Kontenplan != null ? this.Kontenplan.Id : _kontenplanId; }
	        set
	        {
	            // Unchanged ids return without an event, so repeated assignments of the same id
	            // cost nothing.
	            if (_kontenplanId == value)
	                return;
            
	            _kontenplanId = value;
	            this.OnPropertyChanged("KontenplanId");
	            this.Changed = true;
	            // A Kontenplan whose Id already equals the new value is kept. Otherwise it is
	            // cleared through the Kontenplan setter, whose nested KontenplanId = 0 is undone
	            // by the restore below.
	            if (_kontenplan != null && _kontenplan.Id != value)
	            {
	                // Unload referred object
	                Kontenplan = null;
	                _kontenplanLoaded = false;

                    // Changed event is interfering, call OnPropertyChanged again
                    _kontenplanId = value;
	                // Second KontenplanId event, raised after the cached id has been restored to
	                // the requested value.
	                this.OnPropertyChanged("KontenplanId");
	            }
	        }
	    }
	    
		/// <summary>
		/// Wertzuweisungs-Methode: für&lt;LoadXmlDoc&gt;;aber nicht rückwirkend als PropertyChanged-Ereignis auslösen
		/// </summary>
		/// <param name="value">Referred object</param>
		/// <param name="raisePropertyChanged">Gleiches Verhalten wie das Setzen der Foreign-Property<see cref="KontenplanId"/>)</param>
		protected internal void SetKontenplan(Vallalia.Rechnungswesen.Kontenplan value, bool raisePropertyChanged)
		{
	        // Load-time assignment for Kontenplan: sets object and cached id together without
	        // Changed, and raises only Kontenplan when asked.
	        _kontenplan = value;
		    if (value == null)
		    {
		        _kontenplanId = 0;
		    }
		    else
		    {
		        _kontenplanId = value.Id;
		    }
    
		    if (raisePropertyChanged)
		        OnPropertyChanged("Kontenplan");
		}
	    
	
	    /// <summary>
	    /// Loaded flag and cached id for the debtor collective account.
	    /// </summary>
	    private bool _sammelDebitorenLoaded;
	    private long _sammelDebitorenId;
	    
	    /// <summary>
	    /// Gets a value indicating whether SammelDebitoren has been loaded.
	    /// </summary>
	    [System.ComponentModel.Browsable(false)]
	    public bool SammelDebitorenLoaded
	    {
	        get { return _sammelDebitorenLoaded; }
	        set { _sammelDebitorenLoaded = value; }
	    }
    
	    /// <summary>&lt;ForeignKeyPropertyXmlDoc&gt;</summary>
	    public virtual long SammelDebitorenId
	    {
	        // Object Id first, cached id second. BaseObjectEquals reads this getter, so a loaded
	        // account and a bare id with the same value compare equal.
	        get { return this.SammelDebitoren != null ? this.SammelDebitoren.Id : _sammelDebitorenId; }
	        set
	        {
	            if (_sammelDebitorenId == value)
	                return;
            
	            _sammelDebitorenId = value;
	            this.OnPropertyChanged("SammelDebitorenId");
	            this.Changed = true;
	            // Drops the loaded account only when its Id differs from the new one, as in the
	            // Mandant trace.
	            if (_sammelDebitoren != null && _sammelDebitoren.Id != value)
	            {
	                // Unload referred object
	                SammelDebitoren = null;
	                _sammelDebitorenLoaded = false;

                    // Changed event is interfering, call OnPropertyChanged again
                    _sammelDebitorenId = value;
	                // Restores and re-announces the requested id after the nested reset to 0.
	                this.OnPropertyChanged("SammelDebitorenId");
	            }
	        }
	    }
	    
		/// <summary>
		/// Wertzuweisungs-Methode: für&lt;LoadXmlDoc&gt;;aber nicht rückwirkend als PropertyChanged-Ereignis auslösen
		/// </summary>
		/// <param name="value">Referred object</param>
		/// <param name="raisePropertyChanged">Gleiches Verhalten wie das Setzen der Foreign-Property<see cref="SammelDebitorenId"/>)</param>
		protected internal void SetSammelDebitoren(Vallalia.Rechnungswesen.Sachkonto value, bool raisePropertyChanged)
		{
	        // Silent assignment for the debtor account: no Changed, no id event and no change to
	        // the loaded flag.
	        _sammelDebitoren = value;
		    if (value == null)
		    {
		        _sammelDebitorenId = 0;
		    }
		    else
		    {
		        _sammelDebitorenId = value.Id;
		    }
    
		    if (raisePropertyChanged)
		        OnPropertyChanged("SammelDebitoren");
		}
	    
	
	    /// <summary>
	    /// Loaded flag and cached id for the creditor collective account.
	    /// </summary>
	    private bool _sammelKreditorenLoaded;
	    private long _sammelKreditorenId;
	    
	    /// <summary>
	    /// Gets a value indicating whether SammelKreditoren has been loaded.
	    /// </summary>
	    [System.ComponentModel.Browsable(false)]
	    public bool SammelKreditorenLoaded
	    {
	        get { return _sammelKreditorenLoaded; }
	        set { _sammelKreditorenLoaded = value; }
	    }
    
	    /// <summary>&lt;ForeignKeyPropertyXmlDoc&gt;</summary>
	    public virtual long SammelKreditorenId
	    {
	        // Same object-first rule as SammelDebitorenId, applied to the creditor account.
	        get { return this.SammelKreditoren != null ? this.SammelKreditoren.Id : _sammelKreditorenId; }
	        set
	        {
	            if (_sammelKreditorenId == value)
	                return;
            
	            _sammelKreditorenId = value;
	            this.OnPropertyChanged("SammelKreditorenId");
	            this.Changed = true;
	            // A matching Id keeps the loaded creditor account; a different one clears it
	            // through the SammelKreditoren setter.
	            if (_sammelKreditoren != null && _sammelKreditoren.Id != value)
	            {
	                // Unload referred object
	                SammelKreditoren = null;
	                _sammelKreditorenLoaded = false;

                    // Changed event is interfering, call OnPropertyChanged again
                    _sammelKreditorenId = value;
	                this.OnPropertyChanged("SammelKreditorenId");
	            }
	        }
	    }
	    
		/// <summary>
		/// Wertzuweisungs-Methode: für&lt;LoadXmlDoc&gt;;aber nicht rückwirkend als PropertyChanged-Ereignis auslösen
		/// </summary>
		/// <param name="value">Referred object</param>
		/// <param name="raisePropertyChanged">Gleiches Verhalten wie das Setzen der Foreign-Property<see cref="SammelKreditorenId"/>)</param>
		protected internal void SetSammelKreditoren(Vallalia.Rechnungswesen.Sachkonto value, bool raisePropertyChanged)
		{
	        // Sets the creditor account and its cached id in one step. A null value gives id 0.
	        _sammelKreditoren = value;
		    if (value == null)
		    {
		        _sammelKreditorenId = 0;
		    }
		    else
		    {
		        _sammelKreditorenId = value.Id;
		    }
    
		    if (raisePropertyChanged)
		        OnPropertyChanged("SammelKreditoren");
		}
	    
	
	    /// <summary>
	    /// Loaded flag and cached id for GliederungHB.
	    /// </summary>
	    private bool _gliederungHBLoaded;
	    private long _gliederungHBId;
	    
	    /// <summary>
	    /// Gets a value indicating whether GliederungHB has been loaded.
	    /// </summary>
	    [System.ComponentModel.Browsable(false)]
	    public bool GliederungHBLoaded
	    {
	        get { return _gliederungHBLoaded; }
	        set { _gliederungHBLoaded = value; }
	    }
    
	    /// <summary>&lt;ForeignKeyPropertyXmlDoc&gt;</summary>
	    public virtual long GliederungHBId
	    {
	        // Returns GliederungHB.Id when an object is held, otherwise the cached id, 0 when none
	        // was set.
	        get { return this.GliederungHB != null ? this.GliederungHB.Id : _gliederungHBId; }
	        set
	        {
	            if (_gliederungHBId == value)
	                return;
            
	            _gliederungHBId = value;
	            this.OnPropertyChanged("GliederungHBId");
	            this.Changed = true;
	            // Clearing GliederungHB here also runs its setter's nested GliederungHBId = 0,
	            // which the restore below reverses.
	            if (_gliederungHB != null && _gliederungHB.Id != value)
	            {
	                // Unload referred object
	                GliederungHB = null;
	                _gliederungHBLoaded = false;

                    // Changed event is interfering, call OnPropertyChanged again
                    _gliederungHBId = value;
	                this.OnPropertyChanged("GliederungHBId");
	            }
	        }
	    }
	    
		/// <summary>
		/// Wertzuweisungs-Methode: für&lt;LoadXmlDoc&gt;;aber nicht rückwirkend als PropertyChanged-Ereignis auslösen
		/// </summary>
		/// <param name="value">Referred object</param>
		/// <param name="raisePropertyChanged">Gleiches Verhalten wie das Setzen der Foreign-Property<see cref="GliederungHBId"/>)</param>
		protected internal void SetGliederungHB(Vallalia.Rechnungswesen.GliederungBase value, bool raisePropertyChanged)
		{
	        // Load-time assignment for GliederungHB without change tracking.
	        _gliederungHB = value;
		    if (value == null)
		    {
		        _gliederungHBId = 0;
		    }
		    else
		    {
		        _gliederungHBId = value.Id;
		    }
    
		    if (raisePropertyChanged)
		        OnPropertyChanged("GliederungHB");
		}
	    
	
	    /// <summary>
	    /// Loaded flag and cached id for GliederungSB.
	    /// </summary>
	    private bool _gliederungSBLoaded;
	    private long _gliederungSBId;
	    
	    /// <summary>
	    /// Gets a value indicating whether GliederungSB has been loaded.
	    /// </summary>
	    [System.ComponentModel.Browsable(false)]
	    public bool GliederungSBLoaded
	    {
	        get { return _gliederungSBLoaded; }
	        set { _gliederungSBLoaded = value; }
	    }
    
	    /// <summary>&lt;ForeignKeyPropertyXmlDoc&gt;</summary>
	    public virtual long GliederungSBId
	    {
	        // Object Id first, cached id second, as for the other outlines.
	        get { return this.GliederungSB != null ? this.GliederungSB.Id : _gliederungSBId; }
	        set
	        {
	            if (_gliederungSBId == value)
	                return;
            
	            _gliederungSBId = value;
	            this.OnPropertyChanged("GliederungSBId");
	            this.Changed = true;
	            // A differing Id drops the loaded GliederungSB and clears GliederungSBLoaded.
	            if (_gliederungSB != null && _gliederungSB.Id != value)
	            {
	                // Unload referred object
	                GliederungSB = null;
	                _gliederungSBLoaded = false;

                    // Changed event is interfering, call OnPropertyChanged again
                    _gliederungSBId = value;
	                this.OnPropertyChanged("GliederungSBId");
	            }
	        }
	    }
	    
		/// <summary>
		/// Wertzuweisungs-Methode: für&lt;LoadXmlDoc&gt;;aber nicht rückwirkend als PropertyChanged-Ereignis auslösen
		/// </summary>
		/// <param name="value">Referred object</param>
		/// <param name="raisePropertyChanged">Gleiches Verhalten wie das Setzen der Foreign-Property<see cref="GliederungSBId"/>)</param>
		protected internal void SetGliederungSB(Vallalia.Rechnungswesen.GliederungBase value, bool raisePropertyChanged)
		{
	        // Silent assignment for GliederungSB; the event is raised only when
	        // raisePropertyChanged is true.
	        _gliederungSB = value;
		    if (value == null)
		    {
		        _gliederungSBId = 0;
		    }
		    else
		    {
		        _gliederungSBId = value.Id;
		    }
    
		    if (raisePropertyChanged)
		        OnPropertyChanged("GliederungSB");
		}
	    
	
	    /// <summary>
	    /// Loaded flag and cached id for GliederungBwa.
	    /// </summary>
	    private bool _gliederungBwaLoaded;
	    private long _gliederungBwaId;
	    
	    /// <summary>
	    /// Gets a value indicating whether GliederungBwa has been loaded.
	    /// </summary>
	    [System.ComponentModel.Browsable(false)]
	    public bool GliederungBwaLoaded
	    {
	        get { return _gliederungBwaLoaded; }
	        set { _gliederungBwaLoaded = value; }
	    }
    
	    /// <summary>&lt;ForeignKeyPropertyXmlDoc&gt;</summary>
	    public virtual long GliederungBwaId
	    {
	        // Returns the loaded outline's Id or the cached id.
	        get { return this.GliederungBwa != null ? this.GliederungBwa.Id : _gliederungBwaId; }
	        set
	        {
	            if (_gliederungBwaId == value)
	                return;
            
	            _gliederungBwaId = value;
	            this.OnPropertyChanged("GliederungBwaId");
	            this.Changed = true;
	            // Only a loaded GliederungBwa with a different Id is cleared.
	            if (_gliederungBwa != null && _gliederungBwa.Id != value)
	            {
	                // Unload referred object
	                GliederungBwa = null;
	                _gliederungBwaLoaded = false;

                    // Changed event is interfering, call OnPropertyChanged again
                    _gliederungBwaId = value;
	                this.OnPropertyChanged("GliederungBwaId");
	            }
	        }
	    }
	    
		/// <summary>
		/// Wertzuweisungs-Methode: für&lt;LoadXmlDoc&gt;;aber nicht rückwirkend als PropertyChanged-Ereignis auslösen
		/// </summary>
		/// <param name="value">Referred object</param>
		/// <param name="raisePropertyChanged">Gleiches Verhalten wie das Setzen der Foreign-Property<see cref="GliederungBwaId"/>)</param>
		protected internal void SetGliederungBwa(Vallalia.Rechnungswesen.GliederungBase value, bool raisePropertyChanged)
		{
	        // Object and cached id set together, with no Changed.
	        _gliederungBwa = value;
		    if (value == null)
		    {
		        _gliederungBwaId = 0;
		    }
		    else
		    {
		        _gliederungBwaId = value.Id;
		    }
    
		    if (raisePropertyChanged)
		        OnPropertyChanged("GliederungBwa");
		}
	    
	
	    /// <summary>
	    /// Loaded flag and cached id for GliederungTaxonomie.
	    /// </summary>
	    private bool _gliederungTaxonomieLoaded;
	    private long _gliederungTaxonomieId;
	    
	    /// <summary>
	    /// Gets a value indicating whether GliederungTaxonomie has been loaded.
	    /// </summary>
	    [System.ComponentModel.Browsable(false)]
	    public bool GliederungTaxonomieLoaded
	    {
	        get { return _gliederungTaxonomieLoaded; }
	        set { _gliederungTaxonomieLoaded = value; }
	    }
    
	    /// <summary>&lt;ForeignKeyPropertyXmlDoc&gt;</summary>
	    public virtual long GliederungTaxonomieId
	    {
	        // Object Id first, cached id second.
	        get { return this.GliederungTaxonomie != null ? this.GliederungTaxonomie.Id : _gliederungTaxonomieId; }
	        set
	        {
	            if (_gliederungTaxonomieId == value)
	                return;
            
	            _gliederungTaxonomieId = value;
	            this.OnPropertyChanged("GliederungTaxonomieId");
	            this.Changed = true;
	            // A mismatching Id drops GliederungTaxonomie; the id is then restored and raised a
	            // second time.
	            if (_gliederungTaxonomie != null && _gliederungTaxonomie.Id != value)
	            {
	                // Unload referred object
	                GliederungTaxonomie = null;
	                _gliederungTaxonomieLoaded = false;

                    // Changed event is interfering, call OnPropertyChanged again
                    _gliederungTaxonomieId = value;
	                this.OnPropertyChanged("GliederungTaxonomieId");
	            }
	        }
	    }
	    
		/// <summary>
		/// Wertzuweisungs-Methode: für&lt;LoadXmlDoc&gt;;aber nicht rückwirkend als PropertyChanged-Ereignis auslösen
		/// </summary>
		/// <param name="value">Referred object</param>
		/// <param name="raisePropertyChanged">Gleiches Verhalten wie das Setzen der Foreign-Property<see cref="GliederungTaxonomieId"/>)</param>
		protected internal void SetGliederungTaxonomie(Vallalia.Rechnungswesen.GliederungBase value, bool raisePropertyChanged)
		{
	        // Silent load-time assignment for GliederungTaxonomie.
	        _gliederungTaxonomie = value;
		    if (value == null)
		    {
		        _gliederungTaxonomieId = 0;
		    }
		    else
		    {
		        _gliederungTaxonomieId = value.Id;
		    }
    
		    if (raisePropertyChanged)
		        OnPropertyChanged("GliederungTaxonomie");
		}
	    
	
	    /// <summary>
	    /// Loaded flag and cached id for GliederungStGew.
	    /// </summary>
	    private bool _gliederungStGewLoaded;
	    private long _gliederungStGewId;
	    
	    /// <summary>
	    /// Gets a value indicating whether GliederungStGew has been loaded.
	    /// </summary>
	    [System.ComponentModel.Browsable(false)]
	    public bool GliederungStGewLoaded
	    {
	        get { return _gliederungStGewLoaded; }
	        set { _gliederungStGewLoaded = value; }
	    }
    
	    /// <summary>&lt;ForeignKeyPropertyXmlDoc&gt;</summary>
	    public virtual long GliederungStGewId
	    {
	        // Returns the loaded object's Id or the cached id.
	        get { return this.GliederungStGew != null ? this.GliederungStGew.Id : _gliederungStGewId; }
	        set
	        {
	            if (_gliederungStGewId == value)
	                return;
            
	            _gliederungStGewId = value;
	            this.OnPropertyChanged("GliederungStGewId");
	            this.Changed = true;
	            // A differing Id clears the loaded GliederungStGew and its loaded flag.
	            if (_gliederungStGew != null && _gliederungStGew.Id != value)
	            {
	                // Unload referred object
	                GliederungStGew = null;
	                _gliederungStGewLoaded = false;

                    // Changed event is interfering, call OnPropertyChanged again
                    _gliederungStGewId = value;
	                this.OnPropertyChanged("GliederungStGewId");
	            }
	        }
	    }
	    
		/// <summary>
		/// Wertzuweisungs-Methode: für&lt;LoadXmlDoc&gt;;aber nicht rückwirkend als PropertyChanged-Ereignis auslösen
		/// </summary>
		/// <param name="value">Referred object</param>
		/// <param name="raisePropertyChanged">Gleiches Verhalten wie das Setzen der Foreign-Property<see cref="GliederungStGewId"/>)</param>
		protected internal void SetGliederungStGew(Vallalia.Rechnungswesen.GliederungBase value, bool raisePropertyChanged)
		{
	        // Object and id written together; a null value gives id 0.
	        _gliederungStGew = value;
		    if (value == null)
		    {
		        _gliederungStGewId = 0;
		    }
		    else
		    {
		        _gliederungStGewId = value.Id;
		    }
    
		    if (raisePropertyChanged)
		        OnPropertyChanged("GliederungStGew");
		}
	    
	
	    /// <summary>
	    /// Loaded flag and cached id for GliederungBericht.
	    /// </summary>
	    private bool _gliederungBerichtLoaded;
	    private long _gliederungBerichtId;
	    
	    /// <summary>
	    /// Gets a value indicating whether GliederungBericht has been loaded.
	    /// </summary>
	    [System.ComponentModel.Browsable(false)]
	    public bool GliederungBerichtLoaded
	    {
	        get { return _gliederungBerichtLoaded; }
	        set { _gliederungBerichtLoaded = value; }
	    }
    
	    /// <summary>&lt;ForeignKeyPropertyXmlDoc&gt;</summary>
	    public virtual long GliederungBerichtId
	    {
	        // Object Id first, cached id second.
	        get { return this.GliederungBericht != null ? this.GliederungBericht.Id : _gliederungBerichtId; }
	        set
	        {
	            if (_gliederungBerichtId == value)
	                return;
            
	            _gliederungBerichtId = value;
	            this.OnPropertyChanged("GliederungBerichtId");
	            this.Changed = true;
	            // Unload and restore follow the Mandant trace exactly.
	            if (_gliederungBericht != null && _gliederungBericht.Id != value)
	            {
	                // Unload referred object
	                GliederungBericht = null;
	                _gliederungBerichtLoaded = false;

                    // Changed event is interfering, call OnPropertyChanged again
                    _gliederungBerichtId = value;
	                this.OnPropertyChanged("GliederungBerichtId");
	            }
	        }
	    }
	    
		/// <summary>
		/// Wertzuweisungs-Methode: für&lt;LoadXmlDoc&gt;;aber nicht rückwirkend als PropertyChanged-Ereignis auslösen
		/// </summary>
		/// <param name="value">Referred object</param>
		/// <param name="raisePropertyChanged">Gleiches Verhalten wie das Setzen der Foreign-Property<see cref="GliederungBerichtId"/>)</param>
		protected internal void SetGliederungBericht(Vallalia.Rechnungswesen.GliederungBase value, bool raisePropertyChanged)
		{
	        // Load-time assignment for GliederungBericht without change tracking.
	        _gliederungBericht = value;
		    if (value == null)
		    {
		        _gliederungBerichtId = 0;
		    }
		    else
		    {
		        _gliederungBerichtId = value.Id;
		    }
    
		    if (raisePropertyChanged)
		        OnPropertyChanged("GliederungBericht");
		}
	    
	
	    /// <summary>
	    /// Loaded flag and cached id for GliederungBerichtSB.
	    /// </summary>
	    private bool _gliederungBerichtSBLoaded;
	    private long _gliederungBerichtSBId;
	    
	    /// <summary>
	    /// Gets a value indicating whether GliederungBerichtSB has been loaded.
	    /// </summary>
	    [System.ComponentModel.Browsable(false)]
	    public bool GliederungBerichtSBLoaded
	    {
	        get { return _gliederungBerichtSBLoaded; }
	        set { _gliederungBerichtSBLoaded = value; }
	    }
    
	    /// <summary>&lt;ForeignKeyPropertyXmlDoc&gt;</summary>
	    public virtual long GliederungBerichtSBId
	    {
	        // Returns the loaded object's Id or the cached id.
	        get { return this.GliederungBerichtSB != null ? this.GliederungBerichtSB.Id : _gliederungBerichtSBId; }
	        set
	        {
	            if (_gliederungBerichtSBId == value)
	                return;
            
	            _gliederungBerichtSBId = value;
	            this.OnPropertyChanged("GliederungBerichtSBId");
	            this.Changed = true;
	            // A differing Id drops GliederungBerichtSB and clears its loaded flag.
	            if (_gliederungBerichtSB != null && _gliederungBerichtSB.Id != value)
	            {
	                // Unload referred object
	                GliederungBerichtSB = null;
	                _gliederungBerichtSBLoaded = false;

                    // Changed event is interfering, call OnPropertyChanged again
                    _gliederungBerichtSBId = value;
	                this.OnPropertyChanged("GliederungBerichtSBId");
	            }
	        }
	    }
	    
		/// <summary>
		/// Wertzuweisungs-Methode: für&lt;LoadXmlDoc&gt;;aber nicht rückwirkend als PropertyChanged-Ereignis auslösen
		/// </summary>
		/// <param name="value">Referred object</param>
		/// <param name="raisePropertyChanged">Gleiches Verhalten wie das Setzen der Foreign-Property<see cref="GliederungBerichtSBId"/>)</param>
		protected internal void SetGliederungBerichtSB(Vallalia.Rechnungswesen.GliederungBase value, bool raisePropertyChanged)
		{
	        // Silent assignment for GliederungBerichtSB.
	        _gliederungBerichtSB = value;
		    if (value == null)
		    {
		        _gliederungBerichtSBId = 0;
		    }
		    else
		    {
		        _gliederungBerichtSBId = value.Id;
		    }
    
		    if (raisePropertyChanged)
		        OnPropertyChanged("GliederungBerichtSB");
		}
	    
	
	    /// <summary>
	    /// Loaded flag and cached id for GliederungReport.
	    /// </summary>
	    private bool _gliederungReportLoaded;
	    private long _gliederungReportId;
	    
	    /// <summary>
	    /// Gets a value indicating whether GliederungReport has been loaded.
	    /// </summary>
	    [System.ComponentModel.Browsable(false)]
	    public bool GliederungReportLoaded
	    {
	        get { return _gliederungReportLoaded; }
	        set { _gliederungReportLoaded = value; }
	    }
    
	    /// <summary>&lt;ForeignKeyPropertyXmlDoc&gt;</summary>
	    public virtual long GliederungReportId
	    {
	        // Object Id first, cached id second.
	        get { return this.GliederungReport != null ? this.GliederungReport.Id : _gliederungReportId; }
	        set
	        {
	            if (_gliederungReportId == value)
	                return;
            
	            _gliederungReportId = value;
	            this.OnPropertyChanged("GliederungReportId");
	            this.Changed = true;
	            // Only a loaded GliederungReport with another Id is cleared.
	            if (_gliederungReport != null && _gliederungReport.Id != value)
	            {
	                // Unload referred object
	                GliederungReport = null;
	                _gliederungReportLoaded = false;

                    // Changed event is interfering, call OnPropertyChanged again
                    _gliederungReportId = value;
	                this.OnPropertyChanged("GliederungReportId");
	            }
	        }
	    }
	    
		/// <summary>
		/// Wertzuweisungs-Methode: für&lt;LoadXmlDoc&gt;;aber nicht rückwirkend als PropertyChanged-Ereignis auslösen
		/// </summary>
		/// <param name="value">Referred object</param>
		/// <param name="raisePropertyChanged">Gleiches Verhalten wie das Setzen der Foreign-Property<see cref="GliederungReportId"/>)</param>
		protected internal void SetGliederungReport(Vallalia.Rechnungswesen.GliederungBase value, bool raisePropertyChanged)
		{
	        // Object and cached id written together without Changed.
	        _gliederungReport = value;
		    if (value == null)
		    {
		        _gliederungReportId = 0;
		    }
		    else
		    {
		        _gliederungReportId = value.Id;
		    }
    
		    if (raisePropertyChanged)
		        OnPropertyChanged("GliederungReport");
		}
	    
	
	    /// <summary>
	    /// Loaded flag and cached id for GliederungDiFin.
	    /// </summary>
	    private bool _gliederungDiFinLoaded;
	    private long _gliederungDiFinId;
	    
	    /// <summary>
	    /// Gets a value indicating whether GliederungDiFin has been loaded.
	    /// </summary>
	    [System.ComponentModel.Browsable(false)]
	    public bool GliederungDiFinLoaded
	    {
	        get { return _gliederungDiFinLoaded; }
	        set { _gliederungDiFinLoaded = value; }
	    }
    
	    /// <summary>&lt;ForeignKeyPropertyXmlDoc&gt;</summary>
	    public virtual long GliederungDiFinId
	    {
	        // Returns the loaded object's Id or the cached id.
	        get { return this.GliederungDiFin != null ? this.GliederungDiFin.Id : _gliederungDiFinId; }
	        set
	        {
	            if (_gliederungDiFinId == value)
	                return;
            
	            _gliederungDiFinId = value;
	            this.OnPropertyChanged("GliederungDiFinId");
	            this.Changed = true;
	            // A differing Id drops GliederungDiFin; the requested id is restored afterwards.
	            if (_gliederungDiFin != null && _gliederungDiFin.Id != value)
	            {
	                // Unload referred object
	                GliederungDiFin = null;
	                _gliederungDiFinLoaded = false;

                    // Changed event is interfering, call OnPropertyChanged again
                    _gliederungDiFinId = value;
	                this.OnPropertyChanged("GliederungDiFinId");
	            }
	        }
	    }
	    
		/// <summary>
		/// Wertzuweisungs-Methode: für&lt;LoadXmlDoc&gt;;aber nicht rückwirkend als PropertyChanged-Ereignis auslösen
		/// </summary>
		/// <param name="value">Referred object</param>
		/// <param name="raisePropertyChanged">Gleiches Verhalten wie das Setzen der Foreign-Property<see cref="GliederungDiFinId"/>)</param>
		protected internal void SetGliederungDiFin(Vallalia.Rechnungswesen.GliederungBase value, bool raisePropertyChanged)
		{
	        // Load-time assignment for GliederungDiFin.
	        _gliederungDiFin = value;
		    if (value == null)
		    {
		        _gliederungDiFinId = 0;
		    }
		    else
		    {
		        _gliederungDiFinId = value.Id;
		    }
    
		    if (raisePropertyChanged)
		        OnPropertyChanged("GliederungDiFin");
		}
	    
	
	    /// <summary>
	    /// Loaded flag and cached id for the currency gain account.
	    /// </summary>
	    private bool _fWKontoKursgewinnLoaded;
	    private long _fWKontoKursgewinnId;
	    
	    /// <summary>
	    /// Gets a value indicating whether FWKontoKursgewinn has been loaded.
	    /// </summary>
	    [System.ComponentModel.Browsable(false)]
	    public bool FWKontoKursgewinnLoaded
	    {
	        get { return _fWKontoKursgewinnLoaded; }
	        set { _fWKontoKursgewinnLoaded = value; }
	    }
    
	    /// <summary>&lt;ForeignKeyPropertyXmlDoc&gt;</summary>
	    public virtual long FWKontoKursgewinnId
	    {
	        // Object Id first, cached id second.
	        get { return this.FWKontoKursgewinn != null ? this.FWKontoKursgewinn.Id : _fWKontoKursgewinnId; }
	        set
	        {
	            if (_fWKontoKursgewinnId == value)
	                return;
            
	            _fWKontoKursgewinnId = value;
	            this.OnPropertyChanged("FWKontoKursgewinnId");
	            this.Changed = true;
	            // A mismatching Id clears FWKontoKursgewinn through its setter before the id is
	            // restored.
	            if (_fWKontoKursgewinn != null && _fWKontoKursgewinn.Id != value)
	            {
	                // Unload referred object
	                FWKontoKursgewinn = null;
	                _fWKontoKursgewinnLoaded = false;

                    // Changed event is interfering, call OnPropertyChanged again
                    _fWKontoKursgewinnId = value;
	                this.OnPropertyChanged("FWKontoKursgewinnId");
	            }
	        }
	    }
	    
		/// <summary>
		/// Wertzuweisungs-Methode: für&lt;LoadXmlDoc&gt;;aber nicht rückwirkend als PropertyChanged-Ereignis auslösen
		/// </summary>
		/// <param name="value">Referred object</param>
		/// <param name="raisePropertyChanged">Gleiches Verhalten wie das Setzen der Foreign-Property<see cref="FWKontoKursgewinnId"/>)</param>
		protected internal void SetFWKontoKursgewinn(Vallalia.Rechnungswesen.Sachkonto value, bool raisePropertyChanged)
		{
	        // Silent assignment for the gain account.
	        _fWKontoKursgewinn = value;
		    if (value == null)
		    {
		        _fWKontoKursgewinnId = 0;
		    }
		    else
		    {
		        _fWKontoKursgewinnId = value.Id;
		    }
    
		    if (raisePropertyChanged)
		        OnPropertyChanged("FWKontoKursgewinn");
		}
	    
	
	    /// <summary>
	    /// Loaded flag and cached id for the currency loss account.
	    /// </summary>
	    private bool _fWKontoKursverlustLoaded;
	    private long _fWKontoKursverlustId;
	    
	    /// <summary>
	    /// Gets a value indicating whether FWKontoKursverlust has been loaded.
	    /// </summary>
	    [System.ComponentModel.Browsable(false)]
	    public bool FWKontoKursverlustLoaded
	    {
	        get { return _fWKontoKursverlustLoaded; }
	        set { _fWKontoKursverlustLoaded = value; }
	    }
    
	    /// <summary>&lt;ForeignKeyPropertyXmlDoc&gt;</summary>
	    public virtual long FWKontoKursverlustId
	    {
	        // Returns the loaded account's Id or the cached id.
	        get { return this.FWKontoKursverlust != null ? this.FWKontoKursverlust.Id : _fWKontoKursverlustId; }
	        set
	        {
	            if (_fWKontoKursverlustId == value)
	                return;
            
	            _fWKontoKursverlustId = value;
	            this.OnPropertyChanged("FWKontoKursverlustId");
	            this.Changed = true;
	            // Only a loaded FWKontoKursverlust with a different Id is dropped.
	            if (_fWKontoKursverlust != null && _fWKontoKursverlust.Id != value)
	            {
	                // Unload referred object
	                FWKontoKursverlust = null;
	                _fWKontoKursverlustLoaded = false;

                    // Changed event is interfering, call OnPropertyChanged again
                    _fWKontoKursverlustId = value;
	                this.OnPropertyChanged("FWKontoKursverlustId");
	            }
	        }
	    }
	    
		/// <summary>
		/// Wertzuweisungs-Methode: für&lt;LoadXmlDoc&gt;;aber nicht rückwirkend als PropertyChanged-Ereignis auslösen
		/// </summary>
		/// <param name="value">Referred object</param>
		/// <param name="raisePropertyChanged">Gleiches Verhalten wie das Setzen der Foreign-Property<see cref="FWKontoKursverlustId"/>)</param>
		protected internal void SetFWKontoKursverlust(Vallalia.Rechnungswesen.Sachkonto value, bool raisePropertyChanged)
		{
	        // Object and id written together; null gives 0.
	        _fWKontoKursverlust = value;
		    if (value == null)
		    {
		        _fWKontoKursverlustId = 0;
		    }
		    else
		    {
		        _fWKontoKursverlustId = value.Id;
		    }
    
		    if (raisePropertyChanged)
		        OnPropertyChanged("FWKontoKursverlust");
		}
	    
	
	    /// <summary>
	    /// Loaded flag and cached id for the debtor tax key.
	    /// </summary>
	    private bool _stsDebitorenLoaded;
	    private long _stsDebitorenId;
	    
	    /// <summary>
	    /// Gets a value indicating whether StsDebitoren has been loaded.
	    /// </summary>
	    [System.ComponentModel.Browsable(false)]
	    public bool StsDebitorenLoaded
	    {
	        get { return _stsDebitorenLoaded; }
	        set { _stsDebitorenLoaded = value; }
	    }
    
	    /// <summary>&lt;ForeignKeyPropertyXmlDoc&gt;</summary>
	    public virtual long StsDebitorenId
	    {
	        // Object Id first, cached id second.
	        get { return this.StsDebitoren != null ? this.StsDebitoren.Id : _stsDebitorenId; }
	        set
	        {
	            if (_stsDebitorenId == value)
	                return;
            
	            _stsDebitorenId = value;
	            this.OnPropertyChanged("StsDebitorenId");
	            this.Changed = true;
	            // A differing Id clears StsDebitoren and its loaded flag.
	            if (_stsDebitoren != null && _stsDebitoren.Id != value)
	            {
	                // Unload referred object
	                StsDebitoren = null;
	                _stsDebitorenLoaded = false;

                    // Changed event is interfering, call OnPropertyChanged again
                    _stsDebitorenId = value;
	                this.OnPropertyChanged("StsDebitorenId");
	            }
	        }
	    }
	    
		/// <summary>
		/// Wertzuweisungs-Methode: für&lt;LoadXmlDoc&gt;;aber nicht rückwirkend als PropertyChanged-Ereignis auslösen
		/// </summary>
		/// <param name="value">Referred object</param>
		/// <param name="raisePropertyChanged">Gleiches Verhalten wie das Setzen der Foreign-Property<see cref="StsDebitorenId"/>)</param>
		protected internal void SetStsDebitoren(Vallalia.Rechnungswesen.Steuerschluessel value, bool raisePropertyChanged)
		{
	        // Silent assignment for the debtor tax key.
	        _stsDebitoren = value;
		    if (value == null)
		    {
		        _stsDebitorenId = 0;
		    }
		    else
		    {
		        _stsDebitorenId = value.Id;
		    }
    
		    if (raisePropertyChanged)
		        OnPropertyChanged("StsDebitoren");
		}
	    
	
	    /// <summary>
	    /// Loaded flag and cached id for the creditor tax key.
	    /// </summary>
	    private bool _stsKreditorenLoaded;
	    private long _stsKreditorenId;
	    
	    /// <summary>
	    /// Gets a value indicating whether StsKreditoren has been loaded.
	    /// </summary>
	    [System.ComponentModel.Browsable(false)]
	    public bool StsKreditorenLoaded
	    {
	        get { return _stsKreditorenLoaded; }
	        set { _stsKreditorenLoaded = value; }
	    }
    
	    /// <summary>&lt;ForeignKeyPropertyXmlDoc&gt;</summary>
	    public virtual long StsKreditorenId
	    {
	        // Returns the loaded key's Id or the cached id.
	        get { return this.StsKreditoren != null ? this.StsKreditoren.Id : _stsKreditorenId; }
	        set
	        {
	            if (_stsKreditorenId == value)
	                return;
            
	            _stsKreditorenId = value;
	            this.OnPropertyChanged("StsKreditorenId");
	            this.Changed = true;
	            // Only a loaded StsKreditoren with another Id is dropped.
	            if (_stsKreditoren != null && _stsKreditoren.Id != value)
	            {
	                // Unload referred object
	                StsKreditoren = null;
	                _stsKreditorenLoaded = false;

                    // Changed event is interfering, call OnPropertyChanged again
                    _stsKreditorenId = value;
	                this.OnPropertyChanged("StsKreditorenId");
	            }
	        }
	    }
	    
		/// <summary>
		/// Wertzuweisungs-Methode: für&lt;LoadXmlDoc&gt;;aber nicht rückwirkend als PropertyChanged-Ereignis auslösen
		/// </summary>
		/// <param name="value">Referred object</param>
		/// <param name="raisePropertyChanged">Gleiches Verhalten wie das Setzen der Foreign-Property<see cref="StsKreditorenId"/>)</param>
		protected internal void SetStsKreditoren(Vallalia.Rechnungswesen.Steuerschluessel value, bool raisePropertyChanged)
		{
	        // Load-time assignment for the creditor tax key.
	        _stsKreditoren = value;
		    if (value == null)
		    {
		        _stsKreditorenId = 0;
		    }
		    else
		    {
		        _stsKreditorenId = value.Id;
		    }
    
		    if (raisePropertyChanged)
		        OnPropertyChanged("StsKreditoren");
		}
	    
	
	    /// <summary>
	    /// Loaded flag and cached id for the bonus expense account.
	    /// </summary>
	    private bool _tantiemeKontoAufwandLoaded;
	    private long _tantiemeKontoAufwandId;
	    
	    /// <summary>
	    /// Gets a value indicating whether TantiemeKontoAufwand has been loaded.
	    /// </summary>
	    [System.ComponentModel.Browsable(false)]
	    public bool TantiemeKontoAufwandLoaded
	    {
	        get { return _tantiemeKontoAufwandLoaded; }
	        set { _tantiemeKontoAufwandLoaded = value; }
	    }
    
	    /// <summary>&lt;ForeignKeyPropertyXmlDoc&gt;</summary>
	    public virtual long TantiemeKontoAufwandId
	    {
	        // Object Id first, cached id second.
	        get { return this.TantiemeKontoAufwand != null ? this.TantiemeKontoAufwand.Id : _tantiemeKontoAufwandId; }
	        set
	        {
	            if (_tantiemeKontoAufwandId == value)
	                return;
            
	            _tantiemeKontoAufwandId = value;
	            this.OnPropertyChanged("TantiemeKontoAufwandId");
	            this.Changed = true;
	            // A differing Id clears TantiemeKontoAufwand before the requested id is restored.
	            if (_tantiemeKontoAufwand != null && _tantiemeKontoAufwand.Id != value)
	            {
	                // Unload referred object
	                TantiemeKontoAufwand = null;
	                _tantiemeKontoAufwandLoaded = false;

                    // Changed event is interfering, call OnPropertyChanged again
                    _tantiemeKontoAufwandId = value;
	                this.OnPropertyChanged("TantiemeKontoAufwandId");
	            }
	        }
	    }
	    
		/// <summary>
		/// Wertzuweisungs-Methode: für&lt;LoadXmlDoc&gt;;aber nicht rückwirkend als PropertyChanged-Ereignis auslösen
		/// </summary>
		/// <param name="value">Referred object</param>
		/// <param name="raisePropertyChanged">Gleiches Verhalten wie das Setzen der Foreign-Property<see cref="TantiemeKontoAufwandId"/>)</param>
		protected internal void SetTantiemeKontoAufwand(Vallalia.Rechnungswesen.Sachkonto value, bool raisePropertyChanged)
		{
	        // Silent assignment for the expense account.
	        _tantiemeKontoAufwand = value;
		    if (value == null)
		    {
		        _tantiemeKontoAufwandId = 0;
		    }
		    else
		    {
		        _tantiemeKontoAufwandId = value.Id;
		    }
    
		    if (raisePropertyChanged)
		        OnPropertyChanged("TantiemeKontoAufwand");
		}
	    
	
	    /// <summary>
	    /// Loaded flag and cached id for the bonus receivable account.
	    /// </summary>
	    private bool _tantiemeKontoForderungLoaded;
	    private long _tantiemeKontoForderungId;
	    
	    /// <summary>
	    /// Gets a value indicating whether TantiemeKontoForderung has been loaded.
	    /// </summary>
	    [System.ComponentModel.Browsable(false)]
	    public bool TantiemeKontoForderungLoaded
	    {
	        get { return _tantiemeKontoForderungLoaded; }
	        set { _tantiemeKontoForderungLoaded = value; }
	    }
    
	    /// <summary>&lt;ForeignKeyPropertyXmlDoc&gt;</summary>
	    public virtual long TantiemeKontoForderungId
	    {
	        // Returns the loaded account's Id or the cached id.
	        get { return this.TantiemeKontoForderung != null ? this.TantiemeKontoForderung.Id : _tantiemeKontoForderungId; }
	        set
	        {
	            if (_tantiemeKontoForderungId == value)
	                return;
            
	            _tantiemeKontoForderungId = value;
	            this.OnPropertyChanged("TantiemeKontoForderungId");
	            this.Changed = true;
	            // Only a loaded TantiemeKontoForderung with another Id is cleared.
	            if (_tantiemeKontoForderung != null && _tantiemeKontoForderung.Id != value)
	            {
	                // Unload referred object
	                TantiemeKontoForderung = null;
	                _tantiemeKontoForderungLoaded = false;

                    // Changed event is interfering, call OnPropertyChanged again
                    _tantiemeKontoForderungId = value;
	                this.OnPropertyChanged("TantiemeKontoForderungId");
	            }
	        }
	    }
	    
		/// <summary>
		/// Wertzuweisungs-Methode: für&lt;LoadXmlDoc&gt;;aber nicht rückwirkend als PropertyChanged-Ereignis auslösen
		/// </summary>
		/// <param name="value">Referred object</param>
		/// <param name="raisePropertyChanged">Gleiches Verhalten wie das Setzen der Foreign-Property<see cref="TantiemeKontoForderungId"/>)</param>
		protected internal void SetTantiemeKontoForderung(Vallalia.Rechnungswesen.Sachkonto value, bool raisePropertyChanged)
		{
	        // Object and id written together without Changed.
	        _tantiemeKontoForderung = value;
		    if (value == null)
		    {
		        _tantiemeKontoForderungId = 0;
		    }
		    else
		    {
		        _tantiemeKontoForderungId = value.Id;
		    }
    
		    if (raisePropertyChanged)
		        OnPropertyChanged("TantiemeKontoForderung");
		}
	    
	
	    /// <summary>
	    /// Loaded flag and cached id for the bonus provision account.
	    /// </summary>
	    private bool _tantiemeKontoRueckstellungLoaded;
	    private long _tantiemeKontoRueckstellungId;
	    
	    /// <summary>
	    /// Gets a value indicating whether TantiemeKontoRueckstellung has been loaded.
	    /// </summary>
	    [System.ComponentModel.Browsable(false)]
	    public bool TantiemeKontoRueckstellungLoaded
	    {
	        get { return _tantiemeKontoRueckstellungLoaded; }
	        set { _tantiemeKontoRueckstellungLoaded = value; }
	    }
    
	    /// <summary>&lt;ForeignKeyPropertyXmlDoc&gt;</summary>
	    public virtual long TantiemeKontoRueckstellungId
	    {
	        // Object Id first, cached id second.
	        get { return this.TantiemeKontoRueckstellung != null ? this.TantiemeKontoRueckstellung.Id : _tantiemeKontoRueckstellungId; }
	        set
	        {
	            if (_tantiemeKontoRueckstellungId == value)
	                return;
            
	            _tantiemeKontoRueckstellungId = value;
	            this.OnPropertyChanged("TantiemeKontoRueckstellungId");
	            this.Changed = true;
	            // A differing Id drops TantiemeKontoRueckstellung and clears its loaded flag.
	            if (_tantiemeKontoRueckstellung != null && _tantiemeKontoRueckstellung.Id != value)
	            {
	                // Unload referred object
	                TantiemeKontoRueckstellung = null;
	                _tantiemeKontoRueckstellungLoaded = false;

                    // Changed event is interfering, call OnPropertyChanged again
                    _tantiemeKontoRueckstellungId = value;
	                this.OnPropertyChanged("TantiemeKontoRueckstellungId");
	            }
	        }
	    }
	    
		/// <summary>
		/// Wertzuweisungs-Methode: für&lt;LoadXmlDoc&gt;;aber nicht rückwirkend als PropertyChanged-Ereignis auslösen
		/// </summary>
		/// <param name="value">Referred object</param>
		/// <param name="raisePropertyChanged">Gleiches Verhalten wie das Setzen der Foreign-Property<see cref="TantiemeKontoRueckstellungId"/>)</param>
		protected internal void SetTantiemeKontoRueckstellung(Vallalia.Rechnungswesen.Sachkonto value, bool raisePropertyChanged)
		{
	        // Silent load-time assignment for the provision account.
	        _tantiemeKontoRueckstellung = value;
		    if (value == null)
		    {
		        _tantiemeKontoRueckstellungId = 0;
		    }
		    else
		    {
		        _tantiemeKontoRueckstellungId = value.Id;
		    }
    
		    if (raisePropertyChanged)
		        OnPropertyChanged("TantiemeKontoRueckstellung");
		}
	    
		#endregion
    
	
		#region ToString
		
		/// <summary>
		/// Joins both dates using their default DateTime text, which follows the current culture
		/// and includes the time of day. DisplayText, by contrast, uses a fixed day.month.year
		/// pattern.
		/// </summary>
		public override string ToString()
		{
			return Beginndatum + " - " + Endedatum;
		}
		#region BaseObjectEquals
	
	    /// <summary>
	    /// Delegates with treatNullAndEmptyArrayAsEqual set to true and no excluded property.
	    /// </summary>
	    public static bool BaseObjectEquals(Wirtschaftsjahr x, Wirtschaftsjahr y)
	    {
	        return BaseObjectEquals(x, y, true);
	    }
	
        /// <summary>
        /// ignoreProperty receives the names exactly as written in the chain below, for example
        /// "MandantId" rather than "Mandant". A predicate must therefore use those names to exclude
        /// a reference.
        /// </summary>
        public static bool BaseObjectEquals(Wirtschaftsjahr x, Wirtschaftsjahr y, bool treatNullAndEmptyArrayAsEqual, System.Predicate<string> ignoreProperty = null)
        {
            // The same instance, or two nulls, counts as equal before any property is read.
            if (ReferenceEquals(x, y))
                return true;
    
            // Exactly one null argument makes the pair unequal.
            if (x == null || y == null)
                return false;
            
            // Each condition passes when ignoreProperty names the property or the two values are
            // equal. The conditions are nested, so true needs every one to pass. References are
            // compared through their id properties, and the loaded flags, DisplayText and
            // MandantKontenzuordnungen are not compared. Example: with n => n == "Status", two
            // years that differ only in Status are equal.
            if ((ignoreProperty != null ? ignoreProperty("MandantId") : false) || x.MandantId == y.MandantId)
	        if ((ignoreProperty != null ? ignoreProperty("Beginndatum") : false) || x.Beginndatum == y.Beginndatum)
	        if ((ignoreProperty != null ? ignoreProperty("Endedatum") : false) || x.Endedatum == y.Endedatum)
	        if ((ignoreProperty != null ? ignoreProperty("Waehrung") : false) || x.Waehrung == y.Waehrung)
	        if ((ignoreProperty != null ? ignoreProperty("Versteuerungsart") : false) || x.Versteuerungsart == y.Versteuerungsart)
	        if ((ignoreProperty != null ? ignoreProperty("UStVARhythmus") : false) || x.UStVARhythmus == y.UStVARhythmus)
	        if ((ignoreProperty != null ? ignoreProperty("Groessenklasse") : false) || x.Groessenklasse == y.Groessenklasse)
	        if ((ignoreProperty != null ? ignoreProperty("KontenplanId") : false) || x.KontenplanId == y.KontenplanId)
	        if ((ignoreProperty != null ? ignoreProperty("Kostenstellen") : false) || x.Kostenstellen == y.Kostenstellen)
	        if ((ignoreProperty != null ? ignoreProperty("Kostentraeger") : false) || x.Kostentraeger == y.Kostentraeger)
	        if ((ignoreProperty != null ? ignoreProperty("Status") : false) || x.Status == y.Status)
	        if ((ignoreProperty != null ? ignoreProperty("StatusFiBu") : false) || x.StatusFiBu == y.StatusFiBu)
	        if ((ignoreProperty != null ? ignoreProperty("AenderungKtoWerteFibuAccess") : false) || x.AenderungKtoWerteFibuAccess == y.AenderungKtoWerteFibuAccess)
	        if ((ignoreProperty != null ? ignoreProperty("AenderungKtoWerteFibuAccessSb") : false) || x.AenderungKtoWerteFibuAccessSb == y.AenderungKtoWerteFibuAccessSb)
	        if ((ignoreProperty != null ? ignoreProperty("AenderungKtoWerteBilAccess") : false) || x.AenderungKtoWerteBilAccess == y.AenderungKtoWerteBilAccess)
	        if ((ignoreProperty != null ? ignoreProperty("AenderungKtoWerteBilAccessSb") : false) || x.AenderungKtoWerteBilAccessSb == y.AenderungKtoWerteBilAccessSb)
	        if ((ignoreProperty != null ? ignoreProperty("AenderungKtoWerteBilStAccess") : false) || x.AenderungKtoWerteBilStAccess == y.AenderungKtoWerteBilStAccess)
	        if ((ignoreProperty != null ? ignoreProperty("AenderungKtoWerteBilStAccessSb") : false) || x.AenderungKtoWerteBilStAccessSb == y.AenderungKtoWerteBilStAccessSb)
	        if ((ignoreProperty != null ? ignoreProperty("SammelDebitorenId") : false) || x.SammelDebitorenId == y.SammelDebitorenId)
	        if ((ignoreProperty != null ? ignoreProperty("SammelKreditorenId") : false) || x.SammelKreditorenId == y.SammelKreditorenId)
	        if ((ignoreProperty != null ? ignoreProperty("Periodenbuchhaltung") : false) || x.Periodenbuchhaltung == y.Periodenbuchhaltung)
	        if ((ignoreProperty != null ? ignoreProperty("FibuMaskeAktiv") : false) || x.FibuMaskeAktiv == y.FibuMaskeAktiv)
	        if ((ignoreProperty != null ? ignoreProperty("GliederungHBId") : false) || x.GliederungHBId == y.GliederungHBId)
	        if ((ignoreProperty != null ? ignoreProperty("GliederungSBId") : false) || x.GliederungSBId == y.GliederungSBId)
	        if ((ignoreProperty != null ? ignoreProperty("GliederungBwaId") : false) || x.GliederungBwaId == y.GliederungBwaId)
	        if ((ignoreProperty != null ? ignoreProperty("GliederungTaxonomieId") : false) || x.GliederungTaxonomieId == y.GliederungTaxonomieId)
	        if ((ignoreProperty != null ? ignoreProperty("GliederungStGewId") : false) || x.GliederungStGewId == y.GliederungStGewId)
	        if ((ignoreProperty != null ? ignoreProperty("GliederungBerichtId") : false) || x.GliederungBerichtId == y.GliederungBerichtId)
	        if ((ignoreProperty != null ? ignoreProperty("GliederungBerichtSBId") : false) || x.GliederungBerichtSBId == y.GliederungBerichtSBId)
	        if ((ignoreProperty != null ? ignoreProperty("GliederungReportId") : false) || x.GliederungReportId == y.GliederungReportId)
	        if ((ignoreProperty != null ? ignoreProperty("GliederungDiFinId") : false) || x.GliederungDiFinId == y.GliederungDiFinId)
	        if ((ignoreProperty != null ? ignoreProperty("Gewinnermittlung") : false) || x.Gewinnermittlung == y.Gewinnermittlung)
	        if ((ignoreProperty != null ? ignoreProperty("GewinnVerlustRechnung") : false) || x.GewinnVerlustRechnung == y.GewinnVerlustRechnung)
	        if ((ignoreProperty != null ? ignoreProperty("Feststellung") : false) || x.Feststellung == y.Feststellung)
	        if ((ignoreProperty != null ? ignoreProperty("Koerperschaftsteuer") : false) || x.Koerperschaftsteuer == y.Koerperschaftsteuer)
	        if ((ignoreProperty != null ? ignoreProperty("Gewerbesteuer") : false) || x.Gewerbesteuer == y.Gewerbesteuer)
	        if ((ignoreProperty != null ? ignoreProperty("Umsatzsteuer") : false) || x.Umsatzsteuer == y.Umsatzsteuer)
	        if ((ignoreProperty != null ? ignoreProperty("FWBuchungen") : false) || x.FWBuchungen == y.FWBuchungen)
	        if ((ignoreProperty != null ? ignoreProperty("FWKontoKursgewinnId") : false) || x.FWKontoKursgewinnId == y.FWKontoKursgewinnId)
	        if ((ignoreProperty != null ? ignoreProperty("FWKontoKursverlustId") : false) || x.FWKontoKursverlustId == y.FWKontoKursverlustId)
	        if ((ignoreProperty != null ? ignoreProperty("EBilanzVersion") : false) || x.EBilanzVersion == y.EBilanzVersion)
	        if ((ignoreProperty != null ? ignoreProperty("DiFinVersion") : false) || x.DiFinVersion == y.DiFinVersion)
	        if ((ignoreProperty != null ? ignoreProperty("KonsoImportStatus") : false) || x.KonsoImportStatus == y.KonsoImportStatus)
	        if ((ignoreProperty != null ? ignoreProperty("AnzahlArbeiter") : false) || x.AnzahlArbeiter == y.AnzahlArbeiter)
	        if ((ignoreProperty != null ? ignoreProperty("AnzahlAngestellte") : false) || x.AnzahlAngestellte == y.AnzahlAngestellte)
	        if ((ignoreProperty != null ? ignoreProperty("AnzahlAzubis") : false) || x.AnzahlAzubis == y.AnzahlAzubis)
	        if ((ignoreProperty != null ? ignoreProperty("UStVAFristVerlaengerung") : false) || x.UStVAFristVerlaengerung == y.UStVAFristVerlaengerung)
	        if ((ignoreProperty != null ? ignoreProperty("VersteuerungAb") : false) || x.VersteuerungAb == y.VersteuerungAb)
	        if ((ignoreProperty != null ? ignoreProperty("OposDebitoren") : false) || x.OposDebitoren == y.OposDebitoren)
	        if ((ignoreProperty != null ? ignoreProperty("OposKreditoren") : false) || x.OposKreditoren == y.OposKreditoren)
	        if ((ignoreProperty != null ? ignoreProperty("OposSachkonten") : false) || x.OposSachkonten == y.OposSachkonten)
	        if ((ignoreProperty != null ? ignoreProperty("StsDebitorenId") : false) || x.StsDebitorenId == y.StsDebitorenId)
	        if ((ignoreProperty != null ? ignoreProperty("StsKreditorenId") : false) || x.StsKreditorenId == y.StsKreditorenId)
	        if ((ignoreProperty != null ? ignoreProperty("UStVaKorrekturStandard") : false) || x.UStVaKorrekturStandard == y.UStVaKorrekturStandard)
	        if ((ignoreProperty != null ? ignoreProperty("Kz13BStandard") : false) || x.Kz13BStandard == y.Kz13BStandard)
	        if ((ignoreProperty != null ? ignoreProperty("Ergebnis43MitEb") : false) || x.Ergebnis43MitEb == y.Ergebnis43MitEb)
	        if ((ignoreProperty != null ? ignoreProperty("TantiemeKontoAufwandId") : false) || x.TantiemeKontoAufwandId == y.TantiemeKontoAufwandId)
	        if ((ignoreProperty != null ? ignoreProperty("TantiemeKontoForderungId") : false) || x.TantiemeKontoForderungId == y.TantiemeKontoForderungId)
	        if ((ignoreProperty != null ? ignoreProperty("TantiemeKontoRueckstellungId") : false) || x.TantiemeKontoRueckstellungId == y.TantiemeKontoRueckstellungId)
	        if ((ignoreProperty != null ? ignoreProperty("OSSTeilnahme") : false) || x.OSSTeilnahme == y.OSSTeilnahme)
	        if ((ignoreProperty != null ? ignoreProperty("KoeMoGOption") : false) || x.KoeMoGOption == y.KoeMoGOption)
	        if ((ignoreProperty != null ? ignoreProperty("KoeMoGAntragsdatum") : false) || x.KoeMoGAntragsdatum == y.KoeMoGAntragsdatum)
 	            return true;
 
            // Reached as soon as any property that is not ignored differs.
            return false;
        }
		
		#endregion
        #endregion
	}
}
#pragma warning restore CS1591
