/*
 * Task-based selection that takes an IntPtr owner and a given ISearchResult.
 */
using System;
using System.Threading.Tasks;

namespace Vallalia.Core.UI.Services
{
    public interface ISelectionDataProviderAsync
    {
        Task<ISearchResult> Select(IntPtr owner, ISearchResult selectedItem);
    }
}
