/*
 * Serves Steuerschluessel queries for the online data layer by forwarding each call to
 * StammdatenServiceClient and unpacking the reply with TransportCompressor.UnBox into the
 * requested model type. Every method resolves its own client through ResolveWebservice, which
 * comes from OnlineRepositoryBase and has the OnlineDataFactory given to the constructor, so no
 * client is held between calls. Only LoadSteuerschluessel checks for a null reply before
 * unpacking.
 */
using Vallalia.BusinessObjects;
using Vallalia.Data.Interfaces;
using Vallalia.Data.Online;
using Vallalia.Data.Online.WebStamm;
using Vallalia.Data.Stammdaten.Models;
using Vallalia.Data.Stammdaten.Repositories;
using Vallalia.Rechnungswesen;

using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Vallalia.Data.Stammdaten.Online.Repositories
{
    public class SteuerschluesselRepository : OnlineRepositoryBase, ISteuerschluesselRepository
    {
        public SteuerschluesselRepository(OnlineDataFactory dataFactory) : base(dataFactory) { }

        public IList<Steuerschluessel> GetSteuerschluessels(ArchivKennzeichnen archivKz)
        {
            var service = this.ResolveWebservice<StammdatenServiceClient>();
            return TransportCompressor.UnBox<IList<Steuerschluessel>>(service.GetSteuerschluessels(archivKz));
        }

        public IList<SteuerschluesselSelectionModel> GetSteuerschluesselsForSelection(ArchivKennzeichnen archivKz, DateTime stichtag, long kontenplanId, bool onlyIsAllowedSts)
        {
            var service = ResolveWebservice<StammdatenServiceClient>();
            // All four filter arguments go to the service as given, and the reply is unpacked into
            // selection models rather than full Steuerschluessel objects.
            return TransportCompressor.UnBox<IList<SteuerschluesselSelectionModel>>(service.GetSteuerschluesselsForSelection(archivKz, stichtag, kontenplanId, onlyIsAllowedSts));
        }

        public Steuerschluessel LoadSteuerschluessel(long id)
        {
            var service = ResolveWebservice<StammdatenServiceClient>();
            var result = service.LoadSteuerschluessel(id);

            // Casting to object forces a plain reference comparison, so an overloaded == on the
            // result type cannot change the check; a null reply returns null without reaching
            // UnBox.
            if ((object)result == null)
            {
                return null;
            }

            return TransportCompressor.UnBox<Steuerschluessel>(result);
        }

        public async Task<List<SteuerschluesselSearchResult>> SearchSteuerschluesselsAsync(long kontenplanid,
                                                                                           string searchText,
                                                                                           int maxResult,
                                                                                           SteuerschluesselSearchParameters parameters = null,
                                                                                           System.Threading.CancellationToken token = default)
        {
            // Awaiting an already completed task lets the method be async, yet the service call
            // after it still runs synchronously on the caller's thread.
            await Task.CompletedTask;
            var service = ResolveWebservice<StammdatenServiceClient>();
            return TransportCompressor.UnBox<List<SteuerschluesselSearchResult>>(service.SearchSteuerschluessels(kontenplanid, searchText, maxResult, parameters));
        }
    }
}
