using System;

namespace Vallalia.Hausverwaltung
{
	/// <summary>
	/// Change-tracked record tied to an Einheit and two Person references, with dates, account and
	/// delivery settings.
	/// </summary>
	[Serializable]
	public class EM : Vallalia.BaseObject
	{
		public EM() : 
				base()
		{
		}

		private Vallalia.Hausverwaltung.Einheit _einheit;
		private short _art;
		private short _position;
		private Guid _positionGuid;
		private int _nummer;
		private string _bezeichung;
		private DateTime _beginn;
		private DateTime _ende;
		private DateTime _beginnSollstellung;
		private DrariRia.Person _person;
		private DrariRia.Person _zustaendig;
		private int _konto;
		private bool _steuerpflichtig;
		private bool _eigenbezug;
		private short _zustellung;
		private bool _keinAdressabgleich;
		private bool _leerstand;
		private bool _einheitLoaded;
		private long _einheitId;
		private bool _personLoaded;
		private long _personId;
		private bool _zustaendigLoaded;
		private long _zustaendigId;


// properties



		/// <summary>
		/// Gets or sets the Einheit.
		/// </summary>
		[Vallalia.ComponentModel.OnReferredDeleted(Vallalia.ComponentModel.DeleteReferrerAction.Cascade)]
		[System.ComponentModel.DefaultValue(	null)]
		public virtual Einheit Einheit
		{
			get { return _einheit; }
			set 
			{
				if((_einheit != value))
				{
					_einheit = value;
					this.Changed = true;
					// Null stores id 0. _einheit is set first so the id setter keeps it.
					this.EinheitId = (value != null)? value.Id : 0;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Einheit"));
				}
			}
		}

		/// <summary>
		/// Gets or sets the Art.
		/// </summary>
		[Vallalia.ComponentModel.DisplayFormat("0.")]
		public virtual short Art
		{
			get { return _art; }
			set 
			{
				if((_art != value))
				{
					_art = value;
					this.Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Art"));
				}
			}
		}

		/// <summary>
		/// Gets or sets the Position.
		/// </summary>
		[Vallalia.ComponentModel.DisplayFormat("0.")]
		public virtual short Position
		{
			get { return _position; }
			set 
			{
				if((_position != value))
				{
					_position = value;
					this.Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Position"));
				}
			}
		}

		/// <summary>
		/// Gets or sets the PositionGuid.
		/// </summary>
		public virtual Guid PositionGuid
		{
			get { return _positionGuid; }
			set 
			{
				// Guid.Empty is the default when nothing has been assigned.
				if((_positionGuid != value))
				{
					_positionGuid = value;
					this.Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("PositionGuid"));
				}
			}
		}

		/// <summary>
		/// Gets or sets the Nummer.
		/// </summary>
		[Vallalia.ComponentModel.DisplayFormat("0.")]
		public virtual int Nummer
		{
			get { return _nummer; }
			set 
			{
				if((_nummer != value))
				{
					_nummer = value;
					this.Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Nummer"));
				}
			}
		}

		/// <summary>
		/// Gets or sets the Bezeichung.
		/// </summary>
		public virtual string Bezeichung
		{
			get { return _bezeichung; }
			set 
			{
				if((_bezeichung != value))
				{
					_bezeichung = value;
					this.Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Bezeichung"));
				}
			}
		}

		/// <summary>
		/// Gets or sets the Beginn.
		/// </summary>
		[System.ComponentModel.TypeConverter(typeof(Vallalia.ComponentModel.DateConverter))]
		[Vallalia.ComponentModel.DisplayFormat("dd.MM.yyyy")]
		public virtual DateTime Beginn
		{
			get { return _beginn; }
			set 
			{
				// DateTime comparison is by ticks. An unassigned date stays DateTime.MinValue.
				if((_beginn != value))
				{
					_beginn = value;
					this.Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Beginn"));
				}
			}
		}

		/// <summary>
		/// Gets or sets the Ende.
		/// </summary>
		[System.ComponentModel.TypeConverter(typeof(Vallalia.ComponentModel.DateConverter))]
		[Vallalia.ComponentModel.DisplayFormat("dd.MM.yyyy")]
		public virtual DateTime Ende
		{
			get { return _ende; }
			set 
			{
				if((_ende != value))
				{
					_ende = value;
					this.Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Ende"));
				}
			}
		}

		/// <summary>
		/// Gets or sets the BeginnSollstellung.
		/// </summary>
		[System.ComponentModel.TypeConverter(typeof(Vallalia.ComponentModel.DateConverter))]
		[Vallalia.ComponentModel.DisplayFormat("dd.MM.yyyy")]
		public virtual DateTime BeginnSollstellung
		{
			get { return _beginnSollstellung; }
			set 
			{
				if((_beginnSollstellung != value))
				{
					_beginnSollstellung = value;
					this.Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("BeginnSollstellung"));
				}
			}
		}

		/// <summary>
		/// Gets or sets the Person.
		/// </summary>
		[Vallalia.ComponentModel.OnReferredDeleted(Vallalia.ComponentModel.DeleteReferrerAction.SetNull)]
		[System.ComponentModel.DefaultValue(	null)]
		public virtual DrariRia.Person Person
		{
			get { return _person; }
			set 
			{
				// Person and Zustaendig are independent fields. The same Person may be assigned to
				// both without either affecting the other.
				if((_person != value))
				{
					_person = value;
					this.Changed = true;
					// Null stores id 0, meaning no Person.
					this.PersonId = (value != null)? value.Id : 0;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Person"));
				}
			}
		}

		/// <summary>
		/// Gets or sets the Zustaendig.
		/// </summary>
		[Vallalia.ComponentModel.OnReferredDeleted(Vallalia.ComponentModel.DeleteReferrerAction.SetNull)]
		[System.ComponentModel.DefaultValue(	null)]
		public virtual DrariRia.Person Zustaendig
		{
			get { return _zustaendig; }
			set 
			{
				if((_zustaendig != value))
				{
					_zustaendig = value;
					this.Changed = true;
					// Null stores id 0, meaning no Zustaendig.
					this.ZustaendigId = (value != null)? value.Id : 0;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Zustaendig"));
				}
			}
		}

		/// <summary>
		/// Gets or sets the Konto.
		/// </summary>
		[Vallalia.ComponentModel.DisplayFormat("0.")]
		public virtual int Konto
		{
			get { return _konto; }
			set 
			{
				if((_konto != value))
				{
					_konto = value;
					this.Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Konto"));
				}
			}
		}

		/// <summary>
		/// Gets or sets the Steuerpflichtig.
		/// </summary>
		[System.ComponentModel.TypeConverter(typeof(Vallalia.ComponentModel.JaNeinConverter))]
		public virtual bool Steuerpflichtig
		{
			get { return _steuerpflichtig; }
			set 
			{
				if((_steuerpflichtig != value))
				{
					_steuerpflichtig = value;
					this.Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Steuerpflichtig"));
				}
			}
		}

		/// <summary>
		/// Gets or sets the Eigenbezug.
		/// </summary>
		[System.ComponentModel.TypeConverter(typeof(Vallalia.ComponentModel.JaNeinConverter))]
		public virtual bool Eigenbezug
		{
			get { return _eigenbezug; }
			set 
			{
				if((_eigenbezug != value))
				{
					_eigenbezug = value;
					this.Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Eigenbezug"));
				}
			}
		}

		/// <summary>
		/// Gets or sets the Zustellung.
		/// </summary>
		[Vallalia.ComponentModel.DisplayFormat("0.")]
		public virtual short Zustellung
		{
			get { return _zustellung; }
			set 
			{
				if((_zustellung != value))
				{
					_zustellung = value;
					this.Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Zustellung"));
				}
			}
		}

		/// <summary>
		/// Gets or sets the KeinAdressabgleich.
		/// </summary>
		[System.ComponentModel.TypeConverter(typeof(Vallalia.ComponentModel.JaNeinConverter))]
		public virtual bool KeinAdressabgleich
		{
			get { return _keinAdressabgleich; }
			set 
			{
				if((_keinAdressabgleich != value))
				{
					_keinAdressabgleich = value;
					this.Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("KeinAdressabgleich"));
				}
			}
		}

		/// <summary>
		/// Gets or sets the Leerstand.
		/// </summary>
		[System.ComponentModel.TypeConverter(typeof(Vallalia.ComponentModel.JaNeinConverter))]
		public virtual bool Leerstand
		{
			get { return _leerstand; }
			set 
			{
				if((_leerstand != value))
				{
					_leerstand = value;
					this.Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Leerstand"));
				}
			}
		}
		
		
		
		
		// Load Flags
		
		/// <summary>
		/// Gets or sets the EinheitLoaded.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public bool EinheitLoaded
		{
			get { return _einheitLoaded; }
			set { _einheitLoaded=value; }
		}
		
		/// <summary>
		/// A shortcut to the id of the referenced Einheit.
		/// </summary>
		public virtual long EinheitId
		{
			// A loaded Einheit's Id overrides the stored id.
			get { return this.Einheit==null? _einheitId : this.Einheit.Id;}
			
			set
			{
				if(_einheitId == value)
				{
				    // do nothing
				    return;
				}
				
				_einheitId = value;
                OnPropertyChanged("EinheitId");                
                this.Changed = true;
                
				if(_einheit!=null)
				{
					if(_einheit.Id != value)
					{
						// Clearing re-enters this setter with 0, so the requested id is restored
						// on the next lines.
						this.Einheit = null;
						_einheitLoaded = false;
					    _einheitId = value;
			            OnPropertyChanged("EinheitId");
					}
					
				}		    	
			}
		}
		
		/// <summary>
        /// This function is used by the automatic object loading. Whenevr an object is loaded it 
        /// is put in the cache and its properties are populated. Since references are loaded 
        /// before the referrer we have to avoid to raise the PropertyChanged event and set the 
        /// changed backreference.
        /// </summary>
        protected internal void SetEinheit(Einheit value, bool raisePropertyChanged)
        {	        
            // Loader path: does not set Changed. EinheitLoaded is left unchanged.
            _einheit = value;
            if(value == null)
            {
                _einheitId = 0;
            }
            else
            {
                _einheitId = value.Id;
            }
            
            if(raisePropertyChanged)
            {
                OnPropertyChanged("Einheit");
            }
        }
            		
		
		/// <summary>
		/// Gets or sets the PersonLoaded.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public bool PersonLoaded
		{
			get { return _personLoaded; }
			set { _personLoaded=value;}
		}
		
		/// <summary>
		/// A shortcut to the id of the referenced Person.
		/// </summary>
		public virtual long PersonId
		{
			// A loaded Person's Id overrides the stored id.
			get { return this.Person==null? _personId : this.Person.Id;}
			
			set
			{
				if(_personId == value)
				{
				    // do nothing
				    return;
				}
				
				_personId = value;
                OnPropertyChanged("PersonId");                
                this.Changed = true;
                
				if(_person!=null)
				{
					if(_person.Id != value)
					{
						// Setting Person to null re-enters this setter with 0 and overwrites
						// _personId. Reassigning restores the requested id. PersonId is raised
						// three times in all.
						this.Person = null;
						// Marks Person for reloading under the new id.
						_personLoaded = false;
					    _personId = value;
			            OnPropertyChanged("PersonId");
					}
					
				}		    	
			}
		}
		
		/// <summary>
        /// This function is used by the automatic object loading. Whenevr an object is loaded it 
        /// is put in the cache and its properties are populated. Since references are loaded 
        /// before the referrer we have to avoid to raise the PropertyChanged event and set the 
        /// changed backreference.
        /// </summary>
        protected internal void SetPerson(DrariRia.Person value, bool raisePropertyChanged)
        {	        
            // Loader path: no Changed flag and an optional event. PersonLoaded is not touched.
            _person = value;
            if(value == null)
            {
                _personId = 0;
            }
            else
            {
                _personId = value.Id;
            }
            
            if(raisePropertyChanged)
            {
                OnPropertyChanged("Person");
            }
        }
            		
		
		/// <summary>
		/// Gets or sets the ZustaendigLoaded.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public bool ZustaendigLoaded
		{
			get { return _zustaendigLoaded; }
			set { _zustaendigLoaded=value;}
		}
		
		/// <summary>
		/// A shortcut to the id of the referenced Zustaendig.
		/// </summary>
		public virtual long ZustaendigId
		{
			// A loaded Zustaendig's Id overrides the stored id.
			get { return this.Zustaendig==null? _zustaendigId : this.Zustaendig.Id;}
			
			set
			{
				if(_zustaendigId == value)
				{
				    // do nothing
				    return;
				}
				
				_zustaendigId = value;
                OnPropertyChanged("ZustaendigId");                
                this.Changed = true;
                
				if(_zustaendig!=null)
				{
					if(_zustaendig.Id != value)
					{
						// Re-enters this setter with 0. The assignment below restores the
						// requested id.
						this.Zustaendig = null;
						_zustaendigLoaded = false;
					    _zustaendigId = value;
			            OnPropertyChanged("ZustaendigId");
					}
					
				}		    	
			}
		}
		
		/// <summary>
        /// This function is used by the automatic object loading. Whenevr an object is loaded it 
        /// is put in the cache and its properties are populated. Since references are loaded 
        /// before the referrer we have to avoid to raise the PropertyChanged event and set the 
        /// changed backreference.
        /// </summary>
        protected internal void SetZustaendig(DrariRia.Person value, bool raisePropertyChanged)
        {	        
            // Loader path: no Changed flag. ZustaendigLoaded is not touched.
            _zustaendig = value;
            if(value == null)
            {
                _zustaendigId = 0;
            }
            else
            {
                _zustaendigId = value.Id;
            }
            
            if(raisePropertyChanged)
            {
                OnPropertyChanged("Zustaendig");
            }
        }
            		
		
		#region Equals
		
		public static bool BaseObjectEquals(EM x, EM y)
		{
			return BaseObjectEquals(x, y, true, null);
		}
		
		/// <summary>
		/// Compares every persisted field, with references compared by id only. Load flags and
		/// Changed are not compared. The first mismatch that is not ignored returns false.
		/// </summary>
		public static bool BaseObjectEquals(EM x, EM y, bool treatNullAndEmptyArrayAsEqual, System.Predicate<string> ignoreProperty = null)
		{
		    if(object.ReferenceEquals(x,y))
		    {
	            return true;
		    }
		
		    if(x == null || y == null)
		    {
	            return false;
		    }
		    
			if((ignoreProperty?.Invoke("EinheitId") ?? false) || x.EinheitId == y.EinheitId)
			{
			if((ignoreProperty?.Invoke("Art") ?? false) || x.Art == y.Art)
			{
			if((ignoreProperty?.Invoke("Position") ?? false) || x.Position == y.Position)
			{
			if((ignoreProperty?.Invoke("PositionGuid") ?? false) || x.PositionGuid == y.PositionGuid)
			{
			if((ignoreProperty?.Invoke("Nummer") ?? false) || x.Nummer == y.Nummer)
			{
			// String == compares ordinally, and null differs from "".
			if((ignoreProperty?.Invoke("Bezeichung") ?? false) || x.Bezeichung == y.Bezeichung)
			{
			if((ignoreProperty?.Invoke("Beginn") ?? false) || x.Beginn == y.Beginn)
			{
			if((ignoreProperty?.Invoke("Ende") ?? false) || x.Ende == y.Ende)
			{
			if((ignoreProperty?.Invoke("BeginnSollstellung") ?? false) || x.BeginnSollstellung == y.BeginnSollstellung)
			{
			// Both sides without a Person (id 0) compare equal, even if one side has an unloaded
			// non-zero id that was never set.
			if((ignoreProperty?.Invoke("PersonId") ?? false) || x.PersonId == y.PersonId)
			{
			if((ignoreProperty?.Invoke("ZustaendigId") ?? false) || x.ZustaendigId == y.ZustaendigId)
			{
			if((ignoreProperty?.Invoke("Konto") ?? false) || x.Konto == y.Konto)
			{
			if((ignoreProperty?.Invoke("Steuerpflichtig") ?? false) || x.Steuerpflichtig == y.Steuerpflichtig)
			{
			if((ignoreProperty?.Invoke("Eigenbezug") ?? false) || x.Eigenbezug == y.Eigenbezug)
			{
			if((ignoreProperty?.Invoke("Zustellung") ?? false) || x.Zustellung == y.Zustellung)
			{
			if((ignoreProperty?.Invoke("KeinAdressabgleich") ?? false) || x.KeinAdressabgleich == y.KeinAdressabgleich)
			{
			if((ignoreProperty?.Invoke("Leerstand") ?? false) || x.Leerstand == y.Leerstand)
			{
			
				return true;
			}}}}}}}}}}}}}}}}}
			return false;
		
		}
		#endregion Equals
	}
}
