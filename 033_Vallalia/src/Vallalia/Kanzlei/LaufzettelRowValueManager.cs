using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Vallalia.Data;
using DrariRia;

namespace Vallalia.Kanzlei
{
	/// <summary>
	/// Verwaltungsklasse für die Werte-Zeilen eines Laufzettels (<see cref="LaufzettelRowValue"/>).
	/// </summary>
	public class LaufzettelRowValueManager : ManagerBase<LaufzettelRowValue>
	{
		public LaufzettelRowValueManager(string laufwerk)
			: base(laufwerk)
		{
		}

		public LaufzettelRowValueManager(ManagerPool pool)
			: base(pool)
		{
		}

		[Obsolete("Wenn möglich, den Konstruktor mit ManagerPool oder Laufwerk verwenden.", false)]
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public LaufzettelRowValueManager(string laufwerk, VallaliaDbConnection connection)
			: base(laufwerk, connection)
		{
		}
	}
}
