namespace Vallalia.Kanzlei.Reflection
{
	/// <summary>
	/// The area of the program that holds a document reference (<see cref="DokumentContainerInfo.Bereich"/>).
	/// Kein: the reference belongs to no area shown to the user.
	/// </summary>
	public enum DokumentContainer
	{
		Kein = 0,
		Abschluss,
		Anlag,
		BilanzBuchung,
		Cockpit,
		Dokument,
		Elster,
		Faktura,
		Freizeichnungsportal,
		Konto,
		Mahnungen,
		Mandant,
		Mandantendatenbank,
		Personenstammdaten,
		Postbuch,
		Steuerberechnung,
		Textanlagen,
		Vorgang,
		Vorgangsverwaltung,
		WebLizenzTransaktion,
		Workflow,
	}
}
