/*
 * Holds the settings of one printed column inside a print template: its label, header text, width,
 * wrapping, alignment, borders, summing, position, padding, period offset, and a link to its
 * owning DmDruckVorlage. Every setter works the same way: only when the value really differs does
 * it store it, set the inherited Changed flag and raise PropertyChanged with the property's name.
 * The template link is kept twice, as the object in _vorlage and as the key in _vorlageId, and the
 * Vorlage setter, the VorlageId setter and SetVorlage keep the two in step. BaseObjectEquals
 * compares two columns property by property and can skip properties named by a predicate.
 */
using System;
using System.ComponentModel;
using Vallalia.ComponentModel;
using System.Drawing.Design;
using Vallalia;

namespace Vallalia.Kanzlei
{
	/// <summary>
	/// Innerhalb eines Druckbereichs darstellende Spalte.
	/// </summary>
	[Serializable]
	public class DmDruckSpalte : BaseObject
	{ 
		/// Felder
		private string _bezeichnung;
		private string _titel;
		private short _breite;
		private bool _wordWrap;
		/// <summary>
		/// Backs Zentrierung, which is shown as Textausrichtung, and can hold any
		/// TableTextAlignment value, not only centring.
		/// </summary>
		private TableTextAlignment _zentrierung;
		private bool _gridline;
		private bool _summe;
		private short _position;
		private string _anlagSpalte;
		private bool _boldheader;
		private bool _wiederholen;
		private short _paddingValue;
		/// <summary>
		/// Free text with no validation here; any string, including null, is stored as given.
		/// </summary>
		private string _paddingDirection;
		/// <summary>
		/// Offset in fiscal years from the one being viewed, where 0 is the current year; being a
		/// short with no check, negative values are stored too.
		/// </summary>
		private short _zeitraumNummer;
		private bool _bisStichtag;
		/// <summary>
		/// Owning template object; may be null while only the key in _vorlageId is known.
		/// </summary>
		private DmDruckVorlage _vorlage;
		private bool _wordWrapHeader;
		private TableTextAlignment _ausrichtungHeader;
		/// <summary>
		/// Stays Guid.Empty until assigned, because the constructor generates no value.
		/// </summary>
		private Guid _spalteGuid;

		// Data fields for synchronized one-to-n relations
		private bool _vorlageLoaded;
		/// <summary>
		/// Key of the owning template; it is kept even when _vorlage is null, so the link survives
		/// without a loaded object.
		/// </summary>
		private long _vorlageId;

		// Default constructor
		public DmDruckSpalte() : base()
		{
		}

		/// <summary>
		/// Bezeichnung der Spalte
		/// </summary>		
		public virtual string Bezeichnung
		{
			get
			{
				return _bezeichnung;
			}
			set
			{
				// String != compares by value, so assigning equal text again raises no event and
				// leaves Changed as it was.
				if (_bezeichnung != value)
				{
					_bezeichnung = value;
					Changed = true;
					this.OnPropertyChanged(new PropertyChangedEventArgs("Bezeichnung"));
				}
			}
		}

		/// <summary>
		/// Überschrift.
		/// </summary>	
		[Category("Allgemein")]
		[DisplayName("Überschrift")]
		[Description("Überschrift der Spalte (Optional)")]
		public virtual string Titel
		{
			get
			{
				return _titel;
			}
			set
			{
				if (_titel != value)
				{
					_titel = value;
					Changed = true;
					this.OnPropertyChanged(new PropertyChangedEventArgs("Titel"));
				}
			}
		}
		
		/// <summary>
		/// Spaltenbreite
		/// </summary>	
		[Category("Formatierung")]
		[DisplayName("Spaltenbreite")]
		[Description("Breite der Spalte")]
		[DisplayFormatAttribute("0.")]
		public virtual short Breite
		{
			// No range check: zero or negative widths are stored unchanged.
			get { return _breite; }
			set
			{
				if (_breite != value)
				{
					_breite = value;
					Changed = true;
					this.OnPropertyChanged(new PropertyChangedEventArgs("Breite"));
				}
			}
		}

		/// <summary>
		/// Textumbruch.
		/// </summary>	
		[Category("Formatierung")]
		[DisplayName("Textumbruch")]
		[Description("Textumbruch innerhalb der Zelle (true) oder Text abschneiden (false)")]
		[TypeConverter(typeof(JaNeinConverter))]
		public virtual bool WordWrap
		{
			get
			{
				return _wordWrap;
			}
			set
			{
				if (_wordWrap != value)
				{
					_wordWrap = value;
					Changed = true;
					this.OnPropertyChanged(new PropertyChangedEventArgs("WordWrap"));
				}
			}
		}
		
		/// <summary>
		/// Textausrichtung
		/// </summary>	
		[Category("Formatierung")]
		[DisplayName("Textausrichtung")]
		[Description("Position des Textes innerhalb der Zelle")]
		public virtual TableTextAlignment Zentrierung
		{
			get
			{
				return _zentrierung;
			}
			set
			{
				if (_zentrierung != value)
				{
					_zentrierung = value;
					Changed = true;
					this.OnPropertyChanged(new PropertyChangedEventArgs("Zentrierung"));
				}
			}
		}

		/// <summary>
		/// Einblendung des Rahmens unterhalb
		/// </summary>	
		[Category("Formatierung")]
		[DisplayName("Zellenrahmen")]
		[Description("Anzeige des Zellenrahmens unten")]
		[TypeConverter(typeof(JaNeinConverter))]
		public virtual bool Gridline
		{
			get
			{
				return _gridline;
			}
			set
			{
				if (_gridline != value)
				{
					_gridline = value;
					Changed = true;
					this.OnPropertyChanged(new PropertyChangedEventArgs("Gridline"));
				}
			}
		}
		
		/// <summary>
		/// Einblendung der Summen
		/// </summary>	
		[Category("Berechnung")]
		[DisplayName("Summe")]
		[Description("Gibt an ob diese Spalte summiert werden soll")]
		[TypeConverter(typeof(JaNeinConverter))]
		public virtual bool Summe
		{
			get
			{
				return _summe;
			}
			set
			{
				if (_summe != value)
				{
					_summe = value;
					Changed = true;
					this.OnPropertyChanged(new PropertyChangedEventArgs("Summe"));
				}
			}
		}
		
		/// <summary>
		/// Position
		/// </summary>	
		[Category("Allgemein")]
		[DisplayName("Position")]
		[Description("Position der Spalte innerhalb des Dokuments")]
		[DisplayFormatAttribute("0.")]
		public virtual short Position
		{ 
			// Nothing here checks that positions are unique among the columns of one template.
			get { return _position; }
			set
			{
				if (_position != value)
				{
					_position = value;
					Changed = true; 
					this.OnPropertyChanged(new PropertyChangedEventArgs("Position"));
				}
			}
		}
		
				/// <summary>
				/// AnlageSpaltenKennung
				/// </summary>	
				[Category("Allgemein")]
				[DisplayName("AnlagSpalteKennung")]
				[Description("AnlagSpaltenKennung zur Identifizierung des Spaltentyps")]
				public virtual string AnlagSpalte
				{
					get
					{
						return _anlagSpalte;
					}
					set
					{
						if (_anlagSpalte != value)
						{
							_anlagSpalte = value;
							Changed = true;
							this.OnPropertyChanged(new PropertyChangedEventArgs("AnlagSpalte"));
						}
					}
				}
		
				/// <summary>
				/// Überschrift fett
				/// </summary>	
				[Category("Formatierung (Header)")]
				[DisplayName("Fett")]
				[Description("Überschrift fett")]
				[TypeConverter(typeof(JaNeinConverter))]
				public virtual bool Boldheader
				{
					get
					{
						return _boldheader;
					}
					set
					{
						if (_boldheader != value)
						{
							_boldheader = value;
							Changed = true;
							this.OnPropertyChanged(new PropertyChangedEventArgs("Boldheader"));
						}
					}
				}
		
				/// <summary>
				/// Wiederholung bei Datensätze über eine Seite
				/// </summary>	
				[Category("Formatierung")]
				[TypeConverter(typeof(JaNeinConverter))]
				public virtual bool Wiederholen
				{
					get
					{
						return _wiederholen;
					}
					set
					{
						if (_wiederholen != value)
						{
							_wiederholen = value;
							Changed = true;
							this.OnPropertyChanged(new PropertyChangedEventArgs("Wiederholen"));
						}
					}
				}
		
		/// <summary>
		/// Einrückung
		/// </summary>	
		[Category("Formatierung")]
		[DisplayFormatAttribute("0.")]
		public virtual short PaddingValue
		{
			get { return _paddingValue; }
			set
			{
				if (_paddingValue != value)
				{
					_paddingValue = value;
					Changed = true;
					this.OnPropertyChanged(new PropertyChangedEventArgs("PaddingValue"));
				}
			}
		}


		/// <summary>
		/// Einrückung
		/// </summary>	
		[Category("Formatierung")]
		public virtual string PaddingDirection
		{
			// No check against a fixed set of directions; the text is kept exactly as given.
			get { return _paddingDirection; }
			set
			{
				if (_paddingDirection != value)
				{
					_paddingDirection = value;
					Changed = true;
					this.OnPropertyChanged(new PropertyChangedEventArgs("PaddingDirection"));
				}
			}
		}
		
				/// <summary>
				/// ZeitraumNummer
				/// </summary>	
				[Category("Berechnung")]
				[DisplayName("Zeitraum")]
				[Description("Gibt an, das wievielte Wirtschaftsjahr, nach dem Aktuellen, betrachtet werden soll. (0 stellt das aktuell betrachtete WJ dar)")]
				[DisplayFormatAttribute("0.")]
				public virtual short ZeitraumNummer
				{
					// Returned as stored; how the offset maps to a fiscal year is decided by
					// whoever reads it.
					get
					{
						return _zeitraumNummer;
					}
					set
					{
						if (_zeitraumNummer != value)
						{
							_zeitraumNummer = value;
							Changed = true;
							this.OnPropertyChanged(new PropertyChangedEventArgs("ZeitraumNummer"));
						}
					}
				}
		
				/// <summary>
				/// BisStichtag
				/// </summary>	
				[Category("Berechnung")]
				[DisplayName("Bis Stichtag")]
				[Description("Bis Stichtag berechnen")]
				[TypeConverter(typeof(JaNeinConverter))]
				public virtual bool BisStichtag
				{
					get
					{
						return _bisStichtag;
					}
					set
					{
						if (_bisStichtag != value)
						{
							_bisStichtag = value;
							Changed = true;
							this.OnPropertyChanged(new PropertyChangedEventArgs("BisStichtag"));
						}
					}
				}
		
		/// <summary>
		/// Referenz auf das ""Dokument"".
		/// </summary>
		[Required(true)]
		[DefaultValue((string)(null))]
		public virtual DmDruckVorlage Vorlage
		{
			get { return _vorlage; }
			set
			{
				// The object casts force a reference comparison, so assigning a different instance
				// counts as a change even if it carries the same Id.
				if ((object)_vorlage != value)
				{
					_vorlage = value;
					Changed = true;
					// _vorlage must already hold the new template before this runs. Example: with
					// _vorlageId 3 and a new template with Id 7, the VorlageId setter stores 7,
					// then sees _vorlage.Id equal to 7 and keeps the template; if the old template
					// were still held, it would be thrown away instead. A null template sets the
					// key to 0.
					VorlageId = value != null ? value.Id : 0;
					this.OnPropertyChanged(new PropertyChangedEventArgs("Vorlage"));
				}
			}
		}

        /// <summary>
		/// Textumbruch.
		/// </summary>	
		[Category("Formatierung (Header)")]
		[TypeConverter(typeof(JaNeinConverter))]
        public virtual bool WordWrapHeader
        {
            get
            {
                return _wordWrapHeader;
            }
            set
            {
                if (_wordWrapHeader != value)
                {
                    _wordWrapHeader = value;
                    Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("WordWrapHeader"));
                }
            }
        }
        /// <summary>
        /// Textausrichtung
        /// </summary>	
        [Category("Formatierung (Header)")]
        public virtual TableTextAlignment AusrichtungHeader
        {
            get
            {
                return _ausrichtungHeader;
            }
            set
            {
                if (_ausrichtungHeader != value)
                {
                    _ausrichtungHeader = value;
                    Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("AusrichtungHeader"));
                }
            }
        }
        /// <summary>
        /// SpaltenGuid
        /// </summary>	
        public virtual Guid SpalteGuid
        {
            get
            {
                return _spalteGuid;
            }
            set
            {
                if (_spalteGuid != value)
                {
                    _spalteGuid = value;
                    Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("SpalteGuid"));
                }
            }
        }

		////////////////////////////////////
		// Data access for synchronized one-to-n relations

		[Browsable(false)]
		public bool VorlageLoaded {
			// A plain flag: setting it raises no event and does not touch Changed, and
			// Browsable(false) keeps it out of property grids.
			get { return this._vorlageLoaded; }
			set { this._vorlageLoaded = value; }
		} // VorlageLoaded

		public virtual long VorlageId
		{
			// Prefers the held template's Id over the stored key. So if the template's Id differs
			// from _vorlageId, the template's Id is what callers, including BaseObjectEquals, see.
			get { return this.Vorlage?.Id ?? this._vorlageId; }
			set
			{
				if (this._vorlageId != value)
				{
					this._vorlageId = value;
					this.OnPropertyChanged("VorlageId");
					this.Changed = true;
					// A key that no longer matches the held template drops that template. Vorlage
					// = null runs the Vorlage setter, which sets VorlageId to 0 and overwrites
					// _vorlageId, which is why the key is written again below. Trace: template Id
					// 5, set VorlageId = 8. The key becomes 8, then 0 through the nested setter,
					// then 8 again, leaving no template, a cleared loaded flag and key 8.
					if(_vorlage != null && _vorlage.Id != value)
					{
						Vorlage = null;
						// Cleared because the template that was held no longer belongs to the
						// current key.
						this._vorlageLoaded = false;
						this._vorlageId = value;
						this.OnPropertyChanged("VorlageId");
					} // if
				} // if
			}
		} // VorlageId

		/// <summary>
		/// Sets object and key directly, bypassing the setters: Changed stays untouched, no
		/// VorlageId event is raised, _vorlageLoaded is left as is, and the Vorlage event fires
		/// only when raisePropertyChanged is true.
		/// </summary>
		protected internal void SetVorlage(DmDruckVorlage value, bool raisePropertyChanged)
		{
			this._vorlage = value;
			if (value == null)
			{
				this._vorlageId = 0;
			}
			else
			{
				this._vorlageId = value.Id;
			} // if
			if (raisePropertyChanged)
			{
				this.OnPropertyChanged("Vorlage");
			} // if
		}


		/// <summary>
		/// Passes true for the array flag and no predicate, so every listed property is compared.
		/// </summary>
		public static bool BaseObjectEquals(DmDruckSpalte x, DmDruckSpalte y)
		{
			return DmDruckSpalte.BaseObjectEquals(x, y, true);
		}

		public static bool BaseObjectEquals(DmDruckSpalte x, DmDruckSpalte y, bool treatNullAndEmptyArrayAsEqual, System.Predicate<string> ignoreProperty = null)
		{
			// The same instance, or both null, counts as equal.
			if ((object)x == (object)y)
			{
				return true;
			}
			// Exactly one null argument means not equal.
			if (x == null || y == null) {
				return false;
			}
			// Each check passes when the predicate names the property as ignored; otherwise the
			// values must match, and the first mismatch returns false. String comparison is
			// ordinal and case-sensitive.
			if (!((ignoreProperty != null && ignoreProperty("Bezeichnung")) || x.Bezeichnung == y.Bezeichnung))
			{
				return false;
			}
			if (!((ignoreProperty != null && ignoreProperty("Titel")) || x.Titel == y.Titel))
			{
				return false;
			}
			if (!((ignoreProperty != null && ignoreProperty("Breite")) || x.Breite == y.Breite))
			{
				return false;
			}
			if (!((ignoreProperty != null && ignoreProperty("WordWrap")) || x.WordWrap == y.WordWrap))
			{
				return false;
			}
			if (!((ignoreProperty != null && ignoreProperty("Zentrierung")) || x.Zentrierung == y.Zentrierung))
			{
				return false;
			}
			if (!((ignoreProperty != null && ignoreProperty("Gridline")) || x.Gridline == y.Gridline))
			{
				return false;
			}
			if (!((ignoreProperty != null && ignoreProperty("Summe")) || x.Summe == y.Summe))
			{
				return false;
			}
			if (!((ignoreProperty != null && ignoreProperty("Position")) || x.Position == y.Position))
			{
				return false;
			}
			if (!((ignoreProperty != null && ignoreProperty("AnlagSpalte")) || x.AnlagSpalte == y.AnlagSpalte))
			{
				return false;
			}
			if (!((ignoreProperty != null && ignoreProperty("Boldheader")) || x.Boldheader == y.Boldheader))
			{
				return false;
			}
			if (!((ignoreProperty != null && ignoreProperty("Wiederholen")) || x.Wiederholen == y.Wiederholen))
			{
				return false;
			}
			if (!((ignoreProperty != null && ignoreProperty("PaddingValue")) || x.PaddingValue == y.PaddingValue))
			{
				return false;
			}
			if (!((ignoreProperty != null && ignoreProperty("PaddingDirection")) || x.PaddingDirection == y.PaddingDirection))
			{
				return false;
			}
			if (!((ignoreProperty != null && ignoreProperty("ZeitraumNummer")) || x.ZeitraumNummer == y.ZeitraumNummer))
			{
				return false;
			}
			if (!((ignoreProperty != null && ignoreProperty("BisStichtag")) || x.BisStichtag == y.BisStichtag))
			{
				return false;
			}
			// Compares keys through the VorlageId getter, not template objects: two columns
			// holding different template instances that both have Id 4 are equal here. Vorlage and
			// VorlageLoaded themselves are not compared.
			if (!((ignoreProperty != null && ignoreProperty("VorlageId")) || x.VorlageId == y.VorlageId))
			{
				return false;
			}
			if (!((ignoreProperty != null && ignoreProperty("WordWrapHeader")) || x.WordWrapHeader == y.WordWrapHeader))
			{
				return false;
			}
			if (!((ignoreProperty != null && ignoreProperty("AusrichtungHeader")) || x.AusrichtungHeader == y.AusrichtungHeader))
			{
				return false;
			}
			// Also compared, so two columns with identical settings but different Guids are
			// unequal unless the predicate skips "SpalteGuid".
			if (!((ignoreProperty != null && ignoreProperty("SpalteGuid")) || x.SpalteGuid == y.SpalteGuid))
			{
				return false;
			}
			return true;
		}
	} // Class DmDruckSpalte
} // Namespace Vallalia.Kanzlei
