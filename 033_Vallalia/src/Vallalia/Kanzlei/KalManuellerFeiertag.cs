/*
 * Holds one manually entered holiday as a date range (AbDatum to BisDatum), a holiday date and a
 * text. Each setter writes its field, sets Changed and raises a notification only when the value
 * actually differs, so reassigning the same value leaves the record untouched. Nothing in this
 * class relates the three dates to one another.
 */
using System;
using System.ComponentModel;
using Vallalia;
using Vallalia.ComponentModel;

namespace Vallalia.Kanzlei
{
	[Serializable()]     
    [ArchivStammsatz()]
	public class KalManuellerFeiertag : Vallalia.BaseObject
	{
	    public KalManuellerFeiertag()
	    {
	    }
	    
    	    /// <summary>
    	    /// The DateConverter and the dd.MM.yyyy format are declared for conversion and display;
    	    /// the setter stores the DateTime as given, including any time of day.
    	    /// </summary>
    	    [Required(true)]               
    	    [TypeConverter(typeof(Vallalia.ComponentModel.DateConverter))]
    	    [DisplayFormatAttribute("dd.MM.yyyy")]         
    	    public virtual DateTime AbDatum
    	    {
    	        get
    	        {
    	            return _abDatum;
    	        }
    	        set
    	        {
    	            // DateTime inequality compares ticks only, so a value with the same ticks but
    	            // a different Kind counts as unchanged and is not stored.
    	            if (this._abDatum != value)
    	            {
    	                _abDatum = value;
    	                Changed = true;
    	                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("AbDatum"));
    	            }
    	        }

    	    }
    	    private DateTime _abDatum; 
    	    [Required(true)]               
    	    [TypeConverter(typeof(Vallalia.ComponentModel.DateConverter))]
    	    [DisplayFormatAttribute("dd.MM.yyyy")]         
    	    public virtual DateTime BisDatum
    	    {
    	        get
    	        {
    	            return _bisDatum;
    	        }
    	        set
    	        {
    	            if (this._bisDatum != value)
    	            {
    	                _bisDatum = value;
    	                Changed = true;
    	                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("BisDatum"));
    	            }
    	        }

    	    }
    	    private DateTime _bisDatum; 
    	    [Required(true)]               
    	    [TypeConverter(typeof(Vallalia.ComponentModel.DateConverter))]
    	    [DisplayFormatAttribute("dd.MM.yyyy")]         
    	    public virtual DateTime FeiertagDatum
    	    {
    	        get
    	        {
    	            return _feiertagDatum;
    	        }
    	        set
    	        {
    	            if (this._feiertagDatum != value)
    	            {
    	                _feiertagDatum = value;
    	                Changed = true;
    	                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("FeiertagDatum"));
    	            }
    	        }

    	    }
    	    private DateTime _feiertagDatum; 
    	                       
    	                       
    	    public virtual String Bezeichung
    	    {
    	        get
    	        {
    	            return _bezeichung;
    	        }
    	        set
    	        {
    	            // String != compares content ordinally, so assigning an equal copy does
    	            // nothing, while null and the empty string count as different.
    	            if (this._bezeichung != value)
    	            {
    	                _bezeichung = value;
    	                Changed = true;
    	                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Bezeichung"));
    	            }
    	        }

    	    }
    	    private String _bezeichung;
    
    	#region Equals
        /// <summary>
        /// Compares all four properties with no exclusions.
        /// </summary>
        public static bool BaseObjectEquals(KalManuellerFeiertag x, KalManuellerFeiertag y)
        {
    		return BaseObjectEquals(x, y, true, null);
        }
	
        /// <summary>
        /// Identity and null checks come first; then the three dates and Bezeichung are compared in
        /// that order, each skipped when ignoreProperty returns true for its name. Example: with
        /// ignoreProperty true for "Bezeichung", two holidays differing only in text compare equal.
        /// </summary>
        public static bool BaseObjectEquals(KalManuellerFeiertag x, KalManuellerFeiertag y, bool treatNullAndEmptyArrayAsEqual, Predicate<String> ignoreProperty = null)
        {
            if (Object.ReferenceEquals(x, y))
                return true;
            if (x == null || y == null)
                return false;
			
			if (ignoreProperty != null && ignoreProperty("AbDatum")) { /* Ignoriere */ } else if (x.AbDatum != y.AbDatum) return false;
			if (ignoreProperty != null && ignoreProperty("BisDatum")) { /* Ignoriere */ } else if (x.BisDatum != y.BisDatum) return false;
			if (ignoreProperty != null && ignoreProperty("FeiertagDatum")) { /* Ignoriere */ } else if (x.FeiertagDatum != y.FeiertagDatum) return false;
			if (ignoreProperty != null && ignoreProperty("Bezeichung")) { /* Ignoriere */ } else if (x.Bezeichung != y.Bezeichung) return false;
            return true;
        }
	#endregion
	}
}
