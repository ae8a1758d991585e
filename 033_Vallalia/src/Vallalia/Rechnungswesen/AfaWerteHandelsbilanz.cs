/*
 * Holds thirteen values as a serializable BaseObject record: five strings, seven decimals and one
 * int. Each setter follows the same sequence: compare with the stored value, and only on a
 * difference write the field, set Changed and call OnPropertyChanged with the property name. The
 * class performs no arithmetic between its values, so no member is derived from or updated by
 * another. BaseObjectEquals rejects null arguments and compares all thirteen values.
 */
using System;
using System.ComponentModel;
using System.Data.SqlClient;
using System.Xml.Serialization;
using Vallalia.Diagnostics;
using Vallalia.ComponentModel;

namespace Vallalia.Rechnungswesen
{
    /// <summary>
    /// Business data object interface AfaWerteHandelsbilanz
    /// </summary> 
    [Serializable]
    public partial class AfaWerteHandelsbilanz : BaseObject
	{
		#region Constructors

        /// <summary>
        /// AfaWerteHandelsbilanz class default constructor
        /// </summary>	
        public AfaWerteHandelsbilanz() { }

		#endregion

		#region Properties

        /// <summary>
        /// AHKZugang, AHK and AHKAbgang are strings, so they are compared as text: "1000" and
        /// "1000.00" count as different values even though they read as the same number.
        /// </summary>
        private string _aHKZugang;
        public virtual string AHKZugang
        {
            get { return _aHKZugang; }
            set
            {
                if (_aHKZugang != value)
                {
                    _aHKZugang = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("AHKZugang"));
                }
            }
        }
        private string _aHK;
        public virtual string AHK
        {
            get { return _aHK; }
            set
            {
                if (_aHK != value)
                {
                    _aHK = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("AHK"));
                }
            }
        }
        private string _aHKAbgang;
        public virtual string AHKAbgang
        {
            get { return _aHKAbgang; }
            set
            {
                if (_aHKAbgang != value)
                {
                    _aHKAbgang = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("AHKAbgang"));
                }
            }
        }
        /// <summary>
        /// LaufzeitMonate has no range check; 0 or a negative count is stored as given.
        /// </summary>
        private int _laufzeitMonate;
        [DisplayFormat("0.")]
        public virtual int LaufzeitMonate
        {
            get { return _laufzeitMonate; }
            set
            {
                if (_laufzeitMonate != value)
                {
                    _laufzeitMonate = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("LaufzeitMonate"));
                }
            }
        }
        /// <summary>
        /// Decimal != compares numeric value, not scale. If the field holds 1.0m and 1.00m is
        /// assigned, nothing changes, the old scale 1.0 stays and no notification follows.
        /// </summary>
        private decimal _erinnerungswert;
        /// <summary>
        /// The display format attribute leaves the stored decimal untouched; full precision such as
        /// 12.345m is kept in the field.
        /// </summary>
        [DisplayFormat("N0")]
        public virtual decimal Erinnerungswert
        {
            get { return _erinnerungswert; }
            set
            {
                if (_erinnerungswert != value)
                {
                    _erinnerungswert = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Erinnerungswert"));
                }
            }
        }
        /// <summary>
        /// Resbuchwert is stored as a string and is never parsed here or computed from the decimal
        /// members.
        /// </summary>
        private string _resbuchwert;
        public virtual string Resbuchwert
        {
            get { return _resbuchwert; }
            set
            {
                if (_resbuchwert != value)
                {
                    _resbuchwert = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Resbuchwert"));
                }
            }
        }
        /// <summary>
        /// Zugang and Abgang are independent decimals; nothing keeps either non-negative or ties
        /// them to the string values AHKZugang and AHKAbgang.
        /// </summary>
        private decimal _zugang;
        [DisplayFormat("N0")]
        public virtual decimal Zugang
        {
            get { return _zugang; }
            set
            {
                if (_zugang != value)
                {
                    _zugang = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Zugang"));
                }
            }
        }
        private decimal _abgang;
        [DisplayFormat("N0")]
        public virtual decimal Abgang
        {
            get { return _abgang; }
            set
            {
                if (_abgang != value)
                {
                    _abgang = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Abgang"));
                }
            }
        }
        private string _sonderafaVolumen;
        public virtual string SonderafaVolumen
        {
            get { return _sonderafaVolumen; }
            set
            {
                if (_sonderafaVolumen != value)
                {
                    _sonderafaVolumen = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("SonderafaVolumen"));
                }
            }
        }
        /// <summary>
        /// SonderafaRest is a decimal while SonderafaVolumen is a string; nothing here computes one
        /// from the other or limits the rest to the volume.
        /// </summary>
        private decimal _sonderafaRest;
        [DisplayFormat("N0")]
        public virtual decimal SonderafaRest
        {
            get { return _sonderafaRest; }
            set
            {
                if (_sonderafaRest != value)
                {
                    _sonderafaRest = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("SonderafaRest"));
                }
            }
        }
        /// <summary>
        /// Setting AbschreibungJahr leaves AbschreibungKumuliert as it was. For example, with 100
        /// and 300 stored, changing the first to 150 keeps 300 until a caller sets the second as
        /// well.
        /// </summary>
        private decimal _abschreibungJahr;
        [DisplayFormat("N0")]
        public virtual decimal AbschreibungJahr
        {
            get { return _abschreibungJahr; }
            set
            {
                if (_abschreibungJahr != value)
                {
                    _abschreibungJahr = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("AbschreibungJahr"));
                }
            }
        }
        /// <summary>
        /// Changed is set before OnPropertyChanged is called, so any handler sees the object
        /// already flagged; nothing in this class clears the flag.
        /// </summary>
        private decimal _abschreibungKumuliert;
        [DisplayFormat("N0")]
        public virtual decimal AbschreibungKumuliert
        {
            get { return _abschreibungKumuliert; }
            set
            {
                if (_abschreibungKumuliert != value)
                {
                    _abschreibungKumuliert = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("AbschreibungKumuliert"));
                }
            }
        }
        /// <summary>
        /// The same setter pattern holds here: assigning 0m to a new object is no change, since a
        /// decimal field starts at 0.
        /// </summary>
        private decimal _umbuchung;
        [DisplayFormat("N0")]
        public virtual decimal Umbuchung
        {
            get { return _umbuchung; }
            set
            {
                if (_umbuchung != value)
                {
                    _umbuchung = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Umbuchung"));
                }
            }
        }
		#endregion

		#region Shared Methods ##ASTART_99##

        /// <summary>
        /// Compare two AfaWerteHandelsbilanz based on all properties. To be used in OnChanged when overridden.
        /// </summary>
        /// <param name="x">first AfaWerteHandelsbilanz</param>
        /// <param name="y">second AfaWerteHandelsbilanz</param>
        /// <returns>true if objects are equal</returns>
        public static bool BaseObjectEquals(AfaWerteHandelsbilanz x, AfaWerteHandelsbilanz y)
        {
            // A null for either argument throws before any property is read.
            if (x == null) { throw new ArgumentNullException("x"); }
            if (y == null) { throw new ArgumentNullException("y"); }

            // Decimal members are compared numerically, so 5.0m and 5.00m match, while string
            // members are compared as text; for example, AHK values "5.0" and "5.00" make the
            // objects unequal.
            return x.AHKZugang == y.AHKZugang &&
                x.AHK == y.AHK &&
                x.AHKAbgang == y.AHKAbgang &&
                x.LaufzeitMonate == y.LaufzeitMonate &&
                x.Erinnerungswert == y.Erinnerungswert &&
                x.Resbuchwert == y.Resbuchwert &&
                x.Zugang == y.Zugang &&
                x.Abgang == y.Abgang &&
                x.SonderafaVolumen == y.SonderafaVolumen &&
                x.SonderafaRest == y.SonderafaRest &&
                x.AbschreibungJahr == y.AbschreibungJahr &&
                x.AbschreibungKumuliert == y.AbschreibungKumuliert &&
                x.Umbuchung == y.Umbuchung;
        }


		#endregion ##AEND##

        #region Relationship Members

        #endregion
    }
}
