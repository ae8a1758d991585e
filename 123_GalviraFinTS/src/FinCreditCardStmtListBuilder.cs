/*
 * Builds the order segment for a credit card statement list. The fixed version-3 segment
 * definition is passed to Init in the constructor, and Build fills the elements in a fixed order
 * before wrapping the segment in a FinCreditCardStmtListOrder.
 */
using Galvira.FinTS;
using Galvira.Sepa;

namespace Galvira.FinTS
{
    public class FinCreditCardStmtListBuilder : FinOrderBuilder
    {
		public FinCreditCardStmtListBuilder(FinContact aContact)
		  : base(aContact, FinAcctTypeClass.CreditCard)
		{
            FinOrderSegmentInfo[] aSegInfo = new FinOrderSegmentInfo[] {
                new FinOrderSegmentInfo("DKKAU", "DIKAUS", 3, 300)
            };
            Init(aSegInfo);
		}

		public bool MaxEntriesAllowed
		{
			// Reads the first bank parameter of the segment definition set up by Init.
			get { return GetBoolParameter(1); }
		}

        public FinCreditCardStmtListOrder Build(
            FinAcct aOrderAcct
            , string sCreditCardNumber
            , int nMaxNoEntries
            , string sScrollRef
            )
        {
            FinSegment aOrderSeg = BuildOrderSegment(aOrderAcct);

            // Element positions are fixed: 3 holds the card number, 4 the sub-account
            // characteristic, 5 the maximum entries and 6 the scroll reference. The index advances
            // even when an optional value is left out, so later values keep their positions.
            int i = 3;

            aOrderSeg.SetStringElement(i, 1, sCreditCardNumber);
            i++;

            if (aOrderAcct.SubAcctCharacteristic != null)
                aOrderSeg.SetStringElement(i, 1, aOrderAcct.SubAcctCharacteristic);
            i++;

            // A value of 0 leaves element 5 empty; any other value, negative included, is written.
            if (nMaxNoEntries != 0)
                aOrderSeg.SetIntegerElement(i, 1, nMaxNoEntries);
            i++;

            if (sScrollRef != null)
                aOrderSeg.SetStringElement(i, 1, sScrollRef);
            i++;

            return new FinCreditCardStmtListOrder(aOrderSeg);
        }
    } // FinCreditCardStmtListBuilder
}
