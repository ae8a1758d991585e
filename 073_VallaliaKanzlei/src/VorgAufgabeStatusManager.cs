using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Vallalia.Data;

namespace Vallalia.Kanzlei
{
	/// <summary>
	/// Verwaltungsklasse für <see cref="VorgAufgabeStatus"/> (Tabelle vorgaufgabestatus), der Stand der Aufgabenpositionen eines Vorgangs. Geschrieben aus ihrem Aufrufer NotizManager.
	/// </summary>
	public class VorgAufgabeStatusManager : ManagerBase<VorgAufgabeStatus>
	{
		public VorgAufgabeStatusManager(string laufwerk)
			: base(laufwerk)
		{
		}

		public VorgAufgabeStatusManager(ManagerPool pool)
			: base(pool)
		{
		}

		[Obsolete("Wenn möglich, den Konstruktor mit ManagerPool oder Laufwerk verwenden.", false)]
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public VorgAufgabeStatusManager(string laufwerk, VallaliaDbConnection connection)
			: base(laufwerk, connection)
		{
		}
	}
}
