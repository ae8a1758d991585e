// Stand-in for the order layer of the Galvira FinTS library's core (not served by any registry): an order segment
// sent in a dialog with the bank's answer (response segments and status), the table entry that ties an order to
// its bank parameter segment, the bank's status codes, and the exceptions of transport and security.
// Written from what 123_GalviraFinTS calls and from the FinTS message layout (HIRMG/HIRMS: code:ref:text:params).
// Compiled into the library beside that part (see its part.props).
#if GALVIRA_FINTS
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using Galvira.Swift;

namespace Galvira.FinTS
{
    /// <summary>One order of a message and what the bank answered to it.</summary>
    public class FinOrder
    {
        private readonly List<FinSegment> m_vResponseSegments = new List<FinSegment>();
        private readonly List<FinDataElement> m_vVisualizationParameters = new List<FinDataElement>();

        public FinOrder(FinSegment aOrderSegment, string sName)
        {
            OrderSegment = aOrderSegment;
            Name = sName;
        }

        public string Name { get; }
        public FinSegment OrderSegment { get; private set; }
        public string OrderType { get { return OrderSegment == null ? null : OrderSegment.Type; } }

        protected void SetOrderSegment(FinSegment aSegment) { OrderSegment = aSegment; }

        /// <summary>The account the order is about, for the TAN challenge and display.</summary>
        public FinAcct OrderAcct { get; set; }
        public SwiftAmt OrderAmount { get; set; }
        public int OrderChallengeClass { get; set; }
        public string OrderChallengeParameter { get; set; }
        public int OrderVisualizationClass { get; set; }
        public IList<FinDataElement> OrderVisualizationParameters { get { return m_vVisualizationParameters; } }

        /// <summary>Adds a parameter for the TAN visualisation; null keeps an empty position.</summary>
        public void AddOrderVisualizationParameter(FinDataElement aElement) { m_vVisualizationParameters.Add(aElement); }

        /// <summary>Statuses below this code are not shown to the user.</summary>
        public int StatusThreshold { get; set; }

        public string DialogID { get; private set; }
        public int MsgNo { get; private set; }
        public string OrderID { get; private set; }
        protected void SetOrderID(string sOrderID) { OrderID = sOrderID; }

        public bool Executed { get; private set; }
        public FinStatusSegment StatusSegment { get; private set; }
        public IList<FinSegment> ResponseSegments { get { return m_vResponseSegments; } }
        public FinSegment ResponseSegment { get { return m_vResponseSegments.Count > 0 ? m_vResponseSegments[0] : null; } }

        /// <summary>True when the bank answered and reported no error (codes 9000 and above) for the order.</summary>
        public bool Success
        {
            get { return Executed && (StatusSegment == null || !StatusSegment.HasError); }
        }

        /// <summary>The bank announced more data (status 3040) under this continuation reference.</summary>
        public string ScrollRef
        {
            get
            {
                if (StatusSegment != null)
                    foreach (FinStatus aStatus in StatusSegment)
                        if (aStatus.Code == 3040 && aStatus.Parameters.Length > 0)
                            return aStatus.Parameters[0];
                return null;
            }
        }

        public void AddResponseSegment(FinSegment aSegment) { m_vResponseSegments.Add(aSegment); }
        public void SetStatusSegment(FinStatusSegment aStatusSegment) { StatusSegment = aStatusSegment; }

        /// <summary>Marks the order as answered and lets the order read its response.</summary>
        public void SetExecuted()
        {
            Executed = true;
            OnExecuteComplete();
        }

        internal void SetSent(string sDialogID, int nMsgNo)
        {
            DialogID = sDialogID;
            MsgNo = nMsgNo;
            Executed = false;
            StatusSegment = null;
            m_vResponseSegments.Clear();
        }

        /// <summary>Prepares the order to fetch the next part of a long answer.</summary>
        public bool ContinueWith(string sScrollRef) { return InsertScrollRef(sScrollRef); }

        protected virtual void OnExecuteComplete() { }

        /// <summary>Writes a continuation reference into the order segment; false when the order has none.</summary>
        protected virtual bool InsertScrollRef(string sScrollRef) { return false; }
    }

    /// <summary>Ties an order segment version to its bank parameter segment and the FinTS version it belongs to.</summary>
    public class FinOrderSegmentInfo
    {
        public const int HBCI201 = 201, HBCI21 = 210, HBCI22 = 220, HBCI3 = 300;

        public FinOrderSegmentInfo(string sOrderSegmentType, string sParamSegmentType, int nSegmentVersion, int nFinTSVersion)
            : this(sOrderSegmentType, sParamSegmentType, nSegmentVersion, nFinTSVersion, false)
        {
        }

        /// <param name="fSepaOrderCustAcct">the ordering account is written in international form (IBAN/BIC)</param>
        public FinOrderSegmentInfo(string sOrderSegmentType, string sParamSegmentType, int nSegmentVersion, int nFinTSVersion, bool fSepaOrderCustAcct)
        {
            OrderSegmentType = sOrderSegmentType;
            ParamSegmentType = sParamSegmentType;
            SegmentVersion = nSegmentVersion;
            FinTSVersion = nFinTSVersion;
            SepaOrderCustAcct = fSepaOrderCustAcct;
        }

        public string OrderSegmentType { get; }
        public string ParamSegmentType { get; }
        public int SegmentVersion { get; }
        public int FinTSVersion { get; }
        public bool SepaOrderCustAcct { get; }

        /// <summary>FinTS 3.0 parameter segments carry a security class in DEG 4 and their parameters in DEG 5; HBCI 2.x in DEG 4.</summary>
        public bool WithSecurityLevel { get { return FinTSVersion >= HBCI3; } }
        public int ParameterDEG { get { return WithSecurityLevel ? 5 : 4; } }

        /// <summary>The sub-account characteristic exists in account data from HBCI 2.2 on.</summary>
        public bool WithSubAcctCharacteristic { get { return FinTSVersion >= HBCI22; } }
    }

    /// <summary>One status of the bank: code, referenced element, text and parameters.</summary>
    public class FinStatus
    {
        public FinStatus(int nCode, string sRefElement, string sText, string[] vsParameters)
        {
            Code = nCode;
            RefElement = sRefElement;
            Text = sText;
            Parameters = vsParameters ?? new string[0];
        }

        public int Code { get; }
        public string RefElement { get; }
        public string Text { get; }
        public string[] Parameters { get; }
        public bool IsError { get { return Code >= 9000; } }

        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.Append(Code.ToString("0000")).Append(": ").Append(Text);
            if (Parameters.Length > 0)
                sb.Append(" (").Append(string.Join(", ", Parameters)).Append(')');
            return sb.ToString();
        }
    }

    /// <summary>A status segment (HIRMG for the message, HIRMS for one order segment).</summary>
    public class FinStatusSegment : IEnumerable<FinStatus>
    {
        private readonly List<FinStatus> m_vStatus = new List<FinStatus>();

        public FinStatusSegment(FinSegment aSegment)
        {
            Segment = aSegment ?? throw new ArgumentNullException();
            for (int nDEG = 2; nDEG <= aSegment.MaxDEG; nDEG++)
            {
                if (!aSegment.ElementExists(nDEG, 1))
                    continue;
                int nMaxGD = aSegment.MaxGD(nDEG);
                var vsParams = new List<string>();
                for (int nGD = 4; nGD <= nMaxGD; nGD++)
                    vsParams.Add(aSegment.GetStringElement(nDEG, nGD));
                m_vStatus.Add(new FinStatus(aSegment.GetIntegerElement(nDEG, 1), aSegment.GetStringElement(nDEG, 2),
                    aSegment.GetStringElement(nDEG, 3), vsParams.ToArray()));
            }
        }

        public FinSegment Segment { get; }
        /// <summary>The number of the segment the statuses refer to (HIRMS).</summary>
        public int RefSegNo { get { return Segment.RefSegNo; } }
        public int Count { get { return m_vStatus.Count; } }
        public FinStatus this[int i] { get { return m_vStatus[i]; } }
        public bool HasError { get { return m_vStatus.Exists(s => s.IsError); } }

        public FinStatus Find(int nCode) { return m_vStatus.Find(s => s.Code == nCode); }

        public IEnumerator<FinStatus> GetEnumerator() { return m_vStatus.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return m_vStatus.GetEnumerator(); }
    }

    public enum FinCommServiceExceptionCode { BadCommAddress, BadCommAddressSuffix, ConnectFailure, ConnectionClosed, ProtocolError, ProxyError, Timeout }

    public class FinCommServiceException : Exception
    {
        public FinCommServiceException(FinCommServiceExceptionCode nCode) : this(nCode, nCode.ToString(), null) { }
        public FinCommServiceException(FinCommServiceExceptionCode nCode, string sMessage) : this(nCode, sMessage, null) { }
        public FinCommServiceException(FinCommServiceExceptionCode nCode, string sMessage, Exception xInner) : base(sMessage, xInner) { Code = nCode; }
        public FinCommServiceExceptionCode Code { get; }
    }

    public enum FinSecurityExceptionCode { BadSessionKey, DecryptFailure, SignatureVerifyFailure, BrokenKeyFile, IncompleteSecurityMedia, SmartCardFailure, NotSupported }

    public class FinSecurityException : Exception
    {
        public FinSecurityException(FinSecurityExceptionCode nCode, string sMessage) : base(sMessage) { Code = nCode; }
        public FinSecurityExceptionCode Code { get; }
    }

    // Orders whose answer the callers take as response segments.
    public class FinCreditCardBal : FinOrder { public FinCreditCardBal(FinSegment aOrderSegment) : base(aOrderSegment, "FinCreditCardBal") { } }
    public class FinCreditCardMvmts : FinOrder { public FinCreditCardMvmts(FinSegment aOrderSegment) : base(aOrderSegment, "FinCreditCardMvmts") { } }
    public class FinCreditCardStmtListOrder : FinOrder { public FinCreditCardStmtListOrder(FinSegment aOrderSegment) : base(aOrderSegment, "FinCreditCardStmtListOrder") { } }
    public class FinDekaFondsList : FinOrder { public FinDekaFondsList(FinSegment aOrderSegment) : base(aOrderSegment, "FinDekaFondsList") { } }
    public class FinFixedtermDepositInventory : FinOrder { public FinFixedtermDepositInventory(FinSegment aOrderSegment) : base(aOrderSegment, "FinFixedtermDepositInventory") { } }
    public class FinPortfList : FinOrder { public FinPortfList(FinSegment aOrderSegment) : base(aOrderSegment, "FinPortfList") { } }
    public class FinSepaSubmitPostdatedOrder : FinOrder { public FinSepaSubmitPostdatedOrder(FinSegment aOrderSegment) : base(aOrderSegment, "FinSepaSubmitPostdatedOrder") { } }
    public class FinSubmitPostdatedSingRemitt : FinOrder { public FinSubmitPostdatedSingRemitt(FinSegment aOrderSegment) : base(aOrderSegment, "FinSubmitPostdatedSingRemitt") { } }
    public class FinSepaSetupSto : FinOrder { public FinSepaSetupSto(FinSegment aOrderSegment) : base(aOrderSegment, "FinSepaSetupSto") { } }
    public class FinSepaModifySto : FinOrder { public FinSepaModifySto(FinSegment aOrderSegment) : base(aOrderSegment, "FinSepaModifySto") { } }
    public class FinModifySto : FinOrder { public FinModifySto(FinSegment aOrderSegment) : base(aOrderSegment, "FinModifySto") { } }

    /// <summary>An electronic account statement order (HKEKA, HKEKP, DKKKA): its answer is one statement or more.</summary>
    public class FinAcctStmtOrder : FinOrder
    {
        private readonly List<FinAcctStmt> m_vStmts = new List<FinAcctStmt>();

        public FinAcctStmtOrder(FinSegment aOrderSegment) : base(aOrderSegment, "FinAcctStmtOrder") { }

        /// <summary>For credit-card statements: the statement asked for.</summary>
        public FinCreditCardStmtInfo StmtInfo { get; set; }

        public IList<FinAcctStmt> AcctStmts { get { return m_vStmts; } }

        protected override void OnExecuteComplete()
        {
            foreach (FinSegment aSeg in ResponseSegments)
            {
                var aStmt = new FinAcctStmt();
                switch (aSeg.Type)
                {
                    case "HIEKA": aStmt.SetSegmentHIEKA(aSeg); break;
                    case "HIEKP": aStmt.SetSegmentHIEKP(aSeg); break;
                    case "DIKKA": aStmt.SetSegmentDIKKA(aSeg, StmtInfo); break;
                    default: continue;
                }
                // A statement sent in several parts comes as segments with the same key: its data are joined.
                FinAcctStmt aSame = m_vStmts.Find(s => s.IsSameStmt(aStmt));
                if (aSame != null && aStmt.StmtBuffer != null)
                    aSame.AddData(aStmt.StmtBuffer);
                else
                    m_vStmts.Add(aStmt);
            }
        }

        protected override bool InsertScrollRef(string sScrollRef)
        {
            // The continuation reference is the last element of each statement order layout.
            int nDEG;
            switch (OrderType)
            {
                case "HKEKA": nDEG = OrderSegment.Version >= 3 ? 7 : 6; break;
                case "HKEKP": nDEG = 6; break;
                case "DKKKA": nDEG = 7; break;
                default: return false;
            }
            OrderSegment.SetStringElement(nDEG, 1, sScrollRef);
            return true;
        }
    }


    /// <summary>The list of the user's TAN media (HITAB).</summary>
    public class FinTanMediaList : FinOrder
    {
        public FinTanMediaList(FinSegment aOrderSegment) : base(aOrderSegment, "FinTanMediaList") { }

        public FinTanMedia[] TanMedias { get; private set; }

        protected override void OnExecuteComplete()
        {
            var v = new List<FinTanMedia>();
            foreach (FinSegment aSeg in ResponseSegments)
                if (aSeg.Type == "HITAB")
                    for (int nDEG = 3; nDEG <= aSeg.MaxDEG; nDEG++)
                        if (aSeg.ElementExists(nDEG, 1))
                            v.Add(new FinTanMedia(aSeg, nDEG));
            TanMedias = v.ToArray();
        }
    }
}
#endif
