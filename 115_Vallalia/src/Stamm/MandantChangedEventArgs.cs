using System;

namespace Vallalia.Stamm
{
	/// <summary>
	/// Daten des Ereignisses <see cref="MandantChangedEventHandler"/> (ein Mandant wurde geändert).
	/// Nach dem Delegaten geschrieben; kein Aufrufer liest weitere Mitglieder.
	/// </summary>
	public class MandantChangedEventArgs : EventArgs
	{
	}
}
