using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Vallalia;
using Vallalia.Data;

namespace DrariRia
{
	/// <summary>
	/// Verwaltungsklasse für die Sachbearbeiter (<see cref="SbBase"/>).
	/// </summary>
	public class SbBaseManager : ManagerBase<SbBase>
	{
		public SbBaseManager(string laufwerk)
			: base(laufwerk)
		{
		}

		public SbBaseManager(ManagerPool pool)
			: base(pool)
		{
		}

		[Obsolete("Wenn möglich, den Konstruktor mit ManagerPool oder Laufwerk verwenden.", false)]
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public SbBaseManager(string laufwerk, VallaliaDbConnection connection)
			: base(laufwerk, connection)
		{
		}
	}
}
