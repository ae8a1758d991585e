/*
 * Holds one postal-code entry of a tour: code, text, place, travel cost, weekday flags and a
 * travel-time window. Each setter stores a value only when it differs, sets the inherited Changed
 * flag and raises a notification with the property name. The entry carries no validity dates;
 * WaKriTour.AddPLZs wraps it with those in a StichtagZuordnung. ToString gives the code alone, and
 * BaseObjectEquals compares field by field.
 */
namespace Vallalia.Warenwirtschaft
{
    using Vallalia;
    using Vallalia.ComponentModel;
    using System;
    using System.ComponentModel;

    /// <summary>
    /// PLZ, wird in WaKriTour als PLZ-Bereich gespeichert
    /// </summary>
    [System.SerializableAttribute()]
    public class WaKriTourPLZ : BaseObject
    {
        #region Fields
        /// <summary>
        /// Kept as a string and compared ordinally, so "01067" and "1067" differ, as do values with
        /// trailing spaces.
        /// </summary>
        private string _pLZ;
        private string _bezeichnung;
        private string _ort;
        private decimal _fahrtkosten;
        private WochentagFlags _wochentag;
        private System.DateTime _fahrzeitVon;
        private System.DateTime _fahrzeitBis;
        #endregion Fields

        #region Constructors
        public WaKriTourPLZ()
        {
        }
        #endregion Constructors

        #region Properties
        public virtual string PLZ
        {
            get
            {
                return this._pLZ;
            }
            set
            {
                if ((this._pLZ != value))
                {
                    this._pLZ = value;
                    this.Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("PLZ"));
                }
            }
        }
        public virtual string Bezeichnung
        {
            get
            {
                return this._bezeichnung;
            }
            set
            {
                if ((this._bezeichnung != value))
                {
                    this._bezeichnung = value;
                    this.Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("Bezeichnung"));
                }
            }
        }
        public virtual string Ort
        {
            get
            {
                return this._ort;
            }
            set
            {
                if ((this._ort != value))
                {
                    this._ort = value;
                    this.Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("Ort"));
                }
            }
        }
        /// <summary>
        /// Decimal equality is numeric, so setting 5.00 over 5.0 is no change and raises nothing.
        /// </summary>
        [DisplayFormatAttribute("0.00")]
        public virtual decimal Fahrtkosten
        {
            get
            {
                return this._fahrtkosten;
            }
            set
            {
                if ((this._fahrtkosten != value))
                {
                    this._fahrtkosten = value;
                    this.Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("Fahrtkosten"));
                }
            }
        }
        /// <summary>
        /// The flags value is compared as a whole. Adding or removing a single day is a change, and
        /// BaseObjectEquals needs the same set of days on both sides.
        /// </summary>
        public virtual WochentagFlags Wochentag
        {
            get
            {
                return this._wochentag;
            }
            set
            {
                if ((this._wochentag != value))
                {
                    this._wochentag = value;
                    this.Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("Wochentag"));
                }
            }
        }
        /// <summary>
        /// FahrzeitVon and FahrzeitBis are set independently of each other. Their comparisons use
        /// ticks only, ignoring DateTime Kind.
        /// </summary>
        public virtual System.DateTime FahrzeitVon
        {
            get
            {
                return this._fahrzeitVon;
            }
            set
            {
                if ((this._fahrzeitVon != value))
                {
                    this._fahrzeitVon = value;
                    this.Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("FahrzeitVon"));
                }
            }
        }
        public virtual System.DateTime FahrzeitBis
        {
            get
            {
                return this._fahrzeitBis;
            }
            set
            {
                if ((this._fahrzeitBis != value))
                {
                    this._fahrzeitBis = value;
                    this.Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("FahrzeitBis"));
                }
            }
        }
        #endregion Properties

        #region Wrapper Properties
        #endregion

        #region Methods
        /// <summary>
        /// Returns the PLZ alone, or an empty string when it is null.
        /// </summary>
        public override string ToString()
        {
            return string.Concat(
                this.PLZ);
        }

        public static bool BaseObjectEquals(WaKriTourPLZ x, WaKriTourPLZ y)
        {
            return BaseObjectEquals(x, y, true);
        }
        /// <summary>
        /// Compares all seven fields in order and stops at the first that differs and is not
        /// skipped by ignoreProperty. The same instance or both null is true; exactly one null is
        /// false.
        /// </summary>
        public static bool BaseObjectEquals(WaKriTourPLZ x, WaKriTourPLZ y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
        {
            if (ReferenceEquals(x, y))
            {
                return true;
            }
            if (((x == null) || (y == null)))
            {
                return false;
            }
            if ((((ignoreProperty != null && ignoreProperty("PLZ")) || (x.PLZ == y.PLZ)) 
                        && (((ignoreProperty != null && ignoreProperty("Bezeichnung")) || (x.Bezeichnung == y.Bezeichnung)) 
                        && (((ignoreProperty != null && ignoreProperty("Ort")) || (x.Ort == y.Ort)) 
                        && (((ignoreProperty != null && ignoreProperty("Fahrtkosten")) || (x.Fahrtkosten == y.Fahrtkosten)) 
                        && (((ignoreProperty != null && ignoreProperty("Wochentag")) || (x.Wochentag == y.Wochentag)) 
                        && (((ignoreProperty != null && ignoreProperty("FahrzeitVon")) || (x.FahrzeitVon == y.FahrzeitVon)) 
                        && ((ignoreProperty != null && ignoreProperty("FahrzeitBis")) || (x.FahrzeitBis == y.FahrzeitBis)))))))))
            {
                return true;
            }
            return false;
        }
        #endregion Methods
    }
}
