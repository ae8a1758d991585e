using System.Security;
using Galvira.Sepa;

namespace Galvira.FinTS
{
    /// <summary>
    /// An <c>FinSepaOrderBuilder</c> that prepares single SEPA direct debit orders.
    /// </summary>
    public class FinSepaOutstandingPostdatedSingDirDebBuilder : FinSepaOutstandingPostdatedOrderBuilder
    {
        /// <summary>
        /// Initializes a new instance targeting the specified <c>FinContact</c>.
        /// </summary>
        /// <param name="aContact">
        /// The <c>FinContact</c> that will be used to send orders created with the new <c>FinOrderBuilder</c>.
        /// Cannot be null.
        /// </param>
        public FinSepaOutstandingPostdatedSingDirDebBuilder(FinContact aContact)
            : base(aContact, SepaMessageType.DirectDebit)
        {
            // The segment table is built here and handed to Init, so this builder supports only
            // HKDBS version 1 with HBCI 300.
            FinOrderSegmentInfo[] vOrderSegmentInfos = {
                new FinOrderSegmentInfo("HKDBS", "HIDBSS", 1, 300, true)
            };
            Init(vOrderSegmentInfos);
        }
    }

    /// <summary>
    /// A <c>FinSepaSubmitPostdatedDirDebBuilder</c> that prepares multiple SEPA business direct debit orders.
    /// </summary>
    public sealed class FinSepaSubmitPostdatedBusinessMultDirDebBuilder :
        FinSepaSubmitPostdatedDirDebBuilder
    {
        /// <summary>
        /// Initializes a new instance targeting the specified <c>FinContact</c>.
        /// </summary>
        /// <param name="aContact">
        /// The <c>FinContact</c> that will be used to send orders created with the new <c>FinOrderBuilder</c>.
        /// Cannot be null.
        /// </param>
        public FinSepaSubmitPostdatedBusinessMultDirDebBuilder(FinContact aContact)
            : base(aContact, true, 1)
        {
            // This builder supports only HKBME version 1 with HBCI 300.
            FinOrderSegmentInfo[] vOrderSegmentInfos = {
                new FinOrderSegmentInfo("HKBME", "HIBMES", 1, 300, true) };
            Init(vOrderSegmentInfos);
        }

        public override int MaxNumberOfTransactions
        {
            // Parameter 5 of the business debit parameters holds the maximum number of
            // transactions.
            get { return GetIntegerParameter(5); }
        }

        public override bool TotalAmountRequired
        {
            // Parameter 6 says whether a total amount is required; the order of 5, 6 and 7 has to
            // match the parameter segment.
            get { return GetBoolParameter(6); }
        }

        public override bool SingleBookgAllowed
        {
            get { return GetBoolParameter(7); }
        }

        /// <summary>
        /// Called when the <c>FinSepaOrderBuilder</c> creates a <c>SepaPaymentInformation</c> element.
        /// </summary>
        /// <param name="aAcct">
        /// The account the order will be based on.
        /// </param>
        /// <param name="aPmtInf">
        /// The <c>SepaPaymentInformation</c> element being created.
        /// </param>
        protected override void OnPreparePaymentInformation(FinAcct aAcct, SepaPaymentInformation aPmtInf)
        {
            // Für Business-Lastschriften ("B2B") muss das PmtInf.PmtTpInf.LclInstrm-Element
            // das "B2B"-Tag enthalten.
            SepaDirectDebitPaymentInformation aDirDebPmtInf = (SepaDirectDebitPaymentInformation)aPmtInf;
            // The cast assumes the base class always creates direct debit payment information; any
            // other type throws InvalidCastException.
            aDirDebPmtInf.LocalInstrumentCode = "B2B";
        }
    }
}
