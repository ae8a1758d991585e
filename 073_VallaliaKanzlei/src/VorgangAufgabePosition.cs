// Für diesen Build aus den Aufrufern (VorgangAufgabePositionComparer, NotizManager) geschrieben.
using System;

namespace Vallalia.Kanzlei
{
	/// <summary>
	/// Eine Position der Aufgabenliste eines Vorgangs.
	/// </summary>
	[Serializable]
	public class VorgangAufgabePosition : ProzAufgabenPos
	{
		public VorgangAufgabePosition(VorgangAufgabenListe aufgabenListe)
		{
			this.Aufgabe = aufgabenListe ?? throw new ArgumentNullException(nameof(aufgabenListe));
		}
	}
}
