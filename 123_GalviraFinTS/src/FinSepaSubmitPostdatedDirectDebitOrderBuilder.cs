using Galvira.Swift;
using Galvira.Sepa;

namespace Galvira.FinTS
{
    /// <summary>
    /// Base class for order builders of postdated SEPA direct debits.
    /// </summary>
    public abstract class FinSepaSubmitPostdatedDirDebBuilder : FinSepaOrderBuilder
    {
        /// <summary>
        /// First parameter index of four consecutive lead time parameters: base holds the FNAL/RCUR
        /// minimum, base+1 the FNAL/RCUR maximum, base+2 the FRST/OOFF minimum and base+3 the
        /// FRST/OOFF maximum.
        /// </summary>
        private int m_nLeadTimesBaseGD;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="aContact"></param>
        /// <param name="fIsMultipleOrderSegmentType"></param>
        /// <param name="nLeadTimesBaseGD"></param>
        protected FinSepaSubmitPostdatedDirDebBuilder(FinContact aContact, bool fIsMultipleOrderSegmentType, int nLeadTimesBaseGD)
            : base(aContact, SepaMessageType.DirectDebitPext, fIsMultipleOrderSegmentType)
        {
            m_nLeadTimesBaseGD = nLeadTimesBaseGD;
        }

        /// <summary>
        /// Minimum lead time for FNAL direct debits.
        /// </summary>
        public int MinLeadTimeFNAL
        {
            // FNAL and RCUR share one parameter, so both minimums always return the same value.
            get { return GetIntegerParameter(m_nLeadTimesBaseGD); }
        }

        /// <summary>
        /// Minimum lead time for RCUR direct debits.
        /// </summary>
        public int MinLeadTimeRCUR
        {
            get { return GetIntegerParameter(m_nLeadTimesBaseGD); }
        }

        /// <summary>
        /// Maximum lead time for FNAL direct debits.
        /// </summary>
        public int MaxLeadTimeFNAL
        {
            get { return GetIntegerParameter(m_nLeadTimesBaseGD + 1); }
        }

        /// <summary>
        /// Maximum lead time for RCUR direct debits.
        /// </summary>
        public int MaxLeadTimeRCUR
        {
            get { return GetIntegerParameter(m_nLeadTimesBaseGD + 1); }
        }

        /// <summary>
        /// Minimum lead time for FRST direct debits.
        /// </summary>
        public int MinLeadTimeFRST
        {
            // FRST and OOFF share one parameter, so both minimums always return the same value.
            get { return GetIntegerParameter(m_nLeadTimesBaseGD + 2); }
        }

        /// <summary>
        /// Minimum lead time for OOFF direct debits.
        /// </summary>
        public int MinLeadTimeOOFF
        {
            get { return GetIntegerParameter(m_nLeadTimesBaseGD + 2); }
        }

        /// <summary>
        /// Maximum lead time for FRST direct debits.
        /// </summary>
        public int MaxLeadTimeFRST
        {
            get { return GetIntegerParameter(m_nLeadTimesBaseGD + 3); }
        }

        /// <summary>
        /// Maximum lead time for OOFF direct debits.
        /// </summary>
        public int MaxLeadTimeOOFF
        {
            get { return GetIntegerParameter(m_nLeadTimesBaseGD + 3); }
        }
    }

    /// <summary>
    /// Order builder for a postdated SEPA multiple direct debit.
    /// </summary>
    public sealed class FinSepaSubmitPostdatedMultDirDebBuilder : FinSepaSubmitPostdatedDirDebBuilder
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="aContact"></param>
        public FinSepaSubmitPostdatedMultDirDebBuilder(FinContact aContact)
            : base(aContact, fIsMultipleOrderSegmentType: true, nLeadTimesBaseGD: 1)
        {
            // The single segment type is HKDME with HIDMES parameters. With a base of 1, the lead
            // times are read from parameters 1 to 4, and parameters 5 to 7 hold the limits below.
            Init(new FinOrderSegmentInfo[] { 
                new FinOrderSegmentInfo(HBCI.Segm.HKDME, HBCI.VerSegm.HIDMES, 1, 300, true)
            });
        }

        /// <summary>
        /// Maximum number of debits within a single order.
        /// </summary>
        public override int MaxNumberOfTransactions
        {
            // Parameter 5 follows right after the four lead time parameters that start at index 1.
            get { return GetIntegerParameter(5); }
        }

        /// <summary>
        /// Is TotalAmount required for a multiple debit order?
        /// </summary>
        public override bool TotalAmountRequired
        {
            get { return GetBoolParameter(6); }
        }

        /// <summary>
        /// Is single-booking allowed for this order type?
        /// </summary>
        public override bool SingleBookgAllowed
        {
            get { return GetBoolParameter(7); }
        }

        /// <summary>
        /// Sets the local instrument code of the direct debit payment information.
        /// </summary>
        /// <param name="aAcct"></param>
        /// <param name="aPmtInf"></param>
        protected override void OnPreparePaymentInformation(FinAcct aAcct, SepaPaymentInformation aPmtInf)
        {
            // The cast requires a direct debit payment information, which the DirectDebitPext
            // message type guarantees for documents that match.
            SepaDirectDebitPaymentInformation aDDPmtInf = (SepaDirectDebitPaymentInformation)aPmtInf;
            // The scheme is fixed to CORE for every debit, overwriting whatever the document
            // specified.
            aDDPmtInf.LocalInstrumentCode = "CORE";
        }
    }
}
