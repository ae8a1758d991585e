using System;
using System.ComponentModel;
using Vallalia.Data;

namespace Vallalia.Kanzlei
{
	/// <summary>
	/// Verwaltungsklasse für <see cref="ArtikelListeStruktur"/>.
	/// </summary>
	public class ArtikelListeStrukturManager : ManagerBase<ArtikelListeStruktur>
	{
		public ArtikelListeStrukturManager(string laufwerk)
			: base(laufwerk)
		{
		}

		public ArtikelListeStrukturManager(ManagerPool pool)
			: base(pool)
		{
		}

		[Obsolete("Wenn möglich, den Konstruktor mit ManagerPool oder Laufwerk verwenden.", false)]
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public ArtikelListeStrukturManager(string laufwerk, VallaliaDbConnection connection)
			: base(laufwerk, connection)
		{
		}
	}
}
