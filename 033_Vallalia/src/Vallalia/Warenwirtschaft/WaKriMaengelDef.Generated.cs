/*
 * Defines a customer defect entry as a number and a text, with change tracking: each setter stores
 * only a differing value, sets Changed and raises a notification for its property.
 */
namespace Vallalia.Warenwirtschaft
{
    using Vallalia;
    using Vallalia.ComponentModel;
    using System;
    using System.ComponentModel;

    /// <summary>
    /// Mängeldefinitionen des Kunden
    /// </summary>
    [System.SerializableAttribute()]
    public class WaKriMaengelDef : BaseObject
    {
        #region Fields
        private int _nummer;
        private string _bezeichnung;
        #endregion Fields

        #region Constructors
        public WaKriMaengelDef()
        {
        }
        #endregion Constructors

        #region Properties
        /// <summary>
        /// Marked required, but the setter accepts any int, zero included.
        /// </summary>
        [RequiredAttribute(true)]
        [DisplayFormatAttribute("0.")]
        public virtual int Nummer
        {
            get
            {
                return this._nummer;
            }
            set
            {
                if ((this._nummer != value))
                {
                    this._nummer = value;
                    this.Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("Nummer"));
                }
            }
        }
        [RequiredAttribute(true)]
        public virtual string Bezeichnung
        {
            get
            {
                return this._bezeichnung;
            }
            set
            {
                // String inequality is ordinal and case-sensitive, so a change in letter case
                // alone counts as a change.
                if ((this._bezeichnung != value))
                {
                    this._bezeichnung = value;
                    this.Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("Bezeichnung"));
                }
            }
        }
        #endregion Properties

        #region Wrapper Properties
        #endregion

        #region Methods
        /// <summary>
        /// Joins number and text with " - ". For example, 3 and "A" give "3 - A", and a null
        /// Bezeichnung leaves "3 - ".
        /// </summary>
        public override string ToString()
        {
            return string.Concat(
                this.Nummer, 
                " - ", 
                this.Bezeichnung);
        }

        public static bool BaseObjectEquals(WaKriMaengelDef x, WaKriMaengelDef y)
        {
            return BaseObjectEquals(x, y, true);
        }
        /// <summary>
        /// True when both number and text are equal or skipped via ignoreProperty. The same
        /// instance or both null is true; exactly one null is false.
        /// </summary>
        public static bool BaseObjectEquals(WaKriMaengelDef x, WaKriMaengelDef y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
        {
            if (ReferenceEquals(x, y))
            {
                return true;
            }
            if (((x == null) || (y == null)))
            {
                return false;
            }
            if ((((ignoreProperty != null && ignoreProperty("Nummer")) || (x.Nummer == y.Nummer)) 
                        && ((ignoreProperty != null && ignoreProperty("Bezeichnung")) || (x.Bezeichnung == y.Bezeichnung))))
            {
                return true;
            }
            return false;
        }
        #endregion Methods
    }
}
