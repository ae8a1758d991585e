/*
 * Fetches bank clearing records and their transactions for a mandant from the remote OPOS web
 * service. Both methods resolve an OposServiceClient and call one operation. They unpack the
 * returned TransportBox into a list with TransportCompressor.UnBox and throw whatever
 * TranslateException returns in place of any failure.
 */
using Vallalia;
using Vallalia.BusinessObjects;
using Vallalia.Data.Online;
using Vallalia.Data.Online.WebOpos;
using Vallalia.Data.Rechnungswesen.Models;
using Vallalia.Data.Rechnungswesen.Repositories;
using Vallalia.Rechnungswesen;
using System;
using System.Collections.Generic;


namespace Vallalia.Data.Rechnungswesen.Online.Repositories
{
    public sealed class ClearingRepository : OnlineRepositoryBase, IClearingRepository
    {
        public ClearingRepository(OnlineDataFactory dataFactory)
          : base(dataFactory)
        {
        }

        public IList<ClearingBankModel> GetClearings(long mandantId, DateTime? from = null, DateTime? to = null)
        {
            try
            {
                var client = this.ResolveWebservice<OposServiceClient>();
                // Null from and to values are passed on unchanged, so how an open date range is
                // read is left to the service.
                var outValue = client.GetClearings(mandantId, from, to);

                return TransportCompressor.UnBox<IList<ClearingBankModel>>(outValue);
            }
            catch (Exception exception)
            {
                throw this.TranslateException(exception);
            }
        }

        public IList<ClearingTransaction> GetTransactionsByClearingId(long clearingBankId)
        {
            try
            {
                var client = this.ResolveWebservice<OposServiceClient>();

                TransportBox outGet = client.GetTransactionsByClearingId(clearingBankId);
                // No null check precedes UnBox; the box is unpacked exactly as received.
                return TransportCompressor.UnBox<IList<ClearingTransaction>>(outGet);
            }
            catch (Exception exception)
            {
                throw this.TranslateException(exception);
            }
        }
    }
}
