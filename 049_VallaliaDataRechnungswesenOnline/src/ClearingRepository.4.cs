/*
 * Wraps the OPOS web service's clearing queries for callers that work with typed lists. Each
 * method resolves an OposServiceClient through the base class on every call and passes the reply
 * through TransportCompressor.UnBox, typed as the list the caller expects.
 */
using System;
using Vallalia.Data.Online;
using Vallalia.Data.Online.WebOpos;
using Vallalia.Data.Rechnungswesen.Models;
using Vallalia.Rechnungswesen;
using System.Collections.Generic;
using System.Linq;

namespace Vallalia.Data.Rechnungswesen.Online.Repositories
{
	public class ClearingRepository : OnlineRepositoryBase
	{
		public ClearingRepository(OnlineDataFactory dataFactory)
			: base(dataFactory)
		{
		}

		/// <summary>
		/// The optional from and to bounds are passed to the service as they are, so leaving either
		/// one out sends null for that bound.
		/// </summary>
		public IList<ClearingBankModel> GetClearings(long mandantId, DateTime? from = null, DateTime? to = null)
		{
            var ws = this.ResolveWebservice<OposServiceClient>();
            return TransportCompressor.UnBox<IList<ClearingBankModel>>(ws.GetClearings(mandantId, from, to));
		}

        public IList<ClearingTransaction> GetTransactionsByClearingId(long clearingBankId)
        {
            var ws = this.ResolveWebservice<OposServiceClient>();
            return TransportCompressor.UnBox<IList<ClearingTransaction>>(ws.GetTransactionsByClearingId(clearingBankId));
        }
	}
}
