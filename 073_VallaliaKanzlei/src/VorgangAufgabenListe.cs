// Für diesen Build aus den Aufrufern (Notiz) geschrieben.
using System;

namespace Vallalia.Kanzlei
{
	/// <summary>
	/// Die Aufgabenliste eines Vorgangs.
	/// </summary>
	[Serializable]
	public class VorgangAufgabenListe : ProzAufgabenList
	{
		public bool HasPendingChanges
		{
			get { return Changed; }
		}

		public void ClearPendingChanges()
		{
			Changed = false;
		}
	}
}
