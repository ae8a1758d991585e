/*
 * Stores a group that KalTerminart records refer to, holding an Int32 number and a name. Each
 * setter acts only when the value differs: it writes the field, sets Changed and raises a
 * notification named after the property.
 */
using System;
using System.ComponentModel;
using Vallalia;
using Vallalia.ComponentModel;

namespace Vallalia.Kanzlei
{
	/// <summary>
	/// Eine Terminart wird einer Terminartgruppe zugeordnet. Diese Gruppen dienen der 
	/// übersichtlicheren Darstellung der verschiedenen Terminarten in der Auswahlsliste.
	/// 
	/// </summary>
	[Serializable()]     
    [ArchivStammsatz()]
	public class KalTerminartGruppe : Vallalia.BaseObject
	{
	    public KalTerminartGruppe()
	    {
	    }
	    
    	    [DisplayFormatAttribute("0.")]                 
    	    public virtual Int32 VorprogrammId
    	    {
    	        get
    	        {
    	            return _vorprogrammId;
    	        }
    	        set
    	        {
    	            // Int32 here, while KalStandardReports uses Int64 for its VorprogrammId.
    	            if (this._vorprogrammId != value)
    	            {
    	                _vorprogrammId = value;
    	                Changed = true;
    	                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("VorprogrammId"));
    	            }
    	        }

    	    }
    	    private Int32 _vorprogrammId;
    	                       
    	    public virtual String Bezeichnung
    	    {
    	        get
    	        {
    	            return _bezeichnung;
    	        }
    	        set
    	        {
    	            // String != compares content ordinally, so null and "" count as different
    	            // values and switching between them marks the record changed.
    	            if (this._bezeichnung != value)
    	            {
    	                _bezeichnung = value;
    	                Changed = true;
    	                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Bezeichnung"));
    	            }
    	        }

    	    }
    	    private String _bezeichnung;
    
    	#region Equals
        public static bool BaseObjectEquals(KalTerminartGruppe x, KalTerminartGruppe y)
        {
    		return BaseObjectEquals(x, y, true, null);
        }
	
        /// <summary>
        /// Two identical references or two nulls are equal, a single null is not. VorprogrammId is
        /// checked before Bezeichnung, and either is skipped when ignoreProperty returns true for
        /// its name.
        /// </summary>
        public static bool BaseObjectEquals(KalTerminartGruppe x, KalTerminartGruppe y, bool treatNullAndEmptyArrayAsEqual, Predicate<String> ignoreProperty = null)
        {
            if (Object.ReferenceEquals(x, y))
                return true;
            if (x == null || y == null)
                return false;
			
			if (ignoreProperty != null && ignoreProperty("VorprogrammId")) { /* Ignoriere */ } else if (x.VorprogrammId != y.VorprogrammId) return false;
			if (ignoreProperty != null && ignoreProperty("Bezeichnung")) { /* Ignoriere */ } else if (x.Bezeichnung != y.Bezeichnung) return false;
            return true;
        }
	#endregion
	}
}
