using System;
using System.ComponentModel;
using Vallalia.Data;

namespace Vallalia.Kanzlei
{
	/// <summary>
	/// Verwaltungsklasse für <see cref="ArtikelAnlage"/>.
	/// </summary>
	public class ArtikelAnlageManager : ManagerBase<ArtikelAnlage>
	{
		public ArtikelAnlageManager(string laufwerk)
			: base(laufwerk)
		{
		}

		public ArtikelAnlageManager(ManagerPool pool)
			: base(pool)
		{
		}

		[Obsolete("Wenn möglich, den Konstruktor mit ManagerPool oder Laufwerk verwenden.", false)]
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public ArtikelAnlageManager(string laufwerk, VallaliaDbConnection connection)
			: base(laufwerk, connection)
		{
		}
	}
}
