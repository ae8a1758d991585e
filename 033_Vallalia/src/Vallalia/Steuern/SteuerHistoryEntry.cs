/*
 * Holds two Guids, a comment string, an int year and three values of the types
 * SteuerHistoryStatus, Steuerarten and SteuerHistoryKategorie as a serializable BaseObject record.
 * Each setter compares with the stored value using that type's != and, only on a difference,
 * stores it, sets Changed and calls OnPropertyChanged with the property name. No member is marked
 * Required and nothing validates a value. BaseObjectEquals rejects null arguments and compares all
 * seven values.
 */
using System;
using System.ComponentModel;
using System.Data.SqlClient;
using System.Xml.Serialization;
using Vallalia.Diagnostics;
using Vallalia.ComponentModel;

namespace Vallalia.Steuern
{
    /// <summary>
    /// Business data object interface SteuerHistoryEntry
    /// </summary> 
    [Serializable]
    public partial class SteuerHistoryEntry : BaseObject
	{
		#region Constructors

        /// <summary>
        /// SteuerHistoryEntry class default constructor
        /// </summary>	
        public SteuerHistoryEntry() { }

		#endregion

		#region Properties

        /// <summary>
        /// EntryGuid starts as Guid.Empty and nothing here assigns a new Guid, so entries left
        /// unset all share Guid.Empty.
        /// </summary>
        private Guid _entryGuid;
        public virtual Guid EntryGuid
        {
            get { return _entryGuid; }
            set
            {
                if (_entryGuid != value)
                {
                    _entryGuid = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("EntryGuid"));
                }
            }
        }
        /// <summary>
        /// Comment is compared ordinally: a trailing space or a change of case counts as an edit
        /// and sets Changed.
        /// </summary>
        private string _comment;
        public virtual string Comment
        {
            get { return _comment; }
            set
            {
                if (_comment != value)
                {
                    _comment = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Comment"));
                }
            }
        }
        /// <summary>
        /// Status, Steuerart and Kategorie use the != and == of their own types, so the results of
        /// the setters and of BaseObjectEquals follow whatever those operators return.
        /// </summary>
        private SteuerHistoryStatus _status;
        public virtual SteuerHistoryStatus Status
        {
            get { return _status; }
            set
            {
                if (_status != value)
                {
                    _status = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Status"));
                }
            }
        }
        /// <summary>
        /// PositionsGuid is kept apart from EntryGuid; nothing links or checks the two.
        /// </summary>
        private Guid _positionsGuid;
        public virtual Guid PositionsGuid
        {
            get { return _positionsGuid; }
            set
            {
                if (_positionsGuid != value)
                {
                    _positionsGuid = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("PositionsGuid"));
                }
            }
        }
        private Steuerarten _steuerart;
        public virtual Steuerarten Steuerart
        {
            get { return _steuerart; }
            set
            {
                if (_steuerart != value)
                {
                    _steuerart = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Steuerart"));
                }
            }
        }
        /// <summary>
        /// Jahr has no range check; 0, the default, and negative numbers are stored as given.
        /// </summary>
        private int _jahr;
        [DisplayFormat("0.")]
        public virtual int Jahr
        {
            get { return _jahr; }
            set
            {
                if (_jahr != value)
                {
                    _jahr = value;
                    Changed = true;
                    // Changed is set before OnPropertyChanged runs, so a handler sees the flag
                    // already true.
                    OnPropertyChanged(new PropertyChangedEventArgs("Jahr"));
                }
            }
        }
        private SteuerHistoryKategorie _kategorie;
        public virtual SteuerHistoryKategorie Kategorie
        {
            get { return _kategorie; }
            set
            {
                if (_kategorie != value)
                {
                    _kategorie = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Kategorie"));
                }
            }
        }
		#endregion

		#region Shared Methods ##ASTART_99##

        /// <summary>
        /// Compare two SteuerHistoryEntry based on all properties. To be used in OnChanged when overridden.
        /// </summary>
        /// <param name="x">first SteuerHistoryEntry</param>
        /// <param name="y">second SteuerHistoryEntry</param>
        /// <returns>true if objects are equal</returns>
        public static bool BaseObjectEquals(SteuerHistoryEntry x, SteuerHistoryEntry y)
        {
            // A null for either argument throws ArgumentNullException naming "x" or "y".
            if (x == null) { throw new ArgumentNullException("x"); }
            if (y == null) { throw new ArgumentNullException("y"); }

            // All seven values must match, so this is not a key comparison: two entries with the
            // same EntryGuid but a different Comment compare unequal.
            return x.EntryGuid == y.EntryGuid &&
                x.Comment == y.Comment &&
                x.Status == y.Status &&
                x.PositionsGuid == y.PositionsGuid &&
                x.Steuerart == y.Steuerart &&
                x.Jahr == y.Jahr &&
                x.Kategorie == y.Kategorie;
        }


		#endregion ##AEND##

        #region Relationship Members

        #endregion
    }
}
