using System;
using System.ComponentModel.DataAnnotations;
using System.Data.SqlClient;
using System.Xml.Serialization;
using Vallalia.Diagnostics;

namespace Vallalia.Steuern
{
    /// <summary>
    /// Business data object interface Freibetraege
    /// </summary> 
    [Serializable]
    public partial class Freibetraege : BaseObject
	{
		#region Constructors

        /// <summary>
        /// Freibetraege class default constructor
        /// </summary>	
        public Freibetraege() { }      

		#endregion

		#region Shared Methods ##ASTART_99##

        /// <summary>
        /// Compare two Freibetraege based on all properties. To be used in OnChanged when overridden.
        /// </summary>
        /// <param name="x">first Freibetraege</param>
        /// <param name="y">second Freibetraege</param>
        /// <returns>true if objects are equal</returns>
        public static bool BaseObjectEquals(Freibetraege x, Freibetraege y)
        {
            // Both arguments are required; passing null throws instead of returning false.
            if (x == null) { throw new ArgumentNullException("x"); }
            if (y == null) { throw new ArgumentNullException("y"); }

            // The class declares no properties of its own here, so any two non-null instances
            // compare equal.
            return true;
        }


		#endregion ##AEND##

        #region Relationship Members

        #endregion
    }
}
