/*
 * Wraps a client and exposes, through Jahre, a MandantGstJahre built once from that client at
 * construction.
 */
namespace Vallalia.Stamm
{
	public class MandantenGST
	{
		private readonly MandantGstJahre gstjahre;
		private readonly Mandant mand;
		public MandantenGST(Mandant Mand)
		{
			gstjahre = new MandantGstJahre(Mand);
			mand = Mand;
		}

		public MandantGstJahre Jahre
		{
			get { return gstjahre; }
		}

	}
}
