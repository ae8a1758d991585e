/*
 * Holds a bank clearing record for a Mandant: a Bankkonto typed as Sachkonto, a creditor
 * identifier, IBAN, BIC, an XML string, a date, an identifier and a byte-array protocol. Each
 * setter writes only on a differing value, then sets Changed and raises PropertyChanged. Mandant
 * and Bankkonto each pair a loaded object with a cached Id. Assigning the object updates the Id,
 * assigning a different Id drops the object and keeps the Id, and SetMandant and SetBankkonto
 * attach objects without setting Changed. BaseObjectEquals compares Ids, strings, the date and the
 * protocol bytes, and it can skip properties by name.
 */
namespace Vallalia.Rechnungswesen
{
    using System;
    using Vallalia.ComponentModel;
    using Vallalia.DataAccess;
    using DrariRia;

    [Serializable]
    public partial class ClearingBank : BaseObject
    {
        private Mandant _mandant;
        /// <summary>
        /// Referenced account, mirrored by _bankkontoId in the same way _mandant is mirrored by
        /// _mandantId.
        /// </summary>
        private Sachkonto _bankkonto;
        private String _creditorIdentifier;
        private String _iBAN;
        private String _bIC;
        private String _clearingDateiAsXml;
        private DateTime _datum;
        private String _identifier;
        private Byte[] _clearingProtokoll;

        /// <summary>
        /// Plain flags without logic here; each Id setter resets its flag when a new Id drops the
        /// attached object.
        /// </summary>
        private bool _mandantLoaded;
        /// <summary>
        /// Cached keys read by the Id getters only while no object is attached; a null reference
        /// stores 0.
        /// </summary>
        private Int64 _mandantId;
        private bool _bankkontoLoaded;
        private Int64 _bankkontoId;

        #region Construction

        public ClearingBank() : base()
        {
        }

        #endregion Construction

        #region Properties

        [OnReferredDeleted(DeleteReferrerAction.Cascade)]
        [System.ComponentModel.DefaultValue((string)null)]
        public virtual Mandant Mandant
        {
            get { return _mandant; }
            set
            {
                if (_mandant != value)
                {
                    // The field is set first so the MandantId setter sees the new object, whose Id
                    // matches, and does not clear it again.
                    _mandant = value;
                    Changed = true;
                    MandantId = (value != null) ? value.Id : 0;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Mandant"));
                }
            }
        }

        [OnReferredDeleted(DeleteReferrerAction.Cascade)]
        [System.ComponentModel.DefaultValue((string)null)]
        public virtual Sachkonto Bankkonto
        {
            get { return _bankkonto; }
            set
            {
                if (_bankkonto != value)
                {
                    _bankkonto = value;
                    Changed = true;
                    // A null account stores Id 0; an unchanged Id makes the BankkontoId setter a
                    // no-op.
                    BankkontoId = (value != null) ? value.Id : 0;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Bankkonto"));
                }
            }
        }

        public virtual String CreditorIdentifier
        {
            get { return _creditorIdentifier; }
            set
            {
                // string != compares content, so assigning an equal but distinct string changes
                // nothing and raises no event.
                if (_creditorIdentifier != value)
                {
                    _creditorIdentifier = value;
                    Changed = true;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("CreditorIdentifier"));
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

        public virtual String ClearingDateiAsXml
        {
            get { return _clearingDateiAsXml; }
            set
            {
                if (_clearingDateiAsXml != value)
                {
                    _clearingDateiAsXml = value;
                    Changed = true;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("ClearingDateiAsXml"));
                }
            }
        }

        public virtual DateTime Datum
        {
            get { return _datum; }
            set
            {
                if (_datum != value)
                {
                    _datum = value;
                    Changed = true;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Datum"));
                }
            }
        }

        public virtual String Identifier
        {
            get { return _identifier; }
            set
            {
                if (_identifier != value)
                {
                    _identifier = value;
                    Changed = true;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Identifier"));
                }
            }
        }

        public virtual Byte[] ClearingProtokoll
        {
            get { return _clearingProtokoll; }
            set
            {
                // Byte[] != compares references. A new array with the same bytes still sets
                // Changed and raises the event, while editing bytes inside the current array does
                // neither.
                if (_clearingProtokoll != value)
                {
                    _clearingProtokoll = value;
                    Changed = true;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("ClearingProtokoll"));
                }
            }
        }

        [System.ComponentModel.Browsable(false)]
        public bool MandantLoaded { get { return _mandantLoaded; } set { _mandantLoaded = value; } }

        /// <summary>
        /// The attached Mandant's Id wins over the cached field whenever an object is present.
        /// </summary>
        public virtual Int64 MandantId
        {
            get
            {
                if (Mandant != null)
                {
                    return Mandant.Id;
                }
                else
                {
                    return _mandantId;
                }
            }
            set
            {
                // The comparison is against the cached field, not the getter; setting the Id
                // already cached does nothing.
                if (_mandantId != value)
                {
                    _mandantId = value;
                    OnPropertyChanged("MandantId");
                    Changed = true;
                    if (_mandant != null)
                    {
                        // Example: Mandant 10 attached, Id set to 12. Mandant = null writes 0
                        // through this setter, which stops because _mandant is now null. The next
                        // lines clear the flag and restore 12, leaving no object and MandantId 12.
                        if (_mandant.Id != value)
                        {
                            Mandant = null;
                            _mandantLoaded = false;
                            _mandantId = value;
                            OnPropertyChanged("MandantId");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Attaches or detaches a Mandant and syncs the cached Id without setting Changed or
        /// touching MandantLoaded. The optional event names only "Mandant".
        /// </summary>
        protected internal void SetMandant(Mandant value, bool raisePropertyChanged)
        {
            _mandant = value;
            if (value == null)
            {
                _mandantId = 0;
            }
            else
            {
                _mandantId = value.Id;
            }
            if (raisePropertyChanged)
            {
                OnPropertyChanged("Mandant");
            }
        }

        [System.ComponentModel.Browsable(false)]
        public bool BankkontoLoaded { get { return _bankkontoLoaded; } set { _bankkontoLoaded = value; } }

        /// <summary>
        /// Same pattern as MandantId: the attached Sachkonto's Id wins in the getter, and a
        /// differing Id drops it in the setter.
        /// </summary>
        public virtual Int64 BankkontoId
        {
            get
            {
                if (Bankkonto != null)
                {
                    return Bankkonto.Id;
                }
                else
                {
                    return _bankkontoId;
                }
            }
            set
            {
                if (_bankkontoId != value)
                {
                    _bankkontoId = value;
                    OnPropertyChanged("BankkontoId");
                    Changed = true;
                    if (_bankkonto != null)
                    {
                        // Example: account 40 attached, Id set to 41. Clearing Bankkonto writes 0
                        // through this setter, so the line below must put 41 back.
                        if (_bankkonto.Id != value)
                        {
                            Bankkonto = null;
                            _bankkontoLoaded = false;
                            _bankkontoId = value;
                            OnPropertyChanged("BankkontoId");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Counterpart of SetMandant for the account: it does not set Changed, leaves
        /// BankkontoLoaded as is and stores 0 for null.
        /// </summary>
        protected internal void SetBankkonto(Sachkonto value, bool raisePropertyChanged)
        {
            _bankkonto = value;
            if (value == null)
            {
                _bankkontoId = 0;
            }
            else
            {
                _bankkontoId = value.Id;
            }
            if (raisePropertyChanged)
            {
                OnPropertyChanged("Bankkonto");
            }
        }

        #endregion Properties

        #region Comparison

        /// <summary>
        /// Shorthand that treats null and empty arrays as equal and ignores no property.
        /// </summary>
        public static bool BaseObjectEquals(ClearingBank x, ClearingBank y)
        {
            return BaseObjectEquals(x, y, true, null);
        }

        public static bool BaseObjectEquals(ClearingBank x, ClearingBank y, bool treatNullAndEmptyArrayAsEqual, System.Predicate<string> ignoreProperty = null)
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
            // Each level tests one property unless ignoreProperty returns true for its name; the
            // first mismatch ends in false. Ids come from the getters, so attached objects' Ids
            // are compared.
            if ((ignoreProperty != null && ignoreProperty("MandantId")) || (x.MandantId == y.MandantId))
            {
                if ((ignoreProperty != null && ignoreProperty("BankkontoId")) || (x.BankkontoId == y.BankkontoId))
                {
                    // string == is ordinal and content-based: null equals null, but null and ""
                    // differ.
                    if ((ignoreProperty != null && ignoreProperty("CreditorIdentifier")) || (x.CreditorIdentifier == y.CreditorIdentifier))
                    {
                        if ((ignoreProperty != null && ignoreProperty("IBAN")) || (x.IBAN == y.IBAN))
                        {
                            if ((ignoreProperty != null && ignoreProperty("BIC")) || (x.BIC == y.BIC))
                            {
                                if ((ignoreProperty != null && ignoreProperty("ClearingDateiAsXml")) || (x.ClearingDateiAsXml == y.ClearingDateiAsXml))
                                {
                                    // DateTime == compares ticks only and ignores Kind.
                                    if ((ignoreProperty != null && ignoreProperty("Datum")) || (x.Datum == y.Datum))
                                    {
                                        if ((ignoreProperty != null && ignoreProperty("Identifier")) || (x.Identifier == y.Identifier))
                                        {
                                            // The protocol bytes go through ArrayHelper.Equals,
                                            // and this is where treatNullAndEmptyArrayAsEqual is
                                            // passed on.
                                            if ((ignoreProperty != null && ignoreProperty("ClearingProtokoll")) || (Vallalia.Common.ArrayHelper.Equals(x.ClearingProtokoll, y.ClearingProtokoll, treatNullAndEmptyArrayAsEqual)))
                                            {
                                                return true;
                                            }
                                        }
                                    }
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
