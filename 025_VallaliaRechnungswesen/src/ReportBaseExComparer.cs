using System;
using System.Collections.Generic;
using Vallalia.Rechnungswesen.Design;

namespace Vallalia.Rechnungswesen
{
	/// <summary>
	/// Vergleicht Auswertungen nach Typ, Untertyp, Kategorie und Bezeichnung.
	/// </summary>
	/// <typeparam name="T">Typ T.</typeparam>
	public sealed class ReportBaseExComparer<T> : IComparer<T>
		where T : ReportBaseEx
	{
		// true: innerhalb der Kategorie nach Bezeichnung (Standardsortierung), false: nach Id (Reihenfolge des Anlegens).
		private readonly bool standardSortierung;

		public ReportBaseExComparer(bool standardSortierung)
		{
			this.standardSortierung = standardSortierung;
		}

		/// <inheritdoc/>
		public int Compare(T x, T y)
		{
			if (ReferenceEquals(x, y))
				return 0;
			if (x == null)
				return -1;
			if (y == null)
				return 1;

			// Typ, Untertyp und Kategorie bilden die Knoten der Auswahllisten.
			int cmp = CompareOnlyTypes(x, y, false);
			if (cmp == 0)
				cmp = string.Compare(x.Kategorie ?? string.Empty, y.Kategorie ?? string.Empty, StringComparison.OrdinalIgnoreCase);
			if (cmp != 0)
				return cmp;

			return standardSortierung
				? string.Compare(x.Bezeichnung, y.Bezeichnung, StringComparison.OrdinalIgnoreCase)
				: x.Id.CompareTo(y.Id);
		}

		/// <summary>
		/// Vergleicht zwei Auswertungstypen (absteigend, wenn gewünscht).
		/// </summary>
		public int CompareType(ReportTypes x, ReportTypes y, bool absteigend)
		{
			int cmp = ((int)x).CompareTo((int)y);
			return absteigend ? -cmp : cmp;
		}

		/// <summary>
		/// Vergleicht zwei Auswertungen nur nach Typ und Untertyp.
		/// </summary>
		public int CompareOnlyTypes(T x, T y, bool absteigend)
		{
			int cmp = CompareType(x.Type, y.Type, false);
			if (cmp == 0)
			{
				Enum ux = x.UnderlyingTyp;
				Enum uy = y.UnderlyingTyp;
				if (ux == null || uy == null)
					cmp = (ux == null ? 0 : 1) - (uy == null ? 0 : 1);
				else if (ux.GetType() != uy.GetType())
					cmp = string.CompareOrdinal(ux.GetType().FullName, uy.GetType().FullName);
				else
					cmp = Convert.ToInt64(ux).CompareTo(Convert.ToInt64(uy));
			}
			return absteigend ? -cmp : cmp;
		}
	}
}
