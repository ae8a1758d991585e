// Stand-in for the DTA file base of the Galvira FinTS library's core (not served by any registry): record counts
// and control sums of a DTAUS/DTAZV file, as FinDtaBuilder of 123_GalviraFinTS uses them.
// Compiled into the library beside that part (see its part.props).
#if GALVIRA_FINTS
using System;

namespace Galvira.FinTS
{
    /// <summary>The record counts and control sums a DTA file ends with.</summary>
    public class FinDtaBase
    {
        protected FinDtaBase(int nHandbookVersion) { HandbookVersion = nHandbookVersion; }

        public int HandbookVersion { get; }
        /// <summary>Name of the initiator written into the header record; the ordering account holder when not set.</summary>
        public string InitiatorName { get; set; }
        public int TotalCount { get; private set; }
        public long AcctNoSum { get; private set; }
        public long BankCodeSum { get; private set; }
        public decimal TotalValue { get; private set; }

        protected void ResetCount()
        {
            TotalCount = 0; AcctNoSum = 0; BankCodeSum = 0; TotalValue = 0m;
        }

        protected void AddCount(decimal nAmount, long nAcctNo, long nBankCode)
        {
            TotalCount++;
            AcctNoSum += nAcctNo;
            BankCodeSum += nBankCode;
            TotalValue += nAmount;
        }

        public enum DtausType { CustomerCredit, CustomerDebit, BankCredit, BankDebit }
        public enum DateFormat { DDMMYY, DDMMYYYY, YYMMDD }
    }
}
#endif
