/*
 * Holds the master data of one Mandant as a change-tracked, serializable business object. Most
 * value setters compare the new value with the stored one, and only on a real change do they set
 * Changed and raise a property-change notification. Each persisted reference is kept twice: as the
 * object and as a cached foreign-key Id with a Loaded flag, so a data layer can fill either one.
 * The Set... methods attach loaded objects without marking the Mandant as changed. Dependent lists
 * such as Gesellschafter, Geschäftsführer, Wirtschaftsjahre, Rechtsformen and Satzungen are
 * created lazily, paired with Loaded flags and queried by Stichtag; a long bit field holds one
 * Kontingentierung flag per year from 2010 to 2073.
 */
namespace DrariRia
{
    using Vallalia.Kanzlei;
    using Vallalia.Common;
    using Vallalia.ComponentModel;
    using Vallalia.Interfaces;
    using Vallalia.Rechnungswesen;
    using Vallalia.Steuern;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;
    using Vallalia;

    /// <summary>
    /// Stellt einen Mandanten dar.
    /// </summary>
    [Serializable]
    [DisplayName("Mandant")]
    [PropertyDisplayOrder
    (
        "Abschluss|" +
        "Nummer|" +
        "Kontenplan|" +
        "Bezeichnung|" +
        "Person|" +
        "Debitorennummer|" +
        "EDLohnNummer|" +
        "Wirtschaftsjahre"
    )]
    [UseCategories(true)]
    [DebuggerDisplay("{Nummer} {Bezeichnung,nq}")]
	[PurgeHook("DrariRia.MandantPurgeHook, Vallalia.DALC, Version=1.0.0.0, Culture=neutral, PublicKeyToken=3d2226e8d0d9d6a8")]
    public class Mandant : BaseObject
    {
        /// <summary>
        /// Auch wenn das erste Jahr auch niedriger gewählt werden könnte, reicht ein MySql-bigint ohnehin nur von 2010 bis 2073.
        /// [http://de.wikipedia.org/wiki/Gregorianisches_Datum]
		/// </summary>
		public static readonly int FirstKontingentierungYear = 2010;
        /// <summary>
        /// Together with FirstKontingentierungYear this bounds a span of 64 years, 2010 to 2073
        /// inclusive, one for each bit of the long Kontingentierungen. Year y maps to bit y - 2010,
        /// so 2010 is bit 0 and 2073 is bit 63, the sign bit of the long.
        /// </summary>
        public static readonly int LastKontingentierungYear = 2073;

		#region Fields

		private Person _person;
		private string _bezeichnung;
		private int _nummer;
		private MandantTyp _typ;
		private bool _typBestaetigt;
		private int _eDLohnNummer;
		private int _eDReweNummer;
		private bool _prozLaufzettel;
        /// <summary>
        /// Readonly and created once in the constructor, so the collection object itself never
        /// changes. Entries are added through AddGeschaeftsfuehrer, and GetGeschaeftsfuehrer only
        /// reads them once GeschaeftsfuehrerLoaded is true.
        /// </summary>
        private readonly StichtagZuordnungCollection<GeschaeftsfuehrerBase> _geschaeftsfuehrer;
        /// <summary>
        /// Same arrangement for the shareholders: one fixed collection filled through
        /// AddGesellschafter, read by the GetGesellschafter overloads and the capital sums only
        /// after GesellschafterLoaded is set.
        /// </summary>
        private readonly StichtagZuordnungCollection<GesellschafterBase> _gesellschafter;
		private decimal _stammkapital;
		private Prozess _cPVorlage;
		private string _gegenstandDesUnternehmens;
		private DateTime _gruendungsdatum;
		private DateTime _liquidationsdatum;
		private Anschrift _sitzderGesellschaft;
		private string _zusatztext;
		private DateTime _gewerbeanmeldung;
		private DateTime _gesellschaftervertragVom;
		private string _geschaeftsjahr;
		private GesellschafterBeteiligungBerechnung _gesellschafterBeteiligungNach;
		private string _bezeichnungErweitert;
		private bool _isHauptbetrieb;
		private Mandant _hauptbetrieb;
		private bool _isGesellschafter;
		private bool _fSTGesellschaft2b15bEStG;
		private bool _fSTGesellschaft15Abs4Satz6bis8EStG;
		private bool _autoGewinnverbuchung;
		private int _abwVBMandantNr;
		private DateTime _datumBeginn;
		private DateTime _datumEnde;
		/// <summary>
		/// Bit field with one Kontingentierung flag per year, starting at bit 0 for
		/// FirstKontingentierungYear. It is read and written through GetKontingentierung,
		/// SetKontingentierung, SetKontigentierungAb and GetFirstKontingentierungYear.
		/// </summary>
		private long _kontingentierungen;
		private DateTime _datumInsolvenzBeginn;
		private DateTime _datumInsolvenzEnde;
		private DateTime _datumEndeGeschaeftsbetrieb;
		private Sachkonto _kZLaufendeAfA;
		private Sachkonto _kZAfAGwG;
		private Sachkonto _kZSonderafa;
		private Sachkonto _kZFoerdermittel;
		private Sachkonto _kZKalkulatorischeAfA;
		private Sachkonto _kZGegenkontoAnlagevermoegen;
		private Sachkonto _kZSonstigeBetrieblicheErtraege;
		private Sachkonto _kZAhkMinderungOhneKfz;
		private Sachkonto _kZAhkMinderungFuerKfz;
		private bool _afAZugriff;
		private BeraterdatenBase _berater;
		private decimal _betragSkontosperre;
		private string _kiStZulassungsnummer;
		private BooleanDefaultable _berichtsformSingular;
		/// <summary>
		/// Raw bytes. The property setter compares array references, while BaseObjectEquals
		/// compares the contents through ArrayHelper.
		/// </summary>
		private byte[] _adminPassHash;
        /// <summary>
        /// A single date-bounded assignment that SetEstPerson changes in place rather than
        /// replaces, so the readonly reference stays the same for the object's lifetime.
        /// </summary>
        private readonly StichtagZuordnung<NatuerlichePerson> _estPerson;
		private string _creditorIdentifier;
		private string _uStId;
		private string _bundesanzeigerKundennummer;
		private bool _portaltransfer;
		private bool _teilnahmeSkyMaster;
		private bool _skymasterDebSchluessel;
		private bool _uStVAKonsoHauptmandant;
		private bool _uStVAVerbuchung;
		private bool _leistungsdatumAktiv;
		private string _ortDerGeschaeftsleitung;
		private DateTime _oSSBeginndatum;
		private DateTime _oSSEndedatum;

		/// <summary>
		/// Each referenced object has a pair of fields. The Loaded flag tells whether the reference
		/// was fetched, and the Id field keeps the foreign key so it is known even while the object
		/// field is null.
		/// </summary>
		private bool personLoaded;
		private long personId;

        /// <summary>
        /// Guard flags for the query methods. GetGeschaeftsfuehrer, the GetGesellschafter overloads
        /// and the capital sums throw InvalidOperationException while the matching flag is false.
        /// </summary>
        private bool geschaeftsfuehrerLoaded = false;
        private bool gesellschafterLoaded = false;

		private bool cPVorlageLoaded;
		private long cPVorlageId;

		private bool sitzderGesellschaftLoaded;
		private long sitzderGesellschaftId;

		private bool hauptbetriebLoaded;
		private long hauptbetriebId;

		private bool kZLaufendeAfALoaded;
		private long kZLaufendeAfAId;

		private bool kZAfAGwGLoaded;
		private long kZAfAGwGId;

		private bool kZSonderafaLoaded;
		private long kZSonderafaId;

		private bool kZFoerdermittelLoaded;
		private long kZFoerdermittelId;

		private bool kZKalkulatorischeAfALoaded;
		private long kZKalkulatorischeAfAId;

		private bool kZGegenkontoAnlagevermoegenLoaded;
		private long kZGegenkontoAnlagevermoegenId;

		private bool kZSonstigeBetrieblicheErtraegeLoaded;
		private long kZSonstigeBetrieblicheErtraegeId;

		private bool kZAhkMinderungOhneKfzLoaded;
		private long kZAhkMinderungOhneKfzId;

		private bool kZAhkMinderungFuerKfzLoaded;
		private long kZAhkMinderungFuerKfzId;

		private bool beraterLoaded;
		private long beraterId;

		/// <summary>
		/// Flag for the EstPerson assignment. It is stored without notification through
		/// EstPersonLoaded and is not checked by any method in this class.
		/// </summary>
		private bool estPersonLoaded = false;

		#endregion
		
		#region Constructor

		/// <summary>
		/// Initialisiert eine neue Instanz der Mandant Klasse.
		/// </summary>
		public Mandant()
		{
            // The collections must be created here because their fields are readonly.
            // BeginInitialize and EndInitialize later rely on all three being non-null.
            this._geschaeftsfuehrer = new StichtagZuordnungCollection<GeschaeftsfuehrerBase>();
            this._gesellschafter = new StichtagZuordnungCollection<GesellschafterBase>();
			this._estPerson = new StichtagZuordnung<NatuerlichePerson>();
		}

		#endregion

		#region Public Properties

		[Category("Sonstiges")]
		[DisplayName("Person")]
		[Description("Natürliche- oder Juristische Person die diesem Mandanten zugeordnet ist")]
		[Required(true)]
		[OnReferredDeleted(DeleteReferrerAction.Cascade)]
		[OnReferrerDeleted(DeleteReferredAction.CascadeOrphaned)]
		[DefaultValue(null)]
		public virtual Person Person
		{
			get
			{
				return _person;
			}
			set
			{
				// Setter pattern used by most properties in this class. An equal value does
				// nothing, so Changed stays as it was and no event fires; otherwise the field is
				// written, Changed is set and the property name is announced.
				if (_person != value)
				{
					// The field must be assigned before PersonId is updated. The PersonId setter
					// drops the reference when its Id differs from the new key, and at this point
					// _person already is the new object, so its Id matches and it is kept.
					_person = value;
					Changed = true;
					// Keeps the cached key in step with the reference; null, or an object whose Id
					// is still 0, leaves the key at 0. Example: assigning a Person with Id 9 over
					// one with Id 5 sets personId to 9 and raises PersonId before the Person
					// event.
					PersonId = (value == null ? 0 : value.Id);
					this.OnPropertyChanged(new PropertyChangedEventArgs("Person"));
				}
			}
		}

		/// <summary>
		/// Ruft die freie Zeichenfolge für den Mandanten ab bzw. legt diese fest.
		/// </summary>
		[Category("Mandant")]
		[DisplayName("Bezeichnung")]
		[Description("Bezeichnung des Mandanten")]
		public virtual string Bezeichnung
		{
			get
			{
				return _bezeichnung;
			}
			set
			{
				if (_bezeichnung != value)
				{
					_bezeichnung = value;
					Changed = true;
					this.OnPropertyChanged(new PropertyChangedEventArgs("Bezeichnung"));
				}
			}
		}

		/// <summary>
		/// Ruft die eindeutige Nummer des Mandanten ab bzw. legt diese fest.
		/// </summary>
		[Category("Mandant")]
		[DisplayName("Nummer")]
		[Description("Nummer des Mandanten")]
		[Required(true)]
		[DisplayFormat("0.")]
		public virtual int Nummer
		{
			get
			{
				return _nummer;
			}
			set
			{
				if (_nummer != value)
				{
					// ToString prints this number, and NummerForStandardFirma falls back to it
					// when no positive override is set.
					_nummer = value;
					Changed = true;
					this.OnPropertyChanged(new PropertyChangedEventArgs("Nummer"));
				}
			}
		}
		
		/// <summary>
		/// Ruft die Kategorie des Mandanten ab bzw. legt diese fest.
		/// </summary>
		[Description("Mandantentyp")]
		public virtual MandantTyp Typ
		{
			get
			{
				return _typ;
			}
			set
			{
				if (_typ != value)
				{
					// TypAbk derives its one-letter code from this value, and any value other than
					// the three it lists gives null there.
					_typ = value;
					Changed = true;
					this.OnPropertyChanged(new PropertyChangedEventArgs("Typ"));
				}
			}
		}

		/// <summary>
		/// Ruft ab ob Kategorie ab bzw. legt diese fest.
		/// </summary>
		[Description("Bestätigung des Mandantentyps")]
		[TypeConverter(typeof(JaNeinConverter))]
		public virtual bool TypBestaetigt
		{
			get
			{
				return _typBestaetigt;
			}
			set
			{
				if (_typBestaetigt != value)
				{
					_typBestaetigt = value;
					Changed = true;
					this.OnPropertyChanged(new PropertyChangedEventArgs("TypBestaetigt"));
				}
			}
		}

		/// <summary>
		/// Ruft die Edlohn-Nummer ab bzw. legt diese fest.
		/// </summary>
		[Category("Sonstiges")]
		[DisplayName("edlohn Nummer")]
		[ListBrowsable(false)]
		[DisplayFormat("0.")]
		public virtual int EDLohnNummer
		{
			get
			{
				return _eDLohnNummer;
			}
			set
			{
				if (_eDLohnNummer != value)
				{
					_eDLohnNummer = value;
					Changed = true;
					this.OnPropertyChanged(new PropertyChangedEventArgs("EDLohnNummer"));
				}
			}
		}

		/// <summary>
		/// Ruft die edRewe-Nummer ab bzw. legt diese fest.
		/// </summary>
		[DisplayName("edRewe Nummer")]
		[DisplayFormat("0.")]
		public virtual int EDReweNummer
		{
			get
			{
				return _eDReweNummer;
			}
			set
			{
				if (_eDReweNummer != value)
				{
					_eDReweNummer = value;
					Changed = true;
					this.OnPropertyChanged(new PropertyChangedEventArgs("EDReweNummer"));
				}
			}
		}

		/// <summary>
		/// Ruft ab ob der Mandant für den Laufzettel geprüft wird bzw. legt dies fest.
		/// </summary>
		[DisplayName("Laufzettel")]
		[Description("Ob der Mandant für den Laufzettel geprüft werden soll.")]
		[TypeConverter(typeof(JaNeinConverter))]
		public virtual bool ProzLaufzettel
		{
			get
			{
				return _prozLaufzettel;
			}
			set
			{
				if (_prozLaufzettel != value)
				{
					_prozLaufzettel = value;
					Changed = true;
					this.OnPropertyChanged(new PropertyChangedEventArgs("ProzLaufzettel"));
				}
			}
		}

		/// <summary>
		/// Gibt eine Auflistung der Geschäftsführer zurück.
		/// </summary>
		[Category("5.  Beziehungen")]
		[DisplayName("Geschäftsführer")]
		[Description("Die Geschäftsführer.")]
		[ListBrowsable(false)]
		[OnReferrerDeleted(DeleteReferredAction.Cascade)]
		public virtual StichtagZuordnungCollection<GeschaeftsfuehrerBase> Geschaeftsfuehrer
		{
			get
			{
				// Returns the same readonly collection on every read. Callers can change its
				// contents, but the query methods only read it after GeschaeftsfuehrerLoaded is
				// set.
				return this._geschaeftsfuehrer;
			}
		}

		/// <summary>
		/// Gibt eine Auflistung der Gesellschafter zurück.
		/// </summary>
		[Category("5.  Beziehungen")]
		[DisplayName("Anteilseigner")]
		[Description("Die Gesellschafter.")]
		[ListBrowsable(false)]
		[OnReferrerDeleted(DeleteReferredAction.Cascade)]
		public virtual StichtagZuordnungCollection<GesellschafterBase> Gesellschafter
		{
			get
			{
				// Same fixed collection on every read. AddGesellschafter is the path this class
				// offers for adding entries, and the GetGesellschafter overloads filter it by date
				// and deletion state.
				return this._gesellschafter;
			}
		}

		[DisplayFormat("0.")]
		public virtual decimal Stammkapital
		{
			// Stored amount, separate from GetStammkapital, which sums the shareholders' amounts
			// for a date. Nothing in this class keeps the two in agreement.
			get { return _stammkapital; }
			set
			{
				if (_stammkapital != value)
				{
					_stammkapital = value;
					Changed = true;
					this.OnPropertyChanged(new PropertyChangedEventArgs("Stammkapital"));
				}
			}
		}

		[DefaultValue(null)]
		public virtual Prozess CPVorlage
		{
			get
			{
				return _cPVorlage;
			}
			set
			{
				if (_cPVorlage != value)
				{
					_cPVorlage = value;
					Changed = true;
					// Same key synchronisation as for Person. The field is assigned first, so the
					// CPVorlageId setter sees a matching Id and keeps the new reference.
					CPVorlageId = (value == null ? 0 : value.Id);
					this.OnPropertyChanged(new PropertyChangedEventArgs("CPVorlage"));
				}
			}
		}

		public virtual string GegenstandDesUnternehmens
		{
			get { return _gegenstandDesUnternehmens; }
			set 
			{
				if (_gegenstandDesUnternehmens != value)
				{
					_gegenstandDesUnternehmens = value;
					Changed = true;
					this.OnPropertyChanged(new PropertyChangedEventArgs("GegenstandDesUnternehmens"));
				}

			}
		}

		[Category("7.1 Gründungsangaben")]
		[DisplayName("Gründungsdatum")]
		[TypeConverter(typeof(DateConverter))]
		[ListBrowsable(false)]
		[DisplayFormat("dd.MM.yyyy")]
		public virtual DateTime Gruendungsdatum
		{
			get
			{
				return _gruendungsdatum;
			}
			set
			{
				if (_gruendungsdatum != value)
				{
					// Dates that were never set keep the field default, DateTime.MinValue. The
					// same holds for the other date properties, and IsAusgeschieden relies on it
					// for DatumEnde.
					_gruendungsdatum = value;
					Changed = true;
					this.OnPropertyChanged(new PropertyChangedEventArgs("Gruendungsdatum"));
				}
			}
		}

		[Category("7.1 Gründungsangaben")]
		[TypeConverter(typeof(DateConverter))]
		[ListBrowsable(false)]
		[DisplayFormat("dd.MM.yyyy")]
		public virtual DateTime Liquidationsdatum
		{
			get
			{
				return _liquidationsdatum;
			}
			set
			{
				if (_liquidationsdatum != value)
				{
					_liquidationsdatum = value;
					Changed = true;
					this.OnPropertyChanged(new PropertyChangedEventArgs("Liquidationsdatum"));
				}
			}
		}

		[OnReferredDeleted(DeleteReferrerAction.SetNull)]
		[OnReferrerDeleted(DeleteReferredAction.Cascade)]
		[DefaultValue(null)]
		public virtual Anschrift SitzderGesellschaft
		{
			get
			{
				return _sitzderGesellschaft;
			}
			set
			{
				if (_sitzderGesellschaft != value)
				{
					_sitzderGesellschaft = value;
					Changed = true;
					// Keeps SitzderGesellschaftId in step with the new address. An address with Id
					// 0 leaves the key at 0 until it gets an Id.
					SitzderGesellschaftId = (value == null ? 0 : value.Id);
					this.OnPropertyChanged(new PropertyChangedEventArgs("SitzderGesellschaft"));
				}
			}
		}

		public virtual string Zusatztext
		{
			get { return _zusatztext; }
			set
			{
				if (_zusatztext != value)
				{
					_zusatztext = value;
					Changed = true;
					this.OnPropertyChanged(new PropertyChangedEventArgs("Zusatztext"));
				}
			}
		}

		[TypeConverter(typeof(DateConverter))]
		[DisplayFormat("dd.MM.yyyy")]
		public virtual DateTime Gewerbeanmeldung
		{
			get { return _gewerbeanmeldung; }
			set
			{
				if (_gewerbeanmeldung != value)
				{
					_gewerbeanmeldung = value;
					Changed = true;
					this.OnPropertyChanged(new PropertyChangedEventArgs("Gewerbeanmeldung"));
				}
			}
		}

		[DisplayName("Gesellschaftervetrag vom")]
		[TypeConverter(typeof(DateConverter))]
		[DisplayFormat("dd.MM.yyyy")]
		public virtual DateTime GesellschaftervertragVom
		{
			get
			{
				return _gesellschaftervertragVom;
			}
			set
			{
				if (_gesellschaftervertragVom != value)
				{
					_gesellschaftervertragVom = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("GesellschaftervertragVom"));
				}
			}
		}

		[DisplayName("Geschäftsjahr")]
		public virtual string Geschaeftsjahr
		{
			get { return _geschaeftsjahr; }
			set
			{
				if (_geschaeftsjahr != value)
				{
					_geschaeftsjahr = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Geschaeftsjahr"));
				}
			}
		}

		public virtual GesellschafterBeteiligungBerechnung GesellschafterBeteiligungNach
		{
			get { return _gesellschafterBeteiligungNach; }
			set
			{
				if (_gesellschafterBeteiligungNach != value)
				{
					_gesellschafterBeteiligungNach = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("GesellschafterBeteiligungNach"));
				}
			}
		}

		public virtual string BezeichnungErweitert
		{
			get { return _bezeichnungErweitert; }
			set
			{
				if (_bezeichnungErweitert != value)
				{
					_bezeichnungErweitert = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("BezeichnungErweitert"));
				}
			}
		}

		[TypeConverter(typeof(JaNeinConverter))]
		public virtual bool IsHauptbetrieb
		{
			get
			{
				return _isHauptbetrieb;
			}
			set
			{
				if (_isHauptbetrieb != value)
				{
					_isHauptbetrieb = value;
					Changed = true;
					this.OnPropertyChanged(new PropertyChangedEventArgs("IsHauptbetrieb"));
				}
			}
		}

		[OnReferredDeleted(DeleteReferrerAction.SetNull)]
		[DefaultValue(null)]
		public virtual Mandant Hauptbetrieb
		{
			get
			{
				return _hauptbetrieb;
			}
			set
			{
				if (_hauptbetrieb != value)
				{
					_hauptbetrieb = value;
					Changed = true;
					// A Mandant can point to another Mandant here. The link is held both by
					// reference and by HauptbetriebId, like the other references.
					HauptbetriebId = (value == null ? 0 : value.Id);
					this.OnPropertyChanged(new PropertyChangedEventArgs("Hauptbetrieb"));
				}
			}
		}

		[TypeConverter(typeof(JaNeinConverter))]
		public virtual bool IsGesellschafter
		{
			get
			{
				return _isGesellschafter;
			}
			set
			{
				if (_isGesellschafter != value)
				{
					_isGesellschafter = value;
					Changed = true;
					this.OnPropertyChanged(new PropertyChangedEventArgs("IsGesellschafter"));
				}
			}
		}

		[TypeConverter(typeof(JaNeinConverter))]
		public virtual bool FSTGesellschaft2b15bEStG
		{
			get { return _fSTGesellschaft2b15bEStG; }
			set
			{
				if (_fSTGesellschaft2b15bEStG != value)
				{
					_fSTGesellschaft2b15bEStG = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("FSTGesellschaft2b15bEStG"));
				}
			}
		}

		[TypeConverter(typeof(JaNeinConverter))]
		public virtual bool FSTGesellschaft15Abs4Satz6bis8EStG
		{
			get { return _fSTGesellschaft15Abs4Satz6bis8EStG; }
			set
			{
				if (_fSTGesellschaft15Abs4Satz6bis8EStG != value)
				{
					_fSTGesellschaft15Abs4Satz6bis8EStG = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("FSTGesellschaft15Abs4Satz6bis8EStG"));
				}
			}
		}

		[TypeConverter(typeof(JaNeinConverter))]
		public virtual bool AutoGewinnverbuchung
		{
			get { return _autoGewinnverbuchung; }
			set
			{
				if (_autoGewinnverbuchung != value)
				{
					_autoGewinnverbuchung = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("AutoGewinnverbuchung"));
				}
			}
		}

		[DisplayFormat("0.")]
		public virtual int AbwVBMandantNr
		{
			get
			{
				return _abwVBMandantNr;
			}
			set
			{
				if (_abwVBMandantNr != value)
				{
					_abwVBMandantNr = value;
					Changed = true;
					this.OnPropertyChanged(new PropertyChangedEventArgs("AbwVBMandantNr"));
				}
			}
		}

		[TypeConverter(typeof(DateConverter))]
		[DisplayFormat("dd.MM.yyyy")]
		public virtual DateTime DatumBeginn
		{
			get
			{
				return _datumBeginn;
			}
			set
			{
				if (_datumBeginn != value)
				{
					_datumBeginn = value;
					Changed = true;
					this.OnPropertyChanged(new PropertyChangedEventArgs("DatumBeginn"));
				}
			}
		}

		[TypeConverter(typeof(DateConverter))]
		[DisplayFormat("dd.MM.yyyy")]
		public virtual DateTime DatumEnde
		{
			get
			{
				return _datumEnde;
			}
			set
			{
				if (_datumEnde != value)
				{
					// IsAusgeschieden treats DateTime.MinValue here as no end. Otherwise it
					// compares the date part with today.
					_datumEnde = value;
					Changed = true;
					this.OnPropertyChanged(new PropertyChangedEventArgs("DatumEnde"));
				}
			}
		}

		[DisplayFormat("0.")]
		public virtual long Kontingentierungen
		{
			get
			{
				return _kontingentierungen;
			}
			set
			{
				if (_kontingentierungen != value)
				{
					// Writing the whole bit field replaces every year's flag at once. The per-year
					// methods call this setter, so each of their changes also sets Changed and
					// raises the event.
					_kontingentierungen = value;
					Changed = true;
					this.OnPropertyChanged(new PropertyChangedEventArgs("Kontingentierungen"));
				}
			}
		}

		[TypeConverter(typeof(DateConverter))]
		[DisplayFormat("dd.MM.yyyy")]
		public virtual DateTime DatumInsolvenzBeginn
		{
			get
			{
				return _datumInsolvenzBeginn;
			}
			set
			{
				if (_datumInsolvenzBeginn != value)
				{
					_datumInsolvenzBeginn = value;
					Changed = true;
					this.OnPropertyChanged(new PropertyChangedEventArgs("DatumInsolvenzBeginn"));
				}
			}
		}

		[TypeConverter(typeof(DateConverter))]
		[DisplayFormat("dd.MM.yyyy")]
		public virtual DateTime DatumInsolvenzEnde
		{
			get
			{
				return _datumInsolvenzEnde;
			}
			set
			{
				if (_datumInsolvenzEnde != value)
				{
					_datumInsolvenzEnde = value;
					Changed = true;
					this.OnPropertyChanged(new PropertyChangedEventArgs("DatumInsolvenzEnde"));
				}
			}
		}

		[TypeConverter(typeof(DateConverter))]
		[DisplayFormat("dd.MM.yyyy")]
		public virtual DateTime DatumEndeGeschaeftsbetrieb
		{
			get
			{
				return _datumEndeGeschaeftsbetrieb;
			}
			set
			{
				if (_datumEndeGeschaeftsbetrieb != value)
				{
					_datumEndeGeschaeftsbetrieb = value;
					Changed = true;
					this.OnPropertyChanged(new PropertyChangedEventArgs("DatumEndeGeschaeftsbetrieb"));
				}
			}
		}

		[OnReferredDeleted(DeleteReferrerAction.SetNull)]
		[DefaultValue(null)]
		public virtual Sachkonto KZLaufendeAfA
		{
			get
			{
				return _kZLaufendeAfA;
			}
			set
			{
				if (_kZLaufendeAfA != value)
				{
					_kZLaufendeAfA = value;
					Changed = true;
					// Same pattern for each of the nine Sachkonto references: the field first,
					// then the cached key, so the key setter keeps the new account.
					KZLaufendeAfAId = (value == null ? 0 : value.Id);
					this.OnPropertyChanged(new PropertyChangedEventArgs("KZLaufendeAfA"));
				}
			}
		}

		[OnReferredDeleted(DeleteReferrerAction.SetNull)]
		[DefaultValue(null)]
		public virtual Sachkonto KZAfAGwG
		{
			get
			{
				return _kZAfAGwG;
			}
			set
			{
				if (_kZAfAGwG != value)
				{
					_kZAfAGwG = value;
					Changed = true;
					KZAfAGwGId = (value == null ? 0 : value.Id);
					this.OnPropertyChanged(new PropertyChangedEventArgs("KZAfAGwG"));
				}
			}
		}

		[OnReferredDeleted(DeleteReferrerAction.SetNull)]
		[DefaultValue(null)]
		public virtual Sachkonto KZSonderafa
		{
			get
			{
				return _kZSonderafa;
			}
			set
			{
				if (_kZSonderafa != value)
				{
					_kZSonderafa = value;
					Changed = true;
					KZSonderafaId = (value == null ? 0 : value.Id);
					this.OnPropertyChanged(new PropertyChangedEventArgs("KZSonderafa"));
				}
			}
		}

		[OnReferredDeleted(DeleteReferrerAction.SetNull)]
		[DefaultValue(null)]
		public virtual Sachkonto KZFoerdermittel
		{
			get
			{
				return _kZFoerdermittel;
			}
			set
			{
				if (_kZFoerdermittel != value)
				{
					_kZFoerdermittel = value;
					Changed = true;
					KZFoerdermittelId = (value == null ? 0 : value.Id);
					this.OnPropertyChanged(new PropertyChangedEventArgs("KZFoerdermittel"));
				}
			}
		}

		[OnReferredDeleted(DeleteReferrerAction.SetNull)]
		[DefaultValue(null)]
		public virtual Sachkonto KZKalkulatorischeAfA
		{
			get
			{
				return _kZKalkulatorischeAfA;
			}
			set
			{
				if (_kZKalkulatorischeAfA != value)
				{
					_kZKalkulatorischeAfA = value;
					Changed = true;
					KZKalkulatorischeAfAId = (value == null ? 0 : value.Id);
					this.OnPropertyChanged(new PropertyChangedEventArgs("KZKalkulatorischeAfA"));
				}
			}
		}

		[OnReferredDeleted(DeleteReferrerAction.SetNull)]
		[DefaultValue(null)]
		public virtual Sachkonto KZGegenkontoAnlagevermoegen
		{
			get
			{
				return _kZGegenkontoAnlagevermoegen;
			}
			set
			{
				if (_kZGegenkontoAnlagevermoegen != value)
				{
					_kZGegenkontoAnlagevermoegen = value;
					Changed = true;
					KZGegenkontoAnlagevermoegenId = (value == null ? 0 : value.Id);
					this.OnPropertyChanged(new PropertyChangedEventArgs("KZGegenkontoAnlagevermoegen"));
				}
			}
		}

		[OnReferredDeleted(DeleteReferrerAction.SetNull)]
		[DefaultValue(null)]
		public virtual Sachkonto KZSonstigeBetrieblicheErtraege
		{
			get
			{
				return _kZSonstigeBetrieblicheErtraege;
			}
			set
			{
				if (_kZSonstigeBetrieblicheErtraege != value)
				{
					_kZSonstigeBetrieblicheErtraege = value;
					Changed = true;
					KZSonstigeBetrieblicheErtraegeId = (value == null ? 0 : value.Id);
					this.OnPropertyChanged(new PropertyChangedEventArgs("KZSonstigeBetrieblicheErtraege"));
				}
			}
		}

		[OnReferredDeleted(DeleteReferrerAction.SetNull)]
		[DefaultValue(null)]
		public virtual Sachkonto KZAhkMinderungOhneKfz
		{
			get
			{
				return _kZAhkMinderungOhneKfz;
			}
			set
			{
				if (_kZAhkMinderungOhneKfz != value)
				{
					_kZAhkMinderungOhneKfz = value;
					Changed = true;
					KZAhkMinderungOhneKfzId = (value == null ? 0 : value.Id);
					this.OnPropertyChanged(new PropertyChangedEventArgs("KZAhkMinderungOhneKfz"));
				}
			}
		}

		[OnReferredDeleted(DeleteReferrerAction.SetNull)]
		[DefaultValue(null)]
		public virtual Sachkonto KZAhkMinderungFuerKfz
		{
			get
			{
				return _kZAhkMinderungFuerKfz;
			}
			set
			{
				if (_kZAhkMinderungFuerKfz != value)
				{
					_kZAhkMinderungFuerKfz = value;
					Changed = true;
					KZAhkMinderungFuerKfzId = (value == null ? 0 : value.Id);
					this.OnPropertyChanged(new PropertyChangedEventArgs("KZAhkMinderungFuerKfz"));
				}
			}
		}

		[TypeConverter(typeof(JaNeinConverter))]
		public virtual bool AfAZugriff
		{
			get
			{
				return _afAZugriff;
			}
			set
			{
				if (_afAZugriff != value)
				{
					_afAZugriff = value;
					Changed = true;
					this.OnPropertyChanged(new PropertyChangedEventArgs("AfAZugriff"));
				}
			}
		}

		[OnReferredDeleted(DeleteReferrerAction.SetNull)]
		[DefaultValue(null)]
		public virtual BeraterdatenBase Berater
		{
			get
			{
				return _berater;
			}
			set
			{
				if (_berater != value)
				{
					_berater = value;
					Changed = true;
					// Keeps BeraterId in step. With a null Berater the key becomes 0.
					BeraterId = (value == null ? 0 : value.Id);
					this.OnPropertyChanged(new PropertyChangedEventArgs("Berater"));
				}
			}
		}

		[DisplayFormat("N0")]
		public virtual decimal BetragSkontosperre
		{
			get
			{
				return this._betragSkontosperre;
			}
			set
			{
				if (_betragSkontosperre != value)
				{
					_betragSkontosperre = value;
					Changed = true;
					this.OnPropertyChanged(new PropertyChangedEventArgs("BetragSkontosperre"));
				}
			}
		}

		public virtual string KiStZulassungsnummer
		{
			get
			{
				return this._kiStZulassungsnummer;
			}
			set
			{
				if (_kiStZulassungsnummer != value)
				{
					_kiStZulassungsnummer = value;
					Changed = true;
					this.OnPropertyChanged(new PropertyChangedEventArgs("KiStZulassungsnummer"));
				}
			}
		}

		public virtual BooleanDefaultable BerichtsformSingular
		{
			get { return this._berichtsformSingular; }
			set
			{
				if (this._berichtsformSingular != value)
				{
					this._berichtsformSingular = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("BerichtsformSingular"));
				}
			}
		}

		public virtual byte[] AdminPassHash
		{
			get { return _adminPassHash; }
			set
			{
				// Compares array references, so assigning a new array with the same bytes still
				// counts as a change, while editing the stored array in place raises nothing.
				if (_adminPassHash != value)
				{
					_adminPassHash = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("AdminPassHash"));
				}
			}
		}
        
        [OnReferrerDeleted(DeleteReferredAction.Cascade)]
        public virtual StichtagZuordnung<NatuerlichePerson> EstPerson
		{
			// Read-only: the assignment object is fixed, and its item and validity dates are
			// changed through SetEstPerson.
			get { return _estPerson; }
		}

		public virtual string CreditorIdentifier
		{
			get { return _creditorIdentifier; }
			set
			{
				if (_creditorIdentifier != value)
				{
					_creditorIdentifier = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("CreditorIdentifier"));
				}
			}
		}

		public virtual string UStId
		{
			get { return _uStId; }
			set 
			{
				if (_uStId != value)
				{
					_uStId = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("UStId"));
				}
			}
		}

		public virtual string BundesanzeigerKundennummer
		{
			get { return _bundesanzeigerKundennummer; }
			set 
			{
				if (_bundesanzeigerKundennummer != value)
				{
					_bundesanzeigerKundennummer = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("BundesanzeigerKundennummer"));
				}
			}
		}

		[TypeConverter(typeof(JaNeinConverter))]
		public virtual bool Portaltransfer
		{
			get { return _portaltransfer; }
			set
			{
				if (_portaltransfer != value)
				{
					_portaltransfer = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Portaltransfer"));
				}
			}
		}

		[TypeConverter(typeof(JaNeinConverter))]
		public virtual bool TeilnahmeSkyMaster
		{
			get { return _teilnahmeSkyMaster; }
			set
			{
				if (_teilnahmeSkyMaster != value)
				{
					_teilnahmeSkyMaster = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("TeilnahmeSkyMaster"));
				}
			}
		}

		[TypeConverter(typeof(JaNeinConverter))]
		public virtual bool SkymasterDebSchluessel
		{
			get { return _skymasterDebSchluessel; }
			set
			{
				if (_skymasterDebSchluessel != value)
				{
					_skymasterDebSchluessel = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("SkymasterDebSchluessel"));
				}
			}
		}

		[TypeConverter(typeof(JaNeinConverter))]
		public virtual bool UStVAKonsoHauptmandant
		{
			get { return _uStVAKonsoHauptmandant; }
			set
			{
				if (_uStVAKonsoHauptmandant != value)
				{
					_uStVAKonsoHauptmandant = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("UStVAKonsoHauptmandant"));
				}
			}
		}

		[TypeConverter(typeof(JaNeinConverter))]
		public virtual bool UStVAVerbuchung
		{
			get { return _uStVAVerbuchung; }
			set
			{
				if (_uStVAVerbuchung != value)
				{
					_uStVAVerbuchung = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("UStVAVerbuchung"));
				}
			}
		}

		[TypeConverter(typeof(JaNeinConverter))]
		public virtual bool LeistungsdatumAktiv
		{
			get { return _leistungsdatumAktiv; }
			set
			{
				if (_leistungsdatumAktiv != value)
				{
					_leistungsdatumAktiv = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("LeistungsdatumAktiv"));
				}
			}
		}

		public virtual string OrtDerGeschaeftsleitung
		{
			get { return _ortDerGeschaeftsleitung; }
			set 
			{
				if (_ortDerGeschaeftsleitung != value)
				{
					_ortDerGeschaeftsleitung = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("OrtDerGeschaeftsleitung"));
				}
			}
		}

		[TypeConverter(typeof(DateConverter))]
		[DisplayFormat("dd.MM.yyyy")]
		public virtual DateTime OSSBeginndatum
		{
			get
			{
				return _oSSBeginndatum;
			}
			set
			{
				if (_oSSBeginndatum != value)
				{
					_oSSBeginndatum = value;
					Changed = true;
					this.OnPropertyChanged(new PropertyChangedEventArgs("OSSBeginndatum"));
				}
			}
		}

		[TypeConverter(typeof(DateConverter))]
		[DisplayFormat("dd.MM.yyyy")]
		public virtual DateTime OSSEndedatum
		{
			get
			{
				return _oSSEndedatum;
			}
			set
			{
				if (_oSSEndedatum != value)
				{
					_oSSEndedatum = value;
					Changed = true;
					this.OnPropertyChanged(new PropertyChangedEventArgs("OSSEndedatum"));
				}
			}
		}

		[Browsable(false)]
		public bool PersonLoaded
		{
			// Plain flag without notification. The data layer sets it, and the PersonId setter
			// clears it when the key no longer matches the loaded reference.
			get { return this.personLoaded; }
			set { this.personLoaded = value; }
		}

		public virtual long PersonId
		{
			get
			{
				// A loaded reference takes priority over the cached key, so after Person is
				// assigned this returns that object's Id, even if the object receives its Id
				// later.
				return (this.Person == null) ? this.personId : this.Person.Id;
			}
			set
			{
				// Compares with the cached key, not with the getter's value. With a loaded Person
				// of Id 5 and a cached personId of 5, setting 5 does nothing.
				if (this.personId != value)
				{
					this.personId = value;
					this.OnPropertyChanged("PersonId");
					this.Changed = true;
					// Der Fremdschlüsselwert wird neu gesetzt, wenn das Referenceobjekt nicht null ist. Der Fremdschlüssel hat dann Vorrang.
					if (this._person != null && this._person.Id != value)
					{
						// Worked case: a Person with Id 5 is loaded and PersonId is set to 7. The
						// Person setter clears _person and, through PersonId = 0, resets personId
						// to 0. The next lines mark the reference as not loaded, restore 7 and
						// raise PersonId again, leaving Person null and PersonId 7.
						this.Person = null;
						this.personLoaded = false;
						// Needed because the Person setter just reset personId to 0 through its
						// own key update.
						this.personId = value;
						this.OnPropertyChanged("PersonId");
					}
				}
			}
		}
		
		protected internal void SetPerson(Person value, bool raisePropertyChanged)
		{	// erwartet, dass die Id im gleichen Objekt gesetzt ist
			// Writes the field directly instead of going through the Person setter. Changed is not
			// set, the PersonId consistency check is skipped and personLoaded is left as it was;
			// the key is copied from the object.
			this._person = value;
			if (value == null)
			{
				this.personId = 0;
			}
			else
			{
				this.personId = value.Id;
			}
			// Only Person is announced. No PersonId event is raised, even though the key may have
			// changed.
			if (raisePropertyChanged)
			{
				OnPropertyChanged("Person");
			}
		}

        [Browsable(false)]
        public bool GeschaeftsfuehrerLoaded
        {
            // Set by the loading code; reading it does not trigger any load.
            get { return this.geschaeftsfuehrerLoaded; }
            set { this.geschaeftsfuehrerLoaded = value; }
        }

        [Browsable(false)]
        public bool GesellschafterLoaded
        {
            get { return this.gesellschafterLoaded; }
            set { this.gesellschafterLoaded = value; }
        }

		[Browsable(false)]
		public bool CPVorlageLoaded
		{
			get { return this.cPVorlageLoaded; }
			set { this.cPVorlageLoaded = value; }
		}

		public virtual long CPVorlageId
		{
			get
			{
				// Same rule as PersonId: a loaded CPVorlage supplies the Id, and otherwise the
				// cached key is returned.
				return (this.CPVorlage == null) ? this.cPVorlageId : this.CPVorlage.Id;
			}
			set
			{
				if (this.cPVorlageId != value)
				{
					this.cPVorlageId = value;
					this.OnPropertyChanged("CPVorlageId");
					this.Changed = true;
					// Der Fremdschlüsselwert wird neu gesetzt, wenn das Referenceobjekt nicht null ist. Der Fremdschlüssel hat dann Vorrang.
					if (this._cPVorlage != null && this._cPVorlage.Id != value)
					{
						// Same drop-and-restore sequence as in PersonId. Clearing the reference
						// resets the key to 0 through the CPVorlage setter, so the key is written
						// again after the Loaded flag is cleared.
						this.CPVorlage = null;
						this.cPVorlageLoaded = false;
						this.cPVorlageId = value;
						this.OnPropertyChanged("CPVorlageId");
					}
				}
			}
		}
		
		protected internal void SetCPVorlage(Prozess value, bool raisePropertyChanged)
		{	// erwartet, dass die Id im gleichen Objekt gesetzt ist
			// Load-time attach for CPVorlage: it sets the field and key without Changed and
			// optionally raises only the CPVorlage event.
			this._cPVorlage = value;
			if (value == null)
			{
				this.cPVorlageId = 0;
			}
			else
			{
				this.cPVorlageId = value.Id;
			}
			if (raisePropertyChanged)
			{
				OnPropertyChanged("CPVorlage");
			}
		}

		[Browsable(false)]
		public bool SitzderGesellschaftLoaded
		{
			get { return this.sitzderGesellschaftLoaded; }
			set { this.sitzderGesellschaftLoaded = value; }
		}

		public virtual long SitzderGesellschaftId
		{
			get
			{
				// A loaded address supplies the Id, and otherwise the cached key is returned; both
				// are 0 when nothing was ever assigned.
				return (this.SitzderGesellschaft == null) ? this.sitzderGesellschaftId : this.SitzderGesellschaft.Id;
			}
			set
			{
				if (this.sitzderGesellschaftId != value)
				{
					this.sitzderGesellschaftId = value;
					this.OnPropertyChanged("SitzderGesellschaftId");
					this.Changed = true;
					// Der Fremdschlüsselwert wird neu gesetzt, wenn das Referenceobjekt nicht null ist. Der Fremdschlüssel hat dann Vorrang.
					if (this._sitzderGesellschaft != null && this._sitzderGesellschaft.Id != value)
					{
						// A key that differs from the loaded address drops that address and marks
						// it as not loaded, so a later load can fetch the address the new key
						// names.
						this.SitzderGesellschaft = null;
						this.sitzderGesellschaftLoaded = false;
						this.sitzderGesellschaftId = value;
						this.OnPropertyChanged("SitzderGesellschaftId");
					}
				}
			}
		}
		
		protected internal void SetSitzderGesellschaft(Anschrift value, bool raisePropertyChanged)
		{	// erwartet, dass die Id im gleichen Objekt gesetzt ist
			// Attaches the address during loading without marking the Mandant as changed.
			this._sitzderGesellschaft = value;
			if (value == null)
			{
				this.sitzderGesellschaftId = 0;
			}
			else
			{
				this.sitzderGesellschaftId = value.Id;
			}
			if (raisePropertyChanged)
			{
				OnPropertyChanged("SitzderGesellschaft");
			}
		}

		[Browsable(false)]
		public bool HauptbetriebLoaded
		{
			get { return this.hauptbetriebLoaded; }
			set { this.hauptbetriebLoaded = value; }
		}

		public virtual long HauptbetriebId
		{
			get
			{
				// For a Mandant with a loaded Hauptbetrieb this returns the other Mandant's
				// current Id.
				return (this.Hauptbetrieb == null) ? this.hauptbetriebId : this.Hauptbetrieb.Id;
			}
			set
			{
				if (this.hauptbetriebId != value)
				{
					this.hauptbetriebId = value;
					this.OnPropertyChanged("HauptbetriebId");
					this.Changed = true;
					// Der Fremdschlüsselwert wird neu gesetzt, wenn das Referenceobjekt nicht null ist. Der Fremdschlüssel hat dann Vorrang.
					if (this._hauptbetrieb != null && this._hauptbetrieb.Id != value)
					{
						// Drops the loaded Hauptbetrieb when the new key points elsewhere. The key
						// is written again because the Hauptbetrieb setter resets it to 0.
						this.Hauptbetrieb = null;
						this.hauptbetriebLoaded = false;
						this.hauptbetriebId = value;
						this.OnPropertyChanged("HauptbetriebId");
					}
				}
			}
		}
		
		protected internal void SetHauptbetrieb(Mandant value, bool raisePropertyChanged)
		{	// erwartet, dass die Id im gleichen Objekt gesetzt ist
			// Load-time attach for the Hauptbetrieb, bypassing Changed.
			this._hauptbetrieb = value;
			if (value == null)
			{
				this.hauptbetriebId = 0;
			}
			else
			{
				this.hauptbetriebId = value.Id;
			}
			if (raisePropertyChanged)
			{
				OnPropertyChanged("Hauptbetrieb");
			}
		}

		[Browsable(false)]
		public bool KZLaufendeAfALoaded
		{
			get { return this.kZLaufendeAfALoaded; }
			set { this.kZLaufendeAfALoaded = value; }
		}

		public virtual long KZLaufendeAfAId
		{
			get
			{
				// Each Sachkonto key follows this rule: the loaded account's Id wins over the
				// cached value.
				return (this.KZLaufendeAfA == null) ? this.kZLaufendeAfAId : this.KZLaufendeAfA.Id;
			}
			set
			{
				if (this.kZLaufendeAfAId != value)
				{
					this.kZLaufendeAfAId = value;
					this.OnPropertyChanged("KZLaufendeAfAId");
					this.Changed = true;
					// Der Fremdschlüsselwert wird neu gesetzt, wenn das Referenceobjekt nicht null ist. Der Fremdschlüssel hat dann Vorrang.
					if (this._kZLaufendeAfA != null && this._kZLaufendeAfA.Id != value)
					{
						// Clears the account and its Loaded flag when the key changes to another
						// account. The Sachkonto Id setters below repeat this sequence.
						this.KZLaufendeAfA = null;
						this.kZLaufendeAfALoaded = false;
						this.kZLaufendeAfAId = value;
						this.OnPropertyChanged("KZLaufendeAfAId");
					}
				}
			}
		}
		
		protected internal void SetKZLaufendeAfA(Sachkonto value, bool raisePropertyChanged)
		{	// erwartet, dass die Id im gleichen Objekt gesetzt ist
			this._kZLaufendeAfA = value;
			if (value == null)
			{
				this.kZLaufendeAfAId = 0;
			}
			else
			{
				this.kZLaufendeAfAId = value.Id;
			}
			if (raisePropertyChanged)
			{
				OnPropertyChanged("KZLaufendeAfA");
			}
		}

		[Browsable(false)]
		public bool KZAfAGwGLoaded
		{
			get { return this.kZAfAGwGLoaded; }
			set { this.kZAfAGwGLoaded = value; }
		}

		public virtual long KZAfAGwGId
		{
			get
			{
				// The loaded account supplies the Id; otherwise the cached value, 0 when never
				// set.
				return (this.KZAfAGwG == null) ? this.kZAfAGwGId : this.KZAfAGwG.Id;
			}
			set
			{
				if (this.kZAfAGwGId != value)
				{
					this.kZAfAGwGId = value;
					this.OnPropertyChanged("KZAfAGwGId");
					this.Changed = true;
					// Der Fremdschlüsselwert wird neu gesetzt, wenn das Referenceobjekt nicht null ist. Der Fremdschlüssel hat dann Vorrang.
					if (this._kZAfAGwG != null && this._kZAfAGwG.Id != value)
					{
						this.KZAfAGwG = null;
						this.kZAfAGwGLoaded = false;
						this.kZAfAGwGId = value;
						this.OnPropertyChanged("KZAfAGwGId");
					}
				}
			}
		}
		
		protected internal void SetKZAfAGwG(Sachkonto value, bool raisePropertyChanged)
		{	// erwartet, dass die Id im gleichen Objekt gesetzt ist
			this._kZAfAGwG = value;
			if (value == null)
			{
				this.kZAfAGwGId = 0;
			}
			else
			{
				this.kZAfAGwGId = value.Id;
			}
			if (raisePropertyChanged)
			{
				OnPropertyChanged("KZAfAGwG");
			}
		}

		[Browsable(false)]
		public bool KZSonderafaLoaded
		{
			get { return this.kZSonderafaLoaded; }
			set { this.kZSonderafaLoaded = value; }
		}

		public virtual long KZSonderafaId
		{
			get
			{
				// Getter rule as for the other keys: reference first, then cached Id.
				return (this.KZSonderafa == null) ? this.kZSonderafaId : this.KZSonderafa.Id;
			}
			set
			{
				if (this.kZSonderafaId != value)
				{
					this.kZSonderafaId = value;
					this.OnPropertyChanged("KZSonderafaId");
					this.Changed = true;
					// Der Fremdschlüsselwert wird neu gesetzt, wenn das Referenceobjekt nicht null ist. Der Fremdschlüssel hat dann Vorrang.
					if (this._kZSonderafa != null && this._kZSonderafa.Id != value)
					{
						this.KZSonderafa = null;
						this.kZSonderafaLoaded = false;
						this.kZSonderafaId = value;
						this.OnPropertyChanged("KZSonderafaId");
					}
				}
			}
		}
		
		protected internal void SetKZSonderafa(Sachkonto value, bool raisePropertyChanged)
		{	// erwartet, dass die Id im gleichen Objekt gesetzt ist
			this._kZSonderafa = value;
			if (value == null)
			{
				this.kZSonderafaId = 0;
			}
			else
			{
				this.kZSonderafaId = value.Id;
			}
			if (raisePropertyChanged)
			{
				OnPropertyChanged("KZSonderafa");
			}
		}

		[Browsable(false)]
		public bool KZFoerdermittelLoaded
		{
			get { return this.kZFoerdermittelLoaded; }
			set { this.kZFoerdermittelLoaded = value; }
		}

		public virtual long KZFoerdermittelId
		{
			get
			{
				// Same key rule, so BaseObjectEquals compares this account by Id whether or not it
				// is loaded.
				return (this.KZFoerdermittel == null) ? this.kZFoerdermittelId : this.KZFoerdermittel.Id;
			}
			set
			{
				if (this.kZFoerdermittelId != value)
				{
					this.kZFoerdermittelId = value;
					this.OnPropertyChanged("KZFoerdermittelId");
					this.Changed = true;
					// Der Fremdschlüsselwert wird neu gesetzt, wenn das Referenceobjekt nicht null ist. Der Fremdschlüssel hat dann Vorrang.
					if (this._kZFoerdermittel != null && this._kZFoerdermittel.Id != value)
					{
						this.KZFoerdermittel = null;
						this.kZFoerdermittelLoaded = false;
						this.kZFoerdermittelId = value;
						this.OnPropertyChanged("KZFoerdermittelId");
					}
				}
			}
		}
		
		protected internal void SetKZFoerdermittel(Sachkonto value, bool raisePropertyChanged)
		{	// erwartet, dass die Id im gleichen Objekt gesetzt ist
			this._kZFoerdermittel = value;
			if (value == null)
			{
				this.kZFoerdermittelId = 0;
			}
			else
			{
				this.kZFoerdermittelId = value.Id;
			}
			if (raisePropertyChanged)
			{
				OnPropertyChanged("KZFoerdermittel");
			}
		}

		[Browsable(false)]
		public bool KZKalkulatorischeAfALoaded
		{
			get { return this.kZKalkulatorischeAfALoaded; }
			set { this.kZKalkulatorischeAfALoaded = value; }
		}

		public virtual long KZKalkulatorischeAfAId
		{
			get
			{
				// Same key rule for the kalkulatorische AfA account.
				return (this.KZKalkulatorischeAfA == null) ? this.kZKalkulatorischeAfAId : this.KZKalkulatorischeAfA.Id;
			}
			set
			{
				if (this.kZKalkulatorischeAfAId != value)
				{
					this.kZKalkulatorischeAfAId = value;
					this.OnPropertyChanged("KZKalkulatorischeAfAId");
					this.Changed = true;
					// Der Fremdschlüsselwert wird neu gesetzt, wenn das Referenceobjekt nicht null ist. Der Fremdschlüssel hat dann Vorrang.
					if (this._kZKalkulatorischeAfA != null && this._kZKalkulatorischeAfA.Id != value)
					{
						this.KZKalkulatorischeAfA = null;
						this.kZKalkulatorischeAfALoaded = false;
						this.kZKalkulatorischeAfAId = value;
						this.OnPropertyChanged("KZKalkulatorischeAfAId");
					}
				}
			}
		}
		
		protected internal void SetKZKalkulatorischeAfA(Sachkonto value, bool raisePropertyChanged)
		{	// erwartet, dass die Id im gleichen Objekt gesetzt ist
			this._kZKalkulatorischeAfA = value;
			if (value == null)
			{
				this.kZKalkulatorischeAfAId = 0;
			}
			else
			{
				this.kZKalkulatorischeAfAId = value.Id;
			}
			if (raisePropertyChanged)
			{
				OnPropertyChanged("KZKalkulatorischeAfA");
			}
		}

		[Browsable(false)]
		public bool KZGegenkontoAnlagevermoegenLoaded
		{
			get { return this.kZGegenkontoAnlagevermoegenLoaded; }
			set { this.kZGegenkontoAnlagevermoegenLoaded = value; }
		}

		public virtual long KZGegenkontoAnlagevermoegenId
		{
			get
			{
				// Same key rule for the Gegenkonto account.
				return (this.KZGegenkontoAnlagevermoegen == null) ? this.kZGegenkontoAnlagevermoegenId : this.KZGegenkontoAnlagevermoegen.Id;
			}
			set
			{
				if (this.kZGegenkontoAnlagevermoegenId != value)
				{
					this.kZGegenkontoAnlagevermoegenId = value;
					this.OnPropertyChanged("KZGegenkontoAnlagevermoegenId");
					this.Changed = true;
					// Der Fremdschlüsselwert wird neu gesetzt, wenn das Referenceobjekt nicht null ist. Der Fremdschlüssel hat dann Vorrang.
					if (this._kZGegenkontoAnlagevermoegen != null && this._kZGegenkontoAnlagevermoegen.Id != value)
					{
						this.KZGegenkontoAnlagevermoegen = null;
						this.kZGegenkontoAnlagevermoegenLoaded = false;
						this.kZGegenkontoAnlagevermoegenId = value;
						this.OnPropertyChanged("KZGegenkontoAnlagevermoegenId");
					}
				}
			}
		}
		
		protected internal void SetKZGegenkontoAnlagevermoegen(Sachkonto value, bool raisePropertyChanged)
		{	// erwartet, dass die Id im gleichen Objekt gesetzt ist
			this._kZGegenkontoAnlagevermoegen = value;
			if (value == null)
			{
				this.kZGegenkontoAnlagevermoegenId = 0;
			}
			else
			{
				this.kZGegenkontoAnlagevermoegenId = value.Id;
			}
			if (raisePropertyChanged)
			{
				OnPropertyChanged("KZGegenkontoAnlagevermoegen");
			}
		}

		[Browsable(false)]
		public bool KZSonstigeBetrieblicheErtraegeLoaded
		{
			get { return this.kZSonstigeBetrieblicheErtraegeLoaded; }
			set { this.kZSonstigeBetrieblicheErtraegeLoaded = value; }
		}

		public virtual long KZSonstigeBetrieblicheErtraegeId
		{
			get
			{
				// Same key rule for the account for sonstige betriebliche Erträge.
				return (this.KZSonstigeBetrieblicheErtraege == null) ? this.kZSonstigeBetrieblicheErtraegeId : this.KZSonstigeBetrieblicheErtraege.Id;
			}
			set
			{
				if (this.kZSonstigeBetrieblicheErtraegeId != value)
				{
					this.kZSonstigeBetrieblicheErtraegeId = value;
					this.OnPropertyChanged("KZSonstigeBetrieblicheErtraegeId");
					this.Changed = true;
					// Der Fremdschlüsselwert wird neu gesetzt, wenn das Referenceobjekt nicht null ist. Der Fremdschlüssel hat dann Vorrang.
					if (this._kZSonstigeBetrieblicheErtraege != null && this._kZSonstigeBetrieblicheErtraege.Id != value)
					{
						this.KZSonstigeBetrieblicheErtraege = null;
						this.kZSonstigeBetrieblicheErtraegeLoaded = false;
						this.kZSonstigeBetrieblicheErtraegeId = value;
						this.OnPropertyChanged("KZSonstigeBetrieblicheErtraegeId");
					}
				}
			}
		}
		
		protected internal void SetKZSonstigeBetrieblicheErtraege(Sachkonto value, bool raisePropertyChanged)
		{	// erwartet, dass die Id im gleichen Objekt gesetzt ist
			this._kZSonstigeBetrieblicheErtraege = value;
			if (value == null)
			{
				this.kZSonstigeBetrieblicheErtraegeId = 0;
			}
			else
			{
				this.kZSonstigeBetrieblicheErtraegeId = value.Id;
			}
			if (raisePropertyChanged)
			{
				OnPropertyChanged("KZSonstigeBetrieblicheErtraege");
			}
		}

		[Browsable(false)]
		public bool KZAhkMinderungOhneKfzLoaded
		{
			get { return this.kZAhkMinderungOhneKfzLoaded; }
			set { this.kZAhkMinderungOhneKfzLoaded = value; }
		}

		public virtual long KZAhkMinderungOhneKfzId
		{
			get
			{
				// Same key rule for the AHK-Minderung account without Kfz.
				return (this.KZAhkMinderungOhneKfz == null) ? this.kZAhkMinderungOhneKfzId : this.KZAhkMinderungOhneKfz.Id;
			}
			set
			{
				if (this.kZAhkMinderungOhneKfzId != value)
				{
					this.kZAhkMinderungOhneKfzId = value;
					this.OnPropertyChanged("KZAhkMinderungOhneKfzId");
					this.Changed = true;
					// Der Fremdschlüsselwert wird neu gesetzt, wenn das Referenceobjekt nicht null ist. Der Fremdschlüssel hat dann Vorrang.
					if (this._kZAhkMinderungOhneKfz != null && this._kZAhkMinderungOhneKfz.Id != value)
					{
						this.KZAhkMinderungOhneKfz = null;
						this.kZAhkMinderungOhneKfzLoaded = false;
						this.kZAhkMinderungOhneKfzId = value;
						this.OnPropertyChanged("KZAhkMinderungOhneKfzId");
					}
				}
			}
		}
		
		protected internal void SetKZAhkMinderungOhneKfz(Sachkonto value, bool raisePropertyChanged)
		{	// erwartet, dass die Id im gleichen Objekt gesetzt ist
			this._kZAhkMinderungOhneKfz = value;
			if (value == null)
			{
				this.kZAhkMinderungOhneKfzId = 0;
			}
			else
			{
				this.kZAhkMinderungOhneKfzId = value.Id;
			}
			if (raisePropertyChanged)
			{
				OnPropertyChanged("KZAhkMinderungOhneKfz");
			}
		}

		[Browsable(false)]
		public bool KZAhkMinderungFuerKfzLoaded
		{
			get { return this.kZAhkMinderungFuerKfzLoaded; }
			set { this.kZAhkMinderungFuerKfzLoaded = value; }
		}

		public virtual long KZAhkMinderungFuerKfzId
		{
			get
			{
				// Same key rule for the AHK-Minderung account for Kfz.
				return (this.KZAhkMinderungFuerKfz == null) ? this.kZAhkMinderungFuerKfzId : this.KZAhkMinderungFuerKfz.Id;
			}
			set
			{
				if (this.kZAhkMinderungFuerKfzId != value)
				{
					this.kZAhkMinderungFuerKfzId = value;
					this.OnPropertyChanged("KZAhkMinderungFuerKfzId");
					this.Changed = true;
					// Der Fremdschlüsselwert wird neu gesetzt, wenn das Referenceobjekt nicht null ist. Der Fremdschlüssel hat dann Vorrang.
					if (this._kZAhkMinderungFuerKfz != null && this._kZAhkMinderungFuerKfz.Id != value)
					{
						// Reference is dropped and the key restored, as in the other key setters.
						this.KZAhkMinderungFuerKfz = null;
						this.kZAhkMinderungFuerKfzLoaded = false;
						this.kZAhkMinderungFuerKfzId = value;
						this.OnPropertyChanged("KZAhkMinderungFuerKfzId");
					}
				}
			}
		}
		
		protected internal void SetKZAhkMinderungFuerKfz(Sachkonto value, bool raisePropertyChanged)
		{	// erwartet, dass die Id im gleichen Objekt gesetzt ist
			this._kZAhkMinderungFuerKfz = value;
			if (value == null)
			{
				this.kZAhkMinderungFuerKfzId = 0;
			}
			else
            {
				this.kZAhkMinderungFuerKfzId = value.Id;
            }
			if (raisePropertyChanged)
            {
				OnPropertyChanged("KZAhkMinderungFuerKfz");
            }
        }

		[Browsable(false)]
		public bool BeraterLoaded
		{
			get { return this.beraterLoaded; }
			set { this.beraterLoaded = value; }
		}

		public virtual long BeraterId
		{
			get
			{
				// A loaded Berater supplies the Id; otherwise the cached key.
				return (this.Berater == null) ? this.beraterId : this.Berater.Id;
			}
			set
			{
				if (this.beraterId != value)
				{
					this.beraterId = value;
					this.OnPropertyChanged("BeraterId");
					this.Changed = true;
					// Der Fremdschlüsselwert wird neu gesetzt, wenn das Referenceobjekt nicht null ist. Der Fremdschlüssel hat dann Vorrang.
					if (this._berater != null && this._berater.Id != value)
					{
						// Drops the loaded Berater when the key names another one and marks it for
						// reloading.
						this.Berater = null;
						this.beraterLoaded = false;
						this.beraterId = value;
						this.OnPropertyChanged("BeraterId");
					}
				}
			}
		}
		
		protected internal void SetBerater(BeraterdatenBase value, bool raisePropertyChanged)
		{	// erwartet, dass die Id im gleichen Objekt gesetzt ist
			// Load-time attach for the Berater. Changed is not touched, and only the Berater event
			// is optional.
			this._berater = value;
			if (value == null)
            {
				this.beraterId = 0;
            }
			else
            {
				this.beraterId = value.Id;
            }
			if (raisePropertyChanged)
            {
				OnPropertyChanged("Berater");
            }
        }

		[Browsable(false)]
		public bool EstPersonLoaded
		{
			// Flag stored without notification, like the other simple Loaded properties.
			get { return this.estPersonLoaded; }
			set { this.estPersonLoaded = value; }
		}

		#endregion

		#region Public Methods

        /// <summary>
        /// Fügt die angegebene Zuordnung der Geschäftsführer hinzu bzw überschreibt diese.
        /// </summary>
        /// <param name="item">Die Zuordnung.</param>
        protected internal void AddGeschaeftsfuehrer(StichtagZuordnung<GeschaeftsfuehrerBase> item)
        {
            // Adds the prepared assignment directly. This overload is visible only to derived
            // classes and the assembly, so outside callers use the overload that builds the
            // assignment.
            this._geschaeftsfuehrer.Add(item);
        }

        /// <summary>
        /// Ordnet den angegebenen Geschäftsführer zu.
        /// </summary>
        /// <param name="item">Der Geschäftsführer.</param>
        /// <param name="gueltigAb">Datum Gueltig ab.</param>
        /// <param name="gueltigBis">Datum Gueltig bis.</param>
        /// <returns>Gibt die neue Zuordnung zurück.</returns>
        public StichtagZuordnung<GeschaeftsfuehrerBase> AddGeschaeftsfuehrer(GeschaeftsfuehrerBase item, DateTime gueltigAb, DateTime gueltigBis)
        {
            // Wraps the manager with its validity range and adds it. The wrapper is returned so
            // the caller holds the exact object that went into the collection.
            StichtagZuordnung<GeschaeftsfuehrerBase> newItem = new StichtagZuordnung<GeschaeftsfuehrerBase>(item, gueltigAb, gueltigBis);
            this.AddGeschaeftsfuehrer(newItem);

            return newItem;
        }

        /// <summary>
        /// Fügt die angegebene Zuordnung der Gesellschafter hinzu bzw überschreibt diese.
        /// </summary>
        /// <param name="item">Die Zuordnung.</param>
        protected internal void AddGesellschafter(StichtagZuordnung<GesellschafterBase> item)
        {
            this._gesellschafter.Add(item);
        }

        /// <summary>
        /// Ordnet den angegebenen Gesellschafter zu.
        /// </summary>
        /// <param name="item">Der Gesellschafter.</param>
        /// <param name="gueltigAb">Datum Gueltig ab.</param>
        /// <param name="gueltigBis">Datum Gueltig bis.</param>
        /// <returns>Gibt die neue Zuordnung zurück.</returns>
        public StichtagZuordnung<GesellschafterBase> AddGesellschafter(GesellschafterBase item, DateTime gueltigAb, DateTime gueltigBis)
        {
            // Same as for the managers: builds the dated assignment, adds it through the protected
            // internal overload and returns it.
            StichtagZuordnung<GesellschafterBase> newItem = new StichtagZuordnung<GesellschafterBase>(item, gueltigAb, gueltigBis);
            this.AddGesellschafter(newItem);

            return newItem;
        }

		#region ESt-Person

        /// <summary>
        /// Aktualisiert die Eigenschaft ESt-Person.
        /// </summary>
        /// <param name="item">Die Zuordnung.</param>
        /// <param name="gueltigAb">Datum Gültig ab.</param>
        /// <param name="gueltigBis">Datm Gültig bis.</param>
        public void SetEstPerson(NatuerlichePerson item, DateTime gueltigAb, DateTime gueltigBis)
        {
            // Overwrites the three fields of the one existing assignment. No new object is
            // created, so anything holding EstPerson sees the new values; Changed is not set here.
            this._estPerson.Eigenschaft = item;
            this._estPerson.GueltigAb = gueltigAb;
            this._estPerson.GueltigBis = gueltigBis;
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Gibt eine Zeichenkette zurück, die das aktuelle Objekt darstellt.
        /// </summary>
        /// <returns>Eine Zeichenkette, die das aktuelle Objekt darstellt.</returns>
        public override string ToString()
        {
            // Joins the values with spaces, and a null Bezeichnung or Person becomes an empty
            // part. Example: Nummer 42 and Bezeichnung "Muster" without a Person give "42 Muster
            // ".
            return this.Nummer + " " + this.Bezeichnung + " " + this.Person;
        }

		#endregion Overrides

		#endregion

		#region IInitializable Members

		/// <summary>
		/// Puts the three child collections into initialisation mode before the base object. Every
		/// BeginInit here needs the matching EndInit in EndInitialize.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		protected override void BeginInitialize()
		{
			((ISupportInitialize)this._geschaeftsfuehrer).BeginInit();
			((ISupportInitialize)this._gesellschafter).BeginInit();
            ((ISupportInitialize)this._estPerson).BeginInit();
			base.BeginInitialize();
		}

		/// <summary>
		/// Ends the child collections' initialisation in the same order as it began, then ends the
		/// base object's.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		protected override void EndInitialize()
		{
			((ISupportInitialize)this._geschaeftsfuehrer).EndInit();
			((ISupportInitialize)this._gesellschafter).EndInit();
            ((ISupportInitialize)this._estPerson).EndInit();
			base.EndInitialize();
		}

		#endregion

		#region Unittest-Helper-Methode

        /// <summary>
        /// Überprüft die Gleichheit von zwei Instanzen mittels des CompareObjectsLogic (für Unittests).
        /// </summary>
        /// <param name="x">Objekt 1</param>
        /// <param name="y">Objekt 2</param>
        /// <returns>Gibt wahr zurück wenn die Objekte gleich sind.</returns>
        public static bool BaseObjectEquals(Mandant x, Mandant y)
        {
            // Shortcut that treats null and empty arrays as equal and ignores no property.
            return BaseObjectEquals(x, y, true, null);
        }

        /// <summary>
        /// Überprüft die Gleichheit von zwei Instanzen mittels des CompareObjectsLogic (für Unittests).
        /// </summary>
        /// <param name="x">Objekt 1</param>
        /// <param name="y">Objekt 2</param>
        /// <param name="treatNullAndEmptyArrayAsEqual">Legt fest, ob null- und 0-Length-Arrays als gleich betrachtet werden sollen.</param>
		/// <param name="ignoreProperty">Eigenschaften, die nicht geprüft werden.</param>
		/// <returns>Gibt wahr zurück wenn die Objekte gleich sind.</returns>
        public static bool BaseObjectEquals(Mandant x, Mandant y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
        {
            // Covers both the same instance and two null arguments, which count as equal.
            if (ReferenceEquals(x, y))
            {
                return true;
            }

            // At this point exactly one side can be null, which makes the two unequal.
            if (x == null || y == null)
            {
                return false;
            }

            // Wraps the optional filter so that a null ignoreProperty ignores nothing.
            Predicate<string> ignored = name => ignoreProperty != null && ignoreProperty(name);

            // Short-circuit chain that stops at the first difference. References are compared by
            // their Id properties, so two Mandanten pointing to different Person objects with the
            // same Id are equal. The collections, such as Gesellschafter, Geschäftsführer,
            // EstPerson, Firmen and Wirtschaftsjahre, are not compared. Names passed to
            // ignoreProperty must match these strings, for example PersonId rather than Person.
            return (ignored("PersonId") || x.PersonId == y.PersonId)
                && (ignored("Bezeichnung") || x.Bezeichnung == y.Bezeichnung)
                && (ignored("Nummer") || x.Nummer == y.Nummer)
                && (ignored("Typ") || x.Typ == y.Typ)
                && (ignored("TypBestaetigt") || x.TypBestaetigt == y.TypBestaetigt)
                && (ignored("EDLohnNummer") || x.EDLohnNummer == y.EDLohnNummer)
                && (ignored("EDReweNummer") || x.EDReweNummer == y.EDReweNummer)
                && (ignored("ProzLaufzettel") || x.ProzLaufzettel == y.ProzLaufzettel)
                && (ignored("Stammkapital") || x.Stammkapital == y.Stammkapital)
                && (ignored("CPVorlageId") || x.CPVorlageId == y.CPVorlageId)
                && (ignored("GegenstandDesUnternehmens") || x.GegenstandDesUnternehmens == y.GegenstandDesUnternehmens)
                && (ignored("Gruendungsdatum") || x.Gruendungsdatum == y.Gruendungsdatum)
                && (ignored("Liquidationsdatum") || x.Liquidationsdatum == y.Liquidationsdatum)
                && (ignored("SitzderGesellschaftId") || x.SitzderGesellschaftId == y.SitzderGesellschaftId)
                && (ignored("Zusatztext") || x.Zusatztext == y.Zusatztext)
                && (ignored("Gewerbeanmeldung") || x.Gewerbeanmeldung == y.Gewerbeanmeldung)
                && (ignored("GesellschaftervertragVom") || x.GesellschaftervertragVom == y.GesellschaftervertragVom)
                && (ignored("Geschaeftsjahr") || x.Geschaeftsjahr == y.Geschaeftsjahr)
                && (ignored("GesellschafterBeteiligungNach") || x.GesellschafterBeteiligungNach == y.GesellschafterBeteiligungNach)
                && (ignored("BezeichnungErweitert") || x.BezeichnungErweitert == y.BezeichnungErweitert)
                && (ignored("IsHauptbetrieb") || x.IsHauptbetrieb == y.IsHauptbetrieb)
                && (ignored("HauptbetriebId") || x.HauptbetriebId == y.HauptbetriebId)
                && (ignored("IsGesellschafter") || x.IsGesellschafter == y.IsGesellschafter)
                && (ignored("FSTGesellschaft2b15bEStG") || x.FSTGesellschaft2b15bEStG == y.FSTGesellschaft2b15bEStG)
                && (ignored("FSTGesellschaft15Abs4Satz6bis8EStG") || x.FSTGesellschaft15Abs4Satz6bis8EStG == y.FSTGesellschaft15Abs4Satz6bis8EStG)
                && (ignored("AutoGewinnverbuchung") || x.AutoGewinnverbuchung == y.AutoGewinnverbuchung)
                && (ignored("AbwVBMandantNr") || x.AbwVBMandantNr == y.AbwVBMandantNr)
                && (ignored("DatumBeginn") || x.DatumBeginn == y.DatumBeginn)
                && (ignored("DatumEnde") || x.DatumEnde == y.DatumEnde)
                && (ignored("Kontingentierungen") || x.Kontingentierungen == y.Kontingentierungen)
                && (ignored("DatumInsolvenzBeginn") || x.DatumInsolvenzBeginn == y.DatumInsolvenzBeginn)
                && (ignored("DatumInsolvenzEnde") || x.DatumInsolvenzEnde == y.DatumInsolvenzEnde)
                && (ignored("DatumEndeGeschaeftsbetrieb") || x.DatumEndeGeschaeftsbetrieb == y.DatumEndeGeschaeftsbetrieb)
                && (ignored("KZLaufendeAfAId") || x.KZLaufendeAfAId == y.KZLaufendeAfAId)
                && (ignored("KZAfAGwGId") || x.KZAfAGwGId == y.KZAfAGwGId)
                && (ignored("KZSonderafaId") || x.KZSonderafaId == y.KZSonderafaId)
                && (ignored("KZFoerdermittelId") || x.KZFoerdermittelId == y.KZFoerdermittelId)
                && (ignored("KZKalkulatorischeAfAId") || x.KZKalkulatorischeAfAId == y.KZKalkulatorischeAfAId)
                && (ignored("KZGegenkontoAnlagevermoegenId") || x.KZGegenkontoAnlagevermoegenId == y.KZGegenkontoAnlagevermoegenId)
                && (ignored("KZSonstigeBetrieblicheErtraegeId") || x.KZSonstigeBetrieblicheErtraegeId == y.KZSonstigeBetrieblicheErtraegeId)
                && (ignored("KZAhkMinderungOhneKfzId") || x.KZAhkMinderungOhneKfzId == y.KZAhkMinderungOhneKfzId)
                && (ignored("KZAhkMinderungFuerKfzId") || x.KZAhkMinderungFuerKfzId == y.KZAhkMinderungFuerKfzId)
                && (ignored("AfAZugriff") || x.AfAZugriff == y.AfAZugriff)
                && (ignored("BeraterId") || x.BeraterId == y.BeraterId)
                && (ignored("BetragSkontosperre") || x.BetragSkontosperre == y.BetragSkontosperre)
                && (ignored("KiStZulassungsnummer") || x.KiStZulassungsnummer == y.KiStZulassungsnummer)
                && (ignored("BerichtsformSingular") || x.BerichtsformSingular == y.BerichtsformSingular)
                && (ignored("AdminPassHash") || ArrayHelper.Equals(x.AdminPassHash, y.AdminPassHash, treatNullAndEmptyArrayAsEqual))
                && (ignored("CreditorIdentifier") || x.CreditorIdentifier == y.CreditorIdentifier)
                && (ignored("UStId") || x.UStId == y.UStId)
                && (ignored("BundesanzeigerKundennummer") || x.BundesanzeigerKundennummer == y.BundesanzeigerKundennummer)
                && (ignored("Portaltransfer") || x.Portaltransfer == y.Portaltransfer)
                && (ignored("TeilnahmeSkyMaster") || x.TeilnahmeSkyMaster == y.TeilnahmeSkyMaster)
                && (ignored("SkymasterDebSchluessel") || x.SkymasterDebSchluessel == y.SkymasterDebSchluessel)
                && (ignored("UStVAKonsoHauptmandant") || x.UStVAKonsoHauptmandant == y.UStVAKonsoHauptmandant)
                && (ignored("UStVAVerbuchung") || x.UStVAVerbuchung == y.UStVAVerbuchung)
                && (ignored("LeistungsdatumAktiv") || x.LeistungsdatumAktiv == y.LeistungsdatumAktiv)
                && (ignored("OrtDerGeschaeftsleitung") || x.OrtDerGeschaeftsleitung == y.OrtDerGeschaeftsleitung)
                && (ignored("OSSBeginndatum") || x.OSSBeginndatum == y.OSSBeginndatum)
                && (ignored("OSSEndedatum") || x.OSSEndedatum == y.OSSEndedatum);
        }

        #endregion

        #region FirmenDaten

        private FirmaDatenCollection<MandantFirmen> firmen = null;

        /// <summary>
        /// Ruft freigegebene Firmendaten bzw legt diese fest.
        /// </summary>
        public FirmaDatenCollection<MandantFirmen> Firmen
        {
            get
            {
                if (this.firmen == null)
                {
                    // Created on first access and wired to OnFirmenChanged once. From then on, any
                    // change in the Firmen list is reported as a change of the Mandant.
                    this.firmen = new FirmaDatenCollection<MandantFirmen>();
                    this.firmen.ListChanged += new ListChangedEventHandler(OnFirmenChanged);
                }

                return this.firmen;
            }
        }

        private bool firmenLoaded = false;

        /// <summary>
        /// Ruft ab ob die Firmen geladen wurden bzw. legt es fest.
        /// </summary>
        public virtual bool FirmenLoaded
        {
            get
            {
                return this.firmenLoaded;
            }
            protected internal set
            {
                if (this.firmenLoaded != value)
                {
                    this.firmenLoaded = value;
                    // Passes an empty name to OnPropertyChanged instead of a single property name;
                    // the Loaded setters for Wirtschaftsjahre, Förderer, Rechtsformen, Satzungen
                    // and KAMAutoDebitoren do the same.
                    this.OnPropertyChanged(string.Empty);
                }
            }
        }

        [Description("Die Nummer der freigegebenen Firmen.")]
        [DisplayName("Firmen")]
        public virtual string FirmaNrClip
        {
            get
            {
                // Reads the field rather than Firmen, so asking for the text does not create an
                // empty list. Before the first access it returns an empty string.
                if (this.firmen == null)
                {
                    return string.Empty;
                }

                return this.firmen.FirmaNrClip;
            }
        }

        /// <summary>
        /// Obsolete with the error flag set, so any compiled use of this property is a build error.
        /// The getter only returns Nummer.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("Nummer oder NummerForStandardFirma verwenden.", true)]
        public int NummerForCurrentFirma
        {
            get
            {
                return this.Nummer;
            }
        }

        [Browsable(false)]
        public virtual int NummerForStandardFirma
        {
            get
            {
                // A positive override wins, and 0 or a negative value falls back to Nummer.
                // Example: Nummer 100 with override 0 gives 100, and with override 205 gives 205.
                if (this.nummerForCurrentFirma > 0)
                {
                    return this.nummerForCurrentFirma;
                }

                return this.Nummer;
            }
            // The internal setter raises a notification but does not set Changed, so this value
            // does not mark the Mandant as edited.
            internal set
            {
                if (this.nummerForCurrentFirma != value)
                {
                    this.nummerForCurrentFirma = value;
                    this.OnPropertyChanged("NummerForStandardFirma");
                }
            }
        }

        /// <summary>
        /// Backing value for NummerForStandardFirma. The default 0 means no override.
        /// </summary>
        private int nummerForCurrentFirma;

        private void OnFirmenChanged(object sender, ListChangedEventArgs e)
        {
            // Forwards every list change of the Firmen, whatever its kind, as an unnamed property
            // change of the Mandant.
            OnPropertyChanged(string.Empty);
        }

        #endregion

        #region Gesellschafter

        public decimal GetStammkapital(DateTime stichtag)
        {
            // Every shareholder query requires the list to be loaded and fails with
            // InvalidOperationException otherwise, rather than returning a sum over an empty list.
            if (!this.GesellschafterLoaded)
            {
                throw new InvalidOperationException("Gesellschafter wurden nicht geladen");
            }

            decimal betrag;
            betrag = 0;
            // Starts from the shareholders valid on the Stichtag, which includes those whose
            // Austrittsdatum falls on that day.
            foreach (Gesellschafter gesellschafter in this.GetGesellschafter(stichtag))
            {
                // Counts only shareholders whose Austrittsdatum lies strictly after the Stichtag,
                // time of day included. Example: Stichtag and Austritt both 30.06.2020 00:00 keep
                // the shareholder in the list but add nothing; an Austritt of DateTime.MaxValue
                // always counts.
                if (gesellschafter.Austrittsdatum > stichtag)
                {
                    // The amount for each shareholder is computed by the shareholder object for
                    // the same Stichtag.
                    betrag = betrag + gesellschafter.GetStammkapitalBetrag(stichtag);
                }
            }

            return betrag;
        }

        public decimal GetEingezahltesKapital(DateTime stichtag)
        {
            if (!this.GesellschafterLoaded)
            {
                throw new InvalidOperationException("Gesellschafter wurden nicht geladen");
            }

            decimal betrag;
            betrag = 0;
            foreach (Gesellschafter gesellschafter in this.GetGesellschafter(stichtag))
            {
                // Same selection as GetStammkapital, so both sums cover the same shareholders and
                // their difference in GetOffenesKapital is taken over one group.
                if (gesellschafter.Austrittsdatum > stichtag)
                {
                    betrag = betrag + gesellschafter.GetEingezahltesKapitalBetrag(stichtag);
                }
            }

            return betrag;
        }

        public decimal GetOffenesKapital(DateTime stichtag)
        {
            if (!this.GesellschafterLoaded)
            {
                throw new InvalidOperationException("Gesellschafter wurden nicht geladen");
            }

            // Difference of the two sums for the same Stichtag. Each call repeats the loaded check
            // and the selection. Example: a Stammkapital of 25,000 with 12,500 paid in leaves
            // 12,500 open.
            return this.GetStammkapital(stichtag) - this.GetEingezahltesKapital(stichtag);
        }

        public List<Gesellschafter> GetGesellschafter(DateTime beginn, DateTime ende)
        {
            // Defaults to the overlap test rather than the stricter between test.
            return this.GetGesellschafter(beginn, ende, false);
        }

        public List<Gesellschafter> GetGesellschafter(DateTime beginn, DateTime ende, bool checkEintrittKleinerEndUndAustrittGroesserBeginn)
        {
            if (!this.GesellschafterLoaded)
            {
                throw new InvalidOperationException("Gesellschafter wurden nicht geladen");
            }

            List<Gesellschafter> list = new List<Gesellschafter>();
            foreach (StichtagZuordnung<GesellschafterBase> zuordnung in this.Gesellschafter)
            {
                // Skips assignments marked as deleted, and assignments whose shareholder is marked
                // as deleted.
                if (!zuordnung.Geloescht && !zuordnung.Eigenschaft.Geloescht)
                {
                    // Requires every remaining entry to be a Gesellschafter; an entry of another
                    // GesellschafterBase type makes this cast throw InvalidCastException.
                    Gesellschafter gesellschafter = (Gesellschafter)zuordnung.Eigenschaft;

                    if (!checkEintrittKleinerEndUndAustrittGroesserBeginn)
                    {
                        // Die Überprüfung soll alle Gesellschafter zurückgeben, die im Zeitraum beginn-ende Anteilseigner sind
                        // Die Überprüfung als wahr melden, wenn eines der Datumsfelder zwischen beginn und ende liegt
                        // Hinweis: Der Austritt von Gesellschaftern muss lediglich größer als beginn sein
                        // Die Doppelte Überprüfung ist erforderlich, da die der Austritt nicht an der letzten Sekunde des Tages stattfindet
                        if ((
                                (gesellschafter.Eintrittsdatum.Date <= beginn.Date &&                           // Eintrittsdatum kleiner als beginn
                                gesellschafter.Austrittsdatum.Date >= beginn.Date)                             // Austrittsdatum größer als beginn
                                ||
                                (beginn.Date <= gesellschafter.Eintrittsdatum.Date &&                           // Eintrittsdatum größer als beginn
                                 (ende.Date >= gesellschafter.Austrittsdatum.Date ||                            // Austrittsdatum kleiner als ende
                                  gesellschafter.Austrittsdatum.Date == DateTime.MaxValue.Date))))              // oder Austrittsdatum = max-Wert
                        {
                            // Two cases match, compared on dates only. Either the shareholder
                            // entered on or before beginn and left on or after beginn, or entered
                            // on or after beginn and left by ende or never (Austritt at MaxValue).
                            // Example for the year 2020: Eintritt 01.05.2019 with an open Austritt
                            // matches the first case, and Eintritt 01.03.2020 with Austritt
                            // 30.09.2020 matches the second.
                            list.Add(gesellschafter);
                        }
                    }
                    else
                    {
                        // Die Überprüfung soll alle Gesellschafter zurückgeben die zu dem angegebenem Zeitpunkt zwischen
                        // Eintritt und Austritt liegen
                        DateTime minValue = System.DateTime.MinValue;
                        // Strict variant: an Eintrittsdatum that is neither MinValue nor MaxValue
                        // must not lie after ende. MinValue and MaxValue count as open and never
                        // exclude. These comparisons use the full DateTime, time of day included.
                        if ((gesellschafter.Eintrittsdatum.Date != minValue.Date) &&
                             (gesellschafter.Eintrittsdatum.Date != System.DateTime.MaxValue.Date) &&
                             !(gesellschafter.Eintrittsdatum <= ende))
                        {
                            continue;
                        }

                        // Likewise, an Austrittsdatum that is set must not lie before beginn.
                        // Example for beginn 01.01.2020 and ende 31.12.2020: Eintritt 01.07.2021
                        // is skipped, Austritt 15.12.2019 is skipped, and Eintritt MinValue with
                        // Austritt MaxValue is kept.
                        if ((gesellschafter.Austrittsdatum.Date != minValue.Date) &&
                            (gesellschafter.Austrittsdatum.Date != System.DateTime.MaxValue.Date) &&
                            !(gesellschafter.Austrittsdatum >= beginn))
                        {
                            continue;
                        }

                        // Reached only when neither check skipped the shareholder, so the list
                        // holds everyone whose known dates overlap beginn to ende.
                        list.Add(gesellschafter);
                    }
                }
            }

            return list;
        }

        public List<Gesellschafter> GetGesellschafter(DateTime stichTag)
        {
            if (!this.GesellschafterLoaded)
            {
                throw new InvalidOperationException("Gesellschafter wurden nicht geladen");
            }

            List<Gesellschafter> list = new List<Gesellschafter>();
            foreach (StichtagZuordnung<GesellschafterBase> zuordnung in this.Gesellschafter)
            {
                if (!zuordnung.Geloescht && !zuordnung.Eigenschaft.Geloescht)
                {
                    // Same cast as in the range overload, so the same type requirement applies.
                    Gesellschafter gesellschafter = (Gesellschafter)zuordnung.Eigenschaft;

                    // Die Überprüfung soll alle Gesellschafter zurückgeben deren Eintritt bzw. Austritt im angegebenen Tag liegen
                    // Es muss geprüft werden, ob das Eintritt und Austrittsdatum null ist (es also hinterlegt wurde).
                    // Ist dies der Fall, kann für den Gestichtag nichts geprüft werden und ist als true zu werten

                    bool datumEintritt = false;
                    // The Eintritt condition holds when Eintritt is on or before the Stichtag,
                    // when it is MaxValue, or when the Stichtag itself is MinValue. The last rule
                    // makes a MinValue Stichtag return every non-deleted shareholder.
                    if (gesellschafter.Eintrittsdatum.Date <= stichTag.Date
                        || gesellschafter.Eintrittsdatum.Date == DateTime.MaxValue.Date
                        || stichTag.Date == DateTime.MinValue.Date)
                    {
                        datumEintritt = true;
                    }


                    bool datumAustritt = false;
                    // Mirror check for Austritt, inclusive of the Stichtag day. Example for
                    // Stichtag 30.06.2020: Eintritt 01.01.2020 with Austritt 30.06.2020 is
                    // included, but Austritt 29.06.2020 is not.
                    if (gesellschafter.Austrittsdatum.Date >= stichTag.Date
                        || gesellschafter.Austrittsdatum.Date == DateTime.MaxValue.Date
                        || stichTag.Date == DateTime.MinValue.Date)
                    {
                        datumAustritt = true;
                    }

                    // Both conditions must hold. A shareholder whose Austritt is MinValue only
                    // passes when the Stichtag is MinValue too.
                    if (datumEintritt && datumAustritt)
                    {
                        list.Add(gesellschafter);
                    }
                }
            }

            return list;
        }
        
        public Gesellschafter GetGesellschafter(int nummer)
        {
            // Excludes deleted assignments and deleted shareholders by default.
            return this.GetGesellschafter(nummer, false);
        }

        public Gesellschafter GetGesellschafter(int nummer, bool includeGeloeschte)
        {
            if (!this.GesellschafterLoaded)
            {
                throw new InvalidOperationException("Gesellschafter wurden nicht geladen");
            }

            foreach (StichtagZuordnung<GesellschafterBase> zuordnung in this.Gesellschafter)
            {
                // With includeGeloeschte set, the lookup also sees deleted assignments and deleted
                // shareholders.
                if (!includeGeloeschte && (zuordnung.Geloescht || zuordnung.Eigenschaft.Geloescht))
                {
                    continue;
                }

                // Returns the first match in collection order. If several entries share a Nummer,
                // the later ones are never returned; null means no match.
                Gesellschafter gesellschafter = (Gesellschafter)(GesellschafterBase)zuordnung.Eigenschaft;
                if (gesellschafter.Nummer == nummer)
                {
                    return gesellschafter;
                }
            }

            return null;
        }

		#endregion

		#region Geschaeftsfuehrer

        /// <summary>
        /// Gibt eine Liste der zwischen angegebenem Zeitraum (inkl. beginn und ende) handelnden Geschäftsführer zurück.
        /// </summary>
        /// <param name="beginn">Beginn.</param>
        /// <param name="ende">Ende.</param>
        /// <returns>Gibt eine Liste der zwischen angegebenem Zeitraum (inkl. beginn und ende) handelnden Geschäftsführer zurück.</returns>
        public List<Geschaeftsfuehrer> GetGeschaeftsfuehrer(DateTime beginn, DateTime ende)
        {
            // Same loaded guard as the shareholder queries.
            if (!this.GeschaeftsfuehrerLoaded)
            {
                throw new InvalidOperationException("Geschäftsführer wurden nicht geladen");
            }

            var result = new List<Geschaeftsfuehrer>();

            foreach (var item in this.Geschaeftsfuehrer)
            {
                // Deleted assignments and deleted managers never appear in the result.
                if (item.Geloescht || item.Eigenschaft.Geloescht)
                {
                    continue;
                }

                // Requires every remaining entry to be a Geschaeftsfuehrer, or the cast throws.
                var g = (Geschaeftsfuehrer)item.Eigenschaft;

                // Same two-case overlap test as GetGesellschafter without the strict flag, on
                // dates only: the manager is active at beginn, or starts within the period and
                // ends by ende or never.
                if ((g.Eintrittsdatum.Date <= beginn.Date
                    && g.Austrittsdatum.Date >= beginn.Date)
                    || (beginn.Date <= g.Eintrittsdatum.Date
                        && (ende.Date >= g.Austrittsdatum.Date
                            || g.Austrittsdatum.Date == DateTime.MaxValue.Date)))
                {
                    result.Add(g);
                }
            }

            return result;
        }
		#endregion

		#region Filialen

		private Betriebsstaetten betriebstaetten;

		/// <summary>
		/// Gibt eine Auflistung der Betriebsstätten zurück.
		/// </summary>
		public Betriebsstaetten Betriebsstaetten
		{
			get
			{
				// Created on first access with this Mandant as owner and reused afterwards.
				return this.betriebstaetten ?? (this.betriebstaetten = new Betriebsstaetten(this));
			}
		}

		private bool betriebsstaettenLoaded;

		/// <summary>
		/// Gibt an ob die Betriebsstätten geladen wurden bzw. legt es fest.
		/// </summary>
		public bool BetriebsstaettenLoaded
		{
			get
			{
				return this.betriebsstaettenLoaded;
			}
			protected internal set
			{
				if (this.betriebsstaettenLoaded != value)
				{
					this.betriebsstaettenLoaded = value;
					this.OnPropertyChanged("BetriebsstaettenLoaded");
				}
			}
		}

		/// <summary>
		/// Setzt die Eigenschaften BetriebsstaettenLoaded auf true.
		/// </summary>
		public void SetBetriebsstaettenLoaded()
		{
			// Public way to raise the flag, since the property setter is protected internal. It
			// notifies only when the flag was false before.
			this.BetriebsstaettenLoaded = true;
		}

		#endregion

		#region Empfangsvollmachten

		private Empfangsvollmachten empfangsvollmachten;

		/// <summary>
		/// Gibt die Empfangsvollmachten zurück.
		/// </summary>
		public Empfangsvollmachten Empfangsvollmachten
		{
			get
			{
				// Created on first access with this Mandant as owner; later reads return the same
				// instance.
				return this.empfangsvollmachten ?? (this.empfangsvollmachten = new Empfangsvollmachten(this));
			}
		}

		private bool empfangsvollmachtenLoaded;

		/// <summary>
		/// Gibt an ob die Empfangsvollmachten geladen wurden bzw. legt es fest.
		/// </summary>
		public bool EmpfangsvollmachtenLoaded
		{
			get
			{
				return this.empfangsvollmachtenLoaded;
			}
			protected internal set
			{
				if (this.empfangsvollmachtenLoaded != value)
				{
					this.empfangsvollmachtenLoaded = value;
					this.OnPropertyChanged("EmpfangsvollmachtenLoaded");
				}
			}
		}

		#endregion

		#region Wirtschaftsjahr

        private Vallalia.ComponentModel.BindingListView<Wirtschaftsjahr> wirtschaftsjahre;

        /// <summary>
        /// Ruft die Wirtschaftsjahre bzw legt diese fest.
        /// </summary>
        public Vallalia.ComponentModel.BindingListView<Wirtschaftsjahr> Wirtschaftsjahre
        {
            get
            {
                if (this.wirtschaftsjahre == null)
                {
                    // Created lazily and wired to OnWirtschaftsjahreChanged, so list edits are
                    // reported as unnamed property changes of the Mandant.
                    this.wirtschaftsjahre = new Vallalia.ComponentModel.BindingListView<Wirtschaftsjahr>();
                    this.wirtschaftsjahre.ListChanged += new ListChangedEventHandler(OnWirtschaftsjahreChanged);
                }

                return this.wirtschaftsjahre;
            }
        }

        /// <summary>
        /// Ruft das aktuelle Wirtschaftjahr des Mandanten ab.
        /// Der Status = Aktuell.
        /// </summary>
        /// <returns>Das aktuelle Wirtschaftsjahr.</returns>
        public Wirtschaftsjahr AktuellesWirtschaftsjahr
        {
            get
            {
                // Returns the first non-deleted year with Status Aktuell in list order, or null.
                // Neither this nor the FiBu variant checks WirtschaftsjahreLoaded, so both read
                // whatever the list holds.
                foreach (Wirtschaftsjahr wj in this.Wirtschaftsjahre)
                {
                    if (!wj.Geloescht)
                    {
                        if (wj.Status == WirtschaftsjahrStatus.Aktuell)
                        {
                            return wj;
                        }
                    }
                }

                return null;
            }
        }

        public Wirtschaftsjahr AktuellesWirtschaftsjahrFiBu
        {
            get
            {
                // Same search as AktuellesWirtschaftsjahr, but on StatusFiBu, so the two can
                // return different years.
                foreach (Wirtschaftsjahr wj in this.Wirtschaftsjahre)
                {
                    if (!wj.Geloescht)
                    {
                        if (wj.StatusFiBu == WirtschaftsjahrStatus.Aktuell)
                        {
                            return wj;
                        }
                    }
                }

                return null;
            }
        }

        private bool wirtschaftsjahreLoaded = false;

        /// <summary>
        /// Ruft ab ob die Wirtschaftsjahre bereits geladen wurden bzw. legt diesen Wert fest.
        /// </summary>
        public virtual bool WirtschaftsjahreLoaded
        {
            get
            {
                return this.wirtschaftsjahreLoaded;
            }
            protected internal set
            {
                if (this.wirtschaftsjahreLoaded != value)
                {
                    this.wirtschaftsjahreLoaded = value;
                    // Announces the change with an empty name, as the list change handler does.
                    this.OnPropertyChanged(string.Empty);
                }
            }
        }

        private void OnWirtschaftsjahreChanged(object sender, ListChangedEventArgs e)
        {
            OnPropertyChanged(string.Empty);
        }

        /// <summary>
        /// Sucht das Wirtschaftsjahr für den angegebene Stichtag.
        /// Eine Prüfung ob das Ergebenfeld null ist, muss durch den Aufrufer erfolgen.
        /// </summary>
        /// <param name="stichtag">Der Stichtag für den gesucht wird.</param>
        /// <returns>Wirtschaftsjahr für den gegebenen Stichtag, sonst null.</returns>
        public Wirtschaftsjahr FindWirtschaftsjahr(DateTime stichtag)
        {
            // A stored Mandant (Id not 0) whose years are not loaded gets null instead of a search
            // of an unloaded list. A Mandant with Id 0 is searched in whatever the in-memory list
            // holds.
            if (this.Id != 0 && !this.wirtschaftsjahreLoaded)
            {
                return null;
            }

            foreach (var wirtschsaftsJahr in this.Wirtschaftsjahre)
            {
                if (wirtschsaftsJahr.Geloescht)
                {
                    continue;
                }

                // Both bounds are inclusive and compared as full DateTime values. Example: a year
                // from 01.01.2020 to 31.12.2020 00:00 contains 31.12.2020 00:00 but not 31.12.2020
                // 12:00.
                if (wirtschsaftsJahr.Beginndatum <= stichtag && wirtschsaftsJahr.Endedatum >= stichtag)
                {
                    return wirtschsaftsJahr;
                }
            }

            return null;
        }

        public Wirtschaftsjahr FindWirtschaftsjahr(long wirtschaftsjahrId)
        {
            // Unlike the date lookup, this one requires the loaded flag even for Id 0, and it does
            // not skip deleted years.
            if (!this.wirtschaftsjahreLoaded)
            {
                return null;
            }

            foreach (var wirtschsaftsJahr in this.Wirtschaftsjahre)
            {
                if (wirtschsaftsJahr.Id == wirtschaftsjahrId)
                {
                    return wirtschsaftsJahr;
                }
            }

            return null;
        }

        #endregion

        #region Foerderer

        private bool foerdererLoaded;

        /// <summary>
        /// Ruft ab ob die Förderer geladen wurden, bzw legt diesen fest (für den Mandanten!).
        /// </summary>
        public virtual bool FoerdererLoaded
        {
            get
            {
                return this.foerdererLoaded;
            }
            protected internal set
            {
                if (this.foerdererLoaded != value)
                {
                    this.foerdererLoaded = value;
                    this.OnPropertyChanged(string.Empty);
                }
            }
        }

        private Vallalia.ComponentModel.BindingListView<MandantFoerderer> foerderer;

        /// <summary>
        /// Ruft die Förderer bzw legt diese fest.
        /// </summary>
        public Vallalia.ComponentModel.BindingListView<MandantFoerderer> Foerderer
        {
            get
            {
                if (this.foerderer == null)
                {
                    // Created lazily and wired to OnFoerdererChanged, so changes to the Förderer
                    // list surface as changes of the Mandant.
                    this.foerderer = new Vallalia.ComponentModel.BindingListView<MandantFoerderer>();
                    this.foerderer.ListChanged += new ListChangedEventHandler(OnFoerdererChanged);
                }

                return this.foerderer;
            }
        }

        private void OnFoerdererChanged(object sender, ListChangedEventArgs e)
        {
            OnPropertyChanged(string.Empty);
        }

        #endregion

        #region MandantenRechtform

        private List<MandantRechtsform> mandantRechtsform;

        /// <summary>
        /// Ruft die Rechtsform bzw legt diese fest.
        /// </summary>
        /// <remarks>
        /// Dieser Wert wird durch den Datenkontext gesetzt.
        /// </remarks>
        public List<MandantRechtsform> Rechtsformen
        {
            get
            {
                if (this.mandantRechtsform == null)
                {
                    // Plain list without change events; the data layer fills it and then calls
                    // SetMandantRechtsformLoaded.
                    this.mandantRechtsform = new List<MandantRechtsform>();
                }

                return this.mandantRechtsform;
            }
        }

        private bool mandantRechtsformLoaded;

        /// <summary>
        /// Ruft ab ob die Rechtsformen geladen wurden bzw. legt diesen Wert fest.
        /// </summary>
        public virtual bool MandantRechtsformLoaded
        {
            get
            {
                return this.mandantRechtsformLoaded;
            }
            protected internal set
            {
                if (this.mandantRechtsformLoaded != value)
                {
                    this.mandantRechtsformLoaded = value;
                    this.OnPropertyChanged(string.Empty);
                }
            }
        }

        /// <summary>
        /// Setzt die Eigenschaften MandantRechtsformLoaded auf true.
        /// </summary>
        public void SetMandantRechtsformLoaded()
        {
            // Public way to raise the flag. Until it is set, FindRechtsform and Rechtsform return
            // null.
            this.MandantRechtsformLoaded = true;
        }

		/// <summary>
		/// Ruft die aktuelle Rechtsform des Mandanten ab.
		/// </summary>
		/// <returns>Die aktuelle Rechtsform.</returns>
        public MandantRechtsform Rechtsform
        {
            get
            {
                // Evaluated on every read with today's date, so the result can change when the day
                // changes.
                return this.FindRechtsform(DateTime.Now.Date);
            }
        }

        /// <summary>
        /// Sucht die Rechtsform für den angegebene Stichtag.
        /// Eine Prüfung ob das Ergebenfeld null ist, muss durch den Aufrufer erfolgen.
        /// </summary>
        /// <param name="stichtag">Der Stichtag für den gesucht wird.</param>
        /// <returns>Rechtsform des Mandanten, sonst null.</returns>
        public MandantRechtsform FindRechtsform(DateTime stichtag)
        {
            // Returns null while the Rechtsformen are not loaded, even if entries were added to
            // the list.
            if (this.mandantRechtsformLoaded)
            {
                // Sortieren nach Beginndatum
                this.Rechtsformen.Sort((x, y) => { return x.GueltigAb.CompareTo(y.GueltigAb); });

                // The sort above reorders the shared list in place, and the getter call guarantees
                // the field is non-null before it is indexed here. Scanning from the end finds the
                // latest non-deleted entry starting on or before the Stichtag. Example: entries
                // from 2015, 2018 and 2021 with Stichtag 01.07.2019 return the 2018 entry.
                for (var i = this.mandantRechtsform.Count - 1; i >= 0; i--)
                {
                    if (!this.mandantRechtsform[i].Geloescht)
                    {
                        // Only GueltigAb is cut to its date, so a Stichtag carrying a time still
                        // matches an entry starting on that same day.
                        if (this.mandantRechtsform[i].GueltigAb.Date <= stichtag)
                        {
                            return this.mandantRechtsform[i];
                        }
                    }
                }              
            }

            return null;
        }

        #endregion

        #region MandantenSatzung

        private List<MandantSatzung> mandantSatzung;

        /// <summary>
        /// Ruft die Satzungen bzw legt diese fest.
        /// </summary>
        /// <remarks>
        /// Diese Werte werden durch den Datenkontext geladen.
        /// </remarks>
        public List<MandantSatzung> Satzungen
        {
            get
            {
                if (this.mandantSatzung == null)
                {
                    this.mandantSatzung = new List<MandantSatzung>();
                }

                return this.mandantSatzung;
            }
        }

        private bool mandantSatzungLoaded;

        /// <summary>
        /// Ruft ab ob die Satzungen geladen wurden bzw. legt diesen Wert fest.
        /// </summary>
        public virtual bool SatzungenLoaded
        {
            get
            {
                return this.mandantSatzungLoaded;
            }
            protected internal set
            {
                if (this.mandantSatzungLoaded != value)
                {
                    this.mandantSatzungLoaded = value;
                    this.OnPropertyChanged(string.Empty);
                }
            }
        }

        /// <summary>
        /// Ruft die aktuell gültige Satzung des Mandanten ab.
        /// </summary>
        public MandantSatzung Satzung
        {
            get
            {
                // Recomputed on every read from today's date, through the same search as
                // GetSatzung.
                return this.GetSatzung(DateTime.Now.Date);
            }
        }

        /// <summary>
        /// Sucht die Satzung für den angegebene Stichtag.
        /// Eine Prüfung ob das Ergebenfeld null ist, muss durch den Aufrufer erfolgen.
        /// </summary>
        /// <param name="stichtag">Der Stichtag für den gesucht wird.</param>
        /// <returns>Satzung des Mandanten, sonst null.</returns>
        public MandantSatzung GetSatzung(DateTime stichtag)
        {
            // Returns null until SatzungenLoaded is set.
            if (this.mandantSatzungLoaded == true)
            {
                // Sortieren nach Beginndatum
                this.Satzungen.Sort((x, y) => { return x.GueltigAb.CompareTo(y.GueltigAb); });

                // As in FindRechtsform, the list was just sorted in place by GueltigAb, and the
                // backward scan returns the latest non-deleted Satzung starting on or before the
                // Stichtag.
                for (var i = this.mandantSatzung.Count - 1; i >= 0; i--)
                {
                    if (!this.mandantSatzung[i].Geloescht)
                    {
                        if (this.mandantSatzung[i].GueltigAb.Date <= stichtag)
                        {
                            return this.mandantSatzung[i];
                        }
                    }
                }
            }

            return null;
        }

        #endregion MandantenSatzung

		#region MandantenGewinnverteilungskonten

		private Vallalia.ComponentModel.BindingListView<MandantGewinnverteilungskonto> jahresueberschusskonten;

		/// <summary>
		/// Die Ergebnisverwendungskonten für die Gewinnverteilung.
		/// </summary>
		public Vallalia.ComponentModel.BindingListView<MandantGewinnverteilungskonto> Jahresueberschusskonten
		{
			get
			{
				if (this.jahresueberschusskonten == null)
                {
					// Created lazily and wired to OnJahresueberschusskontenChanged, so edits to
					// the list are reported as changes of the Mandant.
					this.jahresueberschusskonten = new Vallalia.ComponentModel.BindingListView<MandantGewinnverteilungskonto>();
					this.jahresueberschusskonten.ListChanged += new ListChangedEventHandler(OnJahresueberschusskontenChanged);
                }

				return this.jahresueberschusskonten;
			}
		}

		private bool jahresueberschusskontenLoaded;

		/// <summary>
		/// Ruft ab ob die Jahresueberschusskonten geladen wurden bzw. legt es fest.
		/// </summary>
		public virtual bool JahresueberschusskontenLoaded
		{
			get
			{
				return this.jahresueberschusskontenLoaded;
			}
			protected internal set
			{
				if (this.jahresueberschusskontenLoaded != value)
				{
					// Stores the flag without a notification, unlike most other Loaded setters in
					// this class.
					this.jahresueberschusskontenLoaded = value;
				}
			}
		}

		private void OnJahresueberschusskontenChanged(object sender, ListChangedEventArgs e)
		{
			OnPropertyChanged(string.Empty);
		}

		private Vallalia.ComponentModel.BindingListView<MandantGewinnverteilungskonto> jahresfehlbetragkonten;

		/// <summary>
		/// Die Ergebnisverwendungskonten für die Gewinnverteilung.
		/// </summary>
		public Vallalia.ComponentModel.BindingListView<MandantGewinnverteilungskonto> Jahresfehlbetragkonten
		{
			get
			{
				if (this.jahresfehlbetragkonten == null)
                {
					this.jahresfehlbetragkonten = new Vallalia.ComponentModel.BindingListView<MandantGewinnverteilungskonto>();
					this.jahresfehlbetragkonten.ListChanged += new ListChangedEventHandler(OnJahresfehlbetragkontenChanged);
                }

				return this.jahresfehlbetragkonten;
			}
		}

		private bool jahresfehlbetragkontenLoaded;

		/// <summary>
		/// Ruft ab ob die Mandant-Konten für die Gewinnverteilungsmatrix geladen wurden bzw. legt es fest.
		/// </summary>
		public virtual bool JahresfehlbetragkontenLoaded
		{
			get
			{
				return this.jahresfehlbetragkontenLoaded;
			}
			protected internal set
			{
				if (this.jahresfehlbetragkontenLoaded != value)
				{
					// Also stored without a notification.
					this.jahresfehlbetragkontenLoaded = value;
				}
			}
		}

		private void OnJahresfehlbetragkontenChanged(object sender, ListChangedEventArgs e)
		{
			OnPropertyChanged(string.Empty);
		}

        #endregion MandantenGewinnverteilungskonten

        #region MandantCheck

        private Dictionary<MandantCheckEintragType, MandantCheckEintrag> mandantCheckListe;

        /// <summary>
        /// Ruft die Mandant-Check-Liste ab.
        /// </summary>
        public Dictionary<MandantCheckEintragType, MandantCheckEintrag> MandantCheckListe
        {
            get
            {
                if (this.mandantCheckListe == null)
                {
                    // Keyed by entry type, so each type can hold at most one entry.
                    this.mandantCheckListe = new Dictionary<MandantCheckEintragType, MandantCheckEintrag>();
                }

                return this.mandantCheckListe;
            }
        }

        private bool mandantCheckListeLoaded;

        /// <summary>
        /// Ruft ab ob die Mandant-Check geladen wurden bzw. legt diesen Wert fest.
        /// </summary>
        [Browsable(false)]
        public virtual bool MandantCheckListeLoaded
        {
            get
            {
                return this.mandantCheckListeLoaded;
            }
            protected internal set
            {
                // Assigned unconditionally and without a notification.
                this.mandantCheckListeLoaded = value;
            }
        }

        #endregion MandantCheck

        #region Aufsichtsratsmitglieder

        private Vallalia.ComponentModel.BindingListView<Aufsichtsratsmitglied> aufsichtsratsmitglieder;

        /// <summary>
        /// Ruft Aufsichtsratsmitglieder mit Person-Objekt bzw legt diese fest.
        /// </summary>
        public Vallalia.ComponentModel.BindingListView<Aufsichtsratsmitglied> Aufsichtsratsmitglieder
        {
            get
            {
                if (this.aufsichtsratsmitglieder == null)
                {
                    // Created lazily but, unlike Wirtschaftsjahre, not wired to ListChanged, so
                    // edits to this list are not reported as changes of the Mandant.
                    this.aufsichtsratsmitglieder = new Vallalia.ComponentModel.BindingListView<Aufsichtsratsmitglied>();
                }

                return this.aufsichtsratsmitglieder;
            }
        }

        private bool aufsichtsratsmitgliederLoaded;

        /// <summary>
        /// Ruft ab ob die Aufsichtsratsmitglieder für den Mandanten geladen wurden bzw. legt es fest.
        /// </summary>
        public virtual bool AufsichtsratsmitgliederLoaded
        {
            get
            {
                return this.aufsichtsratsmitgliederLoaded;
            }
            protected internal set
            {
                if (this.aufsichtsratsmitgliederLoaded != value)
                {
                    this.aufsichtsratsmitgliederLoaded = value;
                    this.OnPropertyChanged("AufsichtsratsmitgliederLoaded");
                }
            }
        }

        private Vallalia.ComponentModel.BindingListView<AufsichtsratsmitgliedBase> aufsichtsratsmitgliederBase;

        /// <summary>
        /// Ruft Aufsichtsratsmitglieder mit PersonBase-Objekt bzw legt diese fest.
        /// </summary>
        public Vallalia.ComponentModel.BindingListView<AufsichtsratsmitgliedBase> AufsichtsratsmitgliederBase
        {
            get
            {
                if (this.aufsichtsratsmitgliederBase == null)
                {
                    // Same lazy creation without change wiring, held separately from
                    // Aufsichtsratsmitglieder and with its own Loaded flag.
                    this.aufsichtsratsmitgliederBase = new Vallalia.ComponentModel.BindingListView<AufsichtsratsmitgliedBase>();
                }

                return this.aufsichtsratsmitgliederBase;
            }
        }

        private bool aufsichtsratsmitgliederBaseLoaded;

        /// <summary>
        /// Ruft ab ob die AufsichtratsmitgliederBase für den Mandanten geladen wurden bzw. legt es fest.
        /// </summary>
        public virtual bool AufsichtsratsmitgliederBaseLoaded
        {
            get
            {
                return this.aufsichtsratsmitgliederBaseLoaded;
            }
            protected internal set
            {
                if (this.aufsichtsratsmitgliederBaseLoaded != value)
                {
                    this.aufsichtsratsmitgliederBaseLoaded = value;
                    this.OnPropertyChanged("AufsichtsratsmitgliederBaseLoaded");
                }
            }
        }

        #endregion Aufsichtsratsmitglieder

        #region KAMAutoDebitor

        private KAMMandantSettings kamMandantSettings;

        private bool kamMandantSettingsLoaded;

        /// <summary>
        /// Liest oder schreibt die KAMMandantSettings-Eigenschaften.
        /// </summary>
        public KAMMandantSettings KAMMandantSettings
        {
            // Plain field access with no notification and no Changed flag.
            get { return this.kamMandantSettings; }
            set { this.kamMandantSettings = value; }
        }

        /// <summary>
        /// Liest oder schreibt true, wenn die KAMMandantSettings von der DB geladen wurden, sonst false.
        /// </summary>
        public bool KAMMandantSettingsLoaded
        {
            get { return this.kamMandantSettingsLoaded; }
            // Plain flag, set by whoever loads the settings.
            set { this.kamMandantSettingsLoaded = value; }
        }

        private bool kamAutoDebitorenLoaded = false;

        /// <summary>
        /// Gibt an, ob die KAMAutoDebitoren geladen sind.
        /// </summary>
        public bool KAMAutoDebitorenLoaded
        {
            get
            {
                return this.kamAutoDebitorenLoaded;
            }
            protected internal set
            {
                if (this.kamAutoDebitorenLoaded != value)
                {
                    this.kamAutoDebitorenLoaded = value;
                    this.OnPropertyChanged(string.Empty);
                }
            }
        }

        private List<KAMAutoDebitoren> kamAutoDebitoren;

        /// <summary>
        /// Gibt die KAMAutoDebitoren zurück.
        /// </summary>
        public List<KAMAutoDebitoren> KAMAutoDebitoren
        {
            get
            {
                if (this.kamAutoDebitoren == null)
                {
                    // Created on first access. Its flag KAMAutoDebitorenLoaded is managed
                    // separately.
                    this.kamAutoDebitoren = new List<KAMAutoDebitoren>();
                }

                return this.kamAutoDebitoren;
            }
        }
        #endregion

        #region Kontingentierung
        /// <summary>
        /// Gibt den Kontigentierungs-Status für das angegebene Jahr zurück.
        /// </summary>
        /// <param name="jahr">Das Jahr (2010 - 2073).</param>
        /// <returns>true wenn kontingentiert sonst false.</returns>
        public bool GetKontingentierung(int jahr)
        {
            // Rejects years outside the 64-year span. C# masks a long shift count to its low six
            // bits, so an out-of-range year would otherwise silently address another year's bit.
            if (jahr < FirstKontingentierungYear || jahr > LastKontingentierungYear)
            {
                throw new ArgumentOutOfRangeException("jahr", jahr, "Kontingentierung wird nur von " + FirstKontingentierungYear + " bis " + LastKontingentierungYear + " unterstützt.");
            }

            // Example: 2013 gives 1L << 3 = 8, and the year counts as set when bit 3 of
            // Kontingentierungen is on. 2073 uses 1L << 63, a negative mask, which the equality
            // test handles the same way.
            var b = 1L << (jahr - FirstKontingentierungYear);
            return (this.Kontingentierungen & b) == b;
        }

        /// <summary>
        /// Setzt das Kontigentierungs-Flag für das angegebene Jahr.
        /// </summary>
        /// <param name="jahr">Das Jahr (2010 - 2073).</param>
        /// <param name="kontingentierung">true kontigentieren sonst false.</param>
        public void SetKontingentierung(int jahr, bool kontingentierung)
        {
            if (jahr < FirstKontingentierungYear || jahr > LastKontingentierungYear)
            {
                throw new ArgumentOutOfRangeException("jahr", jahr, "Kontingentierung wird nur von " + FirstKontingentierungYear + " bis " + LastKontingentierungYear + " unterstützt.");
            }

            if (kontingentierung)
            {
                // Sets only that year's bit. Example: 2012 with Kontingentierungen 0 gives 4.
                this.Kontingentierungen = this.Kontingentierungen | (1L << (jahr - FirstKontingentierungYear));
            }
            else
            {
                // Clears the bit with the inverted mask. Example: clearing 2012 from 5 gives 1,
                // leaving 2010 set.
                this.Kontingentierungen = this.Kontingentierungen & ~(1L << (jahr - FirstKontingentierungYear));
            }
        }

        /// <summary>
        /// Kontigentiert das angegebene Jahr und alle Folgejahre.
        /// </summary>
        /// <param name="abJahr">Das Jahr (2010 - 2073).</param>
        /// <param name="kontingentierung">true kontigentieren sonst false.</param>
        public void SetKontigentierungAb(int abJahr, bool kontingentierung)
        {
            if (abJahr < FirstKontingentierungYear || abJahr > LastKontingentierungYear)
            {
                // Same range check as the single-year methods, reported under the parameter name
                // jahr.
                throw new ArgumentOutOfRangeException("jahr", abJahr, "Kontingentierung wird nur von " + FirstKontingentierungYear + " bis " + LastKontingentierungYear + " unterstützt.");
            }

            long n = 0;
            // Builds a mask from the start year's bit up to bit 63. Example: abJahr 2070 sets i
            // from 60 to 63, covering 2070 to 2073; earlier years keep their flags.
            for (int i = abJahr - FirstKontingentierungYear; i < 64; i++)
            {
                n |= (1L << i);
            }

            if (kontingentierung)
            {
                // Sets all bits of the mask in one property write, so a single change event covers
                // every affected year; the false branch clears them the same way.
                this.Kontingentierungen = this.Kontingentierungen | n;
            }
            else
            {
                this.Kontingentierungen = this.Kontingentierungen & ~n;
            }
        }

        /// <summary>
        /// Ermittelt das erste Kontingentierungsjahr.
        /// </summary>
        /// <returns>Jahr oder 0.</returns>
        public int GetFirstKontingentierungYear()
        {
            // 0 stands for no Kontingentierung at all, and is also the value returned when no bit
            // is found.
            if (this.Kontingentierungen == 0)
            {
                return 0;
            }

            // Scans from bit 0 upward, so the lowest set bit, the earliest year, wins. Example:
            // Kontingentierungen 12 has bits 2 and 3 set and returns 2012.
            for (var i = 0; i < 64; i++)
            {
                var b = 1L << i;
                if ((this.Kontingentierungen & b) == b)
                {
                    return i + FirstKontingentierungYear;
                }
            }

            return 0;
        }
        #endregion

        #region OSS-Niederlassungen

        /// <summary>
        /// Liest oder schreibt true, wenn die OSS-Niederlassungen von der DB geladen wurden, sonst false.
        /// </summary>
		public bool OSSNiederlWarenlLoaded { get; set; }

		private List<OssNiederlWarenl> ossNiederlWarenl;

		/// <summary>
		/// Gibt die OSS-Niederlassungen zurück.
		/// </summary>
		public List<OssNiederlWarenl> OSSNiederlWarenl
        {
            get
            {
                // Created on first access. OSSNiederlWarenlLoaded is an independent auto-property
                // that this getter does not consult.
                return this.ossNiederlWarenl ?? (this.ossNiederlWarenl = new List<OssNiederlWarenl>());
            }
        }
        #endregion

        private MandImport mandImport;

        private bool mandImportLoaded;

        private MandantElster mandantElster;

        private bool mandantElsterLoaded;

        private Fusion fusion;

        private bool fusionLoaded;

        /// <summary>
        /// Lesezugriff auf die MandImport-Eigenschaft.
        /// </summary>
        /// <remarks>
        /// Die Property kann nur von DataContainern zum Speichern und Laden
        /// genutzt werden.
        /// </remarks>
        public MandImport ImportInformation
        {
            get
            {
                return mandImport;
            }
            set
            {
                // Compares references and raises a notification, but does not set Changed.
                if (this.mandImport == value)
                {
                    return;
                }

                this.mandImport = value;
                this.OnPropertyChanged("ImportInformation");
            }
        }

        /// <summary>
        /// Schreibzugriff auf die mandImportLoaded-Eigenschaft.
        /// </summary>
        public bool ImportInformationLoaded
        {
            get
            {
                return mandImportLoaded;
            }
            internal set
            {
                // Only the assembly can set this flag; CreateImportInformation sets it to true.
                if (this.mandImportLoaded == value)
                {
                    return;
                }

                this.mandImportLoaded = value;
                this.OnPropertyChanged("ImportInformationLoaded");
            }

        }

        /// <summary>
        /// Lesezugriff auf die ELSTER-Eigenschaft.
        /// </summary>
        /// <remarks>
        /// Die Property kann nur von DataContainern zum Speichern und Laden
        /// genutzt werden.
        /// </remarks>
        public MandantElster MandantElster
        {
            get
            {
                return this.mandantElster;
            }
            internal set
            {
                // The internal setter keeps outside code from replacing the ELSTER data; like
                // ImportInformation, it notifies without setting Changed.
                if (this.mandantElster == value)
                {
                    return;
                }

                this.mandantElster = value;
                this.OnPropertyChanged("MandantElster");
            }
        }

        /// <summary>
        /// Schreibzugriff auf die mandantElsterLoaded-Eigenschaft.
        /// </summary>
        public bool MandantElsterLoaded
        {
            get
            {
                return this.mandantElsterLoaded;
            }
            internal set
            {
                if (this.mandantElsterLoaded == value)
                {
                    return;
                }

                this.mandantElsterLoaded = value;
                this.OnPropertyChanged("MandantElsterLoaded");
            }
        }


        /// <summary>
        /// Liest oder schreibt die Fusion.
        /// </summary>
        public Fusion Fusion
        {
            get
            {
                return this.fusion;
            }

            set
            {
                // Public setter that notifies on a new reference but leaves Changed untouched;
                // FusionLoaded can only be set within the assembly.
                if (this.fusion == value)
                {
                    return;
                }

                this.fusion = value;
                this.OnPropertyChanged("Fusion");
            }
        }

        /// <summary>
        /// Liest oder schreibt ob die Fusion geladen wurden.
        /// </summary>
        public bool FusionLoaded
        {
            get
            {
                return this.fusionLoaded;
            }

            internal set
            {
                if (this.fusionLoaded == value)
                {
                    return;
                }

                this.fusionLoaded = value;
                this.OnPropertyChanged("FusionLoaded");
            }
        }

		/// <summary>
		/// Gibt die SteuerID-Nummer zurück.
		/// </summary>
		/// <remarks>
		/// Die SteuerID-Nr wird von der NatuerlichePerson geholt.
		/// Es ist notwendig, dass die Person vorher eingelesen wird.
		/// </remarks>
		public string SteuerIDNr
        {
            get 
            {
				// The as operator yields null for a missing Person or one of another type, and the
				// property then returns null.
				NatuerlichePerson person = this.Person as NatuerlichePerson;
                if (person != null)
                {
                    return person.SteuerIDNr;
                }

                return null;
            }
        }

        public char? TypAbk
        {
            get
            {
                // Maps the three listed types to one letter each; any other Typ value yields null.
                switch (this.Typ)
                {
                    case MandantTyp.Person:
                        return 'P';

                    case MandantTyp.Unternehmen:
                        return 'U';

                    case MandantTyp.Einzelunternehmen:
                        return 'E';
                }

                return null;
            }
        }

        public string PersonFullName
        {
            // Null when no Person is set; otherwise whatever GetFullName returns.
            get { return this.Person?.GetFullName(); }
        }

        public Steuerpflicht GetSteuerpflicht(DateTime stichtag)
        {
            Steuerpflicht result = null;

            // Without a Person, or with its Steuerpflichten not loaded, the result is null rather
            // than an exception.
            if (this.Person != null && this.Person.SteuerpflichtenLoaded)
            {
                var spList = this.GetSteuerpflichten(stichtag.Date);

                // Betriebssteuer is preferred for every kind of Person. List.Find returns the
                // first match among the entries valid on the date.
                result = spList.Find(sp => sp.Steuerart == Steuerarten.Betriebssteuer);

                if (result == null)
                {
                    if (this.Person is NatuerlichePerson)
                    {
                        if (result == null)
                        {
                            // For a natural person the fallbacks are Umsatzsteuer, then
                            // Einkommensteuer.
                            result = spList.Find(sp => sp.Steuerart == Steuerarten.Umsatzsteuer);
                        }

                        if (result == null)
                        {
                            result = spList.Find(sp => sp.Steuerart == Steuerarten.Einkommensteuer);
                        }
                    }
                    else if (this.Person is JuristischePerson)
                    {
                        // For a juristic person the fallbacks are Koerperschaftsteuer, then
                        // Gewerbesteuer, then Umsatzsteuer. Any other Person type gets only the
                        // Betriebssteuer attempt.
                        result = spList.Find(sp => sp.Steuerart == Steuerarten.Koerperschaftsteuer);

                        if (result == null)
                        {
                            result = spList.Find(sp => sp.Steuerart == Steuerarten.Gewerbesteuer);
                        }

                        if (result == null)
                        {
                            result = spList.Find(sp => sp.Steuerart == Steuerarten.Umsatzsteuer);
                        }
                    }
                }
            }

            return result;
        }

        public List<Steuerpflicht> GetSteuerpflichten(DateTime stichtag)
        {
            var result = new List<Steuerpflicht>();

            if (this.Person != null && this.Person.SteuerpflichtenLoaded)
            {
                // Cuts the Stichtag to its date so that both bounds compare day against day.
                stichtag = stichtag.Date;

                foreach (StichtagZuordnung<Steuerpflicht> sp in this.Person.Steuerpflichten)
                {
                    // Skips deleted assignments and deleted Steuerpflichten.
                    if (sp.Geloescht || sp.Eigenschaft.Geloescht)
                    {
                        continue;
                    }

                    // Inclusive on both ends. Example: an entry valid from 01.01.2020 to
                    // 31.12.2020 is returned for 31.12.2020 at any time of day.
                    if (sp.GueltigAb.Date <= stichtag && sp.GueltigBis.Date >= stichtag)
                    {
                        result.Add(sp.Eigenschaft);
                    }
                }
            }

            return result;
        }

		/// <summary>
		/// Gibt die Steuer-Nr zurück.
		/// </summary>
		/// <returns>String.</returns>
		public string GetSteuerNr(DateTime stichtag)
		{
			// Uses the same preference order as GetSteuerpflicht, and returns null when no
			// Steuerpflicht applies on the date.
			var sp = this.GetSteuerpflicht(stichtag);
			if (sp != null)
			{
				return sp.StNr;
			}

			return null;
		}

		/// <summary>
		/// Legt die MandImport-Information fest.
		/// </summary>
		/// <remarks>
		/// Wird nur vom DataContainer zum Laden benötigt.
		/// </remarks>
		/// <param name="accessNr">Alte Access-Mandantennummer.</param>
		/// <param name="firmaId">Firma-Id.</param>
		public void CreateImportInformation(int accessNr, long firmaId)
		{
			if (this.ImportInformation != null)
			{
				// Refuses a second creation. Once set, the information can be changed only through
				// the ImportInformation setter.
				throw new InvalidOperationException("Es existiert bereits eine ImportInformation dazu.");
			}

			// Links the new record back to this Mandant and marks it as loaded, so
			// ImportInformationLoaded is true right after creation.
			this.ImportInformation = new MandImport { Mandant = this, OldNummer = accessNr, FirmaId = firmaId };
			this.ImportInformationLoaded = true;
		}

        public Boolean IsAusgeschieden
        {
            get
            {
                // DateTime.MinValue, the unset default, means not ausgeschieden. Otherwise the
                // Mandant counts as ausgeschieden from the day after DatumEnde: with DatumEnde
                // 31.03.2023 it is false on that day and true from 01.04.2023.
                if(this.DatumEnde > DateTime.MinValue)
                    return DateTime.Today > this.DatumEnde.Date;

                return false;
            }
        }
    }
}
