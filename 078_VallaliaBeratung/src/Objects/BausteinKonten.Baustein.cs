using System.Collections.Generic;
using System.Linq;

using Vallalia.Rechnungswesen;

namespace Vallalia.Beratung.Objects
{
	/// <summary>
	/// The part of the account list that needs a <see cref="Baustein"/> (written from its caller
	/// BausteinKuerzelBericht; in the Baustein cluster).
	/// </summary>
	public sealed partial class BausteinKonten
	{
		/// <summary>
		/// Loads the "of which" positions of those PG general-ledger accounts whose current data do not have them yet.
		/// VB accounts carry theirs as text.
		/// </summary>
		public static void CheckLoadDavonPositionen(Baustein baustein, IEnumerable<BausteinKonto> konten)
		{
			List<Sachkonto> fehlend = konten
				.Where(k => k.PgSachkonto != null && k.PgSachkonto.CurrentDaten != null && !k.PgSachkonto.CurrentDaten.DavonPositionenLoaded)
				.Select(k => k.PgSachkonto).Distinct().ToList();
			if (fehlend.Count > 0)
				baustein.GetManagerPoolEx().GetManager<SachkontenManager>().LoadSachkontodatenDavonPositionen(fehlend);
		}
	}
}
