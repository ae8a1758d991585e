using Galvira.Swift;

namespace Galvira.FinTS
{
    public class FinDekaFondsListBuilder : FinOrderBuilder
    {
        // public members:

        /// <summary>Erlaubt Angabe der max. Anzahl von Bescheiden in DKFAFOrd Segment. 0 = JA. </summary>
        public bool MaxEntriesAllowed { get { return GetBoolParameter(1); } }
        /// <summary>false=Fonds müssen mit verfügbarer Stückzahl > 0 beinhalten. </summary>
        public bool EmptyFondAcctsAllowed { get { return GetBoolParameter(2); } }

        // constructors:

        public FinDekaFondsListBuilder(FinContact aContact)
            : base(aContact, FinAcctTypeClass.FondsPortfolio)
        {
            FinOrderSegmentInfo[] aInfoTableArray
                = new FinOrderSegmentInfo[1] { new FinOrderSegmentInfo("DKFAF", "DIFAFS", 2, FinOrderSegmentInfo.HBCI3) };
            Init(aInfoTableArray);
        }

        // public methods:

        /// <summary>
        /// Erstellt FinOrder DKFAF für eine FondsPortfolio-Order mit Logonacct aus DKF.
        /// </summary>
        public FinDekaFondsList Build(FinAcct aOrderAcct, int nMaxNoEntries, string sScrollRef)
        {
            // Segment elements are numbered from 1; the order account header fills groups 1 and 2,
            // so the builder's own elements begin at group 3.
            FinSegment aSegment = BuildOrderSegment(aOrderAcct);

            // Country code and bank code are skipped without being set, so the max-entries element
            // lands at group 5 and the scroll reference at group 6.
            int nGD = 3;
            // Länderkennzeichen
            nGD++;
            // Bankleitzahl
            nGD++;
            // Zero or a negative count leaves the element empty, which asks the bank for its
            // default number of entries.
            if (nMaxNoEntries > 0)
            {
                aSegment.SetIntegerElement(nGD, 1, nMaxNoEntries);
            }
            nGD++;
            // A null scroll reference starts a new listing; a non-null one continues a listing the
            // bank reported as incomplete.
            if (sScrollRef != null)
            {
                aSegment.SetStringElement(nGD, 1, sScrollRef);
            };
            nGD++;
            return new FinDekaFondsList(aSegment);
        }
    }
}
