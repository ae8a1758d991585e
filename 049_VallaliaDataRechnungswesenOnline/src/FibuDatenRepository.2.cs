/*
 * Sends ledger postings to the remote Fibu service: the arguments are converted with Box before
 * the call. Buchen returns nothing, while CalcBuchung returns the service's boolean result
 * unchanged.
 */
using System;
using System.Collections.Generic;
using Vallalia.Data.Online;
using Vallalia.Data.Online.WebFibu;
using Vallalia.Rechnungswesen;

namespace Vallalia.Data.Rechnungswesen.Online.Repositories
{
    public class FibuDatenRepository : OnlineRepositoryBase, IDisposable
    {
        public FibuDatenRepository(OnlineDataFactory dataFactory) : base(dataFactory) { }

        public void Buchen(IList<BuchungBilanz> buchungen)
        {
            ResolveWebservice<FibuServiceClient>().Buchen(buchungen.Box<IList<BuchungBilanz>>());
        }

        /// <summary>
        /// The posting and stichtag are sent as given, with no local check before the call.
        /// </summary>
        public bool CalcBuchung(BuchungBilanz buchung, DateTime stichtag)
        {
            return ResolveWebservice<FibuServiceClient>().CalcBuchung(buchung.Box<BuchungBilanz>(), stichtag);
        }
    }
}
