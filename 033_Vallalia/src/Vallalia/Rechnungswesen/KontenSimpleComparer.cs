/*
 * Orders account references first by a fixed type rank, then by DisplayNummer. Numbers that parse
 * as long compare numerically and sort before non-numeric ones. The rank table is built on the
 * first comparison and reused afterwards.
 */
namespace Vallalia.Rechnungswesen
{
	using System;
	using System.Collections.Generic;
	using Vallalia.ComponentModel;

	/// <summary>
	/// Vergleich von 2 Konten-Referenzen:
	/// </summary>
	/// <remarks>
	/// Konten werden nach Typ, impliziten Konten und Nummer sortiert.
	/// </remarks>
	/// <typeparam name="T"></typeparam>
	[Serializable()]
	public class KontenSimpleComparer<T> : IComparer<T> where T : IKontoSimple
	{

		private Dictionary<KontenTypen, int> typSortIdx;

		public int Compare(T x, T y)
		{
			// nach Typ
			var r = GetTypSortIdx(x.Typ).CompareTo(GetTypSortIdx(y.Typ));
			if (r != 0) { return r; }

			var nx = x.DisplayNummer; 
			var isnx = long.TryParse(nx, out var lnx);
			var ny = y.DisplayNummer;
			var isny = long.TryParse(ny, out var lny);
			// Example: "9" sorts before "10" although text order would put "10" first, and "100"
			// sorts before "A1".
			if (isnx && isny) { return lnx.CompareTo(lny); }
			if (isnx) { return -1; }
			if (isny) { return +1; }
			return nx.CompareTo(ny);
		}

		private int GetTypSortIdx(KontenTypen typ)
		{
			if (typSortIdx == null)
			{
				typSortIdx = new Dictionary<KontenTypen, int>();
				// Ranks are Sachkonto 0, Debitor 1 and Kreditor 2, then each other enum member in
				// Enum.GetValues order. A value outside the enum gets 0 from TryGetValue, the same
				// rank as Sachkonto.
				typSortIdx.Add(KontenTypen.Sachkonto, typSortIdx.Count);
				typSortIdx.Add(KontenTypen.Debitor, typSortIdx.Count);
				typSortIdx.Add(KontenTypen.Kreditor, typSortIdx.Count);
				foreach (KontenTypen t in Enum.GetValues(typeof(KontenTypen)))
				{
					if (!typSortIdx.ContainsKey(t))
					{
						typSortIdx.Add(t, typSortIdx.Count);
					}
				}
			}
			typSortIdx.TryGetValue(typ, out var result);
			return result;
		}

	}
}
