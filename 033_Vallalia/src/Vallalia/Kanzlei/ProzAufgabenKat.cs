/*
 * Holds a required Guid and a string label as a serializable BaseObject record, with change
 * tracking in each setter and a static comparison of both values. Each setter acts only when the
 * new value differs: it writes the field, sets the inherited Changed flag and then calls
 * OnPropertyChanged, in that order. Assigning the current value again leaves Changed and
 * notifications untouched.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Data.SqlClient;
using System.Xml.Serialization;
using Vallalia.Diagnostics;
using Vallalia;

namespace Vallalia.Kanzlei
{
    /// <summary>
    /// Business data object interface ProzAufgabenKat
    /// </summary> 
    [Serializable]
    public partial class ProzAufgabenKat : Vallalia.BaseObject
	{
		#region Constructors

        /// <summary>
        /// ProzAufgabenKat class default constructor
        /// </summary>	
        public ProzAufgabenKat() { }

		#endregion

		#region Properties

        private Guid _kategorieGuid;
        [Vallalia.ComponentModel.Required(true)]
        public virtual Guid KategorieGuid
        {
            get { return _kategorieGuid; }
            set
            {
                // Guids are compared by value, and a new instance starts at Guid.Empty, so
                // assigning Guid.Empty to a fresh object changes nothing.
                if (_kategorieGuid != value)
                {
                    _kategorieGuid = value;
                    Changed = true;
                    // The string passed here must match the property name exactly; renaming the
                    // property without updating it would notify under the old name.
                    OnPropertyChanged(new PropertyChangedEventArgs("KategorieGuid"));
                }
            }
        }
        private string _bezeichnung;
        public virtual string Bezeichnung
        {
            get { return _bezeichnung; }
            set
            {
                // String != compares content ordinally and case-sensitively, so "a" to "A" counts
                // as a change, and so does null to "".
                if (_bezeichnung != value)
                {
                    _bezeichnung = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Bezeichnung"));
                }
            }
        }
		#endregion

		#region Shared Methods ##ASTART_99##

        /// <summary>
        /// Compare two ProzAufgabenKat based on all properties. To be used in OnChanged when overridden.
        /// </summary>
        /// <param name="x">first ProzAufgabenKat</param>
        /// <param name="y">second ProzAufgabenKat</param>
        /// <returns>true if objects are equal</returns>
        public static bool BaseObjectEquals(ProzAufgabenKat x, ProzAufgabenKat y)
        {
            // Both arguments must be non-null; passing the same instance twice returns true.
            if (x == null) { throw new ArgumentNullException("x"); }
            if (y == null) { throw new ArgumentNullException("y"); }

            // Comparison goes through the virtual properties, so an override in a subclass takes
            // part; && stops at the first difference.
            return x.KategorieGuid == y.KategorieGuid &&
                x.Bezeichnung == y.Bezeichnung;
        }


		#endregion ##AEND##

        #region Relationship Members

        #endregion
    }
}
