// Stand-in for the dialog layer of the Galvira FinTS library's core (not served by any registry): a FinTS dialog
// with the bank (init, orders, end), the messages it sends and receives, and the HTTPS transport. It frames
// messages as FinTS 3.0 does (HNHBK ... HNHBS, PIN/TAN security HNVSK/HNVSD and HNSHK/HNSHA) and hands answers to
// the orders by segment reference. This stand-in signs with PIN/TAN only; RDH key files and chip cards would need
// their signature and encryption and are refused. Written from what 123_GalviraFinTS calls and from the FinTS
// message layout. Compiled into the library beside that part (see its part.props).
#if GALVIRA_FINTS
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Text;

namespace Galvira.FinTS
{
    /// <summary>One message of a dialog: the orders sent and the bank's answer.</summary>
    public class FinMessage
    {
        private readonly List<FinOrder> m_vOrders = new List<FinOrder>();
        private readonly List<FinStatusSegment> m_vOrphans = new List<FinStatusSegment>();
        private readonly List<FinSegment> m_vResponseSegments = new List<FinSegment>();

        public FinMessage(int nMsgNo) { MsgNo = nMsgNo; }

        public int MsgNo { get; }
        public IList<FinOrder> Orders { get { return m_vOrders; } }
        /// <summary>The message status (HIRMG).</summary>
        public FinStatusSegment StatusSegment { get; internal set; }
        /// <summary>Segment statuses (HIRMS) that refer to no order, such as those of the dialog segments.</summary>
        public IList<FinStatusSegment> OrphanStatusSegments { get { return m_vOrphans; } }
        public IList<FinSegment> ResponseSegments { get { return m_vResponseSegments; } }

        /// <summary>The bank answered and reported no error for the message.</summary>
        public bool Success
        {
            get { return StatusSegment != null && !StatusSegment.HasError && !m_vOrphans.Exists(s => s.HasError); }
        }

        private IEnumerable<FinStatus> _AllStatus()
        {
            if (StatusSegment != null)
                foreach (FinStatus s in StatusSegment)
                    yield return s;
            foreach (FinStatusSegment ss in m_vOrphans)
                foreach (FinStatus s in ss)
                    yield return s;
            foreach (FinOrder o in m_vOrders)
                if (o.StatusSegment != null)
                    foreach (FinStatus s in o.StatusSegment)
                        yield return s;
        }

        private FinStatus _Find(params int[] vnCodes)
        {
            foreach (FinStatus s in _AllStatus())
                if (Array.IndexOf(vnCodes, s.Code) >= 0)
                    return s;
            return null;
        }

        /// <summary>The bank wants the PIN changed before anything else (status 3931).</summary>
        public bool MustChangePin { get { return _Find(3931) != null; } }

        /// <summary>The bank gave the user a new user ID and customer ID (status 3072, parameters user ID and customer ID).</summary>
        public string NewUserID { get { FinStatus s = _Find(3072); return s != null && s.Parameters.Length > 0 ? s.Parameters[0] : null; } }
        public string NewDefaultCustID { get { FinStatus s = _Find(3072); return s != null && s.Parameters.Length > 1 ? s.Parameters[1] : null; } }

        /// <summary>Classifies the answer to a dialog initialisation.</summary>
        public FinMessageResult EvaluateMessageResult()
        {
            if (_Find(9942, 9340, 9931) != null) return FinMessageResult.ErrorPin;
            if (_Find(9955) != null) return FinMessageResult.ErrorTanProcess;
            if (_Find(9391) != null) return FinMessageResult.ErrorCustSysID;
            if (_Find(9392) != null) return FinMessageResult.ErrorSignatureID;
            if (_Find(9160) != null) return FinMessageResult.ErrorProcPrepVersion;
            if (!Success) return FinMessageResult.Error;
            if (MustChangePin) return FinMessageResult.MustChangePin;
            if (NewUserID != null) return FinMessageResult.NewUserID;
            return FinMessageResult.Success;
        }
    }

    /// <summary>A dialog with the bank of one contact.</summary>
    public class FinDialog : IDisposable
    {
        private const int Timeout = 60000;

        private IFinCommService m_aComm;
        private string m_sPin;
        private readonly List<FinSegment> m_vBankNotices = new List<FinSegment>();
        private readonly Random m_aRandom = new Random();

        public FinDialog(FinContact aContact)
        {
            Contact = aContact ?? throw new ArgumentNullException("aContact");
            // A product registration is given by the caller (FinOnlineBanking.ProductName); without one the
            // library names itself.
            ProductName = "GalviraFinTS";
            ProductVersion = "1.0";
            ProcPreparationVersion = aContact.GetInteger("ProcPreparationVersion", 3);
            DialogID = "0";
            SecurityFunction = aContact.SecurityFunction;
        }

        public FinContact Contact { get; }
        public FinDialogState State { get; private set; }
        public string DialogID { get; private set; }
        public int MsgNo { get; private set; }
        public string ProductName { get; set; }
        public string ProductVersion { get; set; }
        /// <summary>Version of the processing preparation segment HKVVB (2 or 3).</summary>
        public int ProcPreparationVersion { get; set; }
        /// <summary>The security function used by the messages of this dialog.</summary>
        public int SecurityFunction { get; private set; }
        public IList<FinSegment> BankNotices { get { return m_vBankNotices; } }

        /// <summary>The TAN procedure of this dialog's security function; null for one-step.</summary>
        public FinTanProcessParameters TanProcess
        {
            get
            {
                FinTanBuilder aBuilder = Contact.TanBuilder;
                return aBuilder != null && aBuilder.IsSupported ? aBuilder.FindTanProcessParameters(SecurityFunction) : null;
            }
        }

        /// <summary>Opens the dialog: identification (HKIDN), processing preparation (HKVVB) and, for a
        /// synchronisation, the request for a customer system ID (HKSYN).</summary>
        public FinMessage InitDialog(FinDialogType nDialogType, string sCustID, string sPin, string sTan)
        {
            FinDialogType nKind = nDialogType & (FinDialogType.Standard | FinDialogType.Sync | FinDialogType.InitBankKey |
                FinDialogType.InitUserKey | FinDialogType.KeyChange);
            bool fAnonymous = (nDialogType & FinDialogType.AnyAnonymous) != 0;
            if (!fAnonymous && !Contact.IsPinTan)
                throw new FinSecurityException(FinSecurityExceptionCode.NotSupported,
                    "Only PIN/TAN dialogs can be signed here; key files and chip cards need a signing medium this stand-in does not drive.");
            State = FinDialogState.Offline;
            DialogID = "0";
            MsgNo = 0;
            m_sPin = sPin;
            m_vBankNotices.Clear();
            // Synchronisation and init run with the one-step function, standard dialogs with the chosen procedure.
            SecurityFunction = nKind == FinDialogType.Sync ? 999 : Contact.SecurityFunction;

            var vSegments = new List<FinSegment>();
            var aHKIDN = new FinSegment("HKIDN", 2);
            aHKIDN.SetStringElement(2, 1, Contact.CountryCode);
            aHKIDN.SetStringElement(2, 2, Contact.BankCode);
            aHKIDN.SetStringElement(3, 1, fAnonymous ? "9999999999" : (sCustID ?? Contact.CustID));
            aHKIDN.SetStringElement(4, 1, nKind == FinDialogType.Sync || fAnonymous || string.IsNullOrEmpty(Contact.CustSysID) ? "0" : Contact.CustSysID);
            aHKIDN.SetIntegerElement(5, 1, fAnonymous ? 0 : (Contact.CustSysStat != 0 ? 1 : 0));
            vSegments.Add(aHKIDN);

            var aHKVVB = new FinSegment("HKVVB", ProcPreparationVersion);
            bool fRefreshBPD = (nDialogType & FinDialogType.RefreshBPD) != 0 || Contact.BPD == null;
            bool fRefreshUPD = (nDialogType & FinDialogType.RefreshUPD) != 0 || Contact.UPD == null;
            aHKVVB.SetIntegerElement(2, 1, fRefreshBPD ? 0 : Contact.BPD.Version);
            aHKVVB.SetIntegerElement(3, 1, fRefreshUPD || Contact.UPD.HIUPA == null ? 0 : Contact.UPD.Version);
            aHKVVB.SetIntegerElement(4, 1, 0);
            aHKVVB.SetStringElement(5, 1, ProductName);
            aHKVVB.SetStringElement(6, 1, ProductVersion);
            vSegments.Add(aHKVVB);

            if (nKind == FinDialogType.Sync)
            {
                var aHKSYN = new FinSegment("HKSYN", 3);
                aHKSYN.SetIntegerElement(2, 1, 0);
                vSegments.Add(aHKSYN);
            }

            FinMessage aMsg = _Execute(vSegments, new List<FinOrder>(), fAnonymous, null);
            _TakeInitAnswer(aMsg);
            if (aMsg.Success && DialogID != "0")
                State = FinDialogState.Online;
            else
                _Disconnect();
            return aMsg;
        }

        /// <summary>Sends one order, with a TAN where one is given.</summary>
        public FinMessage ExecuteOrder(FinOrder aOrder, string sTan)
        {
            if (State != FinDialogState.Online)
                throw new InvalidOperationException("The dialog is not open.");
            var vOrders = new List<FinOrder> { aOrder };
            return _Execute(new List<FinSegment>(), vOrders, false, sTan);
        }

        /// <summary>First step of the two-step TAN procedure: sends the order with a TAN segment (process 4) and
        /// returns the bank's challenge and order reference.</summary>
        public FinMessage ExecuteOrderWithTanInfo(FinOrder aOrder, ref FinTanInfo aTanInfo, out FinChallengeInfo aChallengeInfo)
        {
            if (State != FinDialogState.Online)
                throw new InvalidOperationException("The dialog is not open.");
            FinTanProcessParameters aTanProc = TanProcess;
            if (aTanProc == null)
                throw new InvalidOperationException("No two-step TAN procedure is chosen for this dialog.");
            FinTan aTan = Contact.TanBuilder.Build(aTanProc, aOrder, 4, aTanInfo, false);
            FinMessage aMsg = _Execute(new List<FinSegment>(), new List<FinOrder> { aOrder, aTan }, false, null);
            string sMediaName = aTanInfo != null ? aTanInfo.TanMediaName : null;
            if (aTan.TanInfo != null)
            {
                aTanInfo = aTan.TanInfo;
                if (aTanInfo.TanMediaName == null)
                    aTanInfo.TanMediaName = sMediaName;
            }
            aChallengeInfo = aTan.ChallengeInfo != null && aTan.ChallengeInfo.Challenge != null ? aTan.ChallengeInfo : null;
            return aMsg;
        }

        /// <summary>Ends the dialog (HKEND).</summary>
        public void TermDialog()
        {
            if (State != FinDialogState.Online)
                return;
            var aHKEND = new FinSegment("HKEND", 1);
            aHKEND.SetStringElement(2, 1, DialogID);
            try
            {
                _Execute(new List<FinSegment> { aHKEND }, new List<FinOrder>(), false, null);
            }
            finally
            {
                CancelDialog();
            }
        }

        /// <summary>Drops the dialog without telling the bank.</summary>
        public void CancelDialog()
        {
            State = FinDialogState.Offline;
            _Disconnect();
        }

        /// <summary>The bank accepted a new PIN: later messages of this dialog are signed with it.</summary>
        public void ChangePin(string sNewPin) { m_sPin = sNewPin; }

        /// <summary>Key change belongs to RDH key files, which this stand-in does not sign.</summary>
        public FinMessage KeyChange(FinSecureKey aUserKey, FinSecureKey aCryptKey, FinSecurityProfile aSecurityProfile)
        {
            throw new FinSecurityException(FinSecurityExceptionCode.NotSupported, "Key change needs RDH signing, which this stand-in does not do.");
        }

        public void Dispose()
        {
            CancelDialog();
            m_sPin = null;
        }

        private void _Disconnect()
        {
            if (m_aComm != null)
            {
                try { m_aComm.Disconnect(); } catch (Exception) { }
                m_aComm = null;
            }
        }

        private IFinCommService _Connect()
        {
            if (m_aComm != null)
                return m_aComm;
            IFinCommService aComm;
            switch (Contact.CommService)
            {
                case FinCommService.TcpIp: aComm = new FinCommServiceTcp(); break;
                case FinCommService.Https: aComm = new FinCommServiceHttps(); break;
                default:
                    throw new FinCommServiceException(FinCommServiceExceptionCode.BadCommAddress, "The contact has no communication address.");
            }
            if (string.IsNullOrEmpty(Contact.CommAddress))
                throw new FinCommServiceException(FinCommServiceExceptionCode.BadCommAddress, "The contact has no communication address.");
            aComm.Connect(Contact.CommAddress, Contact.CommAddressSuffix, null);
            return m_aComm = aComm;
        }

        private static void _Trace(string sPrefix, FinMessageBuffer aBuf)
        {
            var sb = new StringBuilder(sPrefix).AppendLine();
            int nPos = aBuf.Offset, nEnd = aBuf.Offset + aBuf.Length;
            while (nPos < nEnd)
            {
                FinSegmentBuffer aSeg = FinSegmentBuffer.Scan(aBuf.Bytes, nPos, nEnd - nPos);
                sb.AppendLine(aSeg.ToString());
                nPos += aSeg.Length;
            }
            FinMonitor.Singleton.Trace(sb.ToString());
        }

        /// <summary>Frames the segments and orders into a message, sends it and hands the answer to the orders.</summary>
        private FinMessage _Execute(List<FinSegment> vDialogSegments, List<FinOrder> vOrders, bool fAnonymous, string sTan)
        {
            MsgNo++;
            var aMsg = new FinMessage(MsgNo);
            var vInner = new List<FinSegment>();
            int nSegNo = fAnonymous ? 2 : 3;
            string sCtrlRef = m_aRandom.Next(1000000, 9999999).ToString(CultureInfo.InvariantCulture);
            foreach (FinSegment s in vDialogSegments)
            {
                s.SegNo = nSegNo++;
                vInner.Add(s);
            }
            foreach (FinOrder o in vOrders)
            {
                o.OrderSegment.SegNo = nSegNo++;
                o.SetSent(DialogID, MsgNo);
                vInner.Add(o.OrderSegment);
                aMsg.Orders.Add(o);
            }

            var vOuter = new List<FinSegment>();
            var aHNHBK = new FinSegment("HNHBK", 3);
            aHNHBK.SegNo = 1;
            aHNHBK.SetStringElement(2, 1, "000000000000");
            aHNHBK.SetIntegerElement(3, 1, 300);
            aHNHBK.SetStringElement(4, 1, DialogID);
            aHNHBK.SetIntegerElement(5, 1, MsgNo);
            vOuter.Add(aHNHBK);
            if (fAnonymous)
                vOuter.AddRange(vInner);
            else
            {
                DateTime tNow = DateTime.Now;
                string sProfile = SecurityFunction == 999 ? "1" : "2";
                var aHNSHK = new FinSegment("HNSHK", 4);
                aHNSHK.SegNo = 2;
                aHNSHK.SetStringElement(2, 1, "PIN"); aHNSHK.SetStringElement(2, 2, sProfile);
                aHNSHK.SetIntegerElement(3, 1, SecurityFunction);
                aHNSHK.SetStringElement(4, 1, sCtrlRef);
                aHNSHK.SetIntegerElement(5, 1, 1);
                aHNSHK.SetIntegerElement(6, 1, 1);
                aHNSHK.SetIntegerElement(7, 1, 1); aHNSHK.SetStringElement(7, 3, Contact.CustSysID ?? "0");
                aHNSHK.SetIntegerElement(8, 1, 1);
                aHNSHK.SetIntegerElement(9, 1, 1); aHNSHK.SetDateElement(9, 2, new Galvira.Swift.SwiftDate(tNow)); aHNSHK.SetTimeElement(9, 3, new Galvira.Swift.SwiftTime(tNow.Hour, tNow.Minute, tNow.Second));
                aHNSHK.SetIntegerElement(10, 1, 1); aHNSHK.SetIntegerElement(10, 2, 999); aHNSHK.SetIntegerElement(10, 3, 1);
                aHNSHK.SetIntegerElement(11, 1, 6); aHNSHK.SetIntegerElement(11, 2, 10); aHNSHK.SetIntegerElement(11, 3, 16);
                aHNSHK.SetStringElement(12, 1, Contact.CountryCode); aHNSHK.SetStringElement(12, 2, Contact.BankCode);
                aHNSHK.SetStringElement(12, 3, Contact.UserID); aHNSHK.SetStringElement(12, 4, "S");
                aHNSHK.SetIntegerElement(12, 5, 0); aHNSHK.SetIntegerElement(12, 6, 0);

                var aHNSHA = new FinSegment("HNSHA", 2);
                aHNSHA.SegNo = nSegNo++;
                aHNSHA.SetStringElement(2, 1, sCtrlRef);
                aHNSHA.SetStringElement(4, 1, m_sPin ?? "");
                if (sTan != null)
                    aHNSHA.SetStringElement(4, 2, sTan);

                var aPlain = new FinByteBuffer(1024);
                aPlain.AppendByteBuffer(aHNSHK.GenerateBytes());
                foreach (FinSegment s in vInner)
                    aPlain.AppendByteBuffer(s.GenerateBytes());
                aPlain.AppendByteBuffer(aHNSHA.GenerateBytes());

                var aHNVSK = new FinSegment("HNVSK", 3);
                aHNVSK.SegNo = 998;
                aHNVSK.SetStringElement(2, 1, "PIN"); aHNVSK.SetStringElement(2, 2, sProfile);
                aHNVSK.SetIntegerElement(3, 1, 998);
                aHNVSK.SetIntegerElement(4, 1, 1);
                aHNVSK.SetIntegerElement(5, 1, 1); aHNVSK.SetStringElement(5, 3, Contact.CustSysID ?? "0");
                aHNVSK.SetIntegerElement(6, 1, 1); aHNVSK.SetDateElement(6, 2, new Galvira.Swift.SwiftDate(tNow)); aHNVSK.SetTimeElement(6, 3, new Galvira.Swift.SwiftTime(tNow.Hour, tNow.Minute, tNow.Second));
                aHNVSK.SetIntegerElement(7, 1, 2); aHNVSK.SetIntegerElement(7, 2, 2); aHNVSK.SetIntegerElement(7, 3, 13);
                aHNVSK.SetBinaryElement(7, 4, new byte[8]); aHNVSK.SetIntegerElement(7, 5, 5); aHNVSK.SetIntegerElement(7, 6, 1);
                aHNVSK.SetStringElement(8, 1, Contact.CountryCode); aHNVSK.SetStringElement(8, 2, Contact.BankCode);
                aHNVSK.SetStringElement(8, 3, Contact.UserID); aHNVSK.SetStringElement(8, 4, "V");
                aHNVSK.SetIntegerElement(8, 5, 0); aHNVSK.SetIntegerElement(8, 6, 0);
                aHNVSK.SetIntegerElement(9, 1, 0);
                vOuter.Add(aHNVSK);

                var aHNVSD = new FinSegment("HNVSD", 1);
                aHNVSD.SegNo = 999;
                aHNVSD.SetBinaryElement(2, 1, aPlain.ToArray());
                vOuter.Add(aHNVSD);
            }
            var aHNHBS = new FinSegment("HNHBS", 1);
            aHNHBS.SegNo = nSegNo;
            aHNHBS.SetIntegerElement(2, 1, MsgNo);
            vOuter.Add(aHNHBS);

            // The header carries the length of the whole message in 12 digits.
            int nLength = 0;
            foreach (FinSegment s in vOuter)
                nLength += s.GenerateBytes().Length;
            aHNHBK.SetStringElement(2, 1, nLength.ToString("000000000000", CultureInfo.InvariantCulture));
            var aReq = new FinMessageBuffer();
            foreach (FinSegment s in vOuter)
                aReq.AppendByteBuffer(s.GenerateBytes());

            _Trace("Sent:", aReq);
            FinMessageBuffer aRsp = _Connect().SendReceive(aReq, Timeout);
            if (aRsp == null)
                throw new FinCommServiceException(FinCommServiceExceptionCode.ConnectionClosed, "The bank sent no answer.");
            _Trace("Received:", aRsp);
            _Distribute(aMsg, _Parse(aRsp));
            return aMsg;
        }

        /// <summary>The segments of an answer, with the encrypted part unpacked.</summary>
        private List<FinSegment> _Parse(FinMessageBuffer aRsp)
        {
            var vResult = new List<FinSegment>();
            _ParseInto(aRsp.Bytes, aRsp.Offset, aRsp.Length, vResult);
            return vResult;
        }

        private void _ParseInto(byte[] vb, int nOffset, int nLength, List<FinSegment> vResult)
        {
            int nPos = nOffset, nEnd = nOffset + nLength;
            while (nPos < nEnd)
            {
                var aSeg = new FinSegment();
                nPos += aSeg.ParseBytes(vb, nPos, nEnd - nPos);
                switch (aSeg.Type)
                {
                    case "HNHBK":
                        string sDialogID = aSeg.GetStringElement(4, 1);
                        if (!string.IsNullOrEmpty(sDialogID))
                            DialogID = sDialogID;
                        break;
                    case "HNVSD":
                        FinByteBuffer aInner = aSeg.GetBinaryElement(2, 1);
                        if (aInner != null)
                            _ParseInto(aInner.Bytes, aInner.Offset, aInner.Length, vResult);
                        break;
                    case "HNVSK": case "HNSHK": case "HNSHA": case "HNHBS":
                        break;
                    default:
                        vResult.Add(aSeg);
                        break;
                }
            }
        }

        /// <summary>Gives each order its status and response segments (by reference to its segment number).</summary>
        private static void _Distribute(FinMessage aMsg, List<FinSegment> vSegments)
        {
            foreach (FinSegment aSeg in vSegments)
            {
                aMsg.ResponseSegments.Add(aSeg);
                FinOrder aOrder = null;
                int nRef = aSeg.RefSegNo;
                foreach (FinOrder o in aMsg.Orders)
                    if (nRef != 0 && o.OrderSegment.SegNo == nRef)
                        aOrder = o;
                switch (aSeg.Type)
                {
                    case "HIRMG":
                        aMsg.StatusSegment = new FinStatusSegment(aSeg);
                        break;
                    case "HIRMS":
                        if (aOrder != null)
                            aOrder.SetStatusSegment(new FinStatusSegment(aSeg));
                        else
                            aMsg.OrphanStatusSegments.Add(new FinStatusSegment(aSeg));
                        break;
                    default:
                        if (aOrder != null)
                            aOrder.AddResponseSegment(aSeg);
                        break;
                }
            }
            foreach (FinOrder o in aMsg.Orders)
                o.SetExecuted();
        }

        /// <summary>Takes bank parameters, user parameters, system ID, allowed TAN procedures and notices from an init answer.</summary>
        private void _TakeInitAnswer(FinMessage aMsg)
        {
            FinBankParamData aBPD = null;
            FinUserParamData aUPD = null;
            foreach (FinSegment aSeg in aMsg.ResponseSegments)
                if (aSeg.Type == "HIBPA")
                    aBPD = new FinBankParamData(aSeg);
                else if (aSeg.Type == "HIUPA")
                    aUPD = new FinUserParamData(aSeg);
            foreach (FinSegment aSeg in aMsg.ResponseSegments)
            {
                switch (aSeg.Type)
                {
                    case "HIBPA": case "HIUPA": case "HIRMG": case "HIRMS":
                        break;
                    case "HIUPD":
                        if (aUPD != null)
                            aUPD.Add(aSeg);
                        break;
                    case "HISYN":
                        string sSysID = aSeg.GetStringElement(2, 1);
                        if (!string.IsNullOrEmpty(sSysID))
                            Contact.CustSysID = sSysID;
                        break;
                    case "HIKIM":
                        m_vBankNotices.Add(aSeg);
                        break;
                    default:
                        if (aBPD != null)
                            aBPD.Add(aSeg);
                        break;
                }
            }
            if (aBPD != null)
                Contact.BPD = aBPD;
            if (aUPD != null)
                Contact.UPD = aUPD;
            foreach (FinStatusSegment ss in aMsg.OrphanStatusSegments)
            {
                FinStatus s = ss.Find(3920);
                if (s != null)
                    Contact.AllowedSecurityFunctions = s.Parameters;
            }
        }
    }

    /// <summary>FinTS over HTTPS: each message is POSTed base64-encoded and the answer comes back the same way.</summary>
    public class FinCommServiceHttps : IFinCommService
    {
        public FinCommServiceState State { get; private set; }
        public string CommAddress { get; private set; }
        public string CommAddressSuffix { get; private set; }

        public void Connect(string sCommAddress, string sCommAddressSuffix, IFinFilter aFilter)
        {
            Uri aUri;
            if (sCommAddress == null || !Uri.TryCreate(sCommAddress, UriKind.Absolute, out aUri) ||
                (aUri.Scheme != Uri.UriSchemeHttps && aUri.Scheme != Uri.UriSchemeHttp))
                throw new FinCommServiceException(FinCommServiceExceptionCode.BadCommAddress, "Not an HTTPS address: " + sCommAddress);
            CommAddress = sCommAddress;
            CommAddressSuffix = sCommAddressSuffix;
            State = FinCommServiceState.Connected;
        }

        public void Disconnect() { State = FinCommServiceState.Disconnected; }

        public FinMessageBuffer SendReceive(FinMessageBuffer aReqBuf, int nTimeout)
        {
            if (State != FinCommServiceState.Connected)
                throw new InvalidOperationException("There is no established connection.");
            var aReq = (HttpWebRequest)WebRequest.Create(CommAddress);
            aReq.Method = "POST";
            aReq.ContentType = "application/octet-stream";
            aReq.Timeout = nTimeout;
            byte[] vbBody = Encoding.ASCII.GetBytes(Convert.ToBase64String(aReqBuf.Bytes, aReqBuf.Offset, aReqBuf.Length));
            try
            {
                using (Stream s = aReq.GetRequestStream())
                    s.Write(vbBody, 0, vbBody.Length);
                using (var aRsp = (HttpWebResponse)aReq.GetResponse())
                using (var r = new StreamReader(aRsp.GetResponseStream(), Encoding.ASCII))
                {
                    string sBody = r.ReadToEnd().Trim();
                    return new FinMessageBuffer(Convert.FromBase64String(sBody));
                }
            }
            catch (WebException x)
            {
                FinCommServiceExceptionCode nCode = x.Status == WebExceptionStatus.Timeout ? FinCommServiceExceptionCode.Timeout
                    : x.Status == WebExceptionStatus.ConnectFailure || x.Status == WebExceptionStatus.NameResolutionFailure ? FinCommServiceExceptionCode.ConnectFailure
                    : FinCommServiceExceptionCode.ProtocolError;
                throw new FinCommServiceException(nCode, x.Message, x);
            }
            catch (FormatException x)
            {
                throw new FinCommServiceException(FinCommServiceExceptionCode.ProtocolError, "The answer is not base64.", x);
            }
        }
    }
}
#endif
