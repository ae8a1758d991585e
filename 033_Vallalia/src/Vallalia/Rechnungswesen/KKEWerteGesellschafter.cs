/*
 * Holds one persisted record of decimal amounts and enum values, tied to a Mandant, a
 * Wirtschaftsjahr and a Gesellschafter, each kept both as an object reference and as a long id.
 * Every value setter stores only on a real change, sets Changed and raises PropertyChanged.
 * Reference setters push the new object's Id through the matching Id property. Id setters drop a
 * loaded reference whose Id no longer matches. The SetX methods assign a reference and its id
 * without marking the record changed. BaseObjectEquals compares records property by property and
 * can skip properties through a predicate.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using Vallalia.ApplicationServices;
using Vallalia.ComponentModel;
using Vallalia.Interfaces;
using DrariRia;

namespace Vallalia.Rechnungswesen
{
	#region KKEWerteGesellschafter
	/// <summary>
	/// Contains K-KE Werte für Gesellschafter.
	/// </summary>
	[Serializable]
	public class KKEWerteGesellschafter : BaseObject
	{
		/// <summary>
		/// The three reference fields hold loaded objects; the matching long id fields further down
		/// carry the key when no object is loaded.
		/// </summary>
		private Mandant _mandant;
		private Wirtschaftsjahr _wirtschaftsjahr;
		private GesellschafterBase _gesellschafter;
		private int _kontenart;
		private BuchungBilanzTypen _wertArt;
		/// <summary>
		/// These amounts are compared with decimal equality, which ignores scale, so 1.0m and 1.00m
		/// count as the same value here and in BaseObjectEquals.
		/// </summary>
		private decimal _anfangsbestand;
		private decimal _einlagenErhoehung;
		private decimal _entnahmenVerminderung;
		private decimal _kapAendUeberPara6b;
		private decimal _ergebnisanteil;
		private decimal _umbAufAndereKapKto;
		private decimal _andereKapAnp;
		private KKEEntwicklungsarten _userEdit;
		private KKEEntwicklungsarten _betraegeAusStammdaten;
		/// <summary>
		/// The Loaded flags are written from outside through their properties and are cleared only
		/// by the Id setters when they drop a mismatched reference.
		/// </summary>
		private bool _mandantLoaded;
		private long _mandantId;
		private bool _wirtschaftsjahrLoaded;
		private long _wirtschaftsjahrId;
		private bool _gesellschafterLoaded;
		private long _gesellschafterId;

		#region default constructor
		/// <summary>
		/// Initializes a new instance of the 
		/// <see cref="KKEWerteGesellschafter"/>
		/// class.
		/// </summary>
		public KKEWerteGesellschafter() : base()
		{
		}
		#endregion

		#region properties
		#region Mandant
		/// <summary>
		/// Gets or sets Mandant
		/// </summary>
		[RequiredAttribute(true)]
		[OnReferredDeletedAttribute(DeleteReferrerAction.Cascade)]
		[DefaultValue(null)]
		
		public virtual Mandant Mandant
		{
			get
			{
				return _mandant;
			}
			set
			{
				// Identity, not Id, decides a change, so assigning a different instance with the
				// same Id still sets Changed and raises both events.
				if (!ReferenceEquals(_mandant, value))
				{
					_mandant = value;
					Changed = true;
					// Because _mandant already equals value here, the mismatch branch in the
					// MandantId setter cannot fire; a null value stores id 0. The MandantId event,
					// if any, is raised before the Mandant event.
					MandantId = (value != null ? value.Id : 0);
					OnPropertyChanged(new PropertyChangedEventArgs("Mandant"));
				}
			}
		}
		#endregion

		#region Wirtschaftsjahr
		/// <summary>
		/// Gets or sets Wirtschaftsjahr
		/// </summary>
		[RequiredAttribute(true)]
		[OnReferredDeletedAttribute(DeleteReferrerAction.Cascade)]
		[DefaultValue(null)]
		
		public virtual Wirtschaftsjahr Wirtschaftsjahr
		{
			get
			{
				return _wirtschaftsjahr;
			}
			set
			{
				if (!ReferenceEquals(_wirtschaftsjahr, value))
				{
					_wirtschaftsjahr = value;
					Changed = true;
					WirtschaftsjahrId = (value != null ? value.Id : 0);
					OnPropertyChanged(new PropertyChangedEventArgs("Wirtschaftsjahr"));
				}
			}
		}
		#endregion

		#region Gesellschafter
		/// <summary>
		/// Gets or sets Gesellschafter
		/// </summary>
		[RequiredAttribute(true)]
		[OnReferredDeletedAttribute(DeleteReferrerAction.Cascade)]
		[DefaultValue(null)]
		
		public virtual GesellschafterBase Gesellschafter
		{
			get
			{
				return _gesellschafter;
			}
			set
			{
				if (!ReferenceEquals(_gesellschafter, value))
				{
					_gesellschafter = value;
					Changed = true;
					GesellschafterId = (value != null ? value.Id : 0);
					OnPropertyChanged(new PropertyChangedEventArgs("Gesellschafter"));
				}
			}
		}
		#endregion

		#region Kontenart
		/// <summary>
		/// Gets or sets Kontenart
		/// </summary>
		[RequiredAttribute(true)]
		[DisplayFormatAttribute("0.")]
		public virtual int Kontenart
		{
			get
			{
				return _kontenart;
			}
			set
			{
				// Changed and the event follow only a differing value, so re-assigning the current
				// number leaves the record unchanged.
				if (_kontenart != value)
				{
					_kontenart = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Kontenart"));
				}
			}
		}
		#endregion

		#region WertArt
		/// <summary>
		/// Gets or sets WertArt
		/// </summary>
		[RequiredAttribute(true)]
		public virtual BuchungBilanzTypen WertArt
		{
			get
			{
				return _wertArt;
			}
			set
			{
				if (_wertArt != value)
				{
					_wertArt = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("WertArt"));
				}
			}
		}
		#endregion

		#region Anfangsbestand
		/// <summary>
		/// Gets or sets Anfangsbestand
		/// </summary>
		[DisplayFormatAttribute("0.00")]
		public virtual decimal Anfangsbestand
		{
			get
			{
				return _anfangsbestand;
			}
			set
			{
				// Scale is ignored: with 5.0m stored, assigning 5.00m compares equal, so the field
				// keeps 5.0m and no event fires.
				if (_anfangsbestand != value)
				{
					_anfangsbestand = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Anfangsbestand"));
				}
			}
		}
		#endregion

		#region EinlagenErhoehung
		/// <summary>
		/// Gets or sets EinlagenErhoehung
		/// </summary>
		[DisplayFormatAttribute("0.00")]
		public virtual decimal EinlagenErhoehung
		{
			get
			{
				return _einlagenErhoehung;
			}
			set
			{
				if (_einlagenErhoehung != value)
				{
					_einlagenErhoehung = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("EinlagenErhoehung"));
				}
			}
		}
		#endregion

		#region EntnahmenVerminderung
		/// <summary>
		/// Gets or sets EntnahmenVerminderung
		/// </summary>
		[DisplayFormatAttribute("0.00")]
		public virtual decimal EntnahmenVerminderung
		{
			get
			{
				return _entnahmenVerminderung;
			}
			set
			{
				if (_entnahmenVerminderung != value)
				{
					_entnahmenVerminderung = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("EntnahmenVerminderung"));
				}
			}
		}
		#endregion

		#region KapAendUeberPara6b
		/// <summary>
		/// Gets or sets KapAendUeberPara6b
		/// </summary>
		[DisplayFormatAttribute("0.00")]
		public virtual decimal KapAendUeberPara6b
		{
			get
			{
				return _kapAendUeberPara6b;
			}
			set
			{
				if (_kapAendUeberPara6b != value)
				{
					_kapAendUeberPara6b = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("KapAendUeberPara6b"));
				}
			}
		}
		#endregion

		#region Ergebnisanteil
		/// <summary>
		/// Gets or sets Ergebnisanteil
		/// </summary>
		[DisplayFormatAttribute("0.00")]
		public virtual decimal Ergebnisanteil
		{
			get
			{
				return _ergebnisanteil;
			}
			set
			{
				if (_ergebnisanteil != value)
				{
					_ergebnisanteil = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Ergebnisanteil"));
				}
			}
		}
		#endregion

		#region UmbAufAndereKapKto
		/// <summary>
		/// Gets or sets UmbAufAndereKapKto
		/// </summary>
		[DisplayFormatAttribute("0.00")]
		public virtual decimal UmbAufAndereKapKto
		{
			get
			{
				return _umbAufAndereKapKto;
			}
			set
			{
				if (_umbAufAndereKapKto != value)
				{
					_umbAufAndereKapKto = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("UmbAufAndereKapKto"));
				}
			}
		}
		#endregion

		#region AndereKapAnp
		/// <summary>
		/// Gets or sets AndereKapAnp
		/// </summary>
		[DisplayFormatAttribute("0.00")]
		public virtual decimal AndereKapAnp
		{
			get
			{
				return _andereKapAnp;
			}
			set
			{
				if (_andereKapAnp != value)
				{
					_andereKapAnp = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("AndereKapAnp"));
				}
			}
		}
		#endregion

		#region UserEdit
		/// <summary>
		/// Gets or sets UserEdit
		/// </summary>
		public virtual KKEEntwicklungsarten UserEdit
		{
			get
			{
				return _userEdit;
			}
			set
			{
				// Enum values are compared directly; any integer cast to the enum is stored as
				// given.
				if (_userEdit != value)
				{
					_userEdit = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("UserEdit"));
				}
			}
		}
		#endregion

		#region BetraegeAusStammdaten
		/// <summary>
		/// Gets or sets BetraegeAusStammdaten
		/// </summary>
		public virtual KKEEntwicklungsarten BetraegeAusStammdaten
		{
			get
			{
				return _betraegeAusStammdaten;
			}
			set
			{
				if (_betraegeAusStammdaten != value)
				{
					_betraegeAusStammdaten = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("BetraegeAusStammdaten"));
				}
			}
		}
		#endregion

		#region Mandant
		/// <summary>
		/// Gets a value indicating if the object 1 is loaded
		/// </summary>
		[Browsable(false)]
		public bool MandantLoaded
		{
			get
			{
				return _mandantLoaded;
			}
			set
			{
				// Plain assignment, with no Changed flag and no PropertyChanged event.
				_mandantLoaded  = value;
			}
		}

		/// <summary>
		/// Gets or sets MandantId
		/// </summary>
		public virtual long MandantId
		{
			get
			{
				// A loaded object wins over the stored id: with Mandant.Id 7 and _mandantId 3 this
				// returns 7, so _mandantId matters only while Mandant is null.
				return (Mandant != null ? Mandant.Id : _mandantId);
			}
			set
			{
				// The check uses the raw field, not the getter, so a value equal to the loaded
				// object's Id can still pass when the field holds a stale id.
				if (_mandantId != value)
				{    
					_mandantId = value;	
					OnPropertyChanged("MandantId");
					Changed  = true;
					// Example with a loaded Mandant of Id 7 and value 9: Mandant = null runs the
					// Mandant setter, which calls MandantId = 0 and resets the field to 0. The two
					// lines after it then restore 9, leaving Mandant null, MandantId 9 and three
					// MandantId events raised.
					if ((_mandant != null) && (_mandant.Id != value))
					{
						Mandant = null;
						// Cleared so the flag no longer reports the dropped reference as loaded.
						_mandantLoaded = false;
						_mandantId = value;	
                        OnPropertyChanged("MandantId");
					}   
				}    
			}
		}

		/// <summary>
		/// Internal method for setting the association field.
		/// </summary>
		/// <param name="value">The value to set the field with.</param>
		/// <param name="raisePropertyChanged">Whether to raise the PropertyChanged event or not.</param>
		protected internal void SetMandant(Mandant value, bool raisePropertyChanged)
		{
			// Bypasses the property setter: no Changed flag, no MandantId event and no change to
			// _mandantLoaded, so it suits filling in a reference without marking the record
			// edited.
			_mandant = value;
			if (value == null) 
			{
				_mandantId = 0;
			}
			else 
			{
				_mandantId = value.Id;
			}
			if (raisePropertyChanged) 
			{
				// Only the Mandant event is raised, never MandantId, even though the id field
				// changed.
				OnPropertyChanged("Mandant");
			}
		}
		#endregion

		#region Wirtschaftsjahr
		/// <summary>
		/// Gets a value indicating if the object 2 is loaded
		/// </summary>
		[Browsable(false)]
		public bool WirtschaftsjahrLoaded
		{
			get
			{
				return _wirtschaftsjahrLoaded;
			}
			set
			{
				_wirtschaftsjahrLoaded  = value;
			}
		}

		/// <summary>
		/// Gets or sets WirtschaftsjahrId
		/// </summary>
		public virtual long WirtschaftsjahrId
		{
			get
			{
				// Same precedence as MandantId: the loaded Wirtschaftsjahr's Id wins over the
				// stored field.
				return (Wirtschaftsjahr != null ? Wirtschaftsjahr.Id : _wirtschaftsjahrId);
			}
			set
			{
				if (_wirtschaftsjahrId != value)
				{    
					_wirtschaftsjahrId = value;	
					OnPropertyChanged("WirtschaftsjahrId");
					Changed  = true;
					// Follows the MandantId sequence: nulling the reference resets the id to 0
					// through the Wirtschaftsjahr setter, so the next lines restore the requested
					// id and raise the event again.
					if ((_wirtschaftsjahr != null) && (_wirtschaftsjahr.Id != value))
					{
						Wirtschaftsjahr = null;
						_wirtschaftsjahrLoaded = false;
						_wirtschaftsjahrId = value;	
                        OnPropertyChanged("WirtschaftsjahrId");
					}   
				}    
			}
		}

		/// <summary>
		/// Internal method for setting the association field.
		/// </summary>
		/// <param name="value">The value to set the field with.</param>
		/// <param name="raisePropertyChanged">Whether to raise the PropertyChanged event or not.</param>
		protected internal void SetWirtschaftsjahr(Wirtschaftsjahr value, bool raisePropertyChanged)
		{
			// Works like SetMandant, without touching Changed or the loaded flag.
			_wirtschaftsjahr = value;
			if (value == null) 
			{
				_wirtschaftsjahrId = 0;
			}
			else 
			{
				_wirtschaftsjahrId = value.Id;
			}
			if (raisePropertyChanged) 
			{
				OnPropertyChanged("Wirtschaftsjahr");
			}
		}
		#endregion

		#region Gesellschafter
		/// <summary>
		/// Gets a value indicating if the object 3 is loaded
		/// </summary>
		[Browsable(false)]
		public bool GesellschafterLoaded
		{
			get
			{
				return _gesellschafterLoaded;
			}
			set
			{
				_gesellschafterLoaded  = value;
			}
		}

		/// <summary>
		/// Gets or sets GesellschafterId
		/// </summary>
		public virtual long GesellschafterId
		{
			get
			{
				// The stored id is reported only while no Gesellschafter object is present.
				return (Gesellschafter != null ? Gesellschafter.Id : _gesellschafterId);
			}
			set
			{
				if (_gesellschafterId != value)
				{    
					_gesellschafterId = value;	
					OnPropertyChanged("GesellschafterId");
					Changed  = true;
					// Follows the MandantId sequence: nulling the reference resets the id to 0
					// through the Gesellschafter setter, so the id is set back afterwards.
					if ((_gesellschafter != null) && (_gesellschafter.Id != value))
					{
						Gesellschafter = null;
						_gesellschafterLoaded = false;
						_gesellschafterId = value;	
                        OnPropertyChanged("GesellschafterId");
					}   
				}    
			}
		}

		/// <summary>
		/// Internal method for setting the association field.
		/// </summary>
		/// <param name="value">The value to set the field with.</param>
		/// <param name="raisePropertyChanged">Whether to raise the PropertyChanged event or not.</param>
		protected internal void SetGesellschafter(GesellschafterBase value, bool raisePropertyChanged)
		{
			// Works like SetMandant, without touching Changed or the loaded flag.
			_gesellschafter = value;
			if (value == null) 
			{
				_gesellschafterId = 0;
			}
			else 
			{
				_gesellschafterId = value.Id;
			}
			if (raisePropertyChanged) 
			{
				OnPropertyChanged("Gesellschafter");
			}
		}
		#endregion
		#endregion

		#region Equals Methoden
		#region BaseObjectEquals()
		/// <summary>
		/// Returns true, if both objects have the same values.
		/// </summary>
		public static bool BaseObjectEquals(KKEWerteGesellschafter x, KKEWerteGesellschafter y)
		{
			// Passes true and no predicate, so every listed property takes part in the comparison.
			return BaseObjectEquals(x, y, true);
		}
        
		/// <summary>
		/// Returns true, if both objects have the same values.
		/// </summary>
		public static bool BaseObjectEquals(KKEWerteGesellschafter x, KKEWerteGesellschafter y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
		{
			// Covers both arguments being null as well as the same instance.
			if (ReferenceEquals(x, y))
				return true;

			if (x == null || y == null)
				return false;

			// The chained ifs act as one AND: each property must either be skipped by
			// ignoreProperty or be equal, and the first failing test falls through to return
			// false. References are compared only through their Id properties, so a record with a
			// loaded Mandant of Id 7 matches one that holds only MandantId 7. Loaded flags and
			// Changed are not compared. For example, name => name == "Ergebnisanteil" makes two
			// records that differ only in Ergebnisanteil equal.
			if ((ignoreProperty != null && ignoreProperty("MandantId")) || (x.MandantId==y.MandantId))
			if ((ignoreProperty != null && ignoreProperty("WirtschaftsjahrId")) || (x.WirtschaftsjahrId==y.WirtschaftsjahrId))
			if ((ignoreProperty != null && ignoreProperty("GesellschafterId")) || (x.GesellschafterId==y.GesellschafterId))
			if ((ignoreProperty != null && ignoreProperty("Kontenart")) || (x.Kontenart==y.Kontenart))
			if ((ignoreProperty != null && ignoreProperty("WertArt")) || (x.WertArt==y.WertArt))
			if ((ignoreProperty != null && ignoreProperty("Anfangsbestand")) || (x.Anfangsbestand==y.Anfangsbestand))
			if ((ignoreProperty != null && ignoreProperty("EinlagenErhoehung")) || (x.EinlagenErhoehung==y.EinlagenErhoehung))
			if ((ignoreProperty != null && ignoreProperty("EntnahmenVerminderung")) || (x.EntnahmenVerminderung==y.EntnahmenVerminderung))
			if ((ignoreProperty != null && ignoreProperty("KapAendUeberPara6b")) || (x.KapAendUeberPara6b==y.KapAendUeberPara6b))
			if ((ignoreProperty != null && ignoreProperty("Ergebnisanteil")) || (x.Ergebnisanteil==y.Ergebnisanteil))
			if ((ignoreProperty != null && ignoreProperty("UmbAufAndereKapKto")) || (x.UmbAufAndereKapKto==y.UmbAufAndereKapKto))
			if ((ignoreProperty != null && ignoreProperty("AndereKapAnp")) || (x.AndereKapAnp==y.AndereKapAnp))
			if ((ignoreProperty != null && ignoreProperty("UserEdit")) || (x.UserEdit==y.UserEdit))
			if ((ignoreProperty != null && ignoreProperty("BetraegeAusStammdaten")) || (x.BetraegeAusStammdaten==y.BetraegeAusStammdaten))
				return true;

			// Reached as soon as any compared property differs.
			return false;
		}
		#endregion
		#endregion
	}
	#endregion
}
