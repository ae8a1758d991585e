using Galvira.Swift;
using System;

namespace Galvira.FinTS
{
    /// <summary>
    /// Builds the DKKKU order for credit card transactions, with the card number in element 3 and
    /// optional elements after it.
    /// </summary>
    public class FinCreditCardMvmtsBuilder : FinOrderBuilder
    {
        // public members:

        /// <summary>Anzahl der max. verfuegbaren Tage in der Vergangenheit inkl. Datum.</summary>
        public int CreditCardMvmtDataCutoff { get { return GetIntegerParameter(1); } }
        /// <summary>Erlaubt Angabe der max. Anzahl von Bescheiden in Segment. 0 = JA. </summary>
        public bool MaxEntriesAllowed { get { return GetBoolParameter(2); } }
        /// <summary>Erlaubt Abruf durch Angabe von Anfangsdatum. 0 = JA. </summary>
        public bool SpecificPeriodAllowed { get { return GetBoolParameter(3); } }

        // constructors:

        public FinCreditCardMvmtsBuilder(FinContact aContact)
            : base(aContact, FinAcctTypeClass.CreditCard)
        {
            FinOrderSegmentInfo[] aInfoTableArray = new FinOrderSegmentInfo[1]
            { new FinOrderSegmentInfo("DKKKU", "DIKKUS", 2, FinOrderSegmentInfo.HBCI3) };
            Init(aInfoTableArray);
        }

        // public methods:

        /// <summary>
        /// Erstellt FinOrder DKKKU für CreditCardMvmts-Order mit Logonacct aus DKF.
        /// </summary>
        /// <param name="aOrderAcct">bankseitig kreditkartenfähiges Konto des Inhabers</param>
        /// <param name="aStartDate">
        /// Anfangsdatum der abzurufenden Saldeninformation.
        /// </param>
        /// <param name="aEndDate">
        /// Endedatum der abzurufenden Saldeninformation.
        /// </param>
        public FinCreditCardMvmts Build(FinAcct aOrderAcct, string sCreditCardNumber,
            SwiftDate aStartDate, SwiftDate aEndDate, int nMaxNoEntries, string sScrollRef)
        {
            if (aOrderAcct == null || sCreditCardNumber == null)
            {
                throw new ArgumentNullException();
            }
            // The card number must be digits only and at most 30 characters long.
            if (sCreditCardNumber.Length > 30 || !FinUtil.IsDigits(sCreditCardNumber))
            {
                throw new ArgumentException();
            }
            FinSegment aSegment = BuildOrderSegment(aOrderAcct);
            aSegment.SetStringElement(3, 1, sCreditCardNumber);
            // The sub-account characteristic is sent only when the account has one; otherwise
            // element 4 stays empty.
            if (aOrderAcct.SubAcctCharacteristic != null)
            {
                aSegment.SetStringElement(4, 1, aOrderAcct.SubAcctCharacteristic);
            }
            // A null date leaves its element empty, so either end of the period can be left open.
            if (!aStartDate.IsNull)
            {
                aSegment.SetDateElement(5, 1, aStartDate);
            }
            if (!aEndDate.IsNull)
            {
                aSegment.SetDateElement(6, 1, aEndDate);
            }
            // Zero means no limit is requested, and the bank applies its own default.
            if (nMaxNoEntries > 0)
            {
                aSegment.SetIntegerElement(7, 1, nMaxNoEntries);
            }
            // Pass the scroll reference from an earlier incomplete reply to get the next block of
            // entries.
            if (sScrollRef != null)
            {
                aSegment.SetStringElement(8, 1, sScrollRef);
            }
            return new FinCreditCardMvmts(aSegment);
        }
    }
}
