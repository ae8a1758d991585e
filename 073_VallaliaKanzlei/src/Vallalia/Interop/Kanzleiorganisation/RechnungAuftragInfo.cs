using System;

namespace Vallalia.Interop.Kanzleiorganisation
{
	/// <summary>
	/// Auftrag (Auftragscode und Veranlagungszeitraum), wie ihn eine Auftragsauswahl an die
	/// Rechnungsschreibung übergibt.
	/// </summary>
	[Serializable]
	public sealed class RechnungAuftragInfo
	{
		public RechnungAuftragInfo(string auftragscode, float vzr)
		{
			Auftragscode = auftragscode;
			VZR = vzr;
		}

		public string Auftragscode { get; }

		public float VZR { get; }
	}
}
