using System;
using System.ComponentModel;
using Vallalia.Data;

namespace Vallalia.Kanzlei
{
	/// <summary>
	/// Verwaltungsklasse für Notizen (<see cref="NotizBase"/>, Tabelle notizbase). Geschrieben für diesen Build aus
	/// ihrem Aufrufer NotizManager (nur die Konstruktoren).
	/// </summary>
	public class NotizBaseManager : ManagerBase<NotizBase>
	{
		public NotizBaseManager(string laufwerk)
			: base(laufwerk)
		{
		}

		public NotizBaseManager(ManagerPool pool)
			: base(pool)
		{
		}

		[Obsolete("Wenn möglich, den Konstruktor mit ManagerPool oder Laufwerk verwenden.", false)]
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public NotizBaseManager(string laufwerk, VallaliaDbConnection connection)
			: base(laufwerk, connection)
		{
		}
	}
}
