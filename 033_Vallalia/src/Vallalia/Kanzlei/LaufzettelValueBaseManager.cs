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
	/// Verwaltungsklasse für die Werte eines Laufzettels (<see cref="LaufzettelValueBase"/>).
	/// </summary>
	public class LaufzettelValueBaseManager : ManagerBase<LaufzettelValueBase>
	{
		public LaufzettelValueBaseManager(string laufwerk)
			: base(laufwerk)
		{
		}

		public LaufzettelValueBaseManager(ManagerPool pool)
			: base(pool)
		{
		}

		[Obsolete("Wenn möglich, den Konstruktor mit ManagerPool oder Laufwerk verwenden.", false)]
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public LaufzettelValueBaseManager(string laufwerk, VallaliaDbConnection connection)
			: base(laufwerk, connection)
		{
		}
	}
}
