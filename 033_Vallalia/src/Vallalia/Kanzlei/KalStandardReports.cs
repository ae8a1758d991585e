/*
 * Describes a stored standard report with a number, a name, a public flag, a description and two
 * optional references, one to a work group and one to an author resource. Scalar setters act only
 * on a real change, marking the record changed and raising a notification. Each reference is kept
 * as an object plus an Id. The object setter writes the Id through the Id setter, and a differing
 * Id drops the cached object. The Set methods place an object without marking the record changed.
 * Equality compares the scalars and the two Ids.
 */
using System;
using System.ComponentModel;
using Vallalia;
using Vallalia.ComponentModel;

namespace Vallalia.Kanzlei
{
	[Serializable()]     
	public class KalStandardReports : Vallalia.BaseObject
	{
	    public KalStandardReports()
	    {
	    }
	    
    	    [DisplayFormatAttribute("0.")]                 
    	    public virtual Int64 VorprogrammId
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
    	    private Int64 _vorprogrammId;
    	                       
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
    	    /// The JaNeinConverter is declared for conversion; the stored value is a plain bool.
    	    /// </summary>
    	    [TypeConverter(typeof(Vallalia.ComponentModel.JaNeinConverter))]
    	    public virtual Boolean Oeffentlich
    	    {
    	        get
    	        {
    	            return _oeffentlich;
    	        }
    	        set
    	        {
    	            if (this._oeffentlich != value)
    	            {
    	                _oeffentlich = value;
    	                Changed = true;
    	                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Oeffentlich"));
    	            }
    	        }

    	    }
    	    private Boolean _oeffentlich;
    	                       
    	    public virtual String Beschreibung
    	    {
    	        get
    	        {
    	            return _beschreibung;
    	        }
    	        set
    	        {
    	            if (this._beschreibung != value)
    	            {
    	                _beschreibung = value;
    	                Changed = true;
    	                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Beschreibung"));
    	            }
    	        }

    	    }
    	    private String _beschreibung; 
    	                                
    	    /// <summary>
    	    /// Carries neither Required nor a delete action, unlike the references in
    	    /// KalStandardReportTerminart; null is stored as ArbeitsgruppeId 0.
    	    /// </summary>
    	    [System.ComponentModel.DefaultValue(null)]
    	    public virtual KalArbeitsgruppe Arbeitsgruppe
    	    {
    	        get
    	        {
    	            return _arbeitsgruppe;
    	        }
    	        set
    	        {
    	            if (this._arbeitsgruppe != value)
    	            {
    	                _arbeitsgruppe = value;
    	                Changed = true;
    	                // The Id is synced after Changed and before the Arbeitsgruppe
    	                // notification, so listeners of Arbeitsgruppe already see the new Id.
    	                this.ArbeitsgruppeId = value != null ? value.Id : 0;
    	                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Arbeitsgruppe"));
    	            }
    	        }

    	    }
    	    private KalArbeitsgruppe _arbeitsgruppe; 
    	    
    	    /// <summary>
    	    /// Same pattern as Arbeitsgruppe; null stores AutorRessourceId 0.
    	    /// </summary>
    	    [System.ComponentModel.DefaultValue(null)]
    	    public virtual KalRessource AutorRessource
    	    {
    	        get
    	        {
    	            return _autorRessource;
    	        }
    	        set
    	        {
    	            if (this._autorRessource != value)
    	            {
    	                _autorRessource = value;
    	                Changed = true;
    	                this.AutorRessourceId = value != null ? value.Id : 0;
    	                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("AutorRessource"));
    	            }
    	        }

    	    }
    	    private KalRessource _autorRessource;
    
    		#region Einige Routinen fuer das Laden der Referenzen
    
    		#region Arbeitsgruppe
    		/// <summary>
    		/// Changed within this class only by ArbeitsgruppeId when it moves away from the cached
    		/// object's Id; assigning the object or calling SetArbeitsgruppe leaves it alone.
    		/// </summary>
    		[Browsable(false)]
    		public bool ArbeitsgruppeLoaded
    		{
    			get
    			{
    				return _arbeitsgruppeLoaded;
    			}
    			set
    			{
    				_arbeitsgruppeLoaded = value;
    			}
    		}
    		private bool _arbeitsgruppeLoaded;
    		
    		/// <summary>
    		/// Bestimmt die Id des Referenzobjekts
    		/// </summary>
    		public virtual Int64 ArbeitsgruppeId
    		{
    			get
    			{
    				// Returns the cached work group's current Id when one is present, otherwise
    				// the last Id written to the field.
    				return Arbeitsgruppe?.Id ?? _arbeitsgruppeId;
    			}
    			set
    			{
    				
    				if (value == _arbeitsgruppeId) return;
    				
    				_arbeitsgruppeId = value;
    				OnPropertyChanged("ArbeitsgruppeId");
    				Changed = true;
    				
    				// Example: cached group Id 4, caller sets 9. The field becomes 9, then
    				// Arbeitsgruppe = null re-enters this setter with 0 and stores 0. The lines
    				// below clear the Loaded flag and write 9 again, so the getter returns 9. With
    				// 0 as the new Id, the nested call returns early.
    				if (this._arbeitsgruppe != null && this._arbeitsgruppe.Id != value)
    				{
    					this.Arbeitsgruppe = null;
    					ArbeitsgruppeLoaded = false;
    					_arbeitsgruppeId = value;
    					
    					OnPropertyChanged("ArbeitsgruppeId");
    				}
    			}
    		}
    		private  long _arbeitsgruppeId;
    
    		/// <summary>
    		/// Assigns object and Id directly with no Changed flag and no ArbeitsgruppeId
    		/// notification; Arbeitsgruppe is announced only when raisePropertyChanged is true.
    		/// </summary>
    		protected internal void SetArbeitsgruppe(KalArbeitsgruppe value, bool raisePropertyChanged)
    		{
    			_arbeitsgruppe = value;
    			
    			if (value == null)
    				_arbeitsgruppeId = 0;
    			else
    				this._arbeitsgruppeId = value.Id;
    			
    			if (raisePropertyChanged)
    				OnPropertyChanged("Arbeitsgruppe");
    		}
    		#endregion
    
    		#region AutorRessource
    		[Browsable(false)]
    		public bool AutorRessourceLoaded
    		{
    			get
    			{
    				return _autorRessourceLoaded;
    			}
    			set
    			{
    				_autorRessourceLoaded = value;
    			}
    		}
    		private bool _autorRessourceLoaded;
    		
    		/// <summary>
    		/// Bestimmt die Id des Referenzobjekts
    		/// </summary>
    		public virtual Int64 AutorRessourceId
    		{
    			get
    			{
    				return AutorRessource?.Id ?? _autorRessourceId;
    			}
    			set
    			{
    				
    				if (value == _autorRessourceId) return;
    				
    				_autorRessourceId = value;
    				OnPropertyChanged("AutorRessourceId");
    				Changed = true;
    				
    				// Mirrors ArbeitsgruppeId: the write after the nested AutorRessource = null
    				// call restores the Id that call reset to 0.
    				if (this._autorRessource != null && this._autorRessource.Id != value)
    				{
    					this.AutorRessource = null;
    					AutorRessourceLoaded = false;
    					_autorRessourceId = value;
    					
    					OnPropertyChanged("AutorRessourceId");
    				}
    			}
    		}
    		private  long _autorRessourceId;
    
    		/// <summary>
    		/// Same as SetArbeitsgruppe for the author resource; AutorRessourceLoaded is not
    		/// changed.
    		/// </summary>
    		protected internal void SetAutorRessource(KalRessource value, bool raisePropertyChanged)
    		{
    			_autorRessource = value;
    			
    			if (value == null)
    				_autorRessourceId = 0;
    			else
    				this._autorRessourceId = value.Id;
    			
    			if (raisePropertyChanged)
    				OnPropertyChanged("AutorRessource");
    		}
    		#endregion
    		#endregion
    
    	#region Equals
        /// <summary>
        /// Compares every listed property, ignoring none.
        /// </summary>
        public static bool BaseObjectEquals(KalStandardReports x, KalStandardReports y)
        {
    		return BaseObjectEquals(x, y, true, null);
        }
	
        /// <summary>
        /// Identical references or two nulls are equal, a single null is not. After that,
        /// properties are compared in declaration order and the first difference returns false.
        /// Strings use ordinal content comparison, so null and "" differ. References compare by Id
        /// through their getters. Any name for which ignoreProperty returns true is skipped.
        /// </summary>
        public static bool BaseObjectEquals(KalStandardReports x, KalStandardReports y, bool treatNullAndEmptyArrayAsEqual, Predicate<String> ignoreProperty = null)
        {
            if (Object.ReferenceEquals(x, y))
                return true;
            if (x == null || y == null)
                return false;
			
			if (ignoreProperty != null && ignoreProperty("VorprogrammId")) { /* Ignoriere */ } else if (x.VorprogrammId != y.VorprogrammId) return false;
			if (ignoreProperty != null && ignoreProperty("Bezeichnung")) { /* Ignoriere */ } else if (x.Bezeichnung != y.Bezeichnung) return false;
			if (ignoreProperty != null && ignoreProperty("Oeffentlich")) { /* Ignoriere */ } else if (x.Oeffentlich != y.Oeffentlich) return false;
			if (ignoreProperty != null && ignoreProperty("Beschreibung")) { /* Ignoriere */ } else if (x.Beschreibung != y.Beschreibung) return false;
			if (ignoreProperty != null && ignoreProperty("ArbeitsgruppeId")) { /* Ignoriere */ } else if (x.ArbeitsgruppeId != y.ArbeitsgruppeId) return false;
			if (ignoreProperty != null && ignoreProperty("AutorRessourceId")) { /* Ignoriere */ } else if (x.AutorRessourceId != y.AutorRessourceId) return false;
            return true;
        }
	#endregion
	}
}
