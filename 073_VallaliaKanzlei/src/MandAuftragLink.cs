// Aus dem Aufrufer (NotizManager.AddAuftragLink/LoadKommentare) geschrieben.
using System;

namespace Vallalia.Kanzlei
{
	/// <summary>
	/// Stellt eine Verbindung zwischen einer Notiz und einem Mandantenauftrag dar (Adresscode, Auftragscode und Bereich in Id1).
	/// </summary>
	[Serializable]
	public class MandAuftragLink : LinkKommentar
	{
		public MandAuftragLink(NotizBase parent)
			: base(NotizLinkTyp.MandAuftragLink, parent)
		{
		}

		internal MandAuftragLink(long parentId, IBereichAuftrag auftrag)
			: base(NotizLinkTyp.MandAuftragLink, parentId)
		{
			if (auftrag == null)
				throw new ArgumentNullException(nameof(auftrag));
			Adresscode = auftrag.Adresscode;
			Auftragscode = auftrag.Auftragscode;
			// guess: the area of the order is kept in Id1, as the other links keep their key there
			Id1 = auftrag.BereichNr;
		}

		protected override string DefaultKommentar
		{
			get { return Vallalia.Text.Rtf.AddRtfHeader(@"Siehe {\b Auftrag " + Auftragscode + "} (" + Adresscode + ")"); }
		}
	}
}
