/*
 * Builds the HKEKP order segment that requests an account statement as a PDF for a giro account.
 * The constructor registers version 1 of that segment, paired with HIEKPS and FinTS 300. Build
 * fills the optional statement number, year, entry limit and scroll reference into fixed element
 * positions of the order segment and wraps the result as a FinAcctStmtOrder. The three properties
 * expose the bank's boolean parameters 1 to 3.
 */
using Galvira.Swift;


namespace Galvira.FinTS
{
    /// <summary>
    /// Builds HKEKP order segment
    /// (Electronic Account Statement in PDF File Format)
    /// </summary>
    public class FinAcctStmtPdfBuilder : FinOrderBuilder
    {
        public bool StmtNoAllowed
        {
            get { return this.GetBoolParameter(1); }
        }

        public bool AcknowledgementRequired
        {
            get { return this.GetBoolParameter(2); }
        }

        public bool MaxEntriesAllowed
        {
            get { return this.GetBoolParameter(3); }
        }


        #region Build Order Segments

        public FinAcctStmtOrder Build(FinAcct aOrderAcct, int nStmtNo, int nStmtYear, int nMaxNoEntries, string sScrollRef)
        {
            FinSegment aSeg = this.BuildOrderSegment(aOrderAcct);
            // Elements 3 to 6 carry the optional fields. iSeg advances after each one whether or
            // not it was set, so a zero or null argument leaves that element empty without
            // shifting the later ones. For example, nStmtNo 0 and nStmtYear 5 with nMaxNoEntries 0
            // and a null scroll reference set only element 4.
            int iSeg = 3;
            if (nStmtNo != 0)
            {
                aSeg.SetIntegerElement(iSeg, 1, nStmtNo);
            }
            iSeg++;

            if (nStmtYear != 0)
            {
                aSeg.SetIntegerElement(iSeg, 1, nStmtYear);
            }
            iSeg++;

            if (nMaxNoEntries != 0)
            {
                aSeg.SetIntegerElement(iSeg, 1, nMaxNoEntries);
            }
            iSeg++;

            if (sScrollRef != null)
            {
                aSeg.SetStringElement(iSeg, 1, sScrollRef);
            }
            iSeg++;

            return new FinAcctStmtOrder(aSeg);
        }

        #endregion


        #region Constructors

        public FinAcctStmtPdfBuilder(FinContact aContact) :
            base(aContact, FinAcctTypeClass.Giro)
        {
            FinOrderSegmentInfo[] vInfos = new FinOrderSegmentInfo[] {
                // PDF account statement (FinTS 3.0 only)
                new FinOrderSegmentInfo("HKEKP", "HIEKPS", 1, 300, true)
            };
            this.Init(vInfos);
        }

        #endregion
    }
}
