// Stand-in for the PIN/TAN part of the Galvira FinTS library's core (not served by any registry): the TAN segment
// builder (HKTAN) with the two-step procedures the bank offers (HITANS), the TAN information of an order, the
// user's TAN media (HITAB) and the PIN administration orders (HKPAE, HKPSA, HKTSY). Written from what
// 123_GalviraFinTS calls and from the FinTS PIN/TAN segment layouts. Compiled into the library beside that part.
#if GALVIRA_FINTS
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Galvira.FinTS
{
    /// <summary>One two-step TAN procedure of HITANS (version 6 layout of the procedure group in the parameter element).</summary>
    public class FinTanProcessParameters
    {
        /// <summary>The parameter element of HITANS: one-step allowed, several TAN orders, hash method, then the procedure groups.</summary>
        public const int ParameterDEG = 5;

        public FinTanProcessParameters(FinSegment aHITANS, int nFirstGD)
        {
            int g = nFirstGD;
            string S(int n) { return aHITANS.GetStringElement(ParameterDEG, g + n); }
            int I(int n) { return FinUtil.TryParseInt32(S(n), 0); }
            SecurityFunction = I(0);
            TanProcess = I(1);
            TechnicalIdentification = S(2);
            ZkaTanProcedure = S(3);
            Name = S(5);
            MaxTanLength = I(6);
            TanFormat = I(7);
            ChallengeLabel = S(8);
            ChallengeStructd = S(16) == "J";
            TanMediaNameReqd = I(18) == 2;
            ActiveTanMediaCount = I(20);
        }

        /// <summary>Number of data elements of one procedure group in HITANS version 6.</summary>
        public const int GroupLength = 21;

        public int SecurityFunction { get; }
        /// <summary>1: TAN with the order after a challenge on its hash; 2: order first, TAN in a second step.</summary>
        public int TanProcess { get; }
        public string TechnicalIdentification { get; }
        public string ZkaTanProcedure { get; }
        public string Name { get; }
        public int MaxTanLength { get; }
        /// <summary>1 numeric, 2 alphanumeric.</summary>
        public int TanFormat { get; }
        public string ChallengeLabel { get; }
        public bool ChallengeStructd { get; }
        public bool TanMediaNameReqd { get; }
        public int ActiveTanMediaCount { get; }

        /// <summary>The TAN medium class that goes with the procedure (HKTAB): G generator, M mobile phone, L list, A all.</summary>
        public string GetTanMediaClass()
        {
            string s = (ZkaTanProcedure ?? "") + " " + (TechnicalIdentification ?? "");
            if (s.IndexOf("HHD", StringComparison.OrdinalIgnoreCase) >= 0) return "G";
            if (s.IndexOf("mobile", StringComparison.OrdinalIgnoreCase) >= 0 || s.IndexOf("SMS", StringComparison.OrdinalIgnoreCase) >= 0) return "M";
            if (s.IndexOf("iTAN", StringComparison.OrdinalIgnoreCase) >= 0) return "L";
            return "A";
        }

        public override string ToString() { return Name; }
    }

    /// <summary>What the bank and the client know about the TAN of one order.</summary>
    public class FinTanInfo
    {
        public byte[] OrderSegmentHash { get; set; }
        public string OrderRef { get; set; }
        public string TanListNumber { get; set; }
        public string BEN { get; set; }
        public string TanExtraInfo { get; set; }
        public string TanMediaName { get; set; }
    }

    /// <summary>Builds the TAN segment HKTAN (version 6).</summary>
    public class FinTanBuilder : FinOrderBuilder
    {
        public FinTanBuilder(FinContact aContact) : base(aContact, FinAcctTypeClass.Giro)
        {
            Init(new[] { new FinOrderSegmentInfo("HKTAN", "HITANS", 6, FinOrderSegmentInfo.HBCI3) });
        }

        public FinTanProcessParameters[] TanProcesses
        {
            get
            {
                var v = new List<FinTanProcessParameters>();
                FinSegment s = BankParamSegment;
                if (s != null && s.ElementExists(FinTanProcessParameters.ParameterDEG, 4))
                    for (int nGD = 4; nGD + 1 <= s.MaxGD(FinTanProcessParameters.ParameterDEG); nGD += FinTanProcessParameters.GroupLength)
                        v.Add(new FinTanProcessParameters(s, nGD));
                return v.ToArray();
            }
        }

        public FinTanProcessParameters FindTanProcessParameters(int nSecurityFunction)
        {
            return Array.Find(TanProcesses, p => p.SecurityFunction == nSecurityFunction);
        }

        /// <summary>The TAN segment for an order.</summary>
        /// <param name="nTanProcess">1: TAN for the order's hash; 2: second step with the order reference;
        /// 4: first step, sent together with the order.</param>
        public FinTan Build(FinTanProcessParameters aTanProc, FinOrder aOrder, int nTanProcess, FinTanInfo aTanInfo, bool fMoreTans)
        {
            FinSegment aSeg = BuildOrderSegment();
            aSeg.SetStringElement(2, 1, nTanProcess.ToString(CultureInfo.InvariantCulture));
            if (nTanProcess == 1 || nTanProcess == 4)
            {
                aSeg.SetStringElement(3, 1, aOrder.OrderType);
                if (nTanProcess == 1 && aTanInfo != null && aTanInfo.OrderSegmentHash != null)
                    aSeg.SetBinaryElement(5, 1, aTanInfo.OrderSegmentHash);
            }
            if (nTanProcess == 2)
            {
                if (aTanInfo == null || aTanInfo.OrderRef == null)
                    throw new ArgumentException("The second TAN step needs the order reference of the first.");
                aSeg.SetStringElement(6, 1, aTanInfo.OrderRef);
            }
            if (nTanProcess != 4)
                aSeg.SetBoolElement(7, 1, fMoreTans);
            if (nTanProcess == 1 && aOrder.OrderChallengeClass != 0)
            {
                aSeg.SetIntegerElement(10, 1, aOrder.OrderChallengeClass);
                if (aOrder.OrderChallengeParameter != null)
                    aSeg.SetStringElement(11, 1, aOrder.OrderChallengeParameter);
            }
            if (aTanInfo != null && !string.IsNullOrEmpty(aTanInfo.TanMediaName) && aTanProc != null && aTanProc.TanMediaNameReqd)
                aSeg.SetStringElement(12, 1, aTanInfo.TanMediaName);
            return new FinTan(nTanProcess == 2 ? aOrder : null, nTanProcess, aSeg, aTanProc);
        }
    }

    /// <summary>A TAN medium of the user (one data element group of HITAB version 4).</summary>
    public class FinTanMedia
    {
        public FinTanMedia(FinSegment aHITAB, int nDEG)
        {
            TanMediaClass = aHITAB.GetStringElement(nDEG, 1);
            TanMediaStatus = (FinTanMediaStatus)FinUtil.TryParseInt32(aHITAB.GetStringElement(nDEG, 2), 0);
            CardNumber = aHITAB.GetStringElement(nDEG, 3);
            CardSequenceNumber = aHITAB.GetStringElement(nDEG, 4);
            TanMediaName = aHITAB.GetStringElement(nDEG, 15);
        }

        public string TanMediaClass { get; }
        public FinTanMediaStatus TanMediaStatus { get; }
        public string CardNumber { get; }
        public string CardSequenceNumber { get; }
        public string TanMediaName { get; }

        public override string ToString() { return TanMediaName ?? CardNumber ?? TanMediaClass; }
    }

    /// <summary>Changes the PIN (HKPAE): the new PIN goes in the order, the old one signs the message.</summary>
    public class FinChangePinBuilder : FinOrderBuilder
    {
        public FinChangePinBuilder(FinContact aContact) : base(aContact, FinAcctTypeClass.Giro)
        {
            Init(new[] { new FinOrderSegmentInfo("HKPAE", "HIPAES", 1, FinOrderSegmentInfo.HBCI3) });
        }

        public FinOrder Build(string sNewPin)
        {
            FinSegment aSeg = BuildOrderSegment();
            aSeg.SetStringElement(2, 1, sNewPin);
            return new FinOrder(aSeg, "FinChangePin");
        }
    }

    /// <summary>Lifts a PIN block (HKPSA).</summary>
    public class FinRevokePinBlockBuilder : FinOrderBuilder
    {
        public FinRevokePinBlockBuilder(FinContact aContact) : base(aContact, FinAcctTypeClass.Giro)
        {
            Init(new[] { new FinOrderSegmentInfo("HKPSA", "HIPSAS", 1, FinOrderSegmentInfo.HBCI3) });
        }

        public FinOrder Build()
        {
            return new FinOrder(BuildOrderSegment(), "FinRevokePinBlock");
        }
    }

    /// <summary>Synchronises a TAN generator (HKTSY): ATC and TAN, with card data where the bank wants them.</summary>
    public class FinTanGeneratorSyncBuilder : FinOrderBuilder
    {
        public FinTanGeneratorSyncBuilder(FinContact aContact) : base(aContact, FinAcctTypeClass.Giro)
        {
            Init(new[] { new FinOrderSegmentInfo("HKTSY", "HITSYS", 1, FinOrderSegmentInfo.HBCI3) });
        }

        public bool CardNumberReqd { get { return IsSupported && GetBoolParameter(1); } }
        public bool CardSequenceNumberReqd { get { return IsSupported && GetBoolParameter(2); } }

        public FinOrder Build(int nAtc, string sTan, string sCardNumber, string sCardSeqNumber)
        {
            FinSegment aSeg = BuildOrderSegment();
            if (sCardNumber != null)
                aSeg.SetStringElement(2, 1, sCardNumber);
            if (sCardSeqNumber != null)
                aSeg.SetStringElement(3, 1, sCardSeqNumber);
            aSeg.SetIntegerElement(4, 1, nAtc);
            aSeg.SetStringElement(5, 1, sTan);
            return new FinOrder(aSeg, "FinTanGeneratorSync");
        }
    }
}
#endif
