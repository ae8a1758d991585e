using System.Collections.Generic;

namespace Vallalia.Data
{
	/// <summary>
	/// Implementation of the <see cref="IEqualityComparer{T}"/> interface for the <see cref="SearchResult"/> object.
	/// </summary>
	public class SearchResultComparer : IEqualityComparer<ISearchResult>
	{
		/// <summary>
		/// Determines whether the specified objects are equal.
		/// </summary>
		/// <param name="x">The first object to compare.</param>
		/// <param name="y">The second object to compare.</param>
		/// <returns><c>true</c> if the specified objects are equal, otherwise <c>false</c>.</returns>
		public bool Equals(ISearchResult x, ISearchResult y)
		{
			// Results without a positive id are never equal, not even to themselves, so unsaved
			// entries are never merged in distinct or set operations.
			if (x != null && x.Id > 0)
			{
				// A null y gives a null id, which never equals a long, so the result is false.
				return x.Id == y?.Id;
			}
			return false;
		}

		/// <summary>
		/// Returns a hash code for the specified object.
		/// </summary>
		/// <param name="obj">The <see cref="System.Object">Object</see> for which a hash code is to be returned.</param>
		/// <returns>A hash code for the specified object.</returns>
		public int GetHashCode(ISearchResult obj)
		{
			// Hashes by id only, matching Equals; a null obj throws here.
			return obj.Id.GetHashCode();
		}
	}
}
