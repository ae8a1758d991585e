/*
 * Stores one interruption of work as a type from Arbeitsunterbrechungsarten plus a from and to
 * date, as a persistable Vallalia.BaseObject. Setters update only on change, then set Changed and
 * raise PropertyChanged. ToString and BaseObjectEquals read the three stored values.
 */
using System;
using System.ComponentModel;
using Vallalia.ComponentModel;
using Vallalia;

namespace DrariRia
{
    [Serializable]
    public class Arbeitsunterbrechung: Vallalia.BaseObject
    {
        #region Fields...
        private Arbeitsunterbrechungsarten _art;
        private DateTime _vonDatum;
        private DateTime _bisDatum;
        #endregion

        #region Constructors
        #endregion

        #region Non-Database Properties

        #endregion

        #region Referred Objects...
        #endregion

        #region Object References...
        #endregion

        #region Public Properties

        [Required(true)]
        public virtual Arbeitsunterbrechungsarten Art
        {
            get { return _art; }
            set 
            { 
                if (_art != value)
                {
                    _art = value; 
                    Changed = true;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Art"));
                }
            }
        }

        /// <summary>
        /// The converter and the dd.MM.yyyy format affect display only. The setter stores the
        /// DateTime as given, time part included.
        /// </summary>
        [System.ComponentModel.DisplayName("von Datum")]
        [Required(true)]
        [TypeConverter(typeof(Vallalia.ComponentModel.DateConverter))]
        [DisplayFormat("dd.MM.yyyy")]
        public virtual DateTime VonDatum
        {
            get { return _vonDatum; }
            set 
            { 
                if (_vonDatum != value)
                {
                    _vonDatum = value; 
                    Changed = true;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("VonDatum"));
                }
            }
        }

        /// <summary>
        /// Not marked required, and since DateTime is non-nullable, an unset end date holds
        /// DateTime.MinValue rather than null.
        /// </summary>
        [System.ComponentModel.DisplayName("bis Datum")]
        [TypeConverter(typeof(Vallalia.ComponentModel.DateConverter))]
        [DisplayFormat("dd.MM.yyyy")]
        public virtual DateTime BisDatum
        {
            get { return _bisDatum; }
            set 
            { 
                if (_bisDatum != value)
                {
                    _bisDatum = value; 
                    Changed = true;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("BisDatum"));
                }
            }
        }


        #endregion

        #region "Public Shadowing-Properties"
        #region Referred Objects ...
        #endregion
        #region Non-Database mirroring ...
        #endregion
        #region Managed manyToMany ...
        #endregion
        #endregion

        #region ToString override
        public override string ToString()
        {
            // Art is converted through the TypeConverter that TypeDescriptor finds for the enum
            // type. VonDatum is appended with DateTime's default ToString, which uses the current
            // culture and includes the time, not the dd.MM.yyyy display format.
            return TypeDescriptor.GetConverter(typeof(Arbeitsunterbrechungsarten)).ConvertToString(Art) + " " + this.VonDatum;
        }
        #endregion

        #region BaseObjectEquals
        public static bool BaseObjectEquals(Arbeitsunterbrechung x, Arbeitsunterbrechung y)
        {
            return BaseObjectEquals(x, y, true);
        }
        /// <summary>
        /// DateTime == compares ticks only, so equal dates with a different Kind still match. A
        /// name for which ignoreProperty returns true skips its check.
        /// </summary>
        public static bool BaseObjectEquals(Arbeitsunterbrechung x, Arbeitsunterbrechung y, bool treatNullAndEmptyArrayAsEqual, System.Predicate<string> ignoreProperty = null)
        {
            if (ReferenceEquals(x, y))
                return true;
            if ((x == null) || (y == null))
                return false;
            if (((ignoreProperty != null && ignoreProperty("Art")) || (x.Art == y.Art)))
            {
                if (((ignoreProperty != null && ignoreProperty("VonDatum")) || (x.VonDatum == y.VonDatum)))
                {
                    if (((ignoreProperty != null && ignoreProperty("BisDatum")) || (x.BisDatum == y.BisDatum)))
                        return true;
                }
            }

            return false;
        }
        #endregion
    }
}
