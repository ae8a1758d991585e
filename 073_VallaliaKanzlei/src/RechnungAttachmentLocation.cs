namespace Vallalia.Kanzlei
{
	/// <summary>
	/// Der Ort, an dem der Inhalt eines <see cref="RechnungAttachment">Rechnungsanhangs</see> gespeichert ist.
	/// Ohne Angabe (0) liegt er in der lokalen Vorgangsdatenbank des Bereichs.
	/// </summary>
	public enum RechnungAttachmentLocation
	{
		/// <summary>Auf dem Archivserver (MySQL).</summary>
		MySql = 1,

		/// <summary>In der PostgreSQL-Datenbank.</summary>
		PostgreSql = 2,
	}
}
