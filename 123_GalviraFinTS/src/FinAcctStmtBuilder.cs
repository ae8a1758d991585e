/*
 * Builds HKEKA account statement orders for current accounts. It reads the bank's supported
 * options and formats from the order parameters and writes the caller's choices into fixed element
 * positions of the segment.
 */
using System;
using Galvira.Swift;

namespace Galvira.FinTS
{
    public class FinAcctStmtBuilder : FinOrderBuilder
    {
        public bool StmtNoAllowed { get { return GetBoolParameter(1); } }

        public bool AcknowledgementRequired { get { return GetBoolParameter(2); } }

        public bool MaxEntriesAllowed { get { return GetBoolParameter(3); } }

        public FinAcctStmtFormat[] StmtFormats
        {
            get
            {
                // Parameters 1 to 3 are flags; every later parameter is a format code. Example: 5
                // parameters yield two formats, taken from parameters 4 and 5.
                int nSuppFormatCount = ParameterCount - 3;
                FinAcctStmtFormat[] aSuppFormats = new FinAcctStmtFormat[nSuppFormatCount];
                for (int nSuppFormatInx = 0; nSuppFormatInx < nSuppFormatCount; nSuppFormatInx++)
                {
                    aSuppFormats[nSuppFormatInx]
                        = (FinAcctStmtFormat)GetIntegerParameter(4 + nSuppFormatInx);
                }
                return aSuppFormats;
            }
        }

        public FinAcctStmtOrder Build(FinAcct aOrderAcct, FinAcctStmtFormat nStmtFormat,
            int nStmtNo, int nStmtYear, int nMaxNoEntries, string sScrollRef)
        {
            FinSegment aSegment = BuildOrderSegment(aOrderAcct);

            // Optional fields start at element 3. A zero or null argument leaves its element empty
            // but still advances nGD, so later fields keep their positions.
            int nGD = 3;
            if (nStmtFormat != 0)
            {
                aSegment.SetIntegerElement(nGD, 1, (int)nStmtFormat);
            }
            ;
            nGD++;
            if (nStmtNo != 0)
            {
                aSegment.SetIntegerElement(nGD, 1, nStmtNo);
            }
            ;
            nGD++;
            // The year element exists only from segment version 3. Example: version 2 puts max
            // entries at 5 and scroll reference at 6; version 3 or later puts year at 5, max
            // entries at 6 and scroll reference at 7.
            if (aSegment.Version >= 3)
            {
                if (nStmtYear != 0)
                {
                    aSegment.SetIntegerElement(nGD, 1, nStmtYear);
                }
                ;
                nGD++;
            }
            ;
            if (nMaxNoEntries != 0)
            {
                aSegment.SetIntegerElement(nGD, 1, nMaxNoEntries);
            }
            ;
            nGD++;
            if (sScrollRef != null)
            {
                aSegment.SetStringElement(nGD, 1, sScrollRef);
            };
            nGD++;
            return new FinAcctStmtOrder(aSegment);
        }

        public FinAcctStmtBuilder(FinContact aContact)
            : base(aContact, FinAcctTypeClass.Giro)
        {
            // Versions 5 down to 1, all registered for HBCI3; only the first two pass the extra
            // true argument.
            FinOrderSegmentInfo[] aInfoTableArray = new FinOrderSegmentInfo[5] {
                new FinOrderSegmentInfo("HKEKA", "HIEKAS", 5, FinOrderSegmentInfo.HBCI3, true),
                new FinOrderSegmentInfo("HKEKA", "HIEKAS", 4, FinOrderSegmentInfo.HBCI3, true),
                new FinOrderSegmentInfo("HKEKA", "HIEKAS", 3, FinOrderSegmentInfo.HBCI3),
                new FinOrderSegmentInfo("HKEKA", "HIEKAS", 2, FinOrderSegmentInfo.HBCI3),
                new FinOrderSegmentInfo("HKEKA", "HIEKAS", 1, FinOrderSegmentInfo.HBCI3) };
            Init(aInfoTableArray);
        }
    }
}
