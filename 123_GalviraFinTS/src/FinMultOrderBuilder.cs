/*
 * Turns a finished DTA file into a FinTS multiple-order segment on a giro account. Build first
 * reads the execution date from the A header and the count, checksum and total from the last
 * 128-byte record. It then embeds the file in a segment through BuildSegment and attaches the
 * amount, challenge and visualisation data that the order carries. The postdated flag, fixed at
 * construction, decides whether bank parameters 1 and 2 are lead times, which moves every later
 * parameter index up by two.
 */
using System;

using Galvira.Swift;

namespace Galvira.FinTS
{
    /// <summary>
    /// Base class for order builders that submit a DTA file holding multiple orders
    /// </summary>
    public abstract class FinMultOrderBuilder : FinOrderBuilder
    {
        /// <summary>
        /// Left false by the single-argument constructor. When false, the lead-time properties
        /// return 0 without reading any parameter.
        /// </summary>
        private bool m_fPostdated;


        #region Constructors

        protected FinMultOrderBuilder(FinContact aContact) :
            base(aContact, FinAcctTypeClass.Giro)
        {
        }

        protected FinMultOrderBuilder(FinContact aContact, bool fPostdated) :
            base(aContact, FinAcctTypeClass.Giro)
        {
            m_fPostdated = fPostdated;
        }

        #endregion


        #region Parameters

        public int MinLeadTime
        {
            get
            {
                if (!m_fPostdated)
                {
                    return 0;
                }

                return GetIntegerParameter(1);
            }
        }

        public int MaxLeadTime
        {
            get
            {
                if (!m_fPostdated)
                {
                    return 0;
                }

                return GetIntegerParameter(2);
            }
        }

        public int MaxNoCrecs
        {
            get
            {
                int nIndex = m_fPostdated ? 3 : 1;
                return GetIntegerParameter(nIndex);
            }
        }

        public int MaxNoPaymtPurposeLines
        {
            get
            {
                int nIndex = m_fPostdated ? 4 : 2;
                return GetIntegerParameter(nIndex);
            }
        }

        /// <summary>
        /// Reads every parameter from the first text key to the last one. With 6 parameters and no
        /// postdating, nIndex is 3, so parameters 3 to 6 give four keys.
        /// </summary>
        public string[] SupportedTextKeys
        {
            get
            {
                int nIndex = m_fPostdated ? 5 : 3;
                int nCount = this.ParameterCount - nIndex + 1;
                string[] vTextKeys = new string[nCount];
                for (int i = 0; i < nCount; i++)
                {
                    vTextKeys[i] = GetStringParameter(i + nIndex);
                }
                return vTextKeys;
            }
        }

        #endregion


        #region FinMultTransfOrderBuilder

        public virtual FinMultOrder Build(FinAcct aOrderingCustAcct, FinByteBuffer aDataBuffer)
        {
            if (aOrderingCustAcct == null || aDataBuffer == null)
            {
                throw new ArgumentNullException();
            }
            // At least one full 128-byte record is required, because the trailer fields are read
            // at fixed offsets counted back from the end of the data.
            if (aDataBuffer.Length < 128)
            {
                throw new ArgumentException();
            }
            if (!this.IsSupported)
            {
                throw new InvalidOperationException();
            }

            // Retrieve the DTA trailer (last record of the DTA file)
            // containing the number of records, the account number sum
            // and the total amount.
            byte[] aBytes = aDataBuffer.Bytes;
            int nOrderingCustAcctOffset = aDataBuffer.Offset + aDataBuffer.Length - 128 + 30;
            int nCountOffset = aDataBuffer.Offset + aDataBuffer.Length - 128 + 10;
            int nTransferValueOffset = aDataBuffer.Offset + aDataBuffer.Length - 128 + 64;

            // Reads a fixed position of the A record relative to the buffer offset; an
            // all-blank field means no execution date, so today is used.
            string sOrderingCustAcct = System.Text.Encoding.ASCII.GetString(aBytes, aDataBuffer.Offset + 95, 8);
            string sCount = System.Text.Encoding.ASCII.GetString(aBytes, nCountOffset, 7);
            string sOrderingCustAcctBankCode = System.Text.Encoding.ASCII.GetString(aBytes, nOrderingCustAcctOffset, 17);
            string sTransferValue = System.Text.Encoding.ASCII.GetString(aBytes, nTransferValueOffset, 13);

            // Execution date from the DTA header
            SwiftDate tOrderDate;
            // For example, the 8 characters 05032024 parse as day 5, month 3, year 2024.
            if (sOrderingCustAcct.Trim() == "")
            {
                tOrderDate = SwiftDate.Now;
            }
            else
            {
                tOrderDate = new SwiftDate(
                    int.Parse(sOrderingCustAcct.Substring(4)),
                    int.Parse(sOrderingCustAcct.Substring(2, 2)),
                    int.Parse(sOrderingCustAcct.Substring(0, 2)));
            }

            // Number of items
            int nCount = int.Parse(sCount);

            // Transferred amount (in Euro)
            decimal nTransferSum = SwiftAmt.Parse(sTransferValue);
            // The trailer total is in cents, so "0000000001234" becomes 12.34.
            nTransferSum /= 100;

            // These are taken from the 17-digit field at trailer offset 30 after removing leading
            // zeros. sBlz keeps at most the first 6 digits and sAcct at most the first 10. For
            // example, 00000000123456789 gives sBlz 123456 and sAcct 123456789.
            string sBankCode = sOrderingCustAcctBankCode.TrimStart(new char[] { '0' });
            string sBlz = (sBankCode.Length > 6) ? sBankCode.Substring(0, 6) : sBankCode;
            string sAcct = (sBankCode.Length > 10) ? sBankCode.Substring(0, 10) : sBankCode;

            // Create and fill object.
            FinSegment aSeg = this.BuildSegment(aOrderingCustAcct, aDataBuffer);
            FinMultOrder aOrder = new FinMultOrder(aSeg);
            aOrder.OrderAcct = aOrderingCustAcct;
            aOrder.OrderAmount = new SwiftAmt(nTransferSum, "EUR");
            aOrder.OrderChallengeClass = 50;
            aOrder.OrderChallengeParameter = sBlz;
            // Segment types other than these four leave the visualisation class unchanged.
            switch (aSeg.Type)
            {
                case "HKSUB": aOrder.OrderVisualizationClass = 12; break;
                case "HKSLA": aOrder.OrderVisualizationClass = 19; break;
                case "HKTSE": aOrder.OrderVisualizationClass = 25; break;
                case "HKSLE": aOrder.OrderVisualizationClass = 31; break;
            }
            aOrder.AddOrderVisualizationParameter(new FinDataElement(nCount));
            aOrder.AddOrderVisualizationParameter(new FinDataElement(nTransferSum));
            // Class 31 alone carries the ordering bank code, placed between the total and the
            // account number. The execution date is added only for postdated builders.
            if (aOrder.OrderVisualizationClass == 31)
            {
                aOrder.AddOrderVisualizationParameter(new FinDataElement(aOrderingCustAcct.BankCode));
            }
            aOrder.AddOrderVisualizationParameter(new FinDataElement(aOrderingCustAcct.AcctNo));
            aOrder.AddOrderVisualizationParameter(new FinDataElement(sAcct));
            if (m_fPostdated)
            {
                aOrder.AddOrderVisualizationParameter(new FinDataElement(tOrderDate));
            }
            return aOrder;
        }

        #endregion


        #region Build Order Segments

        protected FinSegment BuildSegment(FinAcct aOrderingCustAcct, FinByteBuffer aDataBuffer)
        {
            FinSegment aSeg;
            int nDtaIndex;
            // From FinTS 220 the order segment carries the ordering account, which shifts the DTA
            // data from element 2 to element 3.
            if (this.FinTSVersion >= 220)
            {
                aSeg = this.BuildOrderSegment(aOrderingCustAcct);
                nDtaIndex = 3;
            }
            else
            {
                aSeg = this.BuildOrderSegment();
                nDtaIndex = 2;
            }
            aSeg.SetBinaryElement(nDtaIndex, 1, aDataBuffer);
            return aSeg;
        }

        #endregion
    }
}
