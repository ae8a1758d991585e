using System.Collections.Generic;
using System.Linq;
using Vallalia.Rechnungswesen;

namespace Vallalia.Beratung.Objects
{
	// The members that need Baustein (out with the Baustein cluster); written for BausteinKuerzelBericht.
	public sealed partial class BausteinKonten
	{
		/// <summary>
		/// Loads the "of which" assignments of the Pg accounts among <paramref name="konten"/> that are not loaded yet,
		/// in one call; Vb accounts carry theirs in the account itself.
		/// </summary>
		public static void CheckLoadDavonPositionen(Baustein baustein, IEnumerable<BausteinKonto> konten)
		{
			List<Sachkonto> offen = konten.Where(k => k.PgSachkonto != null && k.PgSachkonto.CurrentDaten != null && !k.PgSachkonto.CurrentDaten.DavonPositionenLoaded)
				.Select(k => k.PgSachkonto).Distinct().ToList();
			if (offen.Count > 0)
				baustein.GetManagerPoolEx().GetManager<SachkontenManager>().LoadSachkontodatenDavonPositionen(offen);
		}
	}
}
