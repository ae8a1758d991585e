using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Vallalia.Data;

namespace Vallalia.Kanzlei
{
	/// <summary>
	/// Verwaltungsklasse für <see cref="NotizReadStatus"/> (Tabelle notizreadstatus), der Gelesen-Status eines Vorgangs je Sachbearbeiter. Geschrieben aus ihrem Aufrufer NotizManager.
	/// </summary>
	public class NotizReadStatusManager : ManagerBase<NotizReadStatus>
	{
		public NotizReadStatusManager(string laufwerk)
			: base(laufwerk)
		{
		}

		public NotizReadStatusManager(ManagerPool pool)
			: base(pool)
		{
		}

		[Obsolete("Wenn möglich, den Konstruktor mit ManagerPool oder Laufwerk verwenden.", false)]
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public NotizReadStatusManager(string laufwerk, VallaliaDbConnection connection)
			: base(laufwerk, connection)
		{
		}
	}
}
