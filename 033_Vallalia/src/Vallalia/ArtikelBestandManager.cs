using System;
using System.ComponentModel;
using Vallalia.Data;

namespace Vallalia
{
	/// <summary>
	/// Verwaltungsklasse für <see cref="ArtikelBestand"/>.
	/// </summary>
	public class ArtikelBestandManager : ManagerBase<ArtikelBestand>
	{
		public ArtikelBestandManager(string laufwerk)
			: base(laufwerk)
		{
		}

		public ArtikelBestandManager(ManagerPool pool)
			: base(pool)
		{
		}

		[Obsolete("Wenn möglich, den Konstruktor mit ManagerPool oder Laufwerk verwenden.", false)]
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public ArtikelBestandManager(string laufwerk, VallaliaDbConnection connection)
			: base(laufwerk, connection)
		{
		}
	}
}
