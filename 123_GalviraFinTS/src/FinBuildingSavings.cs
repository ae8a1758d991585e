using System;
using System.Collections.Generic;
using Galvira.Swift;

namespace Galvira.FinTS
{
    /// <summary>
    /// <c>FinOrderBuilder</c> for the <c>FinOrder</c> that returns information about building savings accounts.
    /// </summary>
    public class FinBuildingSavingsInfosBuilder : FinOrderBuilder
    {
        /// <summary>
        /// Initializes a new instance targeting the specified <c>FinContact</c>.
        /// </summary>
        /// <param name="aContact">
        /// The <c>FinContact</c> that will be used to send orders created with the new <c>FinOrderBuilder</c>.
        /// Cannot be null.
        /// </param>
        public FinBuildingSavingsInfosBuilder(FinContact aContact)
            : base(aContact, FinAcctTypeClass.BuildingSaving)
        {
            FinOrderSegmentInfo[] vOrderSegmentInfos = {
                new FinOrderSegmentInfo("DKBKU", "DIBKUS", 3, 300)
            };
            Init(vOrderSegmentInfos);
        }

        /// <summary>
        /// Returns true if the credit institute requires the building savings contract number to be specified.
        /// </summary>
        public bool ContractNumberReqd
        {
            get { return GetBoolParameter(1); }
        }

        /// <summary>
        /// Returns true if the credit institute allows the maximum number of data sets cuntaining building saving accounts
        /// that a sigle request will return to be specified by the client.
        /// </summary>
        public bool MaxEntriesAllowed
        {
            get { return GetBoolParameter(2); }
        }

        /// <summary>
        /// Builds an <c>FinOrder</c> to inquire about a building savings account.
        /// </summary>
        /// <param name="aOrderAcct">
        /// The <c>FinAcct</c> object containing the information about the building savings account to use for this order.
        /// Cannot be null. Must have AcctNo. OwnerName is optional.
        /// </param>
        /// <param name="nMaxNoEntries">
        /// The maximum number of data sets cuntaining building saving accounts to be delivered by the credit institute in
        /// response to the query.
        /// </param>
        /// <param name="sScrollRef">
        /// The data to use as the scroll reference for this query, or null to initiate a scroll sequence.
        /// </param>
        /// <returns>
        /// Returns an <c>FinOrder</c> you can pass to <c>FinClient.SendOrder()</c> to send DKBKU to retrieve
        /// the information about a building savings account.
        /// </returns>
        public FinBuildingSavingsInfos Build(
            FinAcct aOrderAcct,
            int nMaxNoEntries,
            string sScrollRef)
        {
            if (aOrderAcct == null)
                throw new ArgumentNullException();
            FinSegment aSegment = BuildOrderSegment();
            // Set account number. Route number is ignored.
            aSegment.SetStringElement(2, 1, aOrderAcct.AcctNo);
            // Max order size
            if (nMaxNoEntries > 0)
                aSegment.SetIntegerElement(3, 1, nMaxNoEntries);
            // Scroll ref
            if (sScrollRef != null)
                aSegment.SetStringElement(4, 1, sScrollRef);
            return new FinBuildingSavingsInfos(aSegment);
        }
    }

    /// <summary>
    /// A <c>FinOrder</c> for the order that queries information about building savings contracts.
    /// </summary>
    public class FinBuildingSavingsInfos : FinOrder
    {
        /// <summary>
        /// Initializes a new instance with the given order data.
        /// </summary>
        /// <param name="aDKBKU">
        /// An FinSegment with data required to request information about a building savings account.
        /// </param>
        public FinBuildingSavingsInfos(FinSegment aDKBKU)
            : base(aDKBKU, "FinBuildingSavingsInfos")
        {
            // The list is never null, so the results property returns an empty array before
            // execution.
            m_vInfos = new List<FinBuildingSavingsInfo>();
        }

        /// <summary>
        /// Returns an array of <c>FinBuildingSavingInfo</c> objects, each containing information
        /// about one building savings account, or an empty array if no matching account was found.
        /// </summary>
        public FinBuildingSavingsInfo[] BuildingSavingsInfos
        {
            // A new array is returned on each call.
            get { return m_vInfos.ToArray(); }
        }

        /// <summary>
        /// Overriden. Called after the document returns. Processes the response segment
        /// received from the credit institute.
        /// </summary>
        protected override void OnExecuteComplete()
        {
            // Read order data.
            foreach (FinSegment aDIBKUS in this.ResponseSegments)
                for (int nData = aDIBKUS.MaxDEG, nDataElement = 2; nDataElement <= nData; nDataElement++)
                {
                    FinBuildingSavingsInfo aInfo = new FinBuildingSavingsInfo(aDIBKUS, nDataElement);
                    m_vInfos.Add(aInfo);
                }
        }

        /// <summary>
        /// Overriden. Called internally to special-case the handling of scroll reference data
        /// before sending a request.
        /// </summary>
        /// <param name="sScrollRef">
        /// The scroll reference data.
        /// </param>
        /// <returns>
        /// Always returns true.
        /// </returns>
        protected override bool InsertScrollRef(string sScrollRef)
        {
            // Set scroll reference.
            this.OrderSegment.SetStringElement(4, 1, sScrollRef);
            return true;
        }

        private List<FinBuildingSavingsInfo> m_vInfos;
    }
}
