using System;

namespace Vallalia.Hausverwaltung
{
	/// <summary>
	/// Change-tracked value of a Zusatzfeld for one Einheit, kept as a string in Data.
	/// </summary>
	[Serializable]
	public class EinheitZusatzfeld : Vallalia.BaseObject
	{
		public EinheitZusatzfeld() : 
				base()
		{
		}

		private Vallalia.Hausverwaltung.Einheit _einheit;
		private Vallalia.Hausverwaltung.Zusatzfeld _zusatzfeld;
		private string _data;
		private bool _einheitLoaded;
		private long _einheitId;
		private bool _zusatzfeldLoaded;
		private long _zusatzfeldId;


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
				if((_einheit != value))
				{
					_einheit = value;
					this.Changed = true;
					// Null stores id 0. The field is set first so the id setter does not clear it.
					this.EinheitId = (value != null)? value.Id : 0;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Einheit"));
				}
			}
		}

		/// <summary>
		/// Gets or sets the Zusatzfeld.
		/// </summary>
		[Vallalia.ComponentModel.OnReferredDeleted(Vallalia.ComponentModel.DeleteReferrerAction.Cascade)]
		[System.ComponentModel.DefaultValue(	null)]
		public virtual Zusatzfeld Zusatzfeld
		{
			get { return _zusatzfeld; }
			set 
			{
				if((_zusatzfeld != value))
				{
					_zusatzfeld = value;
					this.Changed = true;
					// Same pattern: id 0 means no Zusatzfeld.
					this.ZusatzfeldId = (value != null)? value.Id : 0;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Zusatzfeld"));
				}
			}
		}

		/// <summary>
		/// Gets or sets the Data.
		/// </summary>
		public virtual string Data
		{
			get { return _data; }
			set 
			{
				// String == compares by value, ordinally, so null and "" count as different and
				// switching between them marks a change.
				if((_data != value))
				{
					_data = value;
					this.Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Data"));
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
						// Re-enters this setter with 0. The id is restored on the next lines.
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
		/// Gets or sets the ZusatzfeldLoaded.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public bool ZusatzfeldLoaded
		{
			get { return _zusatzfeldLoaded; }
			set { _zusatzfeldLoaded=value; }
		}
		
		/// <summary>
		/// A shortcut to the id of the referenced Zusatzfeld.
		/// </summary>
		public virtual long ZusatzfeldId
		{
			// A loaded Zusatzfeld's Id overrides the stored id.
			get { return this.Zusatzfeld==null? _zusatzfeldId : this.Zusatzfeld.Id;}
			
			set
			{
				if(_zusatzfeldId == value)
				{
				    // do nothing
				    return;
				}
				
				_zusatzfeldId = value;
                OnPropertyChanged("ZusatzfeldId");                
                this.Changed = true;
                
				if(_zusatzfeld!=null)
				{
					if(_zusatzfeld.Id != value)
					{
						// Setting Zusatzfeld to null re-enters this setter with 0 and overwrites
						// _zusatzfeldId. Reassigning restores it. Example: loaded id 3, set 8
						// gives 8, then 0, then 8.
						this.Zusatzfeld = null;
						_zusatzfeldLoaded = false;
					    _zusatzfeldId = value;
			            OnPropertyChanged("ZusatzfeldId");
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
        protected internal void SetZusatzfeld(Zusatzfeld value, bool raisePropertyChanged)
        {	        
            // Loader path: no Changed flag, and ZusatzfeldLoaded is left to the caller.
            _zusatzfeld = value;
            if(value == null)
            {
                _zusatzfeldId = 0;
            }
            else
            {
                _zusatzfeldId = value.Id;
            }
            
            if(raisePropertyChanged)
            {
                OnPropertyChanged("Zusatzfeld");
            }
        }
            		
		
		#region Equals
		
		public static bool BaseObjectEquals(EinheitZusatzfeld x, EinheitZusatzfeld y)
		{
			return BaseObjectEquals(x, y, true, null);
		}
		
		/// <summary>
		/// Data is compared with string ==, so null and "" differ, as do values differing only in
		/// case.
		/// </summary>
		public static bool BaseObjectEquals(EinheitZusatzfeld x, EinheitZusatzfeld y, bool treatNullAndEmptyArrayAsEqual, System.Predicate<string> ignoreProperty = null)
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
			if((ignoreProperty?.Invoke("ZusatzfeldId") ?? false) || x.ZusatzfeldId == y.ZusatzfeldId)
			{
			if((ignoreProperty?.Invoke("Data") ?? false) || x.Data == y.Data)
			{
			
				return true;
			}}}
			return false;
		
		}
		#endregion Equals
	}
}
