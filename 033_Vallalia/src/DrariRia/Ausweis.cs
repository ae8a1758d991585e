/*
 * An identity document type that adds no fields of its own to Urkunde. It shows itself by its
 * Nummer and hands equality to Urkunde.
 */
using System;
using System.Linq;

using Vallalia.ComponentModel;
using Vallalia.Modelling.BaseClasses;

namespace DrariRia {
    [PropertyDisplayOrder("Nummer|Behoerde|Ausstellungsdatum|GueltigBis")]
    [Serializable]
    public class Ausweis : Urkunde
    {
        #region Overrides of BaseObject
        public override string ToString()
        {
            return String.Concat(Nummer);
        }
        
        #endregion
	
        #region BaseObject equality
		public static bool BaseObjectEquals(Ausweis x, Ausweis y)
		{
			return BaseObjectEquals(x, y, true);
		}
        
		/// <summary>
		/// Equality is left entirely to Urkunde, with the same ignoreProperty.
		/// </summary>
		public static bool BaseObjectEquals(Ausweis x, Ausweis y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
		{
			// The reference and null checks run here, so the Urkunde comparison is reached only
			// with two distinct non-null documents.
			if (ReferenceEquals(x, y)) return true;
			if (x == null || y == null) return false;
			if(!Urkunde.BaseObjectEquals(x, y, treatNullAndEmptyArrayAsEqual, ignoreProperty)) return false;
            return true;
        }
        #endregion
    }
}
