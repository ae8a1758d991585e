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
	/// Verwaltungsklasse für die Zuordnungen der Sachbearbeiter zu ihren Laufzettel-Gruppen (<see cref="LaufzettelSb"/>).
	/// </summary>
	public class LaufzettelSbManager : ManagerBase<LaufzettelSb>
	{
		public LaufzettelSbManager(string laufwerk)
			: base(laufwerk)
		{
		}

		public LaufzettelSbManager(ManagerPool pool)
			: base(pool)
		{
		}

		[Obsolete("Wenn möglich, den Konstruktor mit ManagerPool oder Laufwerk verwenden.", false)]
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public LaufzettelSbManager(string laufwerk, VallaliaDbConnection connection)
			: base(laufwerk, connection)
		{
		}
	}
}
