/*
 * Holds six string values as a serializable BaseObject record, each behind the same
 * change-tracking setter, plus a static comparison of all six. A setter that receives a value
 * different from the stored one writes the field, sets the inherited Changed flag, then calls
 * OnPropertyChanged with the property name; an equal value leaves everything untouched. No member
 * here is marked Required, and the class neither parses nor checks any of the strings, so any
 * text, including null, is stored as given.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Data.SqlClient;
using System.Xml.Serialization;
using Vallalia.Diagnostics;

namespace Vallalia.Rechnungswesen
{
    /// <summary>
    /// Business data object interface AfaArten
    /// </summary> 
    [Serializable]
    public partial class AfaArten : BaseObject
	{
		#region Constructors

        /// <summary>
        /// AfaArten class default constructor
        /// </summary>	
        public AfaArten() { }

		#endregion

		#region Properties

        /// <summary>
        /// The field starts as null on a new object, so assigning null to it then is no change and
        /// triggers no notification.
        /// </summary>
        private string _lineareAfa;
        public virtual string LineareAfa
        {
            get { return _lineareAfa; }
            set
            {
                // String != is ordinal: "1", "1.0" and " 1" all count as different, so whitespace
                // or formatting differences alone mark the object changed.
                if (_lineareAfa != value)
                {
                    _lineareAfa = value;
                    Changed = true;
                    // Because Changed is set before this call, a handler reached through
                    // OnPropertyChanged already sees the object flagged.
                    OnPropertyChanged(new PropertyChangedEventArgs("LineareAfa"));
                }
            }
        }
        private string _degressiveAfa;
        public virtual string DegressiveAfa
        {
            get { return _degressiveAfa; }
            set
            {
                if (_degressiveAfa != value)
                {
                    _degressiveAfa = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("DegressiveAfa"));
                }
            }
        }
        private string _leistungsafa;
        public virtual string Leistungsafa
        {
            get { return _leistungsafa; }
            set
            {
                if (_leistungsafa != value)
                {
                    _leistungsafa = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Leistungsafa"));
                }
            }
        }
        private string _wechselLinearDegressiv;
        public virtual string WechselLinearDegressiv
        {
            get { return _wechselLinearDegressiv; }
            set
            {
                if (_wechselLinearDegressiv != value)
                {
                    _wechselLinearDegressiv = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("WechselLinearDegressiv"));
                }
            }
        }
        /// <summary>
        /// Grundstueck and Gebaeude are plain strings with no link between them; setting one never
        /// touches the other.
        /// </summary>
        private string _grundstueck;
        public virtual string Grundstueck
        {
            get { return _grundstueck; }
            set
            {
                if (_grundstueck != value)
                {
                    _grundstueck = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Grundstueck"));
                }
            }
        }
        private string _gebaeude;
        public virtual string Gebaeude
        {
            get { return _gebaeude; }
            set
            {
                if (_gebaeude != value)
                {
                    _gebaeude = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Gebaeude"));
                }
            }
        }
		#endregion

		#region Shared Methods ##ASTART_99##

        /// <summary>
        /// Compare two AfaArten based on all properties. To be used in OnChanged when overridden.
        /// </summary>
        /// <param name="x">first AfaArten</param>
        /// <param name="y">second AfaArten</param>
        /// <returns>true if objects are equal</returns>
        public static bool BaseObjectEquals(AfaArten x, AfaArten y)
        {
            // A null for either argument throws ArgumentNullException named "x" or "y"; passing
            // the same instance twice returns true.
            if (x == null) { throw new ArgumentNullException("x"); }
            if (y == null) { throw new ArgumentNullException("y"); }

            // The six strings are compared by content with &&. Two new objects compare equal
            // because all their fields are null, while null versus "" in any one of them gives
            // false.
            return x.LineareAfa == y.LineareAfa &&
                x.DegressiveAfa == y.DegressiveAfa &&
                x.Leistungsafa == y.Leistungsafa &&
                x.WechselLinearDegressiv == y.WechselLinearDegressiv &&
                x.Grundstueck == y.Grundstueck &&
                x.Gebaeude == y.Gebaeude;
        }


		#endregion ##AEND##

        #region Relationship Members

        #endregion
    }
}
