/*
 * State of a paged list. The loader is set through SetItemsLoader, which reloads the items unless
 * reloadItems is false. It exposes the page index with its maximum, a page number, the page size
 * and its choices, a formatted paging text, the loaded items, their count and a loading flag.
 */
using System.Collections;
using System.Collections.Generic;

namespace Vallalia.Common.Ui.Paging
{
    public interface IPagingData
    {
        void SetItemsLoader(IPageItemsLoader loader, bool reloadItems = true);

        int PageIndex { get; set; }
        int MaxPageIndex { get; }
        int PageNumber { get; }

        int PageSize { get; set; }
        ICollection<KeyValuePair<int, string>> PageSizes { get; }

        string PagingTextFormat { get; set; }
        string PagingText { get; }

        IEnumerable ItemsSource { get; }

        int ItemsCount { get; }

        bool IsLoading { get; }

        void Reload();
    }
}
