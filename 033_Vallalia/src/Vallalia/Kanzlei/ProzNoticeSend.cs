/*
 * Holds a required Guid, a required int and a required DateTime as a serializable BaseObject
 * record, each with a change-tracking setter. A setter that receives a differing value stores it,
 * sets Changed and calls OnPropertyChanged. BaseObjectEquals compares the three values after
 * rejecting null arguments.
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
    /// Business data object interface ProzNoticeSend
    /// </summary> 
    [Serializable]
    public partial class ProzNoticeSend : Vallalia.BaseObject
	{
		#region Constructors

        /// <summary>
        /// ProzNoticeSend class default constructor
        /// </summary>	
        public ProzNoticeSend() { }

		#endregion

		#region Properties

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
        /// <summary>
        /// The int default is 0, so a new object already holds 0 here even though the attribute
        /// marks the value as required.
        /// </summary>
        private int _sbNr;
        [Vallalia.ComponentModel.Required(true)]
        [DisplayFormat("0.")]
        public virtual int SbNr
        {
            get { return _sbNr; }
            set
            {
                if (_sbNr != value)
                {
                    _sbNr = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("SbNr"));
                }
            }
        }
        /// <summary>
        /// On a new object this field holds DateTime.MinValue, the default for DateTime.
        /// </summary>
        private DateTime _lastMail;
        [Vallalia.ComponentModel.Required(true)]
        public virtual DateTime LastMail
        {
            get { return _lastMail; }
            set
            {
                // DateTime != compares ticks only and ignores Kind, so replacing a local time with
                // a UTC value of the same ticks is no change and triggers no notification.
                if (_lastMail != value)
                {
                    _lastMail = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("LastMail"));
                }
            }
        }
		#endregion

		#region Shared Methods ##ASTART_99##

        /// <summary>
        /// Compare two ProzNoticeSend based on all properties. To be used in OnChanged when overridden.
        /// </summary>
        /// <param name="x">first ProzNoticeSend</param>
        /// <param name="y">second ProzNoticeSend</param>
        /// <returns>true if objects are equal</returns>
        public static bool BaseObjectEquals(ProzNoticeSend x, ProzNoticeSend y)
        {
            if (x == null) { throw new ArgumentNullException("x"); }
            if (y == null) { throw new ArgumentNullException("y"); }

            // The same tick-only rule applies here: LastMail values that differ only in Kind
            // compare equal, while values a single tick apart compare unequal.
            return x.ProzessId == y.ProzessId &&
                x.SbNr == y.SbNr &&
                x.LastMail == y.LastMail;
        }


		#endregion ##AEND##

        #region Relationship Members

        #endregion
    }
}
