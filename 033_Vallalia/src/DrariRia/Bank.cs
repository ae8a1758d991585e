/*
 * Bank master record built on OeffEinrichtung: a required bank code, a BIC and further codes,
 * flags and numbers, each held in a plain field. Every setter writes only when the value differs,
 * then sets Changed and raises PropertyChanged with the property name. ToString shows the code and
 * the inherited Name. Equality first defers to OeffEinrichtung and then compares every field
 * declared here, any of which can be skipped by name.
 */
using System;
using System.ComponentModel;
using System.Linq;
using Vallalia.ComponentModel;
using Vallalia.Modelling.BaseClasses;

namespace DrariRia {
    [PropertyDisplayOrder("BLZ|BIC|Name|StrAnschrift|Postfach|Bundesland|Bankverbindungen|Aussenstellen")]
    [Serializable]
    [ArchivStammsatz]
    public class Bank : OeffEinrichtung
    {
        /// <summary>
        /// Zero is the default for the numeric codes, so an unset BLZ and a BLZ of zero cannot be
        /// told apart.
        /// </summary>
        private int _bLZ;
        private string _bIC;
        private string _merkmal;
        private string _pAN;
        private string _pruefZifferBerMethode;
        private short _loeschung;
        private int _datensatzNummer;
        private string _aenderungsKennz;
        private int _nachfolgeBankleitzahl;
        private string _ibanRegel;
        [DisplayName("Bankleitzahl")]
        [Required(true)]
        [DisplayFormat("0.")]
        public virtual int BLZ
        {
            get { return _bLZ; }
            set
            {
                if(_bLZ != value)
                {
                    _bLZ = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("BLZ"));
                }
            }
        }
        [DisplayName("BIC")]
        [ListBrowsable(false)]
        public virtual string BIC
        {
            get { return _bIC; }
            set
            {
                // String inequality compares content ordinally, so an equal string from another
                // source does not mark the record changed; null and empty differ.
                if(_bIC != value)
                {
                    _bIC = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("BIC"));
                }
            }
        }
        [DisplayName("Merkmal")]
        public virtual string Merkmal
        {
            get { return _merkmal; }
            set
            {
                if(_merkmal != value)
                {
                    _merkmal = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Merkmal"));
                }
            }
        }
        [DisplayName("PAN")]
        public virtual string PAN
        {
            get { return _pAN; }
            set
            {
                if(_pAN != value)
                {
                    _pAN = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("PAN"));
                }
            }
        }
        [DisplayName("Prüfziffern-Methode")]
        public virtual string PruefZifferBerMethode
        {
            get { return _pruefZifferBerMethode; }
            set
            {
                if(_pruefZifferBerMethode != value)
                {
                    _pruefZifferBerMethode = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("PruefZifferBerMethode"));
                }
            }
        }
        [DisplayName("Löschung")]
        [DisplayFormat("0.")]
        public virtual short Loeschung
        {
            get { return _loeschung; }
            set
            {
                if(_loeschung != value)
                {
                    _loeschung = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Loeschung"));
                }
            }
        }
        [DisplayName("DatensatzNummer")]
        [DisplayFormat("0.")]
        public virtual int DatensatzNummer
        {
            get { return _datensatzNummer; }
            set
            {
                if(_datensatzNummer != value)
                {
                    _datensatzNummer = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("DatensatzNummer"));
                }
            }
        }
        [DisplayName("Änderungskennzeichen")]
        public virtual string AenderungsKennz
        {
            get { return _aenderungsKennz; }
            set
            {
                if(_aenderungsKennz != value)
                {
                    _aenderungsKennz = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("AenderungsKennz"));
                }
            }
        }
        [DisplayName("NachfolgeBankleitzahl")]
        [DisplayFormat("0.")]
        public virtual int NachfolgeBankleitzahl
        {
            get { return _nachfolgeBankleitzahl; }
            set
            {
                if(_nachfolgeBankleitzahl != value)
                {
                    _nachfolgeBankleitzahl = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("NachfolgeBankleitzahl"));
                }
            }
        }
        [DisplayName("Kennzeichen für die IBAN-Regel")]
        public virtual string IbanRegel
        {
            get { return _ibanRegel; }
            set
            {
                if(_ibanRegel != value)
                {
                    _ibanRegel = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("IbanRegel"));
                }
            }
        }
        #region Overrides of BaseObject
        /// <summary>
        /// Example: BLZ 12345678 with Name null gives "12345678 ", because String.Concat turns the
        /// int into text and null into an empty string. The separating space is always present.
        /// </summary>
        public override string ToString()
        {
            return String.Concat(BLZ," ",Name);
        }
        #endregion
	
        #region BaseObject equality
		public static bool BaseObjectEquals(Bank x, Bank y)
		{
			// Defaults: null and empty arrays count as equal, and no property is ignored.
			return BaseObjectEquals(x, y, true);
		}
        
		/// <summary>
		/// Checks the OeffEinrichtung fields first, with the same ignoreProperty.
		/// </summary>
		public static bool BaseObjectEquals(Bank x, Bank y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
		{
			// Two nulls or the same instance are equal; one null is not.
			if (ReferenceEquals(x, y)) return true;
			if (x == null || y == null) return false;
			// The inherited fields are checked first with the same ignore predicate, and a
			// difference there ends the comparison before any bank field is read.
			if(!OeffEinrichtung.BaseObjectEquals(x, y, treatNullAndEmptyArrayAsEqual, ignoreProperty)) return false;
					// Each check passes if its name is ignored or the values match, with ints
					// compared by value and strings ordinally (two nulls equal). The first
					// mismatch falls through to return false.
					if((ignoreProperty != null && ignoreProperty("BLZ")) || x.BLZ == y.BLZ)
		{
			if((ignoreProperty != null && ignoreProperty("BIC")) || String.Equals(x.BIC,y.BIC))
		{
			if((ignoreProperty != null && ignoreProperty("Merkmal")) || String.Equals(x.Merkmal,y.Merkmal))
		{
			if((ignoreProperty != null && ignoreProperty("PAN")) || String.Equals(x.PAN,y.PAN))
		{
			if((ignoreProperty != null && ignoreProperty("PruefZifferBerMethode")) || String.Equals(x.PruefZifferBerMethode,y.PruefZifferBerMethode))
		{
			if((ignoreProperty != null && ignoreProperty("Loeschung")) || x.Loeschung == y.Loeschung)
		{
			if((ignoreProperty != null && ignoreProperty("DatensatzNummer")) || x.DatensatzNummer == y.DatensatzNummer)
		{
			if((ignoreProperty != null && ignoreProperty("AenderungsKennz")) || String.Equals(x.AenderungsKennz,y.AenderungsKennz))
		{
			if((ignoreProperty != null && ignoreProperty("NachfolgeBankleitzahl")) || x.NachfolgeBankleitzahl == y.NachfolgeBankleitzahl)
		{
			if((ignoreProperty != null && ignoreProperty("IbanRegel")) || String.Equals(x.IbanRegel,y.IbanRegel))
		{
	        return true;
		};
		};
		};
		};
		};
		};
		};
		};
		};
		}
            return false;
        }
        #endregion
    }
}
