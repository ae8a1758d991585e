/*
 * Search filter for Mandant lookups: optional Id, number, name and rows to skip.
 */
namespace Vallalia.Rechnungswesen
{
	using System;

	[Serializable]
	public class MandantSearchParameters
	{
		public long? Id { get; set; }

		public int Nummer { get; set; }

		public string Name { get; set; }

		public int SkipRows { get; set; }
	}
}
