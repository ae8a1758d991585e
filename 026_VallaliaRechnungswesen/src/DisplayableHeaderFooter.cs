/*
 * Holds the numeric id and the label of a header or footer entry, and sorts entries by label.
 */
using System;


namespace Vallalia.Rechnungswesen
{
	internal class DisplayableHeaderFooter : IComparable<DisplayableHeaderFooter>
	{
		private readonly long id;
		private readonly string bezeichnung;

		internal DisplayableHeaderFooter(long id, string bezeichnung)
		{
			this.id = id;
			this.bezeichnung = bezeichnung;
		}

		public long Id
		{
			get { return id; }
		}

		public string Bezeichnung
		{
			get { return bezeichnung; }
		}

		/// <summary>
		/// Ordinal comparison orders by UTF-16 code units, ignoring the current culture, so "Z"
		/// sorts before "a".
		/// </summary>
		public int CompareTo(DisplayableHeaderFooter other)
		{
			return string.CompareOrdinal(bezeichnung, other.bezeichnung);
		}
	}
}
