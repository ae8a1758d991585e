/*
 * Holds the stored fields of one invoice record and reports every real change to them. Each of the
 * six object references (Mandant, Person, Interessent, Personenkonto, Dokument, DokumentStorniert)
 * is kept as an object field plus a separate long id. The object setter and the id setter call
 * each other to keep each pair consistent: assigning an object copies its Id, and assigning a
 * differing id drops the held object. Every setter that actually changes a value sets Changed and
 * raises PropertyChanged, while the SetX methods fill a pair without touching Changed.
 * BaseObjectEquals compares two records field by field, with references compared by id.
 */
namespace Vallalia.Warenwirtschaft
{
	using System;
	using System.ComponentModel;
	using Vallalia.ComponentModel;


	/// <summary>
	/// Faktura Rechnung
	/// </summary>
	[Serializable]
	[DisplayName("Rechnung")]
	public class FakturaRechnungsBase : BaseObject
	{
		/// <summary>
		/// Referenced objects. Each has a matching long id field further down. The id property
		/// reads from the object whenever one is held, so the id field alone only decides the id
		/// while the object field is null.
		/// </summary>
		private DrariRia.Mandant _mandant;
		private DrariRia.Person _person;
		private DrariRia.FakturaInteressent _interessent;
		private Vallalia.Rechnungswesen.Personenkonto _personenkonto;
		/// <summary>
		/// Plain values. Each property setter ignores an assignment equal to the current value, so
		/// neither Changed nor PropertyChanged fires for it.
		/// </summary>
		private int _vorlaeufigenummer;
		private int _nummer;
		/// <summary>
		/// DateTime fields start at default(DateTime), i.e. DateTime.MinValue, until a value is
		/// assigned; nothing here distinguishes an unset date from that value.
		/// </summary>
		private DateTime _datum;
		private DateTime _faelligkeitsdatum;
		private Boolean _endgueltig;
		private string _textVorRechnungsblock;
		private string _textNachRechnungsblock;
		private Vallalia.Kanzlei.DokBase _dokument;
		private Vallalia.Kanzlei.DokBase _dokumentStorniert;
		private Boolean _storniert;
		private DateTime _exportiertAm;
		private DateTime _storniertExportiertAm;
		private DateTime _uebergabeFibuAm;
		private DateTime _storniertUebergabeFibuAm;
		private DateTime _leistungsdatumVon;
		private DateTime _leistungsdatumBis;
		private Boolean _gutschrift;
		private Int16 _grundDreizehnB;
		private Decimal _rechnungsbetrag;

		/// <summary>
		/// Leaves every field at its default: references and texts null, ids and numbers 0, flags
		/// false.
		/// </summary>
		public FakturaRechnungsBase()
		{ }

		#region Attributes

		/// <summary>
		/// Mandant is the only reference on this class marked RequiredAttribute(true); the others
		/// may be null, which leaves their id at 0.
		/// </summary>
		[RequiredAttribute(true)]
		[OnReferredDeleted(DeleteReferrerAction.Cascade)]
		[System.ComponentModel.DefaultValue(null)]
		public virtual DrariRia.Mandant Mandant
		{
            get { return _mandant; }
            set
            {
                // Only a change of reference is handled; reassigning the same object raises
                // nothing and leaves Changed as it was.
                if (_mandant != value)
                {
                    // The object is stored before MandantId is assigned. The MandantId setter
                    // drops a held object whose Id differs from the new id, so with the old object
                    // still in place the new assignment would be cleared again.
                    _mandant = value; Changed = true;
                    // Null writes 0, so 0 doubles as the id of no Mandant. Example: assigning a
                    // Mandant with Id 7 stores it, then MandantId = 7 updates _mandantId and
                    // raises MandantId. Because the held object's Id is 7, the clearing branch in
                    // MandantId is skipped.
                    MandantId= value != null ? value.Id : 0;
                    // Raised after the id notification, so handlers of Mandant already see the
                    // matching MandantId.
                    OnPropertyChanged(new PropertyChangedEventArgs("Mandant"));
                }
            }
        }

		/// <summary>
		/// Person, Interessent and Personenkonto follow the same object-then-id pattern as Mandant.
		/// </summary>
		[OnReferredDeleted(DeleteReferrerAction.SetNull)]
		[System.ComponentModel.DefaultValue(null)]
		public virtual DrariRia.Person Person
		{
            get { return _person; }
            set
            {
                if (_person != value)
                {
                    _person = value; Changed = true;
                    PersonId= value != null ? value.Id : 0;
                    OnPropertyChanged(new PropertyChangedEventArgs("Person"));
                }
            }
        }

		[OnReferredDeleted(DeleteReferrerAction.SetNull)]
		[System.ComponentModel.DefaultValue(null)]
		public virtual DrariRia.FakturaInteressent Interessent
		{
            get { return _interessent; }
            set
            {
                if (_interessent != value)
                {
                    _interessent = value; Changed = true;
                    InteressentId= value != null ? value.Id : 0;
                    OnPropertyChanged(new PropertyChangedEventArgs("Interessent"));
                }
            }
        }

		[OnReferredDeleted(DeleteReferrerAction.SetNull)]
		[System.ComponentModel.DefaultValue(null)]
		public virtual Vallalia.Rechnungswesen.Personenkonto Personenkonto
		{
            get { return _personenkonto; }
            set
            {
                if (_personenkonto != value)
                {
                    _personenkonto = value; Changed = true;
                    PersonenkontoId= value != null ? value.Id : 0;
                    OnPropertyChanged(new PropertyChangedEventArgs("Personenkonto"));
                }
            }
        }

		/// <summary>
		/// Vorlaeufigenummer and Nummer are stored as separate plain integers; no code here derives
		/// one from the other or checks their range.
		/// </summary>
		[DisplayFormat("0.")]
		public virtual Int32 Vorlaeufigenummer
		{
            get { return _vorlaeufigenummer; }
            set
            {
                if (_vorlaeufigenummer != value)
                {
                    _vorlaeufigenummer = value; Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Vorlaeufigenummer"));
                }
            }
        }

		[DisplayFormat("0.")]
		public virtual Int32 Nummer
		{
            get { return _nummer; }
            set
            {
                if (_nummer != value)
                {
                    _nummer = value; Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Nummer"));
                }
            }
        }

		/// <summary>
		/// The display format shows day, month and four-digit year separated by dots. The stored
		/// DateTime still keeps its time of day, and BaseObjectEquals compares the full value, not
		/// just the displayed date.
		/// </summary>
		[TypeConverter(typeof(DateConverter))]
		[DisplayFormat("dd.MM.yyyy")]
		public virtual DateTime Datum
		{
            get { return _datum; }
            set
            {
                if (_datum != value)
                {
                    _datum = value; Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Datum"));
                }
            }
        }

		[TypeConverter(typeof(DateConverter))]
		[DisplayFormat("dd.MM.yyyy")]
		public virtual DateTime Faelligkeitsdatum
		{
            get { return _faelligkeitsdatum; }
            set
            {
                if (_faelligkeitsdatum != value)
                {
                    _faelligkeitsdatum = value; Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Faelligkeitsdatum"));
                }
            }
        }

		/// <summary>
		/// Endgueltig, Storniert and Gutschrift are independent flags; the setters place no
		/// constraint between them, so for example Storniert can be true while Endgueltig is false.
		/// </summary>
		[TypeConverter(typeof(JaNeinConverter))]
		public virtual Boolean Endgueltig
		{
            get { return _endgueltig; }
            set
            {
                if (_endgueltig != value)
                {
                    _endgueltig = value; Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Endgueltig"));
                }
            }
        }

		/// <summary>
		/// Strings compare with !=, which compares by value, so assigning an equal string raises
		/// nothing; null and empty string count as different.
		/// </summary>
		public virtual string TextVorRechnungsblock
		{
            get { return _textVorRechnungsblock; }
            set
            {
                if (_textVorRechnungsblock != value)
                {
                    _textVorRechnungsblock = value; Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("TextVorRechnungsblock"));
                }
            }
        }

		public virtual string TextNachRechnungsblock
		{
            get { return _textNachRechnungsblock; }
            set
            {
                if (_textNachRechnungsblock != value)
                {
                    _textNachRechnungsblock = value; Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("TextNachRechnungsblock"));
                }
            }
        }

		/// <summary>
		/// Dokument and DokumentStorniert are two independent references of the same type, each
		/// with its own id and Loaded flag. Unlike the other references here, they also carry
		/// OnReferrerDeleted Cascade.
		/// </summary>
		[FullDisplayName("Faktura Rechnung")]
		[OnReferredDeleted(DeleteReferrerAction.SetNull)]
		[OnReferrerDeleted(DeleteReferredAction.Cascade)]
		[System.ComponentModel.DefaultValue(null)]
		public virtual Vallalia.Kanzlei.DokBase Dokument
		{
            get { return _dokument; }
            set
            {
                if (_dokument != value)
                {
                    _dokument = value; Changed = true;
                    DokumentId= value != null ? value.Id : 0;
                    OnPropertyChanged(new PropertyChangedEventArgs("Dokument"));
                }
            }
        }

		/// <summary>
		/// Kept separate from Dokument, so setting or clearing one document never changes the other
		/// or its id.
		/// </summary>
		[FullDisplayName("Faktura stornierte Rechnung")]
		[OnReferredDeleted(DeleteReferrerAction.SetNull)]
		[OnReferrerDeleted(DeleteReferredAction.Cascade)]
		[System.ComponentModel.DefaultValue(null)]
		public virtual Vallalia.Kanzlei.DokBase DokumentStorniert
		{
            get { return _dokumentStorniert; }
            set
            {
                if (_dokumentStorniert != value)
                {
                    _dokumentStorniert = value; Changed = true;
                    DokumentStorniertId= value != null ? value.Id : 0;
                    OnPropertyChanged(new PropertyChangedEventArgs("DokumentStorniert"));
                }
            }
        }

		[TypeConverter(typeof(JaNeinConverter))]
		public virtual Boolean Storniert
		{
            get { return _storniert; }
            set
            {
                if (_storniert != value)
                {
                    _storniert = value; Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Storniert"));
                }
            }
        }

		/// <summary>
		/// The four export and handover timestamps have no DateConverter or DisplayFormat
		/// attribute, unlike Datum; while unset they hold DateTime.MinValue.
		/// </summary>
		public virtual DateTime ExportiertAm
		{
            get { return _exportiertAm; }
            set
            {
                if (_exportiertAm != value)
                {
                    _exportiertAm = value; Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("ExportiertAm"));
                }
            }
        }

		public virtual DateTime StorniertExportiertAm
		{
            get { return _storniertExportiertAm; }
            set
            {
                if (_storniertExportiertAm != value)
                {
                    _storniertExportiertAm = value; Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("StorniertExportiertAm"));
                }
            }
        }

		public virtual DateTime UebergabeFibuAm
		{
            get { return _uebergabeFibuAm; }
            set
            {
                if (_uebergabeFibuAm != value)
                {
                    _uebergabeFibuAm = value; Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("UebergabeFibuAm"));
                }
            }
        }

		public virtual DateTime StorniertUebergabeFibuAm
		{
            get { return _storniertUebergabeFibuAm; }
            set
            {
                if (_storniertUebergabeFibuAm != value)
                {
                    _storniertUebergabeFibuAm = value; Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("StorniertUebergabeFibuAm"));
                }
            }
        }

		/// <summary>
		/// LeistungsdatumVon and LeistungsdatumBis are stored independently; nothing here keeps Von
		/// at or before Bis.
		/// </summary>
		[TypeConverter(typeof(DateConverter))]
		[DisplayFormat("dd.MM.yyyy")]
		public virtual DateTime LeistungsdatumVon
		{
            get { return _leistungsdatumVon; }
            set
            {
                if (_leistungsdatumVon != value)
                {
                    _leistungsdatumVon = value; Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("LeistungsdatumVon"));
                }
            }
        }

		[TypeConverter(typeof(DateConverter))]
		[DisplayFormat("dd.MM.yyyy")]
		public virtual DateTime LeistungsdatumBis
		{
            get { return _leistungsdatumBis; }
            set
            {
                if (_leistungsdatumBis != value)
                {
                    _leistungsdatumBis = value; Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("LeistungsdatumBis"));
                }
            }
        }

		[TypeConverter(typeof(JaNeinConverter))]
		public virtual Boolean Gutschrift
		{
            get { return _gutschrift; }
            set
            {
                if (_gutschrift != value)
                {
                    _gutschrift = value; Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Gutschrift"));
                }
            }
        }

		/// <summary>
		/// An Int16, so a caller holding a wider integer must narrow it to -32768..32767 before
		/// assignment.
		/// </summary>
		[DisplayFormat("0.")]
		public virtual Int16 GrundDreizehnB
		{
            get { return _grundDreizehnB; }
            set
            {
                if (_grundDreizehnB != value)
                {
                    _grundDreizehnB = value; Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("GrundDreizehnB"));
                }
            }
        }

		/// <summary>
		/// A plain decimal that the setter accepts as given, including zero and negative values; no
		/// other field here feeds into it.
		/// </summary>
		[DisplayFormat("0.")]
		public virtual Decimal Rechnungsbetrag
		{
            get { return _rechnungsbetrag; }
            set
            {
                if (_rechnungsbetrag != value)
                {
                    _rechnungsbetrag = value; Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Rechnungsbetrag"));
                }
            }
        }


		/// <summary>
		/// Loaded flags are plain stored booleans. Within this class they are written by their own
		/// setter and reset to false only when the id setter drops a held object. They take no part
		/// in BaseObjectEquals.
		/// </summary>
		private bool _mandantLoaded;
		[System.ComponentModel.Browsable(false)]
		public bool MandantLoaded
		{
			get { return _mandantLoaded;  }
			set { _mandantLoaded = value; }
		}

		/// <summary>
		/// Backing id used while no Mandant object is held.
		/// </summary>
		private long _mandantId;
		public virtual long MandantId
		{
			// When an object is held, its current Id wins over the stored field, so a later change
			// of that object's Id is still reported here.
			get { return (this.Mandant == null) ? _mandantId : this.Mandant.Id; }

			set
			{
				// An equal id is ignored, so nothing fires and Changed stays as it was.
				if (_mandantId != value)
				{
					_mandantId = value;
					OnPropertyChanged("MandantId");
					this.Changed = true;

					// A held Mandant whose Id differs from the new id is dropped. Setting Mandant
					// = null runs the Mandant setter, which writes MandantId = 0 and overwrites
					// _mandantId, so the next lines restore the wanted id and raise MandantId
					// again. Example: holding Id 7 and assigning 9 raises MandantId with 9, 0, 9
					// and ends with Mandant null, _mandantId 9, MandantLoaded false.
					if (_mandant != null && _mandant.Id != value)
					{
						Mandant = null;
						_mandantLoaded = false;
						_mandantId = value;
						OnPropertyChanged("MandantId");
					}
				}
			}
		}

		/// <summary>
		/// Fills the pair directly without the setters: Changed is not set, no MandantId
		/// notification is raised, MandantLoaded is left alone and the id check is skipped.
		/// raisePropertyChanged only controls the Mandant notification; null stores id 0.
		/// </summary>
		protected internal void SetMandant(DrariRia.Mandant value, bool raisePropertyChanged)
		{
			_mandant = value;
			if (value == null) _mandantId = 0; else _mandantId = value.Id;
			if (raisePropertyChanged) OnPropertyChanged("Mandant");
		}

		private bool _personLoaded;
		[System.ComponentModel.Browsable(false)]
		public bool PersonLoaded
		{
			get { return _personLoaded;  }
			set { _personLoaded = value; }
		}

		/// <summary>
		/// PersonId repeats the MandantId logic for Person, including the restore of the id after
		/// Person = null has written 0.
		/// </summary>
		private long _personId;
		public virtual long PersonId
		{
			get { return (this.Person == null) ? _personId : this.Person.Id; }

			set
			{
				if (_personId != value)
				{
					_personId = value;
					OnPropertyChanged("PersonId");
					this.Changed = true;

					if (_person != null && _person.Id != value)
					{
						Person = null;
						_personLoaded = false;
						_personId = value;
						OnPropertyChanged("PersonId");
					}
				}
			}
		}

		/// <summary>
		/// Same direct fill as SetMandant: no Changed, no PersonId notification, PersonLoaded
		/// untouched.
		/// </summary>
		protected internal void SetPerson(DrariRia.Person value, bool raisePropertyChanged)
		{
			_person = value;
			if (value == null) _personId = 0; else _personId = value.Id;
			if (raisePropertyChanged) OnPropertyChanged("Person");
		}

		private bool _interessentLoaded;
		[System.ComponentModel.Browsable(false)]
		public bool InteressentLoaded
		{
			get { return _interessentLoaded;  }
			set { _interessentLoaded = value; }
		}

		private long _interessentId;
		/// <summary>
		/// Same sync as MandantId; a differing id drops the held Interessent and clears
		/// InteressentLoaded.
		/// </summary>
		public virtual long InteressentId
		{
			get { return (this.Interessent == null) ? _interessentId : this.Interessent.Id; }

			set
			{
				if (_interessentId != value)
				{
					_interessentId = value;
					OnPropertyChanged("InteressentId");
					this.Changed = true;

					if (_interessent != null && _interessent.Id != value)
					{
						Interessent = null;
						_interessentLoaded = false;
						_interessentId = value;
						OnPropertyChanged("InteressentId");
					}
				}
			}
		}

		protected internal void SetInteressent(DrariRia.FakturaInteressent value, bool raisePropertyChanged)
		{
			_interessent = value;
			if (value == null) _interessentId = 0; else _interessentId = value.Id;
			if (raisePropertyChanged) OnPropertyChanged("Interessent");
		}

		private bool _personenkontoLoaded;
		[System.ComponentModel.Browsable(false)]
		public bool PersonenkontoLoaded
		{
			get { return _personenkontoLoaded;  }
			set { _personenkontoLoaded = value; }
		}

		private long _personenkontoId;
		/// <summary>
		/// Same sync as MandantId, for Personenkonto.
		/// </summary>
		public virtual long PersonenkontoId
		{
			get { return (this.Personenkonto == null) ? _personenkontoId : this.Personenkonto.Id; }

			set
			{
				if (_personenkontoId != value)
				{
					_personenkontoId = value;
					OnPropertyChanged("PersonenkontoId");
					this.Changed = true;

					if (_personenkonto != null && _personenkonto.Id != value)
					{
						Personenkonto = null;
						_personenkontoLoaded = false;
						_personenkontoId = value;
						OnPropertyChanged("PersonenkontoId");
					}
				}
			}
		}

		protected internal void SetPersonenkonto(Vallalia.Rechnungswesen.Personenkonto value, bool raisePropertyChanged)
		{
			_personenkonto = value;
			if (value == null) _personenkontoId = 0; else _personenkontoId = value.Id;
			if (raisePropertyChanged) OnPropertyChanged("Personenkonto");
		}

		private bool _dokumentLoaded;
		[System.ComponentModel.Browsable(false)]
		public bool DokumentLoaded
		{
			get { return _dokumentLoaded;  }
			set { _dokumentLoaded = value; }
		}

		private long _dokumentId;
		/// <summary>
		/// DokumentId and DokumentStorniertId are synced separately, so a new id for one leaves the
		/// other document and its Loaded flag untouched.
		/// </summary>
		public virtual long DokumentId
		{
			get { return (this.Dokument == null) ? _dokumentId : this.Dokument.Id; }

			set
			{
				if (_dokumentId != value)
				{
					_dokumentId = value;
					OnPropertyChanged("DokumentId");
					this.Changed = true;

					if (_dokument != null && _dokument.Id != value)
					{
						Dokument = null;
						_dokumentLoaded = false;
						_dokumentId = value;
						OnPropertyChanged("DokumentId");
					}
				}
			}
		}

		/// <summary>
		/// Direct fill without Changed; only the Dokument notification is optional, and null stores
		/// id 0.
		/// </summary>
		protected internal void SetDokument(Vallalia.Kanzlei.DokBase value, bool raisePropertyChanged)
		{
			_dokument = value;
			if (value == null) _dokumentId = 0; else _dokumentId = value.Id;
			if (raisePropertyChanged) OnPropertyChanged("Dokument");
		}

		private bool _dokumentStorniertLoaded;
		[System.ComponentModel.Browsable(false)]
		public bool DokumentStorniertLoaded
		{
			get { return _dokumentStorniertLoaded;  }
			set { _dokumentStorniertLoaded = value; }
		}

		private long _dokumentStorniertId;
		/// <summary>
		/// Same sync as MandantId; the held DokumentStorniert is dropped and the id restored when a
		/// different id is assigned.
		/// </summary>
		public virtual long DokumentStorniertId
		{
			get { return (this.DokumentStorniert == null) ? _dokumentStorniertId : this.DokumentStorniert.Id; }

			set
			{
				if (_dokumentStorniertId != value)
				{
					_dokumentStorniertId = value;
					OnPropertyChanged("DokumentStorniertId");
					this.Changed = true;

					if (_dokumentStorniert != null && _dokumentStorniert.Id != value)
					{
						DokumentStorniert = null;
						_dokumentStorniertLoaded = false;
						_dokumentStorniertId = value;
						OnPropertyChanged("DokumentStorniertId");
					}
				}
			}
		}

		protected internal void SetDokumentStorniert(Vallalia.Kanzlei.DokBase value, bool raisePropertyChanged)
		{
			_dokumentStorniert = value;
			if (value == null) _dokumentStorniertId = 0; else _dokumentStorniertId = value.Id;
			if (raisePropertyChanged) OnPropertyChanged("DokumentStorniert");
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Compares with every property included, passing true for treatNullAndEmptyArrayAsEqual
		/// and no ignore predicate.
		/// </summary>
		public static bool BaseObjectEquals(FakturaRechnungsBase x, FakturaRechnungsBase y)
		{
			return BaseObjectEquals(x, y, true, null);
		}

		/// <summary>
		/// Returns true only when every compared property matches. ignoreProperty receives a
		/// property name, and when it returns true that property is skipped. Example: a predicate
		/// true only for "Nummer" lets two records that differ only in Nummer compare equal.
		/// </summary>
		public static bool BaseObjectEquals(FakturaRechnungsBase x, FakturaRechnungsBase y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
		{
			// The same instance, including both arguments null, is equal without looking at
			// fields.
			if (object.ReferenceEquals(x, y))
			{
				return true;
			}
			// Exactly one null argument makes the result unequal.
			if (x == null || y == null)
			{
				return false;
			}
					// References are compared through their id properties, which return the held
					// object's Id when present. So a record holding an object and one holding only
					// the same id compare equal.
					if ((ignoreProperty != null && ignoreProperty("MandantId")) || x.MandantId == y.MandantId)
					{
					if ((ignoreProperty != null && ignoreProperty("PersonId")) || x.PersonId == y.PersonId)
					{
					if ((ignoreProperty != null && ignoreProperty("InteressentId")) || x.InteressentId == y.InteressentId)
					{
					if ((ignoreProperty != null && ignoreProperty("PersonenkontoId")) || x.PersonenkontoId == y.PersonenkontoId)
					{
					if ((ignoreProperty != null && ignoreProperty("Vorlaeufigenummer")) || x.Vorlaeufigenummer == y.Vorlaeufigenummer)
					{
					if ((ignoreProperty != null && ignoreProperty("Nummer")) || x.Nummer == y.Nummer)
					{
					if ((ignoreProperty != null && ignoreProperty("Datum")) || x.Datum == y.Datum)
					{
					if ((ignoreProperty != null && ignoreProperty("Faelligkeitsdatum")) || x.Faelligkeitsdatum == y.Faelligkeitsdatum)
					{
					if ((ignoreProperty != null && ignoreProperty("Endgueltig")) || x.Endgueltig == y.Endgueltig)
					{
					// Strings compare by value with ==; null and empty text differ.
					if ((ignoreProperty != null && ignoreProperty("TextVorRechnungsblock")) || x.TextVorRechnungsblock == y.TextVorRechnungsblock)
					{
					if ((ignoreProperty != null && ignoreProperty("TextNachRechnungsblock")) || x.TextNachRechnungsblock == y.TextNachRechnungsblock)
					{
					if ((ignoreProperty != null && ignoreProperty("DokumentId")) || x.DokumentId == y.DokumentId)
					{
					if ((ignoreProperty != null && ignoreProperty("DokumentStorniertId")) || x.DokumentStorniertId == y.DokumentStorniertId)
					{
					if ((ignoreProperty != null && ignoreProperty("Storniert")) || x.Storniert == y.Storniert)
					{
					// DateTime == compares ticks only, so timestamps that differ only in
					// DateTimeKind still count as equal.
					if ((ignoreProperty != null && ignoreProperty("ExportiertAm")) || x.ExportiertAm == y.ExportiertAm)
					{
					if ((ignoreProperty != null && ignoreProperty("StorniertExportiertAm")) || x.StorniertExportiertAm == y.StorniertExportiertAm)
					{
					if ((ignoreProperty != null && ignoreProperty("UebergabeFibuAm")) || x.UebergabeFibuAm == y.UebergabeFibuAm)
					{
					if ((ignoreProperty != null && ignoreProperty("StorniertUebergabeFibuAm")) || x.StorniertUebergabeFibuAm == y.StorniertUebergabeFibuAm)
					{
					if ((ignoreProperty != null && ignoreProperty("LeistungsdatumVon")) || x.LeistungsdatumVon == y.LeistungsdatumVon)
					{
					if ((ignoreProperty != null && ignoreProperty("LeistungsdatumBis")) || x.LeistungsdatumBis == y.LeistungsdatumBis)
					{
					if ((ignoreProperty != null && ignoreProperty("Gutschrift")) || x.Gutschrift == y.Gutschrift)
					{
					if ((ignoreProperty != null && ignoreProperty("GrundDreizehnB")) || x.GrundDreizehnB == y.GrundDreizehnB)
					{
					// Decimal == compares numeric value, so 10.0m and 10.00m are equal.
					if ((ignoreProperty != null && ignoreProperty("Rechnungsbetrag")) || x.Rechnungsbetrag == y.Rechnungsbetrag)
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
			// Reached as soon as any non-ignored property differs.
			return false;
		}

		#endregion
		}
		}
