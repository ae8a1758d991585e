using System;
using System.ComponentModel;
using Vallalia;
using Vallalia.ComponentModel;

namespace DrariRia
{
	/// <summary>
	/// Business object Land (LAND): a country with its ISO codes, currency and EU membership.
	/// </summary>
	[Serializable]
	[ArchivStammsatz]
	[PropertyDisplayOrder("Name|ISOCode2|ISOCodeNum|BezeichnungStaatsangehoerigkeit|Waehrung|WaehrungBez|EULand|EULandAb|EULandBis")]
	public class Land : BaseObject
	{
		/// <summary>Die Umsatzsteuersätze des Landes; <c>null</c>, solange sie nicht geladen sind (LandManager.LoadUmsatzsteuerList).</summary>
		[Browsable(false)]
		public UmsatzsteuersatzCollection UmsatzsteuerCollection { get; set; }

		/// <summary>Ob die Umsatzsteuersätze geladen sind.</summary>
		[Browsable(false)]
		public bool UmsatzsteuerListLoaded => UmsatzsteuerCollection != null;

		private string _name;
		private string _iSOCode2;
		private string _iSOCodeNum;
		private string _bezeichnungStaatsangehoerigkeit;
		private string _uStIdLaenderkennung;
		private string _waehrung;
		private string _waehrungBez;
		private bool _eULand;
		private DateTime _eULandAb;
		private DateTime _eULandBis;

		public Land()
		{
		}

		/// <summary>Name des Landes.</summary>
		[Description("Name des Landes.")]
		public virtual string Name
		{
			get { return _name; }
			set
			{
				if (_name != value)
				{
					_name = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Name"));
				}
			}
		}

		/// <summary>Zweistelliger ISO-3166-Code.</summary>
		[Description("Zweistelliger ISO-3166-Code.")]
		public virtual string ISOCode2
		{
			get { return _iSOCode2; }
			set
			{
				if (_iSOCode2 != value)
				{
					_iSOCode2 = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("ISOCode2"));
				}
			}
		}

		/// <summary>Numerischer ISO-3166-Code.</summary>
		[Description("Numerischer ISO-3166-Code.")]
		public virtual string ISOCodeNum
		{
			get { return _iSOCodeNum; }
			set
			{
				if (_iSOCodeNum != value)
				{
					_iSOCodeNum = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("ISOCodeNum"));
				}
			}
		}

		/// <summary>Bezeichnung der Staatsangehörigkeit.</summary>
		[Description("Bezeichnung der Staatsangehörigkeit.")]
		public virtual string BezeichnungStaatsangehoerigkeit
		{
			get { return _bezeichnungStaatsangehoerigkeit; }
			set
			{
				if (_bezeichnungStaatsangehoerigkeit != value)
				{
					_bezeichnungStaatsangehoerigkeit = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("BezeichnungStaatsangehoerigkeit"));
				}
			}
		}

		/// <summary>Länderkennung der Umsatzsteuer-Identifikationsnummer.</summary>
		[Description("Länderkennung der Umsatzsteuer-Identifikationsnummer.")]
		public virtual string UStIdLaenderkennung
		{
			get { return _uStIdLaenderkennung; }
			set
			{
				if (_uStIdLaenderkennung != value)
				{
					_uStIdLaenderkennung = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("UStIdLaenderkennung"));
				}
			}
		}

		/// <summary>Kürzel der Währung.</summary>
		[Description("Kürzel der Währung.")]
		public virtual string Waehrung
		{
			get { return _waehrung; }
			set
			{
				if (_waehrung != value)
				{
					_waehrung = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Waehrung"));
				}
			}
		}

		/// <summary>Bezeichnung der Währung.</summary>
		[Description("Bezeichnung der Währung.")]
		public virtual string WaehrungBez
		{
			get { return _waehrungBez; }
			set
			{
				if (_waehrungBez != value)
				{
					_waehrungBez = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("WaehrungBez"));
				}
			}
		}

		/// <summary>Gibt an, ob das Land zur EU gehört.</summary>
		[Description("Gibt an, ob das Land zur EU gehört.")]
		public virtual bool EULand
		{
			get { return _eULand; }
			set
			{
				if (_eULand != value)
				{
					_eULand = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("EULand"));
				}
			}
		}

		/// <summary>EU-Mitglied ab.</summary>
		[Description("EU-Mitglied ab.")]
		[System.ComponentModel.TypeConverter(typeof(Vallalia.ComponentModel.DateConverter))]
		public virtual DateTime EULandAb
		{
			get { return _eULandAb; }
			set
			{
				if (_eULandAb != value)
				{
					_eULandAb = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("EULandAb"));
				}
			}
		}

		/// <summary>EU-Mitglied bis.</summary>
		[Description("EU-Mitglied bis.")]
		[System.ComponentModel.TypeConverter(typeof(Vallalia.ComponentModel.DateConverter))]
		public virtual DateTime EULandBis
		{
			get { return _eULandBis; }
			set
			{
				if (_eULandBis != value)
				{
					_eULandBis = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("EULandBis"));
				}
			}
		}

		private KnownLand _kennung;
		private string _pLZFormat;

		/// <summary>Das bekannte Land, für das dieser Satz steht (<see cref="KnownLand.Custom"/> für eigene Länder).</summary>
		[Description("Kennung des Landes.")]
		public virtual KnownLand Kennung
		{
			get { return _kennung; }
			set
			{
				if (_kennung != value)
				{
					_kennung = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Kennung"));
				}
			}
		}

		/// <summary>Format der Postleitzahl.</summary>
		[Description("Format der Postleitzahl.")]
		public virtual string PLZFormat
		{
			get { return _pLZFormat; }
			set
			{
				if (_pLZFormat != value)
				{
					_pLZFormat = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("PLZFormat"));
				}
			}
		}

		private string _vorwahl;
		private readonly StichtagZuordnungCollection<Bundesland> _bundeslaender = new StichtagZuordnungCollection<Bundesland>();

		/// <summary>Internationale Vorwahl des Landes.</summary>
		[Description("Internationale Vorwahl des Landes.")]
		public virtual string Vorwahl
		{
			get { return _vorwahl; }
			set
			{
				if (_vorwahl != value)
				{
					_vorwahl = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Vorwahl"));
				}
			}
		}

		/// <summary>Die Bundesländer des Landes mit Gültigkeitszeitraum (LandManager.LoadLand lädt sie).</summary>
		[Browsable(false)]
		public StichtagZuordnungCollection<Bundesland> Bundeslaender
		{
			get { return _bundeslaender; }
		}

		/// <summary>Ordnet dem Land das Bundesland für den Zeitraum zu (beide Tage eingeschlossen) und gibt die Zuordnung zurück.</summary>
		public StichtagZuordnung<Bundesland> AddBundeslaender(Bundesland item, DateTime gueltigAb, DateTime gueltigBis)
		{
			StichtagZuordnung<Bundesland> newItem = new StichtagZuordnung<Bundesland>(item, gueltigAb, gueltigBis);
			_bundeslaender.Add(newItem);
			return newItem;
		}

		/// <summary>Ob das Land heute EU-Mitglied ist: <see cref="EULand"/>, innerhalb von <see cref="EULandAb"/> und <see cref="EULandBis"/>, soweit gesetzt.</summary>
		public bool IstEULand()
		{
			DateTime heute = DateTime.Today;
			return EULand && (EULandAb == DateTime.MinValue || EULandAb <= heute) && (EULandBis == DateTime.MinValue || EULandBis >= heute);
		}

		public override string ToString()
		{
			return Name ?? string.Empty;
		}
	}
}
