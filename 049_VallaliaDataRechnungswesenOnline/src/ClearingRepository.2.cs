/*
 * Reads bank clearing data for a mandant from the remote OPOS service: each method resolves an
 * OposServiceClient through the base class, forwards its arguments unchanged and converts the
 * service reply with UnBox into a local model list.
 */
using System;
using System.Collections.Generic;
using Vallalia.Data.Online;
using Vallalia.Data.Online.WebOpos;
using Vallalia.Data.Rechnungswesen.Models;
using Vallalia.Rechnungswesen;

namespace Vallalia.Data.Rechnungswesen.Online.Repositories
{
    public class ClearingRepository : OnlineRepositoryBase, IDisposable
    {
        public ClearingRepository(OnlineDataFactory dataFactory) : base(dataFactory) { }

        /// <summary>
        /// A null from or to is forwarded as null, so the whole range is not narrowed locally.
        /// </summary>
        public IList<ClearingBankModel> GetClearings(long mandantId, DateTime? from = null, DateTime? to = null)
        {
            return ResolveWebservice<OposServiceClient>().GetClearings(mandantId, from, to).UnBox<IList<ClearingBankModel>>();
        }

        public IList<ClearingTransaction> GetTransactionsByClearingId(long clearingBankId)
        {
            return ResolveWebservice<OposServiceClient>().GetTransactionsByClearingId(clearingBankId).UnBox<IList<ClearingTransaction>>();
        }
    }
}
