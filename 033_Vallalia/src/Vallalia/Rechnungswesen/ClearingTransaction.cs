/*
 * Holds one clearing transaction under a ClearingBank, with account holder, IBAN, BIC,
 * Verwendungszweck and Ausfuehrdatum. Each setter writes only when the value differs, then sets
 * Changed and raises PropertyChanged. The ClearingBank reference is paired with a cached Id.
 * Assigning the object writes the Id, assigning a different Id drops the object and keeps the new
 * Id, and SetClearingBank attaches without setting Changed. BaseObjectEquals compares the bank Id
 * and the five values, and it can skip properties by name.
 */
namespace Vallalia.Rechnungswesen
{
    using System;
    using Vallalia.ComponentModel;
    using Vallalia.DataAccess;

    [Serializable]
    public partial class ClearingTransaction : BaseObject
    {
        private ClearingBank _clearingBank;
        private String _kontoinhaber;
        private String _iBAN;
        private String _bIC;
        private String _verwendungszweck;
        private DateTime _ausfuehrdatum;

        /// <summary>
        /// Plain flag without logic here; the ClearingBankId setter clears it when a new Id drops
        /// the attached bank.
        /// </summary>
        private bool _clearingBankLoaded;
        /// <summary>
        /// Cached key read only while no ClearingBank is attached; a null bank stores 0.
        /// </summary>
        private Int64 _clearingBankId;

        #region Construction

        public ClearingTransaction() : base()
        {
        }

        #endregion Construction

        #region Properties

        [OnReferredDeleted(DeleteReferrerAction.Cascade)]
        [System.ComponentModel.DefaultValue((string)null)]
        public virtual ClearingBank ClearingBank
        {
            get { return _clearingBank; }
            set
            {
                if (_clearingBank != value)
                {
                    // The field is set before the Id so the Id setter finds a matching Id and does
                    // not clear the new bank.
                    _clearingBank = value;
                    Changed = true;
                    ClearingBankId = (value != null) ? value.Id : 0;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("ClearingBank"));
                }
            }
        }

        public virtual String Kontoinhaber
        {
            get { return _kontoinhaber; }
            set
            {
                // string != compares content, so an equal string with a different instance changes
                // nothing.
                if (_kontoinhaber != value)
                {
                    _kontoinhaber = value;
                    Changed = true;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Kontoinhaber"));
                }
            }
        }

        public virtual String IBAN
        {
            get { return _iBAN; }
            set
            {
                if (_iBAN != value)
                {
                    _iBAN = value;
                    Changed = true;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("IBAN"));
                }
            }
        }

        public virtual String BIC
        {
            get { return _bIC; }
            set
            {
                if (_bIC != value)
                {
                    _bIC = value;
                    Changed = true;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("BIC"));
                }
            }
        }

        public virtual String Verwendungszweck
        {
            get { return _verwendungszweck; }
            set
            {
                if (_verwendungszweck != value)
                {
                    _verwendungszweck = value;
                    Changed = true;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Verwendungszweck"));
                }
            }
        }

        [System.ComponentModel.TypeConverter(typeof(DateConverter))]
        [DisplayFormat("dd.MM.yyyy")]
        public virtual DateTime Ausfuehrdatum
        {
            get { return _ausfuehrdatum; }
            set
            {
                if (_ausfuehrdatum != value)
                {
                    _ausfuehrdatum = value;
                    Changed = true;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Ausfuehrdatum"));
                }
            }
        }

        [System.ComponentModel.Browsable(false)]
        public bool ClearingBankLoaded { get { return _clearingBankLoaded; } set { _clearingBankLoaded = value; } }

        /// <summary>
        /// The attached bank's Id wins over the cached field.
        /// </summary>
        public virtual Int64 ClearingBankId
        {
            get
            {
                if (ClearingBank != null)
                {
                    return ClearingBank.Id;
                }
                else
                {
                    return _clearingBankId;
                }
            }
            set
            {
                // The test is against the cached field, not the getter; setting the Id already
                // cached does nothing.
                if (_clearingBankId != value)
                {
                    _clearingBankId = value;
                    OnPropertyChanged("ClearingBankId");
                    Changed = true;
                    if (_clearingBank != null)
                    {
                        // Example: bank 2 attached, Id set to 6. ClearingBank = null writes 0
                        // through this setter, and the following lines clear the flag and restore
                        // 6, leaving no bank and ClearingBankId 6.
                        if (_clearingBank.Id != value)
                        {
                            ClearingBank = null;
                            _clearingBankLoaded = false;
                            _clearingBankId = value;
                            OnPropertyChanged("ClearingBankId");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Attaches or detaches the bank and syncs the cached Id without setting Changed or
        /// touching ClearingBankLoaded; the optional event names only "ClearingBank".
        /// </summary>
        protected internal void SetClearingBank(ClearingBank value, bool raisePropertyChanged)
        {
            _clearingBank = value;
            if (value == null)
            {
                _clearingBankId = 0;
            }
            else
            {
                _clearingBankId = value.Id;
            }
            if (raisePropertyChanged)
            {
                OnPropertyChanged("ClearingBank");
            }
        }

        #endregion Properties

        #region Comparison

        /// <summary>
        /// Shorthand with the null-and-empty-array flag set to true and no property ignored.
        /// </summary>
        public static bool BaseObjectEquals(ClearingTransaction x, ClearingTransaction y)
        {
            return BaseObjectEquals(x, y, true, null);
        }

        public static bool BaseObjectEquals(ClearingTransaction x, ClearingTransaction y, bool treatNullAndEmptyArrayAsEqual, System.Predicate<string> ignoreProperty = null)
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
            // Each level is skipped when ignoreProperty returns true for its name; the first
            // mismatch returns false. TransactionSum is not compared.
            if ((ignoreProperty != null && ignoreProperty("ClearingBankId")) || (x.ClearingBankId == y.ClearingBankId))
            {
                if ((ignoreProperty != null && ignoreProperty("Kontoinhaber")) || (x.Kontoinhaber == y.Kontoinhaber))
                {
                    if ((ignoreProperty != null && ignoreProperty("IBAN")) || (x.IBAN == y.IBAN))
                    {
                        if ((ignoreProperty != null && ignoreProperty("BIC")) || (x.BIC == y.BIC))
                        {
                            if ((ignoreProperty != null && ignoreProperty("Verwendungszweck")) || (x.Verwendungszweck == y.Verwendungszweck))
                            {
                                // DateTime == compares ticks and ignores Kind.
                                if ((ignoreProperty != null && ignoreProperty("Ausfuehrdatum")) || (x.Ausfuehrdatum == y.Ausfuehrdatum))
                                {
                                    return true;
                                }
                            }
                        }
                    }
                }
            }
            return false;
        }

        #endregion Comparison
    }
}
