/*
 * Sends financial-accounting postings to the Fibu web service and asks it to evaluate a single
 * posting against a key date. Both methods resolve a FibuServiceClient on each call, and the
 * replies are not passed through TransportCompressor.
 */
using System;
using Vallalia.Data.Online;
using Vallalia.Data.Online.WebOpos;
using Vallalia.Data.Rechnungswesen.Models;
using Vallalia.Rechnungswesen;
using System.Collections.Generic;
using System.Linq;
using Vallalia.Data.Online.WebFibu;

namespace Vallalia.Data.Rechnungswesen.Online.Repositories
{
    public class FibuDatenRepository : OnlineRepositoryBase
    {
        public FibuDatenRepository(OnlineDataFactory dataFactory)
            : base(dataFactory)
        {
        }

        /// <summary>
        /// The list is copied into an array because the client method takes an array.
        /// Enumerable.ToArray throws ArgumentNullException for a null list, so no request is sent
        /// in that case.
        /// </summary>
        public void Buchen(IList<BuchungBilanz> buchungen)
        {
            var ws = this.ResolveWebservice<FibuServiceClient>();
            ws.Buchen(buchungen.ToArray());
        }

        public bool CalcBuchung(BuchungBilanz buchung, DateTime stichtag)
        {
            var ws = this.ResolveWebservice<FibuServiceClient>();
            return ws.CalcBuchung(buchung, stichtag);
        }
    }
}
