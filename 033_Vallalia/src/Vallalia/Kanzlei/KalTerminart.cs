/*
 * Defines an appointment type with codes, a name, a colour, a kind, two flags and a standard
 * duration, plus an optional link to a KalTerminartGruppe. The link property TerminArtGruppenId
 * holds the group object, and its numeric Id lives in TerminArtGruppenIdId. Assigning the object
 * writes its Id, and writing a different Id drops the object. SetTerminArtGruppenId fills both
 * without marking a change. Equality compares the group by Id and every other property by value.
 */
using System;
using System.ComponentModel;
using Vallalia;
using Vallalia.ComponentModel;

namespace Vallalia.Kanzlei
{
	/// <summary>
	/// Diese Klasse enthält die Kalendertypen. Ursprünglich wurden diese in der Tabelle KalEreignisse geführt.
    /// Zur besseren Datenstruktur werden die unabhängigen Terminarten damit in eine gesonderte Tabelle geschrieben.
	/// 
	/// </summary>
	[Serializable()]     
    [ArchivStammsatz()]
	public class KalTerminart : Vallalia.BaseObject
	{
	    public KalTerminart()
	    {
	    }
	    
    	    /// <summary>
    	    /// SetNull is declared as the delete action and there is no Required, so the group is
    	    /// optional; null is stored as TerminArtGruppenIdId 0.
    	    /// </summary>
    	    [System.ComponentModel.DefaultValue(null)]
    	    [OnReferredDeletedAttribute(Vallalia.ComponentModel.DeleteReferrerAction.SetNull)]
    	    public virtual KalTerminartGruppe TerminArtGruppenId
    	    {
    	        get
    	        {
    	            return _terminArtGruppenId;
    	        }
    	        set
    	        {
    	            if (this._terminArtGruppenId != value)
    	            {
    	                _terminArtGruppenId = value;
    	                Changed = true;
    	                // Routes the group's Id through TerminArtGruppenIdId, which raises its own
    	                // notification only if the Id actually changes.
    	                this.TerminArtGruppenIdId = value != null ? value.Id : 0;
    	                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("TerminArtGruppenId"));
    	            }
    	        }

    	    }
    	    private KalTerminartGruppe _terminArtGruppenId; 
    	                       
    	    /// <summary>
    	    /// A string here, whereas the VorprogrammId of KalStandardReports and
    	    /// KalTerminartGruppe is numeric; comparison is by ordinal text content.
    	    /// </summary>
    	    public virtual String VorprogrammId
    	    {
    	        get
    	        {
    	            return _vorprogrammId;
    	        }
    	        set
    	        {
    	            if (this._vorprogrammId != value)
    	            {
    	                _vorprogrammId = value;
    	                Changed = true;
    	                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("VorprogrammId"));
    	            }
    	        }

    	    }
    	    private String _vorprogrammId; 
    	                       
    	    public virtual String Kuerzel
    	    {
    	        get
    	        {
    	            return _kuerzel;
    	        }
    	        set
    	        {
    	            if (this._kuerzel != value)
    	            {
    	                _kuerzel = value;
    	                Changed = true;
    	                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Kuerzel"));
    	            }
    	        }

    	    }
    	    private String _kuerzel; 
    	                       
    	    public virtual String Bezeichnung
    	    {
    	        get
    	        {
    	            return _bezeichnung;
    	        }
    	        set
    	        {
    	            if (this._bezeichnung != value)
    	            {
    	                _bezeichnung = value;
    	                Changed = true;
    	                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Bezeichnung"));
    	            }
    	        }

    	    }
    	    private String _bezeichnung;
    	                       
    	    /// <summary>
    	    /// Stored as the raw string given; no format is checked here.
    	    /// </summary>
    	    public virtual String Farbe
    	    {
    	        get
    	        {
    	            return _farbe;
    	        }
    	        set
    	        {
    	            if (this._farbe != value)
    	            {
    	                _farbe = value;
    	                Changed = true;
    	                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Farbe"));
    	            }
    	        }

    	    }
    	    private String _farbe;
    	                     
    	                       
    	    /// <summary>
    	    /// Compared with != both here and in BaseObjectEquals, so whatever equality
    	    /// KalTerminartTyp defines decides whether a change is recorded.
    	    /// </summary>
    	    public virtual KalTerminartTyp Typ
    	    {
    	        get
    	        {
    	            return _typ;
    	        }
    	        set
    	        {
    	            if (this._typ != value)
    	            {
    	                _typ = value;
    	                Changed = true;
    	                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Typ"));
    	            }
    	        }

    	    }
    	    private KalTerminartTyp _typ; 
    	                     
    	    /// <summary>
    	    /// The JaNeinConverter only concerns conversion; Getarnt and Dienstgang are stored as
    	    /// plain bools.
    	    /// </summary>
    	    [TypeConverter(typeof(Vallalia.ComponentModel.JaNeinConverter))]
    	    public virtual Boolean Getarnt
    	    {
    	        get
    	        {
    	            return _getarnt;
    	        }
    	        set
    	        {
    	            if (this._getarnt != value)
    	            {
    	                _getarnt = value;
    	                Changed = true;
    	                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Getarnt"));
    	            }
    	        }

    	    }
    	    private Boolean _getarnt; 
    	                     
    	    [TypeConverter(typeof(Vallalia.ComponentModel.JaNeinConverter))]
    	    public virtual Boolean Dienstgang
    	    {
    	        get
    	        {
    	            return _dienstgang;
    	        }
    	        set
    	        {
    	            if (this._dienstgang != value)
    	            {
    	                _dienstgang = value;
    	                Changed = true;
    	                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Dienstgang"));
    	            }
    	        }

    	    }
    	    private Boolean _dienstgang; 
    	                       
    	    /// <summary>
    	    /// As with Typ, != on KalStandardDauer decides both whether an assignment counts as a
    	    /// change and whether two types compare equal.
    	    /// </summary>
    	    public virtual KalStandardDauer StandardDauer
    	    {
    	        get
    	        {
    	            return _standardDauer;
    	        }
    	        set
    	        {
    	            if (this._standardDauer != value)
    	            {
    	                _standardDauer = value;
    	                Changed = true;
    	                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("StandardDauer"));
    	            }
    	        }

    	    }
    	    private KalStandardDauer _standardDauer;
    
    		#region Einige Routinen fuer das Laden der Referenzen
    
    		#region TerminArtGruppenId
    		/// <summary>
    		/// Cleared only by the TerminArtGruppenIdId setter when it moves to an Id other than
    		/// the cached group's; nothing in this class sets it to true.
    		/// </summary>
    		[Browsable(false)]
    		public bool TerminArtGruppenIdLoaded
    		{
    			get
    			{
    				return _terminArtGruppenIdLoaded;
    			}
    			set
    			{
    				_terminArtGruppenIdLoaded = value;
    			}
    		}
    		private bool _terminArtGruppenIdLoaded;
    		
    		/// <summary>
    		/// Bestimmt die Id des Referenzobjekts
    		/// </summary>
    		public virtual Int64 TerminArtGruppenIdId
    		{
    			get
    			{
    				// A cached group's current Id takes precedence; the stored field is used only
    				// when no group object is held.
    				return TerminArtGruppenId?.Id ?? _terminArtGruppenIdId;
    			}
    			set
    			{
    				
    				if (value == _terminArtGruppenIdId) return;
    				
    				_terminArtGruppenIdId = value;
    				OnPropertyChanged("TerminArtGruppenIdId");
    				Changed = true;
    				
    				// Example: cached group Id 2, caller sets 6. The field becomes 6, then
    				// TerminArtGruppenId = null re-enters this setter with 0 and stores 0. So 6 is
    				// written again and the notification repeated, leaving the getter to return 6.
    				if (this._terminArtGruppenId != null && this._terminArtGruppenId.Id != value)
    				{
    					this.TerminArtGruppenId = null;
    					TerminArtGruppenIdLoaded = false;
    					_terminArtGruppenIdId = value;
    					
    					OnPropertyChanged("TerminArtGruppenIdId");
    				}
    			}
    		}
    		private  long _terminArtGruppenIdId;
    
    		/// <summary>
    		/// Sets object and Id in one step without touching Changed or TerminArtGruppenIdLoaded;
    		/// the only notification is the optional one for TerminArtGruppenId.
    		/// </summary>
    		protected internal void SetTerminArtGruppenId(KalTerminartGruppe value, bool raisePropertyChanged)
    		{
    			_terminArtGruppenId = value;
    			
    			if (value == null)
    				_terminArtGruppenIdId = 0;
    			else
    				this._terminArtGruppenIdId = value.Id;
    			
    			if (raisePropertyChanged)
    				OnPropertyChanged("TerminArtGruppenId");
    		}
    		#endregion
    		#endregion
    
    	#region Equals
        /// <summary>
        /// Compares every property with no exclusions.
        /// </summary>
        public static bool BaseObjectEquals(KalTerminart x, KalTerminart y)
        {
    		return BaseObjectEquals(x, y, true, null);
        }
	
        /// <summary>
        /// The same reference or two nulls give true, and a single null gives false. After that,
        /// the first differing property returns false. The group compares via TerminArtGruppenIdId,
        /// so a loaded and an unloaded type pointing to the same group are equal. Strings compare
        /// by ordinal content, and a name for which ignoreProperty returns true is skipped.
        /// </summary>
        public static bool BaseObjectEquals(KalTerminart x, KalTerminart y, bool treatNullAndEmptyArrayAsEqual, Predicate<String> ignoreProperty = null)
        {
            if (Object.ReferenceEquals(x, y))
                return true;
            if (x == null || y == null)
                return false;
			
			if (ignoreProperty != null && ignoreProperty("TerminArtGruppenIdId")) { /* Ignoriere */ } else if (x.TerminArtGruppenIdId != y.TerminArtGruppenIdId) return false;
			if (ignoreProperty != null && ignoreProperty("VorprogrammId")) { /* Ignoriere */ } else if (x.VorprogrammId != y.VorprogrammId) return false;
			if (ignoreProperty != null && ignoreProperty("Kuerzel")) { /* Ignoriere */ } else if (x.Kuerzel != y.Kuerzel) return false;
			if (ignoreProperty != null && ignoreProperty("Bezeichnung")) { /* Ignoriere */ } else if (x.Bezeichnung != y.Bezeichnung) return false;
			if (ignoreProperty != null && ignoreProperty("Farbe")) { /* Ignoriere */ } else if (x.Farbe != y.Farbe) return false;
			if (ignoreProperty != null && ignoreProperty("Typ")) { /* Ignoriere */ } else if (x.Typ != y.Typ) return false;
			if (ignoreProperty != null && ignoreProperty("Getarnt")) { /* Ignoriere */ } else if (x.Getarnt != y.Getarnt) return false;
			if (ignoreProperty != null && ignoreProperty("Dienstgang")) { /* Ignoriere */ } else if (x.Dienstgang != y.Dienstgang) return false;
			if (ignoreProperty != null && ignoreProperty("StandardDauer")) { /* Ignoriere */ } else if (x.StandardDauer != y.StandardDauer) return false;
            return true;
        }
	#endregion
	}
}
