/*
 * Links one ClearingTransaction to one OposBuchung and holds nothing else besides the two
 * references and their cached Ids. Assigning a reference sets Changed, writes the cached Id and
 * raises PropertyChanged. Assigning a different Id drops the attached object but keeps the new Id.
 * SetClearingTransaction and SetOposBuchung attach objects without setting Changed.
 * BaseObjectEquals treats two links as equal when both Ids match, unless ignoreProperty skips one.
 */
namespace Vallalia.Rechnungswesen
{
    using System;
    using Vallalia.ComponentModel;
    using Vallalia.DataAccess;

    [Serializable]
    public partial class ClearingBuchung : BaseObject
    {
        private ClearingTransaction _clearingTransaction;
        private OposBuchung _oposBuchung;

        /// <summary>
        /// Plain flags without logic here; each Id setter clears its flag when a new Id drops the
        /// attached object.
        /// </summary>
        private bool _clearingTransactionLoaded;
        /// <summary>
        /// Cached keys read only while no object is attached; a null reference stores 0.
        /// </summary>
        private Int64 _clearingTransactionId;
        private bool _oposBuchungLoaded;
        private Int64 _oposBuchungId;

        #region Construction

        public ClearingBuchung() : base()
        {
        }

        #endregion Construction

        #region Properties

        [OnReferredDeleted(DeleteReferrerAction.Cascade)]
        [System.ComponentModel.DefaultValue((string)null)]
        public virtual ClearingTransaction ClearingTransaction
        {
            get { return _clearingTransaction; }
            set
            {
                if (_clearingTransaction != value)
                {
                    // The field is assigned before the Id so the Id setter sees a matching Id and
                    // keeps the new reference.
                    _clearingTransaction = value;
                    Changed = true;
                    ClearingTransactionId = (value != null) ? value.Id : 0;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("ClearingTransaction"));
                }
            }
        }

        [OnReferredDeleted(DeleteReferrerAction.Cascade)]
        [System.ComponentModel.DefaultValue((string)null)]
        public virtual OposBuchung OposBuchung
        {
            get { return _oposBuchung; }
            set
            {
                if (_oposBuchung != value)
                {
                    _oposBuchung = value;
                    Changed = true;
                    OposBuchungId = (value != null) ? value.Id : 0;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("OposBuchung"));
                }
            }
        }

        [System.ComponentModel.Browsable(false)]
        public bool ClearingTransactionLoaded { get { return _clearingTransactionLoaded; } set { _clearingTransactionLoaded = value; } }

        /// <summary>
        /// The attached transaction's Id wins over the cached field.
        /// </summary>
        public virtual Int64 ClearingTransactionId
        {
            get
            {
                if (ClearingTransaction != null)
                {
                    return ClearingTransaction.Id;
                }
                else
                {
                    return _clearingTransactionId;
                }
            }
            set
            {
                if (_clearingTransactionId != value)
                {
                    _clearingTransactionId = value;
                    OnPropertyChanged("ClearingTransactionId");
                    Changed = true;
                    if (_clearingTransaction != null)
                    {
                        // Example: transaction 8 attached, Id set to 9. ClearingTransaction = null
                        // writes 0 through this setter, and the lines below clear the flag and
                        // restore 9.
                        if (_clearingTransaction.Id != value)
                        {
                            ClearingTransaction = null;
                            _clearingTransactionLoaded = false;
                            // Without this line the Id would stay 0 after the reference was
                            // cleared.
                            _clearingTransactionId = value;
                            OnPropertyChanged("ClearingTransactionId");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sets the reference and the cached Id without setting Changed or touching the loaded
        /// flag; the optional event names only "ClearingTransaction".
        /// </summary>
        protected internal void SetClearingTransaction(ClearingTransaction value, bool raisePropertyChanged)
        {
            _clearingTransaction = value;
            if (value == null)
            {
                _clearingTransactionId = 0;
            }
            else
            {
                _clearingTransactionId = value.Id;
            }
            if (raisePropertyChanged)
            {
                OnPropertyChanged("ClearingTransaction");
            }
        }

        [System.ComponentModel.Browsable(false)]
        public bool OposBuchungLoaded { get { return _oposBuchungLoaded; } set { _oposBuchungLoaded = value; } }

        /// <summary>
        /// Same rules as ClearingTransactionId: the attached OposBuchung's Id wins, and a differing
        /// Id drops the object but keeps the value.
        /// </summary>
        public virtual Int64 OposBuchungId
        {
            get
            {
                if (OposBuchung != null)
                {
                    return OposBuchung.Id;
                }
                else
                {
                    return _oposBuchungId;
                }
            }
            set
            {
                if (_oposBuchungId != value)
                {
                    _oposBuchungId = value;
                    OnPropertyChanged("OposBuchungId");
                    Changed = true;
                    if (_oposBuchung != null)
                    {
                        if (_oposBuchung.Id != value)
                        {
                            OposBuchung = null;
                            _oposBuchungLoaded = false;
                            _oposBuchungId = value;
                            OnPropertyChanged("OposBuchungId");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Counterpart for OposBuchung: it does not set Changed, leaves OposBuchungLoaded as is and
        /// stores 0 for null.
        /// </summary>
        protected internal void SetOposBuchung(OposBuchung value, bool raisePropertyChanged)
        {
            _oposBuchung = value;
            if (value == null)
            {
                _oposBuchungId = 0;
            }
            else
            {
                _oposBuchungId = value.Id;
            }
            if (raisePropertyChanged)
            {
                OnPropertyChanged("OposBuchung");
            }
        }

        #endregion Properties

        #region Comparison

        /// <summary>
        /// Shorthand with the null-and-empty-array flag set to true and no property ignored.
        /// </summary>
        public static bool BaseObjectEquals(ClearingBuchung x, ClearingBuchung y)
        {
            return BaseObjectEquals(x, y, true, null);
        }

        public static bool BaseObjectEquals(ClearingBuchung x, ClearingBuchung y, bool treatNullAndEmptyArrayAsEqual, System.Predicate<string> ignoreProperty = null)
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
            // Both Ids are read through the getters, so attached objects' Ids are compared;
            // ignoring both names makes any two non-null links equal.
            if ((ignoreProperty != null && ignoreProperty("ClearingTransactionId")) || (x.ClearingTransactionId == y.ClearingTransactionId))
            {
                if ((ignoreProperty != null && ignoreProperty("OposBuchungId")) || (x.OposBuchungId == y.OposBuchungId))
                {
                    return true;
                }
            }
            return false;
        }

        #endregion Comparison
    }
}
