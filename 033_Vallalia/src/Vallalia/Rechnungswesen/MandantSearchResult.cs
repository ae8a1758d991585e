/*
 * Immutable search hit for a Mandant; the constructor stores the number both as long Nummer and as
 * its string form Number.
 */
namespace Vallalia.Rechnungswesen
{
	using System;

	[Serializable]
	public sealed class MandantSearchResult : Vallalia.Data.ISearchResult
	{
		public MandantSearchResult(long id, long nummer, string bezeichnung)
		{
			this.Id = id;
			this.Number = nummer.ToString();
			this.Nummer = nummer;
			this.Name = bezeichnung;
		}

		public long Id { get; }

		public string Number { get; }

		public long Nummer { get; }

		public string Name { get; }
	}
}
