using System;

namespace Vallalia.Archiv.Kontenzuordnung
{
	using System;
	
	/// <summary>
	/// Ereignisbehandlung bei Änderung der Kontenzuordnung
	/// </summary>
	public delegate void KontenzuordnungChangedEventHandler(object sender, EventArgs e);
}
