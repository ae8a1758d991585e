/*
 * Builds portfolio list orders. The constructor registers segment versions 6 down to 2 for the
 * portfolio account class. Build fills the optional elements after the account, and whether it
 * writes the currency and exchange-rate elements depends on the negotiated SegmentVersion.
 */
using Galvira.FinTS;
using Galvira.FinTS.Formats.Swift;
using Galvira.Sepa;
using Galvira.Sepa.CamtCP;

namespace Galvira.FinTS
{
    public class FinPortfListBuilder : FinOrderBuilder
    {
		public FinPortfListBuilder(FinContact aContact)
			: base(aContact, FinAcctTypeClass.Portfolio)
		{
            // Versions 5 and 4 share the same number in this table.
            FinOrderSegmentInfo[] aSegInfo = new FinOrderSegmentInfo[] {
                  new FinOrderSegmentInfo("HKWPD", "HIWPDS", 6, 300)
				, new FinOrderSegmentInfo("HKWPD", "HIWPDS", 5, 220)
				, new FinOrderSegmentInfo("HKWPD", "HIWPDS", 4, 220)
				, new FinOrderSegmentInfo("HKWPD", "HIWPDS", 3, 210)
                , new FinOrderSegmentInfo("HKWPD", "HIWPDS", 2, 201)
            };
            Init(aSegInfo);
		}

		public bool MaxEntriesAllowed
		{
			get { return GetBoolParameter(1); }
		}

        public bool PortfolioSecListCcyAvail
        {
            get { return GetBoolParameter(2); }
        }

        public bool ExchRateQualityAvailable
        {
            get { return GetBoolParameter(3); }
        }

        public FinPortfList Build(
              FinAcct aOrderAcct
            , string sPortfolioSecurListCcy
            , FinExchRateQuality nExchRateQuality
            , int nMaxNoEntries
            , string sScrollRef
            )
        {
            FinSegment aOrderSeg = BuildOrderSegment(aOrderAcct);

            int i = 3;
            // Only version 4 and later carry the currency and exchange-rate quality elements. For
            // version 3 and below, max entries goes to element 3 and the scroll reference to 4;
            // from version 4 on, they go to 5 and 6.
            if (SegmentVersion >= 4)
            {
                if (sPortfolioSecurListCcy != null)
                    aOrderSeg.SetStringElement(i, 1, sPortfolioSecurListCcy);
                i++;

                // AdminIfAvail is left out of the segment, so the element stays empty; any other
                // quality is written as its integer value.
                if (nExchRateQuality != FinExchRateQuality.AdminIfAvail)
                    aOrderSeg.SetIntegerElement(i, 1, (int)nExchRateQuality);
                i++;
            }

            // Zero or a negative count leaves the element empty.
            if (nMaxNoEntries > 0)
                aOrderSeg.SetIntegerElement(i, 1, nMaxNoEntries);
            i++;

            if (sScrollRef != null)
                aOrderSeg.SetStringElement(i, 1, sScrollRef);
            i++;

            return new FinPortfList(aOrderSeg);
        }
    } // FinPortfListBuilder
}
