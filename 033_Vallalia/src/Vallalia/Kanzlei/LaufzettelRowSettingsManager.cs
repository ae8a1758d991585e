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
	/// Verwaltungsklasse für die Einstellungen der Laufzettel-Zeilen (<see cref="LaufzettelRowSettings"/>).
	/// </summary>
	public class LaufzettelRowSettingsManager : ManagerBase<LaufzettelRowSettings>
	{
		public LaufzettelRowSettingsManager(string laufwerk)
			: base(laufwerk)
		{
		}

		public LaufzettelRowSettingsManager(ManagerPool pool)
			: base(pool)
		{
		}

		[Obsolete("Wenn möglich, den Konstruktor mit ManagerPool oder Laufwerk verwenden.", false)]
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public LaufzettelRowSettingsManager(string laufwerk, VallaliaDbConnection connection)
			: base(laufwerk, connection)
		{
		}
	}
}
