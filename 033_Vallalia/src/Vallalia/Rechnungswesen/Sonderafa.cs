using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Data.SqlClient;
using System.Xml.Serialization;
using Vallalia.Diagnostics;

namespace Vallalia.Rechnungswesen
{
    /// <summary>
    /// Business data object interface Sonderafa
    /// </summary> 
    [Serializable]
    public partial class Sonderafa : BaseObject
	{
		#region Constructors

        /// <summary>
        /// Sonderafa class default constructor
        /// </summary>	
        public Sonderafa() { }

		#endregion

		#region Properties

        /// <summary>
        /// The single string property is the only state this class compares.
        /// </summary>
        private string _dummy;
        public virtual string Dummy
        {
            get { return _dummy; }
            set
            {
                if (_dummy != value)
                {
                    _dummy = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Dummy"));
                }
            }
        }
		#endregion

		#region Shared Methods ##ASTART_99##

        /// <summary>
        /// Compare two Sonderafa based on all properties. To be used in OnChanged when overridden.
        /// </summary>
        /// <param name="x">first Sonderafa</param>
        /// <param name="y">second Sonderafa</param>
        /// <returns>true if objects are equal</returns>
        public static bool BaseObjectEquals(Sonderafa x, Sonderafa y)
        {
            if (x == null) { throw new ArgumentNullException("x"); }
            if (y == null) { throw new ArgumentNullException("y"); }

            // Two instances are equal exactly when their Dummy strings match, including both being
            // null.
            return x.Dummy == y.Dummy;
        }


		#endregion ##AEND##

        #region Relationship Members

        #endregion
    }
}
