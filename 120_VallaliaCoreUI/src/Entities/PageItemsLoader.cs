/*
 * Base class for loading items page by page: subclasses supply each page and start a count task,
 * and the non-generic interface call forwards to the typed page method.
 */
using System.Collections;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Vallalia.Core.UI.Entities
{
    public abstract class PageItemsLoader<T> : IPageItemsLoader<T>
    {
        public int GetItemsCount()
        {
            // Blocks until the count task finishes; while a subclass has not yet assigned
            // TaskItemCount, the count is 0.
            return TaskItemCount?.Result ?? 0;
        }

        public abstract IEnumerable<T> GetPageItems(int pageIndex, int pageSize);

        IEnumerable IPageItemsLoader.GetPageItems(int pageIndex, int pageSize)
        {
            return GetPageItems(pageIndex, pageSize);
        }

        protected Task<int> TaskItemCount;
    }
}
