/*
 * Links one appointment record (KalEreignis) to a VorgangId and a BereichsNr, and keeps the
 * appointment both as a cached object and as a bare Id. The KalEreignis setter and the
 * KalEreignisId setter feed into each other. Assigning an object copies its Id through the Id
 * setter, and writing a different Id drops the cached object. SetKalEreignis fills both without
 * setting Changed. Equality compares the Id rather than the object.
 */
using System;
using System.ComponentModel;
using Vallalia;
using Vallalia.ComponentModel;

namespace Vallalia.Kanzlei
{
	/// <summary>
	/// Enthält alle Termine im Zusammenhang mit einem Vorgang.
    /// 
	/// </summary>
	[Serializable()]     
	public class KalEreignisVorgang : Vallalia.BaseObject
	{
	    public KalEreignisVorgang()
	    {
	    }
	    
    	    /// <summary>
    	    /// A new value first sets Changed and then routes the Id through KalEreignisId, which
    	    /// raises KalEreignisId only if the Id really changes, before the KalEreignis
    	    /// notification fires; null stores Id 0.
    	    /// </summary>
    	    [System.ComponentModel.DefaultValue(null)]
    	    [Required(true)]              
    	    [OnReferredDeletedAttribute(Vallalia.ComponentModel.DeleteReferrerAction.Cascade)]
    	    public virtual KalEreignisBase KalEreignis
    	    {
    	        get
    	        {
    	            return _kalEreignis;
    	        }
    	        set
    	        {
    	            if (this._kalEreignis != value)
    	            {
    	                _kalEreignis = value;
    	                Changed = true;
    	                this.KalEreignisId = value != null ? value.Id : 0;
    	                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("KalEreignis"));
    	            }
    	        }

    	    }
    	    private KalEreignisBase _kalEreignis; 
    	    [Required(true)]                                          
    	    [DisplayFormatAttribute("0.")]                 
    	    public virtual Int64 BereichsNr
    	    {
    	        get
    	        {
    	            return _bereichsNr;
    	        }
    	        set
    	        {
    	            if (this._bereichsNr != value)
    	            {
    	                _bereichsNr = value;
    	                Changed = true;
    	                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("BereichsNr"));
    	            }
    	        }

    	    }
    	    private Int64 _bereichsNr; 
    	                     
    	    /// <summary>
    	    /// Held only as a number; unlike KalEreignis there is no object, Loaded flag or Set
    	    /// method for it.
    	    /// </summary>
    	    [DisplayFormatAttribute("0.")]                 
    	    public virtual Int64 VorgangId
    	    {
    	        get
    	        {
    	            return _vorgangId;
    	        }
    	        set
    	        {
    	            if (this._vorgangId != value)
    	            {
    	                _vorgangId = value;
    	                Changed = true;
    	                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("VorgangId"));
    	            }
    	        }

    	    }
    	    private Int64 _vorgangId;
    
    		#region Einige Routinen fuer das Laden der Referenzen
    
    		#region KalEreignis
    		/// <summary>
    		/// A plain flag with no side effects; within this class it is only ever reset to false,
    		/// by the KalEreignisId setter.
    		/// </summary>
    		[Browsable(false)]
    		public bool KalEreignisLoaded
    		{
    			get
    			{
    				return _kalEreignisLoaded;
    			}
    			set
    			{
    				_kalEreignisLoaded = value;
    			}
    		}
    		private bool _kalEreignisLoaded;
    		
    		/// <summary>
    		/// Bestimmt die Id des Referenzobjekts
    		/// </summary>
    		public virtual Int64 KalEreignisId
    		{
    			get
    			{
    				// A cached object's current Id takes precedence over the stored field; the
    				// field is read only while no object is held.
    				return KalEreignis?.Id ?? _kalEreignisId;
    			}
    			set
    			{
    				
    				if (value == _kalEreignisId) return;
    				
    				_kalEreignisId = value;
    				OnPropertyChanged("KalEreignisId");
    				Changed = true;
    				
    				// Example: cached object has Id 5, caller sets 7. The field becomes 7, then
    				// KalEreignis = null re-enters this setter with 0 and stores 0, so the lines
    				// below clear the Loaded flag, write 7 again and notify; the getter then
    				// returns 7.
    				if (this._kalEreignis != null && this._kalEreignis.Id != value)
    				{
    					this.KalEreignis = null;
    					KalEreignisLoaded = false;
    					_kalEreignisId = value;
    					
    					OnPropertyChanged("KalEreignisId");
    				}
    			}
    		}
    		private  long _kalEreignisId;
    
    		/// <summary>
    		/// Bypasses both property setters, so Changed and KalEreignisLoaded stay as they were,
    		/// and the only notification is the optional KalEreignis one; null resets the stored Id
    		/// to 0.
    		/// </summary>
    		protected internal void SetKalEreignis(KalEreignisBase value, bool raisePropertyChanged)
    		{
    			_kalEreignis = value;
    			
    			if (value == null)
    				_kalEreignisId = 0;
    			else
    				this._kalEreignisId = value.Id;
    			
    			if (raisePropertyChanged)
    				OnPropertyChanged("KalEreignis");
    		}
    		#endregion
    		#endregion
    
    	#region Equals
        public static bool BaseObjectEquals(KalEreignisVorgang x, KalEreignisVorgang y)
        {
    		return BaseObjectEquals(x, y, true, null);
        }
	
        /// <summary>
        /// Two identical references or two nulls are equal, a single null is not; then each
        /// property is compared in order unless ignoreProperty returns true for its name, and a
        /// loaded and an unloaded record with the same KalEreignisId count as equal.
        /// </summary>
        public static bool BaseObjectEquals(KalEreignisVorgang x, KalEreignisVorgang y, bool treatNullAndEmptyArrayAsEqual, Predicate<String> ignoreProperty = null)
        {
            if (Object.ReferenceEquals(x, y))
                return true;
            if (x == null || y == null)
                return false;
			
			if (ignoreProperty != null && ignoreProperty("KalEreignisId")) { /* Ignoriere */ } else if (x.KalEreignisId != y.KalEreignisId) return false;
			if (ignoreProperty != null && ignoreProperty("BereichsNr")) { /* Ignoriere */ } else if (x.BereichsNr != y.BereichsNr) return false;
			if (ignoreProperty != null && ignoreProperty("VorgangId")) { /* Ignoriere */ } else if (x.VorgangId != y.VorgangId) return false;
            return true;
        }
	#endregion
	}
}
