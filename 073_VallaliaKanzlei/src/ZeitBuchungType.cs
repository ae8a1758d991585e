using System;

namespace Vallalia.Kanzlei
{
	/// <summary>
	/// Status einer Zeitbuchung (<see cref="ZeitBuchung"/>), wie ZeitErfassungManager sie als Zahl aus der Datenbank liest.
	/// Geschrieben nach dem Aufrufer; die Namen der Werte stehen nicht im ersten Commit, daher sind keine benannt.
	/// </summary>
	[Serializable]
	public enum ZeitBuchungType
	{
	}
}
