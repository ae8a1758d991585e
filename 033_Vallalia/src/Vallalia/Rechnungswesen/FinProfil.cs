/*
 * Stores a named profile whose settings are kept as an opaque byte array. Both setters write only
 * on a differing value, then set Changed and raise PropertyChanged. BaseObjectEquals compares the
 * name and the bytes and can skip either by name.
 */
namespace Vallalia.Rechnungswesen
{
    using System;
    using Vallalia.ComponentModel;
    using Vallalia.DataAccess;

    [Serializable]
    public partial class FinProfil : BaseObject
    {
        private String _bezeichnung;
        private Byte[] _einstellungen;

        #region Construction

        public FinProfil() : base()
        {
        }

        #endregion Construction

        #region Properties

        /// <summary>
        /// Marked required; the setter itself still accepts null.
        /// </summary>
        [Required(true)]
        public virtual String Bezeichnung
        {
            get { return _bezeichnung; }
            set
            {
                if (_bezeichnung != value)
                {
                    _bezeichnung = value;
                    Changed = true;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Bezeichnung"));
                }
            }
        }

        public virtual Byte[] Einstellungen
        {
            get { return _einstellungen; }
            set
            {
                // Byte[] != compares references: a new array with identical bytes still marks the
                // profile changed, while edits inside the current array do not.
                if (_einstellungen != value)
                {
                    _einstellungen = value;
                    Changed = true;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Einstellungen"));
                }
            }
        }

        #endregion Properties

        #region Comparison

        public static bool BaseObjectEquals(FinProfil x, FinProfil y)
        {
            return BaseObjectEquals(x, y, true, null);
        }

        public static bool BaseObjectEquals(FinProfil x, FinProfil y, bool treatNullAndEmptyArrayAsEqual, System.Predicate<string> ignoreProperty = null)
        {
            // Two null arguments count as equal; one null against an object counts as unequal.
            if (ReferenceEquals(x, y))
            {
                return true;
            }
            if (x == null || y == null)
            {
                return false;
            }
            if ((ignoreProperty != null && ignoreProperty("Bezeichnung")) || (x.Bezeichnung == y.Bezeichnung))
            {
                // The bytes go through ArrayHelper.Equals, with treatNullAndEmptyArrayAsEqual
                // passed on from the caller.
                if ((ignoreProperty != null && ignoreProperty("Einstellungen")) || (Vallalia.Common.ArrayHelper.Equals(x.Einstellungen, y.Einstellungen, treatNullAndEmptyArrayAsEqual)))
                {
                    return true;
                }
            }
            return false;
        }

        #endregion Comparison
    }
}
