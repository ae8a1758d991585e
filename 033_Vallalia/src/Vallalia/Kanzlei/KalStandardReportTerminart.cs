/*
 * Joins one KalStandardReports entry with one KalTerminart, holding each as a cached object and as
 * a stored Id. Both references follow the same scheme. Assigning an object copies its Id through
 * the Id setter. Assigning a different Id discards the cached object and clears its Loaded flag.
 * The Set methods replace object and Id without marking the record changed. Equality looks only at
 * the two Ids, so two rows are equal exactly when they link the same report and the same
 * appointment type.
 */
using System;
using System.ComponentModel;
using Vallalia;
using Vallalia.ComponentModel;

namespace Vallalia.Kanzlei
{
	/// <summary>
	/// Diese Tabelle enthält die zu den Standardformaten gehörigen zulässigen Terminarten
	/// 
	/// </summary>
	[Serializable()]     
	public class KalStandardReportTerminart : Vallalia.BaseObject
	{
	    public KalStandardReportTerminart()
	    {
	    }
	    
    	    /// <summary>
    	    /// Declared Required with Cascade as the delete action; setting null stores
    	    /// KalStandardReportId 0.
    	    /// </summary>
    	    [System.ComponentModel.DefaultValue(null)]
    	    [Required(true)]              
    	    [OnReferredDeletedAttribute(Vallalia.ComponentModel.DeleteReferrerAction.Cascade)]
    	    public virtual KalStandardReports KalStandardReport
    	    {
    	        get
    	        {
    	            return _kalStandardReport;
    	        }
    	        set
    	        {
    	            if (this._kalStandardReport != value)
    	            {
    	                _kalStandardReport = value;
    	                Changed = true;
    	                // Going through the Id setter rather than the field means a
    	                // KalStandardReportId notification fires as well, but only when the Id
    	                // differs from the stored one.
    	                this.KalStandardReportId = value != null ? value.Id : 0;
    	                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("KalStandardReport"));
    	            }
    	        }

    	    }
    	    private KalStandardReports _kalStandardReport; 
    	    [System.ComponentModel.DefaultValue(null)]
    	    [Required(true)]              
    	    [OnReferredDeletedAttribute(Vallalia.ComponentModel.DeleteReferrerAction.Cascade)]
    	    public virtual KalTerminart KalTerminArt
    	    {
    	        get
    	        {
    	            return _kalTerminArt;
    	        }
    	        set
    	        {
    	            if (this._kalTerminArt != value)
    	            {
    	                _kalTerminArt = value;
    	                Changed = true;
    	                this.KalTerminArtId = value != null ? value.Id : 0;
    	                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("KalTerminArt"));
    	            }
    	        }

    	    }
    	    private KalTerminart _kalTerminArt;
    
    		#region Einige Routinen fuer das Laden der Referenzen
    
    		#region KalStandardReport
    		[Browsable(false)]
    		public bool KalStandardReportLoaded
    		{
    			get
    			{
    				return _kalStandardReportLoaded;
    			}
    			set
    			{
    				_kalStandardReportLoaded = value;
    			}
    		}
    		private bool _kalStandardReportLoaded;
    		
    		/// <summary>
    		/// Bestimmt die Id des Referenzobjekts
    		/// </summary>
    		public virtual Int64 KalStandardReportId
    		{
    			get
    			{
    				// A present object's current Id overrides the stored field; the field is used
    				// only while no report object is cached.
    				return KalStandardReport?.Id ?? _kalStandardReportId;
    			}
    			set
    			{
    				
    				if (value == _kalStandardReportId) return;
    				
    				_kalStandardReportId = value;
    				OnPropertyChanged("KalStandardReportId");
    				Changed = true;
    				
    				// Setting the object to null re-enters this setter with 0 and zeroes the
    				// field, which is why the requested Id is written a second time. Example:
    				// cached report Id 3, new Id 8: field 8, the nested call sets 0, then 8 is
    				// restored and the getter returns 8.
    				if (this._kalStandardReport != null && this._kalStandardReport.Id != value)
    				{
    					this.KalStandardReport = null;
    					KalStandardReportLoaded = false;
    					_kalStandardReportId = value;
    					
    					OnPropertyChanged("KalStandardReportId");
    				}
    			}
    		}
    		private  long _kalStandardReportId;
    
    		/// <summary>
    		/// No Changed flag and no Id notification; KalStandardReportLoaded stays as it was;
    		/// null resets the stored Id to 0.
    		/// </summary>
    		protected internal void SetKalStandardReport(KalStandardReports value, bool raisePropertyChanged)
    		{
    			_kalStandardReport = value;
    			
    			if (value == null)
    				_kalStandardReportId = 0;
    			else
    				this._kalStandardReportId = value.Id;
    			
    			if (raisePropertyChanged)
    				OnPropertyChanged("KalStandardReport");
    		}
    		#endregion
    
    		#region KalTerminArt
    		[Browsable(false)]
    		public bool KalTerminArtLoaded
    		{
    			get
    			{
    				return _kalTerminArtLoaded;
    			}
    			set
    			{
    				_kalTerminArtLoaded = value;
    			}
    		}
    		private bool _kalTerminArtLoaded;
    		
    		/// <summary>
    		/// Bestimmt die Id des Referenzobjekts
    		/// </summary>
    		public virtual Int64 KalTerminArtId
    		{
    			get
    			{
    				return KalTerminArt?.Id ?? _kalTerminArtId;
    			}
    			set
    			{
    				
    				if (value == _kalTerminArtId) return;
    				
    				_kalTerminArtId = value;
    				OnPropertyChanged("KalTerminArtId");
    				Changed = true;
    				
    				// Same replacement logic as for the report; the final assignment restores the
    				// Id that the nested KalTerminArt = null call reset to 0.
    				if (this._kalTerminArt != null && this._kalTerminArt.Id != value)
    				{
    					this.KalTerminArt = null;
    					KalTerminArtLoaded = false;
    					_kalTerminArtId = value;
    					
    					OnPropertyChanged("KalTerminArtId");
    				}
    			}
    		}
    		private  long _kalTerminArtId;
    
    		protected internal void SetKalTerminArt(KalTerminart value, bool raisePropertyChanged)
    		{
    			_kalTerminArt = value;
    			
    			if (value == null)
    				_kalTerminArtId = 0;
    			else
    				this._kalTerminArtId = value.Id;
    			
    			if (raisePropertyChanged)
    				OnPropertyChanged("KalTerminArt");
    		}
    		#endregion
    		#endregion
    
    	#region Equals
        public static bool BaseObjectEquals(KalStandardReportTerminart x, KalStandardReportTerminart y)
        {
    		return BaseObjectEquals(x, y, true, null);
        }
	
        /// <summary>
        /// Only KalStandardReportId and KalTerminArtId are compared, through their getters, so a
        /// row holding loaded objects equals one holding just the matching Ids; a name for which
        /// ignoreProperty returns true is skipped.
        /// </summary>
        public static bool BaseObjectEquals(KalStandardReportTerminart x, KalStandardReportTerminart y, bool treatNullAndEmptyArrayAsEqual, Predicate<String> ignoreProperty = null)
        {
            if (Object.ReferenceEquals(x, y))
                return true;
            if (x == null || y == null)
                return false;
			
			if (ignoreProperty != null && ignoreProperty("KalStandardReportId")) { /* Ignoriere */ } else if (x.KalStandardReportId != y.KalStandardReportId) return false;
			if (ignoreProperty != null && ignoreProperty("KalTerminArtId")) { /* Ignoriere */ } else if (x.KalTerminArtId != y.KalTerminArtId) return false;
            return true;
        }
	#endregion
	}
}
