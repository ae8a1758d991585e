// Aus dem Aufrufer (NotizManager.SaveKommentare) geschrieben.
using System.Collections.Generic;

namespace Vallalia.Kanzlei
{
	/// <summary>
	/// Vergleiche der Vorgangskommentare.
	/// </summary>
	public static class NotizKommentarComparer
	{
		/// <summary>
		/// Nach dem Erstellungsdatum, das älteste zuerst.
		/// </summary>
		public static readonly IComparer<NotizKommentar> DateAscending =
			Comparer<NotizKommentar>.Create((a, b) => a.ErstelltAm.CompareTo(b.ErstelltAm));
	}
}
