/*
 * Orders KassenBericht objects ascending by Datum through its less-than and equality operators,
 * returning -1, 0 or 1.
 */
using System.Collections.Generic;

using Vallalia.Rechnungswesen.Kassenbuch;

namespace Vallalia.Rechnungswesen.Kassenbuch
{
	public class KassenBerichtComparer : IComparer<KassenBericht>
	{
		#region IComparer<KassenBericht> Members

		public int Compare(KassenBericht x, KassenBericht y)
		{
			if (x.Datum < y.Datum)
				return -1;

			if (x.Datum == y.Datum)
				return 0;

			return 1;
		}

		#endregion
	}
}
