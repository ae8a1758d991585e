namespace Vallalia.ComponentModel
{
	public interface IRtfContentProvider
	{
		/// <summary>
		/// Überprüft ob Informationen für die Zeile vorhanden sind.
		/// </summary>
		/// <param name="name">The name of the column.</param>
		/// <param name="rtfText">Text im RichTextFormat.</param>
		/// <returns>Gibt true wenn Daten vorhanden sind, ansonsten false.</returns>
		bool TryGetContent(string name, out string rtfText);

		/// <summary>
		/// Keyed by column name like TryGetContent; tells whether that column's text is to be
		/// treated as RTF.
		/// </summary>
		bool IsRtfFormat(string columnName);
	}
}
