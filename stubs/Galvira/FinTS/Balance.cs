// Stand-in for the balance order of the Galvira FinTS library's core (not served by any registry): the order for
// the balance of an account (HKSAL) and the bank's answer (HISAL) with booked and pending balance, credit line,
// available and drawn amount, booking time and maturity. Written from the callers in 004_Vallalia and the FinTS
// balance segments, with the order's builder (HISALS). Compiled into the library beside 123_GalviraFinTS (see its part.props).
#if GALVIRA_FINTS
using System.Collections.Generic;
using Galvira.Swift;

namespace Galvira.FinTS
{
    /// <summary>The bank's answer to a balance order (HISAL).</summary>
    public class FinAcctBalResp
    {
        public FinAcctBalResp(FinSegment aHISAL)
        {
            if (aHISAL == null || aHISAL.Type != "HISAL")
                throw new System.ArgumentException();
            HISAL = aHISAL;
            // HISAL version 5 to 7: 2 account, 3 product name, 4 currency, 5 booked balance, 6 pending balance,
            // 7 credit line, 8 available, 9 drawn, 10 overdraft, 11 booking time, 12 maturity.
            AcctName = aHISAL.GetStringElement(3, 1);
            AcctCcy = aHISAL.GetStringElement(4, 1);
            CurrentBal = GetBalance(5);
            IncludingPendingTransBal = GetBalance(6);
            OverdraftLim = GetAmt(7);
            AvailableFunds = GetAmt(8);
            AlreadyDrawnOnAmt = GetAmt(9);
            // The booking time of DEG 11, else the date and time of the booked balance.
            string sDate = aHISAL.GetStringElement(11, 1);
            BalBookingDate = sDate != null ? SwiftDate.Parse(sDate, SwiftDateFormat.BacsYYYY) : (CurrentBal == null ? new SwiftDate() : CurrentBal.Date);
            BalBookingTime = sDate != null ? SwiftTime.Parse(aHISAL.GetStringElement(11, 2)) : (CurrentBal == null ? new SwiftTime() : CurrentBal.Time);
            MaturityDate = SwiftDate.Parse(aHISAL.GetStringElement(12, 1), SwiftDateFormat.BacsYYYY);
        }

        public FinSegment HISAL { get; }
        public string AcctName { get; }
        public string AcctCcy { get; }
        /// <summary>The booked balance.</summary>
        public SwiftBalance CurrentBal { get; }
        /// <summary>The balance with the pending movements; null when the bank sends none.</summary>
        public SwiftBalance IncludingPendingTransBal { get; }
        /// <summary>The credit line.</summary>
        public SwiftAmt OverdraftLim { get; }
        public SwiftAmt AvailableFunds { get; }
        public SwiftAmt AlreadyDrawnOnAmt { get; }
        public SwiftDate BalBookingDate { get; }
        public SwiftTime BalBookingTime { get; }
        public SwiftDate MaturityDate { get; }

        /// <summary>A balance (btg): credit/debit mark, value, currency, date, time.</summary>
        private SwiftBalance GetBalance(int nDEG)
        {
            string sValue = HISAL.GetStringElement(nDEG, 2);
            if (string.IsNullOrEmpty(sValue))
                return null;
            decimal nValue = SwiftAmt.Parse(sValue);
            if (HISAL.GetStringElement(nDEG, 1) == "D")
                nValue = -nValue;
            var aBal = new SwiftBalance(nValue, HISAL.GetStringElement(nDEG, 3), SwiftDate.Parse(HISAL.GetStringElement(nDEG, 4), SwiftDateFormat.BacsYYYY));
            aBal.Time = SwiftTime.Parse(HISAL.GetStringElement(nDEG, 5));
            return aBal;
        }

        /// <summary>An amount (btg without mark): value, currency.</summary>
        private SwiftAmt GetAmt(int nDEG)
        {
            string sValue = HISAL.GetStringElement(nDEG, 1);
            return string.IsNullOrEmpty(sValue) ? SwiftAmt.NullAmt : new SwiftAmt(sValue, HISAL.GetStringElement(nDEG, 2));
        }
    }

    /// <summary>The balance order (HKSAL) of one account; its answers are the HISAL segments.</summary>
    public class FinAcctBal : FinOrder
    {
        private readonly List<FinAcctBalResp> m_vResponses = new List<FinAcctBalResp>();

        public FinAcctBal(FinSegment aOrderSegment) : base(aOrderSegment, "FinAcctBal") { }

        public IList<FinAcctBalResp> Responses { get { return m_vResponses; } }
        public FinAcctBalResp Response { get { return m_vResponses.Count > 0 ? m_vResponses[0] : null; } }

        protected override void OnExecuteComplete()
        {
            m_vResponses.Clear();
            foreach (FinSegment aSeg in ResponseSegments)
                if (aSeg.Type == "HISAL")
                    m_vResponses.Add(new FinAcctBalResp(aSeg));
        }
    }

    /// <summary>Builds the balance order (HKSAL) of one account, in the newest version the bank offers (HISALS).</summary>
    public class FinAcctBalBuilder : FinOrderBuilder
    {
        public FinAcctBalBuilder(FinContact aContact) : base(aContact, FinAcctTypeClass.Giro)
        {
            Init(new[] {
                new FinOrderSegmentInfo("HKSAL", "HISALS", 7, FinOrderSegmentInfo.HBCI3, true),
                new FinOrderSegmentInfo("HKSAL", "HISALS", 6, FinOrderSegmentInfo.HBCI3),
                new FinOrderSegmentInfo("HKSAL", "HISALS", 5, FinOrderSegmentInfo.HBCI3) });
        }

        /// <summary>HKSAL: 2 account, 3 all accounts (N: only this one).</summary>
        public FinAcctBal Build(FinAcct aAcct)
        {
            if (aAcct == null)
                throw new System.ArgumentNullException();
            FinSegment aSeg = BuildOrderSegment(aAcct);
            aSeg.SetStringElement(3, 1, "N");
            return new FinAcctBal(aSeg);
        }
    }
}
#endif
