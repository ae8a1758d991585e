using System;

namespace DrariRia
{
	/// <summary>
	/// EventArgs für das Editieren von Personen-Zusatzinformationen (DrariRia.KundeninfoWertPerson).
	/// </summary>
	public class EditKundeninfoWertPersonEventArgs : EventArgs
	{
		/// <summary>
		/// Erstellt ein neues EditKundeninfoWertPersonEventArgs-Objekt.
		/// </summary>
		/// <param name="kiwp">Objekt der zu editierenden Personen-Zusatzinformation.</param>
		public EditKundeninfoWertPersonEventArgs(KundeninfoWertPerson kiwp)
		{
			Wert = kiwp;
		}

		/// <summary>
		/// Read-only: handlers see the same person info object the raiser passed in, so edits to it
		/// are visible to the raiser.
		/// </summary>
		public KundeninfoWertPerson Wert { get; }
	}
}
