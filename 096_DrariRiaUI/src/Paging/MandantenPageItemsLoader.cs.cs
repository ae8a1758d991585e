/*
 * Loads client search results page by page for a paging control. The total count query starts in
 * the background at construction. Each page query runs on its own repository instance. The search
 * text is fixed per loader, and the parameters object is shared by the count query and every page
 * query.
 */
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
    internal class MandantenPageItemsLoader : IPageItemsLoader<MandantSearchResult>
    {
        private readonly Task<int> _taskItemCount;
        private MandantSearchParameters parameters;
        private readonly string searchText;

        public MandantenPageItemsLoader(string searchText, MandantSearchParameters parameters)
        {
            this.searchText = searchText;
            this.parameters = parameters;
            // The count runs on its own repository inside a task that starts at once, so the count
            // is usually ready by the time the pager asks for it.
            this._taskItemCount = new Task<int>(() =>
            {
                using (var repo = DataFactoryRegistrar.ResolveRepository<IMandantRepository>())
                {
                    return repo.GetSearchResultCount(this.searchText, this.parameters);
                }
            });
            this._taskItemCount.Start();
        }

        IEnumerable IPageItemsLoader.GetPageItems(int pageIndex, int pageSize)
        {
            return GetPageItems(pageIndex, pageSize);
        }

        /// <summary>
        /// The number of rows to skip is computed from the page, for example page 2 with size 50
        /// skips 100. It is written into the shared parameters object that the caller passed in, so
        /// that object changes with each page request.
        /// </summary>
        public IEnumerable<MandantSearchResult> GetPageItems(int pageIndex, int pageSize)
        {
            this.parameters.SkipRows = pageIndex * pageSize;
            using (var repo = DataFactoryRegistrar.ResolveRepository<IMandantRepository>())
            {
                return repo
                    .SearchMandanten(searchText, pageSize, this.parameters)
                    .Select(x => x.Value);
            }
        }

        /// <summary>
        /// Returns the result of the count task started in the constructor, through AwaitedResult.
        /// </summary>
        public int GetItemsCount()
        {
            return _taskItemCount.AwaitedResult(true);
        }
    }
}
