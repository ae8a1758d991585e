/*
 * Loads the list of countries (Land) from a StammdatenServiceClient, which is resolved through
 * ResolveWebservice at the start of the call, and returns the reply unboxed as IList<Land>.
 */
using System.Collections.Generic;
using Vallalia.Data.Online;
using Vallalia.Data.Online.WebStamm;
using Vallalia.Data.Stammdaten;
using DrariRia;

namespace Vallalia.Data.Stammdaten.Online.Repositories
{
    public class LandRepository : OnlineRepositoryBase, ILandRepository
    {
        /// <summary>
        /// Konstruktor
        /// </summary>
        /// <param name="dataFactory"></param>
        public LandRepository(OnlineDataFactory dataFactory)
            : base(dataFactory)
        {
        }

        #region ILandRepository Members

        /// <summary>
        /// Takes no parameters, so no mandant or archive filter is applied at this level.
        /// </summary>
        public IList<Land> GetLaender()
        {
            var service = this.ResolveWebservice<StammdatenServiceClient>();
            return service.GetLaender().UnBox<IList<Land>>();
        }

        #endregion
    }
}
