/*
 * Orders settings groups: entries with a MandantId come before those without, and different
 * Mandanten sort by Mandant.Nummer when both are loaded, else by MandantId. Ties end with
 * Bezeichnung, ignoring case.
 */
using System.Collections.Generic;

namespace Vallalia.Rechnungswesen
{
	/// <summary>
	/// Vergleiche die Einstellungen untereinnander.
	/// </summary>
	/// <typeparam name="T">Typ T.</typeparam>
	public sealed class ReportSettingsGroupBaseComparer<T> : IComparer<T>
		where T : ReportSettingsGroupBase
	{
		/// <inheritdoc/>
		/// <see cref="IComparer{T}.Compare(T, T)"/> 
		public int Compare(T x, T y)
		{
			if (x.MandantId != 0 && y.MandantId == 0)
				return -1;
			else if (x.MandantId == 0 && y.MandantId != 0)
				return 1;
			else if (x.MandantId != 0 && y.MandantId != 0 && x.MandantId != y.MandantId)
			{
				int cmp;
				if (x.Mandant != null && y.Mandant != null)
					cmp = x.Mandant.Nummer.CompareTo(y.Mandant.Nummer);
				else
					cmp = x.MandantId.CompareTo(y.MandantId);
				if (cmp != 0)
					return cmp;
			}
			else if (x.ArchivKz != ArchivKennzeichnen.None && y.ArchivKz != ArchivKennzeichnen.None && x.ArchivKz != y.ArchivKz)
			{
				// Reached only when both MandantIds are 0 or equal; of two differing archive
				// marks, Vallalia sorts first, and any other pair falls through to Bezeichnung.
				if (x.ArchivKz == ArchivKennzeichnen.Vallalia)
					return -1;
				else if (y.ArchivKz == ArchivKennzeichnen.Vallalia)
					return 1;
			}
			return string.Compare(x.Bezeichnung, y.Bezeichnung, System.StringComparison.OrdinalIgnoreCase);
		}
	}
}
