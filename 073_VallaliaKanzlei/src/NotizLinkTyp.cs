namespace Vallalia.Kanzlei
{
	/// <summary>
	/// The comment types of a note that link it to another object. The numbers are those of
	/// <see cref="Vallalia.NotizKommentarTyp"/>, so a stored type converts both ways.
	/// </summary>
	public enum NotizLinkTyp
	{
		TerminLink = Vallalia.NotizKommentarTyp.TerminErstellt,
		VorgangLink = Vallalia.NotizKommentarTyp.VorgangLink,
		PostbuchLink = Vallalia.NotizKommentarTyp.PostbuchLink,
		BescheidLink = Vallalia.NotizKommentarTyp.BescheidLink,
		MandAuftragLink = Vallalia.NotizKommentarTyp.MandAuftragLink,
		// Names the loading code uses for the same types
		Termin = TerminLink,
		Vorgang = VorgangLink,
		Postbuch = PostbuchLink,
		Bescheid = BescheidLink,
		Mandantenauftrag = MandAuftragLink,
	}
}
