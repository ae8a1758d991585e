/*
 * Loads items in pages and reports a total count. The generic form re-declares GetPageItems with a
 * typed result, so implementers must supply both versions.
 */
using System.Collections;
using System.Collections.Generic;

namespace Vallalia.Core.UI.Entities
{
    public interface IPageItemsLoader
    {
        int GetItemsCount();
        IEnumerable GetPageItems(int pageIndex, int pageSize);
    }

    public interface IPageItemsLoader<out T> : IPageItemsLoader
    {
        new IEnumerable<T> GetPageItems(int pageIndex, int pageSize);
    }
}
