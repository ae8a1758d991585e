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
	/// Verwaltungsklasse für die Berechtigungen der Sachbearbeitergruppen an Laufzettel-Zeilen (<see cref="LaufzettelRowPermission"/>).
	/// </summary>
	public class LaufzettelRowPermissionManager : ManagerBase<LaufzettelRowPermission>
	{
		public LaufzettelRowPermissionManager(string laufwerk)
			: base(laufwerk)
		{
		}

		public LaufzettelRowPermissionManager(ManagerPool pool)
			: base(pool)
		{
		}

		[Obsolete("Wenn möglich, den Konstruktor mit ManagerPool oder Laufwerk verwenden.", false)]
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public LaufzettelRowPermissionManager(string laufwerk, VallaliaDbConnection connection)
			: base(laufwerk, connection)
		{
		}
	}
}
