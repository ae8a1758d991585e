/*
 * Search hit for a Kostenstelle with group name and validity range; setting a date outside the
 * accepted years stores null instead.
 */
namespace Vallalia.Rechnungswesen
{
	using System;

	[Serializable]
	public sealed class KostenstelleSearchResult : Vallalia.Data.ISearchResult
	{
		public long Id { get; set; }

		public string Number { get; set; }

		public string Name { get; set; }

		public string GroupName { get; set; }

		private DateTime? _validFrom;
		public DateTime? ValidFrom
		{
			get { return this._validFrom; }
			set
			{
				// Keeps only years after 1900, so DateTime.MinValue becomes null.
				this._validFrom = value.HasValue && value.Value.Year > 1900 ? value : new DateTime?();
			}
		}

		private DateTime? _validTo;
		public DateTime? ValidTo
		{
			get { return this._validTo; }
			set
			{
				// Keeps only years 1901 to 2198; e.g. a date in 2199 becomes null.
				this._validTo = value.HasValue && value.Value.Year > 1900 && value.Value.Year < 2199 ? value : new DateTime?();
			}
		}
	}
}
