/*
 * Holds two required Guids, a required file name string and an optional label as a serializable
 * BaseObject record. Setters store a value only when it differs, flag Changed and call
 * OnPropertyChanged with the property name. BaseObjectEquals compares all four values after
 * rejecting null arguments.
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
    /// Business data object interface ProzDokPool
    /// </summary> 
    [Serializable]
    public partial class ProzDokPool : Vallalia.BaseObject
	{
		#region Constructors

        /// <summary>
        /// ProzDokPool class default constructor
        /// </summary>	
        public ProzDokPool() { }

		#endregion

		#region Properties

        /// <summary>
        /// Nothing here keeps the pair of ProzessGuid and DokumentGuid unique across records; two
        /// objects may hold the same pair.
        /// </summary>
        private Guid _prozessGuid;
        [Vallalia.ComponentModel.Required(true)]
        public virtual Guid ProzessGuid
        {
            get { return _prozessGuid; }
            set
            {
                if (_prozessGuid != value)
                {
                    _prozessGuid = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("ProzessGuid"));
                }
            }
        }
        private Guid _dokumentGuid;
        [Vallalia.ComponentModel.Required(true)]
        public virtual Guid DokumentGuid
        {
            get { return _dokumentGuid; }
            set
            {
                if (_dokumentGuid != value)
                {
                    _dokumentGuid = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("DokumentGuid"));
                }
            }
        }
        /// <summary>
        /// Dateiname is marked Required, but the setter accepts null and empty strings alike; any
        /// enforcement of the attribute happens outside this setter.
        /// </summary>
        private string _dateiname;
        [Vallalia.ComponentModel.Required(true)]
        public virtual string Dateiname
        {
            get { return _dateiname; }
            set
            {
                // Comparison is ordinal and case-sensitive, so changing "Bericht.pdf" to
                // "bericht.pdf" counts as a change and triggers OnPropertyChanged, even where the
                // file system ignores case.
                if (_dateiname != value)
                {
                    _dateiname = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Dateiname"));
                }
            }
        }
        private string _bezeichnung;
        public virtual string Bezeichnung
        {
            get { return _bezeichnung; }
            set
            {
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
        /// Compare two ProzDokPool based on all properties. To be used in OnChanged when overridden.
        /// </summary>
        /// <param name="x">first ProzDokPool</param>
        /// <param name="y">second ProzDokPool</param>
        /// <returns>true if objects are equal</returns>
        public static bool BaseObjectEquals(ProzDokPool x, ProzDokPool y)
        {
            if (x == null) { throw new ArgumentNullException("x"); }
            if (y == null) { throw new ArgumentNullException("y"); }

            // The order of the && chain only decides which comparison stops first. The result is
            // true only when both Guids, the file name and the label all match; for example, equal
            // Guids with file names "a.pdf" and "A.pdf" give false.
            return x.ProzessGuid == y.ProzessGuid &&
                x.DokumentGuid == y.DokumentGuid &&
                x.Dateiname == y.Dateiname &&
                x.Bezeichnung == y.Bezeichnung;
        }


		#endregion ##AEND##

        #region Relationship Members

        #endregion
    }
}
