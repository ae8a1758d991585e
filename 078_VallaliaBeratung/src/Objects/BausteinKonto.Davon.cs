using System.Collections.Generic;
using System.Linq;

namespace Vallalia.Beratung.Objects
{
	// The member that needs Baustein (out with the Baustein cluster); written for BausteinKuerzelBericht.
	public sealed partial class BausteinKonto
	{
		/// <summary>
		/// The numbers of the "of which" positions the account is assigned to: for a Pg account those of its current data
		/// (<see cref="BausteinKonten.CheckLoadDavonPositionen"/> loads them), for a Vb account the list "3;7;12" it carries.
		/// </summary>
		public List<int> GetDavonPositionen(Baustein baustein)
		{
			if (pgSachkonto != null)
			{
				if (pgSachkonto.CurrentDaten == null) return new List<int>();
				return pgSachkonto.CurrentDaten.DavonPositionen.Select(d => d.DavonNr).ToList();
			}
			if (vbSachkonto != null && !string.IsNullOrEmpty(vbSachkonto.DavonPositionen))
			{
				var result = new List<int>();
				foreach (string nr in vbSachkonto.DavonPositionen.Split(';'))
				{
					int davon;
					if (int.TryParse(nr.Trim(), out davon)) result.Add(davon);
				}
				return result;
			}
			return new List<int>();
		}
	}
}
