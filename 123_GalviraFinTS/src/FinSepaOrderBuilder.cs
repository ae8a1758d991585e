/*
 * Turns a SEPA payment initiation document into a FinTS order for either credit transfers or
 * direct debits. Build checks the document's shape, lets derived builders adjust the payment
 * information through OnPreparePaymentInformation, and wraps account and document into a
 * FinSepaRemitt. BuildSepaSegment writes that remittance into the order segment, and
 * _BuildSepaOrder wraps the segment into an order with challenge and visualization data. The
 * multiple-order flag, fixed at construction, changes element numbering, transaction limits,
 * batch-booking handling and the challenge class, so it must match the segment type the derived
 * builder registers.
 */
using System;
using System.Linq;
using Galvira.Swift;
using Galvira.Sepa;

namespace Galvira.FinTS
{
    /// <summary>
    /// Base class for SEPA based order builders.
    /// </summary>
    public abstract class FinSepaOrderBuilder : FinOrderBuilder
    {
        /// <summary>
        /// Only ever holds one of the two message types accepted by the constructor.
        /// </summary>
        private SepaMessageType m_nMessageType;
        /// <summary>
        /// When false, exactly one TxInf is accepted and no amount or booking element is written.
        /// </summary>
        private bool m_fIsMultOrderBuilder;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="aContact"></param>
        /// <param name="nMessageType"></param>
        /// <param name="fIsMultOrderBuilder"></param>
        protected FinSepaOrderBuilder(FinContact aContact, SepaMessageType nMessageType, bool fIsMultOrderBuilder = false)
            : base(aContact, FinAcctTypeClass.Giro)
        {
            // Only these two message types are accepted; anything else throws ArgumentException
            // with no message before either field is set.
            switch (nMessageType)
            {
                case SepaMessageType.CreditTransferPext:
                case SepaMessageType.DirectDebitPext:
                    m_nMessageType = nMessageType;
                    m_fIsMultOrderBuilder = fIsMultOrderBuilder;
                    break;
                default:
                    throw new ArgumentException();
            }
        }

        /// <summary>
        /// The SEPA message type.
        /// </summary>
        public SepaMessageType MessageType
        {
            get { return m_nMessageType; }
        }

        /// <summary>
        /// Has this builder a multiple-order segment type?
        /// </summary>
        protected bool IsMultipleOrderBuilder
        {
            get { return m_fIsMultOrderBuilder; }
        }

        /// <summary>
        /// Maximum number of single debits within a single debit.
        /// </summary>
        public virtual int MaxNumberOfTransactions
        {
            // Returns 1 here, so a builder that is flagged as multiple but does not override this
            // still rejects more than one TxInf in Build.
            get { return 1; }
        }

        /// <summary>
        /// Is TotalAmount required for a multiple debit order?
        /// </summary>
        public virtual bool TotalAmountRequired
        {
            get { return false; }
        }

        /// <summary>
        /// Is single-booking allowed for this order type?
        /// </summary>
        public virtual bool SingleBookgAllowed
        {
            get { return false; }
        }

        /// <summary>
        /// The SEPA format strings supported by this order builder.
        /// </summary>
        public virtual string[] SupportedSepaFormats
        {
            get
            {
                FinSepaAcctInfoBuilder aBuilder = Contact.SepaAcctInfoBuilder;
                // Null when the contact has no SEPA account info builder; otherwise the contact's
                // formats are narrowed to those of this builder's message type.
                return (aBuilder == null) ? null : FinSepaAcctInfoBuilder.FilterSepaFormats(aBuilder.SupportedSepaFormats, m_nMessageType);
            }
        }

        /// <summary>
        /// The PAIN formats supported by this order builder.
        /// </summary>
        public virtual string[] SupportedPainFormats
        {
            get { return FinSepaAcctInfoBuilder.GetPainFormats(SupportedSepaFormats); }
        }

        /// <summary>
        /// The SEPA purpose codes supported by this order builder.
        /// </summary>
        /// <returns>An array of SEPA purpose code strings.</returns>
        public virtual string[] SupportedPurposeCodes
        {
            // An empty array rather than null, so callers can enumerate it without a null check.
            get { return new string[0]; }
        }

        /// <summary>
        /// Searches the SupportedSepaFormats for a given SEPA format in an PAIN format encoding-neutral manner.
        /// </summary>
        /// <param name="sSepaFormat"></param>
        /// <returns></returns>
        public string FindSepaFormat(string sSepaFormat)
        {
            // The match comes from the supported list, so BuildSepaSegment writes the bank's own
            // spelling of the format.
            return FinSepaAcctInfoBuilder.FindSepaFormat(SupportedSepaFormats, sSepaFormat);
        }

        /// <summary>
        /// Builds a <see cref="FinOrder"/> from the given order account and SEPA document.
        /// </summary>
        /// <param name="aAcct"></param>
        /// <param name="aSepaDoc"></param>
        /// <returns></returns>
        public FinOrder Build(FinAcct aAcct, SepaDocument aSepaDoc)
        {
            if (aAcct == null || aSepaDoc == null)
                throw new ArgumentNullException();

            // An empty string counts as missing as well as null; both IBAN and BIC are required.
            if (aAcct.IBAN == null || aAcct.IBAN == "" || aAcct.BIC == null || aAcct.BIC == "")
                throw new ArgumentException("IBAN or BIC missing in order account!");

            // A message of another type makes the cast throw InvalidCastException, while a null
            // message passes the cast and is caught by the check below.
            SepaPaymentInitiation aPmtInit = (SepaPaymentInitiation)aSepaDoc.Message;
            if (aPmtInit == null)
                throw new ArgumentException("Empty SEPA document!");

            SepaPaymentInformations aPmtInfs = aPmtInit.PaymentInformations;
            // Zero or several PmtInf blocks are both rejected; only index 0 is used afterwards.
            if (aPmtInfs.Count != 1)
                throw new ArgumentException("SEPA document must contain a single PmtInf only!");

            SepaPaymentInformation aPmtInf = aPmtInfs[0];
            SepaTransactionInformations aTxInfs = aPmtInf.TransactionInformations;
            if (aTxInfs.Count == 0)
                throw new ArgumentException("SEPA document doesn't contain any TxInf!");
            else if (!m_fIsMultOrderBuilder && aTxInfs.Count != 1)
                throw new ArgumentException("SEPA document must contain a single TxInf only!");

            // These checks run for single builders too, although their count is already fixed at
            // one above.
            int nTxInfCount = aTxInfs.Count;
            int nMaxTxInfCount = MaxNumberOfTransactions;
            // A maximum of zero or less means no limit; for example, a maximum of 5 rejects 6
            // TxInf but accepts 5.
            if (nMaxTxInfCount > 0 && nTxInfCount > nMaxTxInfCount)
                throw new ArgumentException("SEPA document contains too many TxInf!");

            // Clears batch booking on the caller's document itself, before the hook and the
            // FinSepaRemitt see it, so single orders never carry a booking preference.
            if (!m_fIsMultOrderBuilder)
                aPmtInf.BatchBooking = SepaTriState.Unspecified;

            // Allow derived classes to further prepare the payment information as needed:
            OnPreparePaymentInformation(aAcct, aPmtInf);

            // Build the order segment from the SEPA remittance data:

            FinSepaRemitt aSepaRemitt = new FinSepaRemitt(aAcct, aSepaDoc);

            // Runs after the hook so the segment reflects any changes the derived class made to
            // the payment information.
            FinSegment aSegment = BuildSepaSegment(aSepaRemitt);

            return _BuildSepaOrder(aSegment, aSepaRemitt);
        }

        /// <summary>
        /// Allows derived classes to override or extend processing of the SepaPaymentInformation element.
        /// </summary>
        /// <param name="aPmtInf"></param>
        protected virtual void OnPreparePaymentInformation(FinAcct aAcct, SepaPaymentInformation aPmtInf)
        {
        }

        /// <summary>
        /// Builds the SEPA order segment and sets its data elements.
        /// </summary>
        /// <param name="aSepaRemitt"></param>
        /// <returns></returns>
        protected FinSegment BuildSepaSegment(FinSepaRemitt aSepaRemitt)
        {
            // The concrete segment type comes from the base class, which _BuildSepaOrder later
            // switches on.
            FinSegment aSegment = BuildOrderSegment();
            // Element numbers follow one another: single builders write account 2, format 3,
            // document 4; multiple builders write account 2, amount 3, booking flag 4, format 5,
            // document 6.
            int nElemNo = 2;

            // Whether a domestic account may stand in for IBAN and BIC is decided by the base
            // class's SepaDomesticAcctAllowed.
            aSegment.SetIntlAccount(nElemNo++, 1, aSepaRemitt.OrderingCustAcct, SepaDomesticAcctAllowed);

            if (m_fIsMultOrderBuilder)
            {
                aSegment.SetAmount(nElemNo++, 1, aSepaRemitt.Amount);

                // With single booking allowed, the flag is written only when the document states a
                // preference; an unspecified preference leaves element 4 empty.
                if (SingleBookgAllowed)
                {
                    SepaTriState nBatchBooking = aSepaRemitt.BatchBooking;
                    if (nBatchBooking != SepaTriState.Unspecified)
                    {
                        bool fBookgPerItem = (nBatchBooking == SepaTriState.False); // NOTE: HBCI batchBooking (true) = SEPA batchBooking (false) and vice versa
                        aSegment.SetBoolElement(nElemNo, 1, fBookgPerItem);
                    }
                }
                else
                {
                    // Without single-booking support the flag is always written as false.
                    aSegment.SetBoolElement(nElemNo, 1, false);
                }

                // Incremented outside the branches so the booking slot is used even when it stays
                // empty, keeping the format at element 5.
                nElemNo++;
            }

            aSegment.SetStringElement(nElemNo++, 1, FindSepaFormat(aSepaRemitt.SepaFormat));
            // The serialized SEPA document goes into a binary element after the format.
            aSegment.SetBinaryElement(nElemNo++, 1, aSepaRemitt.SepaBuffer);

            return aSegment;
        }

        private FinOrder _BuildSepaOrder(FinSegment aSegment, FinSepaRemitt aSepaRemitt)
        {
            FinAcct aOrderAcct = aSepaRemitt.OrderingCustAcct;
            int nCount = aSepaRemitt.Count;
            SwiftAmt aAmount = aSepaRemitt.Amount;
            decimal fValue = aAmount.Value;
            SwiftDate aScheduleDate = aSepaRemitt.ScheduleDate;
            string sIBAN = aSepaRemitt.PayeePayerIBAN;
            string sBIC = aSepaRemitt.PayeePayerBIC;

            FinOrder aSepaOrder;
            // Only the listed segment types produce the postdated order subclass; every other type
            // gets a plain FinOrder.
            switch (aSegment.Type)
            {
                case HBCI.Segm.HKBME:
                case HBCI.Segm.HKCME:
                case HBCI.Segm.HKDME:
                case HBCI.Segm.HKBSE:
                case HBCI.Segm.HKCSE:
                case HBCI.Segm.HKDSC:
                case HBCI.Segm.HKDMC:
                case HBCI.Segm.HKDSE:
                    aSepaOrder = new FinSepaSubmitPostdatedOrder(aSegment);
                    break;
                default:
                    aSepaOrder = new FinOrder(aSegment, "FinOrder");
                    break;
            }

            aSepaOrder.OrderAcct = aOrderAcct;
            aSepaOrder.OrderAmount = aAmount;
            if (m_fIsMultOrderBuilder)
            {
                // For multiple orders the challenge uses class 61 with the TxInf count as text,
                // for example "3" for three transactions.
                aSepaOrder.OrderChallengeClass = 61;
                aSepaOrder.OrderChallengeParameter = nCount.ToString();
            }
            else
            {
                // A payee or payer IBAN with fewer than two digits gives class 23, any other gives
                // 22; the IBAN is the challenge parameter either way.
                aSepaOrder.OrderChallengeClass = (FinUtil.DigitCount(sIBAN) < 2)
                    ? 23
                    : 22;
                aSepaOrder.OrderChallengeParameter = sIBAN;
            }

            // Parameters are positional, so their order and the null entries that keep empty slots
            // must be kept. A segment type not listed here throws InvalidOperationException, so a
            // new segment type must be added here before Build can succeed.
            switch (aSegment.Type)
            {
                case HBCI.Segm.HKCCS:
                    aSepaOrder.OrderVisualizationClass = 9;
                    aSepaOrder.AddOrderVisualizationParameter(new FinDataElement(fValue));
                    aSepaOrder.AddOrderVisualizationParameter(new FinDataElement(sIBAN));
                    // A missing BIC still takes its slot as null so the ordering account IBAN
                    // stays fourth.
                    aSepaOrder.AddOrderVisualizationParameter((string.IsNullOrEmpty(sBIC))
                        ? null
                        : new FinDataElement(sBIC));
                    aSepaOrder.AddOrderVisualizationParameter(new FinDataElement(aOrderAcct.IBAN));
                    break;
                case HBCI.Segm.HKCCM:
                    aSepaOrder.OrderVisualizationClass = 13;
                    aSepaOrder.AddOrderVisualizationParameter(new FinDataElement(nCount));
                    aSepaOrder.AddOrderVisualizationParameter(new FinDataElement(fValue));
                    aSepaOrder.AddOrderVisualizationParameter(new FinDataElement(aOrderAcct.IBAN));
                    break;

                case HBCI.Segm.HKCSE:
                    aSepaOrder.OrderVisualizationClass = 23;
                    aSepaOrder.AddOrderVisualizationParameter(new FinDataElement(fValue));
                    aSepaOrder.AddOrderVisualizationParameter(new FinDataElement(sIBAN));
                    aSepaOrder.AddOrderVisualizationParameter(new FinDataElement(aScheduleDate));
                    break;
                case HBCI.Segm.HKCME:   // Sammelüberweisung mit Einzelbetrag
                    aSepaOrder.OrderVisualizationClass = 26;
                    aSepaOrder.AddOrderVisualizationParameter(new FinDataElement(nCount));
                    aSepaOrder.AddOrderVisualizationParameter(new FinDataElement(fValue));
                    aSepaOrder.AddOrderVisualizationParameter(new FinDataElement(aOrderAcct.IBAN));
                    // Empty slot between the ordering account IBAN and the schedule date.
                    aSepaOrder.AddOrderVisualizationParameter(null);
                    aSepaOrder.AddOrderVisualizationParameter(new FinDataElement(aScheduleDate));
                    break;

                // These three types share class 29 and the same value, IBAN and date parameters.
                case HBCI.Segm.HKDSE:
                case HBCI.Segm.HKBSE:
                case HBCI.Segm.HKDSC:
                    aSepaOrder.OrderVisualizationClass = 29;
                    aSepaOrder.AddOrderVisualizationParameter(new FinDataElement(fValue));
                    aSepaOrder.AddOrderVisualizationParameter(new FinDataElement(sIBAN));
                    aSepaOrder.AddOrderVisualizationParameter(new FinDataElement(aScheduleDate));
                    break;
                case HBCI.Segm.HKDME:
                case HBCI.Segm.HKBME:
                case HBCI.Segm.HKDMC:
                    aSepaOrder.OrderVisualizationClass = 32;
                    aSepaOrder.AddOrderVisualizationParameter(new FinDataElement(nCount));
                    aSepaOrder.AddOrderVisualizationParameter(new FinDataElement(fValue));
                    aSepaOrder.AddOrderVisualizationParameter(new FinDataElement(aOrderAcct.IBAN));
                    // Empty slot before the schedule date, matching the layout used for class 26.
                    aSepaOrder.AddOrderVisualizationParameter(null);
                    aSepaOrder.AddOrderVisualizationParameter(new FinDataElement(aScheduleDate));
                    break;

                case HBCI.Segm.HKCUM:
                    aSepaOrder.OrderVisualizationClass = 5;
                    aSepaOrder.AddOrderVisualizationParameter(new FinDataElement(fValue));
                    aSepaOrder.AddOrderVisualizationParameter(new FinDataElement(sIBAN));
                    break;

                default:
                    throw new InvalidOperationException();
            }
            return aSepaOrder;
        }

    }
}
