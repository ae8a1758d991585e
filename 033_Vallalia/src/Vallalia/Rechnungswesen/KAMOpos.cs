/*
 * Holds one open-item row tied to a Mandant and a KAMBuchung, with an amount, a due date, a
 * booking text and links to a Gegenkonto, a BuchungBilanzBase entry, two Kostenstelle objects and
 * a Steuerschluessel. Each of the seven references has an Int64 key field and a Loaded flag beside
 * it. Reference setters copy the new Id into the key, key setters drop an attached object whose Id
 * differs, and the Set methods attach objects without marking the row changed. Every real change
 * sets Changed and raises PropertyChanged. BaseObjectEquals compares two rows through the keys and
 * values.
 */
namespace Vallalia.Rechnungswesen
{
	using System;
	using Vallalia;
	using System.ComponentModel;
	using Vallalia.Framework;
	using Vallalia.Rechnungswesen;
	using DrariRia;

		/// <summary>
	/// Die Klasse <b>KAMOpos</b> kapselt alle Daten
	/// der  Businesstabelle <b>KAMOpos</b>.<br/>
	/// </summary>

	[Serializable()]
	public class KAMOpos : BaseObject
	{

		private	Mandant _mandant;  
		private	KAMBuchung _kAMBuchung;  
		private	Konto _gegenkonto;  
		/// <summary>
		/// Reference to a BuchungBilanzBase; its numeric key is kept in _oposIdId and exposed as
		/// OposIdId.
		/// </summary>
		private	BuchungBilanzBase _oposId;  
		private	Decimal _betrag;  
		private	Kostenstelle _kostenstelle;  
		/// <summary>
		/// Typed Kostenstelle like _kostenstelle, but tracked with its own key and flag, so the two
		/// links change independently.
		/// </summary>
		private	Kostenstelle _kostentraeger;  
		private	DateTime _faelligAm;  
		private	String _buchungstext;  
		private	Steuerschluessel _steuerschluessel;  
		
		/// <summary>
		/// Each reference below has such a pair. The key is returned only while the reference is
		/// null, and the flag is cleared only when the key setter drops a mismatching reference.
		/// </summary>
		private Boolean _mandantLoaded;
		private Int64 _mandantId;
		
		private Boolean _kAMBuchungLoaded;
		private Int64 _kAMBuchungId;
		
		private Boolean _gegenkontoLoaded;
		private Int64 _gegenkontoId;
		
		private Boolean _oposIdLoaded;
		private Int64 _oposIdId;
		
		private Boolean _kostenstelleLoaded;
		private Int64 _kostenstelleId;
		
		private Boolean _kostentraegerLoaded;
		private Int64 _kostentraegerId;
		
		private Boolean _steuerschluesselLoaded;
		private Int64 _steuerschluesselId;
		

		public KAMOpos()
		{
		}
		
		[Vallalia.ComponentModel.Required(true)]
		[Vallalia.ComponentModel.OnReferredDeleted(Vallalia.ComponentModel.DeleteReferrerAction.Cascade)]
		[DefaultValue(null)]
		public virtual Mandant Mandant
		{
			get 
			{
				return _mandant;
			}
			set 
			{
				// The field comes before the key: when MandantId runs, _mandant already is the new
				// object, so its mismatch check finds equal Ids and keeps it. Null gives key 0.
				if (!object.ReferenceEquals(this._mandant, value))
				{
					this._mandant = value;
					Changed = true;
					if (value == null)
					{
						MandantId = 0;
					}
					else
					{
						MandantId = value.Id;
					}
					OnPropertyChanged(new PropertyChangedEventArgs("Mandant"));
				}
			}
		}
		
		
		[Vallalia.ComponentModel.Required(true)]
		[Vallalia.ComponentModel.OnReferredDeleted(Vallalia.ComponentModel.DeleteReferrerAction.Cascade)]
		[DefaultValue(null)]
		public virtual KAMBuchung KAMBuchung
		{
			get 
			{
				return _kAMBuchung;
			}
			set 
			{
				if (!object.ReferenceEquals(this._kAMBuchung, value))
				{
					this._kAMBuchung = value;
					Changed = true;
					if (value == null)
					{
						KAMBuchungId = 0;
					}
					else
					{
						KAMBuchungId = value.Id;
					}
					OnPropertyChanged(new PropertyChangedEventArgs("KAMBuchung"));
				}
			}
		}
		
		
		/// <summary>
		/// Carries no Required attribute, unlike Mandant and KAMBuchung; a null value leaves
		/// GegenkontoId at 0.
		/// </summary>
		[DefaultValue(null)]
		public virtual Konto Gegenkonto
		{
			get 
			{
				return _gegenkonto;
			}
			set 
			{
				if (!object.ReferenceEquals(this._gegenkonto, value))
				{
					this._gegenkonto = value;
					Changed = true;
					if (value == null)
					{
						GegenkontoId = 0;
					}
					else
					{
						GegenkontoId = value.Id;
					}
					OnPropertyChanged(new PropertyChangedEventArgs("Gegenkonto"));
				}
			}
		}
		
		
		[DefaultValue(null)]
		public virtual BuchungBilanzBase OposId
		{
			get 
			{
				return _oposId;
			}
			set 
			{
				if (!object.ReferenceEquals(this._oposId, value))
				{
					this._oposId = value;
					Changed = true;
					if (value == null)
					{
						OposIdId = 0;
					}
					else
					{
						OposIdId = value.Id;
					}
					OnPropertyChanged(new PropertyChangedEventArgs("OposId"));
				}
			}
		}
		
		[Vallalia.ComponentModel.DisplayFormat("0.00")]
		public virtual Decimal Betrag
		{
			get 
			{
				return _betrag;
			}
			set 
			{
				// Decimal != ignores scale, so 10.5 replaced by 10.50 is no change and the field
				// keeps 10.5.
				if (this._betrag != value)
				{
					this._betrag = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Betrag"));
				}
			}
		}
		
		
		[DefaultValue(null)]
		public virtual Kostenstelle Kostenstelle
		{
			get 
			{
				return _kostenstelle;
			}
			set 
			{
				if (!object.ReferenceEquals(this._kostenstelle, value))
				{
					this._kostenstelle = value;
					Changed = true;
					if (value == null)
					{
						KostenstelleId = 0;
					}
					else
					{
						KostenstelleId = value.Id;
					}
					OnPropertyChanged(new PropertyChangedEventArgs("Kostenstelle"));
				}
			}
		}
		
		
		[DefaultValue(null)]
		public virtual Kostenstelle Kostentraeger
		{
			get 
			{
				return _kostentraeger;
			}
			set 
			{
				if (!object.ReferenceEquals(this._kostentraeger, value))
				{
					this._kostentraeger = value;
					Changed = true;
					if (value == null)
					{
						KostentraegerId = 0;
					}
					else
					{
						KostentraegerId = value.Id;
					}
					OnPropertyChanged(new PropertyChangedEventArgs("Kostentraeger"));
				}
			}
		}
		
		[TypeConverter(typeof(Vallalia.ComponentModel.DateConverter))]
		[Vallalia.ComponentModel.DisplayFormat("dd.MM.yyyy")]
		public virtual DateTime FaelligAm
		{
			get 
			{
				return _faelligAm;
			}
			set 
			{
				// DateTime != compares ticks only, so a value that differs just in DateTimeKind
				// counts as unchanged and is not stored.
				if (this._faelligAm != value)
				{
					this._faelligAm = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("FaelligAm"));
				}
			}
		}
		
		
		public virtual String Buchungstext
		{
			get 
			{
				return _buchungstext;
			}
			set 
			{
				// String != compares by value; an equal string from another instance raises
				// nothing.
				if (this._buchungstext != value)
				{
					this._buchungstext = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Buchungstext"));
				}
			}
		}
		
		
		[DefaultValue(null)]
		public virtual Steuerschluessel Steuerschluessel
		{
			get 
			{
				return _steuerschluessel;
			}
			set 
			{
				if (!object.ReferenceEquals(this._steuerschluessel, value))
				{
					this._steuerschluessel = value;
					Changed = true;
					if (value == null)
					{
						SteuerschluesselId = 0;
					}
					else
					{
						SteuerschluesselId = value.Id;
					}
					OnPropertyChanged(new PropertyChangedEventArgs("Steuerschluessel"));
				}
			}
		}
		

		[Browsable(false)]
		public Boolean MandantLoaded
		{
			get
			{
				return _mandantLoaded;
			}
			set
			{
				// No side effects. The Mandant setter never touches this flag; only the MandantId
				// setter resets it to false.
				_mandantLoaded = value;
			}
		}
		
			
		public virtual Int64 MandantId
		{
			get
			{
				 // Returns the attached Mandant's Id while there is one, so _mandantId shows only
				 // when the reference is null, for example after a key-only assignment.
				 if(this.Mandant != null)
					return this.Mandant.Id;
				else
					return _mandantId;
			}
			set
			{
				// Guards on the stored field, not on the getter, so assigning the value already in
				// _mandantId does nothing and leaves any attached Mandant in place.
				if (_mandantId != value)
				{
					_mandantId = value;
					OnPropertyChanged("MandantId");
					Changed = true;
					// Example: a Mandant with Id 4 is attached and MandantId is set to 9. Clearing
					// Mandant re-enters this setter with 0, so the field drops to 0 and MandantId
					// is raised for 0. The reassignment below restores 9 and raises the event
					// again, leaving key 9 with no reference.
					if (_mandant != null && _mandant.Id != value)
					{
						this.Mandant = null;
						_mandantLoaded = false;
						_mandantId = value;
						OnPropertyChanged("MandantId");
					}
				}
			}
		}
			
		/// <summary>
		/// Sets reference and key directly: Changed is not set, no MandantId event is raised, and
		/// MandantLoaded stays unchanged. The Mandant event fires only when raisePropertyChanged is
		/// true.
		/// </summary>
		protected internal void SetMandant(Mandant value, Boolean raisePropertyChanged)
		{
			_mandant = value;
			if(value == null)
			{
				_mandantId = 0;
			}
			else
			{
				_mandantId = value.Id;
			}
			if (raisePropertyChanged)
			{
				OnPropertyChanged("Mandant");
			}
		}

		[Browsable(false)]
		public Boolean KAMBuchungLoaded
		{
			get
			{
				return _kAMBuchungLoaded;
			}
			set
			{
				_kAMBuchungLoaded = value;
			}
		}
		
			
		public virtual Int64 KAMBuchungId
		{
			get
			{
				 if(this.KAMBuchung != null)
					return this.KAMBuchung.Id;
				else
					return _kAMBuchungId;
			}
			set
			{
				if (_kAMBuchungId != value)
				{
					_kAMBuchungId = value;
					OnPropertyChanged("KAMBuchungId");
					Changed = true;
					// Same restore-after-clear sequence as MandantId: clearing KAMBuchung resets
					// the key to 0 before it is set back.
					if (_kAMBuchung != null && _kAMBuchung.Id != value)
					{
						this.KAMBuchung = null;
						_kAMBuchungLoaded = false;
						_kAMBuchungId = value;
						OnPropertyChanged("KAMBuchungId");
					}
				}
			}
		}
			
		protected internal void SetKAMBuchung(KAMBuchung value, Boolean raisePropertyChanged)
		{
			_kAMBuchung = value;
			if(value == null)
			{
				_kAMBuchungId = 0;
			}
			else
			{
				_kAMBuchungId = value.Id;
			}
			if (raisePropertyChanged)
			{
				OnPropertyChanged("KAMBuchung");
			}
		}

		[Browsable(false)]
		public Boolean GegenkontoLoaded
		{
			get
			{
				return _gegenkontoLoaded;
			}
			set
			{
				_gegenkontoLoaded = value;
			}
		}
		
			
		public virtual Int64 GegenkontoId
		{
			get
			{
				 if(this.Gegenkonto != null)
					return this.Gegenkonto.Id;
				else
					return _gegenkontoId;
			}
			set
			{
				if (_gegenkontoId != value)
				{
					_gegenkontoId = value;
					OnPropertyChanged("GegenkontoId");
					Changed = true;
					// A Gegenkonto whose Id differs is dropped and GegenkontoLoaded cleared, so
					// only the new key remains.
					if (_gegenkonto != null && _gegenkonto.Id != value)
					{
						this.Gegenkonto = null;
						_gegenkontoLoaded = false;
						_gegenkontoId = value;
						OnPropertyChanged("GegenkontoId");
					}
				}
			}
		}
			
		/// <summary>
		/// Attaching null here sets GegenkontoId to 0 without marking the row changed.
		/// </summary>
		protected internal void SetGegenkonto(Konto value, Boolean raisePropertyChanged)
		{
			_gegenkonto = value;
			if(value == null)
			{
				_gegenkontoId = 0;
			}
			else
			{
				_gegenkontoId = value.Id;
			}
			if (raisePropertyChanged)
			{
				OnPropertyChanged("Gegenkonto");
			}
		}

		[Browsable(false)]
		public Boolean OposIdLoaded
		{
			get
			{
				return _oposIdLoaded;
			}
			set
			{
				_oposIdLoaded = value;
			}
		}
		
			
		public virtual Int64 OposIdId
		{
			get
			{
				 if(this.OposId != null)
					return this.OposId.Id;
				else
					return _oposIdId;
			}
			set
			{
				if (_oposIdId != value)
				{
					_oposIdId = value;
					OnPropertyChanged("OposIdId");
					Changed = true;
					// As with the other keys, an OposId object whose Id differs is dropped and
					// OposIdLoaded cleared.
					if (_oposId != null && _oposId.Id != value)
					{
						this.OposId = null;
						_oposIdLoaded = false;
						_oposIdId = value;
						OnPropertyChanged("OposIdId");
					}
				}
			}
		}
			
		protected internal void SetOposId(BuchungBilanzBase value, Boolean raisePropertyChanged)
		{
			_oposId = value;
			if(value == null)
			{
				_oposIdId = 0;
			}
			else
			{
				_oposIdId = value.Id;
			}
			if (raisePropertyChanged)
			{
				OnPropertyChanged("OposId");
			}
		}

		[Browsable(false)]
		public Boolean KostenstelleLoaded
		{
			get
			{
				return _kostenstelleLoaded;
			}
			set
			{
				_kostenstelleLoaded = value;
			}
		}
		
			
		public virtual Int64 KostenstelleId
		{
			get
			{
				 // An attached Kostenstelle wins over _kostenstelleId, so the field may hold an
				 // older key that never shows.
				 if(this.Kostenstelle != null)
					return this.Kostenstelle.Id;
				else
					return _kostenstelleId;
			}
			set
			{
				if (_kostenstelleId != value)
				{
					_kostenstelleId = value;
					OnPropertyChanged("KostenstelleId");
					Changed = true;
					if (_kostenstelle != null && _kostenstelle.Id != value)
					{
						this.Kostenstelle = null;
						_kostenstelleLoaded = false;
						_kostenstelleId = value;
						OnPropertyChanged("KostenstelleId");
					}
				}
			}
		}
			
		protected internal void SetKostenstelle(Kostenstelle value, Boolean raisePropertyChanged)
		{
			_kostenstelle = value;
			if(value == null)
			{
				_kostenstelleId = 0;
			}
			else
			{
				_kostenstelleId = value.Id;
			}
			if (raisePropertyChanged)
			{
				OnPropertyChanged("Kostenstelle");
			}
		}

		[Browsable(false)]
		public Boolean KostentraegerLoaded
		{
			get
			{
				return _kostentraegerLoaded;
			}
			set
			{
				_kostentraegerLoaded = value;
			}
		}
		
			
		public virtual Int64 KostentraegerId
		{
			get
			{
				 if(this.Kostentraeger != null)
					return this.Kostentraeger.Id;
				else
					return _kostentraegerId;
			}
			set
			{
				if (_kostentraegerId != value)
				{
					_kostentraegerId = value;
					OnPropertyChanged("KostentraegerId");
					Changed = true;
					// Checks only _kostentraeger, never _kostenstelle, even when both hold the
					// same Kostenstelle object.
					if (_kostentraeger != null && _kostentraeger.Id != value)
					{
						this.Kostentraeger = null;
						_kostentraegerLoaded = false;
						_kostentraegerId = value;
						OnPropertyChanged("KostentraegerId");
					}
				}
			}
		}
			
		/// <summary>
		/// Touches only the Kostentraeger pair, although both cost fields hold Kostenstelle
		/// objects.
		/// </summary>
		protected internal void SetKostentraeger(Kostenstelle value, Boolean raisePropertyChanged)
		{
			_kostentraeger = value;
			if(value == null)
			{
				_kostentraegerId = 0;
			}
			else
			{
				_kostentraegerId = value.Id;
			}
			if (raisePropertyChanged)
			{
				OnPropertyChanged("Kostentraeger");
			}
		}

		[Browsable(false)]
		public Boolean SteuerschluesselLoaded
		{
			get
			{
				return _steuerschluesselLoaded;
			}
			set
			{
				_steuerschluesselLoaded = value;
			}
		}
		
			
		public virtual Int64 SteuerschluesselId
		{
			get
			{
				 if(this.Steuerschluessel != null)
					return this.Steuerschluessel.Id;
				else
					return _steuerschluesselId;
			}
			set
			{
				if (_steuerschluesselId != value)
				{
					_steuerschluesselId = value;
					OnPropertyChanged("SteuerschluesselId");
					Changed = true;
					if (_steuerschluessel != null && _steuerschluessel.Id != value)
					{
						this.Steuerschluessel = null;
						_steuerschluesselLoaded = false;
						_steuerschluesselId = value;
						OnPropertyChanged("SteuerschluesselId");
					}
				}
			}
		}
			
		/// <summary>
		/// Attaching a Steuerschluessel here sets SteuerschluesselId from its Id without marking
		/// the row changed.
		/// </summary>
		protected internal void SetSteuerschluessel(Steuerschluessel value, Boolean raisePropertyChanged)
		{
			_steuerschluessel = value;
			if(value == null)
			{
				_steuerschluesselId = 0;
			}
			else
			{
				_steuerschluesselId = value.Id;
			}
			if (raisePropertyChanged)
			{
				OnPropertyChanged("Steuerschluessel");
			}
		}

		public static Boolean BaseObjectEquals(KAMOpos x, KAMOpos y)
		{
            // Passes true and no predicate, so all ten properties are compared.
            return BaseObjectEquals(x, y, true);
		}

        public static Boolean BaseObjectEquals(KAMOpos x, KAMOpos y, Boolean treatNullAndEmptyArrayAsEqual, System.Predicate<string> ignoreProperty = null)
        {
            // The same instance, or both null, gives true; exactly one null gives false.
            if (object.ReferenceEquals(x, y))
            {
                return true;
            }

            if (x == null || y == null)
            {
                return false;   
            }

			// The chain checks properties in declaration order and returns false at the first one
			// that differs and is not ignored. The predicate is asked before each value
			// comparison, so it runs for every property reached even when values match. References
			// count as equal when their Ids match, so two different Konto instances with the same
			// Id pass.
			if((ignoreProperty != null && ignoreProperty("MandantId") == true) || x.MandantId == y.MandantId)
			{
				if((ignoreProperty != null && ignoreProperty("KAMBuchungId") == true) || x.KAMBuchungId == y.KAMBuchungId)
				{
					if((ignoreProperty != null && ignoreProperty("GegenkontoId") == true) || x.GegenkontoId == y.GegenkontoId)
					{
						if((ignoreProperty != null && ignoreProperty("OposIdId") == true) || x.OposIdId == y.OposIdId)
						{
							// Decimal equality ignores scale, so 10.5 and 10.50 match.
							if((ignoreProperty != null && ignoreProperty("Betrag") == true) || x.Betrag == y.Betrag)
							{
								if((ignoreProperty != null && ignoreProperty("KostenstelleId") == true) || x.KostenstelleId == y.KostenstelleId)
								{
									if((ignoreProperty != null && ignoreProperty("KostentraegerId") == true) || x.KostentraegerId == y.KostentraegerId)
									{
										// Compares ticks only; DateTimeKind is ignored.
										if((ignoreProperty != null && ignoreProperty("FaelligAm") == true) || x.FaelligAm == y.FaelligAm)
										{
											if((ignoreProperty != null && ignoreProperty("Buchungstext") == true) || x.Buchungstext == y.Buchungstext)
											{
												if((ignoreProperty != null && ignoreProperty("SteuerschluesselId") == true) || x.SteuerschluesselId == y.SteuerschluesselId)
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
            return false;
        }
		
	}
}
