using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Vallalia.Data;

namespace Vallalia.Kanzlei
{
	/// <summary>
	/// Verwaltungsklasse für <see cref="ProzAufgabenList"/> (Tabelle prozaufgabenlist), die Aufgabenlisten der Prozesse. Geschrieben aus ihrem Aufrufer NotizManager.
	/// </summary>
	public class ProzAufgabenListManager : ManagerBase<ProzAufgabenList>
	{
		public ProzAufgabenListManager(string laufwerk)
			: base(laufwerk)
		{
		}

		public ProzAufgabenListManager(ManagerPool pool)
			: base(pool)
		{
		}

		[Obsolete("Wenn möglich, den Konstruktor mit ManagerPool oder Laufwerk verwenden.", false)]
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public ProzAufgabenListManager(string laufwerk, VallaliaDbConnection connection)
			: base(laufwerk, connection)
		{
		}
	}
}
