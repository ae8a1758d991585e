/*
 * Holds a required Guid, a second Guid and a string label as a serializable BaseObject record,
 * with a static comparison of all values. Every setter follows the same order: skip if unchanged,
 * store the field, set Changed, then call OnPropertyChanged with the property's name.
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
    /// Business data object interface ProzDokGruppe
    /// </summary> 
    [Serializable]
    public partial class ProzDokGruppe : Vallalia.BaseObject
	{
		#region Constructors

        /// <summary>
        /// ProzDokGruppe class default constructor
        /// </summary>	
        public ProzDokGruppe() { }

		#endregion

		#region Properties

        private Guid _gruppenGuid;
        [Vallalia.ComponentModel.Required(true)]
        public virtual Guid GruppenGuid
        {
            get { return _gruppenGuid; }
            set
            {
                if (_gruppenGuid != value)
                {
                    _gruppenGuid = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("GruppenGuid"));
                }
            }
        }
        /// <summary>
        /// ParentGruppenGuid carries no Required attribute, so it may stay Guid.Empty, the default
        /// for a new object; nothing here checks that it differs from GruppenGuid or refers to an
        /// existing record.
        /// </summary>
        private Guid _parentGruppenGuid;
        public virtual Guid ParentGruppenGuid
        {
            get { return _parentGruppenGuid; }
            set
            {
                if (_parentGruppenGuid != value)
                {
                    _parentGruppenGuid = value;
                    // Changed is set before OnPropertyChanged, so a handler reading Changed
                    // already sees true; nothing in this class sets it back to false.
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("ParentGruppenGuid"));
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
        /// Compare two ProzDokGruppe based on all properties. To be used in OnChanged when overridden.
        /// </summary>
        /// <param name="x">first ProzDokGruppe</param>
        /// <param name="y">second ProzDokGruppe</param>
        /// <returns>true if objects are equal</returns>
        public static bool BaseObjectEquals(ProzDokGruppe x, ProzDokGruppe y)
        {
            // A null for either argument throws ArgumentNullException, with "x" or "y" as the
            // parameter name.
            if (x == null) { throw new ArgumentNullException("x"); }
            if (y == null) { throw new ArgumentNullException("y"); }

            // Two records with the same GruppenGuid but different labels are unequal, since every
            // value is compared, not just the key.
            return x.GruppenGuid == y.GruppenGuid &&
                x.ParentGruppenGuid == y.ParentGruppenGuid &&
                x.Bezeichnung == y.Bezeichnung;
        }


		#endregion ##AEND##

        #region Relationship Members

        #endregion
    }
}
