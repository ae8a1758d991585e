/*
 * Loads one page of items by page index and page size and reports the total item count. The
 * generic form hides the untyped GetPageItems with one that returns IEnumerable<T>.
 */
using System.Collections;
using System.Collections.Generic;

namespace Vallalia.Common.Ui.Paging
{
    public interface IPageItemsLoader
    {
        IEnumerable GetPageItems(int pageIndex, int pageSize);
        int GetItemsCount();
    }

    public interface IPageItemsLoader<out T> : IPageItemsLoader
    {
        new IEnumerable<T> GetPageItems(int pageIndex, int pageSize);
    }
}
