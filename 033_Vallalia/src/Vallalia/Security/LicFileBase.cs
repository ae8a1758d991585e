/*
 * Holds a change-tracked record made of an identifying Guid, an int checksum, an issue timestamp
 * and a byte array. Each setter stores only a differing value, sets the inherited Changed flag and
 * raises PropertyChanged. BaseObjectEquals compares two instances field by field, and compares the
 * byte array through ArrayHelper.Equals so that the null-versus-empty rule can be chosen by the
 * caller.
 */
namespace Vallalia.Security {
    using System;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using Vallalia;
    using Vallalia.Common;
    using Vallalia.ComponentModel;
    using Vallalia.Security;
    /// <summary>
    /// Model of LicFile table.
    /// </summary>
    [Serializable()]
    public class LicFileBase : BaseObject {
        
        /// <summary>
        /// Guid.Empty until assigned; Guid != compares the value, not a reference.
        /// </summary>
        private Guid _kennung;
        private int _checkSum;
        private System.DateTime _ausgestelltAm;
        /// <summary>
        /// Starts null, not as an empty array.
        /// </summary>
        private byte[] _lizenz = null;
        
        /// <summary>
        /// Leaves Kennung as Guid.Empty, CheckSum at 0, AusgestelltAm at DateTime.MinValue and
        /// Lizenz null.
        /// </summary>
        public LicFileBase() {
        }
        
        [Required(true)]
        public virtual Guid Kennung {
            get {
                return _kennung;
            }
            set {
                if ((_kennung != value)) {
                    _kennung = value;
                    Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs(nameof(Kennung)));
                }
            }
        }

        [Required(true)]
        [DisplayFormat("0.")]
        public virtual int CheckSum {
            get {
                return _checkSum;
            }
            set {
                if ((_checkSum != value)) {
                    _checkSum = value;
                    Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs(nameof(CheckSum)));
                }
            }
        }

        [Required(true)]
        public virtual System.DateTime AusgestelltAm {
            get {
                return _ausgestelltAm;
            }
            set {
                if ((_ausgestelltAm != value)) {
                    _ausgestelltAm = value;
                    Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs(nameof(AusgestelltAm)));
                }
            }
        }

        public virtual byte[] Lizenz {
            get {
                return _lizenz;
            }
            set {
                // Compares array references. Assigning a new array with the same bytes still marks
                // the record changed, while editing the stored array in place raises nothing and
                // leaves Changed as it was.
                if ((_lizenz != value)) {
                    _lizenz = value;
                    Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs(nameof(Lizenz)));
                }
            }
        }
        /// <summary>
        /// Checks two LicFile objects of equality.
        /// </summary>
        /// <param name="x">Left hand comparison value.</param>
        /// <param name="y">Right hand comparison value.</param>
        /// <returns>True if considered equal.</returns>
        public static bool BaseObjectEquals(Vallalia.Security.LicFileBase x, Vallalia.Security.LicFileBase y) {
            // Passes true, which asks ArrayHelper.Equals to treat a null Lizenz and an empty one
            // as equal.
            return BaseObjectEquals(x, y, true);
        }

        /// <summary>
        /// Checks two LicFile object of equality ignoring arrays depending on parameters.
        /// </summary>
        /// <param name="x">Left hand comparison value.</param>
        /// <param name="y">Right hand comparison value.</param>
        /// <param name="treatNullAndEmptyArrayAsEqual">Specifies if nulls are to be compared as empty arrays.</param>
        /// <returns>True if considered equal.</returns>
        public static bool BaseObjectEquals(Vallalia.Security.LicFileBase x, Vallalia.Security.LicFileBase y, bool treatNullAndEmptyArrayAsEqual, System.Predicate<string> ignoreProperty = null) {
            // The same instance or two nulls are equal; exactly one null is unequal.
            if (ReferenceEquals(x, y)) return true;
            if ((((x == null) 
                        || (y == null)))) {
                return false;
            }
            // Scalars are compared with ==, and Lizenz goes through ArrayHelper.Equals together
            // with the caller's flag. A predicate returning true for a name skips that property,
            // and the first mismatch ends the check.
            if ((((ignoreProperty != null) && ignoreProperty("Kennung")) || (x.Kennung == y.Kennung)) 
                        && (((ignoreProperty != null) && ignoreProperty("CheckSum")) || (x.CheckSum == y.CheckSum)) 
                        && (((ignoreProperty != null) && ignoreProperty("AusgestelltAm")) || (x.AusgestelltAm == y.AusgestelltAm)) 
                        && (((ignoreProperty != null) && ignoreProperty("Lizenz")) || ArrayHelper.Equals(x.Lizenz, y.Lizenz, treatNullAndEmptyArrayAsEqual))) {
                return true;
            }
            return false;
        }
    }
}
