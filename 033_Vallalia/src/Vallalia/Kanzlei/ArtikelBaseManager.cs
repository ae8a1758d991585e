using System;
using System.ComponentModel;
using Vallalia.Data;

namespace Vallalia.Kanzlei
{
	/// <summary>
	/// Verwaltungsklasse für die Artikel (<see cref="ArtikelBase"/>).
	/// </summary>
	public class ArtikelBaseManager : ManagerBase<ArtikelBase>
	{
		public ArtikelBaseManager(string laufwerk)
			: base(laufwerk)
		{
		}

		public ArtikelBaseManager(ManagerPool pool)
			: base(pool)
		{
		}

		[Obsolete("Wenn möglich, den Konstruktor mit ManagerPool oder Laufwerk verwenden.", false)]
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public ArtikelBaseManager(string laufwerk, VallaliaDbConnection connection)
			: base(laufwerk, connection)
		{
		}
	}
}
