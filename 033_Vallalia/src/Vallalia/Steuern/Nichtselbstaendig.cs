/*
 * Holds string, short and decimal values as a serializable BaseObject record. Every property has a
 * DisplayName and two also have a Description from System.ComponentModel, which
 * TypeDescriptor-based UIs such as property grids read as labels and help text. Every setter
 * compares with the stored value and, only on a difference, writes the field, sets Changed and
 * calls OnPropertyChanged with the property's code name rather than its display name.
 * BaseObjectEquals rejects null arguments and compares all eleven values; no value is calculated
 * or checked against another here.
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
    /// Business data object interface Nichtselbstaendig
    /// </summary> 
    [Serializable]
    public partial class Nichtselbstaendig : BaseObject
	{
		#region Constructors

        /// <summary>
        /// Nichtselbstaendig class default constructor
        /// </summary>	
        public Nichtselbstaendig() { }

		#endregion

		#region Properties

        /// <summary>
        /// Mandant_Nummer is a string, so "007" and "7" are different values for both the setter
        /// and BaseObjectEquals.
        /// </summary>
        private string _mandant_Nummer;
        [DisplayName("Mandantennummer")]
        public virtual string Mandant_Nummer
        {
            get { return _mandant_Nummer; }
            set
            {
                if (_mandant_Nummer != value)
                {
                    _mandant_Nummer = value;
                    Changed = true;
                    // The notification uses "Mandant_Nummer", not the display text
                    // "Mandantennummer", so listeners that match on names must use the code name.
                    OnPropertyChanged(new PropertyChangedEventArgs("Mandant_Nummer"));
                }
            }
        }
        private string _name_Arbeitgeber;
        [DisplayName("Name Arbeitgeber")]
        public virtual string Name_Arbeitgeber
        {
            get { return _name_Arbeitgeber; }
            set
            {
                if (_name_Arbeitgeber != value)
                {
                    _name_Arbeitgeber = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Name_Arbeitgeber"));
                }
            }
        }
        /// <summary>
        /// The address is held in one free-text string; nothing here splits or validates it.
        /// </summary>
        private string _anschrift_Arbeitgeber;
        [DisplayName("Anschrift Arbeitgeber")]
        public virtual string Anschrift_Arbeitgeber
        {
            get { return _anschrift_Arbeitgeber; }
            set
            {
                if (_anschrift_Arbeitgeber != value)
                {
                    _anschrift_Arbeitgeber = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Anschrift_Arbeitgeber"));
                }
            }
        }
        /// <summary>
        /// Lohnbescheinigung is stored as text without being interpreted.
        /// </summary>
        private string _lohnbescheinigung;
        [DisplayName("Lohnbescheinigung")]
        public virtual string Lohnbescheinigung
        {
            get { return _lohnbescheinigung; }
            set
            {
                if (_lohnbescheinigung != value)
                {
                    _lohnbescheinigung = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Lohnbescheinigung"));
                }
            }
        }
        /// <summary>
        /// A short holds -32768 to 32767. Assigning a larger int needs an explicit cast, which
        /// wraps in an unchecked context; for example, (short)40000 becomes -25536.
        /// </summary>
        private short _erntferung_Whg_Arbeit;
        [DisplayName("Entfernung Wohnung Arbeitsstätte")]
        [Description("Entfernung zwischen Wohnung und Arbeitsstätte")]
        [DisplayFormat("0.")]
        public virtual short Erntferung_Whg_Arbeit
        {
            get { return _erntferung_Whg_Arbeit; }
            set
            {
                if (_erntferung_Whg_Arbeit != value)
                {
                    _erntferung_Whg_Arbeit = value;
                    Changed = true;
                    // This string matches the property name Erntferung_Whg_Arbeit, not the display
                    // name, so it must change with any rename of the property.
                    OnPropertyChanged(new PropertyChangedEventArgs("Erntferung_Whg_Arbeit"));
                }
            }
        }
        /// <summary>
        /// Bruttolohn and the tax amounts below are independent decimals; nothing here computes one
        /// from another or keeps them non-negative.
        /// </summary>
        private decimal _bruttolohn;
        [DisplayName("Bruttolohn")]
        [DisplayFormat("N0")]
        public virtual decimal Bruttolohn
        {
            get { return _bruttolohn; }
            set
            {
                // Decimal comparison ignores scale: changing 1000.0m to 1000.00m is no change and
                // triggers no notification.
                if (_bruttolohn != value)
                {
                    _bruttolohn = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Bruttolohn"));
                }
            }
        }
        private decimal _lohnsteuer;
        [DisplayName("Lohnsteuer")]
        [DisplayFormat("N0")]
        public virtual decimal Lohnsteuer
        {
            get { return _lohnsteuer; }
            set
            {
                if (_lohnsteuer != value)
                {
                    _lohnsteuer = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Lohnsteuer"));
                }
            }
        }
        /// <summary>
        /// Kirchensteuer starts at 0m on a new object, the decimal default, so an unset amount and
        /// an explicit 0 look alike.
        /// </summary>
        private decimal _kirchensteuer;
        [DisplayName("Kirchensteuer")]
        [DisplayFormat("N0")]
        public virtual decimal Kirchensteuer
        {
            get { return _kirchensteuer; }
            set
            {
                if (_kirchensteuer != value)
                {
                    _kirchensteuer = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Kirchensteuer"));
                }
            }
        }
        /// <summary>
        /// Soli is stored as given, not derived from Lohnsteuer.
        /// </summary>
        private decimal _soli;
        [DisplayName("Solidaritätszuschlag")]
        [DisplayFormat("N0")]
        public virtual decimal Soli
        {
            get { return _soli; }
            set
            {
                if (_soli != value)
                {
                    _soli = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Soli"));
                }
            }
        }
        /// <summary>
        /// Krankenversicherung_AN follows the same pattern; its value is only stored and compared.
        /// </summary>
        private decimal _krankenversicherung_AN;
        [DisplayName("Krankenversicherung Arbeitnehmer")]
        [DisplayFormat("N0")]
        public virtual decimal Krankenversicherung_AN
        {
            get { return _krankenversicherung_AN; }
            set
            {
                if (_krankenversicherung_AN != value)
                {
                    _krankenversicherung_AN = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Krankenversicherung_AN"));
                }
            }
        }
        /// <summary>
        /// Although the neighbouring distance is a short, Fahrten_Whg_Arbeit is a string, so its
        /// content is never counted or parsed here.
        /// </summary>
        private string _fahrten_Whg_Arbeit;
        [DisplayName("Fahrten Wohnung Arbeitsstätte")]
        [Description("Fahrten zwischen Wohnung und Arbeitsstätte")]
        public virtual string Fahrten_Whg_Arbeit
        {
            get { return _fahrten_Whg_Arbeit; }
            set
            {
                if (_fahrten_Whg_Arbeit != value)
                {
                    _fahrten_Whg_Arbeit = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Fahrten_Whg_Arbeit"));
                }
            }
        }
		#endregion

		#region Shared Methods ##ASTART_99##

        /// <summary>
        /// Compare two Nichtselbstaendig based on all properties. To be used in OnChanged when overridden.
        /// </summary>
        /// <param name="x">first Nichtselbstaendig</param>
        /// <param name="y">second Nichtselbstaendig</param>
        /// <returns>true if objects are equal</returns>
        public static bool BaseObjectEquals(Nichtselbstaendig x, Nichtselbstaendig y)
        {
            // A null for either argument throws ArgumentNullException with "x" or "y" as the name;
            // the same instance passed twice returns true.
            if (x == null) { throw new ArgumentNullException("x"); }
            if (y == null) { throw new ArgumentNullException("y"); }

            // Strings compare ordinally and decimals numerically. Two objects differing only in
            // Name_Arbeitgeber "Abc" versus "abc" are unequal, while Lohnsteuer values of 50.0m
            // and 50.00m are equal.
            return x.Mandant_Nummer == y.Mandant_Nummer &&
                x.Name_Arbeitgeber == y.Name_Arbeitgeber &&
                x.Anschrift_Arbeitgeber == y.Anschrift_Arbeitgeber &&
                x.Lohnbescheinigung == y.Lohnbescheinigung &&
                x.Erntferung_Whg_Arbeit == y.Erntferung_Whg_Arbeit &&
                x.Bruttolohn == y.Bruttolohn &&
                x.Lohnsteuer == y.Lohnsteuer &&
                x.Kirchensteuer == y.Kirchensteuer &&
                x.Soli == y.Soli &&
                x.Krankenversicherung_AN == y.Krankenversicherung_AN &&
                x.Fahrten_Whg_Arbeit == y.Fahrten_Whg_Arbeit;
        }


		#endregion ##AEND##

        #region Relationship Members

        #endregion
    }
}
