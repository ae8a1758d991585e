using System;
using System.Runtime.InteropServices;

namespace Vallalia.Security
{
	/// <summary>
	/// Rückruf-Schnittstelle eines COM-Programms, das über den Wechsel des angemeldeten
	/// Benutzers informiert wird (aus dem Aufrufer <see cref="UserAgent"/> geschrieben).
	/// </summary>
	[ComVisible(true)]
	public interface IUserAgentComClient
	{
		/// <summary>Der angemeldete Benutzer hat gewechselt (0 und null: niemand angemeldet).</summary>
		void UserChanged(Int32 sbNummer, String name);
	}
}
