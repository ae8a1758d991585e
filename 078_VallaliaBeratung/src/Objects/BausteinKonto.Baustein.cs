using System.Collections.Generic;
using System.Linq;

namespace Vallalia.Beratung.Objects
{
	/// <summary>
	/// The part of the account that needs a <see cref="Baustein"/> (written from its caller
	/// BausteinKuerzelBericht; in the Baustein cluster).
	/// </summary>
	public sealed partial class BausteinKonto
	{
		/// <summary>
		/// The numbers of the "of which" positions the account is assigned to: for a PG general-ledger account those
		/// of its current data (loaded by <see cref="BausteinKonten.CheckLoadDavonPositionen"/>), for a VB account the
		/// numbers of its text ("3;7;12"); none for other accounts.
		/// </summary>
		public List<int> GetDavonPositionen(Baustein baustein)
		{
			if (pgSachkonto != null)
				return pgSachkonto.CurrentDaten == null || !pgSachkonto.CurrentDaten.DavonPositionenLoaded
					? new List<int>()
					: pgSachkonto.CurrentDaten.DavonPositionen.Select(p => p.DavonNr).ToList();
			if (vbSachkonto != null && !string.IsNullOrEmpty(vbSachkonto.DavonPositionen))
			{
				var nummern = new List<int>();
				foreach (string teil in vbSachkonto.DavonPositionen.Split(new[] { ';' }, System.StringSplitOptions.RemoveEmptyEntries))
				{
					if (int.TryParse(teil.Trim(), out int nummer))
						nummern.Add(nummer);
				}
				return nummern;
			}
			return new List<int>();
		}
	}
}
