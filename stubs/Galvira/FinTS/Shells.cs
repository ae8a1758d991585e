// Stand-in for the core of the Galvira FinTS library (not served by any registry): shells written from what
// 123_GalviraFinTS calls. Compiled into the library beside that part (see its part.props).
#if GALVIRA_FINTS
using System;
using System.Collections.Generic;
using Galvira.Swift;

namespace Galvira.FinTS
{
    public partial class FinAcctInfo
    {
    }

    public partial class FinAcctStmtOrder : FinOrder
    {
    }

    public partial class FinBanksServer
    {
    }

    public partial class FinBuildingSavingsMvmt
    {
    }

    public partial class FinByteBuffer
    {
    }

    public partial class FinCommServiceException : Exception
    {
    }

    public partial class FinContact
    {
    }


    public partial class FinCreditCardBal : FinOrder
    {
    }

    public partial class FinCreditCardMvmts : FinOrder
    {
    }

    public partial class FinCreditCardStmtInfo
    {
    }

    public partial class FinCreditCardStmtListOrder : FinOrder
    {
    }

    public partial class FinDekaFondsList : FinOrder
    {
    }

    public partial class FinDialog
    {
    }


    public partial class FinDtaBase
    {
        public enum DtausType { CustomerCredit, CustomerDebit, BankCredit, BankDebit }
        public enum DateFormat { DDMMYY, DDMMYYYY, YYMMDD }
    }

    public partial class FinFixedtermDepositInventory : FinOrder
    {
    }

    public partial class FinFixedtermDepositTerms
    {
    }

    public partial class FinIntRemitt
    {
    }

    public partial class FinMessage
    {
    }

    public partial class FinMessageBuffer : FinByteBuffer
    {
    }

    public partial class FinMonitorTraceEventArgs : EventArgs
    {
    }

    public partial class FinOrder
    {
        protected virtual void OnExecuteComplete() { }
        protected virtual bool InsertScrollRef(string sScrollRef) { return false; }
    }

    public partial class FinOrderSegmentInfo
    {
    }

    public partial class FinPersist
    {
        protected FinPersist(string sRootElement) { RootElement = sRootElement; }
        public string RootElement { get; }
        public virtual void WriteXml(System.Xml.XmlWriter aXmlWriter) { }
        public virtual void ReadXml(System.Xml.XmlReader aXmlReader) { }
    }

    public partial class FinPortfList : FinOrder
    {
    }

    public partial class FinPrepaidProvider
    {
    }

    public partial class FinRemitt
    {
    }

    public partial class FinSecureKey
    {
    }

    public partial class FinSecurityException : Exception
    {
    }



    public partial class FinSecurityMediaTLV
    {
    }

    public partial class FinSecurityProfile
    {
    }

    public partial class FinSepaAcctInfoResp
    {
    }

    public partial class FinSepaOutstandingPostdatedOrderBuilder : FinSepaOrderBuilder
    {
    }

    public partial class FinSocks5Proxy
    {
    }

    public partial class FinStatusSegment : FinSegment
    {
    }

    public partial class FinSto : FinOrder
    {
    }

    public partial class FinStoBuilder : FinOrderBuilder
    {
        protected virtual bool ScheduledDateSupported { get { return false; } }
        protected virtual FinOrder CreateOrder(FinSegment aSegment) { return new FinSto(aSegment); }
    }

    public partial class FinStoDetails
    {
    }

    public partial class FinStoInterruption
    {
    }

    public partial class FinTanInfo
    {
    }

    public partial class FinTanMedia
    {
    }

    public partial class FinTanMediaList : FinOrder
    {
    }

    public partial class FinTanProcessParameters
    {
    }

    public partial class FinTransmogrifier
    {
    }

    public delegate void FinMonitorTraceEventHandler(object aSender, FinMonitorTraceEventArgs aEventArgs);
    public interface IFinCipherAlgorithm { }
    public interface IFinCommService { }
    public interface IFinFilter { }
    public interface IFinHashAlgorithm { }
    public enum FinTransmogrifierExceptionCode { }
}
#endif
