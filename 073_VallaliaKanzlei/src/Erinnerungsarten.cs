using System;

namespace Vallalia.Kanzlei
{
	/// <summary>
	/// Art einer Erinnerung (<see cref="ErinnerungBase.Art"/>). Geschrieben nach dem Aufrufer; die Namen der Werte
	/// stehen nicht im ersten Commit, daher sind keine benannt.
	/// </summary>
	[Serializable]
	public enum Erinnerungsarten
	{
	}
}
