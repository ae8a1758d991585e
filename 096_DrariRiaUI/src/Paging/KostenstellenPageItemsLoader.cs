using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Vallalia.Common.Ui.Paging;
using Vallalia.Data;
using Vallalia.Data.Stammdaten.Repositories;
using Vallalia.Rechnungswesen;

namespace DrariRia.UI.Paging
{
    /// <summary>
    /// Loads the cost centres (or cost units) of a client that match the search text. The repository
    /// offers no count query, so the whole result is loaded once, in the background, when the loader
    /// is created; pages are cut from it.
    /// </summary>
    internal class KostenstellenPageItemsLoader : IPageItemsLoader<ISearchResult>
    {
        private readonly Task<IList<ISearchResult>> _taskItems;

        public KostenstellenPageItemsLoader(long mandantId, string searchText, KostenstelleSearchParameters parameters, bool isTraeger)
        {
            _taskItems = Task.Run(() =>
            {
                using (var repo = DataFactoryRegistrar.ResolveRepository<IKostenstelleRepository>())
                {
                    return isTraeger
                        ? repo.SearchKostentraeger(mandantId, searchText, int.MaxValue, parameters)
                        : repo.SearchKostenstellen(mandantId, searchText, int.MaxValue, parameters);
                }
            });
        }

        IEnumerable IPageItemsLoader.GetPageItems(int pageIndex, int pageSize)
        {
            return GetPageItems(pageIndex, pageSize);
        }

        public IEnumerable<ISearchResult> GetPageItems(int pageIndex, int pageSize)
        {
            return (_taskItems.AwaitedResult(true) ?? new List<ISearchResult>()).Skip(pageIndex * pageSize).Take(pageSize).ToList();
        }

        public int GetItemsCount()
        {
            return _taskItems.AwaitedResult(true)?.Count ?? 0;
        }
    }
}
