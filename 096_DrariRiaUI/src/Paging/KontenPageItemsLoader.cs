using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Vallalia.Common.Ui.Paging;
using Vallalia.Data;
using Vallalia.Data.Stammdaten.Repositories;
using Vallalia.Rechnungswesen;
using DrariRia;

namespace DrariRia.UI.Paging
{
    /// <summary>
    /// Loads one page of account search results of a financial year per call; the total count is
    /// queried once, in the background, when the loader is created (as MandantenPageItemsLoader).
    /// </summary>
    internal class KontenPageItemsLoader : IPageItemsLoader<KontoSearchResult>
    {
        private readonly Task<int> _taskItemCount;
        private readonly Wirtschaftsjahr _wj;
        private readonly string _searchText;
        private readonly KontoSearchParameters _parameters;

        public KontenPageItemsLoader(Wirtschaftsjahr wj, string searchText, KontoSearchParameters parameters)
        {
            _wj = wj;
            _searchText = searchText;
            _parameters = parameters ?? new KontoSearchParameters();
            _taskItemCount = new Task<int>(() =>
            {
                using (var repo = DataFactoryRegistrar.ResolveRepository<IKontoRepository>())
                {
                    return repo.GetSearchResultCount(_wj, _searchText, _parameters);
                }
            });
            _taskItemCount.Start();
        }

        IEnumerable IPageItemsLoader.GetPageItems(int pageIndex, int pageSize)
        {
            return GetPageItems(pageIndex, pageSize);
        }

        public IEnumerable<KontoSearchResult> GetPageItems(int pageIndex, int pageSize)
        {
            _parameters.SkipRows = pageIndex * pageSize;
            using (var repo = DataFactoryRegistrar.ResolveRepository<IKontoRepository>())
            {
                return repo.SearchKonten(_wj, _searchText, pageSize, _parameters).Select(x => x.Value).ToList();
            }
        }

        public int GetItemsCount()
        {
            return _taskItemCount.AwaitedResult(true);
        }
    }
}
