using System;
using System.ComponentModel;
using System.Data.SqlClient;
using System.Xml.Serialization;
using Vallalia.Diagnostics;
using Vallalia.ComponentModel;

namespace Vallalia.Steuern
{
    /// <summary>
    /// Business data object interface GstBerechnungBase
    /// </summary> 
    [Serializable]
    [DisplayName("Gewerbesteuerberechnung")]
    public partial class GstBerechnungBase : SteuerBerechnung
	{
		#region Constructors

        /// <summary>
        /// GstBerechnungBase class default constructor
        /// </summary>	
        public GstBerechnungBase() { }

		#endregion

		#region Properties

        /// <summary>
        /// Stored as a plain int; the setter accepts any value, with no range check.
        /// </summary>
        private int _fieldUserColor;
        [DisplayFormat("0.")]
        public virtual int FieldUserColor
        {
            get { return _fieldUserColor; }
            set
            {
                // Assigning the current value is a no-op, so Changed stays as it was and no
                // PropertyChanged event is raised.
                if (_fieldUserColor != value)
                {
                    _fieldUserColor = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("FieldUserColor"));
                }
            }
        }
		#endregion

		#region Shared Methods ##ASTART_99##

        /// <summary>
        /// Compare two GstBerechnungBase based on all properties. To be used in OnChanged when overridden.
        /// </summary>
        /// <param name="x">first GstBerechnungBase</param>
        /// <param name="y">second GstBerechnungBase</param>
        /// <returns>true if objects are equal</returns>
        public static bool BaseObjectEquals(GstBerechnungBase x, GstBerechnungBase y)
        {
            if (x == null) { throw new ArgumentNullException("x"); }
            if (y == null) { throw new ArgumentNullException("y"); }

            // The inherited SteuerBerechnung fields are compared first, so a mismatch there
            // returns false before FieldUserColor is looked at.
            if (!SteuerBerechnung.BaseObjectEquals(x, y)) { return false; }

            // FieldUserColor is the only field this class adds to the comparison.
            return x.FieldUserColor == y.FieldUserColor;
        }


		#endregion ##AEND##

        #region Relationship Members

        #endregion
    }
}
