/*
 * Holds one record with a single text property Bezeichnung, which sets Changed and raises
 * PropertyChanged only when the new string differs by value. The attributes give it the display
 * name Rechnungsvorlage and mark it with FirmenbezogenAttribute.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Data.SqlClient;
using System.Security;
using System.Security.Principal;
using Vallalia;
using Vallalia.ApplicationServices;
using Vallalia.ComponentModel;


namespace Vallalia.Kanzlei {
    /// <summary><c>OrgaRgVorlage</c></summary>

    [Serializable]
    [DisplayName("Rechnungsvorlage")]
    [FirmenbezogenAttribute]
    public partial class OrgaRgVorlage
        : Vallalia.BaseObject {

        /// <summary>Backingfield for property Bezeichnung</summary>
        private string _bezeichnung;

        /// <summary>Backingfield for property Bezeichnung</summary>
        [RequiredAttribute(true)]
        public virtual string Bezeichnung {
            get {
                return _bezeichnung;
            }
            set {
                // The comparison is by string value; null and empty differ, and the setter does no
                // null or empty check itself.
                if (_bezeichnung != value) {
                    _bezeichnung = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Bezeichnung"));
                }
            }
        }

        /// <summary>Compares all properties including primary key and foreign keys on reference properties.</summary>
        public static bool BaseObjectEquals(OrgaRgVorlage x, OrgaRgVorlage y) {
            // This passes true and no predicate, so Bezeichnung is always compared.
            return BaseObjectEquals(x, y, true, null);
        }

        /// <summary>Compares all properties including primary key and foreign keys on reference properties.</summary>
        public static bool BaseObjectEquals(OrgaRgVorlage x, OrgaRgVorlage y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null) {
            // The same instance, or two nulls, are equal; exactly one null is not.
            if (object.ReferenceEquals(x,y)) return true;
            if (x == null || y == null) return false;
            // Only Bezeichnung is compared, and it is skipped when ignoreProperty returns true for
            // "Bezeichnung"; with a null predicate it is always compared.
            return
                (ignoreProperty?.Invoke("Bezeichnung") == true || x.Bezeichnung == y.Bezeichnung)
                && true;
        }
    }

}
