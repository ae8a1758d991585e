using System;

namespace Vallalia.Hausverwaltung
{
	/// <summary>
	/// Change-tracked occupant count of an Einheit valid from the date in Per.
	/// </summary>
	[Serializable]
	public class EinheitPersonen : Vallalia.BaseObject
	{
		public EinheitPersonen() : 
				base()
		{
		}

		private Vallalia.Hausverwaltung.Einheit _einheit;
		private DateTime _per;
		private short _anzahl;
		private bool _einheitLoaded;
		private long _einheitId;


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
					// Null stores id 0. The field is assigned first, so the id setter keeps this
					// object.
					this.EinheitId = (value != null)? value.Id : 0;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Einheit"));
				}
			}
		}

		/// <summary>
		/// Gets or sets the Per.
		/// </summary>
		[System.ComponentModel.TypeConverter(typeof(Vallalia.ComponentModel.DateConverter))]
		[Vallalia.ComponentModel.DisplayFormat("dd.MM.yyyy")]
		[Vallalia.ComponentModel.Required(true)]
		public virtual DateTime Per
		{
			get { return _per; }
			set 
			{
				if((_per != value))
				{
					// DateTime != compares ticks only, so a change of Kind alone is not tracked.
					_per = value;
					this.Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Per"));
				}
			}
		}

		/// <summary>
		/// Gets or sets the Anzahl.
		/// </summary>
		[Vallalia.ComponentModel.DisplayFormat("0.")]
		public virtual short Anzahl
		{
			get { return _anzahl; }
			set 
			{
				if((_anzahl != value))
				{
					_anzahl = value;
					this.Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Anzahl"));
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
						// Clearing the reference re-enters this setter with 0, so the following
						// line restores the requested id.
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
            // Used while loading: Changed is not set and the event is optional.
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
            		
		
		#region Equals
		
		public static bool BaseObjectEquals(EinheitPersonen x, EinheitPersonen y)
		{
			return BaseObjectEquals(x, y, true, null);
		}
		
		/// <summary>
		/// Equal when Einheit id, Per (ticks) and Anzahl all match or are ignored. Reference
		/// identity and load state play no part.
		/// </summary>
		public static bool BaseObjectEquals(EinheitPersonen x, EinheitPersonen y, bool treatNullAndEmptyArrayAsEqual, System.Predicate<string> ignoreProperty = null)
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
			if((ignoreProperty?.Invoke("Per") ?? false) || x.Per == y.Per)
			{
			if((ignoreProperty?.Invoke("Anzahl") ?? false) || x.Anzahl == y.Anzahl)
			{
			
				return true;
			}}}
			return false;
		
		}
		#endregion Equals
	}
}
