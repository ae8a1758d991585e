/*
 * Produces DTAUS and DTAZV payment files as fixed-width text in a StringBuilder and converts them
 * to ASCII bytes. A DTAUS file is one A header, one C record per remittance and one E trailer, all
 * blocked in 128-character units. A DTAZV file is one 256-character Q header, one 768-character T
 * record per foreign remittance and a 256-character Z trailer. The headers reset the base-class
 * counters and each payment record adds to them, so the trailers, which print those totals, must
 * come after all payment records. Every field passes through the low-level helpers, which pad or
 * cut each field to its width.
 */
using System;
using System.IO;
using System.Text;

using Galvira.Swift;

namespace Galvira.FinTS
{
    /// <summary>
    /// The task of this class is to create DTAUS and DTAZV files.
    /// It can be used in multiple steps. First, append records
    /// according to the DTA spec; then retrieve the final
    /// byte array.
    /// </summary>
    public class FinDtaBuilder : FinDtaBase
    {
        /// <summary>
        /// Substituted when no name is available, so that the name field is never left blank.
        /// </summary>
        private const string UNKNOWN = "UNBEKANNT";

        private StringBuilder m_sbDta;
        /// <summary>
        /// Passed to FinConvert.ToDta for every alphanumeric field. The DTAUS generators set it to
        /// true and the DTAZV generator sets it to false.
        /// </summary>
        bool m_fWithUmlaut;


        #region Constructors

        public FinDtaBuilder(int nCapacity, int nHandbookVersion, bool fWithUmlaut) :
            base(nHandbookVersion)
        {
            // A capacity of zero is allowed; it only presizes the buffer, which still grows as
            // records are appended.
            if (nCapacity < 0)
            {
                throw new ArgumentOutOfRangeException();
            }
            m_sbDta = new StringBuilder(nCapacity);
            m_fWithUmlaut = fWithUmlaut;
        }

        #endregion


        #region Append Records, DTAUS

        /// <summary>
        /// Nimmt einen A-Satz in die DTA-Datei auf
        /// </summary>
        public void AppendRecordA(FinAcct aOrderingCustAcct, DtausType nDtausType, DateTime tBuildDate, string sReferenceNo, DateTime tScheduleDate)
        {
            if (aOrderingCustAcct == null)
            {
                throw new ArgumentNullException();
            }
            if (sReferenceNo != null && (sReferenceNo.Length > 10))
            {
                throw new ArgumentException("ReferenceNo");
            }

            // Name fallback: InitiatorName from the base class first, then the account holder
            // name, then UNKNOWN. Null and the empty string are treated alike at each step.
            string sInitiatorName = this.InitiatorName;
            if (sInitiatorName == null || sInitiatorName == "")
            {
                sInitiatorName = aOrderingCustAcct.HolderName;
            }
            if (sInitiatorName == null || sInitiatorName == "")
            {
                sInitiatorName = UNKNOWN;
            }

            string sDtausType = null;
            switch (nDtausType)
            {
                case DtausType.CustomerCredit:  sDtausType = "GK"; break;
                case DtausType.CustomerDebit:   sDtausType = "LK"; break;
                case DtausType.BankCredit:      sDtausType = "GB"; break;
                case DtausType.BankDebit:       sDtausType = "LB"; break;
                default: throw new ArgumentException("DtausType");
            }

            // The A record is 128 characters: 5+2+8+8+27+6+4+10+10+15+8+24+1. Its execution date
            // sits at offset 95, where FinMultOrderBuilder.Build reads it back.
            _AppendAlpha("0128A");
            _AppendAlpha(sDtausType);
            _AppendNum(aOrderingCustAcct.BankCode, 8);
            _AppendNum((string)null, 8);
            _AppendAlpha(sInitiatorName, 27);
            _AppendDate(tBuildDate, DateFormat.DDMMYY);
            _AppendAlpha((string)null, 4);
            _AppendNum(aOrderingCustAcct.AcctNo, 10);
            _AppendNum(sReferenceNo, 10);
            _AppendAlpha((string)null, 15);
            // An execution date is written only when it is later than the build date. A same-day
            // or earlier date becomes 8 blanks, and either branch keeps the record at 128
            // characters.
            if (tScheduleDate > tBuildDate)
            {
                _AppendDate(tScheduleDate, DateFormat.DDMMYYYY);
            }
            else
            {
                _AppendAlpha((string)null, 8);
            }
            _AppendAlpha((string)null, 24);
            _AppendChar('1');

            // Clears the base-class totals, so the following C records and the E record count only
            // this file.
            this.ResetCount();
        }

        /// <summary>
        /// Nimmt einen C-Satz in die DTA-Datei auf
        /// </summary>
        public void AppendRecordC(FinRemitt aRemitt, string sCustNumber)
        {
            if (aRemitt == null)
            {
                throw new ArgumentNullException();
            }
            if (sCustNumber != null && (sCustNumber.Length > 13))
            {
                throw new ArgumentException("CustNumber");
            }

            // Parsed only to feed the checksums; a non-numeric account number or bank code makes
            // long.Parse throw before anything is appended.
            long nBeneficOrDebtAcctNo = long.Parse(aRemitt.PayeePayerAcct.AcctNo);
            long nBeneficOrDebtBankCode = long.Parse(aRemitt.PayeePayerAcct.BankCode);

            decimal nAmountDec = aRemitt.Amount.Value;
            // Amount in cents, e.g. 12.34 becomes 1234; the cast to long later truncates any
            // fraction below one cent.
            decimal nAmount = nAmountDec * 100;

            string sOrderingCustHolderName = aRemitt.OrderingCustAcct.HolderName;
            if (sOrderingCustHolderName == null || sOrderingCustHolderName == "")
            {
                sOrderingCustHolderName = UNKNOWN;
            }

            // compute number of records for this record
            string[] aPaymtPurpose = aRemitt.PaymtPurpose;
            int nLine = 0;
            int nLines = (aPaymtPurpose == null) ? 0 : aPaymtPurpose.Length;
            // Extension parts of 29 characters each: one for a second payee name, plus one for
            // each purpose line after the first, because the first line goes into the base part.
            // For example, a second name and 3 purpose lines give 1 + 2 = 3 extensions.
            int nExtraRecords = 0;
            if (aRemitt.PayeePayerName2 != null && aRemitt.PayeePayerName2 != "")
            {
                nExtraRecords += 1;
            }
            if (nLines > 1)
            {
                nExtraRecords += (nLines - 1);
            }

            // The record length counts the 187-character base part plus the extensions, without
            // the block padding. The example with 3 extensions gives 187 + 87 = 274.
            _AppendNum(187 + 29 * nExtraRecords, 4);
            _AppendChar('C');
            _AppendNum(aRemitt.OrderingCustAcct.BankCode, 8);
            _AppendNum(aRemitt.PayeePayerAcct.BankCode, 8);
            _AppendNum(aRemitt.PayeePayerAcct.AcctNo, 10);
            // A supplied customer number fills all 13 digits. Otherwise the 11-digit
            // DtausCustNumber is framed by a '0' on each side to give the same width.
            if (sCustNumber != null)
            {
                _AppendNum(sCustNumber, 13);
            }
            else
            {
                _AppendChar('0');
                _AppendNum(aRemitt.DtausCustNumber, 11);
                _AppendChar('0');
            }
            _AppendNum(aRemitt.TextKey, 2);
            _AppendNum(aRemitt.TextKeyExt, 3);
            _AppendAlpha((string)null, 1);
            _AppendNum((string)null, 11);
            _AppendNum(aRemitt.OrderingCustAcct.BankCode, 8);
            _AppendNum(aRemitt.OrderingCustAcct.AcctNo, 10);
            // The cents value is cut to whole cents by the cast. A negative amount makes
            // _AppendNum throw.
            _AppendNum((long)nAmount, 11);
            _AppendAlpha((string)null, 3);
            _AppendAlpha(aRemitt.PayeePayerName1, 27);
            _AppendAlpha((string)null, 8);
            _AppendAlpha(sOrderingCustHolderName, 27);
            if (nLine < nLines)
            {
                _AppendAlpha(aPaymtPurpose[nLine++], 27);
            }
            else
            {
                _AppendAlpha((string)null, 27);
            }
            _AppendChar('1');
            _AppendAlpha((string)null, 2);
            // The base part ends at character 187, which lies 59 characters into the second
            // 128-block, so the first 69 characters of extensions fit after it.
            _AppendNum(nExtraRecords, 2);
            if (aRemitt.PayeePayerName2 != null && aRemitt.PayeePayerName2 != "")
            {
                _AppendAlpha("01");
                _AppendAlpha(aRemitt.PayeePayerName2, 27);
            }
            while (nLine < nLines)
            {
                // Remaining room in the current 128-block. When fewer than 29 characters are left,
                // the rest of the block is filled with blanks so that no extension part straddles
                // two blocks. Starting from 187, two extensions reach 245; the next one finds 11
                // left, so 11 blanks are written first.
                int nWidth = 128 - (m_sbDta.Length & 127);
                if (nWidth < 29)
                {
                    _AppendAlpha((string)null, nWidth);
                }
                _AppendAlpha("02");
                _AppendAlpha(aPaymtPurpose[nLine++], 27);
            }
            // Records are blocked into blocks of 128,
            // padded with spaces
            _AppendAlpha((string)null, 128 - (m_sbDta.Length & 127));
            // Adds this payment's amount, payee account number and payee bank code to the
            // base-class counters, whose totals the E record prints.
            this.AddCount(nAmountDec, nBeneficOrDebtAcctNo, nBeneficOrDebtBankCode);
        }

        /// <summary>
        /// Nimmt einen E-Satz in die DTA-Datei auf
        /// </summary>
        public void AppendRecordE()
        {
            // The E record is 128 characters. It holds the record count at offset 10, the account
            // number sum at 30, the bank code sum at 47 and the total in cents at 64.
            // FinMultOrderBuilder.Build reads these fields back from the last 128 bytes.
            _AppendAlpha("0128E");
            _AppendAlpha((string)null, 5);
            _AppendNum(this.TotalCount, 7);
            _AppendNum((string)null, 13);
            _AppendNum(this.AcctNoSum, 17);
            _AppendNum(this.BankCodeSum, 17);
            // The total is stored in units and printed in cents, so 12.34 becomes 1234 in the
            // 13-digit field.
            _AppendNum((long)(this.TotalValue * 100), 13);
            _AppendAlpha((string)null, 51);
        }

        /// <summary>
        /// Builds a single-payment DTAUS file with handbook version 2002 and umlaut conversion
        /// enabled. A null scheduled date is replaced by the build date, which the A record then
        /// writes as blanks because it is not later than today.
        /// </summary>
        public static FinDtaBuilder GenerateDTAUS(FinRemitt aRemitt, DtausType nDtausType)
        {
            if (aRemitt == null)
            {
                throw new ArgumentNullException();
            }

            FinDtaBuilder aDtaBuilder = new FinDtaBuilder(768, 2002, true);
            DateTime tBuildDate = DateTime.Today;
            aDtaBuilder.AppendRecordA(aRemitt.OrderingCustAcct, nDtausType, tBuildDate,
                aRemitt.DtausReferenceNumber,
                aRemitt.ScheduledDate.IsNull ? tBuildDate : aRemitt.ScheduledDate.ToDateTime());
            aDtaBuilder.AppendRecordC(aRemitt, null);
            aDtaBuilder.AppendRecordE();
            return aDtaBuilder;
        }

        /// <summary>
        /// Erzeugt eine DTAUS-Datei
        /// </summary>
        /// <param name="vRemitts">Vektor von Debit/Credit-Transaktionen</param>
        public static FinDtaBuilder GenerateDTAUS(FinRemitt[] vRemitts, DtausType nDtausType, DateTime tScheduleDate)
        {
            if (vRemitts == null)
            {
                throw new ArgumentNullException();
            }
            if (vRemitts.Length == 0)
            {
                throw new ArgumentException();
            }

            // The A header takes the ordering account and reference number from the first
            // remittance only. Null entries in the array are not checked here; AppendRecordC
            // throws ArgumentNullException for them.
            FinDtaBuilder aDtaBuilder = new FinDtaBuilder(768, 2002, true);
            DateTime tBuildDate = DateTime.Today;
            FinRemitt aRemitt = vRemitts[0];
            aDtaBuilder.AppendRecordA(aRemitt.OrderingCustAcct, nDtausType, tBuildDate,
                aRemitt.DtausReferenceNumber, tScheduleDate);
            for (int i = 0; i != vRemitts.Length; i++)
            {
                aDtaBuilder.AppendRecordC(vRemitts[i], null);
            }
            aDtaBuilder.AppendRecordE();
            return aDtaBuilder;
        }

        /// <summary>
        /// Erzeugt eine DTAUS-Datei
        /// </summary>
        /// <param name="vRemitts">Vektor von Debit/Credit-Transaktionen</param>
        public static void WriteDTAUS(string sFileName, FinRemitt[] vRemitts, DtausType nDtausType, DateTime tScheduleDate)
        {
            // File.Create creates the file or truncates an existing one before the bytes are
            // written.
            if (sFileName == null)
            {
                throw new ArgumentNullException();
            }
            if (sFileName == "")
            {
                throw new ArgumentException();
            }

            FinDtaBuilder aDtaBuilder = GenerateDTAUS(vRemitts, nDtausType, tScheduleDate);
            byte[] aBytes = aDtaBuilder.ToBytes();

            // --- In die Datei schreiben
            using (FileStream aFileWrite = File.Create(sFileName))
            {
                aFileWrite.Write(aBytes, 0, aBytes.Length);
                aFileWrite.Close();
            }
        }

        #endregion


        #region Append Records, DTAZV

        public static FinDtaBuilder GenerateDTAZV(FinIntRemitt aRemitt, int nHandbookVersion)
        {
            return GenerateDTAZV(aRemitt, DateTime.Today, nHandbookVersion);
        }

        public static FinDtaBuilder GenerateDTAZV(FinIntRemitt aRemitt, DateTime tScheduleDate, int nHandbookVersion)
        {
            if (aRemitt == null)
            {
                throw new ArgumentNullException();
            }

            FinIntRemitt[] vRemitts = new FinIntRemitt[1];
            vRemitts[0] = aRemitt;
            return GenerateDTAZV(vRemitts, tScheduleDate, nHandbookVersion);
        }

        public static FinDtaBuilder GenerateDTAZV(FinIntRemitt[] vRemitts, DateTime tScheduleDate, int nHandbookVersion)
        {
            if (vRemitts == null)
            {
                throw new ArgumentNullException();
            }

            int nRemitts = vRemitts.Length;
            if (nRemitts == 0)
            {
                throw new ArgumentException();
            }

            // Each T record is 768 characters, and the Q and Z records are 256 each, so this
            // capacity fits the whole file without reallocation.
            FinDtaBuilder aDtaBuilder = new FinDtaBuilder(768 * nRemitts + 256 + 256, nHandbookVersion, false);
            DateTime tBuildDate = DateTime.Today;

            for (int i = 0; i != nRemitts; i++)
            {
                // transaction
                FinIntRemitt aRemitt = vRemitts[i];
                if (aRemitt == null)
                {
                    throw new ArgumentException();
                }

                // header taken from the first order's orderer
                if (i == 0)
                {
                    aDtaBuilder.AppendRecordQ(aRemitt.OrderingCustAcct, aRemitt.OrderingCustName, tBuildDate, 1, tBuildDate);
                }

                aDtaBuilder.AppendRecordT(aRemitt, tScheduleDate);
            }
            aDtaBuilder.AppendRecordZ();
            return aDtaBuilder;
        }

        /// <summary>
        /// Nimmt einen Q-Satz in die DTA-Datei auf
        /// </summary>
        public void AppendRecordQ(FinAcct aOrderingCustAcct, SwiftTextLines aOrderingCustName, DateTime tBuildDate, int nDailySeqNo, DateTime tScheduleDate)
        {
            // The name needs at least one line. The bank code and account number must be non-empty
            // because they identify the ordering customer in the header.
            if (aOrderingCustAcct == null || (SwiftTextLines)aOrderingCustName == null)
            {
                throw new ArgumentNullException();
            }
            if (nDailySeqNo < 0 || nDailySeqNo > 99)
            {
                throw new ArgumentOutOfRangeException();
            }
            if (aOrderingCustName.Count == 0 || aOrderingCustAcct.BankCode == null || aOrderingCustAcct.BankCode == "" || aOrderingCustAcct.AcctNo == null || aOrderingCustAcct.AcctNo == "")
            {
                throw new ArgumentException();
            }

            // Q layout adds up to 256 characters: 5+8+10+4×35+6+2+6+1+2+8+68.
            _AppendAlpha("0256Q");
            _AppendNum(aOrderingCustAcct.BankCode, 8);
            _AppendNum(aOrderingCustAcct.AcctNo, 10);
            _AppendAlpha(aOrderingCustName[0], 35);
            _AppendAlpha(aOrderingCustName[1], 35);
            _AppendAlpha(aOrderingCustName[2], 35);
            _AppendAlpha(aOrderingCustName[3], 35);
            _AppendDate(tBuildDate, DateFormat.YYMMDD);
            _AppendNum(nDailySeqNo, 2);
            _AppendDate(tScheduleDate, DateFormat.YYMMDD);

            _AppendAlpha("N");
            _AppendNum((string)null, 2);
            _AppendNum((string)null, 8);
            _AppendAlpha((string)null, 68);

            // Clears the base-class totals, so the Z record sums only the T records that follow
            // this header.
            this.ResetCount();
        }

        /// <summary>
        /// Nimmt einen T-Satz in die DTA-Datei auf
        /// </summary>
        public void AppendRecordT(FinIntRemitt aRemitt, DateTime tScheduleDate)
        {
            if (aRemitt == null)
            {
                throw new ArgumentNullException();
            }
            // A remittance that fails IsValid is rejected before anything is appended, so an
            // invalid order leaves the buffer unchanged.
            if (!aRemitt.IsValid)
            {
                throw new ArgumentException();
            }

            bool fEuStdRemitt = aRemitt.IsValidEuStdRemitt;

            decimal nAmountDec = aRemitt.Amount.Value;
            // DTAZV amounts carry three decimal places, so 12.34 becomes 12340 in the 17-digit
            // field; the cast cuts anything smaller than a thousandth.
            long nAmount = (long)(nAmountDec * 1000);

            _AppendAlpha("0768T");
            _AppendNum(aRemitt.OrderingCustAcct.BankCode, 8);
            // Without an account currency, "EUR" is written. The one-argument append does not pad,
            // so it supplies exactly 3 characters.
            if (aRemitt.OrderingCustAcct.Currency == null)
            {
                _AppendAlpha("EUR");
            }
            else
            {
                _AppendAlpha(aRemitt.OrderingCustAcct.Currency, 3);
            }
            _AppendNum(aRemitt.OrderingCustAcct.AcctNo, 10);
            _AppendDate(tScheduleDate, DateFormat.YYMMDD);

            if (aRemitt.CostBearerAcct != null)
            {
                _AppendNum(aRemitt.CostBearerAcct.BankCode, 8);
                _AppendAlpha(aRemitt.CostBearerAcct.Currency, 3);
                _AppendNum(aRemitt.CostBearerAcct.AcctNo, 10);
            }
            else
            {
                _AppendNum((string)null, 8);
                _AppendAlpha((string)null, 3);
                _AppendNum((string)null, 10);
            }

            // BIC
            if (aRemitt.PayeeAcct.BIC != null)
            {
                _AppendAlpha(aRemitt.PayeeAcct.BIC, 11);
            }
            else
            {
                // Without a BIC, the payee's bank code fills the 11-character field instead. An
                // 8-digit German code such as 12345678 becomes ///12345678, exactly 11 characters.
                // Any other code is padded or cut to 11 characters.
                string sBankCode = aRemitt.PayeeAcct.BankCode;
                if (aRemitt.PayeeInstCountry == "DE" && sBankCode != null && FinUtil.IsDigits(sBankCode) && sBankCode.Length == 8)
                {
                    // German bank code with leading "///"
                    sBankCode = "///" + sBankCode;
                }
                if (aRemitt.PayeeInstCountry == "US" && aRemitt.PayeeInstName.ToString().StartsWith("//FW"))
                {
                    // We can't translate "//FW12345" to "AAAAUS33FW12345"
                    // or to any routing number.
                    sBankCode = null;
                }
                _AppendAlpha(sBankCode, 11);
            }

            // Bank country
            if (fEuStdRemitt)
            {
                _AppendAlpha((String)null, 3);
            }
            else
            {
                _AppendAlpha(aRemitt.PayeeInstCountry, 3);
            }

            // Bank name
            if (fEuStdRemitt)
            {
                _AppendAlpha((String)null, 140);
            }
            else if (aRemitt.PayeeInstName.Count > 0)
            {
                _AppendAlpha(aRemitt.PayeeInstName[0], 35);
                _AppendAlpha(aRemitt.PayeeInstName[1], 35);
                _AppendAlpha(aRemitt.PayeeInstName[2], 35);
                _AppendAlpha(aRemitt.PayeeInstName[3], 35);
            }
            else
            {
                // With no bank name lines, UNKNOWN fills the first 35 characters and blanks fill
                // the other 105, keeping the name block at 4×35.
                _AppendAlpha(UNKNOWN, 35);
                _AppendAlpha((String)null, 105);
            }

            // Payee country
            _AppendAlpha(aRemitt.PayeeCountry, 3);

            // Recipient name
            _AppendAlpha(aRemitt.PayeeName[0], 35);
            _AppendAlpha(aRemitt.PayeeName[1], 35);
            _AppendAlpha(aRemitt.PayeeName[2], 35);
            _AppendAlpha(aRemitt.PayeeName[3], 35);

            // Recipient address - padding
            _AppendAlpha((String)null, 70);

            // Recipient account number
            if (aRemitt.PayeeAcct.IBAN != null)
            {
                _AppendAlpha("/" + aRemitt.PayeeAcct.IBAN, 35);
            }
            else
            {
                _AppendAlpha("/" + aRemitt.PayeeAcct.AcctNo, 35);
            }

            // Written without a width, so the record stays at 768 characters only when the
            // currency code has exactly three characters.
            _AppendAlpha(aRemitt.Amount.Currency);
            _AppendNum(nAmount, 17);

            _AppendAlpha(aRemitt.PaymtPurpose[0], 35);
            _AppendAlpha(aRemitt.PaymtPurpose[1], 35);
            _AppendAlpha(aRemitt.PaymtPurpose[2], 35);
            _AppendAlpha(aRemitt.PaymtPurpose[3], 35);

            string sInstCode = aRemitt.InstructionCodes;
            string sInstCode91 = null;
            // A trailing "91" is split off into its own 2-digit field, and the rest goes into the
            // 6-digit field. For example, "0491" gives "000004" and "91". Without the suffix, the
            // 2-digit field is "00".
            if (sInstCode != null && sInstCode.EndsWith("91"))
            {
                sInstCode = sInstCode.Substring(0, sInstCode.Length - 2);
                sInstCode91 = "91";
            }
            _AppendNum(sInstCode, 6);
            _AppendNum(sInstCode91, 2);

            _AppendAlpha(aRemitt.InstructionAdditionalInfo, 25);

            // Cost bearer codes: OUR gives 01, BEN gives 02, and SHA or any other value gives 00.
            switch (aRemitt.CostBearer)
            {
                case FinIntRemittCostBearer.OUR: _AppendAlpha("01"); break;
                case FinIntRemittCostBearer.BEN: _AppendAlpha("02"); break;
                case FinIntRemittCostBearer.SHA:
                default:                         _AppendAlpha("00"); break;
            }

            //'Payment type
            if (aRemitt.PaymtType == null)
            {
                // Without an explicit payment type, EU standard remittances get "13" and all
                // others get "00".
                _AppendAlpha(fEuStdRemitt ? "13" : "00");
            }
            else
            {
                _AppendNum(aRemitt.PaymtType, 2);
            }

            // Padding
            _AppendAlpha((string)null, 27);
            _AppendAlpha(aRemitt.NameAndPhoneForInquiries, 35);

            _AppendNum((String)null, 1);

            // Padding
            _AppendAlpha((string)null, 51);

            _AppendAlpha("00");

            // Only the whole-unit part of the amount goes into the totals, which matches the Z
            // record printing TotalValue as an integer.
            this.AddCount(Decimal.Floor(nAmountDec), 0, 0);
        }

        /// <summary>
        /// Nimmt einen Z-Satz in die DTA-Datei auf
        /// </summary>
        public void AppendRecordZ()
        {
            // Z layout adds up to 256 characters: 5+15+15+221. The total is printed in whole
            // units, unlike the E record, which prints cents.
            _AppendAlpha("0256Z");
            _AppendNum((long)(TotalValue), 15);
            _AppendNum(this.TotalCount, 15);
            _AppendAlpha((string)null, 221);
        }

        #endregion


        #region Properties, Methods

        /// <summary>
        /// Gibt die gegenwärtige Größe des DTA-Datensatzes an
        /// </summary>
        public int Size
        {
            get { return m_sbDta.Length; }
        }

        /// <summary>
        /// Konvertiert die Datei in ein byte-Array
        /// </summary>
        public byte[] ToBytes()
        {
            // Encoding.ASCII writes any character above 127 that remains after FinConvert.ToDta as
            // '?'.
            return Encoding.ASCII.GetBytes(m_sbDta.ToString());
        }

        /// <summary>
        /// Gibt den Inhalt der Datei als Zeichenkette zurück
        /// </summary>
        public override string ToString()
        {
            return m_sbDta.ToString();
        }

        #endregion


        #region Append Low Level

        private void _AppendChar(char ch)
        {
            m_sbDta.Append(ch);
        }

        /// <summary>
        /// Appends the converted text without padding or cutting, so callers use it only for
        /// literals whose length already fits the field.
        /// </summary>
        private void _AppendAlpha(string sAlpha)
        {
            if (sAlpha == null)
            {
                throw new ArgumentNullException();
            }

            m_sbDta.Append(FinConvert.ToDta(sAlpha, m_fWithUmlaut));
        }

        /// <summary>
        /// The width is applied after FinConvert.ToDta, so it is measured on the converted text.
        /// Longer text is cut on the right and shorter text is padded with spaces.
        /// </summary>
        private void _AppendAlpha(string sAlpha, int nWidth)
        {
            if (nWidth <= 0)
            {
                throw new ArgumentOutOfRangeException();
            }

            if (sAlpha == null)
            {
                sAlpha = "";
            }

            sAlpha = FinConvert.ToDta(sAlpha, m_fWithUmlaut);

            if (sAlpha.Length >= nWidth)
            {
                m_sbDta.Append(sAlpha.Substring(0, nWidth));
            }
            else
            {
                m_sbDta.Append(sAlpha);
                m_sbDta.Append(' ', nWidth - sAlpha.Length);
            }
        }

        /// <summary>
        /// Too-long input keeps its rightmost characters, and shorter input is left-padded with
        /// zeros. For width 3, "12345" becomes "345" and "7" becomes "007". A null value becomes
        /// all zeros. The input is not checked for digits.
        /// </summary>
        private void _AppendNum(string sNum, int nWidth)
        {
            if (nWidth <= 0)
            {
                throw new ArgumentOutOfRangeException();
            }

            if (sNum == null)
            {
                sNum = "";
            }

            if (sNum.Length >= nWidth)
            {
                m_sbDta.Append(sNum.Substring(sNum.Length - nWidth, nWidth));
            }
            else
            {
                m_sbDta.Append('0', nWidth - sNum.Length);
                m_sbDta.Append(sNum);
            }
        }

        private void _AppendNum(int nNum, int nWidth)
        {
            if (nNum < 0 || nWidth <= 0)
            {
                throw new ArgumentOutOfRangeException();
            }

            _AppendNum(nNum.ToString(), nWidth);
        }

        private void _AppendNum(long nNum, int nWidth)
        {
            if (nNum < 0 || nWidth <= 0)
            {
                throw new ArgumentOutOfRangeException();
            }

            _AppendNum(nNum.ToString(), nWidth);
        }

        /// <summary>
        /// Each part is written as two digits computed directly, with no culture formatting. CC is
        /// the century part and YY the last two digits of the year; DDMMYYYY inserts CC before YY,
        /// giving 8 characters instead of 6.
        /// </summary>
        void _AppendDate(DateTime tDate, DateFormat nFormat)
        {
            int CC = tDate.Year / 100;
            int YY = tDate.Year % 100;
            int MM = tDate.Month;
            int DD = tDate.Day;
            switch (nFormat)
            {
                case DateFormat.YYMMDD:
                    m_sbDta.Append((char)('0' + YY / 10));
                    m_sbDta.Append((char)('0' + YY % 10));
                    m_sbDta.Append((char)('0' + MM / 10));
                    m_sbDta.Append((char)('0' + MM % 10));
                    m_sbDta.Append((char)('0' + DD / 10));
                    m_sbDta.Append((char)('0' + DD % 10));
                    break;

                case DateFormat.DDMMYY:
                case DateFormat.DDMMYYYY:
                    m_sbDta.Append((char)('0' + DD / 10));
                    m_sbDta.Append((char)('0' + DD % 10));
                    m_sbDta.Append((char)('0' + MM / 10));
                    m_sbDta.Append((char)('0' + MM % 10));
                    if (nFormat == DateFormat.DDMMYYYY)
                    {
                        m_sbDta.Append((char)('0' + CC / 10));
                        m_sbDta.Append((char)('0' + CC % 10));
                    }
                    m_sbDta.Append((char)('0' + YY / 10));
                    m_sbDta.Append((char)('0' + YY % 10));
                    break;

                default:
                    throw new ArgumentException();
            }
        }

        #endregion
    }
}
