using System;

namespace Vallalia
{
	/// <summary>
	/// Where a stored document came from.
	/// </summary>
	[Serializable]
	public enum DokumentHerkunft
	{
		Ohne = 0,
		Gescannt = 1,
		Export = 2,
		Pc = 3,
		Scanner = 4,
		KanzleiSoftware = 5,
		Generiert = 6,
		Textbausteine = 7,
		BenutzerdefiniertundExtern = 8,
		Auswertung_Sonstige = 9,
		AuswertungKostenstellen = 10,
		AfaAnlage = 11,
		SystemDokument = 12,
		KassenBuchung = 13,
		Created = 14,
		Mahnvorlage = 15,
		Manuell = 16,
		Erfasst = 17,
		TransferServerUpload = 18,
	}
}
