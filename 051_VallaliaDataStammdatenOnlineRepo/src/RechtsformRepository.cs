/*
 * Takes the place of the Rechtsform repository in online mode, but no member contacts a web
 * service. Apart from the constructor, every member throws NotImplementedException: the load and
 * search methods, the save and remove methods, and the methods that return search results or
 * counts. Callers must therefore not depend on this repository for any Rechtsform data in online
 * mode.
 */
using Vallalia.Data.Online;
using Vallalia.Data.Stammdaten.Repositories;
using DrariRia;
using System.Collections.Generic;
using System.Threading;

namespace Vallalia.Data.Stammdaten.Online.Repositories
{
    public class RechtsformRepository : OnlineRepositoryBase, IRechtsformRepository
    {
        public RechtsformRepository(OnlineDataFactory dataFactory) : base(dataFactory)
        {
        }

        public List<Rechtsform> LoadRechtsformen()
        {
            throw new System.NotImplementedException();
        }

        /// <summary>
        /// Throws before the mandant argument is used.
        /// </summary>
        public List<Rechtsform> LoadRechtsformenValidWithMandantentyp(Mandant mandant)
        {
            throw new System.NotImplementedException();
        }

        public int GetSearchResultCount(string searchText, RechtsformSearchParameters parameters = null, CancellationToken cancellationToken = default(CancellationToken))
        {
            throw new System.NotImplementedException();
        }

        public Rechtsform ReadRechtsform(long id)
        {
            throw new System.NotImplementedException();
        }

        public bool SaveRechtsform(Rechtsform rechtsform)
        {
            throw new System.NotImplementedException();
        }

        public Rechtsform GetEditableRechtsform(long id)
        {
            throw new System.NotImplementedException();
        }

        /// <summary>
        /// Neither SaveRechtsform nor SaveRechtsformAndGetId returns a result; both throw.
        /// </summary>
        public long SaveRechtsformAndGetId(Rechtsform rechtsform)
        {
            throw new System.NotImplementedException();
        }

        public RechtsformSearchResult GetRechtsformSearchResult(long id)
        {
            throw new System.NotImplementedException();
        }

        public Dictionary<long, Rechtsform> LoadUsedRechtsformen()
        {
            throw new System.NotImplementedException();
        }

        /// <summary>
        /// Throws for any list of fachbereich ids, including an empty one.
        /// </summary>
        public Dictionary<long, List<IFBVorlagenGruppeBausteine>> LoadVorlagenBerBausteine(IList<long> fachbereichIdList)
        {
            throw new System.NotImplementedException();
        }

        public IList<RechtsformSearchResult> SearchRechtsformen(string searchText, int maxResult, RechtsformSearchParameters parameters = null, CancellationToken cancellationToken = default(CancellationToken))
        {
            throw new System.NotImplementedException();
        }

        /// <summary>
        /// Throws, so no Rechtsform can be removed through this repository.
        /// </summary>
        public bool RemoveItem(long id)
        {
            throw new System.NotImplementedException();
        }
    }
}
