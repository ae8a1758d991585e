namespace Vallalia.Data
{
	/// <summary>
	/// One hit of a search over stored records: the record's id, its number and its name.
	/// </summary>
	public interface ISearchResult
	{
		long Id { get; }

		string Number { get; }

		string Name { get; }
	}
}
