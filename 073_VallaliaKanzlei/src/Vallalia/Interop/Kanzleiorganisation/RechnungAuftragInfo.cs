namespace Vallalia.Interop.Kanzleiorganisation
{
	/// <summary>
	/// Auftragscode und Veranlagungszeitraum eines abzurechnenden Mandantenauftrags, wie sie die Auftragsauswahl weitergibt.
	/// </summary>
	public sealed class RechnungAuftragInfo
	{
		public RechnungAuftragInfo(string auftragscode, float vzr)
		{
			Auftragscode = auftragscode;
			VZR = vzr;
		}

		public string Auftragscode { get; private set; }

		public float VZR { get; private set; }
	}
}
