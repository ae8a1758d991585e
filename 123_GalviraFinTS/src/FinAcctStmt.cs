using System;
using Galvira.Swift;

namespace Galvira.FinTS
{
    /// <summary>
    /// Contains statement data returned by <c>FinAcctStmtOrder.Execute()</c>.
    /// </summary>
    public class FinAcctStmt
    {
        /// <summary>
        /// Gets the statement's format.
        /// </summary>
        public FinAcctStmtFormat StmtFormat
        {
            get { return m_nStmtFormat; }
        }

        /// <summary>
        /// The date/time stamp at the beginning of the returned statement data.
        /// </summary>
        public SwiftDate FromDate
        {
            get { return m_tFromDate; }
        }
        /// <summary>
        /// The date/time stamp at the end of the returned statement data.
        /// </summary>
        public SwiftDate ToDate
        {
            get { return m_tToDate; }
        }

        /// <summary>
        /// Gets the date the statement was created.
        /// </summary>
        public SwiftDate BuildDate
        {
            get { return m_tBuildDate; }
        }

        /// <summary>
        /// Gets the year in which this statement was issued.
        /// </summary>
        public int StmtYear
        {
            get { return m_nStmtYear; }
        }

        /// <summary>
        /// Gets this statement's number within m_nStmtYear.
        /// </summary>
        public int StmtNo
        {
            get { return m_nStmtNo; }
        }

        /// <summary>
        /// Gets the statement ID; only set for credit card statements.
        /// </summary>
        public string StmtID
        {
            get { return m_sStmtID; }
        }

        /// <summary>
        /// Gets the binary statement data in MT940 or another statement format.
        /// </summary>
        public FinByteBuffer StmtBuffer
        {
            get { return m_aStmtBuffer; }
        }

        /// <summary>
        /// Statement notes information.
        /// </summary>
        public string StmtInfo
        {
            get { return m_sStmtInfo; }
        }

        /// <summary>
        /// Additional information to the statement.
        /// </summary>
        public string CustInfo
        {
            get { return m_sCustInfo; }
        }

        /// <summary>
        /// Special notes by the credit institute for the customer,
        /// such as information about service downtime or account alterations.
        /// </summary>
        public string Advertisement
        {
            get { return m_sAdvertisement; }
        }

        /// <summary>
        /// The IBAN of the account. Value defined only in SegmentHIEKA version 2 and greater.
        /// </summary>
        public string IBAN
        {
            get { return m_sIBAN; }
        }

        /// <summary>
        /// The BIC of the account. Value defined only in SegmentHIEKA version 2 and greater.
        /// </summary>
        public string BIC
        {
            get { return m_sBIC; }
        }

        /// <summary>
        /// First line of account name. Value defined only in SegmentHIEKA version 2 and greater.
        /// </summary>
        public string Name1
        {
            get { return m_sName1; }
        }

        /// <summary>
        /// Second line of account name. Value defined only in SegmentHIEKA version 2 and greater.
        /// </summary>
        public string Name2
        {
            get { return m_sName2; }
        }

        /// <summary>
        /// Additional line of account name. Value defined only in SegmentHIEKA version 2 and greater.
        /// </summary>
        public string NameAffix
        {
            get { return m_sNameAffix; }
        }

        /// <summary>
        /// Gets a data element to be used during the next call to FinAcctStmtOrder.Execute().
        /// </summary>
        public FinByteBuffer AcknowledgementCode
        {
            get { return m_aAcknowledgementCode; }
        }

        /// <summary>
        /// Indicates whether the specified statement has the same "Kontoauszugskennzeichen", i. e. the same
        /// statement number and statement data.
        /// </summary>
        internal bool IsSameStmt(FinAcctStmt aAcctStmt)
        {
            // The buffers, text fields and account data are not compared, so two statements with
            // the same key count as the same statement even if their content differs.
            return (m_nStmtFormat == aAcctStmt.m_nStmtFormat &&
                m_tFromDate == aAcctStmt.m_tFromDate &&
                m_tToDate == aAcctStmt.m_tToDate &&
                m_tBuildDate == aAcctStmt.m_tBuildDate &&
                m_nStmtYear == aAcctStmt.m_nStmtYear &&
                m_nStmtNo == aAcctStmt.m_nStmtNo);
        }

        /// <summary>
        /// The element index moves forward as optional parts are read, so the order of these reads
        /// must match the HIEKA layout of each version.
        /// </summary>
        internal void SetSegmentHIEKA(FinSegment aHIEKA)
        {
            int nVersion = aHIEKA.Version;
            int nDataElement = 2;
            m_nStmtFormat = (FinAcctStmtFormat)(aHIEKA.GetIntegerElement(nDataElement++, 1));
            // The from and to dates share one element; only the second read moves the index on.
            m_tFromDate = aHIEKA.GetDateElement(nDataElement, 1);
            m_tToDate = aHIEKA.GetDateElement(nDataElement++, 2);
            // From version 5 on, creation date, year and number come right after the period.
            if (nVersion >= 5)
            {
                m_tBuildDate = aHIEKA.GetDateElement(nDataElement++, 1);
                m_nStmtYear = aHIEKA.GetIntegerElement(nDataElement++, 1);
                m_nStmtNo = aHIEKA.GetIntegerElement(nDataElement++, 1);
            }
            m_aStmtBuffer = aHIEKA.GetBinaryElement(nDataElement++, 1);
            m_sStmtInfo = aHIEKA.GetStringElement(nDataElement++, 1);
            m_sCustInfo = aHIEKA.GetStringElement(nDataElement++, 1);
            m_sAdvertisement = aHIEKA.GetStringElement(nDataElement++, 1);
            // From version 2 on, the account's IBAN, BIC and names come before the acknowledgement
            // code.
            if (nVersion >= 2)
            {
                m_sIBAN = aHIEKA.GetStringElement(nDataElement++, 1);
                m_sBIC = aHIEKA.GetStringElement(nDataElement++, 1);
                m_sName1 = aHIEKA.GetStringElement(nDataElement++, 1);
                m_sName2 = aHIEKA.GetStringElement(nDataElement++, 1);
                m_sNameAffix = aHIEKA.GetStringElement(nDataElement++, 1);
            }
            m_aAcknowledgementCode = aHIEKA.GetBinaryElement(nDataElement++, 1);
        }

        internal void SetSegmentHIEKP(FinSegment aHIEKP)
        {
            // HIEKP always carries a PDF statement.
            m_nStmtFormat = FinAcctStmtFormat.PDF;
            m_aStmtBuffer = aHIEKP.GetBinaryElement(2, 1);
            m_aAcknowledgementCode = aHIEKP.GetBinaryElement(3, 1);
        }

        internal void SetSegmentDIKKA(FinSegment aDIKKA, FinCreditCardStmtInfo aStmtInfo)
        {
            m_nStmtFormat = FinAcctStmtFormat.PDF;
            // In DIKKA the acknowledgement code comes before the statement data, at element 9,
            // with the data at element 10.
            m_aStmtBuffer = aDIKKA.GetBinaryElement(10, 1);
            m_aAcknowledgementCode = aDIKKA.GetBinaryElement(9, 1);
            m_sStmtID = aDIKKA.GetStringElement(4, 1);
            // Without statement info, the to date is not set.
            if (aStmtInfo != null)
                m_tToDate = aStmtInfo.StmtDate;
        }

        internal void AddData(FinByteBuffer aStmtBuffer)
        {
            if (aStmtBuffer != null)
            {
                // The first part becomes the buffer itself and later parts are appended to it, so
                // that object changes as more data arrives.
                if (m_aStmtBuffer == null)
                    m_aStmtBuffer = aStmtBuffer;
                else
                    m_aStmtBuffer.AppendByteBuffer(aStmtBuffer);
            }
        }

        private FinAcctStmtFormat m_nStmtFormat;
        private SwiftDate m_tFromDate;
        private SwiftDate m_tToDate;
        private SwiftDate m_tBuildDate;
        private int m_nStmtYear;
        private int m_nStmtNo;
        private string m_sStmtID;
        private FinByteBuffer m_aStmtBuffer;
        private string m_sStmtInfo;
        private string m_sCustInfo;
        private string m_sAdvertisement;
        private string m_sIBAN;
        private string m_sBIC;
        private string m_sName1;
        private string m_sName2;
        private string m_sNameAffix;
        private FinByteBuffer m_aAcknowledgementCode;
    }
}
