// Stand-in for the bank's FinTS server (no bank server can be reached from here). It listens on 127.0.0.1 on a
// port given by the caller (0 picks a free one) and answers FinTS 3.0 PIN/TAN dialogs from its own users and
// accounts (BankData): dialog init with synchronisation (system ID, bank and user parameters, allowed TAN
// procedure 942), SEPA account data (HKSPA), balances (HKSAL), electronic statements in MT940 (HKEKA) and SEPA credit transfers
// (HKCCS) released with a TAN in two steps (HKTAN process 4, then 2). A wrong PIN ends the dialog with 9942; three
// wrong PINs in a row lock the access. Messages come over TCP (raw FinTS) or HTTP POST (base64), as banks take them.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Xml;

namespace BankServer
{
    public sealed class FinTSBankServer : IDisposable
    {
        private sealed class Pending
        {
            public BankAccount Account;
            public decimal Amount;
            public string CreditorName, CreditorIBAN, Purpose, StartCode;
        }

        private sealed class Session
        {
            public BankUser User;
            public readonly Dictionary<string, Pending> Pending = new Dictionary<string, Pending>();
        }

        private const string Urn001 = "urn:iso:std:iso:20022:tech:xsd:pain.001.001.03";
        private static readonly Encoding Latin1 = Encoding.GetEncoding(28591);

        private readonly BankData m_aData;
        private readonly Dictionary<string, Session> m_vSessions = new Dictionary<string, Session>();
        private readonly object m_aLock = new object();
        private readonly Random m_aRandom = new Random();
        private TcpListener m_aListener;
        private Thread m_aThread;
        private int m_nDialogs;

        public FinTSBankServer(BankData aData)
        {
            m_aData = aData ?? throw new ArgumentNullException("aData");
        }

        public BankData Data { get { return m_aData; } }
        public int Port { get; private set; }

        /// <summary>Starts listening on 127.0.0.1; port 0 takes a free port (see Port).</summary>
        public void Start(int nPort)
        {
            m_aListener = new TcpListener(IPAddress.Loopback, nPort);
            m_aListener.Start();
            Port = ((IPEndPoint)m_aListener.LocalEndpoint).Port;
            m_aThread = new Thread(_Accept) { IsBackground = true, Name = "FinTS bank server" };
            m_aThread.Start();
        }

        public void Stop()
        {
            if (m_aListener != null)
            {
                m_aListener.Stop();
                m_aListener = null;
            }
        }

        public void Dispose() { Stop(); }

        private void _Accept()
        {
            TcpListener aListener = m_aListener;
            for (; ; )
            {
                TcpClient aClient;
                try { aClient = aListener.AcceptTcpClient(); }
                catch (Exception) { return; }
                new Thread(() => _Serve(aClient)) { IsBackground = true }.Start();
            }
        }

        private void _Serve(TcpClient aClient)
        {
            using (aClient)
            using (NetworkStream s = aClient.GetStream())
            {
                try
                {
                    for (; ; )
                    {
                        byte[] vbHead = _ReadUntil(s, (byte)'\'', 4);
                        if (vbHead == null)
                            return;
                        if (Latin1.GetString(vbHead, 0, Math.Min(4, vbHead.Length)) == "POST")
                        {
                            _ServeHttp(s, vbHead);
                            return;
                        }
                        // Raw FinTS: the header segment tells the length of the whole message.
                        byte[] vbRest = _ReadUntil(s, (byte)'\'', int.MaxValue);
                        var vbFirst = new byte[vbHead.Length + vbRest.Length];
                        Buffer.BlockCopy(vbHead, 0, vbFirst, 0, vbHead.Length);
                        Buffer.BlockCopy(vbRest, 0, vbFirst, vbHead.Length, vbRest.Length);
                        Segment aHNHBK = Segment.ParseAll(vbFirst, 0, vbFirst.Length)[0];
                        int nTotal = aHNHBK.Int(2, 1);
                        var vbMsg = new byte[nTotal];
                        Buffer.BlockCopy(vbFirst, 0, vbMsg, 0, vbFirst.Length);
                        _ReadExactly(s, vbMsg, vbFirst.Length, nTotal - vbFirst.Length);
                        byte[] vbAnswer = Process(vbMsg);
                        s.Write(vbAnswer, 0, vbAnswer.Length);
                        s.Flush();
                    }
                }
                catch (IOException) { }
                catch (ObjectDisposedException) { }
            }
        }

        private static byte[] _ReadUntil(Stream s, byte bEnd, int nMax)
        {
            var m = new MemoryStream();
            while (m.Length < nMax)
            {
                int b = s.ReadByte();
                if (b < 0)
                    return m.Length == 0 ? null : m.ToArray();
                m.WriteByte((byte)b);
                if (b == bEnd)
                    break;
            }
            return m.ToArray();
        }

        private static void _ReadExactly(Stream s, byte[] vb, int nOffset, int nCount)
        {
            while (nCount > 0)
            {
                int n = s.Read(vb, nOffset, nCount);
                if (n <= 0)
                    throw new IOException("Connection closed inside a message.");
                nOffset += n;
                nCount -= n;
            }
        }

        private void _ServeHttp(NetworkStream s, byte[] vbStart)
        {
            var sbHead = new StringBuilder(Latin1.GetString(vbStart));
            while (!sbHead.ToString().Contains("\r\n\r\n"))
            {
                int b = s.ReadByte();
                if (b < 0) return;
                sbHead.Append((char)b);
            }
            int nLength = 0;
            foreach (string sLine in sbHead.ToString().Split(new[] { "\r\n" }, StringSplitOptions.None))
                if (sLine.StartsWith("Content-Length:", StringComparison.OrdinalIgnoreCase))
                    nLength = int.Parse(sLine.Substring(15).Trim(), CultureInfo.InvariantCulture);
            var vbBody = new byte[nLength];
            _ReadExactly(s, vbBody, 0, nLength);
            string sAnswer;
            string sStatus = "200 OK";
            try
            {
                sAnswer = Convert.ToBase64String(Process(Convert.FromBase64String(Encoding.ASCII.GetString(vbBody))));
            }
            catch (FormatException)
            {
                sStatus = "400 Bad Request";
                sAnswer = "";
            }
            byte[] vbAnswer = Encoding.ASCII.GetBytes(sAnswer);
            byte[] vbHead = Encoding.ASCII.GetBytes("HTTP/1.1 " + sStatus + "\r\nContent-Type: text/plain\r\nContent-Length: " +
                vbAnswer.Length + "\r\nConnection: close\r\n\r\n");
            s.Write(vbHead, 0, vbHead.Length);
            s.Write(vbAnswer, 0, vbAnswer.Length);
            s.Flush();
        }

        // ------------------------------------------------------------------ message processing

        private sealed class Answer
        {
            public readonly List<Segment> Segments = new List<Segment>();
            public bool Error;
            public bool Abort;

            public void Status(int nRef, int nCode, string sText, params string[] vsParams)
            {
                var s = new Segment("HIRMS", 2, nRef);
                s.Add(_Status(nCode, sText, vsParams));
                Segments.Add(s);
                if (nCode >= 9000) Error = true;
            }

            public static string[] _Status(int nCode, string sText, string[] vsParams)
            {
                var v = new List<string> { nCode.ToString("0000"), "", sText };
                v.AddRange(vsParams);
                return v.ToArray();
            }
        }

        /// <summary>Answers one FinTS message.</summary>
        public byte[] Process(byte[] vbMessage)
        {
            lock (m_aLock)
            {
                List<Segment> vOuter = Segment.ParseAll(vbMessage, 0, vbMessage.Length);
                Segment aHNHBK = vOuter[0];
                string sDialogID = aHNHBK.Get(4, 1) ?? "0";
                int nMsgNo = aHNHBK.Int(5, 1);
                var vInner = new List<Segment>();
                foreach (Segment s in vOuter)
                {
                    if (s.Type == "HNVSD")
                        vInner.AddRange(Segment.ParseAll(s.Bin(2, 1), 0, s.Bin(2, 1).Length));
                    else if (s.Type != "HNHBK" && s.Type != "HNHBS" && s.Type != "HNVSK")
                        vInner.Add(s);
                }
                Segment aHNSHK = vInner.Find(s => s.Type == "HNSHK");
                Segment aHNSHA = vInner.Find(s => s.Type == "HNSHA");
                string sPin = aHNSHA == null ? null : aHNSHA.Get(4, 1);
                string sTan = aHNSHA == null ? null : aHNSHA.Get(4, 2);
                int nSecFunc = aHNSHK == null ? 0 : aHNSHK.Int(3, 1);
                List<Segment> vOrders = vInner.FindAll(s => s.Type != "HNSHK" && s.Type != "HNSHA");

                var aAnswer = new Answer();
                Session aSession = null;
                if (sDialogID == "0")
                    sDialogID = _Init(vOrders, aHNSHK, sPin, aAnswer);
                else if (!m_vSessions.TryGetValue(sDialogID, out aSession))
                {
                    aAnswer.Error = aAnswer.Abort = true;
                    aAnswer.Status(0, 9800, "Dialog abgebrochen - Dialog-ID unbekannt.");
                }
                else if (aHNSHK == null || aHNSHK.Get(12, 3) != aSession.User.UserID || !_CheckPin(aSession.User, sPin, aAnswer))
                {
                    m_vSessions.Remove(sDialogID);
                    aAnswer.Abort = true;
                }
                else
                    _Orders(aSession, sDialogID, vOrders, nSecFunc, sTan, aAnswer);
                return _Frame(aAnswer.Abort ? "0" : sDialogID, nMsgNo, aAnswer);
            }
        }

        private bool _CheckPin(BankUser aUser, string sPin, Answer aAnswer)
        {
            if (aUser.FailedPins >= 3)
            {
                aAnswer.Status(2, 9942, "Zugang gesperrt nach drei falschen PIN-Eingaben.");
                return false;
            }
            if (sPin != aUser.Pin)
            {
                aUser.FailedPins++;
                aAnswer.Status(2, 9942, "PIN falsch.");
                return false;
            }
            aUser.FailedPins = 0;
            return true;
        }

        private string _Init(List<Segment> vOrders, Segment aHNSHK, string sPin, Answer aAnswer)
        {
            Segment aHKIDN = vOrders.Find(s => s.Type == "HKIDN");
            if (aHKIDN == null || aHKIDN.Get(2, 2) != m_aData.BankCode)
            {
                aAnswer.Abort = true;
                aAnswer.Status(aHKIDN == null ? 0 : aHKIDN.SegNo, 9210, "Kreditinstitut unbekannt.");
                return "0";
            }
            bool fAnonymous = aHKIDN.Get(3, 1) == "9999999999";
            BankUser aUser = null;
            if (!fAnonymous)
            {
                aUser = aHNSHK == null ? null : m_aData.FindUser(aHNSHK.Get(12, 3));
                if (aUser == null)
                {
                    aAnswer.Abort = true;
                    aAnswer.Status(2, 9942, "PIN falsch.");
                    return "0";
                }
                if (!_CheckPin(aUser, sPin, aAnswer))
                {
                    aAnswer.Abort = true;
                    return "0";
                }
            }
            string sDialogID = "D" + (++m_nDialogs).ToString("000000") + m_aRandom.Next(1000, 9999);
            if (!fAnonymous)
                m_vSessions[sDialogID] = new Session { User = aUser };
            foreach (Segment s in vOrders)
            {
                switch (s.Type)
                {
                    case "HKIDN":
                        aAnswer.Status(s.SegNo, 20, "Der Auftrag wurde ausgeführt.");
                        break;
                    case "HKVVB":
                        _BPD(s.SegNo, aAnswer);
                        if (!fAnonymous)
                        {
                            _UPD(aUser, s.SegNo, aAnswer);
                            aAnswer.Status(s.SegNo, 3920, "Zugelassene TAN-Verfahren für den Benutzer", "942");
                        }
                        aAnswer.Status(s.SegNo, 20, "Der Auftrag wurde ausgeführt.");
                        break;
                    case "HKSYN":
                        var aHISYN = new Segment("HISYN", 4, s.SegNo);
                        aHISYN.Add(Guid.NewGuid().ToString("N").Substring(0, 20).ToUpperInvariant());
                        aAnswer.Segments.Add(aHISYN);
                        aAnswer.Status(s.SegNo, 20, "Kundensystem-ID vergeben.");
                        break;
                    default:
                        aAnswer.Status(s.SegNo, 9010, "Geschäftsvorfall in der Dialoginitialisierung nicht erlaubt.");
                        break;
                }
            }
            return sDialogID;
        }

        private static Segment _Param(string sType, int nVersion, int nRef, params string[] vsParams)
        {
            var s = new Segment(sType, nVersion, nRef);
            s.Add("1"); s.Add("1"); s.Add("0");
            if (vsParams.Length > 0)
                s.Add(vsParams);
            return s;
        }

        private void _BPD(int nRef, Answer aAnswer)
        {
            var aHIBPA = new Segment("HIBPA", 3, nRef);
            aHIBPA.Add("7"); aHIBPA.Add("280", m_aData.BankCode); aHIBPA.Add(m_aData.BankName); aHIBPA.Add("1"); aHIBPA.Add("0"); aHIBPA.Add("300");
            aAnswer.Segments.Add(aHIBPA);
            aAnswer.Segments.Add(_Param("HIPINS", 1, nRef, "5", "20", "6", "Benutzerkennung", "Kunden-ID",
                "HKSPA", "N", "HKSAL", "N", "HKEKA", "N", "HKCCS", "J", "HKTAN", "N"));
            aAnswer.Segments.Add(_Param("HITANS", 6, nRef, "N", "N", "0",
                "942", "2", "MTAN2", "mobileTAN", "", "SMS-TAN", "6", "1", "TAN-Nummer", "2048", "N", "1", "N", "0", "2", "N", "J", "00", "0", "N", "1"));
            aAnswer.Segments.Add(_Param("HISPAS", 1, nRef, "J", "N", "N", Urn001));
            aAnswer.Segments.Add(_Param("HISALS", 6, nRef, "N"));
            aAnswer.Segments.Add(_Param("HIEKAS", 5, nRef, "J", "N", "N", "1"));
            aAnswer.Segments.Add(_Param("HICCSS", 1, nRef));
        }

        private void _UPD(BankUser aUser, int nRef, Answer aAnswer)
        {
            var aHIUPA = new Segment("HIUPA", 4, nRef);
            aHIUPA.Add(aUser.UserID); aHIUPA.Add("3"); aHIUPA.Add("0");
            aAnswer.Segments.Add(aHIUPA);
            foreach (BankAccount a in m_aData.AccountsOf(aUser.UserID))
            {
                var s = new Segment("HIUPD", 6, nRef);
                s.Add(a.AcctNo, "", "280", m_aData.BankCode);
                s.Add(a.IBAN); s.Add(aUser.CustID); s.Add(a.AcctType.ToString(CultureInfo.InvariantCulture)); s.Add(a.Currency);
                s.Add(a.Holder); s.Add(""); s.Add(a.Product); s.Add();
                foreach (string sOrder in new[] { "HKSPA", "HKSAL", "HKEKA", "HKCCS", "HKTAN" })
                    s.Add(sOrder, "1");
                aAnswer.Segments.Add(s);
            }
        }

        private void _Orders(Session aSession, string sDialogID, List<Segment> vOrders, int nSecFunc, string sTan, Answer aAnswer)
        {
            for (int i = 0; i < vOrders.Count; i++)
            {
                Segment s = vOrders[i];
                Segment aNext = i + 1 < vOrders.Count ? vOrders[i + 1] : null;
                switch (s.Type)
                {
                    case "HKEND":
                        m_vSessions.Remove(sDialogID);
                        aAnswer.Status(s.SegNo, 100, "Dialog beendet.");
                        break;
                    case "HKSPA":
                        var aHISPA = new Segment("HISPA", 1, s.SegNo);
                        foreach (BankAccount a in m_aData.AccountsOf(aSession.User.UserID))
                            aHISPA.Add("J", a.IBAN, m_aData.BIC, a.AcctNo, "", "280", m_aData.BankCode);
                        aAnswer.Segments.Add(aHISPA);
                        aAnswer.Status(s.SegNo, 20, "Der Auftrag wurde ausgeführt.");
                        break;
                    case "HKSAL":
                        _Balance(aSession, s, aAnswer);
                        break;
                    case "HKEKA":
                        _Statement(aSession, s, aAnswer);
                        break;
                    case "HKCCS":
                        if (aNext != null && aNext.Type == "HKTAN" && aNext.Get(2, 1) == "4" && aNext.Get(3, 1) == "HKCCS" && nSecFunc == 942)
                        {
                            _TransferStep1(aSession, s, aNext, aAnswer);
                            i++;
                        }
                        else
                            aAnswer.Status(s.SegNo, 9955, "Auftrag nur mit dem Zwei-Schritt-TAN-Verfahren 942 zugelassen.");
                        break;
                    case "HKTAN":
                        if (s.Get(2, 1) == "2")
                            _TransferStep2(aSession, s, sTan, aAnswer);
                        else
                            aAnswer.Status(s.SegNo, 9010, "TAN-Prozess nicht unterstützt.");
                        break;
                    default:
                        aAnswer.Status(s.SegNo, 9010, "Geschäftsvorfall " + s.Type + " wird nicht unterstützt.");
                        break;
                }
            }
        }

        private BankAccount _OwnAccount(Session aSession, Segment s)
        {
            string sIBAN = s.Get(2, 1);
            return m_aData.AccountsOf(aSession.User.UserID).Find(a => a.IBAN == sIBAN || a.AcctNo == sIBAN);
        }

        private static string _Amt(decimal n) { return Math.Abs(n).ToString("0.00", CultureInfo.InvariantCulture).Replace('.', ','); }

        private void _Statement(Session aSession, Segment s, Answer aAnswer)
        {
            BankAccount a = _OwnAccount(aSession, s);
            if (a == null)
            {
                aAnswer.Status(s.SegNo, 9210, "Konto unbekannt.");
                return;
            }
            string sFormat = s.Get(3, 1) ?? "1";
            if (sFormat != "1")
            {
                aAnswer.Status(s.SegNo, 9210, "Kontoauszugsformat " + sFormat + " wird nicht unterstützt.");
                return;
            }
            DateTime tFrom = a.Bookings.Count > 0 ? a.Bookings[0].Date : DateTime.Today;
            DateTime tTo = a.Bookings.Count > 0 ? a.Bookings[a.Bookings.Count - 1].Date : DateTime.Today;
            var sb = new StringBuilder();
            sb.Append(":20:STARTUMS\r\n");
            sb.Append(":25:").Append(m_aData.BankCode).Append('/').Append(a.AcctNo).Append("\r\n");
            sb.Append(":28C:00001/001\r\n");
            sb.Append(":60F:").Append(a.OpeningBalance < 0 ? 'D' : 'C').Append(tFrom.ToString("yyMMdd")).Append(a.Currency).Append(_Amt(a.OpeningBalance)).Append("\r\n");
            foreach (Booking b in a.Bookings)
            {
                sb.Append(":61:").Append(b.Date.ToString("yyMMdd")).Append(b.Date.ToString("MMdd")).Append(b.Amount < 0 ? 'D' : 'C')
                  .Append(_Amt(b.Amount)).Append("NTRFNONREF\r\n");
                sb.Append(":86:").Append(b.Text).Append(string.IsNullOrEmpty(b.Counterparty) ? "" : " " + b.Counterparty).Append("\r\n");
            }
            sb.Append(":62F:").Append(a.Balance < 0 ? 'D' : 'C').Append(tTo.ToString("yyMMdd")).Append(a.Currency).Append(_Amt(a.Balance)).Append("\r\n-\r\n");

            var aHIEKA = new Segment("HIEKA", 5, s.SegNo);
            aHIEKA.Add("1");
            aHIEKA.Add(tFrom.ToString("yyyyMMdd"), tTo.ToString("yyyyMMdd"));
            aHIEKA.Add(DateTime.Today.ToString("yyyyMMdd"));
            aHIEKA.Add(DateTime.Today.Year.ToString(CultureInfo.InvariantCulture));
            aHIEKA.Add("1");
            aHIEKA.AddBinary(Latin1.GetBytes(sb.ToString()));
            aHIEKA.Add(); aHIEKA.Add(); aHIEKA.Add();
            aHIEKA.Add(a.IBAN); aHIEKA.Add(m_aData.BIC); aHIEKA.Add(a.Holder);
            aAnswer.Segments.Add(aHIEKA);
            aAnswer.Status(s.SegNo, 20, "Der Auftrag wurde ausgeführt.");
        }

        /// <summary>HISAL 6: account, product, currency, booked balance (C/D, value, currency, date, time), pending
        /// balance, credit line, available, drawn, overdraft, booking time.</summary>
        private void _Balance(Session aSession, Segment s, Answer aAnswer)
        {
            BankAccount a = _OwnAccount(aSession, s);
            if (a == null)
            {
                aAnswer.Status(s.SegNo, 9210, "Konto unbekannt.");
                return;
            }
            DateTime tNow = DateTime.Now;
            var aHISAL = new Segment("HISAL", 6, s.SegNo);
            aHISAL.Add(a.AcctNo, "", "280", m_aData.BankCode);
            aHISAL.Add(a.Product); aHISAL.Add(a.Currency);
            aHISAL.Add(a.Balance < 0 ? "D" : "C", _Amt(a.Balance), a.Currency, tNow.ToString("yyyyMMdd"), tNow.ToString("HHmmss"));
            aHISAL.Add(); aHISAL.Add(); aHISAL.Add(); aHISAL.Add(); aHISAL.Add();
            aHISAL.Add(tNow.ToString("yyyyMMdd"), tNow.ToString("HHmmss"));
            aAnswer.Segments.Add(aHISAL);
            aAnswer.Status(s.SegNo, 20, "Der Auftrag wurde ausgeführt.");
        }

        private void _TransferStep1(Session aSession, Segment aHKCCS, Segment aHKTAN, Answer aAnswer)
        {
            BankAccount a = _OwnAccount(aSession, aHKCCS);
            if (a == null)
            {
                aAnswer.Status(aHKCCS.SegNo, 9210, "Auftraggeberkonto unbekannt.");
                return;
            }
            var aPending = new Pending { Account = a };
            try
            {
                var aDoc = new XmlDocument();
                byte[] vb = aHKCCS.Bin(4, 1);
                using (var m = new MemoryStream(vb))
                    aDoc.Load(m);
                foreach (XmlNode x in aDoc.GetElementsByTagName("*"))
                {
                    switch (x.LocalName)
                    {
                        case "InstdAmt": aPending.Amount += decimal.Parse(x.InnerText, CultureInfo.InvariantCulture); break;
                        case "Ustrd": aPending.Purpose = x.InnerText; break;
                        case "Cdtr": aPending.CreditorName = x["Nm", x.NamespaceURI] != null ? x["Nm", x.NamespaceURI].InnerText : null; break;
                        case "CdtrAcct": aPending.CreditorIBAN = x.InnerText.Trim(); break;
                    }
                }
            }
            catch (Exception x)
            {
                aAnswer.Status(aHKCCS.SegNo, 9010, "SEPA-Nachricht fehlerhaft: " + x.Message);
                return;
            }
            if (aHKCCS.Get(3, 1) != Urn001 || aPending.Amount <= 0 || string.IsNullOrEmpty(aPending.CreditorIBAN))
            {
                aAnswer.Status(aHKCCS.SegNo, 9010, "SEPA-Überweisung unvollständig.");
                return;
            }
            if (a.Balance < aPending.Amount)
            {
                aAnswer.Status(aHKCCS.SegNo, 9010, "Deckung nicht ausreichend.");
                return;
            }
            aPending.StartCode = m_aRandom.Next(10000000, 99999999).ToString(CultureInfo.InvariantCulture);
            string sOrderRef = "R" + m_aRandom.Next(100000000, 999999999).ToString(CultureInfo.InvariantCulture);
            aSession.Pending[sOrderRef] = aPending;
            aAnswer.Status(aHKCCS.SegNo, 30, "Auftrag empfangen - Sicherheitsfreigabe erforderlich.");
            var aHITAN = new Segment("HITAN", 6, aHKTAN.SegNo);
            aHITAN.Add("4"); aHITAN.Add(); aHITAN.Add(sOrderRef);
            aHITAN.Add("Überweisung von " + _Amt(aPending.Amount) + " " + a.Currency + " an " + aPending.CreditorIBAN +
                ". Bitte Startcode " + aPending.StartCode + " in den TAN-Generator eingeben.");
            aAnswer.Segments.Add(aHITAN);
            aAnswer.Status(aHKTAN.SegNo, 30, "Auftrag empfangen - Sicherheitsfreigabe erforderlich.");
        }

        private void _TransferStep2(Session aSession, Segment aHKTAN, string sTan, Answer aAnswer)
        {
            string sOrderRef = aHKTAN.Get(6, 1);
            Pending p;
            if (sOrderRef == null || !aSession.Pending.TryGetValue(sOrderRef, out p))
            {
                aAnswer.Status(aHKTAN.SegNo, 9210, "Auftragsreferenz unbekannt.");
                return;
            }
            if (sTan == null || sTan != TanGenerator.Compute(aSession.User.TanSecret, p.StartCode))
            {
                aAnswer.Status(aHKTAN.SegNo, 9941, "TAN ungültig.");
                return;
            }
            aSession.Pending.Remove(sOrderRef);
            p.Account.Bookings.Add(new Booking { Date = DateTime.Today, Amount = -p.Amount, Text = p.Purpose ?? "", Counterparty = p.CreditorName });
            BankAccount aCreditor = m_aData.Accounts.Find(x => x.IBAN == p.CreditorIBAN);
            if (aCreditor != null)
                aCreditor.Bookings.Add(new Booking { Date = DateTime.Today, Amount = p.Amount, Text = p.Purpose ?? "", Counterparty = p.Account.Holder });
            var aHITAN = new Segment("HITAN", 6, aHKTAN.SegNo);
            aHITAN.Add("2"); aHITAN.Add(); aHITAN.Add(sOrderRef);
            aAnswer.Segments.Add(aHITAN);
            aAnswer.Status(aHKTAN.SegNo, 20, "Der Auftrag wurde ausgeführt.");
        }

        /// <summary>Frames an answer: HNHBK, HNVSK, HNVSD holding the answer segments (HIRMG first), HNHBS.</summary>
        private byte[] _Frame(string sDialogID, int nMsgNo, Answer aAnswer)
        {
            var aHIRMG = new Segment("HIRMG", 2);
            if (aAnswer.Abort)
                aHIRMG.Add(Answer._Status(9800, "Dialog abgebrochen.", new string[0]));
            else if (aAnswer.Error)
                aHIRMG.Add(Answer._Status(9050, "Die Nachricht enthält Fehler.", new string[0]));
            else
                aHIRMG.Add(Answer._Status(10, "Nachricht entgegengenommen.", new string[0]));
            var vInner = new List<Segment> { aHIRMG };
            vInner.AddRange(aAnswer.Segments);
            int nSegNo = 2;
            var m = new MemoryStream();
            foreach (Segment s in vInner)
            {
                s.SegNo = nSegNo++;
                s.Write(m);
            }
            var aHNVSK = new Segment("HNVSK", 3);
            aHNVSK.SegNo = 998;
            aHNVSK.Add("PIN", "2"); aHNVSK.Add("998"); aHNVSK.Add("1");
            var aHNVSD = new Segment("HNVSD", 1);
            aHNVSD.SegNo = 999;
            aHNVSD.AddBinary(m.ToArray());
            var aHNHBS = new Segment("HNHBS", 1);
            aHNHBS.SegNo = nSegNo;
            aHNHBS.Add(nMsgNo.ToString(CultureInfo.InvariantCulture));

            byte[] vbBody;
            using (var mb = new MemoryStream())
            {
                aHNVSK.Write(mb); aHNVSD.Write(mb); aHNHBS.Write(mb);
                vbBody = mb.ToArray();
            }
            Func<int, byte[]> aHeader = nLen =>
            {
                var h = new Segment("HNHBK", 3);
                h.SegNo = 1;
                h.Add(nLen.ToString("000000000000")); h.Add("300"); h.Add(sDialogID); h.Add(nMsgNo.ToString(CultureInfo.InvariantCulture));
                h.Add(sDialogID, nMsgNo.ToString(CultureInfo.InvariantCulture));
                return h.ToBytes();
            };
            byte[] vbHead = aHeader(0);
            vbHead = aHeader(vbHead.Length + vbBody.Length);
            var vbAll = new byte[vbHead.Length + vbBody.Length];
            Buffer.BlockCopy(vbHead, 0, vbAll, 0, vbHead.Length);
            Buffer.BlockCopy(vbBody, 0, vbAll, vbHead.Length, vbBody.Length);
            return vbAll;
        }
    }
}
