/*
 * Supplies country and currency lists to the program from a StammdatenServiceClient resolved
 * through the base class. Only GetLaender without arguments, GetLaenderRewe and GetWaehrungen
 * reach the service. Each resolves a client, calls an operation that takes no parameters, and
 * unpacks the boxed reply into a list. Every other member throws NotImplementedException, so which
 * overload a caller picks decides whether any data comes back.
 */
using Vallalia.Data.Online;
using Vallalia.Data.Online.WebStamm;
using Vallalia.Data.Stammdaten.Enums;
using Vallalia.Data.Stammdaten.Repositories;
using DrariRia;
using System.Collections.Generic;
using System.Threading;

namespace Vallalia.Data.Stammdaten.Online.Repositories
{
    public class LandRepository : OnlineRepositoryBase, ILandRepository
    {
        public LandRepository(OnlineDataFactory dataFactory) : base(dataFactory)
        {
        }

        public bool Delete(long id)
        {
            throw new System.NotImplementedException();
        }

        /// <summary>
        /// This parameterless overload is the only GetLaender that returns data; GetLaender(bool)
        /// throws.
        /// </summary>
        public IList<Land> GetLaender()
        {
            var webservice = ResolveWebservice<StammdatenServiceClient>();
            return TransportCompressor.UnBox<IList<Land>>(webservice.GetLaender());
        }

        public IList<Land> GetLaenderRewe()
        {
            var webservice = ResolveWebservice<StammdatenServiceClient>();
            // Uses its own service operation, yet unpacks into the same Land element type as
            // GetLaender.
            return TransportCompressor.UnBox<IList<Land>>(webservice.GetLaenderRewe());
        }

        public int GetSearchResultCount(string searchText, LandSearchParameters parameters = null, CancellationToken cancellationToken = default)
        {
            throw new System.NotImplementedException();
        }

        public IList<Currency> GetWaehrungen()
        {
            var webservice = ResolveWebservice<StammdatenServiceClient>();
            // Currencies are fetched from the same Stammdaten service and unpacked as a list of
            // Currency.
            return TransportCompressor.UnBox<IList<Currency>>(webservice.GetWaehrungen());
        }

        public Land ReadLand(long id)
        {
            throw new System.NotImplementedException();
        }

        /// <summary>
        /// Being an explicit interface implementation, this can only be reached through an
        /// ILandRepository reference, and it throws when called.
        /// </summary>
        Land ILandRepository.GetEditableLand(long id)
        {
            throw new System.NotImplementedException();
        }

        public long SaveLandAndGetId(Land land)
        {
            throw new System.NotImplementedException();
        }

        public bool SaveLand(Land land)
        {
            throw new System.NotImplementedException();
        }

        public IList<LandSearchResult> SearchLaender(string searchText, int maxResult, LandSearchParameters parameters = null, CancellationToken cancellationToken = default)
        {
            throw new System.NotImplementedException();
        }

        public LandSearchResult GetLandSearchResult(long id)
        {
            throw new System.NotImplementedException();
        }

        /// <summary>
        /// Throws no matter whether loadUmsatzsteuersaetze is true or false.
        /// </summary>
        public IList<Land> GetLaender(bool loadUmsatzsteuersaetze)
        {
            throw new System.NotImplementedException();
        }

        public Land ReadLand(long id, IList<LaenderPropertiesToLoad> propertiesToLoadList)
        {
            throw new System.NotImplementedException();
        }

        public IList<Land> LoadList(IEnumerable<long> ids, CancellationToken cancellationToken)
        {
            throw new System.NotImplementedException();
        }
    }
}
