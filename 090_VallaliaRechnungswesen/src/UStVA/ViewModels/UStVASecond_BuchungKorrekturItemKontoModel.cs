/*
 * Plain data holder with five values that code in the same assembly can set and any caller can
 * read.
 */
namespace Vallalia.Rechnungswesen.UStVA.ViewModels
{
	internal sealed class UStVASecond_BuchungKorrekturItemKontoModel
	{
		public string KontoNr { get; internal set; }

		public decimal Bemessungsgrundlage { get; internal set; }

		public decimal Betrag { get; internal set; }

		public string Typ { get; internal set; }

		public int? StsNr { get; internal set; }
	}
}
