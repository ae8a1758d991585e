using System;
using Galvira.Swift;

namespace Galvira.FinTS
{
    /// <summary>
    /// <c>FinOrder</c> to return a list of all standing transactions ("Dauerauträge") on the account.
    /// </summary>
    public class FinAllSto : FinOrder
    {
        /// <summary>
        /// Initializes a new instance with the given order data.
        /// </summary>
        /// <param name="aOrderSegment">
        /// An FinSegment with data required to schedule the standing order.
        /// </param>
        public FinAllSto(FinSegment aOrderSegment)
            : base(aOrderSegment, "FinAllSto")
        {
        }

        /// <summary>
        /// Gets an array of FinSto that included details about the standing transactions in the affected account.
        /// (Not available until FinOrder.Execute() succeeds.)
        /// </summary>
        public FinSto[] AllStos
        {
            // This stays null until OnExecuteComplete has run.
            get { return m_vaAllStos; }
        }

        /// <summary>
        /// Overriden. Called after the document returns. Parses the data into a FinSto.
        /// </summary>
        protected override void OnExecuteComplete()
        {
            // Each response segment is taken to be one HIDAB standing order, with no check of the
            // segment type.
            int nInstructions = this.ResponseSegments.Count;
            m_vaAllStos = new FinSto[nInstructions];
            // Parse each per segment (one per standing transfer instruction)
            for (int i = 0; i < nInstructions; i++)
            {
                FinSegment aHIDAB = this.ResponseSegments[i];
                // From HIDAB version 3 on, FromSegment is called with the quoted flag set.
                bool fQuot = aHIDAB.Version >= 3;
                FinSto aSto = new FinSto();
                aSto.FromSegment(aHIDAB, fQuot);
                FinStoDetails aStoDetails = new FinStoDetails();
                aSto.Details = aStoDetails;
                aStoDetails.ExecuteFirstTimeOn = aHIDAB.GetDateElement(12, 1);
                string sTimeUnit = aHIDAB.GetStringElement(12, 2);
                // The time unit must be exactly one character; the enum value is that character's
                // code, so 'M' gives 77.
                if (sTimeUnit != null && sTimeUnit.Length == 1)
                    aStoDetails.TimeUnit = (FinStoTimeUnit)((int)sTimeUnit[0]);
                aStoDetails.PeriodLen = aHIDAB.GetIntegerElement(12, 3);
                aStoDetails.ExecDay = aHIDAB.GetIntegerElement(12, 4);
                aStoDetails.LastScheduledDate = aHIDAB.GetDateElement(12, 5);
                // Interruption data is only read when the segment reaches element 13; otherwise
                // Interruption is left unset.
                if (aHIDAB.MaxDEG >= 13)
                {
                    FinStoInterruption aStoInterruption = new FinStoInterruption();
                    aSto.Interruption = aStoInterruption;
                    aStoInterruption.AnnualInterruption = aHIDAB.GetBoolElement(13, 1);
                    aStoInterruption.InterruptionFrom = aHIDAB.GetDateElement(13, 2);
                    aStoInterruption.InterruptionTo = aHIDAB.GetDateElement(13, 3);
                    aStoInterruption.PaymtSkippedNo = aHIDAB.GetIntegerElement(13, 4);
                    aStoInterruption.DifferingAmt = aHIDAB.GetAmount(13, 5);
                }
                m_vaAllStos[i] = aSto;
            }
        }

        /// <summary>
        /// Overriden. Called internally to special-case the handling of scroll reference data
        /// before sending a request.
        /// </summary>
        /// <param name="sScrollRef">
        /// The scroll reference data. Must not be null. Maximum length is 35.
        /// </param>
        /// <returns>
        /// Returns true if the process succeeds; false if the requested order operation does not support
        /// scroll references. If the data is passed incorrectly or if the requested order opertion supports
        /// scroll reference data and does not support download ref data, an exception will be thrown.
        /// </returns>
        protected override bool InsertScrollRef(string sScrollRef)
        {
            if (sScrollRef == null)
                throw new ArgumentNullException();
            // A scroll reference must be 1 to 35 characters long.
            if (sScrollRef.Length == 0 || sScrollRef.Length > 35)
                throw new ArgumentOutOfRangeException();
            // Copy scroll ref marker to outgoing request data.
            this.OrderSegment.SetStringElement(5, 1, sScrollRef);
            return true;
        }

        private FinSto[] m_vaAllStos;
    }
}
