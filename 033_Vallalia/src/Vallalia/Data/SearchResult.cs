using System;

namespace Vallalia.Data
{
	/// <summary>
	/// Implementation of the <see cref="ISearchResult" />.
	/// </summary>
	[Serializable]
	public sealed class SearchResult : ISearchResult
	{
		#region ISearchResult
		/// <summary>
		/// The unique identifier of the deleted data referrer.
		/// </summary>
		public long Id { get; set; }
		/// <summary>
		/// The number of the deleted data referrer.
		/// </summary>
		public string Number { get; set; }
		/// <summary>
		/// The name of the deleted data referrer.
		/// </summary>
		public string Name { get; set; }
		#endregion ISearchResult

		/// <summary>
		/// Builds a placeholder for a referenced record that could not be found; ids of zero or
		/// below yield null, since they never denote a stored record.
		/// </summary>
		public static ISearchResult GetUnknown(long id, string name = "[Unbekannt]")
		{
			if (id <= 0) return null;
			return new Vallalia.Data.SearchResult { Id = id, Name = name };
		}
	}
}
