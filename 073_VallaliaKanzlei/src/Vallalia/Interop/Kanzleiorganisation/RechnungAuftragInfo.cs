namespace Vallalia.Interop.Kanzleiorganisation
{
	/// <summary>
	/// One client job handed to the invoice module: job code and period (VZR as float, e.g. 2024.03).
	/// </summary>
	public class RechnungAuftragInfo
	{
		public RechnungAuftragInfo(string auftragscode, float vzr)
		{
			this.Auftragscode = auftragscode;
			this.VZR = vzr;
		}

		public string Auftragscode { get; }

		public float VZR { get; }
	}
}
