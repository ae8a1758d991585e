/*
 * Builds standing-order variants of SEPA credit transfers on top of the base SEPA builder. The
 * three-argument Build wraps account, document and details into a FinSepaSto and hands it to
 * Build(FinSepaSto). That overload overwrites the execution date and batch booking in the
 * document, and BuildSepaStoSegment then appends schedule and rhythm elements after the base
 * elements. _BuildSepaStoOrder finally picks the order subclass and fills challenge and
 * visualization data. Derived builders supply the segment type and ScheduledDateSupported.
 */
using System;
using Galvira.Swift;
using Galvira.Sepa;


namespace Galvira.FinTS
{
    /// <summary>
    /// Base class for SEPA order builders capable of supporting a standing order (Dauerauftrag) variant of a specific order type.
    /// </summary>
    public abstract class FinSepaStoBuilder : FinSepaOrderBuilder
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="aContact"></param>
        protected FinSepaStoBuilder(FinContact aContact)
            : base(aContact, SepaMessageType.CreditTransferPext)
        {
        }

        /// <summary>
        /// Is the scheduled date data element supported by this order?
        /// </summary>
        protected abstract bool ScheduledDateSupported { get; }

        /// <summary>
        /// Builds a <see cref="FinOrder"/> containing the required SEPA STO data.
        /// </summary>
        /// <param name="aOrderAcct"></param>
        /// <param name="aSepaDoc"></param>
        /// <param name="aDetails"></param>
        /// <returns></returns>
        public FinOrder Build(FinAcct aOrderAcct, SepaDocument aSepaDoc, FinStoDetails aDetails)
        {
            // All three arguments are required; the details are only checked again later when
            // Build(FinSepaSto) is called directly.
            if (aOrderAcct == null || aSepaDoc == null || aDetails == null)
                throw new ArgumentNullException();

            FinSepaSto aSepaSto = new FinSepaSto(aOrderAcct, aSepaDoc);
            aSepaSto.Details = aDetails;

            return Build(aSepaSto);
        }

        /// <summary>
        /// Builds a <see cref="FinOrder"/> containing the required SEPA STO data.
        /// </summary>
        /// <param name="aSepaSto"></param>
        /// <returns></returns>
        public FinOrder Build(FinSepaSto aSepaSto)
        {
            if (aSepaSto == null)
                throw new ArgumentNullException();

            SepaDocument aSepaDoc = aSepaSto.SepaDocument;

            // Casts the message and takes the first payment information without counting, and the
            // casts throw if the document is not a credit transfer.
            SepaCreditTransferPaymentInitiation aPmtInit = (SepaCreditTransferPaymentInitiation)(aSepaDoc.Message);
            SepaCreditTransferPaymentInformation aPmtInf = (SepaCreditTransferPaymentInformation)aPmtInit.PaymentInformations[0];
            // A fixed execution date replaces whatever the document held; the real first execution
            // date is written from the STO details in BuildSepaStoSegment.
            aPmtInf.RequestedExecutionDate = new DateTime(1999, 1, 1);

            // The constructor never sets the multiple flag, so this branch always runs for these
            // builders.
            if (!IsMultipleOrderBuilder)
                aPmtInf.BatchBooking = SepaTriState.Unspecified;

            // Build the order segment from the SEPA STO data:

            FinSegment aSegment = BuildSepaStoSegment(aSepaSto);

            return _BuildSepaStoOrder(aSegment, aSepaSto);
        }

        /// <summary>
        /// Builds a <see cref="FinSegment"/> containing the required SEPA STO data.
        /// </summary>
        /// <param name="aSepaSto"></param>
        /// <returns></returns>
        protected FinSegment BuildSepaStoSegment(FinSepaSto aSepaSto)
        {
            // The base segment fills elements 2 to 4 (account, format, document) because these
            // builders are never multiple, so STO data starts at element 5.
            FinSegment aSegment = BuildSepaSegment(aSepaSto);
            int nElemNo;
            // For these two types, element 5 holds the optional schedule date, element 6 the order
            // ID, and the details group moves to element 7; other types put the details at element
            // 5.
            if (aSegment.Type == HBCI.Segm.HKCDL || aSegment.Type == HBCI.Segm.HKCDN)
            {
                // If the date is unsupported or null, element 5 stays empty but the details still
                // go to element 7.
                if (ScheduledDateSupported && !aSepaSto.ScheduleDate.IsNull)
                    aSegment.SetDateElement(5, 1, aSepaSto.ScheduleDate);
                if (aSepaSto.OrderID != null)
                    aSegment.SetStringElement(6, 1, aSepaSto.OrderID);
                nElemNo = 7;
            }
            else
            {
                nElemNo = 5;
            }

            FinStoDetails aDetails = aSepaSto.Details;
            // Checked here because Build(FinSepaSto) accepts a FinSepaSto without details.
            if (aDetails == null)
                throw new ArgumentException();

            aSegment.SetDateElement(nElemNo, 1, aDetails.ExecuteFirstTimeOn);
            // The time unit's underlying value is written as a one-character string.
            aSegment.SetStringElement(nElemNo, 2, ((char)aDetails.TimeUnit).ToString());
            aSegment.SetIntegerElement(nElemNo, 3, aDetails.PeriodLen);
            aSegment.SetIntegerElement(nElemNo, 4, aDetails.ExecDay);
            // The last execution date is optional; when null, sub-element 5 is left out.
            if (!aDetails.LastScheduledDate.IsNull)
                aSegment.SetDateElement(nElemNo, 5, aDetails.LastScheduledDate);

            return aSegment;
        }

        private FinOrder _BuildSepaStoOrder(FinSegment aSegment, FinSepaSto aSepaSto)
        {
            string sIBAN = aSepaSto.PayeePayerIBAN;

            FinOrder aSepaOrder;
            // Setup and modification segments get their own order subclasses; other types,
            // including HKCDL, get a plain FinOrder.
            switch (aSegment.Type)
            {
                case HBCI.Segm.HKCDE:
                    aSepaOrder = new FinSepaSetupSto(aSegment);
                    break;
                case HBCI.Segm.HKCDN:
                    aSepaOrder = new FinSepaModifySto(aSegment);
                    break;
                default:
                    aSepaOrder = new FinOrder(aSegment, "FinOrder");
                    break;
            }

            aSepaOrder.OrderAcct = aSepaSto.OrderingCustAcct;
            aSepaOrder.OrderAmount = aSepaSto.Amount;
            // Same rule as single base orders: fewer than two digits in the IBAN gives class 23,
            // otherwise 22.
            aSepaOrder.OrderChallengeClass =
                (FinUtil.DigitCount(sIBAN) < 2)
                ? 23
                : 22;
            aSepaOrder.OrderChallengeParameter = sIBAN;

            // Types not listed leave the visualization class and parameters unset and do not
            // throw.
            switch (aSegment.Type)
            {
                case HBCI.Segm.HKCDE:
                    aSepaOrder.OrderVisualizationClass = 35;
                    aSepaOrder.AddOrderVisualizationParameter(new FinDataElement(aSepaSto.Amount.Value));
                    aSepaOrder.AddOrderVisualizationParameter(new FinDataElement(sIBAN));
                    break;
                case HBCI.Segm.HKCDL:
                    aSepaOrder.OrderVisualizationClass = 40;
                    // The null entries keep empty positions in the parameter list so each value
                    // stays at its slot.
                    aSepaOrder.AddOrderVisualizationParameter(null);
                    aSepaOrder.AddOrderVisualizationParameter(new FinDataElement(aSepaSto.OrderID));
                    aSepaOrder.AddOrderVisualizationParameter(new FinDataElement(aSepaSto.Amount.Value));
                    aSepaOrder.AddOrderVisualizationParameter(new FinDataElement(aSepaSto.OrderingCustAcct.IBAN));
                    aSepaOrder.AddOrderVisualizationParameter(null);
                    aSepaOrder.AddOrderVisualizationParameter(new FinDataElement(sIBAN));
                    break;
                case HBCI.Segm.HKCDN:
                    aSepaOrder.OrderVisualizationClass = 43;
                    aSepaOrder.AddOrderVisualizationParameter(null);
                    aSepaOrder.AddOrderVisualizationParameter(new FinDataElement(aSepaSto.Amount.Value));
                    aSepaOrder.AddOrderVisualizationParameter(null);
                    aSepaOrder.AddOrderVisualizationParameter(new FinDataElement(sIBAN));
                    break;
            }
            return aSepaOrder;
        }
    }
}
