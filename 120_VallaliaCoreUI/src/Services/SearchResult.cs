/*
 * A search hit whose identity is its Id: equality and hashing use only Id, while ordering also
 * compares texts.
 */
using System;

namespace Vallalia.Core.UI.Services
{
    public class SearchResult : ISearchResult, IComparable
    {
        public long Id { get; set; }
        public string DisplayText { get; set; }
        public string SearchText { get; set; }

        public sealed override int GetHashCode()
        {
            return Id.GetHashCode();
        }

        public virtual int CompareTo(object obj)
        {
            SearchResult? other = obj as SearchResult;
            // Null or any other type makes this instance sort first.
            if (other is null)
                return -1;

            // The long difference is clamped so its sign survives the int cast, e.g. Id 5 against
            // 3 gives 2.
            if (Id != other.Id)
                return (int) Math.Min(int.MaxValue, Math.Max(int.MinValue, Id - other.Id));

            if (string.CompareOrdinal(DisplayText, other.DisplayText) != 0)
                return string.CompareOrdinal(DisplayText, other.DisplayText);

            if (string.CompareOrdinal(SearchText, other.SearchText) != 0)
                return string.CompareOrdinal(SearchText, other.SearchText);

            return 0;
        }

        public override bool Equals(object? obj)
        {
            // Any ISearchResult with the same Id counts as equal.
            return Id == (obj as ISearchResult)?.Id;
        }

        public override string ToString()
        {
            return DisplayText;
        }
    }
}
