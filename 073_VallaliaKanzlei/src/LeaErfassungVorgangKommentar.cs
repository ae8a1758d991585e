// Aus dem Aufrufer (NotizManager.LoadLeaErfassungen) geschrieben.
using System;

namespace Vallalia.Kanzlei
{
	/// <summary>
	/// Ein Eintrag im Verlauf des Vorgangs für eine Lea-Erfassung; er wird beim Laden gebildet und nicht gespeichert.
	/// </summary>
	[Serializable]
	public class LeaErfassungVorgangKommentar : NotizKommentar
	{
		public LeaErfassungVorgangKommentar(NotizBase vorgang, LeaErfassung erfassung)
			: base(vorgang)
		{
			Erfassung = erfassung ?? throw new ArgumentNullException(nameof(erfassung));
			BeginInit();
			Typ = NotizKommentarTyp.LeaErfassung;
			ErstelltAm = erfassung.BeginnDatum;
			EndInit();
			Changed = false;
		}

		public LeaErfassung Erfassung { get; }

		protected override string DefaultKommentar
		{
			get
			{
				return Vallalia.Text.Rtf.AddRtfHeader(@"Lea-Erfassung {\b " + Erfassung.Leistungsnummer + "} (" + Erfassung.Zeit.ToString(@"hh\:mm") + "): "
					+ (Erfassung.Text ?? string.Empty).Replace(@"\", @"\\").Replace("{", @"\{").Replace("}", @"\}"));
			}
		}
	}
}
