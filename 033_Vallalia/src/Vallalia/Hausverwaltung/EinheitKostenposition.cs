using System;

namespace Vallalia.Hausverwaltung
{
	/// <summary>
	/// Change-tracked link between an Einheit and a Kostenposition. Each reference is held both as
	/// a loaded object and as a bare id, so a row can exist before its references are loaded.
	/// </summary>
	[Serializable]
	public class EinheitKostenposition : Vallalia.BaseObject
	{
		public EinheitKostenposition() : 
				base()
		{
		}

		private Vallalia.Hausverwaltung.Einheit _einheit;
		private Vallalia.Hausverwaltung.Kostenposition _kostenposition;
		private bool _abrechnen;
		private Vallalia.HvAbrechnungsart _abrechnungsart;
		private decimal _anteil;
		private bool _einheitLoaded;
		private long _einheitId;
		private bool _kostenpositionLoaded;
		private long _kostenpositionId;


// properties



		/// <summary>
		/// Gets or sets the Einheit.
		/// </summary>
		[Vallalia.ComponentModel.OnReferredDeleted(Vallalia.ComponentModel.DeleteReferrerAction.Cascade)]
		[System.ComponentModel.DefaultValue(	null)]
		[Vallalia.ComponentModel.Required(true)]
		public virtual Einheit Einheit
		{
			get { return _einheit; }
			set 
			{
				// Reference comparison, so assigning a different instance with the same Id still
				// counts as a change.
				if((_einheit != value))
				{
					_einheit = value;
					this.Changed = true;
					// A null reference is stored as id 0, so 0 means "no Einheit". Because
					// _einheit already holds value here, the EinheitId setter never drops the
					// object just assigned.
					this.EinheitId = (value != null)? value.Id : 0;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Einheit"));
				}
			}
		}

		/// <summary>
		/// Gets or sets the Kostenposition.
		/// </summary>
		[Vallalia.ComponentModel.OnReferredDeleted(Vallalia.ComponentModel.DeleteReferrerAction.Cascade)]
		[System.ComponentModel.DefaultValue(	null)]
		[Vallalia.ComponentModel.Required(true)]
		public virtual Kostenposition Kostenposition
		{
			get { return _kostenposition; }
			set 
			{
				if((_kostenposition != value))
				{
					_kostenposition = value;
					this.Changed = true;
					// A null reference is stored as id 0. _kostenposition is assigned first so the
					// KostenpositionId setter does not see a mismatch and clear it again.
					this.KostenpositionId = (value != null)? value.Id : 0;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Kostenposition"));
				}
			}
		}

		/// <summary>
		/// Gets or sets the Abrechnen.
		/// </summary>
		[System.ComponentModel.TypeConverter(typeof(Vallalia.ComponentModel.JaNeinConverter))]
		public virtual bool Abrechnen
		{
			get { return _abrechnen; }
			set 
			{
				if((_abrechnen != value))
				{
					_abrechnen = value;
					this.Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Abrechnen"));
				}
			}
		}

		/// <summary>
		/// Gets or sets the Abrechnungsart.
		/// </summary>
		public virtual Vallalia.HvAbrechnungsart Abrechnungsart
		{
			get { return _abrechnungsart; }
			set 
			{
				if((_abrechnungsart != value))
				{
					_abrechnungsart = value;
					this.Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Abrechnungsart"));
				}
			}
		}

		/// <summary>
		/// Gets or sets the Anteil.
		/// </summary>
		[Vallalia.ComponentModel.DisplayFormat("0.")]
		public virtual decimal Anteil
		{
			// Decimal equality ignores scale, so changing 1.0 to 1.00 is not a change and raises
			// no event.
			get { return _anteil; }
			set 
			{
				if((_anteil != value))
				{
					_anteil = value;
					this.Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Anteil"));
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
			// A loaded reference wins over the stored id, so the two cannot disagree while the
			// object is present.
			get { return this.Einheit==null? _einheitId : this.Einheit.Id;}
			
			set
			{
				// An unchanged id is a no-op: no event, and Changed stays as it was.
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
						// Setting Einheit to null re-enters this setter with 0 and overwrites
						// _einheitId. The next line restores the requested id. Example: Einheit 5
						// loaded, EinheitId = 7 gives _einheitId 7, then 0, then 7 again, with
						// EinheitId raised three times.
						this.Einheit = null;
						// Marks the reference for reloading under the new id.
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
            // Sets fields directly, so Changed is left untouched and EinheitLoaded is not updated
            // here.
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
		/// Gets or sets the KostenpositionLoaded.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public bool KostenpositionLoaded
		{
			get { return _kostenpositionLoaded; }
			set { _kostenpositionLoaded=value; }
		}
		
		/// <summary>
		/// A shortcut to the id of the referenced Kostenposition.
		/// </summary>
		public virtual long KostenpositionId
		{
			// A loaded Kostenposition's Id takes precedence over the stored id.
			get { return this.Kostenposition==null? _kostenpositionId : this.Kostenposition.Id;}
			
			set
			{
				if(_kostenpositionId == value)
				{
				    // do nothing
				    return;
				}
				
				_kostenpositionId = value;
                OnPropertyChanged("KostenpositionId");                
                this.Changed = true;
                
				if(_kostenposition!=null)
				{
					if(_kostenposition.Id != value)
					{
						// Clearing the reference re-enters this setter with 0, so the id is
						// reassigned right after and the event raised again.
						this.Kostenposition = null;
						_kostenpositionLoaded = false;
					    _kostenpositionId = value;
			            OnPropertyChanged("KostenpositionId");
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
        protected internal void SetKostenposition(Kostenposition value, bool raisePropertyChanged)
        {	        
            // Bypasses Changed so loading does not mark the object dirty. KostenpositionLoaded is
            // left to the caller.
            _kostenposition = value;
            if(value == null)
            {
                _kostenpositionId = 0;
            }
            else
            {
                _kostenpositionId = value.Id;
            }
            
            if(raisePropertyChanged)
            {
                OnPropertyChanged("Kostenposition");
            }
        }
            		
		
		#region Equals
		
		/// <summary>
		/// Compares ids rather than referenced instances, and ignores load flags and Changed. Two
		/// unsaved objects with null references compare equal on id 0.
		/// </summary>
		public static bool BaseObjectEquals(EinheitKostenposition x, EinheitKostenposition y)
		{
			return BaseObjectEquals(x, y, true, null);
		}
		
		public static bool BaseObjectEquals(EinheitKostenposition x, EinheitKostenposition y, bool treatNullAndEmptyArrayAsEqual, System.Predicate<string> ignoreProperty = null)
		{
		    // The same instance, or both null, is equal.
		    if(object.ReferenceEquals(x,y))
		    {
	            return true;
		    }
		
		    if(x == null || y == null)
		    {
	            return false;
		    }
		    
			// A field counts as matching when ignoreProperty returns true for its exact property
			// name. Names must match these literals.
			if((ignoreProperty?.Invoke("EinheitId") ?? false) || x.EinheitId == y.EinheitId)
			{
			if((ignoreProperty?.Invoke("KostenpositionId") ?? false) || x.KostenpositionId == y.KostenpositionId)
			{
			if((ignoreProperty?.Invoke("Abrechnen") ?? false) || x.Abrechnen == y.Abrechnen)
			{
			if((ignoreProperty?.Invoke("Abrechnungsart") ?? false) || x.Abrechnungsart == y.Abrechnungsart)
			{
			if((ignoreProperty?.Invoke("Anteil") ?? false) || x.Anteil == y.Anteil)
			{
			
				return true;
			}}}}}
			return false;
		
		}
		#endregion Equals
	}
}
