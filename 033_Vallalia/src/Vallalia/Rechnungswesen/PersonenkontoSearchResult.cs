/*
 * Immutable search hit for a Personenkonto, fixed in the constructor: Id, number, the name passed
 * as bezeichnungFibu, the KontenTypen value and an integer ResultQuote.
 */
namespace Vallalia.Rechnungswesen
{
	using System;

	[Serializable]
	public sealed class PersonenkontoSearchResult : Vallalia.Data.ISearchResult
	{
		public PersonenkontoSearchResult(long id, string nummer, string bezeichnungFibu, KontenTypen typ, int resultQuote)
		{
			Id = id;
			Number = nummer;
			Name = bezeichnungFibu;
			Typ = typ;
			ResultQuote = resultQuote;
		}

		public long Id { get; }

		public string Number { get; }

		public string Name { get; }

		public KontenTypen Typ { get; }

		public int ResultQuote { get; }
	}
}
