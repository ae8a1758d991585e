/*
 * Comparable search hit with a long Id, a display text and a search text.
 */
using System;

namespace Vallalia.Core.UI.Services
{
    public interface ISearchResult : IComparable
    {
        long Id { get;}

        string DisplayText { get;}

        string SearchText { get; }
    }
}
