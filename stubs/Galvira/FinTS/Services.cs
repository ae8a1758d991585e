// Stand-in for service interfaces and smaller data classes of the Galvira FinTS library's core (not served by any
// registry): cipher/hash algorithm interfaces, the communication service interface and its stream filter, the
// trace monitor, standing order details, the XML-to-segment mapper (transmogrifier) and statement info records.
// Written from what 123_GalviraFinTS calls. Compiled into the library beside that part (see its part.props).
#if GALVIRA_FINTS
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using Galvira.Swift;

namespace Galvira.FinTS
{
    public interface IFinCipherAlgorithm
    {
        byte[] GenerateSessionKey();
        int PaddedLength(int nLength);
        int Encrypt(byte[] vbSessionKey, byte[] vbData, int nOffset, int nLength);
        int Decrypt(byte[] vbSessionKey, byte[] vbData, int nOffset, int nLength);
    }

    public interface IFinHashAlgorithm
    {
        void Initialise();
        void Hash(FinByteBuffer aDataBuffer);
        byte[] Finalise();
    }

    public enum FinCommServiceState { Disconnected, Connected }

    /// <summary>Wraps the streams of a connection (for example to encode them).</summary>
    public interface IFinFilter
    {
        Stream OutputFilter(Stream aStream);
        Stream InputFilter(Stream aStream);
    }

    /// <summary>A way to reach the bank server: connect, send a message and receive the answer, disconnect.</summary>
    public interface IFinCommService
    {
        FinCommServiceState State { get; }
        string CommAddress { get; }
        string CommAddressSuffix { get; }
        void Connect(string sCommAddress, string sCommAddressSuffix, IFinFilter aFilter);
        void Disconnect();
        FinMessageBuffer SendReceive(FinMessageBuffer aReqBuf, int nTimeout);
    }

    public class FinMonitorTraceEventArgs : EventArgs
    {
        public FinMonitorTraceEventArgs(string sTraceText) { TraceText = sTraceText; }
        public string TraceText { get; }
    }

    public delegate void FinMonitorTraceEventHandler(object aSender, FinMonitorTraceEventArgs aEventArgs);

    /// <summary>Tells listeners what the library sends and receives (masked as the segment buffers mask it).</summary>
    public sealed class FinMonitor
    {
        public static readonly FinMonitor Singleton = new FinMonitor();

        private FinMonitor() { }

        public event FinMonitorTraceEventHandler MonitorTraceEvent;

        public void Trace(string sText)
        {
            FinMonitorTraceEventHandler h = MonitorTraceEvent;
            if (h != null)
                h(this, new FinMonitorTraceEventArgs(sText));
        }
    }

    /// <summary>Time unit of a standing order: the character code of M (monthly) or W (weekly).</summary>
    public enum FinStoTimeUnit { None = 0, Monthly = 'M', Weekly = 'W' }

    /// <summary>When a standing order runs.</summary>
    public class FinStoDetails
    {
        public SwiftDate ExecuteFirstTimeOn { get; set; }
        public FinStoTimeUnit TimeUnit { get; set; }
        public int PeriodLen { get; set; }
        public int ExecDay { get; set; }
        public SwiftDate LastScheduledDate { get; set; }

        /// <summary>First date, time unit, a period of 1 to 12 and a day of the month (1 to 31, or 97 to 99 for month end) or week (1 to 7).</summary>
        public bool Validate()
        {
            if (ExecuteFirstTimeOn.IsNull || PeriodLen < 1 || PeriodLen > 12)
                return false;
            switch (TimeUnit)
            {
                case FinStoTimeUnit.Monthly: return (ExecDay >= 1 && ExecDay <= 31) || (ExecDay >= 97 && ExecDay <= 99);
                case FinStoTimeUnit.Weekly: return ExecDay >= 1 && ExecDay <= 7;
            }
            return false;
        }
    }

    /// <summary>A pause of a standing order.</summary>
    public class FinStoInterruption
    {
        public bool AnnualInterruption { get; set; }
        public SwiftDate InterruptionFrom { get; set; }
        public SwiftDate InterruptionTo { get; set; }
        public int PaymtSkippedNo { get; set; }
        public SwiftAmt DifferingAmt { get; set; }

        public bool Validate()
        {
            return !InterruptionFrom.IsNull && (InterruptionTo.IsNull || !(InterruptionTo < InterruptionFrom));
        }
    }

    /// <summary>A standing order: a remittance with its schedule.</summary>
    public class FinSto : FinRemitt
    {
        public FinStoDetails Details { get; set; }
        public FinStoInterruption Interruption { get; set; }
    }

    /// <summary>Builds standing order segments (a remittance followed by the schedule element).</summary>
    public abstract class FinStoBuilder : FinSingOrderBuilder
    {
        protected FinStoBuilder(FinContact aContact) : base(aContact) { }

        protected abstract bool ScheduledDateSupported { get; }

        public FinOrder Build(FinSto aSto)
        {
            if (aSto == null || aSto.Details == null || !aSto.Details.Validate())
                throw new ArgumentException("The standing order has no valid schedule.");
            FinOrder aOrder = Build((FinRemitt)aSto);
            FinSegment aSeg = aOrder.OrderSegment;
            FinStoDetails d = aSto.Details;
            if (!ScheduledDateSupported)
                aSeg.SetStringElement(10, 1, "");
            aSeg.SetDateElement(12, 1, d.ExecuteFirstTimeOn);
            aSeg.SetStringElement(12, 2, ((char)d.TimeUnit).ToString());
            aSeg.SetIntegerElement(12, 3, d.PeriodLen);
            aSeg.SetIntegerElement(12, 4, d.ExecDay);
            if (!d.LastScheduledDate.IsNull)
                aSeg.SetDateElement(12, 5, d.LastScheduledDate);
            return aOrder;
        }
    }

    /// <summary>Builds the query for postdated SEPA orders not yet executed.</summary>
    public abstract class FinSepaOutstandingPostdatedOrderBuilder : FinSepaOrderBuilder
    {
        protected FinSepaOutstandingPostdatedOrderBuilder(FinContact aContact, Galvira.Sepa.SepaMessageType nMessageType)
            : base(aContact, nMessageType)
        {
        }

        public FinOrder BuildQuery(FinAcct aAcct, string sScrollRef)
        {
            FinSegment aSeg = BuildOrderSegment();
            aSeg.SetIntlAccount(2, 1, aAcct, SepaDomesticAcctAllowed);
            if (sScrollRef != null)
                aSeg.SetStringElement(5, 1, sScrollRef);
            return new FinOrder(aSeg, "FinSepaOutstandingPostdated");
        }
    }

    /// <summary>A credit-card statement as the bank lists it.</summary>
    public class FinCreditCardStmtInfo
    {
        public string CreditCardNumber { get; set; }
        public string StmtID { get; set; }
        public SwiftDate StmtDate { get; set; }
    }

    /// <summary>One movement of a building-savings contract: the element of the answer that holds it.</summary>
    public class FinBuildingSavingsMvmt
    {
        public FinBuildingSavingsMvmt(FinSegment aSegment, int nDEG, string sCurrency)
        {
            BookingDate = aSegment.GetDateElement(nDEG, 1);
            Amount = new SwiftAmt(aSegment.ElementExists(nDEG, 2) ? aSegment.GetDecimalElement(nDEG, 2) : 0m, sCurrency);
            Text = aSegment.GetStringElement(nDEG, 3);
        }

        public SwiftDate BookingDate { get; }
        public SwiftAmt Amount { get; }
        public string Text { get; }
    }

    public enum FinTransmogrifierExceptionCode { BadDescription, MissingElement, BadElement, SegmentMismatch }

    /// <summary>Maps between an XML order and a FinTS segment by a description such as
    /// &lt;seg t="Name" s="HKXXX" v="1" cc=".." vc=".."&gt;&lt;de t="Field" n="max"/&gt;&lt;deg t="Group"&gt;...&lt;/deg&gt;&lt;/seg&gt;.
    /// Top-level items fill data elements 2, 3, ... (repeated n times); items of a deg fill its group elements.</summary>
    public class FinTransmogrifier
    {
        private readonly XmlElement m_xSeg;

        public FinTransmogrifier(string sDescription)
        {
            var aDoc = new XmlDocument();
            aDoc.LoadXml(sDescription);
            m_xSeg = aDoc.DocumentElement;
            if (m_xSeg.Name != "seg")
                throw new FinTransmogrifierException(FinTransmogrifierExceptionCode.BadDescription, "The description does not describe a segment.");
        }

        public string Name { get { return m_xSeg.GetAttribute("t"); } }
        public string SegmentType { get { return m_xSeg.GetAttribute("s"); } }
        public int Version { get { return FinUtil.TryParseInt32(m_xSeg.GetAttribute("v"), 1); } }
        public int ChallengeClass { get { return FinUtil.TryParseInt32(m_xSeg.GetAttribute("cc"), 0); } }
        public string ChallengeParameter { get { string s = m_xSeg.GetAttribute("cp"); return s == "" ? null : s; } }
        public int VisualizationClass { get { return FinUtil.TryParseInt32(m_xSeg.GetAttribute("vc"), 0); } }

        private static int _Repeat(XmlElement x) { return FinUtil.TryParseInt32(x.GetAttribute("n"), 1); }

        private static IEnumerable<XmlElement> _Items(XmlElement x)
        {
            foreach (XmlNode n in x.ChildNodes)
                if (n is XmlElement && (n.Name == "de" || n.Name == "deg"))
                    yield return (XmlElement)n;
        }

        private static List<XmlElement> _Values(XmlElement xData, string sName)
        {
            var v = new List<XmlElement>();
            foreach (XmlNode n in xData.ChildNodes)
                if (n is XmlElement && n.LocalName == sName)
                    v.Add((XmlElement)n);
            return v;
        }

        /// <summary>The segment for an XML order.</summary>
        public FinSegment Transmogrify(XmlElement xOrder)
        {
            var aSeg = new FinSegment(SegmentType, Version);
            int nDEG = 2;
            foreach (XmlElement xItem in _Items(m_xSeg))
            {
                int nMax = _Repeat(xItem);
                List<XmlElement> vValues = _Values(xOrder, xItem.GetAttribute("t"));
                if (vValues.Count > nMax)
                    throw new FinTransmogrifierException(FinTransmogrifierExceptionCode.BadElement, nDEG, 1);
                for (int i = 0; i < nMax; i++, nDEG++)
                {
                    if (i >= vValues.Count)
                        continue;
                    if (xItem.Name == "de")
                        aSeg.SetStringElement(nDEG, 1, vValues[i].InnerText);
                    else
                    {
                        int nGD = 1;
                        foreach (XmlElement xSub in _Items(xItem))
                        {
                            List<XmlElement> vSub = _Values(vValues[i], xSub.GetAttribute("t"));
                            int nSubMax = _Repeat(xSub);
                            for (int k = 0; k < nSubMax; k++, nGD++)
                                if (k < vSub.Count)
                                    aSeg.SetStringElement(nDEG, nGD, vSub[k].InnerText);
                        }
                    }
                }
            }
            return aSeg;
        }

        /// <summary>Appends the XML for a segment of the bank to an element.</summary>
        public void Transmogrify(FinSegment aSegment, XmlElement xParent)
        {
            XmlDocument aDoc = Transmogrify(aSegment);
            xParent.AppendChild(xParent.OwnerDocument.ImportNode(aDoc.DocumentElement, true));
        }

        /// <summary>The XML for a segment of the bank (the reverse mapping).</summary>
        public XmlDocument Transmogrify(FinSegment aSegment)
        {
            if (aSegment.Type != SegmentType)
                throw new FinTransmogrifierException(FinTransmogrifierExceptionCode.SegmentMismatch, "Segment " + aSegment.Type + " is not " + SegmentType + ".");
            var aDoc = new XmlDocument();
            XmlElement xRoot = aDoc.CreateElement(Name);
            aDoc.AppendChild(xRoot);
            int nDEG = 2;
            foreach (XmlElement xItem in _Items(m_xSeg))
            {
                int nMax = _Repeat(xItem);
                for (int i = 0; i < nMax && nDEG <= aSegment.MaxDEG; i++, nDEG++)
                {
                    if (!aSegment.ElementExists(nDEG, 1) && aSegment.MaxGD(nDEG) == 0)
                        continue;
                    XmlElement x = aDoc.CreateElement(xItem.GetAttribute("t"));
                    if (xItem.Name == "de")
                        x.InnerText = aSegment.GetStringElement(nDEG, 1) ?? "";
                    else
                    {
                        int nGD = 1;
                        foreach (XmlElement xSub in _Items(xItem))
                            for (int k = 0; k < _Repeat(xSub); k++, nGD++)
                            {
                                string s = aSegment.GetStringElement(nDEG, nGD);
                                if (s == null)
                                    continue;
                                XmlElement xs = aDoc.CreateElement(xSub.GetAttribute("t"));
                                xs.InnerText = s;
                                x.AppendChild(xs);
                            }
                    }
                    xRoot.AppendChild(x);
                }
            }
            return aDoc;
        }
    }
}
#endif
