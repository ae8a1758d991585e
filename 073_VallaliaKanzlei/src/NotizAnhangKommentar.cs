// Aus dem Aufrufer (NotizManager.LoadDokumente) geschrieben.
using System;

namespace Vallalia.Kanzlei
{
	/// <summary>
	/// Ein Eintrag im Verlauf des Vorgangs für einen Anhang; er wird beim Laden gebildet und nicht gespeichert.
	/// </summary>
	[Serializable]
	public class NotizAnhangKommentar : NotizKommentar
	{
		public NotizAnhangKommentar(NotizAnhang anhang, string initialen)
			: base(anhang.Notiz)
		{
			Anhang = anhang;
			BeginInit();
			Typ = NotizKommentarTyp.AnhangHinzu;
			Id = anhang.Id;
			ErstelltAm = anhang.Datum;
			ErstelltVon = initialen;
			EndInit();
			Changed = false;
		}

		public NotizAnhang Anhang { get; }

		protected override string DefaultKommentar
		{
			get { return Vallalia.Text.Rtf.AddRtfHeader(@"Anhang {\b " + Anhang.FileName + "} hinzugefügt"); }
		}
	}
}
