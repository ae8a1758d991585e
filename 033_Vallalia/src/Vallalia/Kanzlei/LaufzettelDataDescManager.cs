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
	/// Verwaltungsklasse für die Datenbeschreibungen der Laufzettel-Zellen (<see cref="LaufzettelDataDesc"/>).
	/// </summary>
	public class LaufzettelDataDescManager : ManagerBase<LaufzettelDataDesc>
	{
		public LaufzettelDataDescManager(string laufwerk)
			: base(laufwerk)
		{
		}

		public LaufzettelDataDescManager(ManagerPool pool)
			: base(pool)
		{
		}

		[Obsolete("Wenn möglich, den Konstruktor mit ManagerPool oder Laufwerk verwenden.", false)]
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public LaufzettelDataDescManager(string laufwerk, VallaliaDbConnection connection)
			: base(laufwerk, connection)
		{
		}
	}
}
