/*
 * Loads bank search results page by page for a pager, using a fixed search text and one shared
 * parameter object. The total count is queried once, on a task started in the constructor, so it
 * runs alongside the page loads. Each page request opens its own repository.
 */
using System.Collections;
using System.Collections.Generic;

using Vallalia.Common.Ui.Paging;
using Vallalia.Data;
using Vallalia.Data.Stammdaten.Repositories;



namespace DrariRia.UI.Paging
{
    internal sealed class BankenPageItemsLoader : IPageItemsLoader<BankSearchResult>
    {
        /// <summary>
        /// This task is started in the constructor and read only through GetItemsCount, so the
        /// count query runs at most once per loader.
        /// </summary>
        private readonly System.Threading.Tasks.Task<int> _taskItemCount;
        private readonly string _searchText;
        private readonly BankSearchParameters _parameters;

        public BankenPageItemsLoader(string searchText, BankSearchParameters parameters)
        {
            _searchText = searchText;
            _parameters = parameters;

            _taskItemCount = new System.Threading.Tasks.Task<int>(() =>
            {
                using (var repo = DataFactoryRegistrar.ResolveRepository<IBankRepository>())
                {
                    return repo.GetSearchResultCount(_searchText, _parameters);
                }
            });

            _taskItemCount.Start();
        }

        #region IPageItemsLoader members
        IEnumerable IPageItemsLoader.GetPageItems(int pageIndex, int pageSize)
        {
            return GetPageItems(pageIndex, pageSize);
        }

        public IEnumerable<BankSearchResult> GetPageItems(int pageIndex, int pageSize)
        {
            // Rows to skip are the page index times the page size, so page 2 of 20 skips 40 rows.
            // The shared parameter object is changed in place.
            _parameters.SkipRows = pageIndex * pageSize;
            using (var repo = DataFactoryRegistrar.ResolveRepository<IBankRepository>())
            {
                return repo.SearchBanken(_searchText, pageSize, _parameters);
            }
        }

        public int GetItemsCount()
        {
            return System.Threading.Tasks.TaskHelper.AwaitedResult(_taskItemCount, true);
        }
        #endregion
    }
}
