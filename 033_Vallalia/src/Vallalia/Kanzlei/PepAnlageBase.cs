/*
 * Holds a single required name; the setter marks the record changed and notifies only when the
 * name actually differs, and equality compares that name alone.
 */
using System;
using System.ComponentModel;
using Vallalia;
using Vallalia.ComponentModel;

namespace Vallalia.Kanzlei
{
	[Serializable()]     
    [ArchivStammsatz()]
	public class PepAnlageBase : Vallalia.BaseObject
	{
	    public PepAnlageBase()
	    {
	    }
	    
    	    /// <summary>
    	    /// Required is declared here; the setter itself still accepts null or an empty string.
    	    /// </summary>
    	    [Required(true)]               
    	    public virtual String Name
    	    {
    	        get
    	        {
    	            return _name;
    	        }
    	        set
    	        {
    	            if (this._name != value)
    	            {
    	                _name = value;
    	                Changed = true;
    	                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Name"));
    	            }
    	        }

    	    }
    	    private String _name;
    
    	#region Equals
        public static bool BaseObjectEquals(PepAnlageBase x, PepAnlageBase y)
        {
    		return BaseObjectEquals(x, y, true, null);
        }
	
        /// <summary>
        /// Identical references or two nulls are equal and a single null is not; otherwise the
        /// result is the ordinal comparison of Name, or true when ignoreProperty returns true for
        /// "Name".
        /// </summary>
        public static bool BaseObjectEquals(PepAnlageBase x, PepAnlageBase y, bool treatNullAndEmptyArrayAsEqual, Predicate<String> ignoreProperty = null)
        {
            if (Object.ReferenceEquals(x, y))
                return true;
            if (x == null || y == null)
                return false;
			
			if (ignoreProperty != null && ignoreProperty("Name")) { /* Ignoriere */ } else if (x.Name != y.Name) return false;
            return true;
        }
	#endregion
	}
}
