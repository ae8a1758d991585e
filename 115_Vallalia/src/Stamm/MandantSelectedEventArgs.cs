using System;

namespace Vallalia.Stamm
{
	/// <summary>
	/// Daten des Ereignisses <see cref="MandantSelectedEventHandler"/> (ein Mandant wurde ausgewählt).
	/// Nach dem Delegaten geschrieben; kein Aufrufer liest weitere Mitglieder.
	/// </summary>
	public class MandantSelectedEventArgs : EventArgs
	{
	}
}
