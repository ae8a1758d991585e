/*
 * Holds a change-tracked group record: a name, a description and four byte arrays. Each setter
 * stores only a differing value, sets the inherited Changed flag and raises PropertyChanged.
 * BaseObjectEquals compares two groups property by property. The byte arrays go through
 * ArrayHelper.Equals with the caller's null-versus-empty choice, while the strings are compared
 * with ==.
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
    /// Model of Gruppe table.
    /// </summary>
    [Serializable()]
    public class UserGroupBase : BaseObject {
        
        private string _name;
        /// <summary>
        /// The four array fields start null rather than empty; with the default comparison a null
        /// array and an empty one are passed to ArrayHelper.Equals as equal-by-choice.
        /// </summary>
        private byte[] _sBIDs = null;
        private byte[] _aSPMandIDs = null;
        private byte[] _webUserIDs = null;
        private byte[] _rightsBlob = null;
        private string _description;
        
        /// <summary>
        /// Leaves both strings and all four arrays null.
        /// </summary>
        public UserGroupBase() {
        }
        
        public virtual string Name {
            get {
                return _name;
            }
            set {
                // String != compares contents, so null and an empty name are different values.
                if ((_name != value)) {
                    _name = value;
                    Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs(nameof(Name)));
                }
            }
        }

        public virtual byte[] SBIDs {
            get {
                return _sBIDs;
            }
            set {
                // The array setters compare references. A fresh array with identical bytes still
                // sets Changed, and in-place edits of the stored array raise no event.
                if ((_sBIDs != value)) {
                    _sBIDs = value;
                    Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs(nameof(SBIDs)));
                }
            }
        }

        public virtual byte[] ASPMandIDs {
            get {
                return _aSPMandIDs;
            }
            set {
                if ((_aSPMandIDs != value)) {
                    _aSPMandIDs = value;
                    Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs(nameof(ASPMandIDs)));
                }
            }
        }

        public virtual byte[] WebUserIDs {
            get {
                return _webUserIDs;
            }
            set {
                if ((_webUserIDs != value)) {
                    _webUserIDs = value;
                    Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs(nameof(WebUserIDs)));
                }
            }
        }

        public virtual byte[] RightsBlob {
            get {
                return _rightsBlob;
            }
            set {
                if ((_rightsBlob != value)) {
                    _rightsBlob = value;
                    Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs(nameof(RightsBlob)));
                }
            }
        }

        public virtual string Description {
            get {
                return _description;
            }
            set {
                if ((_description != value)) {
                    _description = value;
                    Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs(nameof(Description)));
                }
            }
        }
        /// <summary>
        /// Checks two Gruppe objects of equality.
        /// </summary>
        /// <param name="x">Left hand comparison value.</param>
        /// <param name="y">Right hand comparison value.</param>
        /// <returns>True if considered equal.</returns>
        public static bool BaseObjectEquals(Vallalia.Security.UserGroupBase x, Vallalia.Security.UserGroupBase y) {
            // Passes true and no ignore predicate, so all six properties are compared and a null
            // array matches an empty one as far as ArrayHelper.Equals honours that flag.
            return BaseObjectEquals(x, y, true);
        }

        /// <summary>
        /// Checks two Gruppe object of equality ignoring arrays depending on parameters.
        /// </summary>
        /// <param name="x">Left hand comparison value.</param>
        /// <param name="y">Right hand comparison value.</param>
        /// <param name="treatNullAndEmptyArrayAsEqual">Specifies if nulls are to be compared as empty arrays.</param>
        /// <returns>True if considered equal.</returns>
        public static bool BaseObjectEquals(Vallalia.Security.UserGroupBase x, Vallalia.Security.UserGroupBase y, bool treatNullAndEmptyArrayAsEqual, System.Predicate<string> ignoreProperty = null) {
            // The same instance or two nulls are equal; exactly one null is unequal.
            if (ReferenceEquals(x, y)) return true;
            if ((((x == null) 
                        || (y == null)))) {
                return false;
            }
            // Each clause passes when the predicate skips that name or the values match. The
            // strings use ==, and the four arrays use ArrayHelper.Equals with
            // treatNullAndEmptyArrayAsEqual. Evaluation stops at the first mismatch, and the
            // literal names have to follow any property rename.
            if ((((ignoreProperty != null) && ignoreProperty("Name")) || (x.Name == y.Name)) 
                        && (((ignoreProperty != null) && ignoreProperty("SBIDs")) || ArrayHelper.Equals(x.SBIDs, y.SBIDs, treatNullAndEmptyArrayAsEqual)) 
                        && (((ignoreProperty != null) && ignoreProperty("ASPMandIDs")) || ArrayHelper.Equals(x.ASPMandIDs, y.ASPMandIDs, treatNullAndEmptyArrayAsEqual)) 
                        && (((ignoreProperty != null) && ignoreProperty("WebUserIDs")) || ArrayHelper.Equals(x.WebUserIDs, y.WebUserIDs, treatNullAndEmptyArrayAsEqual)) 
                        && (((ignoreProperty != null) && ignoreProperty("RightsBlob")) || ArrayHelper.Equals(x.RightsBlob, y.RightsBlob, treatNullAndEmptyArrayAsEqual)) 
                        && (((ignoreProperty != null) && ignoreProperty("Description")) || (x.Description == y.Description))) {
                return true;
            }
            return false;
        }
    }
}
