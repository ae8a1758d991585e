/*
 * Provides Rechnungsvorlage data as an online repository, but all three load methods throw
 * NotImplementedException, whether they are called with or without a firmaId or id.
 */
using Vallalia.Data.Online;
using Vallalia.Data.Stammdaten.Repositories;
using Vallalia.Kanzlei;
using System.Collections.Generic;
using System.Threading;

namespace Vallalia.Data.Stammdaten.Online.Repositories
{
    public class RechnungsvorlageRepository : OnlineRepositoryBase, IRechnungsvorlageRepository
    {
        /// <summary>
        /// Only passes the factory to OnlineRepositoryBase.
        /// </summary>
        public RechnungsvorlageRepository(OnlineDataFactory dataFactory) : base(dataFactory)
        {

        }

        public List<OrgaRgVorlage> LoadRechnungsvorlagen(CancellationToken cancellationToken = default(CancellationToken))
        {
            throw new System.NotImplementedException();
        }

        /// <summary>
        /// This overload, filtered by firmaId, throws just like the unfiltered one.
        /// </summary>
        public List<OrgaRgVorlage> LoadRechnungsvorlagen(long firmaId, CancellationToken cancellationToken = default(CancellationToken))
        {
            throw new System.NotImplementedException();
        }

        public OrgaRgVorlage LoadVorlage(long id, CancellationToken cancellationToken = default(CancellationToken))
        {
            throw new System.NotImplementedException();
        }
    }
}
