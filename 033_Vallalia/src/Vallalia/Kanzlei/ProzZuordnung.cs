/*
 * Holds an int, a string and a required Guid as a serializable BaseObject record with change
 * tracking. Each setter acts only on a differing value: it stores it, sets Changed and calls
 * OnPropertyChanged with the matching property name string, which has to be kept in step with the
 * property if it is renamed. BaseObjectEquals rejects null arguments and compares all three
 * values.
 */
using System;
using System.ComponentModel;
using System.Data.SqlClient;
using System.Xml.Serialization;
using Vallalia.Diagnostics;
using Vallalia;
using Vallalia.ComponentModel;

namespace Vallalia.Kanzlei
{
    /// <summary>
    /// Business data object interface ProzZuordnung
    /// </summary> 
    [Serializable]
    public partial class ProzZuordnung : Vallalia.BaseObject
	{
		#region Constructors

        /// <summary>
        /// ProzZuordnung class default constructor
        /// </summary>	
        public ProzZuordnung() { }

		#endregion

		#region Properties

        /// <summary>
        /// MandantenNr is an int with no Required attribute; an unset value is 0, which cannot be
        /// told apart from an explicit 0.
        /// </summary>
        private int _mandantenNr;
        [DisplayFormat("0.")]
        public virtual int MandantenNr
        {
            get { return _mandantenNr; }
            set
            {
                if (_mandantenNr != value)
                {
                    _mandantenNr = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("MandantenNr"));
                }
            }
        }
        private string _adressCode;
        public virtual string AdressCode
        {
            get { return _adressCode; }
            set
            {
                // A null AdressCode and an empty one are different values here, so switching
                // between them sets Changed.
                if (_adressCode != value)
                {
                    _adressCode = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("AdressCode"));
                }
            }
        }
        /// <summary>
        /// ProzessId is the only member of this class marked Required.
        /// </summary>
        private Guid _prozessId;
        [Vallalia.ComponentModel.Required(true)]
        public virtual Guid ProzessId
        {
            get { return _prozessId; }
            set
            {
                if (_prozessId != value)
                {
                    _prozessId = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("ProzessId"));
                }
            }
        }
		#endregion

		#region Shared Methods ##ASTART_99##

        /// <summary>
        /// Compare two ProzZuordnung based on all properties. To be used in OnChanged when overridden.
        /// </summary>
        /// <param name="x">first ProzZuordnung</param>
        /// <param name="y">second ProzZuordnung</param>
        /// <returns>true if objects are equal</returns>
        public static bool BaseObjectEquals(ProzZuordnung x, ProzZuordnung y)
        {
            if (x == null) { throw new ArgumentNullException("x"); }
            if (y == null) { throw new ArgumentNullException("y"); }

            // Equality needs all three values to match; for example, the same ProzessId with
            // MandantenNr 5 and 6 gives false.
            return x.MandantenNr == y.MandantenNr &&
                x.AdressCode == y.AdressCode &&
                x.ProzessId == y.ProzessId;
        }


		#endregion ##AEND##

        #region Relationship Members

        #endregion
    }
}
