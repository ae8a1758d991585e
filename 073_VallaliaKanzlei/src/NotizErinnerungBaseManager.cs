using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Vallalia.Data;

namespace Vallalia.Kanzlei
{
	/// <summary>
	/// Verwaltungsklasse für <see cref="NotizErinnerungBase"/> (Tabelle notizerinnerungbase), die Wiedervorlagen eines Vorgangs. Geschrieben aus ihrem Aufrufer NotizManager.
	/// </summary>
	public class NotizErinnerungBaseManager : ManagerBase<NotizErinnerungBase>
	{
		public NotizErinnerungBaseManager(string laufwerk)
			: base(laufwerk)
		{
		}

		public NotizErinnerungBaseManager(ManagerPool pool)
			: base(pool)
		{
		}

		[Obsolete("Wenn möglich, den Konstruktor mit ManagerPool oder Laufwerk verwenden.", false)]
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public NotizErinnerungBaseManager(string laufwerk, VallaliaDbConnection connection)
			: base(laufwerk, connection)
		{
		}
	}
}
