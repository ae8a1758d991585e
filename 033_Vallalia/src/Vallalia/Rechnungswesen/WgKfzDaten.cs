#region Using Directives

using System;

using Vallalia.ComponentModel;

#endregion

namespace Vallalia.Rechnungswesen
{
	/// <summary>
	/// An implementation of a serializable object overriding the BaseObject class.
	/// </summary>
	[Serializable]
	public class WgKfzDaten : BaseObject
	{
		// fields
		private string _fahrgestellnummer;
		private string _hersteller;
		private DrariRia.Person _lieferent;
		private DateTime _lieferdatum;
		private string _rechnungsnummer;
		private DateTime _rechnungsdatum;
		private DateTime _erstzulassung;
		private string _lieferantTxt;
		private decimal _rechnungsbetrag;
		private DateTime _tuevAsu;
		private string _versichertBei;
		private string _versicherungsnummer;
		private decimal _haftpflichtBetrag;
		private decimal _haftpflichtProzent;
		private decimal _kaskoBetrag;
		private decimal _kaskoProzent;
		private string _fahrerTxt;
		private DrariRia.Person _fahrer;
		private string _fuehrerscheinklasse;
		private string _kfzKennzeichen;
		private bool _ahkKuerzungKontoKfz;
		// To store the identity of an object if the object is not loaded.
		private bool _lieferentLoaded = false;
		private long _lieferentId = 0;
		// To store the identity of an object if the object is not loaded.
		private bool _fahrerLoaded = false;
		private long _fahrerId = 0;


		// constructors
		/// <summary>
		/// Initializes a new instance of the WgKfzDaten class.
		/// </summary>
		public WgKfzDaten()
		{
		}

		// properties
		#region Properties
		/// <summary>
		/// Gets or sets the Fahrgestellnummer of this WgKfzDaten.
		/// </summary>
		/// <value>The value of the Fahrgestellnummer attribute is a string containing the text 
		/// identification of a motor vehicle its chassis is originally constructed with.</value>
		[System.ComponentModel.DisplayName("Fahrgestellnummer")]
		public virtual string Fahrgestellnummer
		{
			// The getter returns the field as stored, so null and an empty string stay distinct
			// values here and in the comparison below.
			get { return this._fahrgestellnummer; }
			set 
			{
				// String comparison is ordinal and value-based, so assigning an equal string
				// raises no notification and leaves Changed untouched.
				if (this._fahrgestellnummer != value)
				{
					this._fahrgestellnummer = value;
					// Changed is raised before the notification, so listeners already see the
					// object as modified.
					this.Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Fahrgestellnummer"));
				}
			}
		}

		/// <summary>
		/// Gets or sets the Hersteller of this WgKfzDaten.
		/// </summary>
		/// <value>The value of the Hersteller attribute is a string containing the main name of the 
		/// manufacturing company producing the motor vehicle.</value>
		[System.ComponentModel.DisplayName("Hersteller")]
		public virtual string Hersteller
		{
			get { return this._hersteller; }
			set 
			{
				if (this._hersteller != value)
				{
					this._hersteller = value;
					this.Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Hersteller"));
				}
			}
		}

		/// <summary>
		/// Gets or sets the Lieferent of this WgKfzDaten.
		/// </summary>
		/// <value>The value of the Lieferent attribute references the source of a transaction 
		/// which can be for example the supplier or donator.</value>
		[System.ComponentModel.DisplayName("Lieferant")]
		[OnReferredDeleted(DeleteReferrerAction.SetNull)]
		[System.ComponentModel.DefaultValue(null)]
		public virtual DrariRia.Person Lieferent
		{
			get { return this._lieferent; }
			set 
			{
				// Both sides are cast to object so that only reference identity counts and any ==
				// overload on Person is bypassed; a different instance with the same Id still
				// counts as a change.
				if ((object) this._lieferent != (object) value)
				{
					this._lieferent = value;
					this.Changed = true;
					// Set the id, too.
					LieferentId = (value != null) ? value.Id : 0;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Lieferent"));
				}
			}
		}

		/// <summary>
		/// Gets or sets the Lieferdatum of this WgKfzDaten.
		/// </summary>
		/// <value>The value of the Lieferdatum attribute is a calender value containing the date 
		/// of acquiring or donating.</value>
		[System.ComponentModel.DisplayName("Lieferdatum")]
		[System.ComponentModel.TypeConverter(typeof(Vallalia.ComponentModel.DateConverter))]
		[DisplayFormat("dd.MM.yyyy")]
		public virtual DateTime Lieferdatum
		{
			get { return this._lieferdatum; }
			set 
			{
				// DateTime equality compares ticks only, so two values that differ only in Kind
				// are treated as equal and raise no change.
				if (this._lieferdatum != value)
				{
					this._lieferdatum = value;
					this.Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Lieferdatum"));
				}
			}
		}

		/// <summary>
		/// Gets or sets the Rechnungsnummer of this WgKfzDaten.
		/// </summary>
		/// <value>The value of the Rechnungsnummer attribute is a string of any kind.</value>
		[System.ComponentModel.DisplayName("Rechnungsnummer")]
		public virtual string Rechnungsnummer
		{
			get { return this._rechnungsnummer; }
			set 
			{
				if (this._rechnungsnummer != value)
				{
					this._rechnungsnummer = value;
					this.Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Rechnungsnummer"));
				}
			}
		}

		/// <summary>
		/// Gets or sets the Rechnungsdatum of this WgKfzDaten.
		/// </summary>
		/// <value>The value of the Rechnungsdatum attribute has the type DateTime.</value>
		[System.ComponentModel.DisplayName("Rechnungsdatum")]
		[System.ComponentModel.TypeConverter(typeof(Vallalia.ComponentModel.DateConverter))]
		[DisplayFormat("dd.MM.yyyy")]
		public virtual DateTime Rechnungsdatum
		{
			get { return this._rechnungsdatum; }
			set 
			{
				if (this._rechnungsdatum != value)
				{
					this._rechnungsdatum = value;
					this.Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Rechnungsdatum"));
				}
			}
		}

		/// <summary>
		/// Gets or sets the Erstzulassung of this WgKfzDaten.
		/// </summary>
		/// <value>The value of the Erstzulassung attribute has the type DateTime.</value>
		[System.ComponentModel.DisplayName("Erstzulassung")]
		[System.ComponentModel.TypeConverter(typeof(Vallalia.ComponentModel.DateConverter))]
		[DisplayFormat("dd.MM.yyyy")]
		public virtual DateTime Erstzulassung
		{
			get { return this._erstzulassung; }
			set 
			{
				if (this._erstzulassung != value)
				{
					this._erstzulassung = value;
					this.Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Erstzulassung"));
				}
			}
		}

		/// <summary>
		/// Gets or sets the LieferantTxt of this WgKfzDaten.
		/// </summary>
		/// <value>The value of the LieferantTxt attribute has the type string.</value>
		public virtual string LieferantTxt
		{
			get { return this._lieferantTxt; }
			set 
			{
				if (this._lieferantTxt != value)
				{
					this._lieferantTxt = value;
					this.Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("LieferantTxt"));
				}
			}
		}

		/// <summary>
		/// Gets or sets the Rechnungsbetrag of this WgKfzDaten.
		/// </summary>
		/// <value>The value of the Rechnungsbetrag attribute is a decimal containing the amount cash value.</value>
		[DisplayFormat("N4")]
		public virtual decimal Rechnungsbetrag
		{
			get { return this._rechnungsbetrag; }
			set 
			{
				// Decimal equality is numeric, so 1.0m and 1.00m count as equal even though their
				// scale differs.
				if (this._rechnungsbetrag != value)
				{
					this._rechnungsbetrag = value;
					this.Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Rechnungsbetrag"));
				}
			}
		}

		/// <summary>
		/// Gets or sets the TuevAsu of this WgKfzDaten.
		/// </summary>
		/// <value>The value of the TuevAsu attribute is a calender value containing the date 
		/// of the next main inspection.</value>
		[System.ComponentModel.TypeConverter(typeof(Vallalia.ComponentModel.DateConverter))]
		[DisplayFormat("dd.MM.yyyy")]
		public virtual DateTime TuevAsu
		{
			get { return this._tuevAsu; }
			set 
			{
				if (this._tuevAsu != value)
				{
					this._tuevAsu = value;
					this.Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("TuevAsu"));
				}
			}
		}

		/// <summary>
		/// Gets or sets the VersichertBei of this WgKfzDaten.
		/// </summary>
		/// <value>The value of the VersichertBei attribute has the type string.</value>
		public virtual string VersichertBei
		{
			get { return this._versichertBei; }
			set 
			{
				if (this._versichertBei != value)
				{
					this._versichertBei = value;
					this.Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("VersichertBei"));
				}
			}
		}

		/// <summary>
		/// Gets or sets the Versicherungsnummer of this WgKfzDaten.
		/// </summary>
		/// <value>The value of the Versicherungsnummer attribute is a string containing the 
		/// identification key used by the motor vehicle insurance company.</value>
		public virtual string Versicherungsnummer
		{
			get { return this._versicherungsnummer; }
			set 
			{
				if (this._versicherungsnummer != value)
				{
					this._versicherungsnummer = value;
					this.Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Versicherungsnummer"));
				}
			}
		}

		/// <summary>
		/// Gets or sets the HaftpflichtBetrag of this WgKfzDaten.
		/// </summary>
		/// <value>The value of the HaftpflichtBetrag attribute is a decimal containing the 
		/// periodic amount cash value of the liability insurance.</value>
		[DisplayFormat("N0")]
		public virtual decimal HaftpflichtBetrag
		{
			get { return this._haftpflichtBetrag; }
			set 
			{
				if (this._haftpflichtBetrag != value)
				{
					this._haftpflichtBetrag = value;
					this.Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("HaftpflichtBetrag"));
				}
			}
		}

		/// <summary>
		/// Gets or sets the HaftpflichtProzent of this WgKfzDaten.
		/// </summary>
		/// <value>The value of the HaftpflichtProzent attribute has the type decimal.</value>
		[DisplayFormat("0.00")]
		public virtual decimal HaftpflichtProzent
		{
			get { return this._haftpflichtProzent; }
			set 
			{
				if (this._haftpflichtProzent != value)
				{
					this._haftpflichtProzent = value;
					this.Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("HaftpflichtProzent"));
				}
			}
		}

		/// <summary>
		/// Gets or sets the KaskoBetrag of this WgKfzDaten.
		/// </summary>
		/// <value>The value of the KaskoBetrag attribute is of cash value.</value>
		[DisplayFormat("N0")]
		public virtual decimal KaskoBetrag
		{
			get { return this._kaskoBetrag; }
			set 
			{
				if (this._kaskoBetrag != value)
				{
					this._kaskoBetrag = value;
					this.Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("KaskoBetrag"));
				}
			}
		}

		/// <summary>
		/// Gets or sets the KaskoProzent of this WgKfzDaten.
		/// </summary>
		/// <value>The value of the KaskoProzent attribute has the type decimal.</value>
		[DisplayFormat("0.00")]
		public virtual decimal KaskoProzent
		{
			get { return this._kaskoProzent; }
			set 
			{
				if (this._kaskoProzent != value)
				{
					this._kaskoProzent = value;
					this.Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("KaskoProzent"));
				}
			}
		}

		/// <summary>
		/// Gets or sets the FahrerTxt of this WgKfzDaten.
		/// </summary>
		/// <value>The value of the FahrerTxt attribute has the type string.</value>
		public virtual string FahrerTxt
		{
			get { return this._fahrerTxt; }
			set 
			{
				if (this._fahrerTxt != value)
				{
					this._fahrerTxt = value;
					this.Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("FahrerTxt"));
				}
			}
		}

		/// <summary>
		/// Gets or sets the Fahrer of this WgKfzDaten.
		/// </summary>
		/// <value>The value of the Fahrer attribute is a user object holding the name of the 
		/// regular driver.</value>
		[OnReferredDeleted(DeleteReferrerAction.SetNull)]
		[System.ComponentModel.DefaultValue(null)]
		public virtual DrariRia.Person Fahrer
		{
			get { return this._fahrer; }
			set 
			{
				if ((object) this._fahrer != (object) value)
				{
					this._fahrer = value;
					this.Changed = true;
					// Set the id, too.
					FahrerId = (value != null) ? value.Id : 0;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Fahrer"));
				}
			}
		}

		/// <summary>
		/// Gets or sets the Fuehrerscheinklasse of this WgKfzDaten.
		/// </summary>
		/// <value>The value of the Fuehrerscheinklasse attribute has the type string.</value>
		public virtual string Fuehrerscheinklasse
		{
			get { return this._fuehrerscheinklasse; }
			set 
			{
				if (this._fuehrerscheinklasse != value)
				{
					this._fuehrerscheinklasse = value;
					this.Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Fuehrerscheinklasse"));
				}
			}
		}

		/// <summary>
		/// Gets or sets the KfzKennzeichen of this WgKfzDaten.
		/// </summary>
		/// <value>The value of the KfzKennzeichen attribute has the type string.</value>
		public virtual string KfzKennzeichen
		{
			get { return this._kfzKennzeichen; }
			set 
			{
				if (this._kfzKennzeichen != value)
				{
					this._kfzKennzeichen = value;
					this.Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("KfzKennzeichen"));
				}
			}
		}

		/// <summary>
		/// Gets or sets the AhkKuerzungKontoKfz of this WgKfzDaten.
		/// </summary>
		/// <value>The value of the AhkKuerzungKontoKfz attribute has the type bool.</value>
		[System.ComponentModel.TypeConverter(typeof(Vallalia.ComponentModel.JaNeinConverter))]
		public virtual bool AhkKuerzungKontoKfz
		{
			get { return this._ahkKuerzungKontoKfz; }
			set 
			{
				if (this._ahkKuerzungKontoKfz != value)
				{
					this._ahkKuerzungKontoKfz = value;
					this.Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("AhkKuerzungKontoKfz"));
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the 'Lieferent' property is loaded.
		/// </summary>
		/// <value>Set to <b>true</b> if the 'Lieferent' property is loaded, otherwise <b>false</b>.</value>
		/// <remarks>This property normally is only used internally by the framework. It enables the framework
		/// to distinguish between an empty reference and an uninitialized reference.</remarks>
		[System.ComponentModel.Browsable(false)]
		public bool LieferentLoaded
		{
			get { return this._lieferentLoaded; }
			set { this._lieferentLoaded = value; }
		}

		/// <summary>
		/// Gets or sets the 'Lieferent' id of this WgKfzDaten.
		/// </summary>
		/// <value>The value of the 'Lieferent' property id as long.</value>
		/// <remarks>This property normally is only used internally by the framework. It enables the framework
		/// to work with the 'Lieferent' object id as foreign key even if the 'Lieferent' object itself is not loaded, yet.
		/// </remarks>
		public virtual long LieferentId
		{
			// A loaded reference wins over the stored id, so the result always matches the object
			// when one is present. When only the id was read, the stored field is returned.
			get { return (this.Lieferent != null) ? this.Lieferent.Id : this._lieferentId; }
			set { 
				// Equal ids are ignored entirely: no notification is raised and Changed is not
				// set.
				if (this._lieferentId != value)
				{
					this._lieferentId = value;
					OnPropertyChanged("LieferentId");
					this.Changed = true;
					// An id that differs from the loaded object's Id makes that object stale, so
					// the reference is dropped and marked as not loaded.
					if (this._lieferent != null)
						if (this._lieferent.Id != value)
					{
						// Clearing the reference goes back through the Lieferent setter, which
						// sets LieferentId to 0. Example: with Lieferent.Id 5 and value 7, the id
						// becomes 0 during this call. The next line restores it to 7. Keep that
						// order, or the new id is lost.
						this.Lieferent = null;
						// Resetting the flag lets loading code tell "id known but object not
						// fetched" apart from "no supplier".
						this._lieferentLoaded = false;
						this._lieferentId = value;
						OnPropertyChanged("LieferentId");
					}
				}
			}
		}

		/// <summary>
		/// Sets the 'Lieferent' property without marking the WgKfzDaten as modified.
		/// </summary>
		/// <param name="value">The value to set.</param>
		/// <param name="raisePropertyChanged">Raise this object's property changed event.</param>
		/// <remarks>This methods provides internal access to the 'Lieferent'
		/// property,
		/// which typically will not being used by application developers.</remarks>
		protected internal void SetLieferent(DrariRia.Person value, bool raisePropertyChanged)
		{
			// Assigns the field directly, so Changed stays untouched and the loaded flag is not
			// altered. Callers loading from storage must set LieferentLoaded themselves.
			this._lieferent = value;
			// Keeps the stored id consistent with the reference; null maps to 0, matching what the
			// public setter does.
			if (value == null)
				this._lieferentId = 0;
			else
				this._lieferentId = value.Id;
			if (raisePropertyChanged)
				OnPropertyChanged("Lieferent");
		}

		/// <summary>
		/// Gets or sets a value indicating whether the 'Fahrer' property is loaded.
		/// </summary>
		/// <value>Set to <b>true</b> if the 'Fahrer' property is loaded, otherwise <b>false</b>.</value>
		/// <remarks>This property normally is only used internally by the framework. It enables the framework
		/// to distinguish between an empty reference and an uninitialized reference.</remarks>
		[System.ComponentModel.Browsable(false)]
		public bool FahrerLoaded
		{
			get { return this._fahrerLoaded; }
			set { this._fahrerLoaded = value; }
		}

		/// <summary>
		/// Gets or sets the 'Fahrer' id of this WgKfzDaten.
		/// </summary>
		/// <value>The value of the 'Fahrer' property id as long.</value>
		/// <remarks>This property normally is only used internally by the framework. It enables the framework
		/// to work with the 'Fahrer' object id as foreign key even if the 'Fahrer' object itself is not loaded, yet.
		/// </remarks>
		public virtual long FahrerId
		{
			// A loaded Fahrer takes precedence over the stored id, so the result never disagrees
			// with a present object.
			get { return (this.Fahrer != null) ? this.Fahrer.Id : this._fahrerId; }
			set { 
				// Assigning the current id is a no-op; nothing is raised and Changed stays as it
				// was.
				if (this._fahrerId != value)
				{
					this._fahrerId = value;
					OnPropertyChanged("FahrerId");
					this.Changed = true;
					// Only a loaded driver whose Id differs is discarded. A matching Id leaves the
					// object in place.
					if (this._fahrer != null)
						if (this._fahrer.Id != value)
					{
						// The Fahrer setter called here writes FahrerId = 0 as a side effect. The
						// following assignment puts the requested id back, so these two steps must
						// stay in this order.
						this.Fahrer = null;
						this._fahrerLoaded = false;
						this._fahrerId = value;
						OnPropertyChanged("FahrerId");
					}
				}
			}
		}

		/// <summary>
		/// Sets the 'Fahrer' property without marking the WgKfzDaten as modified.
		/// </summary>
		/// <param name="value">The value to set.</param>
		/// <param name="raisePropertyChanged">Raise this object's property changed event.</param>
		/// <remarks>This methods provides internal access to the 'Fahrer'
		/// property,
		/// which typically will not being used by application developers.</remarks>
		protected internal void SetFahrer(DrariRia.Person value, bool raisePropertyChanged)
		{
			// Bypasses Changed and the FahrerLoaded flag, so this is suited to filling the object
			// from storage without marking it modified.
			this._fahrer = value;
			if (value == null)
				this._fahrerId = 0;
			else
				this._fahrerId = value.Id;
			if (raisePropertyChanged)
				OnPropertyChanged("Fahrer");
		}
		#endregion // Properties


		// methods
		/// <summary>
		/// Determines if two WgKfzDaten are equal by looking at all their public properties.
		/// </summary>
		/// <param name="x">WgKfzDaten to compare to y.</param>
		/// <param name="y">WgKfzDaten to compare to x.</param>
		/// <returns>True if all properties are equal, false otherwise.</returns>
		public static bool BaseObjectEquals(WgKfzDaten x, WgKfzDaten y)
		{
			// Compares with null references treated like empty arrays, and with no property
			// ignored.
			return BaseObjectEquals(x, y, true, null);
		}

		/// <summary>
		/// Determines if two WgKfzDaten are equal by looking at all their public properties.
		/// </summary>
		/// <param name="x">WgKfzDaten to compare to y.</param>
		/// <param name="y">WgKfzDaten to compare to x.</param>
		/// <param name="treatNullAndEmptyArrayAsEqual">Specifies if a null reference is equal to an empty loaded array.</param>
		/// <param name="ignoreProperty">Specifies a predicate for each property not to be taken into account.</param>
		/// <returns>True if all properties are equal, false otherwise.</returns>
		public static bool BaseObjectEquals(WgKfzDaten x, WgKfzDaten y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
		{
			// reference equality, covers equal to null.
			if (x == y)
				return true;
			// check null reference.
			if (x == null || y == null)
				return false;
			// all immediate instance variables must be equal.
			if ((ignoreProperty != null && ignoreProperty("Fahrgestellnummer") || x.Fahrgestellnummer == y.Fahrgestellnummer) && 
				(ignoreProperty != null && ignoreProperty("Hersteller") || x.Hersteller == y.Hersteller) && 
				(ignoreProperty != null && ignoreProperty("LieferentId") || x.LieferentId == y.LieferentId) && 
				(ignoreProperty != null && ignoreProperty("Lieferdatum") || x.Lieferdatum == y.Lieferdatum) && 
				(ignoreProperty != null && ignoreProperty("Rechnungsnummer") || x.Rechnungsnummer == y.Rechnungsnummer) && 
				(ignoreProperty != null && ignoreProperty("Rechnungsdatum") || x.Rechnungsdatum == y.Rechnungsdatum) && 
				(ignoreProperty != null && ignoreProperty("Erstzulassung") || x.Erstzulassung == y.Erstzulassung) && 
				(ignoreProperty != null && ignoreProperty("LieferantTxt") || x.LieferantTxt == y.LieferantTxt) && 
				(ignoreProperty != null && ignoreProperty("Rechnungsbetrag") || x.Rechnungsbetrag == y.Rechnungsbetrag) && 
				(ignoreProperty != null && ignoreProperty("TuevAsu") || x.TuevAsu == y.TuevAsu) && 
				(ignoreProperty != null && ignoreProperty("VersichertBei") || x.VersichertBei == y.VersichertBei) && 
				(ignoreProperty != null && ignoreProperty("Versicherungsnummer") || x.Versicherungsnummer == y.Versicherungsnummer) && 
				(ignoreProperty != null && ignoreProperty("HaftpflichtBetrag") || x.HaftpflichtBetrag == y.HaftpflichtBetrag) && 
				(ignoreProperty != null && ignoreProperty("HaftpflichtProzent") || x.HaftpflichtProzent == y.HaftpflichtProzent) && 
				(ignoreProperty != null && ignoreProperty("KaskoBetrag") || x.KaskoBetrag == y.KaskoBetrag) && 
				(ignoreProperty != null && ignoreProperty("KaskoProzent") || x.KaskoProzent == y.KaskoProzent) && 
				(ignoreProperty != null && ignoreProperty("FahrerTxt") || x.FahrerTxt == y.FahrerTxt) && 
				(ignoreProperty != null && ignoreProperty("FahrerId") || x.FahrerId == y.FahrerId) && 
				(ignoreProperty != null && ignoreProperty("Fuehrerscheinklasse") || x.Fuehrerscheinklasse == y.Fuehrerscheinklasse) && 
				(ignoreProperty != null && ignoreProperty("KfzKennzeichen") || x.KfzKennzeichen == y.KfzKennzeichen) && 
				(ignoreProperty != null && ignoreProperty("AhkKuerzungKontoKfz") || x.AhkKuerzungKontoKfz == y.AhkKuerzungKontoKfz))
				return true;
			// Related persons are compared by id only, so two objects referring to the same Id
			// match even if only one has the person loaded. Each term reads "ignored OR equal",
			// because && binds tighter than ||. Names passed to ignoreProperty must be the exact
			// property names, and the id names stand in for the reference properties.
			return false;
		}
	}
}
