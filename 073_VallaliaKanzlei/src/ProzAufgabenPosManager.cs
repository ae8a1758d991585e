using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Vallalia.Data;

namespace Vallalia.Kanzlei
{
	/// <summary>
	/// Verwaltungsklasse für <see cref="ProzAufgabenPos"/> (Tabelle prozaufgabenpos), die Positionen der Aufgabenlisten. Geschrieben aus ihrem Aufrufer NotizManager.
	/// </summary>
	public class ProzAufgabenPosManager : ManagerBase<ProzAufgabenPos>
	{
		public ProzAufgabenPosManager(string laufwerk)
			: base(laufwerk)
		{
		}

		public ProzAufgabenPosManager(ManagerPool pool)
			: base(pool)
		{
		}

		[Obsolete("Wenn möglich, den Konstruktor mit ManagerPool oder Laufwerk verwenden.", false)]
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public ProzAufgabenPosManager(string laufwerk, VallaliaDbConnection connection)
			: base(laufwerk, connection)
		{
		}
	}
}
