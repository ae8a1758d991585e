/*
 * Offers two fixed sort directions, each pairing a German label with a flag that is true only for
 * Absteigend. The constructor is private, so no code outside the class can add further choices.
 */
namespace Vallalia.Rechnungswesen
{
	internal sealed class DisplayableSort
	{
		internal static readonly DisplayableSort Aufsteigend = new DisplayableSort("Aufsteigend", false);
		internal static readonly DisplayableSort Absteigend = new DisplayableSort("Absteigend", true);

		private readonly string bezeichnung;
		private readonly bool descending;

		private DisplayableSort(string bezeichnung, bool descending)
		{
			this.bezeichnung = bezeichnung;
			this.descending = descending;
		}

		public string Bezeichnung
		{
			get { return bezeichnung; }
		}

		public bool Descending
		{
			get { return descending; }
		}

		/// <summary>
		/// Builds a new array on each call with Aufsteigend first.
		/// </summary>
		internal static DisplayableSort[] GetItems()
		{
			return new DisplayableSort[] { Aufsteigend, Absteigend };
		}
	}
}
