/*
 * Orders KassenBuchung objects ascending by Beleg through its less-than and equality operators;
 * equal Beleg values compare as 0.
 */
using System.Collections.Generic;

using Vallalia.Rechnungswesen.Kassenbuch;

namespace Vallalia.Rechnungswesen.Kassenbuch
{
	public class KassenBuchungComparer : IComparer<KassenBuchung>
	{
		#region IComparer<KassenBuchung> Members

		public int Compare(KassenBuchung x, KassenBuchung y)
		{
			if (x.Beleg < y.Beleg)
				return -1;

			if (x.Beleg == y.Beleg)
				return 0;

			return 1;
		}
		
		#endregion
	}
}
