using System;
using Galvira.Swift;

namespace Galvira.FinTS
{
    /// <summary>
    /// A <c>FinOrderResult</c> for orders to get a list of a customer's fixed-term deposit "Namensschuldverschreibung".
    /// </summary>
    public class FinFixedtermDepositInventoryResp
    {
        /// <summary>
        /// Initializes a new instance to parse the DEGs of the given HIFGB segme.
        /// </summary>
        /// <param name="aHIFGB">
        /// An FinSegment containing a HIFGB response to a request to perform an operation on a securiryts transaction.
        /// Cannot be null.
        /// </param>
        public FinFixedtermDepositInventoryResp(FinSegment aHIFGB)
        {
            if (aHIFGB == null)
                throw new ArgumentNullException();
            // Only HIFGB versions 2 to 4 are accepted; every element position below assumes that
            // layout.
            if (aHIFGB.Type != "HIFGB" || aHIFGB.Version < 2 || aHIFGB.Version > 4)
                throw new ArgumentOutOfRangeException();
            m_aHIFGB = aHIFGB;
            // The terms start at data element 5 of the segment.
            m_aTerms = new FinFixedtermDepositTerms(m_aHIFGB, 5);
        }

        /// <summary>
        /// Gets the FinAcct for the fixed-term deposit.
        /// </summary>
        public FinAcct DepositAcct
        {
            get { return m_aHIFGB.GetAccount(2, _WithSubAcctCharacteristic()); }
        }

        /// <summary>
        /// Gets the institute's contract reference number for this fixed-term deposit.
        /// </summary>
        public string ContractRef
        {
            get { return m_aHIFGB.GetStringElement(3, 1); }
        }

        /// <summary>
        /// Gets the principal amount of the fixed-term deposit.
        /// </summary>
        public SwiftAmt DepositAmt
        {
            get { return m_aHIFGB.GetAmount(4, 1); }
        }

        /// <summary>
        /// Gets the terms of the fixed-term deposit.
        /// </summary>
        public FinFixedtermDepositTerms Terms
        {
            get { return m_aTerms; }
        }

        /// <summary>
        /// Gets the account that the fixed-term deposit is debited against.
        /// </summary>
        public FinAcct ToBeDebitedAcct
        {
            get { return m_aHIFGB.GetAccount(6, _WithSubAcctCharacteristic()); }
        }

        /// <summary>
        /// Indicates whether the ToBeDebitedAcct is an account of the customer.
        /// </summary>
        public bool OwnAcct
        {
            get { return m_aHIFGB.GetBoolElement(7, 1); }
        }

        private bool _WithSubAcctCharacteristic()
        {
            // From HIFGB version 3 on, accounts carry the subaccount characteristic, which changes
            // how they are read.
            return m_aHIFGB.Version >= 3;
        }

        private readonly FinSegment m_aHIFGB;
        private readonly FinFixedtermDepositTerms m_aTerms;
    }
}
