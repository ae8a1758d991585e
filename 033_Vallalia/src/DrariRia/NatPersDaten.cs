/*
 * Extends Personendaten with the data of a natural person: salutation, two first names, four title
 * slots, learned and practised profession, marital status and its date, denomination, spouse and
 * nationality. Each setter stores a value only when it differs, then sets Changed and raises
 * PropertyChanged with the property name. Ehegatte and Staatsangehoerig are held both as object
 * and id. The object setter writes the id, and the id setter drops an object whose Id no longer
 * matches. SetEhegatte and SetStaatsangehoerig fill both without marking Changed. BaseObjectEquals
 * checks the inherited fields first, then each field added here except the Loaded flags, comparing
 * the references by id.
 */
using System;
using System.ComponentModel;
using Vallalia.ComponentModel;
using Vallalia;

namespace DrariRia
{
	/// <summary>
	/// Personendaten
	/// </summary>
	[Serializable, System.ComponentModel.DisplayName("Personendaten")]  

	public class NatPersDaten : Personendaten 
	{
		#region fields
		private Geschlechter _geschlecht;
		private string _vorname1;
		private string _vorname2;
		private string _titel1;
		private string _titel2;
		private string _titel3;
		private string _titel4;
		private string _berufErlernt;
		private string _berufTaetig;
		private Familienstaende _familienstand;
		/// <summary>
		/// Stays DateTime.MinValue until set. BaseObjectEquals compares that default like any other
		/// date.
		/// </summary>
		private DateTime _familienstandSeit;
		/// <summary>
		/// Held together with _ehegatteId. While this is not null, EhegatteId returns its Id rather
		/// than _ehegatteId.
		/// </summary>
		private NatuerlichePerson _ehegatte;
		private Konfessionen _konfession;
		private Land _staatsangehoerig;
		/// <summary>
		/// Changed only through EhegatteLoaded. The EhegatteId setter resets it to false when it
		/// drops a mismatching object.
		/// </summary>
		private bool _ehegatteLoaded;
		private long _ehegatteId;
		private bool _staatsangehoerigLoaded;
		private long _staatsangehoerigId;
		#endregion
		#region constructors

		public NatPersDaten() : base()
		{
		}

		#endregion

		#region public Properties

		/// <summary>
		/// Geschlecht
		/// </summary>
		[Category("1.  Allgemein"), DisplayName("Anrede"), Description("Die Anrede der Person.")]
		public virtual Geschlechter Geschlecht
		{
		    get
			{
				return _geschlecht;
			}
			set
			{
				if (_geschlecht != value)
				{
					_geschlecht = value;
					Changed = true; 
					OnPropertyChanged(new PropertyChangedEventArgs("Geschlecht"));
				}
			}
		}

		/// <summary>
		/// Vorname
		/// </summary>
		[Category("1.  Allgemein"),DisplayName("Vorname 1")]
		public virtual string Vorname1
		{
		    get
			{
				return _vorname1;
			}
			set
			{
				// Strings compare by value, but null and an empty string differ, so replacing null
				// with an empty string marks Changed and raises the event.
				if (_vorname1 != value)
				{
					_vorname1 = value;
					Changed = true; 
					OnPropertyChanged(new PropertyChangedEventArgs("Vorname1"));
				}
			}
		}

		/// <summary>
		/// Vorname 2
		/// </summary>
		[Category("1.  Allgemein"), DisplayName("Vorname 2"), Vallalia.ComponentModel.ListBrowsable(false)]
		public virtual string Vorname2
		{
		    get
			{
				return _vorname2;
			}
			set
			{
				if (_vorname2 != value)
				{
					_vorname2 = value;
					Changed = true; 
					OnPropertyChanged(new PropertyChangedEventArgs("Vorname2"));
				}
			}
		}

		/// <summary>
		/// Titel 1
		/// </summary>
		[Category("1.  Allgemein"), DisplayName("Titel 1"), Description("Wird vor Vorname 1 angezeigt."), Vallalia.ComponentModel.ListBrowsable(false)]
		public virtual string Titel1
		{
		    get
			{
				return _titel1;
			}
			set
			{
				if (_titel1 != value)
				{
					_titel1 = value;
					Changed = true; 
					OnPropertyChanged(new PropertyChangedEventArgs("Titel1"));
				}
			}
		}

		/// <summary>
		/// Titel 2
		/// </summary>
		[Category("1.  Allgemein"), DisplayName("Titel 2"), Description("Wird nach Vorname 2 angezeigt."), Vallalia.ComponentModel.ListBrowsable(false)]
		public virtual string Titel2
		{
		    get
			{
				return _titel2;
			}
			set
			{
				if (_titel2 != value)
				{
					_titel2 = value;
					Changed = true; 
					OnPropertyChanged(new PropertyChangedEventArgs("Titel2"));
				}
			}
		}

		/// <summary>
		/// Titel 3
		/// </summary>
		[Category("1.  Allgemein"), DisplayName("Titel 3"), Description("Wird vor Name1 angezeigt."), Vallalia.ComponentModel.ListBrowsable(false)]
		public virtual string Titel3
		{
		    get
			{
				return _titel3;
			}
			set
			{
				if (_titel3 != value)
				{
					_titel3 = value;
					Changed = true; 
					OnPropertyChanged(new PropertyChangedEventArgs("Titel3"));
				}
			}
		}

		/// <summary>
		/// Titel 4
		/// </summary>
		[Category("1.  Allgemein"), DisplayName("Titel 4"), Description("Wird nach Name 2 angezeigt."), Vallalia.ComponentModel.ListBrowsable(false)]
		public virtual string Titel4
		{
		    get
			{
				return _titel4;
			}
			set
			{
				if (_titel4 != value)
				{
					_titel4 = value;
					Changed = true; 
					OnPropertyChanged(new PropertyChangedEventArgs("Titel4"));
				}
			}
		}

		/// <summary>
		/// Erlernter Beruf
		/// </summary>
		[Category("1.2 Angaben zum Beruf"),DisplayName("Erlernter Beruf"), Description("Der erlernte Beruf."), Vallalia.ComponentModel.ListBrowsable(false)]
		public virtual string BerufErlernt
		{
		    get
			{
				return _berufErlernt;
			}
			set
			{
				if (_berufErlernt != value)
				{
					_berufErlernt = value;
					Changed = true; 
					OnPropertyChanged(new PropertyChangedEventArgs("BerufErlernt"));
				}
			}
		}

		/// <summary>
		/// Ausgeübter Beruf
		/// </summary>
		[Category("1.2 Angaben zum Beruf"),DisplayName("Ausgeübter Beruf"), Description("Der momentan ausgeübte Beruf."), Vallalia.ComponentModel.ListBrowsable(false)]
		public virtual string BerufTaetig
		{
		    get
			{
				return _berufTaetig;
			}
			set
			{
				if (_berufTaetig != value)
				{
					_berufTaetig = value;
					Changed = true; 
					OnPropertyChanged(new PropertyChangedEventArgs("BerufTaetig"));
				}
			}
		}

		/// <summary>
		/// Familienstand
		/// </summary>
		[Category("1.4 Familienstand"), Description("Familienstand der Person."), Vallalia.ComponentModel.ListBrowsable(false)]
		public virtual Familienstaende Familienstand
		{
		    get
			{
				return _familienstand;
			}
			set
			{
				if (_familienstand != value)
				{
					_familienstand = value;
					Changed = true; 
					OnPropertyChanged(new PropertyChangedEventArgs("Familienstand"));
				}
			}
		}

		/// <summary>
		/// seit
		/// </summary>
		[Category("1.4 Familienstand"), DisplayName("Familienstand seit"), Description("Datum der letzten Familienstandänderung (Hochzeitstag, Tag der Scheidung, Sterbetag des Partners, Tag dauerhafte Trennung)"), TypeConverter(typeof(Vallalia.ComponentModel.DateConverter)), Vallalia.ComponentModel.ListBrowsable(false)
		, Vallalia.ComponentModel.DisplayFormat("dd.MM.yyyy")
		]
		public virtual DateTime FamilienstandSeit
		{
		    get
			{
				return _familienstandSeit;
			}
			set
			{
				// DateTime equality compares ticks only, so a new value that differs only in Kind
				// is not stored and does not mark Changed.
				if (_familienstandSeit != value)
				{
					_familienstandSeit = value;
					Changed = true; 
					OnPropertyChanged(new PropertyChangedEventArgs("FamilienstandSeit"));
				}
			}
		}

		/// <summary>
		/// Ehegatte
		/// </summary>
		[Category("5.  Beziehungen"), DisplayName("Ehegatte"), Description("Der Ehegatte dieser Person."), Vallalia.ComponentModel.ListBrowsable(false), Vallalia.ComponentModel.OnReferredDeleted(Vallalia.ComponentModel.DeleteReferrerAction.SetNull), System.ComponentModel.DefaultValue((string)null)]
		public virtual NatuerlichePerson Ehegatte
		{
		    get
			{
				return _ehegatte;
			}
			set
			{
				// Only this object's reference changes. The assigned person's own Ehegatte is left
				// as it is.
				if (_ehegatte != value)
				{
					// The field is assigned before EhegatteId, so the id setter sees a matching Id
					// and keeps the new person. A null value writes id 0.
					_ehegatte = value;
					Changed = true; 
					this.EhegatteId = value == null ? 0L : value.Id;
					OnPropertyChanged(new PropertyChangedEventArgs("Ehegatte"));
				}
			}
		}

		[Category("1.3 Religion"), Vallalia.ComponentModel.ListBrowsable(false)]
		public virtual Konfessionen Konfession
		{
		    get
			{
				return _konfession;
			}
			set
			{
				if (_konfession != value)
				{
					_konfession = value;
					Changed = true; 
					OnPropertyChanged(new PropertyChangedEventArgs("Konfession"));
				}
			}
		}

		/// <summary>
		/// Stratsangehörigkeit
		/// </summary>
		[Vallalia.ComponentModel.OnReferredDeleted(Vallalia.ComponentModel.DeleteReferrerAction.SetNull), System.ComponentModel.DefaultValue((string)null)]
		public virtual Land Staatsangehoerig
		{
		    get
			{
				return _staatsangehoerig;
			}
			set
			{
				if (_staatsangehoerig != value)
				{
					// As with Ehegatte: the field is set before StaatsangehoerigId, so the id
					// setter keeps the new Land.
					_staatsangehoerig = value;
					Changed = true; 
					this.StaatsangehoerigId = value == null ? 0L : value.Id;
					OnPropertyChanged(new PropertyChangedEventArgs("Staatsangehoerig"));
				}
			}
		}

		[Browsable(false)]
		public bool EhegatteLoaded
		{
			get
			{
				return _ehegatteLoaded;
			}
			set
			{
				_ehegatteLoaded = value;
			}
		}
		/// <summary>
		/// id. for
		/// </summary>
		public virtual long EhegatteId
		{
			get
			{
				// Reads the live Id of a held person, so a later change of that person's Id shows
				// here, while _ehegatteId keeps the value from assignment.
				return this.Ehegatte != null ? this.Ehegatte.Id : _ehegatteId;
			}
			set
			{
				if (_ehegatteId != value)
				{
					_ehegatteId = value;
					OnPropertyChanged("EhegatteId");
					Changed = true;

					// Example: a spouse with Id 12 is held and EhegatteId is set to 30. Setting
					// Ehegatte to null runs its setter, which writes EhegatteId 0 and raises it.
					// _ehegatteId is then put back to 30 and EhegatteId raised once more, leaving
					// only the id with EhegatteLoaded false.
					if( (_ehegatte != null && _ehegatte.Id != value) )
					{
						this.Ehegatte = null;
						_ehegatteLoaded = false;
						_ehegatteId = value;
						OnPropertyChanged("EhegatteId");
					}
				}
			}
		}
		/// <summary>
		/// Fills the object and the id without marking Changed and without an EhegatteId event.
		/// EhegatteLoaded keeps its value.
		/// </summary>
		protected internal void SetEhegatte(NatuerlichePerson value, bool raisePropertyChanged)
		{
			_ehegatte = value;
			if( value == null)
				_ehegatteId = 0;
			else
				_ehegatteId = value.Id;
			if( raisePropertyChanged ) OnPropertyChanged("Ehegatte");
		}
		[Browsable(false)]
		public bool StaatsangehoerigLoaded
		{
			get
			{
				return _staatsangehoerigLoaded;
			}
			set
			{
				_staatsangehoerigLoaded = value;
			}
		}
		/// <summary>
		/// id. for
		/// </summary>
		public virtual long StaatsangehoerigId
		{
			get
			{
				// Same rule as EhegatteId: a held Land's Id wins over _staatsangehoerigId.
				return this.Staatsangehoerig != null ? this.Staatsangehoerig.Id : _staatsangehoerigId;
			}
			set
			{
				if (_staatsangehoerigId != value)
				{
					_staatsangehoerigId = value;
					OnPropertyChanged("StaatsangehoerigId");
					Changed = true;

					// Same resync as for the spouse: clearing the Land through its setter zeroes
					// the id, so the new id is restored afterwards.
					if( (_staatsangehoerig != null && _staatsangehoerig.Id != value) )
					{
						this.Staatsangehoerig = null;
						_staatsangehoerigLoaded = false;
						_staatsangehoerigId = value;
						OnPropertyChanged("StaatsangehoerigId");
					}
				}
			}
		}
		/// <summary>
		/// Sets the Land and its id without marking Changed. The Staatsangehoerig event is raised
		/// only when asked for.
		/// </summary>
		protected internal void SetStaatsangehoerig(Land value, bool raisePropertyChanged)
		{
			_staatsangehoerig = value;
			if( value == null)
				_staatsangehoerigId = 0;
			else
				_staatsangehoerigId = value.Id;
			if( raisePropertyChanged ) OnPropertyChanged("Staatsangehoerig");
		}



		#endregion



		#region GetObjectData / OBJECT EQUALITY
		/// <summary>
		/// Feldvergleich
		/// </summary>
		/// <param name="x">Objekt X</param>
		/// <param name="y">Objekt Y</param>
		/// <returns>true wenn identisch</returns>
		public static bool BaseObjectEquals(NatPersDaten x, NatPersDaten y)
		{
			// Passes true for the null/empty flag and ignores no property.
			return BaseObjectEquals(x, y, true);
		}

		/// <summary>
		/// Feldvergleich
		/// </summary>
		/// <param name="x">Objekt X</param>
		/// <param name="y">Objekt Y</param>
		/// <returns>true wenn identisch</returns>
		public static new bool BaseObjectEquals(NatPersDaten x, NatPersDaten y, bool treatNullAndEmptyArrayAsEqual, Predicate<String> ignoreProperty = null)
		{
			// The new modifier hides the Personendaten method for NatPersDaten arguments. A call
			// with arguments typed as Personendaten binds to the base method and skips the fields
			// below.
			if (Object.ReferenceEquals(x, y))
				return true;
			if (x == null || y == null)
				return false;
			// The inherited fields are compared first, with the same ignoreProperty.
			if (!Personendaten.BaseObjectEquals(x, y, treatNullAndEmptyArrayAsEqual, ignoreProperty))
				return false;
			// && binds tighter than ||, so each field passes when ignoreProperty names it or the
			// values match, and the first failing field ends in false. Strings compare by value,
			// with null unequal to empty. Spouse and nationality are compared through their ids,
			// so different instances with the same Id are equal.
			if (ignoreProperty != null && ignoreProperty(nameof(Geschlecht)) ||x.Geschlecht == y.Geschlecht)
				if(ignoreProperty != null && ignoreProperty(nameof(Vorname1)) ||x.Vorname1 == y.Vorname1)
					if(ignoreProperty != null && ignoreProperty(nameof(Vorname2)) ||x.Vorname2 == y.Vorname2)
						if(ignoreProperty != null && ignoreProperty(nameof(Titel1)) ||x.Titel1 == y.Titel1)
							if(ignoreProperty != null && ignoreProperty(nameof(Titel2)) ||x.Titel2 == y.Titel2)
								if(ignoreProperty != null && ignoreProperty(nameof(Titel3)) ||x.Titel3 == y.Titel3)
									if(ignoreProperty != null && ignoreProperty(nameof(Titel4)) ||x.Titel4 == y.Titel4)
										if(ignoreProperty != null && ignoreProperty(nameof(BerufErlernt)) ||x.BerufErlernt == y.BerufErlernt)
											if(ignoreProperty != null && ignoreProperty(nameof(BerufTaetig)) ||x.BerufTaetig == y.BerufTaetig)
												if(ignoreProperty != null && ignoreProperty(nameof(Familienstand)) ||x.Familienstand == y.Familienstand)
													if(ignoreProperty != null && ignoreProperty(nameof(FamilienstandSeit)) ||x.FamilienstandSeit == y.FamilienstandSeit)
														if(ignoreProperty != null && ignoreProperty(nameof(EhegatteId)) ||x.EhegatteId == y.EhegatteId)
															if(ignoreProperty != null && ignoreProperty(nameof(Konfession)) ||x.Konfession == y.Konfession)
																if(ignoreProperty != null && ignoreProperty(nameof(StaatsangehoerigId)) ||x.StaatsangehoerigId == y.StaatsangehoerigId)
																	return true;
			return false;
		}
		#endregion

	}

}
